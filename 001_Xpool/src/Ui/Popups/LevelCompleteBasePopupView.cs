/*
 * Holds the parts shared by the win and lose popups: the level number text, the player avatar, and
 * the accept and close buttons. Their clicks are raised as events that the specific views forward.
 */
using System;
using Infra.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPool.Lobby.UI;

namespace XPool.UI.Popups
{
public class LevelCompleteBasePopupView : MonoBehaviour, ILevelCompleteBasePopupView
{
    [SerializeField] private TMP_FormatedText _levelValueText;
    [SerializeField] private Button _acceptButton;
    [SerializeField] private Button _closeButton;
    [SerializeField] private PlayerAvatarView _playerAvatar;
    
    public event Action AcceptButtonClicked;
    public event Action CloseButtonClicked;

    /// <summary>
    /// The level number is passed to the formatted text component rather than written as raw text.
    /// </summary>
    public int Level { set => _levelValueText.SetFormatedText(value); }
    public string AvatarId { set => _playerAvatar.SetAvatar(value); }
    
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    private void Awake()
    {
        _acceptButton.onClick.AddListener(() => AcceptButtonClicked?.Invoke());
        _closeButton.onClick.AddListener(() => CloseButtonClicked?.Invoke());
    }
}
}
