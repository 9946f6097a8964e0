/*
 * Registry of table handlers looked up by type; Register returns the handler, Unregister takes
 * only a type parameter, and IsAvailable is a readiness flag callers check.
 */
using Infra.Core;
using System;
using XPool.Table.Objective;

namespace XPool.Table.Handler
{
    public interface ISystemHandlerManager : IDisposable
    {
        T GetHandler<T>() where T : ISystemHandler;
        
        T Register<T>(T handler) where T : ISystemHandler;
        
        bool Unregister<T>() where T : ISystemHandler;
        
        bool IsAvailable { get; }
    }

    /// <summary>
    /// Visual handlers also accept objective views and are disposable.
    /// </summary>
    public interface IVisualSystemHandler : ISystemHandler, IDisposable
    {
        void AddView(IObjectiveView view);
    }
}
