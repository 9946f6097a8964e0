/*
 * Serializable group of sound entries, edited in the inspector under a group name.
 */
using Zenject;
using System.Collections.Generic;
using UnityEngine;

namespace Xpool.Installers
{
    [System.Serializable]
    public class SoundsGroup
    {
        [SerializeField]
        private string _groupName; 
        
        public List<XPool.Services.SoundInfo> Sounds;
    }
}
