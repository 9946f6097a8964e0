/*
 * Positions the table controls from the screen-space table edges given by the border anchors. The
 * power view, the hit-point minimap, the tutorial mask and the tutorial power pointer are centred
 * in the gap to the left of the table. The angle adjuster is centred in the gap to the right. The
 * layout runs only in OnStart.
 */
namespace XPool.Table.UI
{
    using Infra.Controllers.Core;
    using UnityEngine;
    using XPool.Tutorial;

    /// <summary>
    /// Выравнивает основные UI-контроллы под камеру для сохранения логики отступов при ресайзинге.
    /// </summary>
    public class ToolsAdjustController : ControllerBase
    {
        private readonly IBorderAnchors _borderAnchors;
        private readonly ITableScreen _tableScreen;
        private readonly ITableTutorialUI _tableTutorialUi;

        public ToolsAdjustController(IBorderAnchors borderAnchors, ITableScreen tableScreen,
                                     ITableTutorialUI tableTutorialUi, ControllerFactory controllerFactory) : base(
            controllerFactory)
        {
            _borderAnchors = borderAnchors;
            this._tableScreen = tableScreen;
            this._tableTutorialUi = tableTutorialUi;
        }

        protected override void OnStart()
        {
            // Both alignments read Camera.main through the anchors. Without a main camera, the
            // left edge becomes 0 and the left controls go to x 0.
            AlignPowerView();
            AlignDragWheel();
        }

        private void AlignDragWheel()
        {
            var angleAdjuster = _tableScreen.AngleAdjuster;
            var point = _borderAnchors.GetRightPosition();
            int screenWidth = Screen.width;

            // Example: a right anchor at 1500 on a 1920 px screen places the adjuster at 1500 +
            // 420/2 = 1710.
            angleAdjuster.SetXPosition(point.x + (screenWidth - point.x) / 2);
        }

        private void AlignPowerView()
        {
            // Example: a left anchor at 400 gives x 200, halfway between the screen edge and the
            // table.
            var x = _borderAnchors.GetLeftPosition().x / 2;

            _tableScreen.PowerView.SetXPosition(x);
            _tableScreen.HitPointMinimap.SetXPosition(x);
            _tableScreen.TutorialOverlay.SetXPositionLeftMask(x);
            _tableTutorialUi.SetXPositionPowerPointer(x);
        }
    }
}
