/*
 * Table screen exposing its drag wheel, angle adjuster, power view, tutorial overlay and hit point
 * minimap, with a visibility toggle.
 */
using Infra.Controllers;
using Infra.Core;

namespace XPool.Table.UI
{
    public interface ITableScreen
    {
        IDragWheel DragWheel { get; }
        IAngleAdjuster AngleAdjuster { get; }
        IPowerView PowerView { get; }
        ITutorialOverlay TutorialOverlay { get; }
        HitPointMinimap HitPointMinimap { get; }

        void SetActive(bool isActive);
    }
}
