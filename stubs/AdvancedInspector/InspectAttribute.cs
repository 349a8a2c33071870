// Stand-in for Advanced Inspector (AdvancedInspector): the [Inspect] marker, with no editor behind it.
using System;

namespace AdvancedInspector
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InspectAttribute : Attribute { }
}
