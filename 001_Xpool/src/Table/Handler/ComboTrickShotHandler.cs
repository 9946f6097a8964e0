/*
 * Counts combos, adding one per call. Dispose resets the count to zero so the instance can be
 * reused.
 */
using System;

namespace XPool.Table.Handler
{
    public class ComboTrickShotHandler : ISystemHandler, IDisposable
    {
        public int Combos { get; private set; }

        public void IncreaseCombo()
        {
            Combos += 1;
        }
    
        public void Dispose()
        {
            Combos = 0;
        }
    }
}
