// Stand-in for UnityEngine's script attributes. SerializeField has no AttributeUsage (two scripts
// put it on a class, which Unity accepts); Header may repeat on a field.
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] m_Types;
        public RequireComponent(params Type[] requiredComponents) { m_Types = requiredComponents; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}
