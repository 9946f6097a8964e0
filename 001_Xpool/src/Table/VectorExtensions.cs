/*
 * Sets the height of a point, or of every point of a line (in place), to draw it over the table.
 */
using UnityEngine;

namespace XPool.Table
{
    public static class VectorExtensions
    {
        public static Vector3 SetY(this Vector3 vector, float y) => new Vector3(vector.x, y, vector.z);

        public static Vector3[] SetY(this Vector3[] points, float y)
        {
            for (var i = 0; i < points.Length; i++)
            {
                points[i].y = y;
            }

            return points;
        }
    }
}
