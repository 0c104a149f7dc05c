/*
 * Maps one startupWorkItem element, as found inside the startupWorkItemSequence of
 * ApplicationProfileSetupXml, onto four string attributes. WorkItemKey is written under the XML
 * name key.
 */
using System;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	/// <summary>
	/// Beschreibt die Anwendungsprofil-Konfigurationsdatei für die Nutzung von WorkItems innerhalb von Anwendungen des IRW.
	/// </summary>
	[XmlRoot("startupWorkItem")]
	[XmlSerializerAssembly]
	[Serializable]
	public sealed class StartupWorkItemSetupXml
	{
		#region Constructors

		/// <summary>
		/// Sets all four values to empty strings, so omitted attributes read back as empty rather
		/// than null.
		/// </summary>
		public StartupWorkItemSetupXml()
		{
			this.ProgressText = string.Empty;
			this.WorkItemKey = string.Empty;
			this.Derivate = string.Empty;
			this.ComponentPlugInRef = string.Empty;
		}
		#endregion

		#region properties
        
		[XmlAttribute("key")]
		public string WorkItemKey 
		{
			get;
			set;
		}
        
		[XmlAttribute("progressText")]
		public string ProgressText 
		{
			get;
			set;
		}

		[XmlAttribute("derivate")]
		public string Derivate 
		{
			get;
			set;
		}

		[XmlAttribute("componentPlugInRef")]
		public string ComponentPlugInRef 
		{
			get;
			set;
		}
		#endregion
	}
}
