/*
 * Scriptable-object Zenject installer that binds the serialized EconomySettings instance into the
 * container so it can be injected; the asset is created from the Installers menu.
 */
using UnityEngine;
using Zenject;

namespace XPool.Economy
{
    [CreateAssetMenu(fileName = "EconomySettingsInstaller", menuName = "Installers/EconomySettingsInstaller")]
    public class EconomySettingsInstaller : ScriptableObjectInstaller<EconomySettingsInstaller>
    {
        [SerializeField] private EconomySettings _settings;

        public override void InstallBindings()
        {
            Container
                .BindInstance(_settings);
        }
    }
}
