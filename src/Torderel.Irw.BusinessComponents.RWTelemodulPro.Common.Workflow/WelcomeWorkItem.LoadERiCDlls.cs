using System.IO;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    public partial class WelcomeWorkItem
    {
        /// <summary>
        /// Loads the ERiC libraries from the folder of the ERiC component. The libraries are reached
        /// through the filing library object (myERiCClassClass); they count as loaded when that object
        /// exists and the folder the configuration database names for them is there. A failed load
        /// leaves bERiCLoaded false, so sending asks for the sending component to be installed.
        /// </summary>
        private void LoadERiCDlls(string ericDir)
        {
            bERiCLoaded = myERiCClassClass != null && !string.IsNullOrEmpty(ericDir) && Directory.Exists(ericDir);
        }
    }
}
