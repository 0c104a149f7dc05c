/*
 * Works out the full path for an exported report file, and optionally lets the user confirm it in
 * a save dialog. The export type decides the file-dialog filter and the extension. A throwaway
 * report document holding context variables is used to evaluate the user's configured patterns for
 * the file name and subfolder. The export directory comes from the environment, can be overridden
 * by user settings, and is created when it is missing. A numeric suffix is added if configured. An
 * empty string is returned for unsupported types, a cancelled dialog, or an existing file that
 * could not be deleted.
 */
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.PDFIntegration.PDFPrintmanager;

using System;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    public static class Exportieren
    {
        /// <summary>
        /// The numeric values are not used here beyond selecting the extension and filter in the
        /// switch.
        /// </summary>
        public enum Typ
        {
            PDF = 1,
            RTF = 2,
            TXT = 3,
            XLS = 4,
            CSV = 5
        }

        /// <summary>
        /// The value is passed as the export group id when not all export groups are selected.
        /// </summary>
        public enum Application
        {
            ANLAG = 1,
            FIBU = 2,
            KOST = 3,
            BILANZ = 4
        }

        #region "Funktionen für die Exporte"

        public static string GetExportFullFileName(bool showFileDialog, Exportieren.Typ typ, Exportieren.Application application, string auswertungName, string auswertungNameKurz, WorkItemBase wi)
        {
            var dateiTyp = "";
            var fileDefExtension = "";
            switch (typ)
            {
                case Exportieren.Typ.PDF:
                    fileDefExtension = "*.pdf";
                    dateiTyp = "Portable Document Format (*.pdf)|*.pdf|Alle Dateien (*.*)|*.*";
                    break;
                case Exportieren.Typ.RTF:
                    fileDefExtension = "*.rtf";
                    dateiTyp = "Rich Text Format (*.rtf)|*.rtf|Alle Dateien (*.*)|*.*";
                    break;
                case Exportieren.Typ.TXT:
                    fileDefExtension = "*.txt";
                    dateiTyp = "ASCII-Format (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
                    break;
                case Exportieren.Typ.XLS:
                    IExtendedGridExportService gridExportService = null;
                    IExtendedGridExporter gridExporter = null;
                    // The Excel extension comes from the grid exporter service when one exists,
                    // otherwise `*.xls` is used.
                    gridExportService = ((WorkItem)wi).Services.Get<IExtendedGridExportService>();
                    if (gridExportService != null)
                        gridExporter = gridExportService.CreateExporter();

                    if (gridExporter != null)
                        fileDefExtension = gridExporter.GetDefaultFileExtension();
                    else
                        fileDefExtension = "*.xls";

                    // Only the exact string `xlsx` selects the XLSX filter. Any other value,
                    // including the `*.xls` fallback, ends up as `*.xls`.
                    if (fileDefExtension == "xlsx")
                    {
                        dateiTyp = "Excel-Format (*.XLSX)|*.xlsx|Alle Dateien (*.*)|*.*";
                        fileDefExtension = "*.xlsx";
                    }
                    else
                    {
                        dateiTyp = "Excel-Format (*.XLS)|*.xls|Alle Dateien (*.*)|*.*";
                        fileDefExtension = "*.xls";
                    }
                    break;
                case Exportieren.Typ.CSV:
                    fileDefExtension = "*.csv";
                    dateiTyp = "CSV (Trennzeichen-getrennt) (*.csv)|*.csv|Alle Dateien (*.*)|*.*";
                    break;
                default:
                    Helper.TraceError(ReportsOPCodes.Common, "ExportFileSaveAs Exportziel nicht unterstützt");
                    return string.Empty;
            }

            #region Auswertungsgruppe holen
            var progEinstellService = ((WorkItem)wi).Services.Get<IProgrammEinstellungenService>();

            // Builds a minimal `Report` element only to carry variables for pattern evaluation.
            // The name is escaped so quotes or angle brackets cannot break the attribute.
            XmlDocumentEx documentEx = new XmlDocumentEx((IReportServer)null, (IVariablen)null);
            documentEx.InnerXml = string.Format("<Report Name='{0}' />", System.Security.SecurityElement.Escape(auswertungName));
            documentEx.Variablen = new BaseVariablen(documentEx.CreateNavigator());
            documentEx.Variablen["Client"] = wi.Context.Client;
            documentEx.Variablen["ClientName"] = wi.Context.ClientName;
            documentEx.Variablen["Consult"] = wi.Context.Consult;
            documentEx.Variablen["Year"] = wi.Context.CalendarYearOfWjBegin;
            documentEx.Variablen["ZmsdNr"] = wi.Context.ZmsdNumber;
            var now = DateTime.Now;
            documentEx.Variablen["AktuellesDatum"] = now;
            documentEx.Variablen["SaveAsAuswKurz"] = auswertungNameKurz;
            XPathNavigator naviReport = documentEx.CreateNavigator().SelectSingleNode("/Report");

            var datenpfadService = ((WorkItem)wi).Services.Get<ISpecificEnvironmentService>();
            var expDatenpfad = datenpfadService.GetCurrentExportPath();
            if (progEinstellService != null)
            { 
                //IT 27650 Prüfung auf evtl. individuellen Exportdatenpfad
                var individuellerDatenpfadUserSettings =
                    progEinstellService.GetUserSettings<OptionenDatenpfadeUserSettings>(
                        "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingDatenpfade");
                // When the user has enabled an individual export path, it replaces the path from
                // the environment service.
                if(individuellerDatenpfadUserSettings.CheckIndividuellerExportDatenpfad)
                    expDatenpfad = individuellerDatenpfadUserSettings.IndividuellerExportDatenpfad;
            }

            documentEx.Variablen["CurrentExportPath"] = expDatenpfad;

            // `GetExportItem` fills this array. Only entries 0 (path pattern), 2 (subfolder
            // pattern) and 4 (file name pattern) are read below.
            var outXML = new string[5];
            var auswgSettingsGruppe = progEinstellService.GetUserSettings<OptionenExportAuswertungenUserSettings>("Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingExport");
            // Id 0 is used when all export groups are selected, otherwise the `Application` value
            // (1 to 4).
            if (auswgSettingsGruppe.CheckAlleExportAuswertungsgruppen)
                progEinstellService.GetExportItem(0, outXML);
            else
            {
                var appId = (int)application;
                progEinstellService.GetExportItem(appId, outXML);
            }
            #endregion

            var expPath = "";
            var expSubpath = "";
            var expFilename = "";
            var expFileCompleteAdress = "";

            var exportPathPattern = outXML[0];
            var exportFileNameShortPattern = outXML[2];
            var exportFileNamePattern = outXML[4];
            
            expFilename = auswertungName;
            // An empty or null pattern result keeps the report name as the file name.
            var fileNamePatternResult = XPathExpressionEx.EvalExpressionToString(naviReport as XPathNavigatorEx, exportFileNamePattern);
            if (fileNamePatternResult != null && fileNamePatternResult != string.Empty) //if! = null ... sollte sowieso kein mal der fall seien
                expFilename = fileNamePatternResult;
            // Characters are replaced in this order: `:` becomes `-`, `/` and `,` become `_`, `*`
            // becomes `x`, and any remaining invalid file-name character becomes `x`. For example,
            // `A/B: C*` becomes `A_B- Cx`.
            expFilename = expFilename.Replace(':', '-');
            expFilename = expFilename.Replace('/', '_');
            expFilename = expFilename.Replace(',', '_');
            expFilename = expFilename.Replace('*', 'x');

            // #75530: ungültige Zeichen mit 'x' ersetzen 
            var invalidChars = System.IO.Path.GetInvalidFileNameChars();
            foreach (var invChar in invalidChars)
            {
                expFilename = expFilename.Replace(invChar, 'x');
            }

            Guard.ArgumentNotNullOrEmptyString(expFilename, "No valid Export FileName");
            // The literal setting `Aktiver Datenpfad` selects the current export path variable;
            // any other value is used as the path itself.
            if (exportPathPattern == "Aktiver Datenpfad")
                expPath = documentEx.Variablen["CurrentExportPath"] as string;
            else
                expPath = exportPathPattern;

            // HINT IT: Speziallocken für einzelne Laufwerke (C:)
            if (expPath.Length == 2 && expPath.Substring(1) == ":")
                expPath = expPath + @"\";

            // The evaluated pattern is used as a subfolder under the export path. When it is
            // empty, the export path alone is the folder.
            expSubpath = XPathExpressionEx.EvalExpressionToString(naviReport as XPathNavigatorEx, exportFileNameShortPattern);
            if (string.IsNullOrEmpty(expSubpath))
                expFileCompleteAdress = expPath;
            else
                expFileCompleteAdress = System.IO.Path.Combine(expPath, expSubpath);

            // #75530: ungültige Zeichen mit 'x' ersetzen 
            var invalidPathChars = System.IO.Path.GetInvalidPathChars();
            foreach (var invChar in invalidPathChars)
            {
                expFileCompleteAdress = expFileCompleteAdress.Replace(invChar, 'x');
            }

            // HINT: Path.Combine macht bei UNCPfaden aus '\\' ein '\'
            var prefix = expFileCompleteAdress.Substring(0, 2);
            prefix += expFileCompleteAdress.Substring(2).Replace("\\\\", "\\");
            expFileCompleteAdress = prefix;

            try
            {
                // A failure to create the folder is only traced; the path is still returned and
                // used.
                System.IO.Directory.CreateDirectory(expFileCompleteAdress);
            }
            catch (Exception e)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, e);
            }

            #region Prüfung auf vorhandene Dateinamen
            // Numbering always starts at 1, even when the unnumbered name is free. For example,
            // with name `Bilanz` and `*.pdf`, it tries `Bilanz1.pdf`, then `Bilanz2.pdf`, and so
            // on, until a name does not exist.
            if (auswgSettingsGruppe.CheckFilenameAdd)
            {
                //Wenn der Filename schon vorhanden ist und der Benutzer
                //hier Ja ausgewählt hat, wird 1 angefüht andernfalls 2
                //dann die 3 usw. bis kein Filename gefunden wurde, der
                //schon vorhanden ist
                var fileNameAdd = "";
                var fileNameNotOk = true;
                var j = 1;
                while (fileNameNotOk)
                {
                    fileNameAdd = System.IO.Path.Combine(expFileCompleteAdress, expFilename);
                    fileNameAdd += j.ToString();
                    // `Substring(1)` drops the `*` of the pattern, leaving an extension such as
                    // `.pdf`.
                    fileNameAdd += fileDefExtension.Substring(1);
                    fileNameNotOk = System.IO.File.Exists(fileNameAdd);
                    j++;
                }
                expFileCompleteAdress = fileNameAdd;
            }        
            else //IT50146
                expFileCompleteAdress = System.IO.Path.Combine(expFileCompleteAdress, expFilename) + fileDefExtension.Substring(1);
            #endregion

            #region SaveFile (Dialog)
            if (showFileDialog)
            {
                var key = wi.DefaultWorkspaceKey;
                var workspace = ((UIWorkItem)wi).Workspaces.Get(key);
                if (workspace == null)
                    throw new DefaultWorkspaceKeyNotExistsException();

                // When the workspace is not a control itself, its active smart part is used as the
                // dialog owner.
                Control parentWindow = workspace as Control;
                {
                    if (parentWindow == null)
                    {
                        var workspaceNew = workspace;
                        {
                            if (workspaceNew != null)
                            {
                                parentWindow = workspaceNew.ActiveSmartPart as Control;
                            }
                        }
                    }
                }
                var saveDialog = new SaveFileDialog();
                saveDialog.FilterIndex = 1;
                saveDialog.FileName = expFileCompleteAdress ?? fileDefExtension;
                saveDialog.Filter = dateiTyp;
                saveDialog.DefaultExt = fileDefExtension.Substring(1);
                saveDialog.InitialDirectory = System.IO.Path.GetDirectoryName(expFileCompleteAdress);
                // When overwriting is allowed in the settings, the dialog does not ask again about
                // an existing file.
                if (auswgSettingsGruppe.CheckFileWriteOver)
                    saveDialog.OverwritePrompt = false;
                else
                    saveDialog.OverwritePrompt = true;

                //IT51236,IT51238
                if (auswgSettingsGruppe.CheckDialogSpeichernUnterAnzeigen == false)//Auto-Wert gesetzt
                {
                    using (new ComplexWaitingHider())
                    {
                        if (saveDialog.ShowDialog(parentWindow) != DialogResult.OK)
                        {
                            return string.Empty;
                        }
                    }
                }
                else if (auswgSettingsGruppe.CheckFileWriteOver == false && System.IO.File.Exists(expFileCompleteAdress))
                {
                    using (var comwaithide = new ComplexWaitingHider())
                    {
                        if (wi.MessageManager != null)
                        {
                            var msgObj = wi.MessageManager.GetMessageObject("Torderel.Irw.Basis.30000");
                            msgObj.SetTextParams(new object[] { expFileCompleteAdress });
                            var res = wi.MessageManager.Show<MessageResult>(msgObj);
                            if (res != MessageResult.Yes)
                            {
                                saveDialog.OverwritePrompt = true;
                                if (saveDialog.ShowDialog(parentWindow) != DialogResult.OK)
                                    return string.Empty;
                            }    
                        }                        
                    }
                }
                // When the dialog was never shown, this is still the preset proposed path.
                expFileCompleteAdress = saveDialog.FileName;
                #endregion
                try
                {
                    // Any existing file at the target is removed before export. If that fails, the
                    // user is shown the error text and an empty string is returned.
                    System.IO.File.Delete(expFileCompleteAdress);
                }
                catch (Exception e)
                {
                    Helper.TraceError(ReportsOPCodes.Common, e);
                    var msgObj = wi.MessageManager.GetMessageObject("Torderel.Irw.Basis.30004");
                    msgObj.SetTextParams(new object[] { e.Message });
                    wi.MessageManager.Show(msgObj);
                    return string.Empty;
                }
            }
            return expFileCompleteAdress;
        }
        #endregion
    }
}
