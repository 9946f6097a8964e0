/*
 * The analytics events the game sends: the common super properties, and one class per event with
 * the fields SimplifiedAnalyticsService sets.
 */
using SimplifiedAnalytics.Core;

namespace XPool.Services.Events
{
    /// <summary>
    /// Each event class below derives from this one. Each of them therefore carries all of these
    /// public fields besides its own.
    /// </summary>
    public class XpoolAnalyticsEvent : AnalyticsEvent
    {
        public string DistinctID;
        public uint Level;
        public int LevelVersion;
        public uint CoinsBalance;
        public int EnergyBalance;
        public ushort DistrictNumber;
        public string LevelName;
        public uint SessionNumber;
        public string Version;
        public string Platform;
        public string AppsflyerId;
        public string UDID;
        public int EventNumber;
        public string IP;
        public string IDFA;
    }

    /// <summary>
    /// OperatingSystem is declared here and again on SessionEndEvent, not on the base. Other events
    /// do not carry it.
    /// </summary>
    public class SessionStartEvent : XpoolAnalyticsEvent
    {
        public string OperatingSystem;
    }

    /// <summary>
    /// Session length is a double. The game counts are plain ints.
    /// </summary>
    public class SessionEndEvent : XpoolAnalyticsEvent
    {
        public string OperatingSystem;
        public double SessionLength;
        public int GamesPlayed;
        public int GamesWin;
        public int GamesLose;
        public int GamesQuit;
    }

    /// <summary>
    /// GameNumber and MovesAtStart appear here and again on GameEndEvent, so both ends of a game
    /// carry them.
    /// </summary>
    public class GameStartEvent : XpoolAnalyticsEvent
    {
        public int GameNumber;
        public int MovesAtStart;
    }

    /// <summary>
    /// GameResult is a string, not an enum value.
    /// </summary>
    public class GameEndEvent : XpoolAnalyticsEvent
    {
        public string GameResult;
        public int CoinsReward;
        public int MoveUsed;
        public int MovesAtStart;
        public int MovesLeft;
        public int MovesLeftScore;
        public int ComboCount;
        public int ComboCountScore;
        public int DistrictBaseScore;
        public int OOMBought;
        public int GoalsComplete;
        public int GameNumber;
    }

    public class ChooseAvatarEvent : XpoolAnalyticsEvent
    {
        public string CharacterChoose;
        public string CharacterLeft;
    }

    /// <summary>
    /// DistrictID is a ushort, the same type as the base's DistrictNumber.
    /// </summary>
    public class NewDistrictEvent : XpoolAnalyticsEvent
    {
        public string DistrictName;
        public ushort DistrictID;
        public string CurrentDistrict;
    }

    public class CoinsHarvestEvent : XpoolAnalyticsEvent
    {
        public uint CoinsCollected;
        public uint AmountOfDistricts;
    }

    /// <summary>
    /// CoinCost is a uint, the same type as the out-of-moves price that AdditionalShotsHandler
    /// charges and passes to OOMUsed.
    /// </summary>
    public class OomUsedEvent : XpoolAnalyticsEvent
    {
        public uint CoinCost;
        public int OOMCount;
        public int GameNumber;
    }

    public class GDPREvent : XpoolAnalyticsEvent
    {
        public string PrivacyPolicyLink;
        public string TermsOfUseLink;
        public int GDPRVersion;
    }

    /// <summary>
    /// Attribution travels as one string. AppsflyerConversionData.ToString flattens pairs into such
    /// a string, e.g. "af_status=Organic".
    /// </summary>
    public class PlayerAttributionEvent : XpoolAnalyticsEvent
    {
        public string AttributionData;
    }
}
