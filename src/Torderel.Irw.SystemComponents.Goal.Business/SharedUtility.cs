namespace Torderel.Irw.SystemComponents.Goal.Business
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Excel = Microsoft.Office.Interop.Excel;
    using Microsoft.Win32;

    internal static class SharedUtility
    {
        /// <summary>
        /// Gets the excel application.
        /// </summary>
        /// <param name="comObjectReleaser">The com object releaser.</param>
        /// <returns>Excel.Application</returns>
        internal static Excel.Application GetExcelApplication(ComObjectReleaser comObjectReleaser)
        {
            Excel.Application application = null;

            // Any running instance registered in the running object table is reused first. If none
            // is found, GetActiveObject throws and control falls through to starting a new one.
            try
            {
                // liefert den Excel Prozess wenn gefunden
                Process[] aProc = Process.GetProcessesByName("Excel");

                // wurde der Excel Prozess gefunden
                if (aProc != null)
                {
                    // Excel Prozess ist möglicherweise schon angemeldet
                    // also holen wie das bestehende Object
                    application = (Excel.Application)Marshal.GetActiveObject("Excel.Application");
                }
            }
            catch (Exception)
            {
                // error ignorieren wenn der Excel Object nicht vorhanden oder gestartet ist
                application = null;
            }

            if (application == null)
            {
                try
                {
                    // Es wurde noch nie mit Excel Object angemeldet, oder es ist ein Fehler im Object eingetreten
                    // also neues Excel Object anmelden
                    application = new Excel.ApplicationClass();
                    // Only a newly started instance is handed to the releaser; an instance picked
                    // up with GetActiveObject is not registered there.
                    comObjectReleaser.Add(application);
                }
                catch(COMException ex)
                {
                    // Only this one COM error code shows the installation notice; every other COM
                    // error is passed over silently and null is returned.
                    if (ex.ErrorCode == -2147221164)
                    {
                        string message = string.Format(CultureInfo.InvariantCulture, "#{0}\r\n\r\n{1}", "REB44045", "Beim Export einer Auswertung nach Microsoft Excel ist ein Fehler aufgetreten.\r\nPrüfen Sie, ob das von Ihnen verwendete Microsoft-Office-Paket:\r\n     1. von TORDEREL freigegeben wurde\r\n     2. korrekt installiert ist\r\n\r\nWeitere Informationen finden Sie im Dokument: \"Meldung EXC763551711 beim Export einer Auswertung nach Microsoft Excel\" (Dok.-Nr. 1044880) in der Info-Datenbank.");
                        MessageBox.Show(message, "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    // Error ignorieren wenn Excel nicht mehr lauffähig ist
                    application = null;
                }
             }

            // Callers must check for null: it is returned when neither attaching nor starting
            // succeeded.
            return application;
        }

        /// <summary>
        /// Saves the workbook.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="workbook">The workbook.</param>
        /// <param name="fileName">Name of the file.</param>
        internal static void SaveWorkbook(Excel.Application application, Excel._Workbook workbook, string fileName)
        {
            SaveWorkbook(application, workbook, fileName, false);
        }

        /// <summary>
        /// Saves the workbook.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="workbook">The workbook.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="useWorkbookFileFormat">if set to <c>true</c> [use workbook file format].</param>
        internal static void SaveWorkbook(Excel.Application application, Excel._Workbook workbook, string fileName, bool useWorkbookFileFormat)
        {
            // Alerts are switched off so that an overwrite prompt cannot block the save; the
            // previous setting is restored once SaveAs has finished, whether or not it succeeded.
            bool originalDisplayAlerts = application.DisplayAlerts;
            try
            {
                application.DisplayAlerts = false;
                
                // SaveAs(fileName, FileFormat, Password, WriteResPassword, ReadOnlyRecommended, CreateBackup, AccessMode, ConflictResolution, AddToMru, TextCodepage, TextVisualLayout, Local)
                workbook.SaveAs(
                    fileName,
                    useWorkbookFileFormat ? workbook.FileFormat : Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Excel.XlSaveAsAccessMode.xlNoChange,
                    Type.Missing,
                    true,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing);
            }
            catch (COMException)
            {
                // Any COM error during SaveAs is reported as a file that is open or
                // write-protected; the exception does not reach the caller.
                string errorMessage = string.Format(CultureInfo.InvariantCulture, "Zugriff auf Datei '{0}' nicht möglich.\nStellen Sie sicher, dass die Datei weder geöffnet noch schreibgeschützt ist.", fileName);
                string message = string.Format(CultureInfo.InvariantCulture, "#{0}\r\n\r\n{1}", "REB44050", errorMessage);
                MessageBox.Show(message, "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                // Marking the workbook as saved keeps Excel from asking again to save it later,
                // for example when it is closed.
                workbook.Saved = true;
            }
            finally
            {
                application.DisplayAlerts = originalDisplayAlerts;
            }
        }
        
        /// <summary>
        /// Gets the range from row, column, as well as row and column count.
        /// </summary>
        /// <param name="worksheet">The worksheet.</param>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        /// <param name="rowCount">The row count.</param>
        /// <param name="columnCount">The column count.</param>
        /// <returns>Excel.Range</returns>
        internal static Excel.Range GetRangeByTopLeft(Excel._Worksheet worksheet, int row, int column, int rowCount, int columnCount)
        {
            Excel.Range cells = worksheet.Cells;

            try
            {
                // The caller owns the returned range and must release it; only the Cells
                // collection is released here, in the finally block, even if indexing or Resize
                // throws.
                Excel.Range range = (Excel.Range)cells[row, column];

                // A 1x1 request returns the single cell as is, so GetCell costs no extra COM
                // object.
                if (rowCount != 1 || columnCount != 1)
                {
                    // The 1x1 cell is kept until Resize has produced the larger range, and only
                    // then released; releasing it first would leave nothing to resize from.
                    Excel.Range oldRange = range;

                    // change size of the cell from 1x1 to selected (rowCount x columnCount) space
                    range = (Excel.Range)range.Resize[rowCount, columnCount];

                    // release range object
                    Marshal.FinalReleaseComObject(oldRange);
                }

                return range;
            }
            finally
            {
                // release object
                Marshal.FinalReleaseComObject(cells);
            }
        }

        /// <summary>
        /// Get a excel cell an row and column number.
        /// </summary>
        /// <param name="worksheet">The work sheet.</param>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        /// <returns>A cell.</returns>
        internal static Excel.Range GetCell(Excel._Worksheet worksheet, int row, int column)
        {
            return SharedUtility.GetRangeByTopLeft(worksheet, row, column, 1, 1);
        }

        /// <summary>
        /// Gets the range by top left and bottom right corner of the worksheet.
        /// </summary>
        /// <param name="worksheet">The worksheet.</param>
        /// <param name="rowCell1">The row cell1.</param>
        /// <param name="columnCell1">The column cell1.</param>
        /// <param name="rowCell2">The row cell2.</param>
        /// <param name="columnCell2">The column cell2.</param>
        /// <returns>Excel.Range</returns>
        internal static Excel.Range GetRangeByCells(Excel._Worksheet worksheet, int rowCell1, int columnCell1, int rowCell2, int columnCell2)
        {
            // Swapping lets callers pass any two opposite corners; without it the counts below
            // would be zero or negative.
            if (rowCell1 > rowCell2)
            {
                // Zeilenangaben tauschen
                int tmp = rowCell2;
                rowCell2 = rowCell1;
                rowCell1 = tmp;
            }

            if (columnCell1 > columnCell2)
            {
                // Spaltenangaben tauschen
                int tmp = columnCell2;
                columnCell2 = columnCell1;
                columnCell1 = tmp;
            }

            // Both counts are inclusive, so cells (2,3) and (5,4) give a 4x2 range starting at
            // (2,3).
            return GetRangeByTopLeft(worksheet, rowCell1, columnCell1, rowCell2 - rowCell1 + 1, columnCell2 - columnCell1 + 1);
        }

        /// <summary>
        /// Converts .Net strings to Vba strings by replacing VbCrLf with VbLf
        /// </summary>
        /// <param name="dotNetString">source containing VbCrLf</param>
        /// <returns>target containing VbLf</returns>
        internal static string GetVbaString(string dotNetString)
        {
            // This is a new character which we use instead of Environment.NewLine.
            // avoid using neither \n nor \r as they may occur to mark Environment.NewLine.
            // their combinations \n\r and \r\n are not valid in this scenario,
            // because they keep being mixups of VbCRLF
            char delta = 'ÿ'; // ASCII-255

            // Each CR LF pair is first collapsed to one marker character and only then turned into
            // LF, so stray lone CR or LF characters stay as they are. Excel cells break lines on
            // LF alone. Text that already contains the marker character will also come out as LF.
            string intermediate = dotNetString.Replace(Environment.NewLine, delta.ToString());
            return intermediate.Replace(delta, '\n');
        }

        /// <summary>
        /// Load the office assemblies.
        /// </summary>
        /// <param name="environmentService">The specific environment service.</param>
        /// <returns>List der geladenen Assemblies</returns>
        internal static IEnumerable<Assembly> LoadOfficeAssemblies(ISpecificEnvironmentService environmentService)
        {
            List<Assembly> assemblies = new List<Assembly>();
            string officePath = null;
            if (environmentService != null)
            {
                // With an environment service the interop assemblies come from the program path it
                // reports; without one they come from the folder of the running executable.
                officePath = environmentService.GetProgPath("IRW12100");
            }
            else
            {
                officePath = Path.GetDirectoryName(Application.ExecutablePath);
            }

            if (!string.IsNullOrEmpty(officePath))
            {
                string officeDll = Path.Combine(officePath, "office.dll");
                Assembly officeDllAssembly = LoadFromFile(officeDll);
                if (officeDllAssembly != null)
                {
                    assemblies.Add(officeDllAssembly);
                }

                string excelDll = Path.Combine(officePath, "Microsoft.Office.Interop.Excel.dll");
                Assembly excelDllAssembly = LoadFromFile(excelDll);
                if (excelDllAssembly != null)
                {
                    assemblies.Add(excelDllAssembly);
                }

                // The list holds zero, one or two assemblies, in the order office.dll, then the
                // Excel interop.
                return assemblies;
            }
            else
            {
                return assemblies;
            }
        }

        /// <summary>
        /// Load an assembly from a given path.
        /// </summary>
        /// <param name="path">The specified path within a DLL.</param>
        /// <returns>An object of type assembly</returns>
        private static Assembly LoadFromFile(string path)
        {
            // A missing file gives null (the interop types are then bound as referenced); GetAssemblyName
            // still throws for a file that is not an assembly.
            if (!File.Exists(path))
            {
                return null;
            }
            AssemblyName name = AssemblyName.GetAssemblyName(path);
            // Loading by name goes through normal binding, so an assembly with the same identity
            // that is already loaded or found elsewhere can be used instead of this file.
            return Assembly.Load(name);
        }

        /// <summary>
        /// Checks if Excel is installed.
        /// </summary>
        /// <returns>True if Excel is installed, otherwise false.</returns>
        internal static bool IsExcelInstalled()
        {
            bool isExcelInstalled = false;

            // Elsewhere than on Windows there is no registry entry of Excel: it counts as installed
            // where its interop can be created.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                using (ComObjectReleaser releaser = new ComObjectReleaser())
                {
                    return GetExcelApplication(releaser) != null;
                }
            }
            
            // Try to find Excel Path in HKLM
            string path = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Excel.exe\", string.Empty, string.Empty);

            if(string.IsNullOrEmpty(path))
            {
                path = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\App Paths\Excel.exe\", string.Empty, string.Empty);
            }

            // The registered path must still point to an existing file, so a leftover registry
            // entry after uninstalling gives false.
            if ((!string.IsNullOrEmpty(path)) && (File.Exists(path)))
            {
                isExcelInstalled = true;
            }

            return isExcelInstalled;
        }
    }
}
