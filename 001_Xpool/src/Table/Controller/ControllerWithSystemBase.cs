/*
 * Base for controllers that own ECS systems. Subclasses register systems through AddEcsSystems
 * while running, and OnStop disables and destroys every registered system in the active world. The
 * player loop is rebuilt after each add and after the teardown, so Unity's update order matches
 * the current set of systems.
 */
using System.Collections.Generic;
using Infra.Controllers.Core;
using Infra.Logging;
using Unity.Entities;

namespace XPool.Table.Controller
{
    public abstract class ControllerWithSystemBase : ControllerBase
    {
        private readonly List<ComponentSystemBase> _ecsSystems;

        protected ControllerWithSystemBase(ControllerFactory controllerFactory) : base(controllerFactory)
        {
            _ecsSystems = new List<ComponentSystemBase>();
        }

        /// <summary>
        /// Empty so subclasses need not override it; a subclass that overrides OnStop without
        /// calling the base keeps its systems alive.
        /// </summary>
        protected override void OnStart(){ }

        protected override void OnStop()
        {
            DestroyEcsSystems();
        }

        protected virtual void AddEcsSystems(ComponentSystemBase manager)
        {
            _ecsSystems.Add(manager);
            ScriptBehaviourUpdateOrder.UpdatePlayerLoop(World.Active);
        }

        private void DestroyEcsSystems()
        {
            foreach (var system in _ecsSystems)
            {
                system.Enabled = false;
                World.Active.DestroyManager(system);
            }

            // Clearing means a later OnStop finds nothing left to destroy, and later AddEcsSystems
            // calls start from an empty list.
            _ecsSystems.Clear();

            ScriptBehaviourUpdateOrder.UpdatePlayerLoop(World.Active);
        }
    }
}
