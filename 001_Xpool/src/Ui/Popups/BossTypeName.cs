/*
 * Maps a boss type to its sprite name in the district atlas; Idle gives the idle name, and
 * Defeated, like any other value, gives the defeated name.
 */
namespace XPool.UI.Popups
{
    public class BossTypeName
    {
        private const string BossDefeatedName = "boss_defeated";
        private const string BossIdleName = "boss_idle";

        public static string GetName(BossType type)
        {
            switch (type)
            {
                case BossType.Idle:
                    return BossIdleName;
                case BossType.Defeated:
                    return BossDefeatedName;
            }

            return BossDefeatedName;
        }
    }
}
