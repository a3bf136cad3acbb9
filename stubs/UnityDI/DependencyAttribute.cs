// Stand-in for the UnityDI [Dependency] attribute: marks a property that Container.BuildUp sets.
using System;

namespace UnityDI
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DependencyAttribute : Attribute
    {
    }
}
