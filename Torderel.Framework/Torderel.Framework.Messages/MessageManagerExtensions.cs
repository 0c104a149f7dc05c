using System.Diagnostics.CodeAnalysis;

namespace Torderel.Framework.Messages
{
    /// <summary>
    /// Showing a message by id with the parameters of its text.
    /// </summary>
    public static class MessageManagerExtensions
    {
        /// <summary>
        /// Shows the message with the id, its text parameters ("{0}"...) set to <paramref name="textParams"/>, and
        /// returns the first answer as <typeparamref name="T"/>. A message no provider knows is shown as
        /// <see cref="IMessageManager.Show{T}(string)"/> shows it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static T Show<T>(this IMessageManager messageManager, string messageId, params object[] textParams)
        {
            IMessageObject message = messageManager.GetMessageObject(messageId);
            if (message == null)
            {
                return messageManager.Show<T>(messageId);
            }

            message.SetTextParams(textParams);
            return messageManager.Show<T>(message);
        }
    }
}
