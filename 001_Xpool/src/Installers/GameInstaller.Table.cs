/*
 * The table's part of the composition root: its settings installers, the level's handler manager, the
 * input switch, the economy (which reads the level's handlers), the table scene's objects and the views.
 * The table's widgets stand on the table screen, so they show with it; the settings popup holds its exit
 * and debug buttons.
 */
using UnityEngine;
using Xpool.Table.Ui;
using Xpool.Ui.Settings;
using XPool.Economy;
using XPool.Table;
using XPool.Table.Handler;
using XPool.Table.Objective;
using XPool.Table.UI;
using XPool.Tutorial;
using XPool.UI.Popups;
using Zenject;

namespace XPool.Installers
{
    public partial class GameInstaller
    {
        partial void BindTable()
        {
            InstallSettings<HitSettingsInstaller>();
            InstallSettings<InputSettingsInstaller>();
            InstallSettings<GuidelineSettingsInstaller>();
            InstallSettings<BallSettingsInstaller>();
            InstallSettings<TableInstaller>();

            Container.Bind<ISystemHandlerManager>().To<SystemHandlerManager>().AsSingle();
            Container.BindInterfacesTo<InputSwitch>().AsSingle();
            Container.Bind<IEconomyService>().To<EconomyService>().AsSingle();
            Container.Bind<IPocketHighlighter>().FromMethod(_ => TableScene.Current.PocketHighlighter).AsSingle();
            Container.Bind<IBorderAnchors>().FromMethod(_ => TableScene.Current.BorderAnchors).AsSingle();
            Container.Bind<PhysicMaterialsSettings>().FromMethod(_ => TableScene.Current.PhysicMaterials).AsSingle();

            BindView<TableScreen>();
            BindViewOn<TableScreen, DragArea>(true);
            BindViewOn<TableScreen, ShotCountView>(true);
            BindViewOn<TableScreen, TimerView>(true);
            BindViewOn<TableScreen, ComboView>(true, view => view.Dispose()); // its banners stood hidden in the scene
            BindViewOn<TableScreen, ObjectivePanel>(true);
            BindViewOn<TableScreen, HitPointSelector>(true);
            BindViewOn<TableScreen, AvatarButtonView>(true);
            BindSettingButton("TableSettingsButton", () => Container.Resolve<TableScreen>().transform, true);
            BindView<TableSettingsView>();
            System.Func<Component> tableSettings = () => Container.Resolve<TableSettingsView>();
            BindInPrefab<SettingToggleView>("SoundsSetting", tableSettings, "Sound");
            BindInPrefab<SettingToggleView>("MusicSetting", tableSettings, "Music");
            BindSettingButton("ExitSetting", () => Container.Resolve<TableSettingsView>().transform, true);
            BindSettingButton("LevelDebugSetting", () => Container.Resolve<TableSettingsView>().transform, false);
            BindView<TableTutorialUI>();
            BindView<BossPhrasePopup>();
            BindView<OutOfMovesPopupView>();
            BindView<ExitTablePopupView>();
            Container.BindInterfacesAndSelfTo<LevelWinPopupView>().FromMethod(_ =>
            {
                // The win view takes its base view in Awake: woken once, as it woke in the scene, then hidden.
                var view = NewView<LevelWinPopupView>();
                view.gameObject.SetActive(true);
                view.gameObject.SetActive(false);
                return view;
            }).AsSingle();
            BindView<LevelLosePopupView>();
            BindView<PhysicsSettingsView>();
        }

        private void BindSettingButton(string id, System.Func<Transform> parent, bool isShown)
        {
            Container.Bind<SettingButtonView>().WithId(id).FromMethod(_ =>
            {
                var view = NewView<SettingButtonView>();
                view.name = id;
                view.transform.SetParent(parent(), false);
                view.gameObject.SetActive(isShown);
                return view;
            }).AsSingle();
        }
    }
}
