/*
 * Undoes a fouled shot. When a trick shot ends while any Foul entity exists, it picks the Record
 * with the highest Index from the snapshots RecordSystem stores. For each BallRecord in that
 * record's buffer, it removes InPocket from the ball and puts it back at the recorded position
 * with zero velocity.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;
using XLog;
using XLog.Unity;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(TableStateGroup))]
    public class ReturnBallToTableSystem : XPoolStateSystem
    {
        private static readonly XLog.Logger Logger = LogManager.Default.GetLogger(nameof(ReturnBallToTableSystem));

        [Inject] private RecordData _recordData;
        [Inject] private FoulData _foulData;

        protected override void OnTrickShotEnd()
        {
            base.OnTrickShotEnd();

            if (_foulData.Length > 0)
            {
                Logger.Info("Undo shot because of foul.");

                var recordIndex = GetLastRecordIndex();

                // -1 means no Record exists, in which case nothing is restored.
                if (recordIndex != -1)
                {
                    var ballRecordBuffer = _recordData.BallRecord[recordIndex];
                    for (int i = 0; i < ballRecordBuffer.Length; i++)
                    {
                        this.RemoveComponent<InPocket>(ballRecordBuffer[i].BallEntity);
                        ReturnBallToPosition(ballRecordBuffer[i].BallEntity, ballRecordBuffer[i].Position);
                    }
                }
            }
        }

        private void ReturnBallToPosition(Entity ballEntity, Vector3 position)
        {
            var ball = EntityManager.GetComponentObject<BallComponents>(ballEntity);
            var rigidbody = EntityManager.GetComponentObject<Rigidbody>(ballEntity);
            
            // Velocity and angular velocity are cleared so the rigidbody does not keep the
            // momentum it had before being moved.
            ball.SetActiveInPosition(position);

            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
        }

        /// <summary>
        /// Returns a position in the injected arrays, not the Record.Index value. Example: Indexes
        /// 2, 5, 4 return 1; no records return -1.
        /// </summary>
        private int GetLastRecordIndex()
        {
            var index = -1;
            var maxRecordIndex = -1;

            for (int i = 0; i < _recordData.Length; i++)
            {
                if (_recordData.Record[i].Index > maxRecordIndex)
                {
                    maxRecordIndex = _recordData.Record[i].Index;
                    index = i;
                }
            }

            return index;
        }

        private struct RecordData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<Record> Record;
            [ReadOnly] public BufferArray<BallRecord> BallRecord;
        }

        private struct FoulData
        {
            public readonly int Length;
            [ReadOnly] public EntityArray Entities;
            [ReadOnly] public ComponentDataArray<Foul> Foul;
        }
    }
}
