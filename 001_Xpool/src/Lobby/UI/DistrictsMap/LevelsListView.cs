/*
 * Horizontal list of one district's levels built on a ScrollRect. Added levels are re-parented
 * under the content, which widens to their total width, and connectors are shown between
 * neighbours. Scrolling to a level turns its anchored x into a normalized scroll position, applied
 * at once or animated by a coroutine that a Task awaits through _moveCompletedAction. Every query
 * walks the LevelView children, so child order is level order. Overscroll past either end raises a
 * border event.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.Lobby.UI.DistrictsMap
{
    [RequireComponent(typeof(ScrollRect))]
    public class LevelsListView : MonoBehaviour
    {
        /// <summary>
        /// Speed is in tenths of the normalized range per second. At 20, a move across the full
        /// range from 0 to 1 takes 1 / 2 = 0.5 seconds.
        /// </summary>
        [SerializeField, Range(10, 30)]
        private float _moveAnimationSpeed = 20;

        private ScrollRect _scrollRect;
        /// <summary>
        /// Invoked when an animated move ends or is cut short. Each MoveToLevelAnimated handler
        /// removes itself after one call.
        /// </summary>
        private Action _moveCompletedAction;
        private Coroutine _moveCoroutine;

        public bool IsScrollEnabled { set => _scrollRect.horizontal = value;}

        public int LevelsCount => GetComponentsInChildren<LevelView>().Length;

        public event Action RightBorderRiched;
        public event Action LeftBorderRiched;

        public void AddLevels(params LevelView[] levels)
        {
            foreach (var level in levels)
            {
                AddLevel(level);
            }
        }

        public void MoveToLevel(int index)
        {
            // An interrupted animated move fires its completion first, so its awaiter returns
            // before the jump.
            if (_moveCoroutine != null)
            {
                StopCoroutine(_moveCoroutine);
                _moveCompletedAction?.Invoke();
            }

            var newPosition = GetLevelScrollPos(index);
            _scrollRect.horizontalNormalizedPosition = newPosition;
        }

        public async Task MoveToLevelAnimated(int index, CancellationToken stopToken)
        {
            if (_moveCoroutine != null)
            {
                StopCoroutine(_moveCoroutine);
                _moveCompletedAction?.Invoke();
            }
            var newPosition = GetLevelScrollPos(index);

            var task = new TaskCompletionSource<bool>();
            // Cancellation completes the task with false while the coroutine keeps running until
            // it is stopped after the await.
            var register = stopToken.Register(() =>
            {
                task.TrySetResult(false);
            });

            Action completeAction = null;
            completeAction += () =>
            {
                _moveCompletedAction -= completeAction;
                task.TrySetResult(true);
            };

            _moveCompletedAction += completeAction;
            _moveCoroutine = StartCoroutine(MoveScrollRoutine(newPosition));
            await task.Task;

            register.Dispose();

            // On cancellation the list stays where the animation left it. Only a normal finish
            // snaps to the exact position.
            if (stopToken.IsCancellationRequested)
            {
                if (_moveCoroutine != null)
                {
                    StopCoroutine(_moveCoroutine);
                }
                return;
            }
            _scrollRect.horizontalNormalizedPosition = newPosition;
        }

        public void SetCurrentLevel(int index)
        {
            var levels = GetComponentsInChildren<LevelView>();

            for (var i = 0; i < levels.Length; i++)
            {
                // Levels before index are Completed, the one at index is Current and the rest are
                // Locked. For example, index 2 of 4 gives Completed, Completed, Current, Locked. A
                // negative index locks all levels, and an index at or past the count completes all
                // of them.
                var levelState = i < index ? LevelState.Completed : (i == index ? LevelState.Current : LevelState.Locked);
                levels[i].UpdateState(levelState);
            }
        }

        public void UpdateBossLevelSprite(Sprite sprite)
        {
            // Uses the first BossLevelView found under this list.
            GetComponentInChildren<BossLevelView>().BossSprite = sprite;
        }

        private void Awake()
        {
            _scrollRect = GetComponent<ScrollRect>();
            // OnDragged runs on every scroll value change, from drags and from code-driven moves
            // alike.
            _scrollRect.onValueChanged.AddListener(OnDragged);
        }

        private void AddLevel(LevelView levelView)
        {
            // SetParent appends the new level as the last child, so the new level alone hides its
            // connector.
            levelView.transform.SetParent(_scrollRect.content);
            var levels = GetComponentsInChildren<LevelView>();

            var curentSize = _scrollRect.content.sizeDelta;

            var levelWidth = levels.Sum(level => level.GetComponent<RectTransform>().rect.width);
            for (var i = 0; i < levels.Length - 1; i++)
            {
                levels[i].IsConnectorVisible = true;
            }
            levelView.IsConnectorVisible = false;

            // The content never shrinks: it takes the larger of its width and the summed level
            // widths. For example, three 200-wide levels in 500-wide content widen it to 600.
            _scrollRect.content.sizeDelta = new Vector2(Mathf.Max(curentSize.x, levelWidth), curentSize.y);
            LayoutRebuilder.ForceRebuildLayoutImmediate(_scrollRect.content);
        }

        private float GetLevelScrollPos(int levelIndex)
        {
            var levels = GetComponentsInChildren<LevelView>();
            // The index is clamped, so -1 picks the first level and an index past the end picks
            // the last.
            levelIndex = Mathf.Clamp(levelIndex, 0, levels.Length - 1);
            var currentLevel = levels[levelIndex];

            // StopMovement zeroes the ScrollRect's velocity so inertia does not drift away from
            // the computed position.
            _scrollRect.StopMovement();
            var viewPort = _scrollRect.viewport;
            // The position is the level's x minus the viewport pivot offset, divided by the
            // scrollable width. For example, a level at 900 in an 1800-wide content with a
            // 600-wide, pivot-0.5 viewport gives (900 - 300) / 1200 = 0.5. Content no wider than
            // the viewport gives 0.
            var offsetPos = viewPort.pivot.x * viewPort.rect.width;
            var currentLevelPos = currentLevel.GetComponent<RectTransform>().anchoredPosition.x;
            var remainWidth = _scrollRect.content.rect.width - viewPort.rect.width;
            return remainWidth > 0 ? Mathf.Clamp((currentLevelPos - offsetPos) / remainWidth, 0, 1) : 0;
        }

        private IEnumerator MoveScrollRoutine(float newPosition)
        {
            var curPos = _scrollRect.horizontalNormalizedPosition;
            var finalTime = Math.Abs(newPosition - curPos) / (_moveAnimationSpeed / 10);

            for (float time = 0; time < finalTime; time += Time.deltaTime)
            {
                var lerpValue = Mathf.Lerp(curPos, newPosition, time / finalTime);
                _scrollRect.horizontalNormalizedPosition = lerpValue;
                yield return null;
            }
            // There is no final snap here; MoveToLevelAnimated sets the exact position after its
            // await.
            _moveCoroutine = null;
            _moveCompletedAction?.Invoke();
        }

        private void OnDragged(Vector2 value)
        {
            // The thresholds sit 0.1 outside the 0–1 range, so only overscroll past an end
            // triggers them. They fire on every value change while the list stays there.
            if (_scrollRect.horizontalNormalizedPosition >= 1.1f)
            {
                RightBorderRiched?.Invoke();
            }
            if (_scrollRect.horizontalNormalizedPosition <= -0.1f)
            {
                LeftBorderRiched?.Invoke();
            }
        }
    }
}
