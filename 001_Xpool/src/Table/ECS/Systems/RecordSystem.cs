/*
 * Keeps a rolling history of table snapshots. At each cueing start it creates a Record entity
 * whose BallRecord buffer holds the position and pocket state of the balls; its Index is one
 * higher than the previous record's. When the limit is reached, the record with the lowest Index
 * is dropped first. ReturnBallToTableSystem reads the highest-Index record to restore the balls.
 * All Record entities are destroyed when the system is destroyed.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine.Jobs;
using XPool.GameData.StaticData;
using XPool.Table.ECS.Components;
using XPool.Table.ECS.UpdateGroups;

namespace XPool.Table.ECS.Systems
{
    [DisableAutoCreation]
    [UpdateInGroup(typeof(TableStateGroup))]
    public class RecordSystem : XPoolStateSystem
    {
        private int _recordIndex;
        private int _maxRecordCount;

        [Inject] private BallData _ballData;
        [Inject] private RecordData _recordData;

        /// <summary>
        /// A maxRecordCount of -1 means no limit; any other value caps how many Record entities are
        /// kept.
        /// </summary>
        public RecordSystem(int maxRecordCount)
        {
            _maxRecordCount = maxRecordCount;
        }
        
        protected override void OnCreateManager()
        {
            _recordIndex = 0;
        }
        
        protected override void OnCueingStart()
        {
            if (MaximumRecordsCountReached())
            {
                // The oldest record is destroyed through the command buffer, so it is still
                // counted during this update; after playback the count is back at the limit.
                // Example: with a limit of 3 and Indexes 4, 5, 6, record 4 is removed and 7 is
                // added.
                DeleteOldestRecord();
            }

            CreateRecord();
        }
        
        protected override void OnDestroyManager()
        {
            var query = GetComponentGroup(typeof(Record));
            DestroyImmediately(query.GetEntityArray());
        }

        private bool MaximumRecordsCountReached()
        {
            if (_maxRecordCount == -1)
                return false;
            else
                return _recordData.Length >= _maxRecordCount;
        }

        private void DeleteOldestRecord()
        {
            var recordRemoved = Entity.Null;
            var minIndex = int.MaxValue;

            for (int i = 0; i < _recordData.Length; i++)
            {
                if (_recordData.Record[i].Index < minIndex)
                {
                    minIndex = _recordData.Record[i].Index;
                    recordRemoved = _recordData.Entities[i];
                }
            }

            if (recordRemoved != Entity.Null)
            {
                PostUpdateCommands.DestroyEntity(recordRemoved);
            }
        }

        private void CreateRecord()
        {
            var ballRecords = new List<BallRecord>();

            for (int i = 0; i < _ballData.Length; i++)
            {
                var inPocket = EntityManager.HasComponent<InPocket>(_ballData.Entities[i]);
                var inPocketAtTheCurrentTurn = EntityManager.HasComponent<InPocketAtTheCurrentTurn>(_ballData.Entities[i]);

                // Keeps balls whose two flags agree: still on the table (stored as -1) or pocketed
                // and also marked for this turn (stored as 1). A ball with only one of the two
                // components is left out of the snapshot.
                if (inPocket == inPocketAtTheCurrentTurn)
                {
                    ballRecords.Add(new BallRecord
                    {
                        BallEntity = _ballData.Entities[i],
                        Position = _ballData.Transform[i].position,
                        InPocket = inPocket ? 1 : -1
                    });
                }
            }

            // The ball loop above finishes before this direct EntityManager call, because a
            // structural change makes this update's injected arrays unusable.
            var recordEntity = EntityManager.CreateEntity(typeof(Record), typeof(BallRecord));

            EntityManager.SetComponentData(recordEntity, new Record
            {
                Index = _recordIndex++
            });

            var recordBuffer = EntityManager.GetBuffer<BallRecord>(recordEntity);
            recordBuffer.CopyFrom(ballRecords.ToArray());
        }
        
        private struct BallData
        {
            public readonly int Length;
            public EntityArray Entities;

            public ComponentDataArray<Ball> Ball;
            public TransformAccessArray Transform;
        }

        private struct RecordData
        {
            public readonly int Length;
            public EntityArray Entities;

            [ReadOnly] public ComponentDataArray<Record> Record;
        }
    }
}
