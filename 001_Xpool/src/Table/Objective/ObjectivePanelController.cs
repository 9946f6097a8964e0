/*
 * Builds one objective view per level rule and attaches the panel's scrolling behaviour to them.
 * On start it creates the views, choosing the unscrolling root when the rules fit on screen. It
 * registers rule-specific views with their game handlers and picks an icon by rule type. Left and
 * right buttons and scrolling are enabled only when there are more objectives than fit. Button
 * clicks find the objectives lying past the viewport edge and ask the panel to scroll to the
 * nearest one. Dragging updates which buttons are interactable, and clicking an objective shows a
 * tooltip built from a per-rule prefab.
 */
using System.Collections.Generic;
using System.Linq;
using Infra.Controllers.Core;
using UnityEngine;
using XPool.GameData;
using XPool.GameData.StaticData;
using XPool.GameData.StaticData.Rules;
using XPool.Services;
using XPool.Services.ObjectiveItem;
using XPool.Table.Handler;

namespace XPool.Table.Objective {
    public class ObjectivePanelController : ControllerBase {
        private const string AvoidObjectiveIcon = "AvoidObjectiveIcon";
        private const string SinkObjectiveIcon = "SinkObjectiveIcon";
        private const string SinkOptionalObjectiveIcon = "SinkOptionalObjectiveIcon";
        private const string SinkOrderObjectiveIcon = "SinkOrderObjectiveIcon";
        private const string AvoidPockets = "AvoidPockets";

        private readonly IObjectivePanel _objectivePanel;
        private readonly ISystemHandlerManager _systemHandlerManager;
        private readonly ObjectiveItemsFactory _objectiveItemsFactory;
        private readonly ISoundsManager _soundsManager;
        private readonly TableSettings _tableSettings;
        private LevelStaticData _levelData;
        private int _minValueOfObjectivesOnPanel;

        public ObjectivePanelController(IObjectivePanel objectivePanel, ISystemHandlerManager systemHandlerManager, TableSettings tableSettings,
            ControllerFactory controllerFactory, ObjectiveItemsFactory objectiveItemsFactory, ISoundsManager soundsManager) : base(
            controllerFactory) {
            _objectivePanel = objectivePanel;
            _systemHandlerManager = systemHandlerManager;
            _tableSettings = tableSettings;
            _objectiveItemsFactory = objectiveItemsFactory;
            _soundsManager = soundsManager;
            // The panel's visible count, three, decides both the content root and whether buttons
            // and scrolling are enabled.
            _minValueOfObjectivesOnPanel = objectivePanel.GetCountOfVisibleObjectives();
        }

        protected override void SetArg(object arg) {
            _levelData = arg as LevelStaticData;
        }

        protected override void AddEventHandlers() {
            _objectivePanel.LeftButtonClicked += LeftButtonOnClicked;
            _objectivePanel.RightButtonClicked += RightButtonOnClicked;
            _objectivePanel.Dragged += OnDragged;
        }

        protected override void RemoveEventHandlers() {
            _objectivePanel.LeftButtonClicked -= LeftButtonOnClicked;
            _objectivePanel.RightButtonClicked -= RightButtonOnClicked;
            _objectivePanel.Dragged -= OnDragged;
        }

        protected override void OnStop() {
            _objectivePanel.Dispose();
        }

        protected override void OnStart() {
            CreateObjectives();
            // For example 3 rules leaves buttons hidden and scrolling off, while 4 or more turns
            // both on.
            EnableButtonsAndScrolling(_objectivePanel.GetAllObjectives().Count > _minValueOfObjectivesOnPanel);
            SetButtonsToStartState();
        }

        private void CreateObjectives() {
            Transform root;
            // Rules that all fit go under the non-scrolling root; more than three go under the
            // ScrollRect content.
            if (_levelData.Rules.Count <= _minValueOfObjectivesOnPanel) {
                root = _objectivePanel.GetUnscrollingContentRoot();
            }
            else {
                root = _objectivePanel.GetScrollingContentRoot();
            }

            for (var index = 0; index < _levelData.Rules.Count; index++) {
                var rule = _levelData.Rules[index];
                ValidateRule(rule);
                // The name is the prefab name followed by the one-based rule index.
                var objectiveName = string.Format("{0}{1}", _tableSettings.ObjectiveViewPrefab.name, index + 1);
                ObjectiveView objectiveView = null;
                objectiveView = CreateObjective(objectiveName, rule, root, ObjectiveOnClicked);
                _objectivePanel.AddObjective(objectiveView);

                switch (rule.Id) {
                    case RuleType.SinkCertainBall:
                    case RuleType.SinkAllBallsInAttempts:
                        _systemHandlerManager.GetHandler<GoalHandler>().AddView(objectiveView);
                        // SinkAllBallsInAttempts fails this cast, so it gets the generic sink
                        // icon, while SinkCertainBall uses the ball atlas sprite named after its
                        // ball id.
                        var certainBall = rule as SinkCertainBall;
                        if (certainBall != null) {
                            objectiveView.SetIcon(_tableSettings.BallsAtlas.GetSprite(certainBall.BallId.ToString()));
                        }
                        else {
                            objectiveView.SetIcon(_tableSettings.TabelAtlas.GetSprite(SinkObjectiveIcon));
                        }
                        
                        break;

                    case RuleType.SinkBallsInOrder:
                        _systemHandlerManager.GetHandler<NextBallByDefinedOrderPocketedHandler>().AddView(objectiveView);
                        // While the tooltip is shown, this view's next-ball marker is hidden, and
                        // it is shown again when the tooltip hides.
                        _objectivePanel.Tooltip.Shown += () => {
                            objectiveView.NextBallTargetView?.SetActive(false);
                        };
                        _objectivePanel.Tooltip.Hidden += () => {
                            objectiveView.NextBallTargetView?.SetActive(true);
                        };
                        objectiveView.SetIcon(_tableSettings.TabelAtlas.GetSprite(SinkOrderObjectiveIcon));
                        break;

                    case RuleType.SinkBallsInRandomOder:
                        _systemHandlerManager.GetHandler<NextBallByRandomOrderPocketedHandler>().AddView(objectiveView);
                        objectiveView.SetIcon(_tableSettings.TabelAtlas.GetSprite(SinkOrderObjectiveIcon));
                        break;
                    
                    // Rule types not listed keep whatever icon the prefab has.
                    case RuleType.AvoidHittingTheBall:
                        objectiveView.SetIcon(_tableSettings.TabelAtlas.GetSprite(AvoidObjectiveIcon));
                        break;
                    
                    case RuleType.BlockedPockets:
                    case RuleType.RandomBlockedPockets:
                        objectiveView.SetIcon(_tableSettings.TabelAtlas.GetSprite(AvoidPockets));
                        break;
                }
            }
        }

        private void EnableButtonsAndScrolling(bool isEnabled) {
            _objectivePanel.SetActiveButtons(isEnabled);
            _objectivePanel.SetScrollMovable(isEnabled);
        }

        private ObjectiveView CreateObjective(string name, RuleBaseStaticData rule, Transform root, System.Action<ObjectiveView> onClicked) {
            var objective = Object.Instantiate(_tableSettings.ObjectiveViewPrefab, root);
            objective.name = name;
            objective.Rule = rule;
            objective.Clicked += onClicked;
            objective.Progress = 0f;
            _soundsManager.AddSoundRequester(objective);
            return objective;
        }

        private void ValidateRule(RuleBaseStaticData rule) {
            // A count of zero is replaced by the number of RegularTarget balls in the level,
            // writing into the rule object itself.
            if (rule is SinkAllBallsInAttempts sinkAllBallsInAttepmts && sinkAllBallsInAttepmts.Count == 0) {
                sinkAllBallsInAttepmts.Count = _levelData.Balls.Count(b => b.BallType == BallType.RegularTarget);
            }
        }

        private Vector3 GetHiddenAreaBorder(ObjectivePanelSide hiddenArea) {
            switch (hiddenArea) {
                case ObjectivePanelSide.Right:
                    return _objectivePanel.GetRightBorder();
                case ObjectivePanelSide.Left:
                    return _objectivePanel.GetLeftBorder();
                default:
                    // For None, the border is infinite, and GetHiddenObjectives then marks no
                    // objective hidden.
                    return Vector3.positiveInfinity;
            }
        }

        private ObjectiveView[] GetHiddenObjectives(ObjectivePanelSide hiddenArea) {
            List<ObjectiveView> objectives = _objectivePanel.GetAllObjectives();
            Vector3 hiddenAreaBorder = GetHiddenAreaBorder(hiddenArea);
            var hiddenObjectives = new List<ObjectiveView>();
            var hidden = false;
            foreach (var objective in objectives) {
                // Right counts objectives at or past the viewport's right border, Left those at or
                // before its left border; the result keeps panel order.
                switch (hiddenArea) {
                    case ObjectivePanelSide.Right:
                        hidden = objective.transform.position.x >= hiddenAreaBorder.x;
                        break;
                    case ObjectivePanelSide.Left:
                        hidden = objective.transform.position.x <= hiddenAreaBorder.x;
                        break;
                }

                if (hidden) {
                    hiddenObjectives.Add(objective);
                }
            }

            return hiddenObjectives.ToArray();
        }

        private void TryHideButtons() {
            var normalizedValue = _objectivePanel.GetScrollNormalizedPosition();
            // Left is usable only when scrolled away from 0, and right only before reaching 1.
            _objectivePanel.SetLeftButtonInteractable(normalizedValue > 0f);
            _objectivePanel.SetRightButtonInteractable(normalizedValue < 1f);
        }

        private void SetButtonsToStartState() {
            _objectivePanel.SetLeftButtonInteractable(false);
            _objectivePanel.SetRightButtonInteractable(true);
        }

        private void LeftButtonOnClicked() {
            // The last hidden objective on the left is the one next to the viewport, so scrolling
            // aligns it as the first visible.
            ObjectiveView[] hiddenObjectives = GetHiddenObjectives(ObjectivePanelSide.Left);
            if (hiddenObjectives.Length == 0) {
                return;
            }

            // The task is not awaited; StopToken cancels the scroll when the controller stops.
            _objectivePanel.ScrollTo(hiddenObjectives.Last(), ObjectivePanelSide.Left, StopToken);
        }

        private void RightButtonOnClicked() {
            ObjectiveView[] hiddenObjectives = GetHiddenObjectives(ObjectivePanelSide.Right);
            if (hiddenObjectives.Length == 0) {
                return;
            }

            // The first hidden objective on the right is the nearest one, and it is aligned as the
            // last visible.
            _objectivePanel.ScrollTo(hiddenObjectives.First(), ObjectivePanelSide.Right, StopToken);
        }

        private void OnDragged() {
            TryHideButtons();
        }

        private void ObjectiveOnClicked(ObjectiveView view) {
            var tooltip = _objectivePanel.Tooltip;
            tooltip.SetTooltipXPositionTo(view.transform.position.x);
            // A fresh tooltip item is instantiated per click; assigning Item destroys the previous
            // one.
            tooltip.Item = Object.Instantiate(_tableSettings.GetObjectiveTooltipPrefab(view.Rule.Id));
            tooltip.Show();
        }
    }
}
