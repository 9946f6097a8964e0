/*
 * Economy formulas keyed by district id; every level input arrives as a parameter, so the
 * interface itself reads no game state.
 */
namespace XPool.Economy
{
    public interface IEconomyMath
    {
        long GetDistrictBasePrice(int districtId);
        long GetLevelReward(int districtId, int movesTotal, int movesLeft, int combosCount, bool isBoss);
        long GetBossReward(int districtId, bool isBoss);
        long GetHarvestReward(int districtId);
        long GetOutOfMovesPrice(int districtId);
        long GetOutOfEnergyPrice(int districtId);
        long GetMovesReward(int districtId, int movesTotal, int movesLeft);
        long GetComboReward(int districtId, int combosCount);
    }
}
