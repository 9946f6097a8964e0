/*
 * Lets the user pick which game static data URL to use. When the dev config lists URLs and no
 * choice was saved before, it shows a popup, stores the picked URL under the
 * "GameStaticDataFilePath" key in local storage and completes. With no URLs, or a saved choice, it
 * completes at once. The popup is destroyed when the controller stops.
 */
using Infra.Controllers.Core;
using XPool.Config;
using Object = UnityEngine.Object;

namespace XPool
{
    public class SelectGameDataConfigController : ControllerWithResultBase
    {
        private readonly ILocalStorage _localStorage;
        private readonly PreloginConfigDev _preloginConfig;
        private SelectPreloginView _popup;


        public SelectGameDataConfigController(ILocalStorage localStorage, PreloginConfigDev preloginConfig, ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _localStorage = localStorage;
            _preloginConfig = preloginConfig;
        }

        protected override void OnStart()
        {
            var items = _preloginConfig.GameStaticDataUrls;

            // The choice is kept in local storage, so once a URL has been picked this popup is
            // skipped on later starts.
            if (items == null || items.Count == 0 || _localStorage.GetData<string>("GameStaticDataFilePath") != null)
            {
                Complete(new ControllerResultBase(this));
                return;
            }

            var prefab = UnityEngine.Resources.Load<SelectPreloginView>("Debug/SelectConfig/SelectConfigPopup");
            _popup = Object.Instantiate(prefab);
            _popup.Select += SelectPreloginViewOnSelect;
            _popup.SetActive(true);
            _popup.SetItemsList(items);
        }
        
        protected override void OnStop()
        {
            if (_popup != null)
            {
                Object.Destroy(_popup.gameObject);
            }
        }

        private void SelectPreloginViewOnSelect(string configUrl)
        {
            _localStorage.SetData("GameStaticDataFilePath", configUrl);
            Complete(new ControllerResultBase(this));
        }
    }
}
