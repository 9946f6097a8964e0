/*
 * Emits a FocusPositionEvent entity at the pointer's raycast world position for taps, while
 * ignoring the click that ends a drag. OnBeginDrag raises the flag, and OnPointerClick emits only
 * while it is clear.
 */
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine.EventSystems;
using XPool.Table.ECS.Components;

namespace XPool.Table.ECS.Emitters
{
    public class PointerEventEmitter : UnityEngine.MonoBehaviour, IPointerClickHandler, IBeginDragHandler
    {
        private EntityManager _entityManager;
        private EntityArchetype _tapArchetype;
        private bool _wasDragging; 

        // Use this for initialization
        private void Start()
        {
            _entityManager = World.Active.GetOrCreateManager<EntityManager>();
            _tapArchetype = _entityManager.CreateArchetype(typeof(FocusPositionEvent), typeof(EventLifetime));
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!_wasDragging)
            {
                var tapEvent = _entityManager.CreateEntity(_tapArchetype);
                _entityManager.SetComponentData(tapEvent, new FocusPositionEvent
                {
                    Position = eventData.pointerCurrentRaycast.worldPosition
                });
            }

            // Cleared on every click, so a drag suppresses only the single click that follows it.
            _wasDragging = false;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _wasDragging = true;
        }
    }
}
