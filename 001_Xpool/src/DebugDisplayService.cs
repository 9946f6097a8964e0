/*
 * Creates and owns the on-screen debug overlay. Initialize loads the FPS HUD and DebugDisplay
 * prefabs from Resources and registers rows for the static data version and id, the application
 * version and the build. It also keeps both objects alive across scene loads. AddDebugItem, Hide
 * and Dispose use the display instance directly, so Initialize must run before them.
 */
using System;
using System.Threading;
using UnityEngine;

namespace XPool
{
    public class DebugDisplayService : IDebugDisplayService
    {
        private readonly IGameStaticDataProvider _gameStaticDataProvider;
        private GameObject _hudFps;
        private DebugDisplay _debugDisplay;
        /// <summary>
        /// Reports hidden when the display has not been created yet, so this property can be read
        /// before Initialize.
        /// </summary>
        public bool Hidden => _debugDisplay == null || _debugDisplay.Hidden;

        public DebugDisplayService(IGameStaticDataProvider gameStaticDataProvider)
        {
            _gameStaticDataProvider = gameStaticDataProvider;
        }

        public void Initialize(CancellationToken stopToken)
        {
            var hudFpsPrefab = Resources.Load<GameObject>("HUDFPS");
            _hudFps = GameObject.Instantiate(hudFpsPrefab);
            var debugDisplayPrefab = Resources.Load<DebugDisplay>("Debug/DebugDisplay");
            _debugDisplay = GameObject.Instantiate(debugDisplayPrefab);
            _debugDisplay.AddNewItem(() => new DebugItemDto("data id", _gameStaticDataProvider.Current.Version.ToString()));
            _debugDisplay.AddNewItem(() => new DebugItemDto("data name", _gameStaticDataProvider.Current.VersionId));
            _debugDisplay.AddNewItem(() => new DebugItemDto("version", Application.version));
            _debugDisplay.AddNewItem(() =>
                                     {
                                         var s = Application.version.Split('.');
                                         var build = s.Length > 3 ? s[3] : "0";
                                         return new DebugItemDto("build", build);
                                     });
            
            GameObject.DontDestroyOnLoad(_hudFps);
            GameObject.DontDestroyOnLoad(_debugDisplay);
         
        }

        public void AddDebugItem(Func<DebugItemDto> item)
        {
            _debugDisplay.AddNewItem(item);
        }

        public void Hide(bool value)
        {
            _debugDisplay.Hidden = value;
        }

        public void Dispose()
        {
            GameObject.Destroy(_hudFps);
            GameObject.Destroy(_debugDisplay.gameObject);
        }
    }
}
