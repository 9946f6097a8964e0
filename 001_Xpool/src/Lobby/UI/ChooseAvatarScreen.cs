/*
 * Avatar picker screen that turns button clicks and swipes into three plain events for whatever
 * drives it. "Next" comes from either the next button or a right swipe, and "previous" from the
 * prev button or a left swipe. Listeners are attached in OnEnable and removed in OnDisable. As a
 * result, events fire only while the object is active, and re-enabling does not stack duplicate
 * handlers. SetAvatar looks the sprite up by name through the configuration asset, which is also
 * exposed to callers.
 */
namespace XPool.Lobby.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.Serialization;
    using UnityEngine.UI;

    public class ChooseAvatarScreen : MonoBehaviour, IChooseAvatarScreen
    {
        [SerializeField] private Image _avatarImage;
        [SerializeField] private Button _nextButton;
        [SerializeField] private Button _prevButton;
        [SerializeField] private Button _chooseButton;
        [SerializeField] private AvatarSwiper _avatarSwiper;
        [FormerlySerializedAs("_chooseAvatarViewConfiguration"), SerializeField] private ChooseAvatarViewConfiguration _config;

        public event Action NextButtonEvent;
        public event Action PrevButtonEvent;
        public event Action ChooseButtonEvent;

        /// <summary>
        /// World position of the choose button's transform.
        /// </summary>
        public Vector3 TutorialHandPivot
        {
            get
            {
                return _chooseButton.transform.position;
            }
        }

        public ChooseAvatarViewConfiguration Configuration => _config;

        public void SetAvatar(string spriteName)
        {
            _avatarImage.sprite = _config.GetSprite(spriteName);
            _avatarImage.SetNativeSize();
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        private void OnEnable()
        {
            AddListeners();
        }

        private void OnDisable()
        {
            RemoveListeners();
        }

        private void AddListeners()
        {
            _nextButton.onClick.AddListener(NextButton_OnClick);
            _prevButton.onClick.AddListener(PreviousButton_OnClick);
            _chooseButton.onClick.AddListener(ChooseButton_OnClick);
            // A right swipe and the next button share one handler, and a left swipe and the prev
            // button share another.
            _avatarSwiper.SwipedRight += NextButton_OnClick;
            _avatarSwiper.SwipedLeft += PreviousButton_OnClick;
        }

        private void RemoveListeners()
        {
            // RemoveAllListeners clears every listener on these buttons, including any added
            // outside this class.
            _nextButton.onClick.RemoveAllListeners();
            _prevButton.onClick.RemoveAllListeners();
            _chooseButton.onClick.RemoveAllListeners();
            _avatarSwiper.SwipedRight -= NextButton_OnClick;
            _avatarSwiper.SwipedLeft -= PreviousButton_OnClick;
        }

        private void NextButton_OnClick()
        {
            // With no subscriber, the null-conditional call makes the click a no-op.
            NextButtonEvent?.Invoke();
        }

        private void PreviousButton_OnClick()
        {
            PrevButtonEvent?.Invoke();
        }

        private void ChooseButton_OnClick()
        {
            ChooseButtonEvent?.Invoke();
        }
    }
}
