/*
 * Zenject installer asset that binds its serialized InputSettings instance in the container, so
 * anything injected with InputSettings receives this asset's values.
 */
using UnityEngine;
using Zenject;

namespace XPool.Table
{
    [CreateAssetMenu(fileName = "InputSettingsInstaller", menuName = "Installers/InputSettingsInstaller")]
    public class InputSettingsInstaller : ScriptableObjectInstaller<InputSettingsInstaller>
    {
        [SerializeField]
        private InputSettings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings);
        }
    }
}
