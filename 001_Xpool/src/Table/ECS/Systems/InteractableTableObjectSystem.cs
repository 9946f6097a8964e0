/*
 * Triggers table objects hit during a trick shot and reverts them if the shot produced a foul.
 * Each unprocessed collision whose Other entity has InteractableTableObjectData gets Interact
 * called, and that object is remembered. When the trick shot ends and a Foul entity exists, Undo
 * runs on every remembered object. The list is then cleared whether or not there was a foul.
 * AlwaysUpdateSystem keeps the system updating even when neither injected group has entities.
 */
using Unity.Collections;
using Unity.Entities;
using XLog;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using System.Collections.Generic;

namespace XPool.Table.ECS.Systems
{
    [UpdateInGroup(typeof(PhysicSystemsGroup))]
    [DisableAutoCreation]
    [AlwaysUpdateSystem]
    public class InteractableTableObjectSystem : XPoolStateSystem
    {
        /// <summary>
        /// Holds the objects interacted with since the last trick-shot end.
        /// </summary>
        private List<InteractableTableObjectComponents> _interactables = new List<InteractableTableObjectComponents>();

        [Inject] private CollisionData _collisionData;
        [Inject] private FoulData _foulData;

        protected override void OnTrickShot()
        {
            for (int i = 0; i < _collisionData.Length; i++)
            {
                CollisionEvent collisionEvent = _collisionData.Collision[i];
                if (EntityManager.HasComponent<InteractableTableObjectData>(collisionEvent.Other))
                {
                    var interactableObject =
                        EntityManager.GetComponentObject<InteractableTableObjectComponents>(
                            collisionEvent.Other);
                    interactableObject.Interact();
                    // An object hit several times is added once per collision, so Undo runs as
                    // many times as Interact did.
                    _interactables.Add(interactableObject);
                }
            }
        }

        protected override void OnTrickShotEnd()
        {
            if (_foulData.Length > 0)
            {
                foreach (var interactableTableObjectComponents in _interactables)
                {
                    interactableTableObjectComponents.Undo();
                }
            }
            _interactables.Clear();
        }

        private struct CollisionData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<CollisionEvent> Collision;
            private SubtractiveComponent<EventProcessed> _eventProcessed;
        }

        /// <summary>
        /// Any entity carrying Foul counts as a foul.
        /// </summary>
        private struct FoulData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Foul> Foul;
        }
    }
}
