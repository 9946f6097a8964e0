/*
 * Zenject ScriptableObject installer that binds its serialized InitialDataSettings instance in the
 * container, so AuthController receives the values set on the asset.
 */
using UnityEngine;
using Zenject;

namespace XPool
{
        [CreateAssetMenu(fileName = nameof(InitialDataSettingsInstaller), menuName = "Installers/" + nameof(InitialDataSettingsInstaller))]
    public class InitialDataSettingsInstaller : ScriptableObjectInstaller<InitialDataSettingsInstaller>
    {
        [SerializeField] private InitialDataSettings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings);
        }
    }
    
}
