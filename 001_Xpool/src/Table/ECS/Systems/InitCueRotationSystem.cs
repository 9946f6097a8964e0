/*
 * At the start of cueing, gives each cue that lacks InitProcessed an InitRotation of Angle degrees
 * about the world up axis, then tags it InitProcessed so it is initialized only once.
 * InitTransformSystem later applies that rotation to the transform and removes it. When this
 * system is destroyed, InitProcessed is removed from every entity, so cues are initialized again
 * on the next run.
 */
using System.Linq;
using Unity.Entities;
using UnityEngine.Jobs;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using UnityEngine;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(InitSystemsGroup))]
    public class InitCueRotationSystem : XPoolStateSystem
    {
        private readonly InputSettings _settings;

        private EntityArchetype _angleEntityArchetype;

        [Inject] private CueData _cues;

        public InitCueRotationSystem(InputSettings settings)
        {
            _settings = settings;
        }

        protected override void OnCueingStart()
        {
            for (int i = 0; i < _cues.Length; i++)
            {
                PostUpdateCommands.AddComponent(_cues.Entity[i], new InitRotation { Value = Quaternion.AngleAxis(_settings.Angle, Vector3.up) });
                PostUpdateCommands.AddComponent(_cues.Entity[i], new InitProcessed());
            }
        }

        protected override void OnDestroyManager()
        {
            // The entities are copied to a plain array first, because removing components changes
            // structure and invalidates the group's arrays.
            Entity[] entities = GetComponentGroup(ComponentType.Create<InitProcessed>()).GetEntityArray().ToArray();
            for (int i = 0; i < entities.Length; i++)
            {
                EntityManager.RemoveComponent<InitProcessed>(entities[i]);
            }
        }

        private struct CueData
        {
            public readonly int Length;
            public EntityArray Entity;
            public ComponentDataArray<Cue> Cue;
            public TransformAccessArray Transforms;
            /// <summary>
            /// Excluding InitProcessed limits each cue to one queued rotation.
            /// </summary>
            private SubtractiveComponent<InitProcessed> _initProcessed;
        }
    }

}
