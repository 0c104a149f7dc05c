namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties
{
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   Images the sources lack are not in Resources.resx, so they read as null.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Bearbeiten_Loeschen_ALLG
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Bearbeiten_Loeschen_ALLG", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Bulb
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Bulb", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ControlExplorer1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ControlExplorer1", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ControlExplorer2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ControlExplorer2", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Daten_Filter_ALLG
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Daten_Filter_ALLG", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Daten_Retourdatentraeger_Uebernehmen_KR_32x321
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Daten_Retourdatentraeger_Uebernehmen_KR_32x321", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap File_Print
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("File_Print", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Filter3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Filter3", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap HtmlBalanceBracesHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("HtmlBalanceBracesHS", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap LoadPlugIns
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("LoadPlugIns", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Magic
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Magic", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Message_Information_ALLG_32x32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Message_Information_ALLG_32x32", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Message_Information_ALLG_32x321
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Message_Information_ALLG_32x321", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Navigation_Naechster_Posten_KR_32x32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Navigation_Naechster_Posten_KR_32x32", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Navigation_Pfeil_Nach_Rechts_E74_16x16
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Navigation_Pfeil_Nach_Rechts_E74_16x16", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Navigation_Ring_Pfeil_Oben__16x16__E74
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Navigation_Ring_Pfeil_Oben__16x16__E74", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Navigation_Ring_Pfeil_Unten__16x16__E74
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Navigation_Ring_Pfeil_Unten__16x16__E74", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Notiz_Notiz_Leer_KR
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Notiz_Notiz_Leer_KR", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap RefreshDocViewHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RefreshDocViewHS", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap RepeatHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RepeatHS", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap RighsRestrictedHS
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RighsRestrictedHS", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Spezial_Akten_E74_32x32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Spezial_Akten_E74_32x32", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Spezial_Lampe_Blau_RK_32x32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Spezial_Lampe_Blau_RK_32x32", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Stacks
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Stacks", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Stackserase
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Stackserase", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Status_Auswertung_Individuelle_DAS_32x32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Status_Auswertung_Individuelle_DAS_32x32", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Suche_Suchen_KR
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Suche_Suchen_KR", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Suche_Suchen_KR_32x32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Suche_Suchen_KR_32x32", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap VSObject_Class
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("VSObject_Class", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap VSObject_Interface
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("VSObject_Interface", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap VSProject_xml
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("VSProject_xml", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ViewProperties
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ViewProperties", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0 available virtual memory blocks found.
        /// </summary>
        internal static string AvailableVirtualMemoryBlocksFound
        {
            get { return ResourceManager.GetString("AvailableVirtualMemoryBlocksFound", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Press Check VM to refresh the list of virtual memory blocks.
        /// </summary>
        internal static string CheckVMToRefresh
        {
            get { return ResourceManager.GetString("CheckVMToRefresh", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Eat memory
        /// </summary>
        internal static string EatMemory
        {
            get { return ResourceManager.GetString("EatMemory", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0 MB already eaten.
        /// </summary>
        internal static string MBAlreadyEaten
        {
            get { return ResourceManager.GetString("MBAlreadyEaten", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0 MB are available.
        /// </summary>
        internal static string MBAvailableFormat
        {
            get { return ResourceManager.GetString("MBAvailableFormat", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0 MB are not available.
        /// </summary>
        internal static string MBNotAvailableFormat
        {
            get { return ResourceManager.GetString("MBNotAvailableFormat", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Memory fail point test
        /// </summary>
        internal static string MemFailPointTest
        {
            get { return ResourceManager.GetString("MemFailPointTest", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter a valid number of megabytes.
        /// </summary>
        internal static string PleaseEnterValidNumberOfMB
        {
            get { return ResourceManager.GetString("PleaseEnterValidNumberOfMB", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start real-time trace viewer
        /// </summary>
        internal static string RealTimeTraceViewer_starten
        {
            get { return ResourceManager.GetString("RealTimeTraceViewer_starten", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The real-time trace viewer was not found. Expected: 0
        /// </summary>
        internal static string RunTraceViewerFormat
        {
            get { return ResourceManager.GetString("RunTraceViewerFormat", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Size in bytes
        /// </summary>
        internal static string SizeInBytes
        {
            get { return ResourceManager.GetString("SizeInBytes", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Size in MB
        /// </summary>
        internal static string SizeInMegaBytes
        {
            get { return ResourceManager.GetString("SizeInMegaBytes", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start address
        /// </summary>
        internal static string StartAdress
        {
            get { return ResourceManager.GetString("StartAdress", resourceCulture); }
        }
    }
}
