/*
 * Holds one message's texts, severity, answer names and nested messages, and fills the
 * placeholders in its text and title only when they are read. Title and Text are stored raw.
 * SetTextParams and SetTitleParams store arguments that Format applies on every read of Title and
 * TextWithReplacedParameters, so ReplaceTokens, which works on the raw strings, may run before or
 * after the arguments are set. MessageCollection adds a severity search that can reach into nested
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace Torderel.Framework.Messages
{
    /// <summary>
    /// A message.
    /// </summary>
    public class MessageObject : IMessageObject
    {
        /// <summary>
        /// These start empty rather than null, so Format can read Length without a check.
        /// </summary>
        private object[] textParams = new object[0];
        private object[] titleParams = new object[0];
        private string title;

        /// <summary>
        /// Initializes a new instance with the id; it asks for OK.
        /// </summary>
        public MessageObject(string messageId)
        {
            this.MessageId = messageId;
            this.Severity = "Information";
            // A new message offers only Ok, stored as the enum name.
            this.Answers = new List<string> { MessageResult.Ok.ToString() };
            this.AdditionalData = new Dictionary<string, object>();
            this.Messages = new MessageCollection();
        }

        /// <inheritdoc />
        public string MessageId { get; private set; }

        /// <inheritdoc />
        public string Identification { get; set; }

        /// <inheritdoc />
        public string Title
        {
            // The getter formats on every read while the setter stores the raw pattern, so once
            // title params are set the title read back differs from the one assigned.
            get { return Format(this.title, this.titleParams); }
            set { this.title = value; }
        }

        /// <inheritdoc />
        public string Text { get; set; }

        /// <inheritdoc />
        public string TextWithReplacedParameters
        {
            // Text stays raw and this property formats it. For example, Text "File {0} not found"
            // after SetTextParams("a.txt") reads as "File a.txt not found".
            get { return Format(this.Text, this.textParams); }
        }

        /// <inheritdoc />
        public string Severity { get; set; }

        /// <inheritdoc />
        public string Category { get; set; }

        /// <inheritdoc />
        public string HelpKey { get; set; }

        /// <inheritdoc />
        public bool HideDuplicates { get; set; }

        /// <inheritdoc />
        public bool IsTurnedOff { get; set; }

        /// <inheritdoc />
        public IList<string> Answers { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, object> AdditionalData { get; private set; }

        /// <inheritdoc />
        public IMessageCollection Messages { get; private set; }

        /// <inheritdoc />
        public void SetTextParams(params object[] parameters)
        {
            // A call with a single null argument passes a null array. It becomes an empty one,
            // which turns formatting off.
            this.textParams = parameters ?? new object[0];
        }

        /// <inheritdoc />
        public void SetTitleParams(params object[] parameters)
        {
            this.titleParams = parameters ?? new object[0];
        }

        /// <inheritdoc />
        public void SetAnswers(MessageAnswerSet answerSet)
        {
            // Answers are replaced, not appended: the old ones are cleared, then the set's results
            // are stored by enum name. YesNo, for example, gives "Yes" and "No".
            this.Answers.Clear();
            foreach (MessageResult answer in AnswersOf(answerSet))
            {
                this.Answers.Add(answer.ToString());
            }
        }

        /// <inheritdoc />
        public void ReplaceTokens(Utility.ITokenReplacer tokenReplacer, object context)
        {
            if (tokenReplacer != null)
            {
                // Tokens are replaced in the raw title field, not in the formatted Title, so the
                // argument placeholders survive. Without a replacer nothing changes.
                this.title = tokenReplacer.ReplaceTokens(this.title, context);
                this.Text = tokenReplacer.ReplaceTokens(this.Text, context);
            }
        }

        /// <summary>
        /// Gets the answers of a set.
        /// </summary>
        public static ReadOnlyCollection<MessageResult> AnswersOf(MessageAnswerSet answerSet)
        {
            switch (answerSet)
            {
                case MessageAnswerSet.OkCancel:
                    return Array.AsReadOnly(new[] { MessageResult.Ok, MessageResult.Cancel });
                case MessageAnswerSet.YesNo:
                    return Array.AsReadOnly(new[] { MessageResult.Yes, MessageResult.No });
                case MessageAnswerSet.YesNoCancel:
                    return Array.AsReadOnly(new[] { MessageResult.Yes, MessageResult.No, MessageResult.Cancel });
                case MessageAnswerSet.RetryCancel:
                    return Array.AsReadOnly(new[] { MessageResult.Retry, MessageResult.Cancel });
                case MessageAnswerSet.AbortRetryIgnore:
                    return Array.AsReadOnly(new[] { MessageResult.Abort, MessageResult.Retry, MessageResult.Ignore });
                case MessageAnswerSet.Abort:
                    return Array.AsReadOnly(new[] { MessageResult.Abort });
                case MessageAnswerSet.XOK:
                    return Array.AsReadOnly(new[] { MessageResult.XOK });
                // The default arm covers Ok and any other value, offering Ok alone.
                default:
                    return Array.AsReadOnly(new[] { MessageResult.Ok });
            }
        }

        private static string Format(string text, object[] parameters)
        {
            // Without arguments the text comes back unchanged, so literal braces in texts that
            // take no arguments never reach string.Format.
            if (text == null || parameters.Length == 0)
            {
                return text;
            }

            try
            {
                return string.Format(CultureInfo.CurrentCulture, text, parameters);
            }
            catch (FormatException)
            {
                return text;
            }
        }
    }

    /// <summary>
    /// A list of messages.
    /// </summary>
    public class MessageCollection : Collection<IMessageObject>, IMessageCollection
    {
        /// <inheritdoc />
        public bool ContainsSeverity(string severity, bool deep)
        {
            // Severity matching ignores case, so "error" finds "Error". With deep set, the search
            // recurses into each message's nested Messages at every depth and skips null lists.
            return this.Any(m => string.Equals(m.Severity, severity, StringComparison.OrdinalIgnoreCase)
                || (deep && m.Messages != null && m.Messages.ContainsSeverity(severity, true)));
        }
    }
}
