/*
 * String constants for sound ids. Each value matches its constant's name, except
 * DistrictAmbienceFormat, which is a composite format string.
 */
namespace XPool.Services
{
    public class SoundsIds
    {
        /// <summary>
        /// Ball hit sounds come in Low, Medium and High variants for each surface, and the WBall
        /// sink sound only in Low and High; each variant is its own id.
        /// </summary>
        public const string WBallHitLow = "WBallHitLow";
        public const string WBallHitMedium = "WBallHitMedium";
        public const string WBallHitHigh = "WBallHitHigh";
        public const string BallHitBallLow = "BallHitBallLow";
        public const string BallHitBallMedium = "BallHitBallMedium";
        public const string BallHitBallHigh = "BallHitBallHigh";
        public const string BallHitWallLow = "BallHitWallLow";
        public const string BallHitWallMedium = "BallHitWallMedium";
        public const string BallHitWallHigh = "BallHitWallHigh";
        public const string BallHitPocketLow = "BallHitPocketLow";
        public const string BallHitPocketMedium = "BallHitPocketMedium";
        public const string BallHitPocketHigh = "BallHitPocketHigh";
        /// <summary>
        /// Lamp and triangle hits, like the ids after them, have a single variant.
        /// </summary>
        public const string BallHitLamp = "BallHitLamp";
        public const string BallHitTriangle = "BallHitTriangle";
        public const string WBallSinkLow = "WBallSinkLow";
        public const string WBallSinkHigh = "WBallSinkHigh";
        public const string FineCalibration = "FineCalibration";
        public const string StickPullBack = "StickPullBack";
        public const string EnterLevel = "EnterLevel";
        public const string LevelWinPopup = "LevelWinPopup";
        public const string LevelEnterPopup = "LevelEnterPopup";
        public const string LevelLosePopup = "LevelLosePopup";
        public const string GeneralPopupOpen = "GeneralPopupOpen";
        public const string GeneralPopupClose = "GeneralPopupClose";
        public const string LobbyBack = "LobbyBack";
        /// <summary>
        /// Filled in with string.Format: an argument of 3 gives "DistrictAmbience_3", so each value
        /// passed in yields its own id.
        /// </summary>
        public const string DistrictAmbienceFormat = "DistrictAmbience_{0}";
        public const string DistrictOwned = "DistrictOwned";
        public const string ThroughBall = "ThroughBall";
        public const string ThroughWall = "ThroughWall";
        public const string MultiBall = "MultiBall";
        public const string NoMiss = "NoMiss";
        public const string LampExplode = "LampExplode";
    }
}
