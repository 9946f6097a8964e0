/*
 * The game's log groups on top of the infrastructure's.
 */
using Infra.Logging;

namespace XPool
{
    public class XPoolLogGroups : LogGroups
    {
        public const string EcsSystems = "EcsSystems";
        public const string PhysicsInteractions = "PhysicsInteractions";
        public const string InputController = "InputController";
    }
}
