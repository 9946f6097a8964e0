/*
 * Boss dialog view that shows an optional title, a message and a boss sprite at its native size,
 * and exposes its close button as the Close event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace XPool.UI.Popups
{
    public class BossDialogPopup : MonoBehaviour, IBossDialogPopup
    {
        [SerializeField] private Image _bossImage;
        [SerializeField] private GameObject _titleObject;
        [SerializeField] private TMP_Text _titleText;
        [SerializeField] private TMP_Text _messageText;
        [SerializeField] private Button _closeButton;
        
        /// <summary>
        /// Adding wraps the handler in a button listener; removing any handler clears every
        /// listener on the button, not just that one.
        /// </summary>
        public event Action Close
        {
            add => _closeButton.onClick.AddListener(() => value());
            remove => _closeButton.onClick.RemoveAllListeners();
        }
        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }
        public void SetParameters(BossDialogParameters parameters, Sprite bossSprite)
        {
            _titleObject.SetActive(parameters.HasTitle);
            // Both texts are upper-cased even when the title object is hidden.
            _titleText.text = parameters.TitleText.ToUpperInvariant();
            _messageText.text = parameters.MessageText.ToUpperInvariant();
            _messageText.richText = true;
            _bossImage.sprite = bossSprite;
            _bossImage.SetNativeSize();
        }
    }
}
