/*
 * Moves a GameObject to a new world x coordinate. The changed vector is assigned back because
 * Transform.position returns a copy.
 */
using UnityEngine;

namespace Xpool.Utils
{
    public static class GameObjectExtension
    {
        public static void SetXPosition(this GameObject gameObject, float x)
        {
            var newPosition = gameObject.transform.position.SetX(x);
            gameObject.transform.position = newPosition;
        }
    }
}
