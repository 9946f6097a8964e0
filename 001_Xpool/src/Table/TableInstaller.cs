/*
 * Zenject ScriptableObject installer that binds the serialized TableSettings instance into the
 * container so it can be injected; the asset is created from the Installers menu.
 */
using UnityEngine;
using Zenject;

namespace XPool.Table
{
    [CreateAssetMenu(fileName = "TableInstaller", menuName = "Installers/Table Installer")]
    public class TableInstaller : ScriptableObjectInstaller<TableInstaller>
    {
        [SerializeField]
        private TableSettings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings);
        }
    }
}
