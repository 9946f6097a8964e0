// Stand-in for the maker's CreateAndAddController extension (Infra.Controllers.Core) and the result it awaits
// (Infra.Controllers): starts a child, waits for its result, then removes the child.
using System.Threading.Tasks;
using Infra.Controllers.Core;

namespace Infra.Controllers
{
    public class ControllerResult<T>
    {
        internal ControllerResult(bool isCompleted, T result)
        {
            IsCompleted = isCompleted;
            Result = result;
        }

        // False when the child (or its parent) stopped before completing.
        public bool IsCompleted { get; }

        public T Result { get; }
    }
}

namespace Infra.Controllers.Core
{
    using Infra.Controllers;

    public static class ControllerExtensions
    {
        public static async Task<ControllerResult<TResult>> CreateAndAddController<TController, TResult>(
            this ControllerBase parent, object arg = null) where TController : ControllerWithResultBase<TResult>
        {
            var child = parent.CreateAndStart<TController>(arg);
            var completed = await child.Finished;
            parent.RemoveController(child);
            return new ControllerResult<TResult>(completed, completed ? child.Result : default(TResult));
        }
    }
}
