/*
 * Leave-table popup view that shows or hides itself and forwards its close and quit button presses
 * as events, wired once in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups
{
    public class ExitTablePopupView : MonoBehaviour, IExitTablePopupView
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _quitButton;

        public event Action CloseButtonClicked;
        public event Action QuitButtonClicked;

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        private void Awake()
        {
            _closeButton.onClick.AddListener(() =>
            {
                CloseButtonClicked?.Invoke();
            });
            
            _quitButton.onClick.AddListener(() =>
            {
                QuitButtonClicked?.Invoke();
            });
        }
    }
}
