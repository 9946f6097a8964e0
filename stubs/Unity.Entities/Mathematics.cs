// Stand-in for Unity.Mathematics (Unity's math package): float3 with conversions to and from Vector3, and the math
// functions the game calls. Also the one type each of Unity.Jobs and Unity.Transforms, whose namespaces game files import.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    [Serializable]
    public partial struct float3
    {
        public float x, y, z;

        public float3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static implicit operator Vector3(float3 v) => new Vector3(v.x, v.y, v.z);
        public static implicit operator float3(Vector3 v) => new float3(v.x, v.y, v.z);
    }

#pragma warning disable CS8981 // Unity.Mathematics names it in lower case
    public static partial class math
    {
        public static float pow(float x, float y) => (float)Math.Pow(x, y);
        public static float sign(float x) => x > 0 ? 1f : x < 0 ? -1f : 0f;
        public static float degrees(float radians) => radians * (180f / (float)Math.PI);
    }
}

namespace Unity.Jobs
{
    // Handle of a scheduled job; nothing is scheduled here.
    public partial struct JobHandle { }
}

namespace Unity.Transforms
{
    // Position component of Unity's transform systems.
    public partial struct Position : Unity.Entities.IComponentData
    {
        public Unity.Mathematics.float3 Value;
    }
}
