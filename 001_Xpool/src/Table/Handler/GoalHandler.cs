/*
 * Tracks progress of objective views per pocketed ball. AddView registers a view at zero progress.
 * AdvanceProgress steps every SinkAllBallsInAttempts view and every SinkCertainBall view with the
 * matching ball id. Progress is capped at the rule's Count, and the fraction is pushed to the
 * view. FailedSpecificRules lists SinkCertainBall rules whose count was never reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XPool.GameData.StaticData.Rules;
using XPool.Table.Objective;

namespace XPool.Table.Handler
{
    public class GoalHandler : IVisualSystemHandler, IDisposable
    {
        private readonly List<IObjectiveView> _views = new List<IObjectiveView>();
        private readonly Dictionary<IObjectiveView , int> _viewProgress = new Dictionary<IObjectiveView , int>();

        public void AdvanceProgress(byte ballId)
        {
            if (_views.Count == 0)
            {
                return;
            }

            var collectingViews = _views.Where(v => v.Rule is SinkAllBallsInAttempts);
            // Only certain-ball rules for this exact id advance. Other ids leave those views
            // untouched.
            var hittingViews = _views.Where(v => v.Rule is SinkCertainBall ball && ball.BallId == ballId);
       
            ProcessViews(collectingViews);
            ProcessViews(hittingViews);
        }

        public List<RuleBaseStaticData> FailedSpecificRules {
            get
            {

                return (from i in _viewProgress
                        where i.Key.Rule is SinkCertainBall rule && i.Value < rule.Count
                        select i.Key.Rule).ToList();
            }
        }

        public void AddView(IObjectiveView view)
        {
            _views.Add(view);
            // Re-adding a view already present resets its progress to zero.
            _viewProgress[view] = 0;
        }

        public void Dispose()
        {
            _views.Clear();
            _viewProgress.Clear();
        }

        private void ProcessViews(IEnumerable<IObjectiveView> views)
        {
            foreach (var objective in views)
            {
                // For Count 3 and progress 2, progress becomes 3 and the view shows 1.0, and later
                // hits are ignored. A Count of 0 never advances.
                if (objective.Rule.Count > 0 && _viewProgress[objective] < objective.Rule.Count )
                {
                    _viewProgress[objective]++;
                    objective.Progress = ((float)_viewProgress[objective]) / objective.Rule.Count;
                }
            }
        }
    }
}
