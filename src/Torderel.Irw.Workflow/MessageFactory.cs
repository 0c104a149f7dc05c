/*
 * Builds string topic messages that announce storyboard state changes: the workflow token, plus
 * the activity token for activity updates, forms the topic path, and the content is the XML form
 * of a StoryboardChangedMessage written by one shared serializer.
 */
namespace Torderel.Irw.Workflow
{
	using System.Globalization;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Xml;
	using Torderel.Framework.RemoteServices.Messaging;

	internal static class MessageFactory
	{
		/// <summary>
		/// Built once for StoryboardChangedMessage and reused by both content overloads.
		/// </summary>
		private static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(StoryboardChangedMessage));

		/// <summary>
		/// With workflow token wf1 and activity token a2 the topic is
		/// WST:/Torderel/Irw/Workflow/wf1/a2, one level below the topic of the workflow-created
		/// message.
		/// </summary>
		public static ITopicMessage BuildStateUpdatedMessage(string workflowToken, string activityToken, StoryboardState oldState, StoryboardState newState)
		{
			return MessagingServiceFactory.CreateStringTopicMessage(
				MessageType.TopicMessage,
				string.Format(CultureInfo.InvariantCulture, "WST:/Torderel/Irw/Workflow/{0}/{1}", workflowToken, activityToken),
				GetMessageContent(oldState, newState));
		}

		public static ITopicMessage BuildWorkflowCreatedMessage(string workflowToken)
		{
			// A new workflow always reports Created as its first state.
			return MessagingServiceFactory.CreateStringTopicMessage(
				MessageType.TopicMessage,
				string.Format(CultureInfo.InvariantCulture, "WST:/Torderel/Irw/Workflow/{0}", workflowToken),
				GetMessageContent(StoryboardState.Created));
		}

		private static string GetMessageContent(StoryboardState newState)
		{
			using (var sw = new StringWriter(CultureInfo.InvariantCulture))
			using (var writer = new XmlTextWriter(sw))
			{
				serializer.WriteObject(writer, new StoryboardChangedMessage(newState));
				return sw.ToString();
			}
		}

		private static string GetMessageContent(StoryboardState oldState, StoryboardState newState)
		{
			using (var sw = new StringWriter(CultureInfo.InvariantCulture))
			using (var writer = new XmlTextWriter(sw))
			{
				serializer.WriteObject(writer, new StoryboardChangedMessage(oldState, newState));
				return sw.ToString();
			}
		}
	}
}
