using System;
using System.Linq;
using System.Xml.Linq;

namespace Torderel.Framework.Messages
{
    /// <summary>
    /// Finds messages in an XML file of the form
    /// <c>&lt;messages&gt;&lt;message id="..." title="..." severity="Error" category="..." answers="YesNo"&gt;text&lt;/message&gt;&lt;/messages&gt;</c>;
    /// "answers" names a <see cref="MessageAnswerSet"/>.
    /// </summary>
    public sealed class XmlFileMessageProvider : IMessageProvider
    {
        private readonly XDocument document;

        /// <summary>
        /// Initializes a new instance and reads the file.
        /// </summary>
        public XmlFileMessageProvider(string key, string fileName)
        {
            this.Key = key;
            this.document = XDocument.Load(fileName);
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public IMessageObject GetMessageObject(string messageId)
        {
            XElement element = this.document.Root.Elements("message").FirstOrDefault(e => (string)e.Attribute("id") == messageId);
            if (element == null)
            {
                return null;
            }

            var message = new MessageObject(messageId)
            {
                Text = element.Value.Trim(),
                Title = (string)element.Attribute("title"),
                Severity = (string)element.Attribute("severity") ?? "Information",
                Category = (string)element.Attribute("category"),
                HelpKey = (string)element.Attribute("helpKey"),
            };
            string answers = (string)element.Attribute("answers");
            if (!string.IsNullOrEmpty(answers))
            {
                message.SetAnswers((MessageAnswerSet)Enum.Parse(typeof(MessageAnswerSet), answers, true));
            }

            return message;
        }

        /// <summary>Nothing to release: the file was read at construction.</summary>
        public void Dispose()
        {
        }
    }
}
