/*
 * Lose popup view that adds an energy line and otherwise passes the level, the avatar and the
 * button events through to the shared base view.
 */
using System;
using Infra.Utils;
using UnityEngine;

namespace XPool.UI.Popups
{
[RequireComponent(typeof(LevelCompleteBasePopupView))]
public class LevelLosePopupView : MonoBehaviour, ILevelLosePopupView
{
    [SerializeField] private TMP_FormatedText _energyText;
    [SerializeField] private LevelCompleteBasePopupView _baseView;

    /// <summary>
    /// The custom add and remove accessors subscribe callers directly on the base view's event, so
    /// this view never raises the event itself.
    /// </summary>
    public event Action AcceptButtonClicked
    {
        add => _baseView.AcceptButtonClicked += value;
        remove => _baseView.AcceptButtonClicked -= value;
    }
    
    public event Action CloseButtonClicked
    {
        add => _baseView.CloseButtonClicked += value;
        remove => _baseView.CloseButtonClicked -= value;
    }
    
    public int Level { set => _baseView.Level = value; }
    
    public string AvatarId { set => _baseView.AvatarId = value; }
    
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public int Energy
    {
        set => _energyText.SetFormatedText(value);
    }
}
}
