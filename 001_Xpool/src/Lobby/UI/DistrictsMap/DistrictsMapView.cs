/*
 * Lays out district views side by side inside one RectTransform and shows one district at a time
 * by shifting the container's anchored x. Global level indexes are mapped to districts by summing
 * each district's LevelsCount in child order, so the order of DistrictView children decides which
 * levels belong to which district. Moves between districts run as a coroutine that a Task awaits
 * through _moveCompleted. _currentDistrict tracks the district on screen, and that district
 * normally has scrolling enabled. Overscroll past either end of the shown district's list turns
 * into a move left or right.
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
    [RequireComponent(typeof(RectTransform))]
    public class DistrictsMapView : MonoBehaviour, IDistrictsMapView
    {
        /// <summary>
        /// Duration in seconds of one district swipe.
        /// </summary>
        [SerializeField]
        private float _swipeTime = 0.5f;
        private RectTransform _rectTransform;

        /// <summary>
        /// Index of the district on screen, in GetComponentsInChildren order.
        /// </summary>
        private int _currentDistrict;
        private Coroutine _moveCoroutine;
        /// <summary>
        /// Completion callback of the move started by MoveDistricts. MoveRoutine calls it at the
        /// end, and a forced move calls it to release the earlier awaiter.
        /// </summary>
        private Action _moveCompleted;
        public Transform Transform => _rectTransform;

        public bool IsScrollEnabled { set => SetScrollEnabling(value); }

        public event Action<int> StartMoveToDistrict;
        public event Action<int> MovedToDistrict;

        public int AddDistrict(DistrictView district)
        {
            // The width and the returned index come from the DistrictView children found before
            // re-parenting. With n found, the container becomes n - 1 canvas widths wide and n - 1
            // is returned. For example, 3 found on a 1080-wide canvas gives a width of 2160 and
            // index 2.
            var districts = GetComponentsInChildren<DistrictView>();
            var curentSize = _rectTransform.sizeDelta;
            var parentSize = GetComponentInParent<Canvas>().GetComponent<RectTransform>().rect.width;
            var finalWidth = Mathf.Max(0, parentSize * (districts.Length - 1));
            curentSize = new Vector2(finalWidth, curentSize.y);
            _rectTransform.sizeDelta = curentSize;
            district.transform.SetParent(_rectTransform);

            // The index is captured by the border handlers, so they keep reporting the position
            // the district had when it was added.
            var districIndex = districts.Length - 1;
            district.LeftBorderReached += () =>
            {
                OnDistrictLeftBorderReached(districIndex);
            };
            district.RightBorderReached += () =>
            {
                OnDistrictRightBorderReached(districIndex);
            };

            // Only the first district starts scrollable. Later ones stay off until a move hands
            // scrolling to them.
            if (districts.Length > 1)
            {
                district.IsScrollEnabled = false;
            }

            // The layout is rebuilt at once so the children's anchored positions, used by the move
            // maths, are current.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_rectTransform);

            return districIndex;
        }

        public void ClearDistricts()
        {
            // Only the index and the width are reset. The child district views are left in place.
            _currentDistrict = 0;
            var currentSize = _rectTransform.sizeDelta;
            _rectTransform.sizeDelta = new Vector2(0, currentSize.y);
        }

        public void UpdateLevel(int globalLevelIndex)
        {
            var districts = GetComponentsInChildren<DistrictView>();
            var globalStartLevelIndex = 0;
            foreach (var district in districts)
            {
                // Each district gets the global index minus the levels before it. With districts
                // of 10 and 8 levels and global 13, the first gets 13 (Owned) and the second gets
                // 3. A third district would get -5 and lock.
                var districtLevelIndex = globalLevelIndex - globalStartLevelIndex;
                district.SetCurrentLevel(districtLevelIndex);

                globalStartLevelIndex += district.LevelsCount;
            }
        }
        public async Task UpdateLevelAnimated(int startLevelIndex, int finalGlobalIndex, CancellationToken stopToken)
        {
            var districtViews = GetComponentsInChildren<DistrictView>();
            // Setting and scrolling to the start level without animation gives the animation a
            // known starting state.
            UpdateLevel(startLevelIndex);
            MoveToLevel(startLevelIndex);

            var curStartIndex = 0;
            var updateDistrictIndex = 0;
            // Finds the district holding startLevelIndex, leaving curStartIndex at that district's
            // first global level. If no district holds it, updateDistrictIndex stays 0 while
            // curStartIndex ends at the total level count.
            for (var i = 0; i < districtViews.Length; i++)
            {
                if ((startLevelIndex - curStartIndex) < districtViews[i].LevelsCount)
                {
                    updateDistrictIndex = i;
                    break;
                }
                curStartIndex += districtViews[i].LevelsCount;
            }


            // Districts animate in turn. One that ends at or past its last level is finished, so
            // the map swipes right and the next district continues with the finished district's
            // levels subtracted. For example, with 10 and 8 levels, start 8 and final 12: the
            // first gets 12 and becomes Owned, the map moves right, and the second gets 2 and
            // stops.
            for (var i = updateDistrictIndex; i < districtViews.Length; i++)
            {
                var districtLevelIndex = finalGlobalIndex - curStartIndex;
                await districtViews[i].SetCurrentLevelAnimated(districtLevelIndex, stopToken);

                if (stopToken.IsCancellationRequested)
                {
                    return;
                }
                if (districtLevelIndex < districtViews[i].LevelsCount)
                {
                    break;
                }

                await Xpool.Utils.GameTimer.Wait(1);
                // The move is forced so it replaces any swipe already running instead of being
                // skipped.
                await MoveDistricts(MoveDirection.Right, stopToken, true);
                curStartIndex += districtViews[i].LevelsCount;
            }

            // A final non-animated pass sets every district to the final level, including
            // districts the loop never reached. A cancelled run returns before this pass.
            UpdateLevel(finalGlobalIndex);
        }

        public void MoveToLevel(int globalLevelIndex)
        {
            // Picks the first district whose range holds the index and scrolls its list there. A
            // negative index lands on district 0, scrolled to its first level. An index past all
            // levels matches no district, so nothing moves.
            var districts = GetComponentsInChildren<DistrictView>();
            var globalStartLevelIndex = 0;
            for (var i = 0; i < districts.Length; i++)
            {
                var currentLevelId = globalLevelIndex - globalStartLevelIndex;
                if (currentLevelId < districts[i].LevelsCount)
                {
                    MoveToDistrict(i);
                    districts[i].MoveToLevel(currentLevelId);
                    break;
                }

                globalStartLevelIndex += districts[i].LevelsCount;
            }
        }

        public async Task MoveDistricts(MoveDirection direction, CancellationToken stopToken = default, bool isForce = false)
        {
            // While a move is running, a new one is ignored unless isForce is set. A forced move
            // stops the running coroutine and completes its awaiter first.
            if (_moveCoroutine != null && isForce)
            {
                StopCoroutine(_moveCoroutine);
                _moveCompleted?.Invoke();
            }
            else if (_moveCoroutine != null && !isForce)
            {
                return;
            }

            var districts = GetComponentsInChildren<DistrictView>();

            var lastDistrictIndex = _currentDistrict;
            // The direction's integer value is added as the step. A result outside the district
            // range is undone and the call returns without moving.
            _currentDistrict += (int)direction;

            if (_currentDistrict >= districts.Length || _currentDistrict < 0)
            {
                _currentDistrict -= (int)direction;
                return;
            }
            var task = new TaskCompletionSource<bool>();
            var register = stopToken.Register(() =>
            {
                task.SetResult(false);
            });

            districts[lastDistrictIndex].IsScrollEnabled = false;
            districts[_currentDistrict].IsScrollEnabled = true;

            // The target x is the first district's x minus the target district's x, which brings
            // the target to where the first district sits. For example, first at 0 and target at
            // 2160 moves the container to -2160.
            var firstDistrictPos = districts[0].GetComponent<RectTransform>().anchoredPosition.x;
            var currDistrictPos = districts[_currentDistrict].GetComponent<RectTransform>().anchoredPosition.x;
            var destination = firstDistrictPos - currDistrictPos;

            StartMoveToDistrict?.Invoke(_currentDistrict);
            _moveCoroutine = StartCoroutine(MoveRoutine(destination));
            _moveCompleted = () =>
            {
                task.TrySetResult(true);
            };

            await task.Task;
            // Snaps to the target after the await, which also covers a cancelled or cut-short
            // swipe, and raises MovedToDistrict.
            MoveToDistrict(_currentDistrict);
            register.Dispose();
        }

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        private void MoveToDistrict(int districtIndex)
        {
            var districts = GetComponentsInChildren<DistrictView>();
            var districtView = districts[districtIndex];

            // Stops a running swipe without calling _moveCompleted, then hands scrolling from the
            // old current district to the new one and snaps the container.
            if (_moveCoroutine != null)
            {
                StopCoroutine(_moveCoroutine);
                _moveCoroutine = null;
            }

            var firstDistrictPos = districts[0].GetComponent<RectTransform>().anchoredPosition.x;
            var currDistrictPos = districtView.GetComponent<RectTransform>().anchoredPosition.x;

            districts[_currentDistrict].IsScrollEnabled = false;
            districts[districtIndex].IsScrollEnabled = true;

            var destination = firstDistrictPos - currDistrictPos;
            _currentDistrict = districtIndex;
            MoveToPos(destination);
            MovedToDistrict?.Invoke(districtIndex);
        }

        private async void OnDistrictRightBorderReached(int districtIndex)
        {
            // Acts only for the district on screen, so overscroll inside an off-screen list does
            // nothing.
            if (districtIndex == _currentDistrict)
            {
                await MoveDistricts(MoveDirection.Right);
            }
        }
        private async void OnDistrictLeftBorderReached(int districtIndex)
        {
            if (districtIndex == _currentDistrict)
            {
                await MoveDistricts(MoveDirection.Left);
            }
        }

        private IEnumerator MoveRoutine(float destination)
        {
            var curPos = _rectTransform.anchoredPosition;
            var startPosX = curPos.x;
            var posY = curPos.y;

            // Moves linearly from the current x over _swipeTime seconds. The snap after the loop
            // makes the end position exact whatever the frame times are.
            for (var time = 0f; time < _swipeTime; time += Time.deltaTime)
            {
                var lerpValue = Mathf.Lerp(startPosX, destination, time / _swipeTime);
                _rectTransform.anchoredPosition = new Vector2(lerpValue, posY);
                yield return null;
            }

            MoveToPos(destination);

            _moveCoroutine = null;
            _moveCompleted?.Invoke();
        }
        private void MoveToPos(float finalPos)
        {
            var curPos = _rectTransform.anchoredPosition;
            var yPos = curPos.y;

            curPos = new Vector2(finalPos, yPos);
            _rectTransform.anchoredPosition = curPos;
        }

        private void SetScrollEnabling(bool value)
        {
            // Applies to every district at once, off-screen ones included.
            var districts = GetComponentsInChildren<DistrictView>();
            foreach (var district in districts)
            {
                district.IsScrollEnabled = value;
            }
        }
    }
}
