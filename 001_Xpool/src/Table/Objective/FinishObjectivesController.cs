/*
 * Forces every unfinished objective to completion one after another, scrolling the panel to each,
 * filling its progress, and waiting for the fill animation before moving on. Inactive objectives
 * are skipped. After the loop it waits one more second. Cancellation through StopToken ends the
 * sequence early, either by a break or by the thrown OperationCanceledException. In every case the
 * finally block reports completion.
 */
using System;
using System.Threading.Tasks;
using Infra.Controllers.Core;

namespace XPool.Table.Objective {
    public class FinishObjectivesController : ControllerWithResultBase {
        private readonly IObjectivePanel _objectivePanel;

        public FinishObjectivesController(IObjectivePanel objectivePanel, ControllerFactory controllerFactory) :
            base(controllerFactory) {
            _objectivePanel = objectivePanel;
        }

        protected override async void OnStart() {
            // The list is a snapshot filtered by progress, so setting Progress to 1 inside the
            // loop does not change what is being iterated.
            var objectives = _objectivePanel.GetUnfinishedObjectives();
            try {
                foreach (var objective in objectives) {
                    if (objective.isActiveAndEnabled) {
                        // If the panel is already animating a scroll, ScrollTo only queues this
                        // objective and returns at once, so this await may not wait for the
                        // scroll.
                        await _objectivePanel.ScrollTo(objective, ObjectivePanelSide.None, StopToken);
                        if (StopToken.IsCancellationRequested) {
                            break;
                        }
                        objective.Progress = 1f;
                        await Task.Delay(TimeSpan.FromSeconds(ObjectiveView.ProgressAnimDuration));
                        if (StopToken.IsCancellationRequested) {
                            break;
                        }
                    }
                }
                await Task.Delay(TimeSpan.FromSeconds(1f));
            }
            catch (OperationCanceledException) {
                // Returning here still runs the finally block, so a cancelled run completes just
                // as a finished one does.
                return;
            }
            finally {
                Complete(new ControllerResultBase(this));
            }
        }
    }
}
