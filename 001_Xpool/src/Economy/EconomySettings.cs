/*
 * Serializable economy tuning with inspector ranges, plus tier lookups over the combo and moves
 * addition lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace XPool.Economy
{
    [System.Serializable]
    public class EconomySettings
    {
        [Range(10, 1000)] public int InitialCoinPrice = 50;
        [Range(0f, 2f)] public float BaseCoinPriceIncrease = 1f;
        [Range(0.10f, 100f)] public float HarvestRatio = 2.50f;
        [Range(0.10f, 100f)] public float MovesRatio = 20f;
        [Range(0.10f, 100f)] public float EnergyRatio = 20f;
        [Range(0.10f, 100f)] public float BossAddition = 1f;
        public List<CombosAddition> CombosAddition = new List<CombosAddition>();
        public List<MovesAddition> MovesAddition = new List<MovesAddition>();

        /// <summary>
        /// Picks the highest threshold not above combosCount: with tiers 0, 2 and 5 and combosCount
        /// 3, sorting gives 5, 2, 0 and the 2 tier is returned; returns null if the list is empty
        /// or every threshold is higher.
        /// </summary>
        public CombosAddition GetCombosAddition(int combosCount)
        {
            return CombosAddition.OrderByDescending(a => a.CombosCount)
                .FirstOrDefault(a => combosCount >= a.CombosCount);
        }

        /// <summary>
        /// Same lookup by a fraction: 0.4 against tiers 0.25 and 0.5 returns the 0.25 tier.
        /// </summary>
        public MovesAddition GetMovesAddition(float movesLeftPercent)
        {
            return MovesAddition.OrderByDescending(a => a.MovesPercent)
                .FirstOrDefault(a => movesLeftPercent >= a.MovesPercent);
        }
    }
}
