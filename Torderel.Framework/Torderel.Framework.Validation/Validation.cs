using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
    }

    /// <summary>
    /// A list of findings.
    /// </summary>
    public interface IValidationResultCollection : IList<IValidationResult>
    {
    }

    /// <summary>
    /// Creates findings.
    /// </summary>
    public interface IValidationManager
    {
        /// <summary>Creates an empty list of findings.</summary>
        IValidationResultCollection CreateNewValidationResultCollection();

        /// <summary>Creates a finding described by the message with the id.</summary>
        IValidationResult CreateNewValidationResult(string messageId);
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
    }

    /// <summary>
    /// A list of findings.
    /// </summary>
    public class ValidationResultCollection : Collection<IValidationResult>, IValidationResultCollection
    {
    }

    /// <summary>
    /// Creates findings.
    /// </summary>
    [Service(typeof(IValidationManager))]
    public class ValidationManager : IValidationManager
    {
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
