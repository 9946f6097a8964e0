/*
 * Turns a district number and a level's results into coin amounts, all read from one shared
 * settings object. Every amount starts from the district base price, which grows geometrically
 * with the district number. Prices and the harvest reward multiply that base by a fixed ratio. The
 * level reward multiplies it by 1 plus the move, combo and boss additions, while the separate
 * move, combo and boss rewards multiply it by one addition alone. Each result is truncated toward
 * zero by the cast to long.
 */
using System;
using UnityEngine;
using XPool.GameData.StaticData.GameRules;

namespace XPool.Economy {
    public class EconomyMath : IEconomyMath {
        private readonly EconomySettings _economySettings;

        public EconomyMath(EconomySettings economySettings) {
            _economySettings = economySettings;
        }

        /// <summary>
        /// Truncation happens once on the full product, so the result can differ by a coin from the
        /// base plus the separately truncated parts. Example: a base of 100 with a move addition of
        /// 0.5, a combo addition of 0.25 and no boss gives 100 × 1.75 = 175.
        /// </summary>
        public long GetLevelReward(int districtId, int movesTotal, int movesLeft, int combosCount, bool isBoss) {
            return (long) (GetDistrictBasePrice(districtId) *
                           (1 + GetMoveAddition(movesTotal, movesLeft) + GetCombosAddition(combosCount) +
                            GetBossAddition(isBoss)));
        }

        public long GetBossReward(int districtId, bool isBoss) {
            return (long) (GetDistrictBasePrice(districtId) * GetBossAddition(isBoss));
        }


        public long GetMovesReward(int districtId, int movesTotal, int movesLeft) {
            return (long) (GetDistrictBasePrice(districtId) * GetMoveAddition(movesTotal, movesLeft));
        }

        public long GetComboReward(int districtId, int combosCount) {
            return (long) (GetDistrictBasePrice(districtId) * GetCombosAddition(combosCount));
        }

        public long GetHarvestReward(int districtId) {
            return (long) (_economySettings.HarvestRatio * GetDistrictBasePrice(districtId));
        }

        public long GetOutOfMovesPrice(int districtId) {
            return (long) (_economySettings.MovesRatio * GetDistrictBasePrice(districtId));
        }

        public long GetOutOfEnergyPrice(int districtId) {
            return (long) (_economySettings.EnergyRatio * GetDistrictBasePrice(districtId));
        }

        /// <summary>
        /// District 1 uses exponent 0, which gives the initial price itself. With an initial price
        /// of 100 and an increase of 0.5, district 3 gives 100 × 1.5² = 225.
        /// </summary>
        public long GetDistrictBasePrice(int districtId) {
            return (long) (_economySettings.InitialCoinPrice *
                           Math.Pow(1f + _economySettings.BaseCoinPriceIncrease, districtId - 1));
        }
        

        private float GetBossAddition(bool isBoss) {
            return isBoss ? _economySettings.BossAddition : 0;
        }

        private float GetCombosAddition(int combosCount) {
            // A combo count with no matching settings entry gives no addition rather than failing.
            return _economySettings.GetCombosAddition(combosCount)?.Addition ?? 0;
        }

        private float GetMoveAddition(int movesTotal, int movesLeft) {
            // Guards the division below, because zero total moves would otherwise give NaN or
            // infinity as the ratio.
            if (movesTotal == 0) {
                return 0;
            }

            // This is the fraction of moves left unused; for example, 3 left of 10 gives 0.3. The
            // settings map the ratio to an addition, and a missing entry counts as 0.
            float ratio = movesLeft / (float) movesTotal;
            return _economySettings.GetMovesAddition(ratio)?.Addition ?? 0;
        }
    }
}
