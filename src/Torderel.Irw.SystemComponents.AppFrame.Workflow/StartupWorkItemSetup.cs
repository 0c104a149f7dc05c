using System;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	/// <summary>
	/// Ermöglicht das Konfigurationsmodel für das Contextmanagement.
	/// </summary>
	[ConfigurationSerializable(typeof(StartupWorkItemSetupXml))]
	public sealed class StartupWorkItemSetup
	{
		#region Constructors
		
		/// <summary>
		/// Derivate is not set here, so it stays null with this constructor, unlike the data
		/// constructor, which sets it to empty.
		/// </summary>
		public StartupWorkItemSetup()
		{
			this.ProgressText = string.Empty;
			this.WorkItemKey = string.Empty;
			this.ComponentPlugInRef = string.Empty;
		}

		/// <summary>
		/// Copies the four values from a StartupWorkItemSetupXml; any other object type leaves them
		/// as empty strings.
		/// </summary>
		public StartupWorkItemSetup(object data)
		{
			Guard.ArgumentNotNull(data, "data");
			this.ProgressText = string.Empty;
			this.WorkItemKey = string.Empty;
			this.Derivate = string.Empty;
			this.ComponentPlugInRef = string.Empty;

			if (data != null)
			{
				StartupWorkItemSetupXml config = data as StartupWorkItemSetupXml;
				if (config != null)
				{
					// Values are taken as they are, so an XML attribute set to null or empty
					// carries through unchanged.
					this.WorkItemKey = config.WorkItemKey;
					this.ProgressText = config.ProgressText;
					this.Derivate = config.Derivate;
					this.ComponentPlugInRef = config.ComponentPlugInRef;
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Suchname eines Arbeitselementes, welches beim Starten einer Anwendung instanziiert werden soll.
		/// </summary>
		public string WorkItemKey 
		{ 
			get; 
			set; 
		} // end WorkItemKey

		/// <summary>
		/// String, der während der Initialisierungsphase der Anwendung in der Shell und im SplashScreen angezeigt wird.
		/// </summary>
		public string ProgressText 
		{ 
			get; 
			set; 
		} // end ProgressText

		/// <summary>
		/// Derivat
		/// </summary>
		public string Derivate 
		{ 
			get; 
			set; 
		} // end Derivate

		public string ComponentPlugInRef 
		{ 
			get; 
			set; 
		} 
		#endregion
	}
}
