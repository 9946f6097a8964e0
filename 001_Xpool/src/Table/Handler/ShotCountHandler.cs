/*
 * Tracks remaining shots and mirrors each change of the count to the view. Decrease stops at zero.
 * Increase adds to both the remaining and total counts, so a start of 5 followed by Increase 3
 * gives 8 and 8. Shot sets DidShot, which nothing here resets. Dispose zeroes the total and
 * remaining counts without updating the view, and keeps MovesInitial and DidShot.
 */
using System;
using XPool.Table.UI;

namespace XPool.Table.Handler
{
    public class ShotCountHandler : ISystemHandler, IDisposable
    {
        public int MovesTotal { get; private set; }
        public int MovesInitial { get; private set; }
        
        private readonly PlayerProfile _playerProfile;
        private int _shotCount;
        private readonly IShotCountView _shotCountView;
        
        public int MovesLeft => _shotCount;
        
        public bool DidShot { get; private set; }

        public ShotCountHandler(PlayerProfile playerProfile, IShotCountView shotCountView, int shotCount)
        {
            MovesInitial = shotCount;
            MovesTotal = shotCount;
            _playerProfile = playerProfile;
            _shotCount = shotCount;
            _shotCountView = shotCountView;
            _shotCountView.SetCount(_shotCount);
        }
        
        public void Decrease()
        {
            if (_shotCount > 0)
            {
                _shotCount--;
                _shotCountView.SetCount(_shotCount);
            }
        }

        public void Increase(int amount)
        {
            MovesTotal += amount;
            _shotCount += amount;
            _shotCountView.SetCount(_shotCount);
        }

        public void Shot()
        {
            DidShot = true;
        }

        public void Dispose() 
        {
            MovesTotal = 0;
            _shotCount = 0;
        }
    }
}
