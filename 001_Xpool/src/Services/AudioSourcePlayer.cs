/*
 * Drives the AudioSource on the same GameObject and keeps its own play status. It detects the end
 * of a non-looped clip by adding up frame times. When that total reaches the clip length, or when
 * SafeStop is called, playback stops and PlayFinished fires. Each frame the source volume is set
 * to BaseVolume times the product of all registered VolumeMultiplier values, and a coroutine can
 * animate one multiplier along a curve.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

namespace XPool.Services
{
    [RequireComponent(typeof(AudioSource))]
    public class AudioSourcePlayer : MonoBehaviour
    {
        private PlayStatus _playStatus;
        private List<VolumeMultiplier> _volumeMultipliers = new List<VolumeMultiplier>();

        private AudioSource _source;
        private float _curTime;

        public event Action PlayFinished = delegate { };

        public AudioClip Clip
        {
            get => _source.clip;
            set => _source.clip = value;
        }

        public bool IsMuted
        {
            get => _source.mute;
            set => _source.mute = value;
        }

        public bool IsLooped
        {
            get => _source.loop;
            set => _source.loop = value;
        }

        public float CurrentTime
        {
            get => _source.time;
            set
            {
                // Both the source position and the frame counter are clamped to [0, clip length].
                // With a 10 s clip, setting 12 gives 10, so the next Update on a playing
                // non-looped clip stops it.
                _source.time = Mathf.Clamp(value, 0, _source.clip.length);
                _curTime = Mathf.Clamp(value, 0, _source.clip.length);
            }
        }
        
        public float BaseVolume { get; set; }

        public void SafePlay()
        {
            _source.Play();
            _playStatus = PlayStatus.Playing;
        }

        public void SafePause()
        {
            _source.Pause();
            _playStatus = PlayStatus.Paused;
        }

        public void SafeStop()
        {
            Stopping();
        }

        public void AddVolumeMultiplier(VolumeMultiplier volumeMultiplier)
        {
            _volumeMultipliers.Add(volumeMultiplier);
        }

        public void RemoveVolumeMultiplier(VolumeMultiplier volumeMultiplier)
        {
            _volumeMultipliers.Remove(volumeMultiplier);
        }

        public void AddDynamicVolumeMultiplier(VolumeMultiplier volumeMultiplier, AnimationCurve curve, float duration)
        {
            volumeMultiplier.Value = curve.Evaluate(0);
            AddVolumeMultiplier(volumeMultiplier);

            StartCoroutine(VolumeRoutine(volumeMultiplier, curve, duration));
        }

        private void Awake()
        {
            _source = GetComponent<AudioSource>();
            _playStatus = PlayStatus.Stopped;
        }

        private void Update()
        {
            if (_playStatus == PlayStatus.Playing)
            {
                if (!IsLooped)
                {
                    // The counter only advances while the clip is playing and not looped, so
                    // pausing keeps its value. With a 2 s clip and 0.5 s frames, the fourth frame
                    // brings it to 2 and stops playback.
                    _curTime += Time.deltaTime;

                    if ((_source.clip.length - _curTime) <= 0)
                    {
                        Stopping();
                    }
                }
            }

            // An empty list leaves the multiplier at 1; values 0.5 and 0.8 with BaseVolume 1 give
            // a volume of 0.4.
            float multiplier = 1;

            foreach (var mult in _volumeMultipliers)
            {
                multiplier *= mult.Value;
            }

            _source.volume = multiplier * BaseVolume;
        }

        private void Stopping()
        {
            _source.Stop();
            _playStatus = PlayStatus.Stopped;
            // Reset so the next SafePlay counts from zero again.
            _curTime = 0;
            
            PlayFinished.Invoke();
        }

        private IEnumerator VolumeRoutine(VolumeMultiplier mult, AnimationCurve curve, float duration)
        {
            for (float time = 0; time <= duration; time += Time.deltaTime)
            {
                if (!_volumeMultipliers.Contains(mult))
                {
                    break;
                }

                mult.Value = curve.Evaluate(time / duration);

                yield return null;
            }

            // The last loop step may fall short of the curve's end, so the value is set to the
            // curve at 1. A multiplier removed early keeps its last value, while one still
            // registered stays in the list at this end value.
            if (_volumeMultipliers.Contains(mult))
            {
                mult.Value = curve.Evaluate(1);
            }
        }
    }
}
