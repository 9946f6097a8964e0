/*
 * Loads the player's energy from local storage, refills it as time passes, reports the time to the
 * next point every second and stores every change, so energy survives a restart.
 */
using System;
using System.Threading;
using XPool.GameTimers;

namespace XPool.Energy
{
    public class EnergyService : IEnergyService
    {
        private readonly ILocalStorage _localStorage;
        private readonly PlayerEnergy _playerEnergy = new PlayerEnergy();
        private UnitySystemClock _clock;

        public event Action<TimeSpan> TimerUpdated;

        public bool IsFirstTimeEnergyLost { get; private set; }
        public IPlayerEnergyExtended PlayerEnergy => _playerEnergy;

        public EnergyService(ILocalStorage localStorage)
        {
            _localStorage = localStorage;
        }

        /// <summary>
        /// Order matters: stored data is loaded before subscribing, so loading it is not written
        /// back. Invalidate then adds the points refilled while the game was closed, and OnChanged
        /// stores that change. After that the clock repeats the refill once a second until
        /// stopToken cancels.
        /// </summary>
        public void Initialize(CancellationToken stopToken)
        {
            var data = _localStorage.GetData<EnergyData>();
            if (data != null)
            {
                _playerEnergy.SetEnergy(data);
            }

            _playerEnergy.Changed += OnChanged;
            Invalidate();
            _clock = new UnitySystemClock(1);
            _clock.OnUpdated += OnClockUpdated;
            _clock.StartStopWatch();
            stopToken.Register(_clock.Release);
        }

        public void Invalidate() => _playerEnergy.Refill();

        /// <summary>
        /// Refills first, so the reported time counts from the updated LastChangedTime; nothing is
        /// reported while energy is full.
        /// </summary>
        private void OnClockUpdated(TimeSpan _)
        {
            Invalidate();
            if (!_playerEnergy.IsFull)
            {
                TimerUpdated?.Invoke(_playerEnergy.TimeLeft);
            }
        }

        private void OnChanged(uint energy, DateTime lastChangedTime)
        {
            // Once any change leaves energy at 0 this stays true for the service's lifetime; it is
            // not stored.
            IsFirstTimeEnergyLost |= energy == 0;
            _localStorage.SetData(new EnergyData {Energy = energy, LastChangedTime = lastChangedTime});
        }
    }
}
