// Stand-in for Infra.Controllers.Core.ControllerWithResultBase / ControllerResultBase (the maker's controller library):
// a controller that completes once with a result; callbacks registered with WaitForResult get it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Infra.Controllers.Core
{
    public class ControllerResultBase
    {
        public ControllerResultBase(ControllerBase controller)
        {
            Controller = controller;
        }

        public ControllerBase Controller { get; }
    }

    public abstract class ControllerWithResultBase<T> : ControllerBase
    {
        private readonly List<Func<T, Task>> _callbacks = new List<Func<T, Task>>();
        // true once completed, false when stopped without a result.
        private readonly TaskCompletionSource<bool> _finished = new TaskCompletionSource<bool>();
        private bool _hasResult;

        protected ControllerWithResultBase(ControllerFactory controllerFactory) : base(controllerFactory) { }

        internal T Result { get; private set; }

        internal Task<bool> Finished => _finished.Task;

        // Ignored after the first result and after Stop.
        protected void Complete(T result)
        {
            if (_hasResult || IsStopped)
                return;
            _hasResult = true;
            Result = result;
            var callbacks = _callbacks.ToArray();
            _callbacks.Clear();
            foreach (var callback in callbacks)
                Invoke(callback);
            _finished.TrySetResult(true);
        }

        public void WaitForResult(Func<T, Task> callback)
        {
            if (_hasResult)
                Invoke(callback);
            else
                _callbacks.Add(callback);
        }

        internal override void OnStopped() => _finished.TrySetResult(false);

        private void Invoke(Func<T, Task> callback)
        {
            var task = callback(Result);
            if (task != null && task.IsFaulted)
                Logger.Error($"Result callback failed: {task.Exception}");
        }
    }

    public abstract class ControllerWithResultBase : ControllerWithResultBase<ControllerResultBase>
    {
        protected ControllerWithResultBase(ControllerFactory controllerFactory) : base(controllerFactory) { }
    }
}
