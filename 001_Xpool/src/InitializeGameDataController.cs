/*
 * Fetches remote game static data when the prelogin config is ready and hands the downloaded JSON
 * to the static data provider, which decides whether to use it. The controller completes whether
 * the config is not ready, the download fails or it throws. Startup therefore continues with the
 * local data when the fetch does not succeed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Infra.Controllers.Core;
using XPool.Config;
using XLog.UnityEngineLogger.Extensions;

namespace XPool
{
    public class InitializeGameDataController : ControllerWithResultBase
    {
        private readonly IPreloginConfig _preloginConfig;
        private readonly IGameStaticDataProvider _gameStaticDataProvider;
        private readonly IRemoteDownloader _remoteStorage;

        public InitializeGameDataController(IPreloginConfig preloginConfig,
                                            IGameStaticDataProvider gameStaticDataProvider,
                                            IRemoteDownloader remoteStorage, ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _preloginConfig = preloginConfig;
            _gameStaticDataProvider = gameStaticDataProvider;
            _remoteStorage = remoteStorage;
        }

        protected override void OnStart()
        {
            TryDownloadRemoteConfig();
        }

        /// <summary>
        /// Complete runs after the awaited download, including after a logged error, so the
        /// parent's await resumes in every case.
        /// </summary>
        private async Task TryDownloadRemoteConfig()
        {
            if (_preloginConfig.IsReady)
            {
                await DownloadRemoteConfig();
            }

            Complete(new ControllerResultBase(this));
        }

        [SuppressMessage("ReSharper", "MethodSupportsCancellation")]
        private async Task DownloadRemoteConfig()
        {
            try
            {
                var task = _remoteStorage.Download(_preloginConfig.GameStaticDataFilePath, StopToken);
                // ConfigureAwait(true) resumes on the captured context, so the provider and
                // controller calls that follow stay on the thread that started the download.
                var json = await task.ConfigureAwait(true);

                if (!task.IsCanceled && !task.IsFaulted)
                {
                    Logger.Trace($"Remote config {_preloginConfig.GameStaticDataFilePath} was downloaded");
                    _gameStaticDataProvider.SetData(json);
                }
                else
                {
                    Logger.Error($"Cant fetch a remote config {_preloginConfig.GameStaticDataFilePath}: {task.Exception}");
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Cant fetch a remote config {_preloginConfig.GameStaticDataFilePath}: {e}");
            }
        }
    }
}
