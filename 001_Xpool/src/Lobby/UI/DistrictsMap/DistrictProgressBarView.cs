/*
 * Drives a Scrollbar's size as a district progress bar, either at once or through a coroutine that
 * moves it at a fixed speed. Both setters first stop any running animation and raise
 * AnimationCompleted, so an earlier SetValueAnimated await finishes before the new value is
 * applied. SetValueAnimated turns the coroutine into a Task through a TaskCompletionSource that
 * completes either on that event or on cancellation.
 */
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.Lobby.UI.DistrictsMap
{
    public class DistrictProgressBarView : MonoBehaviour
    {
        [SerializeField]
        private Scrollbar _progressBar;

        /// <summary>
        /// Speed is in hundredths of the bar's size per second. At 10, a move from 0 to 1 takes 1 /
        /// 0.1 = 10 seconds.
        /// </summary>
        [SerializeField, Range(5, 15)]
        private float _animationSpeed = 10;

        private Coroutine _updateCoroutine;

        /// <summary>
        /// Raised when an animation ends or is cut short. The handler added by SetValueAnimated
        /// removes itself after firing once.
        /// </summary>
        private event Action AnimationCompleted;

        public void SetValue(float value)
        {
            if (_updateCoroutine != null)
            {
                StopCoroutine(_updateCoroutine);
                AnimationCompleted?.Invoke();
            }
            _progressBar.size = value;
        }

        public async Task SetValueAnimated(float value, CancellationToken stopToken)
        {
            if (_updateCoroutine != null)
            {
                StopCoroutine(_updateCoroutine);
                AnimationCompleted?.Invoke();
            }

            var task = new TaskCompletionSource<bool>();
            // Cancellation completes the task with false but leaves the coroutine running; the
            // check after the await stops it.
            var register = stopToken.Register(() =>
            {
                task.TrySetResult(false);
            });
            Action completeAction = null;
            completeAction += () =>
            {
                task.TrySetResult(true);
                AnimationCompleted -= completeAction;
            };

            AnimationCompleted += completeAction;
            _updateCoroutine = StartCoroutine(SmootValueUpdate(_progressBar.size, value));
            await task.Task;

            register.Dispose();
            // On cancellation the bar stays wherever the animation left it. Only a normal finish
            // snaps it to value.
            if (stopToken.IsCancellationRequested)
            {
                if (_updateCoroutine != null)
                {
                    StopCoroutine(_updateCoroutine);
                }
                return;
            }
            _progressBar.size = value;
        }

        private IEnumerator SmootValueUpdate(float currentValue, float futureValue)
        {
            // When the bar shrinks or stays the same, fullTime is zero or negative. The loop is
            // then skipped and the size jumps straight to futureValue.
            var fullTime = (futureValue - currentValue) / (_animationSpeed / 100);
            for (float time = 0; time < fullTime; time += Time.deltaTime)
            {
                _progressBar.size = Mathf.Lerp(currentValue, futureValue, time / fullTime);
                yield return null;
            }
            _progressBar.size = futureValue;
            _updateCoroutine = null;
            AnimationCompleted?.Invoke();
        }
    }
}
