/*
 * Builds and runs a level on the table. It registers the level's handlers (the shot count first, as the
 * others read it), places the level's balls and table objects, starts the objectives, input, combo and
 * tutorial controllers, and creates the systems that play the level. A won level waits for the objectives
 * panel to finish and bubbles CloseTableEvent(Win); a failed rule bubbles CloseTableEvent(Lose, rule). On
 * stop the systems, balls and handlers go and the hit point is reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GameCode.Table;
using Infra.Controllers.Core;
using Unity.Entities;
using UnityEngine;
using Xpool.Table;
using XPool.Economy;
using XPool.GameData;
using XPool.GameData.StaticData;
using XPool.GameData.StaticData.Rules;
using XPool.GameTimers;
using XPool.Services;
using XPool.Table.Controller;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.Components.Wrappers;
using XPool.Table.ECS.Emitters;
using XPool.Table.ECS.PhysicGroup;
using XPool.Table.ECS.Systems;
using XPool.Table.Handler;
using XPool.Table.Objective;
using XPool.Table.Tutorial;
using XPool.Table.UI;
using XPool.Tutorial;
using XPool.UI.Popups;

namespace XPool.Table
{
    /// <summary>
    /// Called in the order SetArg, OnStart, OnStop. OnStart reads the TableData that SetArg stored.
    /// OnStop releases the clock, the placed objects and the handlers that OnStart made, so a
    /// restart can run OnStart again on an empty table.
    /// </summary>
    public class EcsTableController : ControllerWithSystemBase
    {
        /// <summary>
        /// Handed to RecordSystem as its one constructor argument.
        /// </summary>
        private const int MaxRecordCount = 2;
        /// <summary>
        /// Given to the UnitySystemClock that StartTimer makes; it is used only when the level has
        /// a SinkAllBallsInSec rule.
        /// </summary>
        private const int TimerUpdatesPerSecond = 10;
        /// <summary>
        /// Mass and drag that PlaceBall sets on each ball's Rigidbody, the cue ball included;
        /// BallComponents never changes them, so they hold for the whole level.
        /// </summary>
        private const float BallMass = 0.17f;
        private const float BallDrag = 0.8f;

        private readonly ISystemHandlerManager _handlers;
        private readonly PlayerProfile _playerProfile;
        private readonly IGameStaticDataProvider _gameStaticDataProvider;
        private readonly ISimplifiedAnalytic _simplifiedAnalytic;
        private readonly IBalance _balance;
        private readonly IEconomyService _economyService;
        private readonly ISoundsManager _soundsManager;
        private readonly IShotCountView _shotCountView;
        private readonly ITimerView _timerView;
        private readonly IPocketHighlighter _pocketHighlighter;
        private readonly IBossPhrasePopup _bossPhrasePopup;
        private readonly ITableTutorialUI _tableTutorialUi;
        private readonly IPointerView _pointerView;
        private readonly ITableScreen _tableScreen;
        private readonly IInputSwitch _inputSwitch;
        private readonly IHitPoint _hitPoint;
        private readonly HitSettings _hitSettings;
        private readonly InputSettings _inputSettings;
        private readonly GuidelineSettings _guidelineSettings;
        private readonly BallSettings _ballSettings;
        private readonly PhysicMaterialsSettings _physicMaterials;
        /// <summary>
        /// Holds each GameObject made by NewTableObject, balls and table objects alike. OnStop
        /// destroys and clears them, so nothing placed for one level survives into the next; the
        /// table that TableScene builds is not in it.
        /// </summary>
        private readonly List<GameObject> _placedObjects = new List<GameObject>();
        /// <summary>
        /// Set by SetArg, which casts its argument to TableData, so an argument of any other type
        /// throws there; OnStart and PlaceBall read LevelData from it.
        /// </summary>
        private TableData _tableData;
        /// <summary>
        /// Made only when the level has a SinkAllBallsInSec rule and null otherwise, which is why
        /// OnStop releases it behind a null check.
        /// </summary>
        private UnitySystemClock _clock;

        public EcsTableController(ISystemHandlerManager handlers, PlayerProfile playerProfile,
            IGameStaticDataProvider gameStaticDataProvider, ISimplifiedAnalytic simplifiedAnalytic, IBalance balance,
            IEconomyService economyService, ISoundsManager soundsManager, IShotCountView shotCountView,
            ITimerView timerView, IPocketHighlighter pocketHighlighter, IBossPhrasePopup bossPhrasePopup,
            ITableTutorialUI tableTutorialUi, IPointerView pointerView, ITableScreen tableScreen, IInputSwitch inputSwitch, IHitPoint hitPoint,
            HitSettings hitSettings, InputSettings inputSettings, GuidelineSettings guidelineSettings,
            BallSettings ballSettings, PhysicMaterialsSettings physicMaterials, ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _handlers = handlers;
            _playerProfile = playerProfile;
            _gameStaticDataProvider = gameStaticDataProvider;
            _simplifiedAnalytic = simplifiedAnalytic;
            _balance = balance;
            _economyService = economyService;
            _soundsManager = soundsManager;
            _shotCountView = shotCountView;
            _timerView = timerView;
            _pocketHighlighter = pocketHighlighter;
            _bossPhrasePopup = bossPhrasePopup;
            _tableTutorialUi = tableTutorialUi;
            _pointerView = pointerView;
            _tableScreen = tableScreen;
            _inputSwitch = inputSwitch;
            _hitPoint = hitPoint;
            _hitSettings = hitSettings;
            _inputSettings = inputSettings;
            _guidelineSettings = guidelineSettings;
            _ballSettings = ballSettings;
            _physicMaterials = physicMaterials;
        }

        protected override void SetArg(object arg)
        {
            _tableData = (TableData) arg;
        }

        protected override void OnStart()
        {
            var level = _tableData.LevelData;
            // Null when the level has no attempts rule; the shot count handler then starts from 0
            // attempts and no ShotCountRuleSystem is made below.
            var shotRule = level.GetRuleData<SinkAllBallsInAttempts>();
            // The handler that Register returns is the one the analytics call reads and
            // ShotCountRuleSystem gets.
            var shotCount = _handlers.Register(new ShotCountHandler(_playerProfile, _shotCountView, shotRule?.Attempts ?? 0));
            _simplifiedAnalytic.GameStart(shotCount.MovesInitial);

            // Not registered with the manager, only passed to StartTimer and
            // GameFinishCheckingSystem. Its first callback, CompleteLevel, handles a win; its
            // second turns a failed rule into a bubbled CloseTableEvent(Lose, rule).
            var trickComplete = new TrickCompleteHandler(CompleteLevel,
                rule => DispatchBubblingEvent(new CloseTableEvent(GameResult.Lose, rule)));
            // Null when the level has neither pocket rule, and then both pocket systems are
            // skipped.
            var targetPockets = CreateTargetPocketHandler(level);
            // Started before the systems exist and given the completion handler, so the clock can
            // stop itself once the level is decided.
            StartTimer(level.GetRuleData<SinkAllBallsInSec>(), trickComplete);
            // BossPhraseHandler swaps a null rules asset for an empty array, so a missing asset
            // leaves only the level's own phrase.
            var bossPhrase = _handlers.Register(new BossPhraseHandler(_bossPhrasePopup,
                _gameStaticDataProvider.Current.RulesAsset, level.BossPhrase));
            // Gets AskToBuyShots, which opens the out-of-moves popup and answers true only on a
            // completed yes.
            var additionalShots = _handlers.Register(new AdditionalShotsHandler(level.CanBuyAdditionalShots,
                AskToBuyShots, _balance, _economyService, _simplifiedAnalytic));
            // Only tutorial scenes get a TutorialHandler; elsewhere it is null and the two
            // tutorial systems are not made.
            var tutorial = _tableData.IsTutorialScene
                ? _handlers.Register(new TutorialHandler(_tableTutorialUi, _pointerView, _tableScreen.PowerView, _inputSettings))
                : null;

            CreateAndStart<ObjectivePanelController>(level);
            // Chosen before the balls are placed. It is null when the level sets no sinking order,
            // and then PocketingOrderRuleSystem is not made.
            var nextBall = SetOrder(level);

            // Written on the shared settings object at each start and never reset in OnStop, so it
            // keeps the value of the last level started.
            _guidelineSettings.ShowTargetBallReflectionGuideline = level.IsTargetBallGuidlineShown;
            // ToList runs PlaceBall for every ball now; a lazy Select would place them only when
            // enumerated, and again on each enumeration. The wrappers go to the sink-order
            // tutorial controller at the end.
            var balls = level.Balls.Select(PlaceBall).ToList();
            foreach (var tableObject in level.TableObjects)
            {
                PlaceTableObject(tableObject);
            }

            // Systems tied in order run in the order made. A shared event is marked EventProcessed by its last
            // consumer, so every consumer of an event runs before the one that marks it. ReturnBallToTable runs
            // before TableTurn: it sees the shot's end a frame later, once the foul of its last frame is made.
            Create<InitCueRotationSystem>(_inputSettings);
            Create<InitTransformSystem>();
            Create<DragInputSystem>();
            Create<CuePullingSystem>(_hitSettings);
            Create<HitDisplacementSystem>(_hitSettings, _hitPoint);
            Create<GlueCueToBallSystem>();
            Create<FocusCueOnEasyBallSystem>(_ballSettings, _guidelineSettings);
            Create<FocusCueOnPositionSystem>(_inputSettings);
            Create<CueRotationSystem>(_inputSettings);
            Create<BallMovementTrackingSystem>(_hitSettings);
            Create<HitSystem>(_hitSettings, _hitPoint);
            Create<RaycastSystem>(_guidelineSettings, _ballSettings);
            Create<GuidelineSystem>(_guidelineSettings, _ballSettings);
            Create<CollisionSystem>(_guidelineSettings);
            Create<SoundSystem>(_guidelineSettings, _soundsManager);
            Create<InteractableTableObjectSystem>();
            Create<PocketSystem>();
            Create<SlowDownBallSystem>(_ballSettings);
            Create<BallsRotateSystem>(_ballSettings);
            Create<RigidbodyConstrainSystem>(_ballSettings, _guidelineSettings);
            // The value passed is Time.fixedDeltaTime as it stands when the level starts.
            Create<FixedUpdateChangeSystem>(Time.fixedDeltaTime);
            Create<TorqueSystem>();
            Create<ReturnBallToTableSystem>();
            Create<TablePeaceSystem>();
            Create<TableTurnSystem>(_inputSwitch);
            Create<HideStickSystem>();
            Create<RecordSystem>(MaxRecordCount);
            Create<TappedBallHighlightSystem>();
            Create<CueBallRuleSystem>();
            // Made only with an attempts rule, and given that rule's Id.
            if (shotRule != null)
            {
                Create<ShotCountRuleSystem>(shotCount, additionalShots, shotRule.Id);
            }

            // Both pocket systems share the one target pocket handler.
            if (targetPockets != null)
            {
                Create<TargetPocketRuleSystem>(targetPockets);
                Create<TargetPocketsSwitchSystem>(targetPockets);
            }

            if (nextBall != null)
            {
                Create<PocketingOrderRuleSystem>(nextBall);
            }

            Create<BombBallRuleSystem>();
            Create<PocketedBallsRuleSystem>();
            // GoalHandler is taken from the manager, not registered here.
            Create<GoalTrackingSystem>(_handlers.GetHandler<GoalHandler>());
            // Gets the same completion handler that the timer checks.
            Create<GameFinishCheckingSystem>(trickComplete);
            Create<BossPhraseSystem>(bossPhrase);
            if (tutorial != null)
            {
                Create<CueTutorialSystem>(tutorial);
                Create<PowerTutorialSystem>(tutorial);
            }

            Create<XPoolStateCleanSystem>();

            // InputController gets the EntityManager of the world the systems were made in.
            CreateAndStart<InputController>(World.Active.GetOrCreateManager<EntityManager>());
            CreateAndStart<ComboController>();
            // BallsList holds the BallComponentWrapper of each placed ball, in the level's order.
            CreateAndStart<SinkOrderObjectiveTutorialController>(
                new SinkOrderObjectiveTutorialDto { LevelData = level, BallsList = balls });
        }

        protected override void OnStop()
        {
            base.OnStop();
            // The clock may already have released itself at timeout or completion; here it is
            // released whenever one was made.
            _clock?.Release();
            foreach (var placed in _placedObjects)
            {
                // Object.Destroy takes effect at the end of the frame, not at once.
                UnityEngine.Object.Destroy(placed);
            }

            // Cleared so the list holds only the current level's objects.
            _placedObjects.Clear();
            _handlers.Dispose();
            // Reset last, so the next level starts without this level's hit point.
            _hitPoint.Reset();
        }

        /// <summary>
        /// CreateManager passes args to the system's constructor, so their count, order and types
        /// must match one of its constructors; AddEcsSystems then hands the new system to the base
        /// class.
        /// </summary>
        private void Create<T>(params object[] args) where T : ComponentSystemBase
        {
            AddEcsSystems(World.Active.CreateManager<T>(args));
        }

        /// <summary>
        /// BlockedPockets wins: a level with both rules gets a NextTargetPocketHandler for the
        /// listed pockets. With only RandomBlockedPockets the handler gets that rule's
        /// PocketsCount, and with neither the result is null. The handler is not registered with
        /// the manager.
        /// </summary>
        private TargetPocketHandler CreateTargetPocketHandler(LevelStaticData level)
        {
            var blocked = level.GetRuleData<BlockedPockets>();
            if (blocked != null)
            {
                return new NextTargetPocketHandler(_pocketHighlighter, blocked.BlockedPocketIds);
            }

            var random = level.GetRuleData<RandomBlockedPockets>();
            return random != null ? new RandomTargetPocketHandler(_pocketHighlighter, random.PocketsCount) : null;
        }

        /// <summary>
        /// The defined order wins over the random one. Both handlers come from the manager and get
        /// their order here: the defined one gets the rule's ball ids as a new list, the random one
        /// gets the level's ball data.
        /// </summary>
        private NextBallPocketedHandler SetOrder(LevelStaticData level)
        {
            var inOrder = level.GetRuleData<SinkBallsInOrder>();
            if (inOrder != null)
            {
                var handler = _handlers.GetHandler<NextBallByDefinedOrderPocketedHandler>();
                handler.SetOrder(inOrder.OrderBallIds.ToList());
                return handler;
            }

            if (level.GetRuleData<SinkBallsInRandomOder>() == null)
            {
                return null;
            }

            var randomHandler = _handlers.GetHandler<NextBallByRandomOrderPocketedHandler>();
            randomHandler.SetOrder(level.Balls);
            return randomHandler;
        }

        // The level's timer counts down from the rule's seconds while the level runs and fails it at zero.
        private void StartTimer(SinkAllBallsInSec rule, TrickCompleteHandler trickComplete)
        {
            // Levels without the rule get a hidden timer view, and nothing else is made.
            _timerView.SetActive(rule != null);
            if (rule == null)
            {
                return;
            }

            var timer = new TimerHandler(_timerView, rule.Seconds);
            _clock = new UnitySystemClock(TimerUpdatesPerSecond);
            _clock.OnUpdated += elapsed =>
            {
                // Once the completion handler reports completed, the clock is released and the
                // view keeps its last value.
                if (trickComplete.IsCompleted)
                {
                    _clock.Release();
                    return;
                }

                // With 60 seconds and 12.3 elapsed, left is 47.7; past 60 seconds Math.Max keeps
                // it at 0, so the view never shows a negative time.
                var left = Math.Max(0f, timer.GetInitValue() - (float) elapsed.TotalSeconds);
                timer.Set(left);
                if (left <= 0f)
                {
                    // Released before the timeout is raised.
                    _clock.Release();
                    var entityManager = World.Active.GetOrCreateManager<EntityManager>();
                    // The timeout is raised as an event entity that carries the timer rule's Id;
                    // its EventLifetime tag lets it be disposed like any other event.
                    var timeOut = entityManager.CreateEntity(typeof(NegativeGameRuleEvent), typeof(EventLifetime));
                    entityManager.SetComponentData(timeOut, new NegativeGameRuleEvent { RuleType = rule.Id });
                }
            };
            _clock.StartStopWatch();
        }

        private async Task<bool> AskToBuyShots()
        {
            // A popup that ends without completing counts as a refusal, and so does a completed
            // no.
            var result = await this.CreateAndAddController<OutOfMovesPopupConroller, bool>();
            return result.IsCompleted && result.Result;
        }

        private async void CompleteLevel()
        {
            // Waits for the finish panel; the win is reported only after it.
            await this.CreateAndAddController<FinishObjectivesController, ControllerResultBase>();
            // The controller may be stopped while the panel plays; in that case no Win is bubbled
            // for a table that has already been torn down.
            if (!StopToken.IsCancellationRequested)
            {
                DispatchBubblingEvent(new CloseTableEvent(GameResult.Win));
            }
        }

        // A ball as the table scene held it: a body on the ball layer that rolls on the cloth (its height
        // kept while off the pockets), sending its collisions to the systems.
        private BallComponentWrapper PlaceBall(BallStaticData data)
        {
            var isCueBall = data.BallType == BallType.Cue;
            // y is the ball radius, so the ball rests on the cloth at y 0. The level's 2D position
            // maps x to x and y to z: (0.5, -0.2) becomes (0.5, radius, -0.2).
            var position = new Vector3(data.Position.x, _ballSettings.GetBallRadius(), data.Position.y);
            // Named CueBall for the cue ball and Ball plus the Id otherwise, for example Ball7,
            // and put on the guideline settings' Ball layer.
            var ball = NewTableObject(isCueBall ? "CueBall" : "Ball" + data.Id, position, _guidelineSettings.Ball);
            var body = ball.AddComponent<Rigidbody>();
            body.mass = BallMass;
            body.drag = BallDrag;
            // BallComponents sets this same constraint again when a ball is taken out or brought
            // back.
            body.constraints = RigidbodyConstraints.FreezePositionY;
            var sphere = ball.AddComponent<SphereCollider>();
            sphere.radius = _ballSettings.GetBallRadius();
            sphere.sharedMaterial = _physicMaterials.BallMaterial;
            ball.AddComponent<BallComponents>().RendererTransform.gameObject.AddComponent<MeshRenderer>();
            ball.AddComponent<CollisionEmitter>();
            var wrapper = ball.AddComponent<BallComponentWrapper>();
            // InitPosition and PreviousFramePosition both start at the placed position.
            wrapper.Value = new Ball { Id = data.Id, InitPosition = position, PreviousFramePosition = position };
            // A ball gets the white ball tag or the optional tag, never both; balls of other types
            // get neither.
            if (isCueBall)
            {
                ball.AddComponent<WhiteBallComponentWrapper>();
            }
            else if (data.BallType == BallType.RegularOptional)
            {
                ball.AddComponent<OptionalBallComponentWrapper>();
            }

            // Without an AvoidHittingTheBall rule the right side is null, so the comparison is
            // false for every Id.
            if (data.Id == _tableData.LevelData.GetRuleData<AvoidHittingTheBall>()?.BallId)
            {
                ball.AddComponent<BombBallComponentWrapper>(); // the ball not to touch: touching it is a foul
            }

            // Switched on last, once every component is on it.
            ball.SetActive(true);
            return wrapper;
        }

        // A table object (the lamp, its prefab Resources/Table/<Id>): a cushion-like obstacle with its sound that
        // plays its object when a ball hits it and takes it back when the shot is a foul.
        private void PlaceTableObject(TableObjectStaticData data)
        {
            // If Resources has no prefab at Table/<Id>, Load returns null and an empty GameObject
            // with that name is made instead. Table objects go on the Wall layer.
            var tableObject = NewTableObject(data.Id, data.Position, _guidelineSettings.Wall, Resources.Load<GameObject>("Table/" + data.Id));
            // The rotation is a yaw in degrees about the vertical axis.
            tableObject.transform.rotation = Quaternion.Euler(0f, data.Rotation, 0f);
            // A Scale of 0 or less counts as 1: 0 gives 1, and 1.5 gives 1.5.
            tableObject.transform.localScale = Vector3.one * (data.Scale > 0f ? data.Scale : 1f);
            // The box is a cube with sides of Size in local space, so its world size is Size times
            // the scale.
            tableObject.AddComponent<BoxCollider>().size = Vector3.one * _ballSettings.Size;
            tableObject.AddComponent<InteractableTableObjectComponentsWrapper>();
            tableObject.AddComponent<TableObjectComponentWrapper>();
            tableObject.SetActive(true);
        }

        // Made inactive, so that its entity is made with every component once it is switched on.
        private GameObject NewTableObject(string name, Vector3 position, LayerMask layer, GameObject prefab = null)
        {
            var go = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject(name);
            go.SetActive(false);
            go.name = name;
            // Turns a mask with one layer into that layer's index: a mask of 512 gives 9. If
            // several bits are set, the truncating cast keeps the index of the highest one.
            go.layer = (int) Math.Log(layer.value, 2);
            go.transform.position = position;
            // Tracked so that OnStop destroys it.
            _placedObjects.Add(go);
            return go;
        }
    }
}
