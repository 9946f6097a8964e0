/*
 * Binds the ObjectiveItemsSettings object set on this installer asset into the Zenject container
 * as one instance, so any class that injects ObjectiveItemsSettings receives it.
 */
using Zenject;
using UnityEngine;
using XPool.Services.ObjectiveItem;

namespace GameCode.Installers
{
    [CreateAssetMenu(fileName = "ObjectiveItemsInstaller", menuName = "Installers/Objective Items Installer")]
    public class ObjectiveItemsInstaller : ScriptableObjectInstaller<ObjectiveItemsInstaller>
    {

        [SerializeField]
        private ObjectiveItemsSettings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings);
        }
    }
}
