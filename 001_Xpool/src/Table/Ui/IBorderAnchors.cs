/*
 * Gives left and right border positions as Vector3 values.
 */
using UnityEngine;

namespace XPool.Table.UI
{
    public interface IBorderAnchors
    {
        Vector3 GetLeftPosition();
        Vector3 GetRightPosition();
    }
}
