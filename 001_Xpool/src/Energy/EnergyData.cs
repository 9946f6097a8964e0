/*
 * The stored state of the player's energy: the points and when they last changed.
 */
using System;

namespace XPool.Energy
{
    [Serializable]
    public class EnergyData
    {
        public uint Energy;
        public DateTime LastChangedTime;
    }
}
