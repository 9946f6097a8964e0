/*
 * Defines the ball kinds and the serializable record a level keeps for each ball: a byte id, a
 * kind and a 2D table position.
 */
using System;
using UnityEngine;

namespace XPool.GameData
{
    [Serializable]
    public enum BallType
    {
        Cue = 0,
        RegularTarget = 1,
        RegularOptional = 2
    }
}

namespace XPool.GameData.StaticData
{
    [Serializable]
    public struct BallStaticData
    {
        public byte Id;
        public BallType BallType;
        public Vector2 Position;

        /// <summary>
        /// This constructor always sets the kind to RegularTarget; a default-constructed struct
        /// gets Cue instead, because Cue is the enum's zero value.
        /// </summary>
        public BallStaticData(float x, float y, byte id)
        {
            BallType = BallType.RegularTarget;
            Id = id;
            Position = new Vector2(x, y);
        }
    }
}
