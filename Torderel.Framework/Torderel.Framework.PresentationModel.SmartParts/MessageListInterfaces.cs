using System;
using System.ComponentModel;
using Torderel.Framework.Messages;

namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// A message listener that collects the messages in a list instead of showing them.
    /// </summary>
    public interface IListMessageListener : IMessageListener
    {
        /// <summary>Raised when messages were added.</summary>
        event EventHandler MessagesAdded;

        /// <summary>Gets the collected messages.</summary>
        BindingList<IMessageObject> Messages { get; }

        /// <summary>Gets the number of collected errors.</summary>
        int Errors { get; }

        /// <summary>Gets a summary such as "(2 Fehler, 1 Warnung)", or null when the list is empty.</summary>
        string SummaryErrorWarningInfo { get; }
    }

    /// <summary>
    /// A view that shows the messages of a list listener.
    /// </summary>
    public interface IMessageListView
    {
        /// <summary>Raised when the user followed a link of a message.</summary>
        event EventHandler<Events.Messages.MessageEventArgs<object>> MessageEvent;

        /// <summary>Gets the listener whose messages are shown.</summary>
        IListMessageListener MessageListener { get; }
    }
}
