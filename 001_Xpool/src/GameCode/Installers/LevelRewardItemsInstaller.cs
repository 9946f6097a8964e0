/*
 * Lets a designer create an installer asset holding level reward item maps. It binds that array
 * into the Zenject container, so consumers receive it by injecting LevelRewardItemMap[].
 */
using Zenject;
using UnityEngine;
using XPool.Services;

namespace GameCode.Installers
{
    [CreateAssetMenu(fileName = "LevelRewardItemsInstaller", menuName = "Installers/Level Reward Items Installer")]
    public class LevelRewardItemsInstaller : ScriptableObjectInstaller<LevelRewardItemsInstaller>
    {

        [SerializeField]
        private LevelRewardItemMap[] _itemsMaps;

        public override void InstallBindings()
        {
            Container.BindInstance(_itemsMaps);
        }
    }
}
