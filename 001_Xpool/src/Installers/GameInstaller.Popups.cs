/*
 * The lobby popups' part of the composition root: the notifications switch and the popups' views
 * (settings, about, FAQ, game rules, support, the generic popup, debug). The settings popup's
 * toggles and buttons and the debug popup's panels stand in their prefabs, bound under the ids
 * their controllers inject; the settings and debug buttons stand on the lobby screen.
 */
using System;
using System.Linq;
using GameCode.Notification;
using Infra.Notification;
using UnityEngine;
using Xpool.Ui.Settings;
using XPool.Lobby.UI;
using XPool.UI.Popups;
using XPool.UI.Popups.GameRules;

namespace XPool.Installers
{
    public partial class GameInstaller
    {
        partial void BindPopups()
        {
            Container.Bind<INotificationSettingsHandler>().To<NotificationSettingsHandler>().AsSingle();

            BindView<LobbySettingsPopupView>();
            BindView<AboutPopup>();
            BindView<FAQPopupView>();
            BindView<GameRulesPopupView>();
            BindView<SupportPopup>();
            BindView<GenericPopupView>();
            BindView<LobbyDebugPopupView>();

            Func<Component> settings = () => Container.Resolve<LobbySettingsPopupView>();
            BindInPrefab<SettingToggleView>("SoundsSetting", settings, "Sound");
            BindInPrefab<SettingToggleView>("MusicSetting", settings, "Music");
            BindInPrefab<SettingToggleView>("NotificationSetting", settings, "Notification");
            BindInPrefab<SettingButtonView>("LobbyUrlsSetting", settings, "Privacy", "Terms", "Support", "About", "FAQ", "GameRules");

            Func<Component> debug = () => Container.Resolve<LobbyDebugPopupView>();
            BindInPrefab<SettingToggleView>("LobbyDebugDisplayInfo", debug, "DisplayInfo");
            Container.Bind<ILobbyDebugLevelsView>().FromMethod(_ => debug().GetComponentInChildren<LobbyDebugLevelsView>(true)).AsSingle();

            BindSettingButton("LobbySettingsButton", () => Container.Resolve<LobbyScreen>().transform, true);
            BindSettingButton("LobbyDebugButton", () => Container.Resolve<LobbyScreen>().transform, true);
        }

        /// <summary>Binds under the id the views of that type named so in a popup's prefab.</summary>
        private void BindInPrefab<TView>(string id, Func<Component> popup, params string[] names) where TView : Component
        {
            foreach (var name in names)
            {
                Container.Bind<TView>().WithId(id)
                    .FromMethod(_ => popup().GetComponentsInChildren<TView>(true).First(view => view.name == name)).AsSingle();
            }
        }
    }
}
