/*
 * Play button view that forwards clicks as ClickAction and swaps between Play and coming-soon
 * labels.
 */
namespace XPool.Lobby.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// RequireComponent makes Unity add a Button to this object.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class PlayButtonView : MonoBehaviour, IPlayButtonView
    {
        [SerializeField] private Button _playButton;
        [SerializeField] private GameObject _playText;
        [SerializeField] private GameObject _comingSoonText;

        public event Action ClickAction;

        private void Awake()
        {
            // Wired once in Awake; with no subscriber, a click is a no-op.
            _playButton.onClick.AddListener(() => ClickAction?.Invoke());
        }

        public void SetInteractable(bool isInteractable)
        {
            _playButton.interactable = isInteractable;
        }

        /// <summary>
        /// The two labels are always switched as a pair, so exactly one of them shows.
        /// </summary>
        public void SetPlayText()
        {
            _playText.SetActive(true);
            _comingSoonText.SetActive(false);
        }

        public void SetComingSoonText()
        {
            _playText.SetActive(false);
            _comingSoonText.SetActive(true);
        }
    }
}
