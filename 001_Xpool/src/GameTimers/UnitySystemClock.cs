/*
 * Ticks on the main loop at most the given number of times a second and reports the time passed
 * since StartStopWatch; Release stops it for good.
 */
using System;
using UnityEngine;

namespace XPool.GameTimers
{
    public class UnitySystemClock
    {
        private readonly float _period;
        private readonly ClockBehaviour _behaviour;
        /// <summary>
        /// -1 marks the clock as not started: Tick ignores every frame until StartStopWatch sets
        /// it.
        /// </summary>
        private float _startTime = -1;
        private float _lastTick;

        public event Action<TimeSpan> OnUpdated;

        /// <summary>
        /// The clock lives on its own GameObject, kept across scene loads, whose Update calls Tick
        /// every frame, so ticks come only while Unity's player loop runs.
        /// </summary>
        public UnitySystemClock(int updatesPerSecond)
        {
            _period = 1f / updatesPerSecond;
            var go = new GameObject(nameof(UnitySystemClock));
            UnityEngine.Object.DontDestroyOnLoad(go);
            _behaviour = go.AddComponent<ClockBehaviour>();
            _behaviour.Tick = Tick;
        }

        public void StartStopWatch()
        {
            _startTime = _lastTick = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Destroying the GameObject stops Update and so every later tick, even after another
        /// StartStopWatch.
        /// </summary>
        public void Release()
        {
            if (_behaviour != null)
            {
                UnityEngine.Object.Destroy(_behaviour.gameObject);
            }
        }

        private void Tick()
        {
            var now = Time.realtimeSinceStartup;
            // With one update a second, _period is 1 s: a frame 0.98 s after the last tick is
            // skipped and one at 1.02 s fires and becomes the new reference, so intervals are
            // never shorter than the period but can run up to a frame longer.
            if (_startTime < 0 || now - _lastTick < _period)
            {
                return;
            }

            _lastTick = now;
            OnUpdated?.Invoke(TimeSpan.FromSeconds(now - _startTime));
        }

        private class ClockBehaviour : MonoBehaviour
        {
            public Action Tick;

            private void Update() => Tick?.Invoke();
        }
    }
}
