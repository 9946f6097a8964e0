/*
 * Moves its own game object horizontally to a given x by way of the SetXPosition extension.
 */
namespace XPool.Table.UI
{
    using UnityEngine;
    using Xpool.Utils;

    public class AngleAdjuster : MonoBehaviour, IAngleAdjuster
    {
        public void SetXPosition(float x)
        {
            this.gameObject.SetXPosition(x);
        }
    }
}
