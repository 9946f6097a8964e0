/*
 * The scenes the game names, built as the Unity scenes held them: 0 Init starts the game, 1 Loader
 * holds the project context with the game's installer and the loader screen, 2 Main holds the
 * table's physical objects.
 */
using UnityEngine;
using XPool.Installers;
using Zenject;

namespace XPool.Host
{
    public static class GameScenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene(0, "Init", () => new GameObject("InitSceneEntryPoint").AddComponent<InitSceneEntryPoint>());
            EngineHost.RegisterScene(1, "Loader", BuildLoader);
            EngineHost.RegisterScene(2, "Main", BuildMain);
        }

        private static void BuildLoader()
        {
            if (!ProjectContext.HasInstance)
            {
                var project = new GameObject("ProjectContext").AddComponent<ProjectContext>();
                project.Installers.Add(project.gameObject.AddComponent<GameInstaller>());
            }

            var loader = new GameObject("LoaderScreen");
            loader.AddComponent<LoaderScreen>();
            loader.AddComponent<ZenjectBinding>();
            new GameObject("SceneContext").AddComponent<SceneContext>();
        }

        private static void BuildMain()
        {
            XPool.Table.TableScene.Build();
        }
    }
}
