// Stand-in for Infra.Controllers.Core.ControllerBase (the maker's controller library), written from its callers:
// a tree of controllers; a parent starts children through the factory and stops them when it stops.
using System.Collections.Generic;
using System.Threading;
using XLog;

namespace Infra.Controllers.Core
{
    public abstract class ControllerBase
    {
        private readonly ControllerFactory _factory;
        private readonly List<ControllerBase> _children = new List<ControllerBase>();
        private readonly CancellationTokenSource _stopSource = new CancellationTokenSource();
        private ControllerBase _parent;
        private Logger _logger;
        private bool _started;

        protected ControllerBase(ControllerFactory controllerFactory)
        {
            _factory = controllerFactory;
        }

        protected Logger Logger => _logger ?? (_logger = LogManager.Default.GetLogger(GetType().Name));

        protected CancellationToken StopToken => _stopSource.Token;

        internal bool IsStopped { get; private set; }

        public void Start()
        {
            if (_started || IsStopped)
                return;
            _started = true;
            Logger.Trace("Start");
            AddEventHandlers();
            OnStart();
        }

        // The token is cancelled first, so code resumed while the children stop already sees this controller stopping.
        public void Stop()
        {
            if (IsStopped)
                return;
            IsStopped = true;
            Logger.Trace("Stop");
            _stopSource.Cancel();
            var children = _children.ToArray();
            for (var i = children.Length - 1; i >= 0; i--)
                children[i].Stop();
            if (_started)
            {
                RemoveEventHandlers();
                OnStop();
            }
            OnStopped();
            _parent?._children.Remove(this);
            _parent = null;
        }

        protected virtual void SetArg(object arg) { }

        protected virtual void OnStart() { }

        protected virtual void OnStop() { }

        protected virtual void AddEventHandlers() { }

        protected virtual void RemoveEventHandlers() { }

        protected virtual bool HandleEvent(object e) => false;

        internal virtual void OnStopped() { }

        // Offered to the parent, then up the parents, until one handles it.
        protected void DispatchBubblingEvent(object e)
        {
            for (var controller = _parent; controller != null; controller = controller._parent)
            {
                if (controller.HandleEvent(e))
                    return;
            }
            Logger.Debug($"{e.GetType().Name} was not handled");
        }

        protected internal T CreateAndStart<T>(object arg = null) where T : ControllerBase
        {
            var child = _factory.Create<T>();
            child._parent = this;
            _children.Add(child);
            child.SetArg(arg);
            child.Start();
            return child;
        }

        protected internal void RemoveController(ControllerBase controller)
        {
            if (controller == null)
                return;
            controller.Stop();
            _children.Remove(controller);
        }
    }
}
