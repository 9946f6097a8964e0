/*
 * Fixed economy and energy numbers; the refill times are products, 30 * 60 = 1800 and 24 * 60 * 60
 * = 86400.
 */
namespace XPool.Economy
{
    public class Constants
    {
        public const uint AdditionalMoves = 5;
        public const int MaxEnergyCapacity = 5;
        public const int AdditionalEnergy = 5;
        public const int EnergyRefillTime = 30 * 60;
        public const int HarvestRefillTime = 24 * 60 * 60;
    }
}
