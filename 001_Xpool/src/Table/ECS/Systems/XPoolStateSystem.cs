using Unity.Collections;
using Unity.Entities;
using XPool.Table.ECS.Components;

namespace XPool.Table.ECS.Systems
{
    /// <summary>
    /// Base class for systems that react to the table's phase. Six injected groups each match table
    /// entities that carry TableState, InGame and one phase marker. OnUpdate calls the matching
    /// virtual hook for every non-empty group, so subclasses override only the hooks they need. A
    /// hook runs once per frame no matter how many entities match, and several hooks can run in one
    /// frame. A subclass overriding OnUpdate must call base to keep this dispatch.
    /// </summary>
    public abstract class XPoolStateSystem : EcsBaseSystem
    {

        /// <summary>
        /// Each data struct differs only in the phase marker it requires. Length is the number of
        /// matching table entities.
        /// </summary>
        protected struct CueingStartData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            [ReadOnly] public ComponentDataArray<InGame> InGame;
            [ReadOnly] public ComponentDataArray<CueingStart> State;
        }

        protected struct CueingData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            [ReadOnly] public ComponentDataArray<InGame> InGame;
            [ReadOnly] public ComponentDataArray<Cueing> State;
        }

        protected struct CueingEndData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            [ReadOnly] public ComponentDataArray<InGame> InGame;
            [ReadOnly] public ComponentDataArray<CueingEnd> State;
        }

        protected struct TrickShotStartData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            [ReadOnly] public ComponentDataArray<InGame> InGame;
            [ReadOnly] public ComponentDataArray<TrickShotStart> State;
        }

        protected struct TrickShotData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            [ReadOnly] public ComponentDataArray<InGame> InGame;
            [ReadOnly] public ComponentDataArray<TrickShot> State;
        }

        protected struct TrickShotEndData
        {
            public readonly int Length;
            [ReadOnly] public ComponentDataArray<TableState> Table;
            [ReadOnly] public ComponentDataArray<InGame> InGame;
            [ReadOnly] public ComponentDataArray<TrickShotEnd> State;
        }
        
        [Inject] protected CueingStartData _cueingStartData;
        [Inject] protected CueingData _cueingData;
        [Inject] protected CueingEndData _cueingEndData;
        [Inject] protected TrickShotStartData _trickShotStartData;
        [Inject] protected TrickShotData _trickShotData;
        [Inject] protected TrickShotEndData _trickShotEndData;

        /// <summary>
        /// Order: the cueing start, cueing and cueing end hooks, then trick-shot end, trick-shot
        /// start and trick shot.
        /// </summary>
        protected override void OnUpdate()
        {
            if (_cueingStartData.Length > 0)
            {
                OnCueingStart();
            }
            
            if (_cueingData.Length > 0)
            {
                OnCueing();
            }

            if (_cueingEndData.Length > 0)
            {
                OnCueingEnd();
            }
            
            // Trick-shot end is checked before trick-shot start, so if both markers exist in one
            // frame the end hook runs first.
            if (_trickShotEndData.Length > 0)
            {
                OnTrickShotEnd();
            }
            
            if (_trickShotStartData.Length > 0)
            {
                OnTrickShotStart();
            }

            if (_trickShotData.Length > 0)
            {
                OnTrickShot();
            }
        }

        protected virtual void OnCueingStart()
        {
            LogInfo("OnCueingStart");
        }
		
        /// <summary>
        /// Empty by default, and called on every frame spent in the cueing phase.
        /// </summary>
        protected virtual void OnCueing()
        {
        }
        
        protected virtual void OnCueingEnd()
        {
            LogInfo("OnCueingEnd");
        }

        protected virtual void OnTrickShotStart()
        {
            LogInfo("OnTrickShotStart");
        }

        /// <summary>
        /// Empty by default, and called on every frame spent in the trick-shot phase.
        /// </summary>
        protected virtual void OnTrickShot()
        {
        }
        
        protected virtual void OnTrickShotEnd()
        {
            LogInfo("OnTrickShotEnd");
        }

    }
}
