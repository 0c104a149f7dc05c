using System;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// Marks a class whose builder is generated ahead of time (a ZeroReflection provider in the
    /// ObjectBuilder.Generated files); the builder takes that provider for it instead of reflection
    /// (see <see cref="Builder.GetZeroReflectionProvider"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class TypeOptimizerAttribute : Attribute
    {
    }
}
