/*
 * Keeps an ordered list of target ball ids and drives a next-ball panel from it. AddView must come
 * before SetOrder, because Initialize uses the stored view. SetOrder takes either given ids or a
 * random shuffle of regular-target balls, records the total, shows the panel only when the list is
 * non-empty, and displays the balls. TryUpdateNextTarget removes pocketed ids, refreshes the shown
 * balls and the progress fraction, and hides the panel once the list empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XLog;
using XPool.GameData.StaticData;
using XPool.Table.Objective;
using XPool.Table.UI;

namespace XPool.Table.Handler
{
    public abstract class NextBallPocketedHandler : IVisualSystemHandler
    {
        private static readonly Logger Logger 
            = LogManager.Default.GetLogger("NextBallPocketedHandler");

        /// <summary>
        /// Protected so subclasses can choose which remaining ids to show.
        /// </summary>
        protected List<byte> Order = new List<byte>();
        
        private Tuple<IObjectiveView, NextBallTargetView> _view;
        private int _totalCount;

        public void AddView(IObjectiveView view)
        {
            // The view must be an ObjectiveView, since the cast result is used directly to create
            // the panel.
            var targetView = (view as ObjectiveView).CreateNextBallTargetPanel();
            targetView.SetActive(false);
            _view = new Tuple<IObjectiveView, NextBallTargetView>(view,  targetView);
        }

        public void SetOrder(List<byte> ids)
        {
            // The caller's list is stored, not copied, so later removals change that list too.
            Order = ids;
            Initialize();
        }
        
        public void SetOrder(List<BallStaticData> balls)
        {
            System.Random rand = new System.Random();
            // Ordering by a fresh random key per element shuffles the regular targets.
            Order = balls.Where(item => item.BallType == GameData.BallType.RegularTarget)
                .Select(item => item.Id)
                .OrderBy(x => rand.Next()).ToList();
            Initialize();
        }

        private void Initialize()
        {
            _totalCount = Order.Count;
            _view.Item2.SetActive(_totalCount > 0);
            ShowBalls();
        }

        public byte GetCurrentBallId()
        {
            // Returns 0 when no target remains.
            return Order.Count < 1 ? (byte)0 : Order[0];
        }

        public bool TryUpdateNextTarget(List<byte> pocketedBallIds)
        {
            // Returns false and changes nothing when the list is already empty.
            if (Order.Count > 0)
            {
                Logger.Info(XPoolLogGroups.EcsSystems, "Ball collected!");
                // Removes every occurrence of any pocketed id. Pocketed ids that are not in the
                // list are ignored.
                Order.RemoveAll(pocketedBallIds.Contains);
                ShowBalls();
                SetProgress();
                _view?.Item2.SetActive(Order.Count != 0);
                return true;
            }

            return false;
        }

        public void Dispose()
        {
            
        }

        protected void ShowBalls(params byte[] ids)
        {
            _view?.Item2.ShowBalls(ids);
        }

        protected virtual void ShowBalls()
        {
            ShowBalls(Order.ToArray());
        }
        
        private void SetProgress()
        {
            if (_totalCount <= 0)
            {
                _view.Item1.Progress = 0;
                return;
            }
            // With a total of 5 and 2 remaining, progress is 3 / 5 = 0.6.
            _view.Item1.Progress = ((float)(_totalCount - Order.Count)) / _totalCount;
        
        }
    }
}
