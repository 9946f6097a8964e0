// Stand-in for UnityEngine's script attributes (engine): SerializeField drives serialization and placeholders;
// RequireComponent is honoured by AddComponent; the inspector-only ones carry no behaviour.
// Also UnityEngine.Serialization.FormerlySerializedAs and the PlayerLoop marker types that ECS groups name.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed partial class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Holds one type only; Unity's RequireComponent also takes two or three types, which it
        /// keeps in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public partial class HeaderAttribute : Attribute
    {
        /// <summary>
        /// Derives straight from Attribute here, while Unity's HeaderAttribute, TooltipAttribute
        /// and RangeAttribute derive from PropertyAttribute.
        /// </summary>
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public partial class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public partial class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}

namespace UnityEngine.Experimental.PlayerLoop
{
    // Phases of Unity's player loop, named by ECS [UpdateBefore]/[UpdateAfter] attributes.
    public partial struct FixedUpdate { }

    public partial struct PostLateUpdate
    {
        public partial struct UpdateAllRenderers { }
    }
}
