// Stand-in for Zenject's injection attributes, InjectContext and ZenjectException (dependency-injection library).
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Parameter
                    | AttributeTargets.Property | AttributeTargets.Field)]
    public abstract partial class InjectAttributeBase : Attribute
    {
        public bool Optional { get; set; }
        public object Id { get; set; }
    }

    public partial class InjectAttribute : InjectAttributeBase
    {
    }

    public partial class InjectOptionalAttribute : InjectAttributeBase
    {
        public InjectOptionalAttribute()
        {
            Optional = true;
        }
    }

    // What is being resolved, for whom: handed to FromMethod callbacks and used in error messages.
    public partial class InjectContext
    {
        public DiContainer Container { get; set; }
        public Type MemberType { get; set; }
        public string MemberName { get; set; }
        public object Identifier { get; set; }
        public Type ObjectType { get; set; }
        public bool Optional { get; set; }
        /// <summary>
        /// Zenject's InjectContext holds a parameter's default value in the public FallBackValue;
        /// this stub keeps it in these two internal properties, which DiContainer fills from the
        /// parameter's default.
        /// </summary>
        internal bool HasFallback { get; set; }
        internal object Fallback { get; set; }

        public InjectContext(DiContainer container, Type memberType, object identifier = null)
        {
            Container = container;
            MemberType = memberType;
            Identifier = identifier;
        }
    }

    public partial class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }
}
