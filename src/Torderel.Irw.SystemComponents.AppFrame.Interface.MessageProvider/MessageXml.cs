namespace Torderel.Irw.SystemComponents.AppFrame.Interface.MessageProvider
{
    using System;
    using System.Xml.Serialization;
    using Torderel.Framework.Messages;

    /// <summary>
    /// A message as the database keeps it, in the form the XML file provider reads:
    /// <c>&lt;message id="..." title="..." severity="Error" category="..." helpKey="..." answers="YesNo"&gt;text&lt;/message&gt;</c>;
    /// "answers" names a <see cref="MessageAnswerSet"/>.
    /// </summary>
    [XmlRoot("message")]
    public class MessageXml
    {
        /// <summary>Gets or sets the message id.</summary>
        [XmlAttribute("id")]
        public string Id { get; set; }

        /// <summary>Gets or sets the title.</summary>
        [XmlAttribute("title")]
        public string Title { get; set; }

        /// <summary>Gets or sets the severity; none means "Information".</summary>
        [XmlAttribute("severity")]
        public string Severity { get; set; }

        /// <summary>Gets or sets the category.</summary>
        [XmlAttribute("category")]
        public string Category { get; set; }

        /// <summary>Gets or sets the help key.</summary>
        [XmlAttribute("helpKey")]
        public string HelpKey { get; set; }

        /// <summary>Gets or sets the name of the answer set; none means OK.</summary>
        [XmlAttribute("answers")]
        public string Answers { get; set; }

        /// <summary>Gets or sets the text.</summary>
        [XmlText]
        public string Text { get; set; }

        /// <summary>
        /// Creates the message object through the message manager.
        /// </summary>
        /// <param name="messageManager">The message manager that creates the object.</param>
        /// <returns>The message.</returns>
        public IMessageObject ToMessageObject(IMessageManager messageManager)
        {
            if (messageManager == null)
            {
                throw new ArgumentNullException("messageManager");
            }

            IMessageObject message = messageManager.CreateMessageObject(this.Id);
            message.Text = this.Text == null ? null : this.Text.Trim();
            message.Title = this.Title;
            message.Severity = this.Severity ?? "Information";
            message.Category = this.Category;
            message.HelpKey = this.HelpKey;
            if (!string.IsNullOrEmpty(this.Answers))
            {
                message.SetAnswers((MessageAnswerSet)Enum.Parse(typeof(MessageAnswerSet), this.Answers, true));
            }

            return message;
        }
    }
}
