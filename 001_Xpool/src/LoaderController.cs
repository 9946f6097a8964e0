/*
 * Loads the main scene behind a loader screen when the game starts in the loader scene. It starts
 * an additive async load with activation held back, polls progress on a timer and shows it on the
 * loader view. Once loading reaches Unity's 0.9 threshold it lets the scene activate. When the
 * load is done it unloads the loader scene and completes with the elapsed time; in any other scene
 * it completes at once with a zero time span.
 */
using System;
using System.Diagnostics;
using Infra.Controllers.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using XPool.GameTimers;
using Zenject.Helpers;

namespace XPool
{
    public class LoaderController : ControllerWithResultBase<LoadingResult>
    {
        private const int LoaderSceneBuildIndex = 1;
        private const int MainSceneBuildIndex = 2;

        private ILoaderView _loaderView;
        private float _loadingProgress = -1;
        
        private readonly UnitySystemClock _timer;
        private AsyncOperation _async;

        public LoaderController(ControllerFactory controllerFactory) : base(controllerFactory) 
        {
            _timer = new UnitySystemClock(30);
        }

        protected override void AddEventHandlers()
        {
            base.AddEventHandlers();
            _timer.OnUpdated += OnTimerUpdate;
        }
        
        protected override void RemoveEventHandlers()
        {
            base.RemoveEventHandlers();
            _timer.OnUpdated -= OnTimerUpdate;
        }

        protected override void OnStart() 
        {
            base.OnStart();

            if (SceneManager.GetActiveScene().buildIndex == LoaderSceneBuildIndex)
            {
                Application.backgroundLoadingPriority = ThreadPriority.Low;
                _loaderView = SceneContextProvider.Container.Resolve<ILoaderView>();
                _timer.StartStopWatch();
                _async = SceneManager.LoadSceneAsync(MainSceneBuildIndex, LoadSceneMode.Additive);
                // With activation held back, Unity's progress stops at 0.9 until OnTimerUpdate
                // allows activation.
                _async.allowSceneActivation = false;
                return;
            }

            Complete(new LoadingResult(new TimeSpan(), this));
        }

        /// <summary>
        /// Restores normal loading priority and releases the timer even when the controller stops
        /// before loading ends.
        /// </summary>
        protected override void OnStop() 
        {
            base.OnStop();
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
            _timer.Release();
            _async = null;
        }

        private void OnTimerUpdate(TimeSpan timeSpent)
        {
            if (_async is null)
            {
                return;
            }
            
            // Progress tops out at 0.9 while activation is held back, so dividing by 0.9 maps that
            // to 1; for example, 0.45 is shown as 0.5.
            var progress = Mathf.Clamp01(_async.progress / 0.9f);
            _loaderView.Progress01 = progress;

            if (Mathf.Approximately(_async.progress, 0.9f) && !_async.allowSceneActivation)
            {
                _async.allowSceneActivation = true;
            }

            if (_async.isDone)
            {
                _loaderView.Progress01 = 1;
                if (Mathf.Approximately(_loaderView.Progress01, 1))
                {
                    Complete(timeSpent);
                }
            }
        }

        /// <summary>
        /// Finishes loading: it detaches the timer handler first, so later ticks cannot complete
        /// again, then restores normal background priority, unloads the loader scene and completes
        /// with the elapsed time.
        /// </summary>
        private void Complete(TimeSpan timeSpent)
        {
            Logger.Debug("Loading takes " + timeSpent.TotalMilliseconds + " ms");
            _timer.OnUpdated -= OnTimerUpdate;
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
            SceneManager.UnloadSceneAsync(LoaderSceneBuildIndex);
            Complete(new LoadingResult(timeSpent, this));
        }
        
        [Conditional("DEBUG")]
        private void LogStatus(float progress, TimeSpan timeSpent)
        {
            if (progress > _loadingProgress)
            {
                _loadingProgress = progress;
                Logger.Debug($"in progress: {progress * 100}%  async.progress: {_async.progress} :time= {Time.realtimeSinceStartup} total:{timeSpent.TotalMilliseconds}");
            }
        }
    }
}
