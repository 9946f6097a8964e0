/*
 * Sets one coordinate of a point: x to move it along, y (the height) of a point or of every point of a
 * line (in place) to draw it over the table.
 */
using UnityEngine;

namespace Xpool.Utils
{
    public static class VectorExtensions
    {
        public static Vector3 SetX(this Vector3 vector, float x) => new Vector3(x, vector.y, vector.z);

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
