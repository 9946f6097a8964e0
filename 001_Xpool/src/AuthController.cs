/*
 * Builds the player's profile at startup. It reads a saved PlayerProfileData from local storage,
 * or creates a fresh one from the initial settings when none is stored. It then completes at once
 * with an AuthResult that carries the profile and a flag saying whether the profile is new. All
 * the work is synchronous, so the controller finishes inside OnStart.
 */
using System;
using Infra.Controllers.Core;
using XLog.UnityEngineLogger.Extensions;

namespace XPool
{
    public class AuthController : ControllerWithResultBase<AuthResult>
    {
        private readonly InitialDataSettings _initialDataSettings;
        private readonly IGameStaticDataProvider _gameStaticDataProvider;
        private readonly ILocalStorage _localStorage;

        public AuthController(ControllerFactory controllerFactory, InitialDataSettings initialDataSettings,
                              ILocalStorage localStorage, IGameStaticDataProvider gameData) : base(controllerFactory)
        {
            _initialDataSettings = initialDataSettings;
            _gameStaticDataProvider = gameData;
            _localStorage = localStorage;
        }

        protected override void OnStart()
        {
            var (profileData, isNewProfile) = RequestProfileData();
            Complete(new AuthResult(profileData, isNewProfile, this));
        }

        /// <summary>
        /// A stored profile comes back paired with false. A missing one (null from storage) is
        /// replaced by a new profile made from the configured user id and starting balance, paired
        /// with true. The new profile is not written to storage here.
        /// </summary>
        private Tuple<PlayerProfileData, bool> RequestProfileData()
        {
            var playerProfileData = _localStorage.GetData<PlayerProfileData>();

            if (playerProfileData != null)
            {
                return new Tuple<PlayerProfileData, bool>(playerProfileData, false);
            }

            Logger.Warn("There are not saved profile. There will ");
            return new Tuple<PlayerProfileData, bool>(
                PlayerProfileData.Create(_initialDataSettings.UserId, _initialDataSettings.InitialBalance), true);
        }
    }
}
