namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// The message the list browser shows for a reason (for example before deleting): the key of
    /// the message and whether it is only shown or first handed to a callback with its object.
    /// </summary>
    public class MessageDefinition
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public MessageDefinition(string messageKey, MessageKind messageKind)
        {
            this.MessageKey = messageKey;
            this.MessageKind = messageKind;
        }

        /// <summary>
        /// Gets the key of the message.
        /// </summary>
        public string MessageKey { get; private set; }

        /// <summary>
        /// Gets how the message is shown.
        /// </summary>
        public MessageKind MessageKind { get; private set; }
    }
}
