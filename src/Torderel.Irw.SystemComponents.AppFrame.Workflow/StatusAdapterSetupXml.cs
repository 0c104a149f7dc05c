/*
 * XML-serializable settings that switch delayed status updating on or off and set a counter,
 * separately for command bars and trees.
 */
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	[XmlSerializerAssemblyAttribute]
	[XmlRoot("statusAdapterSetup")]
	[System.Serializable]
    public sealed class StatusAdapterSetupXml
    {
		#region Properties (5)

		[XmlAttribute("updateCommandBarDelayedEnabled")]
		public bool UpdateCommandBarDelayedEnabled { get; set; }

        [XmlAttribute("updateCommandDelayedBarCounter")]
		public int UpdateCommandDelayedBarCounter { get; set; }

        [XmlAttribute("updateTreeDelayedEnabled")]
		public bool UpdateTreeDelayedEnabled { get; set; }

		[XmlAttribute("updateTreeDelayedCounter")]
		public int UpdateTreeDelayedCounter { get; set; }

		#endregion Properties 


		#region Constructors (1) 

		public StatusAdapterSetupXml()
        {
            // XmlSerializer calls this constructor first, so missing attributes keep these
            // defaults: both delays enabled, with counter 1.
            UpdateCommandBarDelayedEnabled = true;
            UpdateCommandDelayedBarCounter = 1;
            UpdateTreeDelayedEnabled = true;
            UpdateTreeDelayedCounter = 1;
        }

		#endregion Constructors 
	}
}
