/*
 * Maps one startupAction element onto three string attributes. ActionKey is written under the XML
 * name key.
 */
using System;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	/// <summary>
	/// Beschreibt die Anwendungsprofil-Konfigurationsdatei für die Nutzung von StartActions innerhalb von Anwendungen des IRW.
	/// </summary>
	[XmlRoot("startupAction")]
	[XmlSerializerAssembly]
	[Serializable]
	public sealed class StartupActionSetupXml
	{
		#region Constructors

		/// <summary>
		/// Empty strings become the values of any attribute the element omits, since XmlSerializer
		/// calls this constructor before it reads attributes.
		/// </summary>
		public StartupActionSetupXml()
		{
			this.ActionKey = string.Empty;
			this.Derivate = string.Empty;
			this.ServerStartInfo = string.Empty;
		} 
		#endregion

		#region properties
        
		[XmlAttribute("key")]
		public string ActionKey 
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

		[XmlAttribute("serverStartInfo")]
		public string ServerStartInfo 
		{
			get;
			set;
		}
		#endregion
	}
}
