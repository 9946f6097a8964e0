// Stand-in for the engine's UI graphics (UnityEngine.UI Graphic, Image, RawImage, Text, layout; UnityEngine Canvas,
// CanvasRenderer): they only keep the state the game sets; the screen stand-in (ScreenStandIn) prints it.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    public partial class CanvasRenderer : Component
    {
        private float _alpha = 1f;

        public void SetAlpha(float alpha) { _alpha = alpha; }

        public float GetAlpha() { return _alpha; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract partial class Graphic : UIBehaviour
    {
        private Color _color = Color.white;

        public virtual Color color { get => _color; set => _color = value; }
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }

        // Sprites here carry no pixel size, so there is no native size to take.
        public void SetNativeSize() { }
    }

    public partial class RawImage : MaskableGraphic
    {
        private Rect _uvRect = new Rect(0f, 0f, 1f, 1f);

        public Rect uvRect { get => _uvRect; set => _uvRect = value; }
    }

    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public partial class VerticalLayoutGroup : UIBehaviour { }

    public static partial class LayoutRebuilder
    {
        // Nothing is laid out: sizes and positions stay as the game sets them.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
