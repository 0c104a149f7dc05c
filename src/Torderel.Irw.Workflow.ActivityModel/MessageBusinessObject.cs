/*
 * Adds a message id and a help key to ActivityMessage and converts it to and from the framework's
 * IMessageObject. Incoming objects keep their id and help key, their text with parameters already
 * substituted, and a Status mapped from their severity string. Outgoing objects are created by the
 * message manager from the stored id and then given a severity, the text and the help key. The two
 * mappings are not inverse for every status.
 */
using System.Runtime.Serialization;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Messages;
using Torderel.Framework.ServiceBus;

namespace Torderel.Irw.Workflow.ActivityModel
{
    using JetBrains.Annotations;

    [DataContract]
  public class MessageBusinessObject : ActivityMessage
  {
    public MessageBusinessObject(Status state, string message) : this(state, message, null)
    {
      
    }

    public MessageBusinessObject(Status state, string message, string helpKey)
      : this(null, state, message, helpKey)
    {
    }

    public MessageBusinessObject(string messageId, Status state, string message, string helpKey)
      : base(state, message)
    {
      // A null id falls back to this fixed default, so MessageId is never null.
      this.MessageId = messageId ?? "REW00000";
      this.HelpKey = helpKey;
    }

    [DataMember]
    public string HelpKey { get; private set; }

    [DataMember]
    public string MessageId { get; private set; }

    [CanBeNull]
    public static MessageBusinessObject FromMessageObject(IMessageObject messageObject)
    {
      Guard.ArgumentNotNull(messageObject, "messageObject");

      return new MessageBusinessObject(messageObject.MessageId, GetMessageType(messageObject), messageObject.TextWithReplacedParameters, messageObject.HelpKey);
    }

    [CanBeNull]
    public static IMessageObject ToMessageObject(IMessageManager messageManager, MessageBusinessObject message)
    {
      Guard.ArgumentNotNull(messageManager, "messageManager");
      Guard.ArgumentNotNull(message, "message");

      var result = messageManager.CreateMessageObject(message.MessageId);
      result.Severity = GetSeverity(message.Status);
      result.Text = message.Description;
      result.HelpKey = message.HelpKey;

      return result;
    }

    private static Status GetMessageType(IMessageObject messageObject)
    {
      // The match is exact and case-sensitive; any other severity string becomes Status.Unknown.
      switch (messageObject.Severity)
      {
        case "Error":
          return Status.Error;
        case "Warning":
          return Status.Warning;
        case "Information":
          return Status.Information;
        case "Question":
          return Status.Question;
        default:
          return Status.Unknown;
      }
    }

    private static string GetSeverity(Status status)
    {
      // Fail folds into Error, and every status not listed here, Information and Unknown among
      // them, becomes Information; so Fail comes back as Error after a round trip, and Unknown
      // comes back as Information.
      switch (status)
      {
        case Status.Error:
        case Status.Fail:
          return "Error";
        case Status.Question:
          return "Question";
        case Status.Warning:
          return "Warning";
        default:
          return "Information";
      }
    }
  }
}
