/*
 * Zenject installer that flattens its serialized sound groups into one SoundsData list, in group
 * order, together with the resources path. It binds that list and the lobby background sound
 * settings as instances.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
using XPool.Services;
using Zenject;

namespace Xpool.Installers
{
    [CreateAssetMenu(fileName = "SoundsInstaller", menuName = "Installers/Sounds Installer")]
    public class SoundsInstaller : ScriptableObjectInstaller<SoundsInstaller>
    {
        [SerializeField] private string _resourcesPath;
        [SerializeField] private List<SoundsGroup> _sounds;

        [SerializeField]
        [Header("Lobby Back Configuration")]
        private LobbyBackSoundData _lobbyBackSoundData;

        public override void InstallBindings()
        {
            var soundsData = new SoundsData
            {
                ResourcesPath = _resourcesPath,
                Sounds = _sounds.SelectMany(sound => sound.Sounds).ToList()
            };

            Container.BindInstance(soundsData);
            Container.BindInstance(_lobbyBackSoundData);
        }
    }
}
