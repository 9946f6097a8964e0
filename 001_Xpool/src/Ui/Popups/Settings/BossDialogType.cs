/*
 * Names the moments a boss dialog appears, with explicit fixed numbers.
 */
namespace XPool.UI.Popups.Settings
{
    public enum BossDialogType
    {
        AfterAvatarChoosing = 0,
        HarvestingTutorial = 1,
        BeforeBossLevel = 2,
        AfterBossLevel = 3
    }
}
