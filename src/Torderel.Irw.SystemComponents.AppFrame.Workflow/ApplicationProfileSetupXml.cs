/*
 * Maps the applicationProfile XML element onto an object for XmlSerializer. Each setting is a
 * string attribute, Silent is a bool attribute, and two nested arrays hold the startupWorkItem and
 * startupAction entries. XmlSerializer runs the parameterless constructor before it reads
 * attributes, so any attribute missing from the file keeps the default set there.
 */
using System;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	[XmlRoot("applicationProfile")]
	[XmlSerializerAssembly]
	[Serializable]
	public sealed class ApplicationProfileSetupXml
	{
		#region Constructors

		/// <summary>
		/// These are the values a profile gets for each attribute it leaves out. Most section and
		/// component settings fall back to the literal "Default", the shell workspace style to
		/// "Mdi", and the keys to empty strings.
		/// </summary>
		public ApplicationProfileSetupXml()
		{
			this.ProgressText = string.Empty;
			this.ProgressStyle = string.Empty;
			this.SecurityConfig = "Default";
			this.SettingsConfig = "Default";
			this.DataelementConfig = "Default";
			this.MessagesConfig = "Default";
			this.DiagnosticsConfig = "Default";
			this.HelpConfig = "Default";

			// This is kept as the string "true" rather than a bool, so the attribute accepts any
			// text and callers must interpret it themselves.
			this.CreateDesktopContext = "true";
			this.CreateDesktopContextDerivat = string.Empty;
			this.ComponentVersion = "Default";
			this.ComponentTitle = "Default";
			this.ComponentInfo = "Default";

			this.ApplicationPresentationResourceDataKey = "Torderel.Irw.Basis.AppFrame";
			this.ApplicationPresentationKey = string.Empty;
			this.ApplicationDerivatIconKey = string.Empty;
			this.ApplicationDerivateIconResourceDataKey = string.Empty;

			this.UseCaseLocks = "Default";
			this.Resources = "Default";
			this.Banner = "Default";
			this.Skinning = "Default";
			this.ShellWorkspaceStyle = "Mdi";

			this.ProfileKey = string.Empty;
			this.ComponentPlugInRef = string.Empty;

			this.Silent = false;
		}

		#endregion

		#region Attributes

		[XmlAttribute("profileKey")]
		public string ProfileKey 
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

		[XmlAttribute("shellWorkspaceStyle")]
		public string ShellWorkspaceStyle 
		{
			get;
			set;
		}

		[XmlAttribute("skinning")]
		public string Skinning 
		{
			get;
			set;
		}

		[XmlAttribute("banner")]
		public string Banner 
		{
			get;
			set;
		}

		[XmlAttribute("resources")]
		public string Resources 
		{
			get;
			set;
		}

		[XmlAttribute("useCaseLocks")]
		public string UseCaseLocks 
		{
			get;
			set;
		}

		[XmlAttribute("applicationPresentationKey")]
		public string ApplicationPresentationKey 
		{
			get;
			set;
		}

		[XmlAttribute("applicationPresentationResourceDataKey")]
		public string ApplicationPresentationResourceDataKey 
		{
			get;
			set;
		}

		[XmlAttribute("applicationDerivatIconKey")]
		public string ApplicationDerivatIconKey 
		{
			get;
			set;
		}

		/// <summary>
		/// The XML attribute name is applicationDerivatIconResourceDataKey, without the "e" that
		/// the property name has, so profile files must use that spelling.
		/// </summary>
		[XmlAttribute("applicationDerivatIconResourceDataKey")]
		public string ApplicationDerivateIconResourceDataKey 
		{
			get;
			set;
		}
        
		[XmlAttribute("componentInfo")]
		public string ComponentInfo 
		{
			get;
			set;
		}
        
		[XmlAttribute("componentTitle")]
		public string ComponentTitle 
		{
			get;
			set;
		}

		[XmlAttribute("componentVersion")]
		public string ComponentVersion 
		{
			get;
			set;
		}

		
		[XmlAttribute("createDesktopContext")]
		public string CreateDesktopContext 
		{
			get;
			set;
		}
		
		[XmlAttribute("createDesktopContextDerivat")]
		public string CreateDesktopContextDerivat 
		{
			get;
			set;
		}
		
		#endregion

		#region Childs

		/// <summary>
		/// Written as a startupWorkItemSequence wrapper with one startupWorkItem element per entry.
		/// The constructor gives no default, so the array is null until it is set or read from XML.
		/// </summary>
		[XmlArray("startupWorkItemSequence")]
		[XmlArrayItem("startupWorkItem")]
		public StartupWorkItemSetupXml[] StartupWorkItems 
		{
			get;
			set;
		}

		[XmlArray("startupActionSequence")]
		[XmlArrayItem("startupAction")]
		public StartupActionSetupXml[] StartupActions 
		{
			get;
			set;
		}
		#endregion

		#region Sections
		[XmlAttribute("helpConfig")]
		public string HelpConfig 
		{
			get;
			set;
		}

		[XmlAttribute("diagnosticsConfig")]
		public string DiagnosticsConfig 
		{
			get;
			set;
		}
 
		[XmlAttribute("messagesConfig")]
		public string MessagesConfig 
		{
			get;
			set;
		}
 
		[XmlAttribute("dataelementConfig")]
		public string DataelementConfig 
		{
			get;
			set;
		}
 
		[XmlAttribute("settingsConfig")]
		public string SettingsConfig 
		{
			get;
			set;
		}

		[XmlAttribute("securityConfig")]
		public string SecurityConfig 
		{
			get;
			set;
		}
		#endregion

		#region Properties

		[XmlAttribute("progressStyle")]
		public string ProgressStyle 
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

		/// <summary>
		/// Because it is a bool, the silent attribute must hold an XML boolean such as true, false,
		/// 1 or 0, or deserialization fails. It is false when absent.
		/// </summary>
		[XmlAttribute("silent")]
		public bool Silent 
		{
			get;
			set;
		}
		#endregion
	}
}
