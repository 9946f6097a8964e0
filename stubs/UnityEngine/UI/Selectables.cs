// Stand-in for the engine's UI controls (UnityEngine.UI Selectable, Button, Toggle, Slider, Scrollbar, ScrollRect):
// their state and change events; the input stand-in (InputStandIn) drives them like a touch.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour
    {
        private bool _interactable = true;

        public bool interactable { get => _interactable; set => _interactable = value; }

        protected bool Usable => isActiveAndEnabled && _interactable;
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        public partial class ButtonClickedEvent : UnityEvent { }

        // Get-only (a readonly field): a clone gets its own event without the original's runtime listeners.
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) onClick.Invoke();
        }
    }

    public partial class Toggle : Selectable, IPointerClickHandler
    {
        public partial class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) isOn = !isOn;
        }
    }

    public partial class Slider : Selectable
    {
        public partial class SliderEvent : UnityEvent<float> { }

        private float _min, _max = 1f, _value;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float minValue { get => _min; set { _min = value; Set(_value); } }

        public float maxValue { get => _max; set { _max = value; Set(_value); } }

        public float value { get => _value; set => Set(value); }

        private void Set(float input)
        {
            var clamped = Mathf.Clamp(input, _min, _max);
            if (clamped == _value) return;
            _value = clamped;
            onValueChanged.Invoke(clamped);
        }
    }

    public partial class Scrollbar : Selectable
    {
        private float _size = 0.2f;

        public float size { get => _size; set => _size = Mathf.Clamp01(value); }
    }

    // Keeps its normalized position itself (no content geometry is laid out). A drag moves it by the delta over the
    // content's scrollable width/height (the screen's when the content is no larger than the viewport); it may run
    // past 0..1 while dragging and springs back when the drag ends.
    [RequireComponent(typeof(RectTransform))]
    public partial class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public partial class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        private Vector2 _position;

        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get => _position;
            set
            {
                if (value == _position) return;
                _position = value;
                onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => _position.x;
            set => normalizedPosition = new Vector2(value, _position.y);
        }

        // No inertia is simulated, so there is no movement to stop.
        public void StopMovement() { }

        public void OnBeginDrag(PointerEventData eventData) { }

        public void OnDrag(PointerEventData eventData)
        {
            if (!isActiveAndEnabled) return;
            var p = _position;
            if (horizontal) p.x -= eventData.delta.x / Extent(content.rect.width - viewport.rect.width, Screen.width);
            if (vertical) p.y -= eventData.delta.y / Extent(content.rect.height - viewport.rect.height, Screen.height);
            normalizedPosition = p;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            normalizedPosition = new Vector2(Mathf.Clamp01(_position.x), Mathf.Clamp01(_position.y));
        }

        private static float Extent(float scrollable, float screen) { return scrollable > 0f ? scrollable : screen; }
    }
}
