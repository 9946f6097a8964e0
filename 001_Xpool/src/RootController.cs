/*
 * Top controller of the app. On start it caps the frame rate at 60, initializes every injected
 * service with the stop token, starts the application observer and runs the startup chain. The
 * chain downloads the prelogin config and, if that succeeds, lets a dev config pick a game data
 * URL and fetches game data. It then authenticates, shows the loader and finally starts
 * AuthenticatedRootController with the stored AuthResult. An application-quitting event stops this
 * controller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Infra.Controllers.Core;
using Infra.Core;
using Infra.Observers;
using UnityEngine;
using XPool.Config;
using XPool.GameData.StaticData;

namespace XPool
{
    public class RootController : ControllerBase
    {
        private readonly IList<IService> _services;
        private readonly IPreloginConfig _preloginConfig;
        private AuthResult _authResult;

        public RootController(IList<IService> services, IPreloginConfig preloginConfig, ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _services = services;
            _preloginConfig = preloginConfig;
        }

        protected override async void OnStart()
        {
            Application.targetFrameRate = 60;
            InitializeServices();
            InitializeAppObserver();

            await InitializeConfig();
        }

        protected override void OnStop()
        {
        }

        protected override bool HandleEvent(object e)
        {
            if (e is ApplicationQuttingEvent)
            {
                Stop();
                return true;
            }

            return base.HandleEvent(e);
        }


        private void InitializeAppObserver()
        {
            CreateAndStart<AppObserverController>();
        }

        private async Task InitializeConfig()
        {
            Logger.Trace("Start Initialization Config");

            // Authentication runs even when the config step fails, so the game still starts on
            // local data.
            var result = await this.CreateAndAddController<InitializePreloginConfigController, InitResult>();
            if (result.IsCompleted && result.Result.Success)
            {
                // Only the dev config type shows the game data selection step.
                if (_preloginConfig is PreloginConfigDev)
                {
                    await this.CreateAndAddController<SelectGameDataConfigController, ControllerResultBase>();
                }

                await this.CreateAndAddController<InitializeGameDataController, ControllerResultBase>();
            }

            var authResult = await this.CreateAndAddController<AuthController, AuthResult>();
            if (authResult.IsCompleted &&
                !StopToken.IsCancellationRequested)
            {
                await ProcessAuthResult(authResult.Result);
            }
        }

        private Task ProcessAuthResult(AuthResult result)
        {
            // Stored because LoadingResult does not carry it; ProcessLoadingResult passes it on to
            // the authenticated root.
            _authResult = result;

            CreateAndStart<LoaderController>().WaitForResult(ProcessLoadingResult);


            return Task.CompletedTask;
        }

        private Task ProcessLoadingResult(LoadingResult result)
        {
            RemoveController(result.Controller);
            CreateAndStart<AuthenticatedRootController>(_authResult);
            return Task.CompletedTask;
        }

        private void InitializeServices()
        {
            foreach (var service in _services)
            {
                service.Initialize(StopToken);
            }
        }
    }
}
