using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Extenders;
using Torderel.Framework.Messages;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;

namespace Torderel.Framework.Validation
{
    /// <summary>
    /// A finding of a validation: the id of the message that describes it, the values the message shows, and the
    /// findings it is made of.
    /// </summary>
    public interface IValidationResult
    {
        /// <summary>Gets the id of the message.</summary>
        string MessageId { get; }

        /// <summary>Gets the values the message shows (they become the message's additional data).</summary>
        IDictionary<string, object> AdditionalValues { get; }

        /// <summary>Gets the findings this one is made of.</summary>
        IValidationResultCollection SubResults { get; }

        /// <summary>Gets or sets the name of the member the finding is about, or null.</summary>
        string ValidationItemName { get; set; }

        /// <summary>Gets or sets the value that was checked.</summary>
        object ValidationItem { get; set; }

        /// <summary>Gets or sets the name of the member as the user knows it.</summary>
        string ValidationItemDisplayName { get; set; }
    }

    /// <summary>
    /// A list of findings.
    /// </summary>
    public interface IValidationResultCollection : IList<IValidationResult>
    {
    }

    /// <summary>
    /// Checks one value by a rule.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Checks the value and adds a finding to <paramref name="results"/> for each rule it breaks.
        /// </summary>
        /// <param name="component">The object the value belongs to, or null.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyDescriptor">The member of the object, or null.</param>
        /// <param name="results">The findings.</param>
        /// <param name="extenders">The active extenders of the object, or null.</param>
        /// <param name="extenderContext">The context of the extenders, or null.</param>
        void Validate(object component, object value, PropertyDescriptor propertyDescriptor, IValidationResultCollection results, ICollection<IExtender> extenders, IExtenderContext extenderContext);
    }

    /// <summary>
    /// The rules registered under a validation key, by rule set and member.
    /// </summary>
    public interface IValidationInformation
    {
        /// <summary>Creates the validator of the member's rules in the rule set, or null when there are none.</summary>
        IValidator CreateValidator(string ruleSet, string member, WorkItemModel.WorkItem workItem);
    }

    /// <summary>
    /// Creates findings and checks objects: every member against the rules registered under the object's
    /// <see cref="ValidationKeyAttribute"/> and against the data element its <see cref="DataelementAttribute"/> assigns.
    /// </summary>
    public interface IValidationManager
    {
        /// <summary>Gets the rules by validation key.</summary>
        IDictionary<string, IValidationInformation> ValidationInformation { get; }

        /// <summary>Creates an empty list of findings.</summary>
        IValidationResultCollection CreateNewValidationResultCollection();

        /// <summary>Creates a finding described by the message with the id.</summary>
        IValidationResult CreateNewValidationResult(string messageId);

        /// <summary>Checks every member of the object by the "Default" rule set.</summary>
        IValidationResultCollection Validate(object target);

        /// <summary>Checks every member of the object.</summary>
        IValidationResultCollection Validate(object target, ValidationParameters parameters);

        /// <summary>Checks one member of the object by the "Default" rule set.</summary>
        IValidationResultCollection ValidateMember(object target, string member);

        /// <summary>Checks one member of the object.</summary>
        IValidationResultCollection ValidateMember(object target, string member, ValidationParameters parameters);
    }

    /// <summary>
    /// Turns findings into messages.
    /// </summary>
    public interface IValidationMessageMapper
    {
        /// <summary>Gets the messages of the findings: one per finding without sub-findings (those give theirs).</summary>
        IMessageCollection ConvertToMessageCollection(IValidationResultCollection results);

        /// <summary>Gets the message of a finding.</summary>
        /// <param name="result">The finding.</param>
        /// <param name="replaceParameters">Whether the additional values replace the "{name}" tokens of the text.</param>
        /// <param name="includeSubResults">Whether the sub-findings' messages become the message's inner messages.</param>
        IMessageObject ConvertToMessageObject(IValidationResult result, bool replaceParameters, bool includeSubResults);
    }

    /// <summary>
    /// A finding.
    /// </summary>
    public class ValidationResult : IValidationResult
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ValidationResult(string messageId)
        {
            this.MessageId = messageId;
            this.AdditionalValues = new Dictionary<string, object>();
            this.SubResults = new ValidationResultCollection();
        }

        /// <inheritdoc />
        public string MessageId { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, object> AdditionalValues { get; private set; }

        /// <inheritdoc />
        public IValidationResultCollection SubResults { get; private set; }

        /// <inheritdoc />
        public string ValidationItemName { get; set; }

        /// <inheritdoc />
        public object ValidationItem { get; set; }

        /// <inheritdoc />
        public string ValidationItemDisplayName { get; set; }
    }

    /// <summary>
    /// A list of findings.
    /// </summary>
    public class ValidationResultCollection : Collection<IValidationResult>, IValidationResultCollection
    {
    }

    /// <summary>
    /// Creates findings and checks objects.
    /// </summary>
    [Service(typeof(IValidationManager))]
    public class ValidationManager : IValidationManager
    {
        /// <summary>The message of a finding: a value is missing ("{Name}").</summary>
        public const string ValueRequiredMessageId = "Torderel.Framework.Validation.ValueRequired";

        /// <summary>The message of a finding: a value is not of the element's type ("{Name}", "{Value}").</summary>
        public const string InvalidValueMessageId = "Torderel.Framework.Validation.InvalidValue";

        /// <summary>The message of a finding: a value is longer than the element allows ("{Name}", "{Value}", "{Length}").</summary>
        public const string ValueTooLongMessageId = "Torderel.Framework.Validation.ValueTooLong";

        /// <summary>The message of a finding: a value is none of the element's values ("{Name}", "{Value}").</summary>
        public const string ValueNotInRangeMessageId = "Torderel.Framework.Validation.ValueNotInRange";

        private readonly IDictionary<string, IValidationInformation> validationInformation;

        [ThreadStatic]
        private static List<object> checking;

        /// <summary>
        /// Initializes a new instance; the rules that loaded classes declare under their validation keys are known
        /// from the start, those of classes loaded later as they come.
        /// </summary>
        public ValidationManager()
        {
            this.validationInformation = new ValidationInformationDictionary(this);
        }

        /// <summary>Gets or sets the manager that finds the data elements of members.</summary>
        [ServiceDependency(Required = false)]
        public IDataelementManager DataelementManager { get; set; }

        /// <inheritdoc />
        public IDictionary<string, IValidationInformation> ValidationInformation
        {
            get { return this.validationInformation; }
        }

        /// <inheritdoc />
        public IValidationResultCollection CreateNewValidationResultCollection()
        {
            return new ValidationResultCollection();
        }

        /// <inheritdoc />
        public IValidationResult CreateNewValidationResult(string messageId)
        {
            return new ValidationResult(messageId);
        }

        /// <inheritdoc />
        public IValidationResultCollection Validate(object target)
        {
            return this.Validate(target, new ValidationParameters());
        }

        /// <inheritdoc />
        public IValidationResultCollection Validate(object target, ValidationParameters parameters)
        {
            return this.ValidateMembers(target, null, parameters);
        }

        /// <inheritdoc />
        public IValidationResultCollection ValidateMember(object target, string member)
        {
            return this.ValidateMember(target, member, new ValidationParameters());
        }

        /// <inheritdoc />
        public IValidationResultCollection ValidateMember(object target, string member, ValidationParameters parameters)
        {
            if (string.IsNullOrEmpty(member))
            {
                throw new ArgumentException("A member must be named.", "member");
            }

            return this.ValidateMembers(target, member, parameters);
        }

        /// <summary>
        /// Checks every member of a value by the rules under a member's validation key (instead of its own key).
        /// </summary>
        internal IValidationResultCollection ValidateByKey(object target, ValidationKeyAttribute key, ValidationParameters parameters)
        {
            return this.ValidateMembers(target, null, parameters, key);
        }

        private IValidationResultCollection ValidateMembers(object target, string member, ValidationParameters parameters)
        {
            return this.ValidateMembers(target, member, parameters, target == null ? null : TypeDescriptor.GetAttributes(target)[typeof(ValidationKeyAttribute)] as ValidationKeyAttribute);
        }

        private IValidationResultCollection ValidateMembers(object target, string member, ValidationParameters parameters, ValidationKeyAttribute key)
        {
            IValidationResultCollection results = this.CreateNewValidationResultCollection();
            checking = checking ?? new List<object>();
            if (target == null || checking.Any(o => ReferenceEquals(o, target)))
            {
                // An object that refers back to one being checked is checked once only.
                return results;
            }

            string ruleSet = parameters == null || string.IsNullOrEmpty(parameters.RuleSet) ? ValidationParameters.DefaultRuleSet : parameters.RuleSet;
            IValidationInformation information = null;
            if (key != null && !this.validationInformation.TryGetValue(key.Key, out information) && key.Required)
            {
                throw new KeyNotFoundException("No validation information under the key " + key.Key + ".");
            }

            checking.Add(target);
            try
            {
                this.ValidateProperties(target, member, ruleSet, information, results);
            }
            finally
            {
                checking.Remove(target);
            }

            return results;
        }

        private void ValidateProperties(object target, string member, string ruleSet, IValidationInformation information, IValidationResultCollection results)
        {
            var extendable = target as IExtendable;
            ICollection<IExtender> extenders = extendable == null ? null : extendable.GetActiveExtenders<IExtender>().ToList();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(target))
            {
                if (member != null && property.Name != member)
                {
                    continue;
                }

                object value = property.GetValue(target);
                IValidator validator = information == null ? null : information.CreateValidator(ruleSet, property.Name, null);
                if (validator != null)
                {
                    validator.Validate(target, value, property, results, extenders, null);
                }

                // What the member declares holds by every rule set (the declared rules of a key check it already).
                if (!(information is DeclaredValidationInformation))
                {
                    new DeclaredMemberValidator(this, property, ruleSet).Validate(target, value, property, results, extenders, null);
                }
            }
        }

        /// <summary>
        /// Checks a value against the data element that the member's <see cref="DataelementAttribute"/> assigns.
        /// </summary>
        internal void ValidateByDataelement(object target, PropertyDescriptor property, object value, IValidationResultCollection results)
        {
            IDataelement dataelement = this.DataelementManager == null ? null : this.DataelementManager.GetAssignedDataelement(target, property);
            if (dataelement == null)
            {
                return;
            }

            string text = value as string ?? Convert.ToString(value, CultureInfo.CurrentCulture);
            if (string.IsNullOrEmpty(text))
            {
                var attribute = property.Attributes[typeof(DataelementAttribute)] as DataelementAttribute;
                if (attribute == null || !attribute.ValidationNullable)
                {
                    this.AddResult(results, ValueRequiredMessageId, property, value);
                }

                return;
            }

            if (dataelement.ValueRangeElements.Count > 0)
            {
                if (!dataelement.ValueRangeElements.Any(v => Equals(v.TypedInternalValue, value) || v.InternalValue == text
                    || string.Equals(v.DisplayString, text, StringComparison.CurrentCultureIgnoreCase)))
                {
                    this.AddResult(results, ValueNotInRangeMessageId, property, value);
                }

                return;
            }

            Type type = dataelement.DotNetFrameworkType;
            object typed = value;
            if (value is string && type != typeof(string))
            {
                try
                {
                    typed = TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.CurrentCulture, text);
                }
                catch (Exception ex)
                {
                    if (ex is FormatException || ex is ArgumentException || ex.InnerException is FormatException || ex.InnerException is OverflowException)
                    {
                        this.AddResult(results, InvalidValueMessageId, property, value);
                        return;
                    }

                    throw;
                }
            }

            BusinessLength length = dataelement.BusinessLength;
            if (length != null && TooLong(typed, text, length))
            {
                IValidationResult result = this.AddResult(results, ValueTooLongMessageId, property, value);
                result.AdditionalValues["Length"] = length.ToString();
            }
        }

        private static bool TooLong(object typed, string text, BusinessLength length)
        {
            if (!(typed is decimal || typed is int || typed is long || typed is short || typed is double))
            {
                return typed is string && text.Length > length.CharactersBeforePeriod;
            }

            string digits = Math.Abs(Convert.ToDecimal(typed, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            int point = digits.IndexOf('.');
            int before = point < 0 ? digits.Length : point;
            int behind = point < 0 ? 0 : digits.Length - point - 1;
            return before > length.CharactersBeforePeriod || behind > (length.CharactersBehindPeriod ?? 0);
        }

        private IValidationResult AddResult(IValidationResultCollection results, string messageId, PropertyDescriptor property, object value)
        {
            IValidationResult result = this.CreateNewValidationResult(messageId);
            result.ValidationItemName = property.Name;
            result.ValidationItem = value;
            result.ValidationItemDisplayName = property.DisplayName;
            result.AdditionalValues["Name"] = property.DisplayName;
            result.AdditionalValues["Value"] = value;
            results.Add(result);
            return result;
        }
    }

    /// <summary>
    /// Turns findings into the messages the message manager knows by their ids.
    /// </summary>
    [Service(typeof(IValidationMessageMapper))]
    public class ValidationMessageMapper : IValidationMessageMapper
    {
        /// <summary>Gets or sets the message manager.</summary>
        [ServiceDependency]
        public IMessageManager MessageManager { get; set; }

        /// <inheritdoc />
        public IMessageCollection ConvertToMessageCollection(IValidationResultCollection results)
        {
            IMessageCollection messages = this.MessageManager.CreateMessageCollection();
            foreach (IValidationResult result in results)
            {
                if (result.SubResults.Count == 0)
                {
                    messages.Add(this.ConvertToMessageObject(result, true, false));
                }
                else
                {
                    foreach (IMessageObject message in this.ConvertToMessageCollection(result.SubResults))
                    {
                        messages.Add(message);
                    }
                }
            }

            return messages;
        }

        /// <inheritdoc />
        public IMessageObject ConvertToMessageObject(IValidationResult result, bool replaceParameters, bool includeSubResults)
        {
            IMessageObject message = this.MessageManager.GetMessageObject(result.MessageId, global::Torderel.Irw.Kernel.MessageNotFoundBehaviour.DefaultErrorMessage);
            foreach (KeyValuePair<string, object> pair in result.AdditionalValues)
            {
                message.AdditionalData[pair.Key] = pair.Value;
                if (replaceParameters && message.Text != null)
                {
                    message.Text = message.Text.Replace("{" + pair.Key + "}", System.Convert.ToString(pair.Value));
                }
            }

            if (includeSubResults)
            {
                foreach (IMessageObject inner in this.ConvertToMessageCollection(result.SubResults))
                {
                    message.Messages.Add(inner);
                }
            }

            return message;
        }
    }
}
