/*
 * Sprite names looked up in a district atlas; DistrictController uses four of them.
 */
namespace XPool.Lobby.UI
{
    public static class DistrictSpritesNames
    {
        public static string Background => "background";
        public static string Club => "club";
        public static string Buildings => "buildings";
        public static string LevelBoss => "level_boss";
        public static string BlurBackground => "blur_background";
    }
}
