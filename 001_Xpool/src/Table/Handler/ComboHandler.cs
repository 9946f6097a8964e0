/*
 * Passes the combos that ComboValidationSystem finds at the end of a shot to the actions that show them;
 * TrickShotEnded runs once the shot's combos are shown.
 */
using System;

namespace XPool.Table.Handler
{
    public class ComboHandler
    {
        private readonly Action _throughBall;
        private readonly Action _throughWall;
        private readonly Action _multiBall;
        private readonly Action<int> _noMiss;

        public Action TrickShotEnded { get; set; }

        public ComboHandler(Action throughBall, Action throughWall, Action multiBall, Action<int> noMiss)
        {
            _throughBall = throughBall;
            _throughWall = throughWall;
            _multiBall = multiBall;
            _noMiss = noMiss;
        }

        public void ShowThroughBallCombo() => _throughBall();

        public void ShowThroughWallCombo() => _throughWall();

        public void ShowMultiBallCombo() => _multiBall();

        public void ShowNoMissCombo(int hotStreakIndex) => _noMiss(hotStreakIndex);
    }
}
