/*
 * Holds one startup action's settings (action key, derivate, server start info) in memory, filled
 * from a deserialized StartupActionSetupXml.
 */
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	/// <summary>
	/// Ermöglicht das Konfigurationsmodel für das Contextmanagement.
	/// </summary>
	[ConfigurationSerializable(typeof(StartupActionSetupXml))]
	public sealed class StartupActionSetup
	{
		#region Constructors

		/// <summary>
		/// Starts with empty strings, matching the defaults of the XML type.
		/// </summary>
		public StartupActionSetup()
		{
			this.ActionKey = string.Empty;
			this.Derivate = string.Empty;
			this.ServerStartInfo = string.Empty;
		}

		/// <summary>
		/// Copies the three values from a StartupActionSetupXml. For any other object type, every
		/// property keeps the empty string set just before.
		/// </summary>
		public StartupActionSetup(object data)
		{
			Guard.ArgumentNotNull(data, "data");
			this.ActionKey = string.Empty;
			this.Derivate = string.Empty;
			this.ServerStartInfo = string.Empty;
			if (data != null)
			{
				StartupActionSetupXml config = data as StartupActionSetupXml;
				if (config != null)
				{
					this.ActionKey = config.ActionKey;
					this.Derivate = config.Derivate;
					this.ServerStartInfo = config.ServerStartInfo;
				}
			}
		}

		#endregion
		
		#region Properties

		public string ActionKey 
		{ 
			get; 
			set; 
		} // end ActionKey

		public string Derivate 
		{ 
			get; 
			set; 
		} // end Derivate

		public string ServerStartInfo 
		{ 
			get; 
			set; 
		} 

		#endregion
	}
}
