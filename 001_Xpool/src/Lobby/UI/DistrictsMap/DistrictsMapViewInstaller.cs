/*
 * Zenject installer asset that binds the inspector-assigned prefab bundle as an instance, so a
 * constructor that takes DistrictViewPrefabs can receive it by injection.
 */
namespace XPool.Lobby.UI.DistrictsMap
{
    using Zenject;
    using UnityEngine;

    [CreateAssetMenu(
        fileName = "DistrictsMapViewInstaller",
        menuName = "Installers/Districts map view installer")]
    public class DistrictsMapViewInstaller : ScriptableObjectInstaller<DistrictsMapViewInstaller>
    {
        [SerializeField] private DistrictViewPrefabs _districtViewPrefabs;

        public override void InstallBindings()
        {
            Container.BindInstance(_districtViewPrefabs);
        }
    }
}
