/*
 * Zenject installer asset that binds its serialized BallSettings instance in the container, so
 * anything injected with BallSettings receives this asset's values.
 */
using UnityEngine;
using Zenject;

namespace XPool.Table
{
    [CreateAssetMenu(fileName = "BallSettingsInstaller", menuName = "Installers/BallSettingsInstaller")]
    public class BallSettingsInstaller : ScriptableObjectInstaller<BallSettingsInstaller>
    {
        [SerializeField]
        private BallSettings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings);
        }

    }
}
