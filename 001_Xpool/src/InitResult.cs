/*
 * Result of the prelogin config step; Success tells whether the config ended up ready.
 */
using Infra.Controllers.Core;

namespace XPool
{
    public class InitResult : ControllerResultBase
    {
        public bool Success { get; }

        public InitResult(bool success, ControllerBase controller) : base(controller)
        {
            Success = success;
        }
    }
}
