using System;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// A value the builder puts into a constructor parameter, an injection method parameter or a
    /// property.
    /// </summary>
    public interface IParameter
    {
        /// <summary>Gets the type of the value.</summary>
        Type GetParameterType(IBuilderContext context);

        /// <summary>Gets the value in the given build context.</summary>
        object GetValue(IBuilderContext context);
    }

    /// <summary>
    /// Base of the attributes that tell the builder where a parameter or property gets its value
    /// ([ServiceDependency], [CreateNew], [State]). Any dependency attribute derived from it is
    /// honoured by the builder on constructor, injection method and property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public abstract class ParameterAttribute : Attribute
    {
        /// <summary>
        /// Creates the parameter for a member of the given type.
        /// </summary>
        public abstract IParameter CreateParameter(Type memberType);
    }
}
