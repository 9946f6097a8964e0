using Infra.Controllers.Core;
using UnityEngine;
using Xpool.Ui.Settings;
using XPool.UI.Popups.GameRules;
using Zenject;

namespace XPool.UI.Popups {
    /// <summary>
    /// Handles clicks from the settings buttons injected under the id "LobbyUrlsSetting", branching
    /// on each button's string id. Two ids open fixed web pages. Support waits for the support
    /// popup's bool result and opens a support page only on true. About, FAQ and GameRules each
    /// open a popup controller and wait for it to finish.
    /// </summary>
    public class LobbySettingsButtonsController : AbstractSettingButtonController {
        private readonly PlayerProfile _playerProfile;

        public LobbySettingsButtonsController(ControllerFactory controllerFactory,
            PlayerProfile playerProfile, [Inject(Id = "LobbyUrlsSetting")] SettingButtonView[] settingButtonViews) :
            base(controllerFactory, settingButtonViews) {
            _playerProfile = playerProfile;
        }

        /// <summary>
        /// Ids are matched exactly and case-sensitively. An id with no case does nothing.
        /// </summary>
        protected override async void SettingButtonViewOnClicked(string id) {
            switch (id) {
                case "Privacy":
                    Application.OpenURL("https://www.studio.example/privacy-policy/");
                    break;
                case "Terms":
                    Application.OpenURL("https://www.studio.example/terms-of-service/");
                    break;
                case "Support":
                    // The support popup asks first; its support button opens the page.
                    if (!(await this.CreateAndAddController<SupportPopupController, bool>()).Result)
                        break;
                    // The query carries the player profile's Id, a fixed name and an empty email.
                    // The values are inserted as they are, with no encoding.
                    string uri =
                        string.Format(
                            "https://support.example/support_main.do?user_id={0}&name={1}&email={2}",
                            _playerProfile.Id, "Pool master", string.Empty);
                    Application.OpenURL(uri);
                    break;
                case "About":
                    await this.CreateAndAddController<AboutPopupController, ControllerResultBase>();
                    break;
                case "FAQ":
                    await this.CreateAndAddController<FAQPopupController, ControllerResultBase>();
                    break;
                case "GameRules":
                    await this.CreateAndAddController<GameRulesPopupController, ControllerResultBase>();
                    break;
            }
        }
    }
}
