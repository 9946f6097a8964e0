/*
 * Declares the kinds of table object and the serializable placement record for objects a level
 * puts on the table: a string id, a kind, a 3D position, a rotation and a scale.
 */
using System;
using UnityEngine;
using XPool.GameData.StaticData.Rules;

namespace XPool.GameData
{
    public enum TableObjectType
    {
        Obstacle,
        Rule
    }
}

namespace XPool.GameData.StaticData
{
    [Serializable]
    public class TableObjectStaticData
    {
        public string Id;
        public TableObjectType Type;
        public Vector3 Position;

        public float Rotation;
        public float Scale;

        /// <summary>
        /// Copies field by field; Vector3 is a struct, so the clone shares no state with the
        /// source.
        /// </summary>
        public TableObjectStaticData Clone()
        {
            return new TableObjectStaticData
            {
                Id = Id,
                Type = Type,
                Position = Position,
                Rotation = Rotation,
                Scale = Scale,
            };
        }
    }
}
