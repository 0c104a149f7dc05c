/*
 * XML form of that setup, read from the root element's publishPresentationAdded attribute. The
 * value stays text here and is parsed by the setup class. It defaults to "true".
 */
using System;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{    
	[Serializable]
	[XmlRoot("extendedPresentationManagerSetup", Namespace = "http://xml.vendor.example/Irw/Application/ExtendedPresentationManager/v01")]
	[XmlSerializerAssembly]
	public sealed class ExtendedPresentationManagerSetupXml
	{
		private string publishPresentationAdded = "true";

		[XmlAttribute("publishPresentationAdded")]
		public string PublishPresentationAdded
		{
			get
			{
				return publishPresentationAdded;
			}
			set
			{
				publishPresentationAdded = value;
			}
		}
	}
}
