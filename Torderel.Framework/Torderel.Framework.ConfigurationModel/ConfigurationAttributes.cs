using System;

namespace Torderel.Framework.ConfigurationModel
{
    /// <summary>
    /// Names the XML data class a setup class is read from: the configuration section holds the
    /// data class as the XmlSerializer writes it, and the setup class is built by its constructor
    /// that takes the data object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ConfigurationSerializableAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance with the data class.
        /// </summary>
        public ConfigurationSerializableAttribute(Type dataType)
        {
            this.DataType = dataType;
        }

        /// <summary>Gets the XML data class.</summary>
        public Type DataType { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the setup class is built by its constructor
        /// <c>(object data, ITokenReplacer tokenReplacer, object tokenProviderContext)</c>, so the
        /// values of the section have their tokens replaced by the registered token replacer.
        /// </summary>
        public bool UseTokenReplacer { get; set; }
    }

    /// <summary>
    /// A setup class that hands out its XML data object for writing.
    /// </summary>
    public interface IConfigurationSerializable
    {
        /// <summary>
        /// Returns the data object written to the configuration section.
        /// </summary>
        object GetConfigurationData();
    }

    /// <summary>
    /// What a <see cref="ConfigurationDependencyAttribute"/> injects when its section is not
    /// configured, and a <see cref="ObjectBuilder.DependencyAttribute"/> when its object is not registered.
    /// </summary>
    public enum NotPresentBehavior
    {
        /// <summary>A new setup object made by its default constructor.</summary>
        CreateNew,
        /// <summary>Same as <see cref="CreateNew"/>.</summary>
        CreateObject,
        /// <summary>Same as <see cref="CreateNew"/>.</summary>
        UseDefaultOrCreateNewInstance,
        /// <summary>Null.</summary>
        Ignore,
        /// <summary>Null.</summary>
        ToNull,
        /// <summary>Null.</summary>
        ReturnNull,
        /// <summary>Null, or the default of a value type.</summary>
        ReturnDefault,
        /// <summary>Null, and a warning is traced.</summary>
        Warn,
        /// <summary>A <see cref="ConfigurationException"/> is thrown.</summary>
        Exception
    }

    /// <summary>
    /// Thrown when a required configuration section is missing or cannot be read.
    /// </summary>
    [Serializable]
    public class ConfigurationException : Exception
    {
        /// <summary>Initializes a new instance with the message.</summary>
        public ConfigurationException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a new instance with the message and the cause.</summary>
        public ConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
