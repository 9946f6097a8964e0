/*
 * The lobby's part of the composition root: its settings installers (sounds, objective items,
 * district view prefabs, level reward items), the sounds manager, the map data, the item factories
 * and the views. The lobby's widgets stand on the lobby screen, so they show with it; the map and
 * the Play button, which nothing else shows, stand shown on it.
 */
using GameCode.Installers;
using UnityEngine;
using XPool.Lobby;
using XPool.Lobby.UI;
using XPool.Lobby.UI.DistrictsMap;
using XPool.Lobby.UI.Energy;
using XPool.Services;
using XPool.Services.ObjectiveItem;
using XPool.Tutorial;
using XPool.UI.Popups;
using Zenject;

namespace XPool.Installers
{
    public partial class GameInstaller
    {
        partial void BindLobby()
        {
            ScriptableObjectInstaller.InstallFromResource(nameof(Xpool.Installers.SoundsInstaller), typeof(Xpool.Installers.SoundsInstaller), Container);
            ScriptableObjectInstaller.InstallFromResource(nameof(ObjectiveItemsInstaller), typeof(ObjectiveItemsInstaller), Container);
            ScriptableObjectInstaller.InstallFromResource(nameof(DistrictsMapViewInstaller), typeof(DistrictsMapViewInstaller), Container);
            ScriptableObjectInstaller.InstallFromResource(nameof(LevelRewardItemsInstaller), typeof(LevelRewardItemsInstaller), Container);

            Container.BindInterfacesAndSelfTo<SoundsManager>().AsSingle();
            Container.Bind<MapDataProvider>().AsSingle();
            Container.Bind<ObjectiveItemsFactory>().AsSingle();
            Container.Bind<LevelRewardItemsFactory>().AsSingle();

            BindView<LobbyScreen>();
            BindLobbyView<BalanceTopView>(false);
            BindLobbyView<DistrictsMapView>(true);
            BindLobbyView<PlayerAvatarView>(false);
            BindLobbyView<EnergyView>(false);
            BindLobbyView<HarvestBarView>(false);
            BindLobbyView<BossView>(false);
            BindLobbyView<PlayButtonView>(true);
            BindView<LevelEnterPopupView>();
            BindView<OutOfEnergyPopupView>();
            BindView<TutorialShadedArea>();
        }

        private void BindLobbyView<TView>(bool isShown) where TView : MonoBehaviour
        {
            Container.BindInterfacesAndSelfTo<TView>().FromMethod(_ =>
            {
                var view = NewView<TView>();
                view.transform.SetParent(Container.Resolve<LobbyScreen>().transform, false);
                view.gameObject.SetActive(isShown);
                return view;
            }).AsSingle();
        }
    }
}
