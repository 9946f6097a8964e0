/*
 * During a trick shot, applies each white ball's Torque component to its Rigidbody on every update
 * until ActivityTime runs out. After that the component is removed.
 */
using Unity.Entities;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [UpdateInGroup(typeof(FixedUpdateGroup)), DisableAutoCreation]
    public class TorqueSystem : XPoolStateSystem
    {
        [Inject] BallData _ballData;

        protected override void OnTrickShot()
        {
            for (var i = 0; i < _ballData.Length; i++)
            {
                if (_ballData.Torque[i].ActivityTime > 0)
                {
                    var torque = _ballData.Torque[i];
                    _ballData.Rigidbody[i].AddTorque(torque.Value, torque.TorqueMode);
                    // Counts down by the fixed step inside physics updates and by frame time
                    // otherwise; e.g. 0.1 seconds with a 0.02 step gives about five applications.
                    torque.ActivityTime -= Time.inFixedTimeStep ? Time.fixedDeltaTime : Time.deltaTime;
                    _ballData.Torque[i] = torque;
                }
                else
                {
                    // Once the removal is applied, the entity no longer matches BallData and drops
                    // out of this loop.
                    PostUpdateCommands.RemoveComponent<Torque>(_ballData.Entities[i]);
                }
            }
        }

        struct BallData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<WhiteBall> WhiteBall;
            public ComponentDataArray<Torque> Torque;
            public ComponentArray<Rigidbody> Rigidbody;
        }
    }
}
