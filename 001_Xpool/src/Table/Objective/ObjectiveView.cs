/*
 * Displays one objective: an icon, a fill image for progress, and a completed marker. Setting
 * Progress clamps the value to 0..1. A change animates the fill over ProgressAnimDuration seconds,
 * and when the animation ends at 1 or above, the completed marker is shown and a sound is
 * requested. Clicks are forwarded through the Clicked event. The view may also own a next-ball
 * target child that it destroys on Dispose.
 */
using System;
using System.Collections;
using Infra.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPool.GameData.StaticData.Rules;
using XPool.Services;
using XPool.Table.UI;

namespace XPool.Table.Objective {
    public class ObjectiveView : MonoBehaviour, IObjectiveView, IUnityDisposable, ISoundRequester {
        [SerializeField] private Image _icon;
        [SerializeField] private Image _progress;
        [SerializeField] private GameObject _iconCompleted;
        [SerializeField] private NextBallTargetView _nextBallPrefab;
        [SerializeField] private SoundRequestedInfo _completeSoundInfo;
        
        public const float ProgressAnimDuration = 0.3f;
        
        private Button _button;
        private float _progressValue;
        public event Action<SoundRequestedInfo> RequestSoundPlay;
        public event Action<SoundRequestedInfo> RequestSoundStop;
        public event Action<ObjectiveView> Clicked;
        public NextBallTargetView NextBallTargetView { get; private set; }

        public float Progress {
            get {
                return _progressValue;
            }
            set {
                var newValue = Mathf.Clamp01(value);
                // A real change animates from the old value; an equal value just sets the fill
                // directly.
                if (Math.Abs(_progressValue - newValue) > float.Epsilon) {
                    StopAllCoroutines();
                    StartCoroutine(ProgressToRoutine(_progressValue, newValue));
                    // The stored value jumps to the target at once, so the getter and the panel's
                    // finished filters see the new value while the fill is still animating.
                    _progressValue = newValue;
                }
                else {
                    SetProgressValue(newValue);
                }
            }
        }

        public RuleBaseStaticData Rule { get; set; }

        public int GetSiblingIndex() {
            return transform.GetSiblingIndex();
        }

        public void SetIcon(Sprite sprite) {
            _icon.sprite = sprite;
        }

        public NextBallTargetView CreateNextBallTargetPanel() {
            NextBallTargetView = Instantiate(_nextBallPrefab, transform);
            return NextBallTargetView;
        }

        public void Dispose() {
            UnsubscribeEvents();
            DestroyNextBallTargetView();
        }

        void Awake() {
            _button = GetComponent<Button>();
            if (_button != null) {
                _button.onClick.AddListener(OnObjectiveClicked);
            }
            // The completed marker starts hidden and is only shown by ShowCompletedState.
            _iconCompleted.gameObject.SetActive(false);
        }

        private void OnObjectiveClicked() {
            Clicked?.Invoke(this);
        }

        
        private IEnumerator ProgressToRoutine(float from, float to) {
            float time = 0f;
            while (time < ProgressAnimDuration) {
                float newValue = Mathf.Lerp(from, to, time / ProgressAnimDuration);
                SetProgressValue(newValue);
                time += Time.deltaTime;
                yield return null;
            }
            SetProgressValue(to);
            // For example, setting 0 to 1 fills over 0.3 s, then shows the marker and requests the
            // completion sound; lower values show nothing.
            ShowCompletedState();
        }

        private void SetProgressValue(float progress) {
            _progress.fillAmount = progress;
        }

        private void ShowCompletedState() {
            if (_progressValue >= 1) {
                _iconCompleted.gameObject.SetActive(true);
                RequestSoundPlay?.Invoke(_completeSoundInfo);
            }
        }

        private void DestroyNextBallTargetView() {
            if (NextBallTargetView == null) {
                return;
            }

            Destroy(NextBallTargetView.gameObject);
        }

        private void UnsubscribeEvents() {
            // Only Clicked is cleared; the sound events keep their subscribers.
            Clicked = null;
        }
    }
}
