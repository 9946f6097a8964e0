/*
 * Hands out a new AudioSourcePlayer on its own child GameObject for each music or sfx request,
 * grouping them under two containers made in Awake. Before creating one, it calls SafeStop on the
 * first existing players in that container. It stops enough of them that the rest plus the new one
 * do not exceed the configured maximum.
 */
using UnityEngine;

namespace XPool.Services
{
    public class SoundsContainer : MonoBehaviour
    {
        [Header("Configuration")]
        [SerializeField] private int SfxSourcesMax;
        [SerializeField] private int MusicSourcesMax;

        private Transform _sfxContainer;
        private Transform _musicContainer;

        private void Awake()
        {
            _sfxContainer = new GameObject("SfxContainer").transform;
            _musicContainer = new GameObject("MusicContainer").transform;
            
            _sfxContainer.SetParent(transform);
            _musicContainer.SetParent(transform);
        }

        public AudioSourcePlayer GetSource(SoundType soundType)
        {
            switch (soundType)
            {
                case SoundType.Music:
                    return GetSource(_musicContainer, MusicSourcesMax);
                case SoundType.Sfx:
                    return GetSource(_sfxContainer, SfxSourcesMax);
            }
            // Any other SoundType gets null.
            return null;
        }

        private AudioSourcePlayer GetSource(Transform container, int maxCount)
        {
            AudioSourcePlayer[] sources = container.GetComponentsInChildren<AudioSourcePlayer>();
            
            // With a maximum of 3 and 3 existing players, stopNumber is 1 and only index 0 is
            // stopped. Below the maximum, stopNumber is zero or negative and nothing is stopped.
            // Stopped players stay as children and are counted again next time.
            for (int i = 0, stopNumber = sources.Length - maxCount + 1; i < stopNumber; i++)
            {
                sources[i].SafeStop();
            }

            GameObject soundObj = new GameObject();
            soundObj.transform.SetParent(container);
            // RequireComponent on AudioSourcePlayer makes Unity add the AudioSource as well, which
            // Awake then picks up.
            return soundObj.AddComponent<AudioSourcePlayer>();
        }
    }
}
