/*
 * Hit point control returning a 2D point, resettable, with displacement input.
 */
using UnityEngine;

namespace XPool.Table.UI
{
    public interface IHitPoint
    {
        Vector2 GetPoint();
        void Reset();
        
        void SetDisplacement(float displacement);
    }
}
