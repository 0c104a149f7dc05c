using System;

namespace Torderel.Framework.Data.DataObjects
{
    /// <summary>
    /// Names a class of the assembly whose static constructor must run as soon as the assembly is
    /// loaded (for example to register the creators of its data objects).
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class InitializeOnLoadAttribute : Attribute
    {
        /// <summary>Initializes the attribute for the class.</summary>
        public InitializeOnLoadAttribute(Type type)
        {
            Type = type;
        }

        /// <summary>The class to initialize.</summary>
        public Type Type { get; private set; }
    }
}
