using System;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// Marks the constructor the builder uses to create an object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    public sealed class InjectionConstructorAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a method the builder calls, with its parameters filled, after the properties are set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class InjectionMethodAttribute : Attribute
    {
    }
}
