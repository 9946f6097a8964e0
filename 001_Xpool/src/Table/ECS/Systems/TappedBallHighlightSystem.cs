/*
 * During cueing, plays the guideline's ball highlight effect at the position of each
 * TappedBallEvent. Each handled event gets EventProcessed through PostUpdateCommands, and
 * TappedBallData excludes entities that carry it, so an event is played only once. The marker is
 * applied after the update, so the loop still sees every event from the current frame.
 */
namespace XPool.Table.ECS.Systems
{
    using Components;
    using Unity.Collections;
    using Unity.Entities;
    using UpdateGroups;
    using UnityEngine;

    [DisableAutoCreation]
    [UpdateInGroup(typeof(TableStateGroup))]
    public partial class TappedBallHighlightSystem : XPoolStateSystem
    {
        [Inject] private GuidelineData _guidelineData;
        [Inject] private TappedBallData _tappedBallData;

        protected override void OnCueing()
        {
            for (int i = 0; i < _tappedBallData.Length; i++)
            {
                PostUpdateCommands.AddComponent(_tappedBallData.Entities[i], new EventProcessed());
                var tapPosition = _tappedBallData.TapPositions[i];

                // Every guideline's player moves to the same point, so with two taps in one frame
                // the effect ends at the second tap's position.
                for (int j = 0; j < _guidelineData.Length; j++)
                {
                    var eventPlayer = _guidelineData.Guideline[j].BallHighlight;
                    eventPlayer.transform.position = tapPosition.Position;
                    eventPlayer.Play();
                }
            }
        }

        private struct GuidelineData
        {
            public readonly int Length;
            public ComponentArray<GuidelineComponents> Guideline;
        }

        private struct TappedBallData
        {
            public readonly int Length;
            public EntityArray Entities;
            public ComponentDataArray<TappedBallEvent> TapPositions;

            private SubtractiveComponent<EventProcessed> _eventProcessed;
        }
    }
}
