/*
 * The IEconomyMath queries without parameters; an implementation supplies the district and level
 * inputs itself.
 */
namespace XPool.Economy
{
    public interface IEconomyService
    {
        int CurrentDistrictId { get; }
        long GetDistrictBasePrice();
        long GetLevelReward();
        long GetMinLevelReward();
        long GetMaxLevelReward();
        long GetBossReward();
        long GetHarvestReward();
        long GetOutOfMovesPrice();
        long GetOutOfEnergyPrice();
        long GetMovesReward();
        long GetComboReward();
    }
}
