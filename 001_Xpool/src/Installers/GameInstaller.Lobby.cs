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
            InstallSettings<Xpool.Installers.SoundsInstaller>();
            InstallSettings<ObjectiveItemsInstaller>();
            InstallSettings<DistrictsMapViewInstaller>();
            InstallSettings<LevelRewardItemsInstaller>();

            Container.BindInterfacesAndSelfTo<SoundsManager>().AsSingle();
            Container.Bind<MapDataProvider>().AsSingle();
            Container.Bind<ObjectiveItemsFactory>().AsSingle();
            Container.Bind<LevelRewardItemsFactory>().AsSingle();

            BindView<LobbyScreen>();
            BindViewOn<LobbyScreen, BalanceTopView>(false);
            BindViewOn<LobbyScreen, DistrictsMapView>(true);
            BindViewOn<LobbyScreen, PlayerAvatarView>(false);
            BindViewOn<LobbyScreen, EnergyView>(false);
            BindViewOn<LobbyScreen, HarvestBarView>(false);
            BindViewOn<LobbyScreen, BossView>(false);
            BindViewOn<LobbyScreen, PlayButtonView>(true);
            BindView<LevelEnterPopupView>();
            BindView<OutOfEnergyPopupView>();
            BindView<TutorialShadedArea>();
        }
    }
}
