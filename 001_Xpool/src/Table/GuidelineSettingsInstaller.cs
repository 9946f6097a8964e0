/*
 * Zenject installer asset that binds its serialized GuidelineSettings instance in the container,
 * so anything injected with GuidelineSettings receives this asset's values.
 */
using UnityEngine;
using Zenject;

namespace XPool.Table
{
    [CreateAssetMenu(fileName = "GuidelineSettingsInstaller", menuName = "Installers/GuidelineSettingsInstaller")]
    public class GuidelineSettingsInstaller : ScriptableObjectInstaller<GuidelineSettingsInstaller>
    {
        [SerializeField]
        private GuidelineSettings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings);
        }
    }
}
