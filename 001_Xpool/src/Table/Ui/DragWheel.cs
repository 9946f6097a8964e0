/*
 * Turns vertical drags on a wheel graphic into scroll amounts. The texture scrolls with the finger
 * and Dragged reports the same scaled delta. BeginDrag and EndDrag are not tied to pointer events.
 * Update derives them each frame from whether the texture offset moved since the previous frame.
 */
namespace XPool.Table.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using XPool.UI;
    using Logger = XLog.Logger;

    public class DragWheel : MonoBehaviour, IDragWheel, IInteractive, IDragHandler
    {
        private static readonly Logger Logger = XLog.LogManager.Default.GetLogger(nameof(DragWheel));

        public event Action<float> Dragged;

        public event Action BeginDrag;

        public event Action EndDrag;

        private bool _interactive = true;

        private float _moveSpriteKf;
        private bool _isDragging;
        private float _prevOffset;

        [SerializeField]
        private RawImage _sprite = null;

        /// <summary>
        /// The factor converts pointer pixels into UV units. For example, a rect height of 200, a
        /// root scale of 2 and a uvRect height of 1 give 1/400, so a 40 px drag becomes 0.1. If the
        /// transform is not a RectTransform, the height falls back to 1.
        /// </summary>
        private void Start()
        {
            var height = (this.transform as RectTransform)?.rect.height ?? 1f;
            var scale = this.transform.root.localScale.y;
            _moveSpriteKf = _sprite.uvRect.height / (height * scale);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_interactive)
            {
                return;
            }
            // Only the vertical component of the drag counts. While the wheel is not interactive,
            // nothing moves and nothing is raised.
            var delta = eventData.delta.y * _moveSpriteKf;
            
            Logger.Info(XPoolLogGroups.InputController, $"Move wheel sprite on delta {delta}");
            
            this.MoveSprite(delta);
            this.OnDragged(delta);
        }

        private void OnDragged(float value)
        {
            Dragged?.Invoke(value);
        }

        private void MoveSprite(float delta)
        {
            var rect = _sprite.uvRect;
            // The offset is shifted opposite to the delta's sign. Subscribers receive the
            // unnegated delta.
            rect.y -= delta;
            _sprite.uvRect = rect;
        }

        public void SetInteractive(bool isInteractive)
        {
            _interactive = isInteractive;
        }

        /// <summary>
        /// Records the starting offset, so the first Update does not mistake it for movement.
        /// </summary>
        private void Awake()
        {
            _prevOffset = _sprite.uvRect.y;
        }

        /// <summary>
        /// Any change in offset larger than Epsilon starts a drag, and the first frame without one
        /// ends it. EndDrag therefore fires one frame after the texture stops moving, even if the
        /// pointer is still held. A change of offset from any other source counts as well.
        /// </summary>
        private void Update()
        {
            var currentOffset = _sprite.uvRect.y;

            if (Math.Abs(currentOffset - _prevOffset) > Mathf.Epsilon && _isDragging == false)
            {
                _isDragging = true;
                this.BeginDrag?.Invoke();
            }
            else if (Math.Abs(currentOffset - _prevOffset) <= Mathf.Epsilon && _isDragging)
            {
                _isDragging = false;
                this.EndDrag?.Invoke();
            }

            _prevOffset = currentOffset;
        }
    }
}
