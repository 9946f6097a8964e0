/*
 * Service exposing player energy, a TimeSpan timer event, a first-loss flag and Invalidate.
 */
using Infra.Core;
using System;

namespace XPool.Energy
{
    public interface IEnergyService : IService
    {
        bool IsFirstTimeEnergyLost { get; }

        event Action<TimeSpan> TimerUpdated;

        IPlayerEnergyExtended PlayerEnergy { get; }

        void Invalidate();
    }
}
