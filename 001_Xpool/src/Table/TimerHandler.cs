/*
 * Pushes timer values to a view, showing the initial value immediately on construction and keeping
 * it for GetInitValue.
 */
using Infra.Controllers.Core;
using XPool.Table.UI;

namespace XPool.Table
{
    public class TimerHandler
    {
        private ITimerView _timerView;
        private float _initValue;

        public TimerHandler(ITimerView timerView, float initValue)
        {
            _timerView = timerView;
            _timerView.SetTimer(initValue);
            _initValue = initValue;        
        }
        
        public float GetInitValue()
        {
            return _initValue;
        }

        /// <summary>
        /// Only updates the view; the stored initial value is unchanged.
        /// </summary>
        public void Set(float value)
        {
            _timerView.SetTimer(value);
        }
    }
}
