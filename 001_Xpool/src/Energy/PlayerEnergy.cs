/*
 * The player's energy: up to Constants.MaxEnergyCapacity points, one spent per game, one refilled
 * every Constants.EnergyRefillTime seconds counted from the last change while not full.
 */
using System;
using XPool.Economy;

namespace XPool.Energy
{
    public class PlayerEnergy : IPlayerEnergyExtended
    {
        private static readonly TimeSpan RefillTime = TimeSpan.FromSeconds(Constants.EnergyRefillTime);

        public event Action<uint, DateTime> Changed;

        public DateTime LastChangedTime { get; private set; }
        /// <summary>
        /// Starts full, with LastChangedTime at its default, until SetEnergy loads stored data.
        /// </summary>
        public uint Energy { get; private set; } = Constants.MaxEnergyCapacity;
        public bool IsFull => Energy >= Constants.MaxEnergyCapacity;
        public bool IsEmpty => Energy == 0;
        /// <summary>
        /// Counted from LastChangedTime, so it turns zero or negative once one or more points are
        /// due; Refill uses that as its trigger.
        /// </summary>
        public TimeSpan TimeLeft => IsFull ? TimeSpan.Zero : LastChangedTime + RefillTime - DateTime.Now;

        public void SetEnergy(EnergyData data) => Set(data.Energy, data.LastChangedTime);

        public void FillOutEnergy() => Set(Constants.MaxEnergyCapacity, DateTime.Now);

        public void AddEnergy()
        {
            if (!IsFull)
            {
                Set(Energy + 1, DateTime.Now);
            }
        }

        public bool TrySpentEnergy()
        {
            if (IsEmpty)
            {
                return false;
            }

            // Spending from full starts the refill countdown now; spending while already refilling
            // keeps the running countdown, so progress toward the next point is kept.
            Set(Energy - 1, IsFull ? DateTime.Now : LastChangedTime);
            return true;
        }

        public bool HasEnergyForStep() => !IsEmpty;

        /// <summary>Adds the points refilled since the last change; the remainder keeps counting.</summary>
        public void Refill()
        {
            if (IsFull || TimeLeft > TimeSpan.Zero)
            {
                return;
            }

            // Counts whole refill periods since the last change: with a 300 s refill time and 750
            // s passed, points is 2, LastChangedTime moves forward 600 s and the 150 s left over
            // keep counting toward the next point; Math.Min keeps energy at or below capacity.
            var points = (uint) ((DateTime.Now - LastChangedTime).Ticks / RefillTime.Ticks);
            Set(Math.Min(Energy + points, Constants.MaxEnergyCapacity), LastChangedTime + RefillTime.Multiply(points));
        }

        private void Set(uint energy, DateTime lastChangedTime)
        {
            Energy = energy;
            LastChangedTime = lastChangedTime;
            Changed?.Invoke(Energy, LastChangedTime);
        }
    }
}
