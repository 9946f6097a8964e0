/*
 * A Zenject installer asset that reads the GameStaticData JSON text from Resources at bind time
 * and registers the parsed object as a container instance.
 */
using UnityEngine;
using Zenject;
using XPool.GameData.StaticData;
using XPool.GameData;

[CreateAssetMenu(fileName = "GameStaticDataInstaller", menuName = "Installers/GameStaticDataInstaller")]
public class GameStaticDataInstaller : ScriptableObjectInstaller<GameStaticDataInstaller>
{
    private GameStaticData LoadData()
    {
        var staticData = Utils.DeserializeJson<GameStaticData>(Resources.Load<TextAsset>("GameStaticData").text);
        // DeserializeJson gives null for empty or unparseable text, so an empty object with null
        // arrays is bound in its place.
        return staticData ?? new GameStaticData();
    }

    public override void InstallBindings()
    {
        Container.BindInstance(LoadData());
    }
}
