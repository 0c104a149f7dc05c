/*
 * Presents each message in a modal WinForms message box, one after another, and collects one
 * answer per message in the same order. ButtonsOf picks the button set from the answers the
 * message allows and IconOf picks the icon from its severity. AnswerOf then maps the pressed
 * button back to one of the allowed MessageResult values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.Messages
{
    /// <summary>
    /// Shows each message in a WinForms message box with the buttons its answers ask for and returns the
    /// answers the user gave.
    /// </summary>
    public class MessageBoxMessageListener : IMessageListener
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public MessageBoxMessageListener(string key)
        {
            this.Key = key;
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public ReadOnlyCollection<object> Show(WorkItem workItem, IMessageCollection messages)
        {
            var answers = new List<object>();
            foreach (IMessageObject message in messages)
            {
                // The text with its parameters replaced is preferred, and the message id is the
                // fallback. An identification is appended after a blank line.
                string text = message.TextWithReplacedParameters ?? message.MessageId;
                if (!string.IsNullOrEmpty(message.Identification))
                {
                    text += System.Environment.NewLine + System.Environment.NewLine + message.Identification;
                }

                // Each box blocks until the user answers, so the next message appears only after
                // the previous one is closed. When no form is active the owner is null.
                DialogResult result = MessageBox.Show(Form.ActiveForm, text, message.Title ?? string.Empty, ButtonsOf(message), IconOf(message.Severity));
                answers.Add(AnswerOf(result, message));
            }

            return answers.AsReadOnly();
        }

        private static MessageBoxButtons ButtonsOf(IMessageObject message)
        {
            // Answers are matched against MessageResult names ignoring case. Abort together with
            // Retry takes precedence over everything else. Any yes-type answer gives Yes/No, plus
            // Cancel when Cancel is allowed, so answers Yes and Cancel show YesNoCancel. Retry
            // alone gives Retry/Cancel, and otherwise OK is shown with an optional Cancel.
            var answers = new HashSet<string>(message.Answers, StringComparer.OrdinalIgnoreCase);
            Func<MessageResult, bool> asks = r => answers.Contains(r.ToString());
            if (asks(MessageResult.Abort) && asks(MessageResult.Retry))
            {
                return MessageBoxButtons.AbortRetryIgnore;
            }

            if (asks(MessageResult.Yes) || asks(MessageResult.YesToAll) || asks(MessageResult.XYES))
            {
                return asks(MessageResult.Cancel) ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
            }

            if (asks(MessageResult.Retry))
            {
                return MessageBoxButtons.RetryCancel;
            }

            return asks(MessageResult.Cancel) ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
        }

        private static MessageBoxIcon IconOf(string severity)
        {
            // An unknown or null severity gets the information icon.
            switch ((severity ?? string.Empty).ToLowerInvariant())
            {
                case "error":
                    return MessageBoxIcon.Error;
                case "warning":
                    return MessageBoxIcon.Warning;
                case "question":
                    return MessageBoxIcon.Question;
                default:
                    return MessageBoxIcon.Information;
            }
        }

        private static MessageResult AnswerOf(DialogResult result, IMessageObject message)
        {
            // Maps the pressed button back to an allowed answer: OK becomes XOK when XOK is
            // allowed and Ok otherwise. Yes prefers Yes, then YesToAll, then XYES.
            switch (result)
            {
                case DialogResult.OK:
                    return message.Answers.Contains(MessageResult.XOK.ToString()) ? MessageResult.XOK : MessageResult.Ok;
                case DialogResult.Cancel:
                    return MessageResult.Cancel;
                case DialogResult.Abort:
                    return MessageResult.Abort;
                case DialogResult.Retry:
                    return MessageResult.Retry;
                case DialogResult.Ignore:
                    return MessageResult.Ignore;
                case DialogResult.Yes:
                    return message.Answers.Contains(MessageResult.Yes.ToString()) ? MessageResult.Yes
                        : message.Answers.Contains(MessageResult.YesToAll.ToString()) ? MessageResult.YesToAll : MessageResult.XYES;
                case DialogResult.No:
                    // No becomes NoToAll only when NoToAll is allowed and No is not. For answers
                    // YesToAll and NoToAll, a click on No gives NoToAll.
                    return message.Answers.Contains(MessageResult.No.ToString()) || !message.Answers.Contains(MessageResult.NoToAll.ToString())
                        ? MessageResult.No : MessageResult.NoToAll;
                default:
                    // Any other dialog result gives None.
                    return MessageResult.None;
            }
        }
    }
}
