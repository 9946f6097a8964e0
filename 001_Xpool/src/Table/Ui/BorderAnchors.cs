/*
 * Gives the table's left and right edges in screen coordinates, so other UI can be laid out
 * against the table at any resolution. It does this by projecting two serialized scene objects
 * through the main camera.
 */
namespace XPool.Table.UI
{
    using UnityEngine;

    /// <summary>
    /// Якоря границ стола на объектах сцены.
    /// </summary>
    public class BorderAnchors : MonoBehaviour, IBorderAnchors
    {
        [SerializeField]
        private GameObject _left;

        [SerializeField]
        private GameObject _right;

        public Vector3 GetLeftPosition()
        {
            return GetScreenPoint(this._left.transform);
        }

        public Vector3 GetRightPosition()
        {
            return GetScreenPoint(this._right.transform);
        }

        private Vector3 GetScreenPoint(Transform t)
        {
            var camera = Camera.main;

            // Without a main camera, both getters return Vector3.zero instead of throwing. Callers
            // then see the left edge at x 0.
            if (camera == null)
            {
                return Vector3.zero;
            }

            return camera.WorldToScreenPoint(t.position);
        }
    }
}
