/*
 * Binds the AtlasMap array edited in the inspector into the Zenject container, so classes that
 * inject AtlasMap[] receive this asset's array.
 */
using Zenject;
using UnityEngine;
using XPool.Services;

namespace Xpool.Installers
{
    [CreateAssetMenu(fileName = "AtlasesMapInstaller", menuName = "Installers/Atlases Map Installer")]
    public class AtlasesMapInstaller : ScriptableObjectInstaller<AtlasesMapInstaller>
    {
        [SerializeField]
        private AtlasMap[] _atlasesMap;

        public override void InstallBindings()
        {
            Container.BindInstance(_atlasesMap);
        }
    }
}
