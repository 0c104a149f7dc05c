/*
 * Configuration object that reads the manageVisibility flag from a ShellToolbarManagerSetupXml; it
 * stays false when data has another type.
 */
using System;
using System.Globalization;

using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	[ConfigurationSerializable(typeof(ShellToolbarManagerSetupXml))]
	public sealed class ShellToolbarManagerSetup
	{
		#region Properties (1)

		public bool ManageVisibility { get; private set; }

		#endregion Properties 


		#region Constructors (2)
        public ShellToolbarManagerSetup()
        {
            ManageVisibility = false;
        }

		public ShellToolbarManagerSetup(object data)
		{
			ManageVisibility = false;

			Guard.ArgumentNotNull(data, "data");

			if(data != null)
			{
				var shellToolbarManagerSetupXml = data as ShellToolbarManagerSetupXml;
				if(shellToolbarManagerSetupXml != null)
				{
					// Convert.ToBoolean accepts "True" or "false" in any case and returns false
					// for null; any other text, such as "1", throws FormatException.
					ManageVisibility = Convert.ToBoolean(shellToolbarManagerSetupXml.ManageVisibility, CultureInfo.InvariantCulture);
				}				
			}
		}

		#endregion Constructors 
	}
}
