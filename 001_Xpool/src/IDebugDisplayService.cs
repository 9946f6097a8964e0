/*
 * Debug overlay service taking item factories, with a hidden flag and disposal.
 */
using Infra.Core;
using System;

namespace XPool
{
    public interface IDebugDisplayService : IService, IDisposable
    {
        bool Hidden { get; }
        void AddDebugItem(Func<DebugItemDto> item);
        void Hide(bool value);
    }
}
