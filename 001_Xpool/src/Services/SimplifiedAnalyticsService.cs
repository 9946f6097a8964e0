/*
 * Sends gameplay and lifecycle analytics events through an AnalyticsManager created in Initialize.
 * Initialize also starts an IP lookup, and its completion opens a gate. Every public event method
 * awaits IsInitialized, which waits for that lookup to end and then passes only while GDPR is
 * accepted on the player profile and the stop token is not cancelled. Each event is built by
 * CreateEventWithSuperProperties, which stamps shared profile, device and session fields plus a
 * running event number. Session and game counters live in fields, so SessionStart must come before
 * SessionEnd, and GameStart before GameEnd, for their totals to mean anything.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zenject;
using GameCode.Table;
using Infra.Core;
using Infra.Logging;
using MideRel.PriteRix;
using SimplifiedAnalytics.Core;
using UnityEngine;
using XLog;
using XPool.Services.Events;

namespace XPool.Services
{
    public class SimplifiedAnalyticsService : IService, ISimplifiedAnalytic
    {
        /// <summary>
        /// Passed unchanged to the AnalyticsManager constructor together with Timeout and the
        /// endpoint.
        /// </summary>
        private const int RetryAmount = 3;
        private const int Timeout = 30;
        private const string EndPointUrl = "https://analytics.example/xp/events";

        private readonly XLog.Logger _logger = LogManager.Default.GetLogger("SimplifiedAnalyticsService");

        private readonly PlayerProfile     _playerProfile;
        private readonly IRemoteDownloader _remoteDownloader;
        private readonly IAppsFlyerService _appsFlyerService;

        private AnalyticsManager         _analyticsManager;
        /// <summary>
        /// Running count of events built in the current session; SessionStart resets it and each
        /// event is stamped with it as EventNumber.
        /// </summary>
        private int                      _eventsCount;
        /// <summary>
        /// Completed once per Initialize by GetIPAsync; event methods wait on it.
        /// </summary>
        private TaskCompletionSource<bool> _initSource;
        private int                      _gameNumber;
        /// <summary>
        /// Number of OOMUsed calls since the last GameStart.
        /// </summary>
        private int                      _oomCount;
        private DateTime                 _sessionStartTime;
        private CancellationToken        _stopToken;

        private string                         _userIp     = string.Empty;
        /// <summary>
        /// Per-result game counts for the session; SessionStart refills it with a zero for every
        /// GameResult.
        /// </summary>
        private Dictionary<GameResult, int>    _gameResults = new Dictionary<GameResult, int>();

        public SimplifiedAnalyticsService(PlayerProfile playerProfile, IRemoteDownloader remoteDownloader, IAppsFlyerService appsFlyerService)
        {
            _playerProfile    = playerProfile;
            _remoteDownloader = remoteDownloader;
            _appsFlyerService = appsFlyerService;
        }

        public void Initialize(CancellationToken stopToken)
        {
            _stopToken    = stopToken;
            _initSource = new TaskCompletionSource<bool>();

            _analyticsManager = new AnalyticsManager(Timeout, RetryAmount, EndPointUrl);

            _logger.Info($"Initialize with Timeout {Timeout} RetryAmount {RetryAmount} EndPointUrl {EndPointUrl}");

            // Not awaited: Initialize returns at once, and events requested in the meantime wait
            // on _initSource instead.
            GetIPAsync(stopToken);
        }

        public async void SessionStart()
        {
            if (!await IsInitialized())
            {
                return;
            }
            // The session index is raised and the event counter reset before the event is built,
            // so Session_Start carries the new session number and EventNumber 1.
            _playerProfile.SessionIndex++;
            _eventsCount = 0;
            _gameNumber = 0;
            _sessionStartTime = DateTime.Now;
            var analyticsEvent = CreateEventWithSuperProperties<SessionStartEvent>("Session_Start");
            analyticsEvent.OperatingSystem = SystemInfo.operatingSystem;

            SendEvent(analyticsEvent);
            // Refilled after the event is sent. SessionEnd indexes Win, Lose and Quit directly and
            // needs these keys to be present.
            _gameResults.Clear();
            foreach (GameResult result in Enum.GetValues(typeof(GameResult)))
            {
                _gameResults.Add(result, 0);
            }

            // Attribution is fetched once per session on its own async path and sent as a separate
            // event.
            PlayerAttribution();

        }

        public async void SessionEnd()
        {
            if (!await IsInitialized())
            {
                return;
            }
            var analyticsEvent = CreateEventWithSuperProperties<SessionEndEvent>("Session_End");
            analyticsEvent.OperatingSystem = SystemInfo.operatingSystem;
            // Length in seconds since the last SessionStart; GamesPlayed is the number of
            // GameStart calls since then.
            analyticsEvent.SessionLength = (DateTime.Now - _sessionStartTime).TotalSeconds;
            analyticsEvent.GamesPlayed = _gameNumber;
            analyticsEvent.GamesWin = _gameResults[GameResult.Win];
            analyticsEvent.GamesLose = _gameResults[GameResult.Lose];
            analyticsEvent.GamesQuit = _gameResults[GameResult.Quit];

            SendEvent(analyticsEvent);
        }

        public async void GameStart(int movesAtStart)
        {
            if (!await IsInitialized())
            {
                return;
            }
            _gameNumber++;
            // Reset here so that OOMBought in Game_End covers only this game.
            _oomCount = 0;
            var analyticsEvent = CreateEventWithSuperProperties<GameStartEvent>("Game_Start");
            analyticsEvent.GameNumber = _gameNumber;
            analyticsEvent.MovesAtStart = movesAtStart;

            SendEvent(analyticsEvent);
        }

        public async void GameEnd(GameResult gameResult,
                                  int coinsReward,
                                  int moveUsed,
                                  int movesAtStart,
                                  int movesLeft,
                                  int movesLeftScore,
                                  int comboCount,
                                  int comboCountScore,
                                  int districtBaseScore,
                                  int goalsComplete)
        {
            if (!await IsInitialized())
            {
                return;
            }
            var analyticsEvent = CreateEventWithSuperProperties<GameEndEvent>("Game_End");
            analyticsEvent.GameResult = gameResult.ToString();
            analyticsEvent.CoinsReward = coinsReward;
            analyticsEvent.MoveUsed = moveUsed;
            analyticsEvent.MovesAtStart = movesAtStart;
            analyticsEvent.MovesLeft = movesLeft;
            analyticsEvent.MovesLeftScore = movesLeftScore;
            analyticsEvent.ComboCount = comboCount;
            analyticsEvent.ComboCountScore = comboCountScore;
            analyticsEvent.DistrictBaseScore = districtBaseScore;
            // OOM purchases counted by OOMUsed since the matching GameStart.
            analyticsEvent.OOMBought = _oomCount;
            analyticsEvent.GoalsComplete = goalsComplete;
            analyticsEvent.GameNumber = _gameNumber;
            SendEvent(analyticsEvent);

            // Counted after sending; GetValueOrDefault lets a result missing from the dictionary
            // start at 0.
            _gameResults[gameResult] = _gameResults.GetValueOrDefault(gameResult) + 1;
        }

        public async void PlayerCreated()
        {
            if (!await IsInitialized())
            {
                return;
            }
            // Uses the base event type because this event carries only the shared fields.
            var xpoolAnalyticsEvent = CreateEventWithSuperProperties<XpoolAnalyticsEvent>("Player_Created");

            SendEvent(xpoolAnalyticsEvent);
        }

        public async void ChooseAvatar(string characterChoose, string characterLeft)
        {
            if (!await IsInitialized())
            {
                return;
            }
            var analyticsEvent = CreateEventWithSuperProperties<ChooseAvatarEvent>("Choose_Avatar");
            analyticsEvent.CharacterChoose = characterChoose;
            analyticsEvent.CharacterLeft = characterLeft;

            SendEvent(analyticsEvent);
        }

        public async void NewDistrict(string districtName, ushort id, string prevDistrictName)
        {
            if (!await IsInitialized())
            {
                return;
            }
            var analyticsEvent = CreateEventWithSuperProperties<NewDistrictEvent>("New_District");
            analyticsEvent.DistrictName = districtName;
            analyticsEvent.DistrictID = id;
            analyticsEvent.CurrentDistrict = prevDistrictName;

            SendEvent(analyticsEvent);
        }

        public async void CoinsHarvest(uint coinsCollected, uint amountOfDistricts)
        {
            if (!await IsInitialized())
            {
                return;
            }
            var analyticsEvent = CreateEventWithSuperProperties<CoinsHarvestEvent>("Coins_Harvest");
            analyticsEvent.CoinsCollected = coinsCollected;
            analyticsEvent.AmountOfDistricts = amountOfDistricts;

            SendEvent(analyticsEvent);
        }

        public async void OOMUsed(uint coinCost)
        {
            if (!await IsInitialized())
            {
                return;
            }
            // Incremented before the event is built, so the first purchase in a game reports
            // OOMCount 1.
            _oomCount++;
            var analyticsEvent = CreateEventWithSuperProperties<OomUsedEvent>("OOM_Used");
            analyticsEvent.CoinCost = coinCost;
            analyticsEvent.OOMCount = _oomCount;
            analyticsEvent.GameNumber = _gameNumber;

            SendEvent(analyticsEvent);
        }

        public async void TutorialComplete()
        {
            if (!await IsInitialized())
            {
                return;
            }
            var analyticsEvent = CreateEventWithSuperProperties<XpoolAnalyticsEvent>("Tutorial_Complete");

            SendEvent(analyticsEvent);
        }

        public async void GDPR(string privacyPolicyLink, string termOfuseLink, int gdprVersion)
        {
            if (!await IsInitialized())
            {
                return;
            }
            var analyticsEvent = CreateEventWithSuperProperties<GDPREvent>("GDPR");
            analyticsEvent.PrivacyPolicyLink = privacyPolicyLink;
            analyticsEvent.TermsOfUseLink = termOfuseLink;
            analyticsEvent.GDPRVersion = gdprVersion;

            SendEvent(analyticsEvent);
        }

        private async Task<bool> IsInitialized()
        {
            try
            {

                // Order matters here. Without GDPR acceptance it returns false at once, without
                // waiting. Otherwise it waits for the IP lookup, whose result is false if stop was
                // requested. It then checks the stop token again, because cancellation may have
                // arrived during the wait.
                if (!_playerProfile.IsGdprAccepted || !await _initSource.Task || _stopToken.IsCancellationRequested)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception during the check is logged and treated as not initialized, so the
                // event is dropped.
                _logger.Error($"Check analytics condition error: {e}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Send failures are logged rather than thrown, so they never propagate into the async void
        /// callers.
        /// </summary>
        private void SendEvent(AnalyticsEvent analyticsEvent)
        {
            try
            {
                _analyticsManager.SendEvent(analyticsEvent);
                _logger.Info($"Send {analyticsEvent}");
            }
            catch (Exception e)
            {
                _logger.Error($"Can't send analytics event: {e}");
            }
        }

        private T CreateEventWithSuperProperties<T>(string eventName) where T : XpoolAnalyticsEvent, new()
        {
            // Counted even if filling the fields below fails.
            _eventsCount++;
            var analyticsEvent = new T();
            analyticsEvent.SetName(eventName);
            // If any profile or device read throws, the remaining fields stay unset, but the
            // partly filled event is still returned and sent.
            try
            {
                analyticsEvent.DistinctID = _playerProfile.Id;
                analyticsEvent.Level = _playerProfile.PlayLevel.Id;
                analyticsEvent.LevelVersion = 1;
                analyticsEvent.CoinsBalance = _playerProfile.Balance.Value;
                analyticsEvent.EnergyBalance = (int) _playerProfile.Energy.Energy;
                analyticsEvent.DistrictNumber = _playerProfile.CurrentDistrict.Id;
                analyticsEvent.LevelName = _playerProfile.PlayLevel.Name;

                analyticsEvent.SessionNumber = _playerProfile.SessionIndex;
                analyticsEvent.Version = Application.version;
                analyticsEvent.Platform = Application.platform.ToString();
                analyticsEvent.AppsflyerId = _appsFlyerService.GetAppsFlyerId();
                analyticsEvent.UDID = SystemInfo.deviceUniqueIdentifier;
                analyticsEvent.EventNumber = _eventsCount;

                // Empty until GetIPAsync has parsed a response; the init gate makes events wait
                // for that parsing first.
                analyticsEvent.IP = _userIp;

                analyticsEvent.IDFA = PriteRixUtil.GetAdvertisingIdentifier();
            }
            catch (Exception e)
            {
                _logger.Error($"Error happened during get analytics data: {e}");
            }

            return analyticsEvent;
        }

        private async Task GetIPAsync(CancellationToken stopToken)
        {
            try
            {
                // The lookup address comes from the XPOOL_CHECKIP_URL environment variable when it
                // is set, and otherwise from a fixed default.
                string rawData = await _remoteDownloader.Download(Environment.GetEnvironmentVariable("XPOOL_CHECKIP_URL") ?? "http://checkip.dyndns.org", stopToken)
                                                      .ConfigureAwait(true);

                // Keeps the text after the first colon up to the next '<'; a response 'A: x<b'
                // becomes ' x'. A missing '<' makes Substring throw, and that exception is logged.
                _userIp = rawData.Substring(rawData.IndexOf(":", StringComparison.Ordinal) + 1);
                _userIp = _userIp.Substring(0, _userIp.IndexOf("<", StringComparison.Ordinal));
            }
            catch (OperationCanceledException) { }
            catch (Exception e)
            {
                _logger.Error("Error during ip request. e: " + e.Message);
            }
            finally
            {
                // Runs on success, cancellation and error alike, so waiting events are always
                // released. The gate is true unless stop was requested, even when the lookup
                // failed.
                _initSource.SetResult(!stopToken.IsCancellationRequested);
            }
        }

        /// <summary>
        /// Async void and called without await from SessionStart, so errors are logged here instead
        /// of reaching the caller.
        /// </summary>
        private async void PlayerAttribution()
        {
            if (!await IsInitialized())
            {
                return;
            }

            try
            {
                var data = await _appsFlyerService.GetAppsflyerConversionData();
                // Checked again because stop may have been requested while the conversion data was
                // awaited.
                if (_stopToken.IsCancellationRequested)
                {
                    return;
                }
                var analyticsEvent = CreateEventWithSuperProperties<PlayerAttributionEvent>("Player_Attribution");
                analyticsEvent.AttributionData = data.ToString();

                SendEvent(analyticsEvent);
            }
            catch (Exception e)
            {
                _logger.Error($"PlayerAttributionEvent error: {e}");
            }
        }
    }
}
