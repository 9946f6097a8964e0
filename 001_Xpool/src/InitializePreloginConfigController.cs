/*
 * Downloads the prelogin config file, deserializes it into PreloginData and passes it to
 * IPreloginConfig. It then completes with an InitResult whose Success is the config's IsReady.
 * Download and parse errors are caught and logged, so the controller still completes and
 * RootController goes on to authentication.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Infra.Controllers.Core;
using XPool.Config;
using XPool.GameData;
using XLog.UnityEngineLogger.Extensions;

namespace XPool
{
    public class InitializePreloginConfigController : ControllerWithResultBase<InitResult>
    {
        private readonly IRemoteDownloader _remoteStorage;
        private readonly IPreloginConfig _preloginConfig;

        public InitializePreloginConfigController(IRemoteDownloader remoteStorage, IPreloginConfig preloginConfig, ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _remoteStorage = remoteStorage;
            _preloginConfig = preloginConfig;
        }

        protected override void OnStart()
        {
            TryDownloadConfig();
        }

        private async Task TryDownloadConfig()
        {
            await DownloadConfig();
            // Success is read from the config after the attempt, not taken from whether this
            // download worked.
            Complete(new InitResult(_preloginConfig.IsReady, this));
        }

        [SuppressMessage("ReSharper", "MethodSupportsCancellation")]
        private async Task DownloadConfig()
        {
            try
            {
                var task = _remoteStorage.Download(_preloginConfig.ConfigFilePath, StopToken);
                var json = await task.ConfigureAwait(true);

                if (!task.IsCanceled && !task.IsFaulted)
                {
                    Logger.Trace($"Remote config {_preloginConfig.ConfigFilePath} was downloaded");
                    // A parse error from this call is caught below, and the config is then left
                    // without the new data.
                    var remoteData = Utils.DeserializeJson<PreloginData>(json);
                    _preloginConfig.SetData(remoteData);
                }
                else
                {
                    Logger.Error($"Cant fetch a remote config {_preloginConfig.ConfigFilePath}: {task.Exception}");
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Cant fetch a remote config {_preloginConfig.ConfigFilePath}: {e}");
            }
        }
    }
}
