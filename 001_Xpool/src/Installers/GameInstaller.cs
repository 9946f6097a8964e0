/*
 * The game's composition root, installed by the project context: runs the settings installers
 * (their assets are JSON in Resources, named after the installer), binds the services, the
 * controller factory and the views, then starts the game through IGameInitializer. Views are made
 * from their prefabs (Resources/Views), hidden, each on its own canvas under the context, on first
 * use, as they stood hidden in the scene; each area of the game binds its own parts in a partial
 * of this class.
 */
using System;
using Infra.Controllers.Core;
using Infra.Core;
using Infra.Logging;
using UnityEngine;
using XPool.Config;
using XPool.Economy;
using XPool.Energy;
using XPool.Lobby.UI;
using XPool.Services;
using XPool.Tutorial;
using XPool.UI.Popups;
using XPool.UI.Popups.Settings;
using Zenject;

namespace XPool.Installers
{
    public partial class GameInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            InstallSettings<GameStaticDataInstaller>();
            InstallSettings<InitialDataSettingsInstaller>();
            InstallSettings<EconomySettingsInstaller>();
            InstallSettings<BossDialogSettingsInstaller>();
            InstallSettings<Xpool.Installers.AtlasesMapInstaller>();
            InstallSettings<GameCode.Notification.Settings.LocalNotificationSettingsInstaller>();

            BindStartup();
            BindLobby();
            BindPopups();
            BindTable();
        }

        partial void BindLobby();

        partial void BindPopups();

        partial void BindTable();

        private void Start()
        {
            Container.Resolve<IGameInitializer>().Run();
        }

        private void BindStartup()
        {
            Container.Bind<LoggerConfiguration>().AsSingle();
            Container.Bind<LogGroups>().AsSingle();
            Container.Bind<ControllerFactory>().AsSingle();
            Container.Bind<Infra.Observers.ApplicationEvents>().AsSingle();
            Container.Bind<IGameInitializer>().To<GameInitializer>().AsSingle();
            Container.Bind<ILocalStorage>().To<LocalStorage>().AsSingle();
            Container.Bind<IRemoteDownloader>().To<RemoteDownloader>().AsSingle();
            if (Environment.GetEnvironmentVariable("XPOOL_PRELOGIN_CONFIG") == "prod")
            {
                Container.BindInterfacesAndSelfTo<PreloginConfigProd>().AsSingle();
            }
            else
            {
                Container.BindInterfacesAndSelfTo<PreloginConfigDev>().AsSingle();
            }

            Container.Bind<IGameStaticDataProvider>().To<GameStaticDataProvider>().AsSingle();
            Container.BindInterfacesAndSelfTo<PlayerProfile>().AsSingle();
            Container.Bind<IBalance>().FromMethod(context => context.Container.Resolve<PlayerProfile>().Balance).AsSingle();
            Container.BindInterfacesTo<EnergyService>().AsSingle();
            Container.BindInterfacesTo<PlayerProfileService>().AsSingle();
            Container.BindInterfacesTo<LaunchDateService>().AsSingle();
            Container.BindInterfacesTo<PlayerIngamePositionService>().AsSingle();
            Container.BindInterfacesTo<SimplifiedAnalyticsService>().AsSingle();
            Container.BindInterfacesTo<FacebookService>().AsSingle();
#if DEBUG
            Container.BindInterfacesTo<DebugDisplayService>().AsSingle();
#else
            Container.BindInterfacesTo<DebugDisplayServiceStub>().AsSingle();
#endif
            Container.Bind<IAppsFlyerService>().To<AppsFlyerService>().AsSingle();
            Container.Bind<IEconomyMath>().To<EconomyMath>().AsSingle();
            Container.Bind<Formatters.IMoneyFormatter>().To<Formatters.PriceFormatter>().AsSingle();
            Container.Bind<AtlasManagerFactory>().AsSingle();
            Container.Bind<BossDialogParametersFactory>().AsSingle();

            BindView<GdprPopupView>();
            BindView<ChooseAvatarScreen>();
            BindView<PointerView>();
            BindView<BossDialogPopup>();
        }

        /// <summary>Runs a settings installer whose asset is Resources/(installer name).json.</summary>
        private void InstallSettings<TInstaller>() where TInstaller : ScriptableObjectInstaller =>
            ScriptableObjectInstaller.InstallFromResource(typeof(TInstaller).Name, typeof(TInstaller), Container);

        /// <summary>Binds the view and all its interfaces to one instance, made hidden on first use.</summary>
        private void BindView<TView>() where TView : MonoBehaviour
        {
            Container.BindInterfacesAndSelfTo<TView>().FromMethod(_ => NewView<TView>()).AsSingle();
        }

        /// <summary>Binds a view that stands on a screen's view: shown with it, or hidden until a controller shows it.</summary>
        private void BindViewOn<TScreen, TView>(bool isShown, Action<TView> asInScene = null)
            where TScreen : MonoBehaviour where TView : MonoBehaviour
        {
            Container.BindInterfacesAndSelfTo<TView>().FromMethod(_ =>
            {
                var view = NewView<TView>();
                view.transform.SetParent(Container.Resolve<TScreen>().transform, false);
                view.gameObject.SetActive(isShown);
                asInScene?.Invoke(view);
                return view;
            }).AsSingle();
        }

        private TView NewView<TView>() where TView : MonoBehaviour
        {
            var prefab = Resources.Load<TView>("Views/" + typeof(TView).Name);
            prefab.gameObject.SetActive(false);
            var view = Container.InstantiatePrefabForComponent<TView>(prefab);
            view.name = typeof(TView).Name;
            view.gameObject.AddComponent<Canvas>();
            view.transform.SetParent(transform, false);
            return view;
        }
    }
}
