using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using System;
using System.Diagnostics;
using System.Text;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// Dieser Service enthält die Logik des ProgAufrufLexinformService.
    /// </summary>
    [Service(typeof(IProgAufrufLexinformService), AddOnDemand = true)]
    public class ProgAufrufLexinformService : ServiceBase, IProgAufrufLexinformService
    {
        private string applicationName;

        /// <summary> Bereichsname der ausführenden Applikation </summary>
        public string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ProgAufrufLexinformService() : base()
        {
            // default-Wert setzen, kann vom Aufrufer mit der set-Eigenschaft überschrieben werden
            ApplicationName = "LEXinform";
        }

        /// <summary>
        /// Ruft das Anwendungsprogramm "LEXinform" auf.
        /// 1. Lesen der Registry-Einträge, Der für LEXinform einzutragende Wert von "Lexcon.exe" ist wiederum abhängig vom aufzurufenden Anwendungsselement:
        /// HKEY_LOCAL_MACHINE
        ///   SOFTWARE
        ///     Microsoft
        ///         Windows
        ///             CurrentVersion
        ///                 App Paths
        ///                     Lexcon.exe
        /// </summary>
        /// <returns> true -> OK, false -> error</returns>
        /// <param name="lexinformParam">enum-Klasse: "Steuern-Recht RZ", "El. Wissen Rechnungswesen", "El. Wissen Buchungs-ABC compact", "El. Wissen Buchungs-ABC"</param>
        /// <param name="strSchlagwort">"Schlagwort" -> Einstieg im Modul El. Wissen Rechnungswesen im Vollextsuchmodus mit dem übergebenen "Schlagwort"</param>
        public bool CallLexinformWithParam(LexinformConstants.LexinformParam lexinformParam, string strSchlagwort)
        {
            Tracer.Information(TraceCategories.Default, "ProgAufrufLexinformService: CallLexinformWithWord");
            bool bRetval = false;

            // None selects no section, so the method returns false without reading
            // the registry or starting a process.
            if (!lexinformParam.Equals(LexinformConstants.LexinformParam.None))
            {
                string strLexconPfad = "";
                // Lese den Lexcon Pfad
                Microsoft.Win32.RegistryKey key;
                try
                {
                    // The default value of this App Paths key is used below as the executable
                    // path. OpenSubKey returns null rather than throwing when the key is absent,
                    // and that case is handled after the catches.
                    key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\Lexcon.exe");
                }
                catch (ArgumentNullException ex)
                {
                    Tracer.Error(TraceCategories.Default, "ProgAufrufLexinformService: CallLexinformWithWord: Registry Lesen: ArgumentNullException");
                    Tracer.Error(TraceCategories.Default, ex.ToString());
                    return bRetval;
                }
                catch (Exception ex)
                {
                    Tracer.Error(TraceCategories.Default, "ProgAufrufLexinformService: CallLexinformWithWord: Registry Lesen: Exception");
                    Tracer.Error(TraceCategories.Default, ex.ToString());
                    return bRetval;
                }
                // A missing key yields false without starting anything.
                if (key == null)
                {
                    Tracer.Error(TraceCategories.Default, "ProgAufrufLexinformService: CallLexinformWithWord: RegistryKey nicht vorhanden");
                    return bRetval;
                }
                try
                {
                    // The empty name reads the key's default value. If that value is absent,
                    // GetValue returns null and ToString throws, and the catch turns this into a
                    // false result.
                    strLexconPfad = key.GetValue("").ToString();
                }
                catch (Exception ex)
                {
                    Tracer.Error(TraceCategories.Default, "ProgAufrufLexinformService: CallLexinformWithWord: Registry Wert Lesen: Exception");
                    Tracer.Error(TraceCategories.Default, ex.ToString());
                    // The key is closed on this error path too, because the method returns here.
                    key.Close();
                    return bRetval;
                }
                key.Close();

                // An enum value without a case below leaves the arguments empty, so the program
                // starts without a section.
                string strLexconParam = "";
                switch (lexinformParam)
                {
                    // The argument strings are passed to Lexcon verbatim, including the leading
                    // space.
                    case LexinformConstants.LexinformParam.Lexinform: { strLexconParam = " InstDialog, Steuern-Recht RZ | Steuern-Recht DVD | Wirtschaft RZ | Wirtschaft DVD, 44, rewe"; break; }
                    case LexinformConstants.LexinformParam.ElektronischesWissen: { strLexconParam = " InstDialog, El. Wissen Rechnungswesen"; break; }
                    case LexinformConstants.LexinformParam.ElektronischesWissenMitSchlagwort:
                        {
                            // Without a keyword this case opens the same section as ElektronischesWissen.
                            // CallLexinform always takes this path.
                            if (strSchlagwort == null)
                                strLexconParam = " InstDialog, El. Wissen Rechnungswesen";
                            else
                            {
                                StringBuilder sBuilder = new StringBuilder();
                                if (sBuilder != null)
                                {
                                    try
                                    {
                                        // The keyword is inserted unescaped between the bars. For
                                        // example, "Rückstellung" gives " NoDialog, El. Wissen
                                        // Rechnungswesen,33,Volltext|Rückstellung|Rechtsgebiet|Rechnungslegung".
                                        // An empty string is not null and still takes this form.
                                        sBuilder.AppendFormat(" NoDialog, El. Wissen Rechnungswesen,33,Volltext|{0}|Rechtsgebiet|Rechnungslegung", strSchlagwort);
                                        strLexconParam = sBuilder.ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        Tracer.Error(TraceCategories.Default, "ProgAufrufLexinformService: CallLexinformWithWord: StringBuilder AppendFormat");
                                        Tracer.Error(TraceCategories.Default, ex.ToString());
                                        // If formatting fails, the section is still opened, only
                                        // without the full-text search.
                                        strLexconParam = " InstDialog, El. Wissen Rechnungswesen";
                                    }
                                }
                            }
                            break;
                        }
                    case LexinformConstants.LexinformParam.ElektronischesWissenAbcCompact: { strLexconParam = " InstDialog, El. Wissen Buchungs-ABC f. compact"; break; }
                    case LexinformConstants.LexinformParam.ElektronischesWissenAbc: { strLexconParam = " InstDialog, El. Wissen Buchungs-ABC"; break; }
                }

                Process lexconProcess = null;
                try
                {
                    lexconProcess = new Process();
                }
                catch (OutOfMemoryException ex)
                {                    
                    Tracer.Error(TraceCategories.Default, "ProgAufrufLexinformService: CallLexinformWithWord: Process anlegen: Exception");
                    Tracer.Error(TraceCategories.Default, ex.ToString());
                    return bRetval;
                }

                if (lexconProcess != null)
                {
                    lexconProcess.StartInfo.FileName = strLexconPfad;
                    lexconProcess.StartInfo.Arguments = strLexconParam;
                    lexconProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;

                    try
                    {
                        // Start returns false when no new process was started. The result only
                        // tells whether the launch happened, not whether Lexcon itself succeeded.
                        bRetval = lexconProcess.Start();
                    }
                    catch (Exception ex)
                    {
                        Tracer.Error(TraceCategories.Default, "ProgAufrufLexinformService: CallLexinformWithWord: Process start");
                        string sEx = ex.ToString();
                        Tracer.Error(TraceCategories.Default, sEx);
                        bRetval = false;
                    }
                    finally
                    {
                        // Dispose releases only this Process object; the started program keeps
                        // running.
                        lexconProcess.Dispose();
                    }                    
                }                
            }
            return bRetval;
        }

        /// <summary>
        /// <para>Ruft das Anwendungsprogramm LEXinform auf, je nach Parameter:</para>
        /// <para>Steuern / Recht RZ</para>
        /// <para>El. Wissen Rechnungswesen</para>
        /// <para>El. Wissen Buchungs-ABC compact</para>
        /// <para>El. Wissen Buchungs-ABC</para>
        /// </summary>
        /// <param name="lexinformParam">enum-Klasse: 
        /// "Steuern-Recht RZ", 
        /// "El. Wissen Rechnungswesen", 
        /// "El. Wissen Buchungs-ABC compact", 
        /// "El. Wissen Buchungs-ABC"</param>
        /// <returns>true -> OK, false -> error</returns>
        public bool CallLexinform(LexinformConstants.LexinformParam lexinformParam)
        {
            Tracer.Information(TraceCategories.Default, "ProgAufrufLexinformService: CallLexinform");
            bool bRetval = true;
            // A null keyword means no full-text search is opened.
            bRetval = CallLexinformWithParam(lexinformParam, null);
            return bRetval;
        }
    }
}
