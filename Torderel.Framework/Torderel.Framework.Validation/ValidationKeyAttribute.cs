using System;

namespace Torderel.Framework.Validation
{
    /// <summary>
    /// Names the key under which the rules of a class are registered (<see cref="IValidationManager.ValidationInformation"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ValidationKeyAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance; rules need not be registered under the key.
        /// </summary>
        public ValidationKeyAttribute(string key)
            : this(key, false)
        {
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="required">Whether rules must be registered under the key (checking throws otherwise).</param>
        public ValidationKeyAttribute(string key, bool required)
        {
            this.Key = key;
            this.Required = required;
        }

        /// <summary>Gets the key.</summary>
        public string Key { get; private set; }

        /// <summary>Gets whether rules must be registered under the key.</summary>
        public bool Required { get; private set; }
    }

    /// <summary>
    /// How objects are checked: by which rule set.
    /// </summary>
    public class ValidationParameters
    {
        /// <summary>The rule set used when none is named.</summary>
        public const string DefaultRuleSet = "Default";

        /// <summary>
        /// Initializes a new instance for the "Default" rule set.
        /// </summary>
        public ValidationParameters()
            : this(DefaultRuleSet)
        {
        }

        /// <summary>
        /// Initializes a new instance for the rule set.
        /// </summary>
        public ValidationParameters(string ruleSet)
        {
            this.RuleSet = ruleSet;
        }

        /// <summary>Gets or sets the rule set.</summary>
        public string RuleSet { get; set; }
    }
}
