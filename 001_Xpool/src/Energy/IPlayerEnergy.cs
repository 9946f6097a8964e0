/*
 * Energy kept as a uint count with its change time, fullness and spend checks; Changed passes a
 * count and a time.
 */
using System;

namespace XPool.Energy
{
    public interface IPlayerEnergy
    {
        event Action<uint, DateTime> Changed;

        DateTime LastChangedTime { get; }
        TimeSpan TimeLeft { get; }
        uint Energy { get; }
        bool IsFull { get; }
        bool IsEmpty { get; }

        void FillOutEnergy();
        void AddEnergy();
        bool TrySpentEnergy();
        bool HasEnergyForStep();

    }
    
    /// <summary>
    /// Adds SetEnergy so a holder can overwrite the state from EnergyData.
    /// </summary>
    public interface IPlayerEnergyExtended : IPlayerEnergy
    {
        void SetEnergy(EnergyData data);
    }
}
