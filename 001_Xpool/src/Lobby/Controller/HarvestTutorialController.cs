/*
 * The harvesting tutorial: the boss tells the player that the free coins are ready, then the screen is
 * shaded but for a hole at the harvest bar's collect button, which the hand points at. Collecting
 * completes the tutorial scene, so that it is not shown again.
 */
using Infra.Controllers.Core;
using XPool.Lobby.UI;
using XPool.Table.Controller;
using XPool.Tutorial;

namespace XPool.Lobby.Controller
{
    public class HarvestTutorialController : ControllerWithResultBase
    {
        private readonly IHarvestBarView _harvestBarView;
        private readonly ITutorialShadedArea _shadedArea;
        private readonly IPointerView _pointerView;
        private readonly PlayerProfile _playerProfile;

        public HarvestTutorialController(IHarvestBarView harvestBarView, ITutorialShadedArea shadedArea,
                                         IPointerView pointerView, PlayerProfile playerProfile,
                                         ControllerFactory controllerFactory)
            : base(controllerFactory)
        {
            _harvestBarView = harvestBarView;
            _shadedArea = shadedArea;
            _pointerView = pointerView;
            _playerProfile = playerProfile;
        }

        protected override async void OnStart()
        {
            var dialog = await this.CreateAndAddController<BossDialogHarvestingGameController, ControllerResultBase>();
            if (!dialog.IsCompleted)
            {
                return;
            }

            var collectButton = _harvestBarView.TutorialHandPivot;
            _shadedArea.GetMasksParent().position = collectButton;
            _shadedArea.Toggle(true);
            _harvestBarView.IsTutorialActive = true;
            _pointerView.SetToPosition(collectButton);
            _pointerView.SetActive(true);
            _harvestBarView.CollectAction += OnCollect;
        }

        protected override void OnStop()
        {
            _harvestBarView.CollectAction -= OnCollect;
            _shadedArea.Toggle(false);
            _harvestBarView.IsTutorialActive = false;
            _pointerView.SetActive(false);
        }

        private void OnCollect()
        {
            _playerProfile.CompleteTutorialScene(TutorialScene.Harvesting);
            Complete(new ControllerResultBase(this));
        }
    }
}
