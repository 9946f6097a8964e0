/*
 * Short boss speech popup that shows upper-cased text and raises CloseButtonClick either when its
 * button is pressed or two seconds after it becomes active.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups
{
    public class BossPhrasePopup : MonoBehaviour, IBossPhrasePopup
    {
        private const int AutoCloseDuration = 2;

        [SerializeField] private TMP_Text _textLabel;
        [SerializeField] private Button _closeButton;

        public event Action CloseButtonClick;

        public void Show(string text)
        {
            gameObject.SetActive(true);
            _textLabel.text = text.ToUpperInvariant();
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        private void Awake()
        {
            _closeButton.onClick.AddListener(OnCloseButtonClick);
        }

        /// <summary>
        /// The timer starts whenever the GameObject becomes active, so calling Show on a hidden
        /// popup gives it a fresh two seconds.
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(AutoClose());
        }

        private IEnumerator AutoClose()
        {
            yield return new WaitForSeconds(AutoCloseDuration);
            OnCloseButtonClick();
        }

        private void OnCloseButtonClick()
        {
            // Stopping the coroutines first keeps a manual close from being followed by the
            // auto-close raising the event a second time.
            StopAllCoroutines();
            CloseButtonClick?.Invoke();
        }
    }
}
