/*
 * Implementation of IDebugDisplayService whose every method returns without effect and whose
 * Hidden is true, for use where no overlay should appear.
 */
using System;
using System.Threading;

namespace XPool
{
    public class DebugDisplayServiceStub : IDebugDisplayService
    {
        public bool Hidden => true;

        public void Initialize(CancellationToken stopToken)
        {
        }

        public void Dispose()
        {
        }

        public void AddDebugItem(Func<DebugItemDto> item)
        {
        }

        public void Hide(bool value)
        {
        }
    }
}
