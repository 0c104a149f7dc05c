/*
 * Holds the flag that decides whether new presentations are published when added. Without data, or
 * with an object that is not the XML type, the flag keeps its default of true.
 */
using Torderel.Framework.ConfigurationModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{    
	[ConfigurationSerializable(typeof(ExtendedPresentationManagerSetupXml))]
	public sealed class ExtendedPresentationManagerSetup
	{
		private readonly bool publishPresentationAdded = true;  

		public ExtendedPresentationManagerSetup()
		{
		}

		public ExtendedPresentationManagerSetup(object data)
		{
			if (data != null)
			{
				ExtendedPresentationManagerSetupXml xml = data as ExtendedPresentationManagerSetupXml;
				if (xml != null)
				{
					// bool.Parse accepts only "true" or "false", in any letter case, and throws on
					// any other text.
					this.publishPresentationAdded = bool.Parse(xml.PublishPresentationAdded);
				}
			}
		}

		public bool PublishPresentationAdded
		{
			get
			{
				return publishPresentationAdded;
			}
		}
	}
}
