/*
 * Registry holding at most one handler per type, keyed by the generic type argument. GetHandler
 * creates missing handlers on demand, and Register keeps any existing entry. Dispose disposes
 * every handler and empties the registry.
 */
using System;
using System.Collections.Generic;
using XLog;

namespace XPool.Table.Handler
{
    public class SystemHandlerManager : ISystemHandlerManager
    {
        public bool IsAvailable => _handlers.Count > 0;

        private readonly Dictionary<Type, ISystemHandler> _handlers = new Dictionary<Type, ISystemHandler>();

        public T GetHandler<T>() where  T : ISystemHandler
        {
            ISystemHandler handler;
            if (!_handlers.TryGetValue(typeof(T), out handler))
            {
                // Activator needs a public parameterless constructor. ShotCountHandler has none,
                // so it must be added through Register before GetHandler is called.
                var value = (T)Activator.CreateInstance(typeof(T));
                _handlers.Add(typeof(T), value);
                handler = value;
            }

            return (T)handler;
        }

        public T Register<T>(T value) where T: ISystemHandler
        {
            ISystemHandler handler;
            
            // The key is T as written at the call, so registering through an interface type files
            // the handler under that interface.
            if (!_handlers.TryGetValue(typeof(T), out handler))
            {
                _handlers.Add(typeof(T), value);
                handler = value;
            }

            // If a handler of this type exists, that existing one is returned and the passed value
            // is dropped.
            return (T)handler;
        }
        
        public bool Unregister<T>() where  T : ISystemHandler
        {
            if (_handlers.ContainsKey(typeof(T)))
            {
                _handlers.Remove(typeof(T));
                return true;
            }

            return false;
        }

        public void Dispose()
        {
            foreach (var item in _handlers)
            {
                item.Value.Dispose();
            }
            _handlers.Clear();
        }
    }
}
