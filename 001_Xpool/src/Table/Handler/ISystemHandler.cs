/*
 * A level's piece of state that systems and controllers share through ISystemHandlerManager; it is
 * disposed when the level ends.
 */
using System;

namespace XPool.Table.Handler
{
    public interface ISystemHandler : IDisposable
    {
    }
}
