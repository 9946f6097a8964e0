/*
 * Zenject installer asset that binds its serialized HitSettings instance in the container, so
 * anything injected with HitSettings receives this asset's values.
 */
using UnityEngine;
using Zenject;

namespace XPool.Table
{
    [CreateAssetMenu(fileName = "HitSettingsInstaller", menuName = "Installers/HitSettingsInstaller")]
    public class HitSettingsInstaller : ScriptableObjectInstaller<HitSettingsInstaller>
    {
        [SerializeField]
        private HitSettings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings);
        }
    }
}
