/*
 * Moves the tutorial's left mask horizontally to a given x, so it lines up with the left-side
 * controls.
 */
namespace XPool.Table.UI
{
    using UnityEngine;
    using Xpool.Utils;

    public class TutorialOverlay : MonoBehaviour, ITutorialOverlay
    {
        [SerializeField]
        private RectTransform _leftMask;

        public void SetXPositionLeftMask(float x)
        {
            this._leftMask.gameObject.SetXPosition(x);
        }
    }
}
