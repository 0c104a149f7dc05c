using System;
using Torderel.Framework.EventModel;

namespace Torderel.Framework.Messages
{
    /// <summary>
    /// The data of a request to follow the link of a message in a message list: the link and the message.
    /// </summary>
    public class LinkExecuteRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="linkId">The id of the link.</param>
        /// <param name="messageObject">The message the link belongs to.</param>
        public LinkExecuteRequestEventArgs(object linkId, IMessageObject messageObject)
        {
            this.LinkId = linkId;
            this.MessageObject = messageObject;
        }

        /// <summary>Gets the id of the link.</summary>
        public object LinkId { get; private set; }

        /// <summary>Gets the message the link belongs to.</summary>
        public IMessageObject MessageObject { get; private set; }
    }

    /// <summary>
    /// Subscribes the method to the link execute requests of the message lists
    /// (topic <c>topic://Messages/LinkExecuteRequest</c>), delivered on the publisher's thread.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class OnLinkExecuteRequestAttribute : EventSubscriptionAttribute
    {
        /// <summary>The topic of the link execute requests.</summary>
        public const string TopicName = "topic://Messages/LinkExecuteRequest";

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public OnLinkExecuteRequestAttribute()
            : base(TopicName, ThreadOption.Publisher)
        {
        }
    }

    /// <summary>
    /// A list message listener whose list can be printed, with extra items for the header of the print.
    /// </summary>
    public interface IListMessageListenerPrint : Torderel.Framework.PresentationModel.SmartParts.IListMessageListener
    {
        /// <summary>Gets the extra items of the printed list's header by key.</summary>
        System.Collections.Generic.IDictionary<string, string> AdditionalPrintItems { get; }
    }
}
