/*
 * Holds the row of objective views and animates horizontal scrolling of its ScrollRect. ScrollTo
 * requests are queued: the first caller runs ScrollToAnim, and that call drains the queue one
 * entry at a time. Each entry becomes a normalized scroll target, driven by the ScrollToRoutine
 * coroutine. The coroutine resolves a TaskCompletionSource that ScrollToAnim awaits. Button clicks
 * and scroll-value changes are re-raised as plain events, and Dispose returns the panel to its
 * default state.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Infra.Core;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.Table.Objective {
    public class ObjectivePanel : MonoBehaviour, IObjectivePanel, IUnityDisposable {
        [SerializeField] private ScrollRect _scrollView;
        [SerializeField] private Transform _unscrollingContentRoot;
        [SerializeField] private ObjectiveTooltip _tooltip;
        [SerializeField] private Button _leftButton;
        [SerializeField] private Button _rightButton;
        
        /// <summary>
        /// Three objectives fit in the viewport, and the scroll-position formulas in ScrollToAnim
        /// divide by the count beyond these three.
        /// </summary>
        private const int CountOfVisibleObjectives = 3;
        private const float ScrollAnimDuration = 0.2f;
        
        private readonly List<ObjectiveView> _objectiveViews = new List<ObjectiveView>();
        /// <summary>
        /// Pending scroll targets; each pairs a view with the side it should be aligned to, and
        /// None lets ScrollToAnim choose.
        /// </summary>
        private readonly Queue<(ObjectiveView, ObjectivePanelSide)> _scrollQueue = new Queue<(ObjectiveView, ObjectivePanelSide)>();
        /// <summary>
        /// True while ScrollToAnim is draining the queue, so later ScrollTo calls only enqueue
        /// instead of starting a second drain.
        /// </summary>
        private bool _scrollAnim;

        public IObjectiveTooltip Tooltip => _tooltip;

        public event Action<GameObject> TooltipHidden;
        public event Action LeftButtonClicked;
        public event Action RightButtonClicked;
        public event Action Dragged;
        /// <summary>
        /// Recreated for every dequeued target; completed by ScrollToRoutine and cancelled by the
        /// token registration.
        /// </summary>
        private TaskCompletionSource<bool> _scrollToTask;

        void Awake() {
            Initialize();
        }

        public int GetCountOfVisibleObjectives() {
            return CountOfVisibleObjectives;
        }
        
        public List<ObjectiveView> GetAllObjectives() {
            return _objectiveViews;
        }

        public List<ObjectiveView> GetUnfinishedObjectives() {
            return _objectiveViews.Where(o => o.Progress < 1f).ToList();
        }
        
        public List<ObjectiveView> GetCompletedObjectives() {
            return _objectiveViews.Where(o => o.Progress >= 1f).ToList();
        }

        /// <summary>
        /// The returned task only tracks the scroll when this call starts the drain; otherwise it
        /// is already complete once the target is queued.
        /// </summary>
        public async Task ScrollTo(ObjectiveView view, ObjectivePanelSide side, CancellationToken token) {
            _scrollQueue.Enqueue((view, side));
            if (!_scrollAnim) {
                await ScrollToAnim(token, side);
            }
        }
        
        public void AddObjective(ObjectiveView objective) {
            _objectiveViews.Add(objective);
        }

        public void SetActiveButtons(bool isActive) {
            _leftButton.gameObject.SetActive(isActive);
            _rightButton.gameObject.SetActive(isActive);
        }

        public void SetScrollMovable(bool isActive) {
            _scrollView.horizontal = isActive;
        }

        public void ResetScrollViewPosition() {
            _scrollView.horizontalNormalizedPosition = 0f;
        }

        /// <summary>
        /// Stops any running scroll coroutine first, then re-enables scrolling and buttons,
        /// destroys every objective view and disposes the tooltip.
        /// </summary>
        public void Dispose() {
            StopAllCoroutines();
            SetScrollMovable(true);
            ResetScrollViewPosition();
            RemoveChildrens();
            SetActiveButtons(true);
            _tooltip.Dispose();
        }

        public void SetLeftButtonInteractable(bool isInteractable) {
            _leftButton.interactable = isInteractable;
        }

        public void SetRightButtonInteractable(bool isInteractable) {
            _rightButton.interactable = isInteractable;
        }

        public Transform GetScrollingContentRoot() {
            return _scrollView.content;
        }

        public Transform GetUnscrollingContentRoot() {
            return _unscrollingContentRoot;
        }

        public float GetScrollNormalizedPosition() {
            return _scrollView.horizontalNormalizedPosition;
        }

        /// <summary>
        /// Converts the local point at x equal to the viewport width into world space, which gives
        /// a world x to compare objective positions against.
        /// </summary>
        public Vector3 GetRightBorder() {
            return _scrollView.viewport.TransformPoint(new Vector3(_scrollView.viewport.rect.width, Vector3.zero.y, Vector3.zero.z));
        }

        public Vector3 GetLeftBorder() {
            return _scrollView.viewport.transform.TransformPoint(Vector3.zero);
        }

        private void Initialize() {
            _leftButton.onClick.AddListener(() => {
                LeftButtonClicked?.Invoke();
            });
            _rightButton.onClick.AddListener(() => {
                RightButtonClicked?.Invoke();
            });
            _scrollView.onValueChanged.AddListener((offset) => {
                Dragged?.Invoke();
            });
        }

        private async Task ScrollToAnim(CancellationToken token, ObjectivePanelSide side) {
            // With nothing under the scrolling content root, which happens when objectives were
            // placed under the unscrolling root, no animation is started.
            if (_scrollView.content.transform.childCount == 0) {
                return;
            }

            var registration = default(CancellationTokenRegistration);
            try {
                _scrollAnim = true;
                // Cancelling the token cancels the pending completion source, so the await below
                // throws OperationCanceledException.
                registration = token.Register(() => {
                    _scrollToTask?.TrySetCanceled();
                });
                do {
                    var (objective, objectiveSide) = _scrollQueue.Dequeue();
                    side = objectiveSide;
                    _scrollToTask = new TaskCompletionSource<bool>();
                    // Stops the previous scroll coroutine so a newer target replaces it instead of
                    // two coroutines fighting over the position.
                    StopAllCoroutines();
                    // One-based position among siblings, so the first objective gets 1.
                    var objectiveIndex = objective.GetSiblingIndex() + 1;
                    float normalizedPosition = 0f;
                    // With no side given, objectives beyond the first three screens are aligned to
                    // the right edge, the others to the left.
                    if (side == ObjectivePanelSide.None) {
                        if (objectiveIndex > CountOfVisibleObjectives) {
                            side = ObjectivePanelSide.Right;
                        }
                        else {
                            side = ObjectivePanelSide.Left;
                        }
                    }

                    switch (side) {
                        case ObjectivePanelSide.Right:
                            // Right alignment makes the objective the last visible one, e.g. 5
                            // objectives and index 5 gives (5-3)/(5-3) = 1, fully scrolled right.
                            normalizedPosition = (float) (objectiveIndex - CountOfVisibleObjectives) /
                                                 (_objectiveViews.Count - CountOfVisibleObjectives);
                            break;
                        
                        case ObjectivePanelSide.Left:
                            // Left alignment makes the objective the first visible one, e.g. 5
                            // objectives and index 2 gives (2-1)/(5-3) = 0.5.
                            normalizedPosition = (float) (objectiveIndex - 1) /
                                                 (_objectiveViews.Count - CountOfVisibleObjectives);
                            break;
                    }
                    
                    StartCoroutine(ScrollToRoutine(normalizedPosition));
                    await _scrollToTask.Task;
                } while (_scrollQueue.Count > 0);
            }
            catch (OperationCanceledException) {
                // Pending targets are dropped, so a cancelled scroll does not resume on the next
                // call.
                _scrollQueue.Clear();
                return;
            }
            finally {
                registration.Dispose();
                _scrollAnim = false;
            }
        }

        private IEnumerator ScrollToRoutine(float normalizePosition) {
            float startPosition = _scrollView.horizontalNormalizedPosition;
            float endPosition = Mathf.Clamp01(normalizePosition);
            float time = 0f;
            while (time < ScrollAnimDuration) {
                // Linear interpolation over ScrollAnimDuration; the target is clamped to 0..1
                // first.
                _scrollView.horizontalNormalizedPosition = Mathf.Lerp(startPosition, endPosition, time / ScrollAnimDuration);
                time += Time.deltaTime;
                yield return null;
            }
            _scrollView.horizontalNormalizedPosition = endPosition;
            // Releases the await in ScrollToAnim so it can dequeue the next target.
            _scrollToTask.TrySetResult(true);
        }

        private void RemoveChildrens() {
            if (_scrollView == null) {
                return;
            }

            foreach (var objective in _objectiveViews) {
                objective.Dispose();
                Destroy(objective.gameObject);
            }
            _objectiveViews.Clear();
        }
    }
}
