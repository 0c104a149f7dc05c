/*
 * XML root of the shell toolbar manager setup in its own schema namespace; manageVisibility is
 * kept as text and converted by ShellToolbarManagerSetup.
 */
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	[XmlSerializerAssemblyAttribute]
    [XmlRoot("shellToolbarManagerSetup", Namespace = "http://schemas.example/Irw/Application/ShellToolbarManager/v01")]
	[System.Serializable]
    public sealed class ShellToolbarManagerSetupXml
    {
		#region Properties (1)

		[XmlAttribute("manageVisibility")]
		public string ManageVisibility { get; set; }

		#endregion Properties
	}
}
