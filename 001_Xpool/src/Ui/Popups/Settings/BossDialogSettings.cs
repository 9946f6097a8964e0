/*
 * Holds the list of boss dialog parameters, which is edited in a ScriptableObject installer asset.
 * When bindings are installed, that settings instance is bound into the container so consumers
 * such as the dialog parameters factory receive it by injection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace XPool.UI.Popups.Settings {
    [Serializable]
    public class BossDialogSettings {
        public List<BossDialogParameters> PopupSettings;
    }
    
    [CreateAssetMenu(fileName ="BossDialogSettingsInstaller", menuName = "Installers/BossDialogSettingsInstaller")]
    public class BossDialogSettingsInstaller : ScriptableObjectInstaller<BossDialogSettingsInstaller>
    {
        [SerializeField] private BossDialogSettings _settings;

        public override void InstallBindings() {
            Container.BindInstance(_settings);
        }
    }
}
