/*
 * Opens a PDF document with the program that the Windows registry associates with the .pdf
 * extension. The method reads the extension's default value to get a ProgID, then reads that
 * ProgID's open command, takes the quoted executable path from it and starts that program with the
 * document as its only argument. If any step finds nothing, the method returns without starting
 * anything and without reporting why.
 */
using System;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.PDFIntegration.PDFPrintmanager;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// Bereitstellung von Funktionen für Verarbeitung von Abrechnungsprüfungen.
    /// </summary>
    [Service(typeof(IARHandlerService))]
    public sealed class ARHandlerService
                        : ServiceBase, IARHandlerService
    {
        /// <summary>
        /// Startet den Adobe Reader für die Anzeige des übergebenen Berichts.
        /// </summary>
        /// <param name="strDoc">Berichtsdokument</param>
        public void ShowPDF(string strDoc)
        {
            bool blnSuccess = true;
            string strProgId = "";
            // ReSharper disable once RedundantAssignment
            string[] strAppPath = new string[1];
            
            try
            {
                // When the .pdf key is missing, GetValue returns null, so ToString throws and the
                // catch marks the lookup as failed.
                strProgId = Microsoft.Win32.Registry.GetValue("HKEY_CLASSES_ROOT\\.pdf", "", "").ToString();
            }
            catch (NullReferenceException)
            {
                blnSuccess = false;
            }

            string strOpen = "";
            if (!String.IsNullOrEmpty(strProgId))
            {
                // Convert.ToString turns a null from a missing key into an empty string. A key
                // that exists but has no default value yields the given single space instead.
                strOpen = Convert.ToString(Microsoft.Win32.Registry.GetValue("HKEY_CLASSES_ROOT\\" + strProgId + @"\SHELL\Open\COMMAND", "", " "));
            }

            if (!String.IsNullOrEmpty(strOpen))            
            {
                // Splitting on quotes puts the first quoted text at index 1. For
                // "C:\Viewer\view.exe" "%1" the parts are: empty, the executable path, a space,
                // %1, and empty. An unquoted command, such as the single-space default, gives only
                // one part, so no program is started.
                strAppPath = strOpen.Split('"');
            }
            else            
            {
                blnSuccess = false;
            }

            if (blnSuccess && strAppPath.Length > 1 && System.IO.File.Exists(strAppPath[1].ToString()))
            {
                System.Diagnostics.Process Starter = new System.Diagnostics.Process();
                Starter.StartInfo.FileName = strAppPath[1].ToString();
                Starter.StartInfo.WorkingDirectory = "";
                // Quotes inside the document path are removed and the path is wrapped in one pair
                // of quotes. A null document becomes an empty quoted argument.
                Starter.StartInfo.Arguments = "\"" + (strDoc ?? "").Replace("\"", "") + "\"";
                Starter.StartInfo.UseShellExecute = true;
                // The process is not awaited, so the method returns right after starting it.
                Starter.Start();
            }
        }
    }
}
