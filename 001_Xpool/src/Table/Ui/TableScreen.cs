/*
 * Groups the table's input widgets behind interfaces for the controllers, and lets them show or
 * hide the whole screen.
 */
namespace XPool.Table.UI
{
    using UnityEngine;
    using XPool.UI;

    public class TableScreen : MonoBehaviour, ITableScreen, IInteractive
    {
        #region Inspector

        [SerializeField]
        private DragWheel _dragWheel = null;

        [SerializeField]
        private PowerView _powerView = null;

        [SerializeField]
        private AngleAdjuster _angleAdjuster = null;

        [SerializeField]
        private HitPointMinimap _hitPointMinimap = null;

        [SerializeField]
        private TutorialOverlay _tutorialOverlay = null;

        #endregion

        public IDragWheel DragWheel => _dragWheel;

        public IAngleAdjuster AngleAdjuster => _angleAdjuster;

        public IPowerView PowerView => _powerView;

        public ITutorialOverlay TutorialOverlay => this._tutorialOverlay;

        public HitPointMinimap HitPointMinimap => this._hitPointMinimap;

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Only the drag wheel and the power view are toggled. The angle adjuster, the minimap and
        /// the tutorial overlay keep their state.
        /// </summary>
        public void SetInteractive(bool isInteractive)
        {
            this._dragWheel.SetInteractive(isInteractive);
            this._powerView.SetInteractive(isInteractive);
        }
    }
}
