/*
 * Highlights the first ball of a sink-in-order objective the first time such a level is played.
 * The DTO passed as the argument supplies the level data and the ball wrappers. The first
 * SinkBallsInOrder rule gives the first ball id. If a local storage flag says the tutorial has not
 * run yet, the matching ball gets the highlight components and the flag is stored. An ECS system
 * is then created for the highlight.
 */
using System.Collections.Generic;
using System.Linq;
using Infra.Controllers.Core;
using Unity.Entities;
using XPool.GameData.StaticData;
using XPool.GameData.StaticData.Rules;
using XPool.Table.Controller;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.Components.Wrappers;
using XPool.Table.ECS.Systems;
using XPool.Table.Handler;
using XPool.Table.Objective;

namespace XPool.Table.Tutorial {
    public class SinkOrderObjectiveTutorialDto {
        public LevelStaticData LevelData { get; set; }
        public List<BallComponentWrapper> BallsList { get; set; }
    }

    public class SinkOrderObjectiveTutorialController : ControllerWithSystemBase {
        private const string StorageKey = "SinkOrderObjectiveTutorial";
        private readonly IDebugDisplayService _debugDisplayService;
        private readonly ILocalStorage _localStorage;
        private LevelStaticData _levelData;
        private List<BallComponentWrapper> _ballsList;

        public SinkOrderObjectiveTutorialController(IDebugDisplayService debugDisplayService, ILocalStorage localStorage,
            ControllerFactory controllerFactory) : base(controllerFactory) {
            _debugDisplayService = debugDisplayService;
            _localStorage = localStorage;
        }

        protected override void SetArg(object arg) {
            var dto = arg as SinkOrderObjectiveTutorialDto;
            _levelData = dto?.LevelData;
            _ballsList = dto?.BallsList;
        }

        protected override void OnStart() {
            if (_levelData == null || _ballsList == null) {
                return;
            }

            var rule = _levelData.Rules.FirstOrDefault(o => o is SinkBallsInOrder) as SinkBallsInOrder;
            // The tutorial is shown only while the stored flag reads false.
            var shouldShowTutorial = _localStorage.GetData<bool>(StorageKey) == false;
            
            if (rule?.OrderBallIds != null && rule.OrderBallIds.Length > 0 && shouldShowTutorial) {
                var firstBallId = rule.OrderBallIds[0];
                var firstBall = _ballsList.FirstOrDefault(b => b.Value.Id == firstBallId);
                if (firstBall == null) {
                    return;
                }

                // The flag is set only after the ball is found, so a level missing that ball does
                // not consume the tutorial.
                _localStorage.SetData(StorageKey, true);
                firstBall.gameObject.AddComponent<HighlightBallTutorialComponent>();
                firstBall.gameObject.AddComponent<HighlightBallTutorialWrapper>();
                var gameObjectEntity = firstBall.GetComponent<GameObjectEntity>();
                // Disabling and re-enabling the GameObjectEntity rebuilds its entity, which makes
                // the wrapper component added above part of it.
                if (gameObjectEntity != null) {
                    gameObjectEntity.enabled = false;
                    gameObjectEntity.enabled = true;
                }
                CreateEcsSystems();
                Logger.Debug($"Ball {firstBallId} blinks: it is the first of the order");
            }
        }

        private void CreateEcsSystems() {
            // The system is created in the active world and handed to the base class through
            // AddEcsSystems.
            AddEcsSystems(World.Active.CreateManager<HighlightBallTutorialSystem>());
        }
    }
}
