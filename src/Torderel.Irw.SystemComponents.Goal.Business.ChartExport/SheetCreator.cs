/*
 * Builds an Excel workbook from an XML chart description. It gets an Excel worksheet, writes the
 * data table, adds a chart for four known chart types, writes a caption and saves to a file when a
 * name is given. CreateSheet drives the whole sequence. The table must be written before the
 * chart, because the chart creator is built from the DataTableAccess the table returns. In a
 * silent export Excel is quit at the end; otherwise it is made visible and the workbook stays
 * open. The static CanCreateSheet caches whether Excel is installed.
 */
using System;
using System.Globalization;
using System.Xml;
using Excel = Microsoft.Office.Interop.Excel;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
    public class SheetCreator
    {
        private XmlDocument m_ChartDescription = null;
        private bool m_SilentExport;
        private string m_FileName;
        /// <summary>
        /// Shared across instances. CanCreateSheet sets it once, and GetExcelWorksheet clears it
        /// when Excel can't be started.
        /// </summary>
        private static bool bCanExport = false;
        private static bool bCanExportChecked = false;
        private string m_Caption;

        public SheetCreator(XmlDocument chartDescription, string fileName, bool silentExport, string caption)
        {
            m_ChartDescription = chartDescription;
            m_FileName = fileName;
            m_SilentExport = silentExport;
            m_Caption = caption;
        }

        public SheetCreator() : this(null, null, false, null)
        {
        }

        /// <summary>
        /// Returns true whenever it doesn't throw, including when no worksheet could be got and
        /// nothing was written.
        /// </summary>
        public bool CreateSheet()
        {
            using (new VbaThreadCultureSwitcher()) { 
                using (ComObjectReleaser globalReleaser = new ComObjectReleaser()) {
                    // Excel is shown unless this is a silent export.
                    var worksheet = GetExcelWorksheet (!IsSilentExport(), globalReleaser);
                
                    if (worksheet != null) {
                        Excel.Application application = worksheet.Application;
                        globalReleaser.Add(application);
                        try {
                            // Screen updating stays off and the wait cursor on while cells are
                            // written; the finally block turns both back whatever throws.
                            application.ScreenUpdating = false;
                            application.Cursor = Excel.XlMousePointer.xlWait;

                            DataTableCreator dataTableCreator = new DataTableCreator(worksheet, m_ChartDescription);
                            DataTableAccess dataTableAccess = dataTableCreator.CreateDataTable();

                            // Null for an unknown chart type or an empty table; the remaining
                            // steps still run without a chart.
                            ChartCreator chartCreator = GetChartCreator(dataTableAccess, worksheet, globalReleaser);
                            if (chartCreator != null) {
                                chartCreator.CreateChart();
                            }
                            // The caption goes into row 1, column 2, above the table at row 3.
                            // WriteCaption takes the cell and adds it to its own releaser.
                            WriteCaption (worksheet, m_Caption, SharedUtility.GetCell(worksheet, 1, 2));
                            worksheet.Activate ();
                            // Selecting A1 on the activated sheet leaves the selection at the top
                            // left. This cell is released right away rather than through the
                            // releaser.
                            Excel.Range tempRange = SharedUtility.GetCell(worksheet, 1, 1);
                            tempRange.Select();
                            Marshal.FinalReleaseComObject(tempRange);

                            // Runs after the table, chart and caption are written, so the fitted
                            // widths account for all content in those columns.
                            AutoFitTableHeader(worksheet, dataTableAccess);

                            if (chartCreator != null) {
                                chartCreator.SetPageSetup();
                                chartCreator.Refresh ();
                            }
                            // The workbook is saved only for a non-empty file name; a visible
                            // export without one leaves the workbook open and unsaved.
                            if (!String.IsNullOrEmpty(m_FileName)) {
                                Excel.Workbook workbook = (Excel.Workbook)worksheet.Parent;
                                globalReleaser.Add(workbook);
                                SharedUtility.SaveWorkbook(application, workbook, m_FileName);
                            }
                        } finally {
                            application.ScreenUpdating = true;
                            application.Cursor = Excel.XlMousePointer.xlDefault;

                            // Setting Saved lets Quit close Excel without a prompt to save
                            // changes, so any save must already have happened above.
                            if (IsSilentExport()) {
                                Excel.Workbook workbook = (Excel.Workbook)worksheet.Parent;
                                globalReleaser.Add(workbook);
                                workbook.Saved = true;
                                application.Quit();
                            }
                            worksheet = null;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Runs the Excel check only on the first call. Later calls return the cached flag, which
        /// GetExcelWorksheet can also reset to false.
        /// </summary>
        public static bool CanCreateSheet()
		{
            if (!bCanExportChecked)
			{
                bCanExportChecked = true;
                bCanExport = SharedUtility.IsExcelInstalled();
            }
            return bCanExport;
        }
        /// <summary>
        /// Hidden exports start a new Excel instance, and visible ones take the application from
        /// SharedUtility. Any exception while getting it counts as Excel missing. Versions below 10
        /// return null without touching the cached flag.
        /// </summary>
        private static Excel._Worksheet GetExcelWorksheet(bool showApp, ComObjectReleaser globalReleaser)
        {
            Excel.Application application = null;
            try {
                if (!showApp) {
                    application = new Microsoft.Office.Interop.Excel.ApplicationClass();
                    globalReleaser.Add(application);
                } else {
                    application = SharedUtility.GetExcelApplication(globalReleaser);
                }
            } catch (Exception) {
                application = null;
            }
            if (application != null) {
                float version = 0;
                // The version is parsed with the invariant culture, so "16.0" reads as 16 whatever
                // the thread culture is.
                version = Convert.ToSingle(application.Version, CultureInfo.InvariantCulture);
                if (version >= 10) {
                    if (showApp) {
                        application.Visible = true;
                    }

                    Excel.Workbooks workbooks = application.Workbooks;
                    globalReleaser.Add(workbooks);

                    // These COM objects, the returned worksheet included, go into the caller's
                    // releaser rather than a local one, because the worksheet is used after this
                    // method returns.
                    Excel._Workbook workbook = workbooks.Add(System.Reflection.Missing.Value);
                    globalReleaser.Add(workbook);

                    Excel._Worksheet worksheet = (Excel._Worksheet)workbook.ActiveSheet;
                    globalReleaser.Add(worksheet);

                    return worksheet;
                }
            } else {
                bCanExport = false;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown chart type or a chart without series; the table is still
        /// written, just without a chart.
        /// </summary>
        private ChartCreator GetChartCreator (DataTableAccess dataTableAccess,Excel._Worksheet worksheet, ComObjectReleaser globalComObjectReleaser)
        {
            if (dataTableAccess.ValueRowCount == 0) {
                return null;
            }

            // Takes the first Chart element anywhere in the description. Its type must match one
            // of the four names exactly, including case.
            XmlElement chart = (XmlElement)m_ChartDescription.SelectSingleNode ("//Chart");
            string chartType = chart.GetAttribute ("type");

            ChartCreator chartCreator = null;
            if (chartType == "PieChart") {
                chartCreator = new PieChartCreator (worksheet, m_ChartDescription, dataTableAccess, globalComObjectReleaser);
            } else if (chartType == "ColumnChart") {
                chartCreator = new ColumnChartCreator (worksheet, m_ChartDescription, dataTableAccess, globalComObjectReleaser);
            } else if (chartType == "LineChart") {
                chartCreator = new LineChartCreator (worksheet, m_ChartDescription, dataTableAccess, globalComObjectReleaser);
            } else if (chartType == "StepLineChart") {
                chartCreator = new StepLineChartCreator (worksheet, m_ChartDescription, dataTableAccess, globalComObjectReleaser);
            }

            return chartCreator;
        }

        private bool IsSilentExport() {
            // Silent only when a file name is set. An empty, non-null name still counts as silent,
            // yet CreateSheet skips the save for it and quits Excel with the workbook marked
            // saved.
            return m_SilentExport && m_FileName != null;
        }

        /// <summary>
        /// Autofits each whole column from StartValueColumn to EndValueColumn inclusive, reaching
        /// it through its header-row cell.
        /// </summary>
        private static void AutoFitTableHeader (Excel._Worksheet worksheet, DataTableAccess dataTableAccess)
        {
            using (ComObjectReleaser globalReleaser = new ComObjectReleaser()) {
                for (int valueColumn = dataTableAccess.StartValueColumn; valueColumn <= dataTableAccess.EndValueColumn; valueColumn++) {
                    Excel.Range headerCell = SharedUtility.GetCell (worksheet, dataTableAccess.HeaderRow, valueColumn);
                    globalReleaser.Add (headerCell);

                    Excel.Range column = headerCell.EntireColumn;
                    globalReleaser.Add (column);
                    column.AutoFit ();
                }
            }
        }

        /// <summary>
        /// Writes the caption as a bold, left-aligned, vertically centred value and always returns
        /// 1. It adds startCell to its own releaser, so callers pass a fresh cell and don't use it
        /// afterwards.
        /// </summary>
        private int WriteCaption (Excel._Worksheet worksheet, string caption, Excel.Range startCell)
        {
            using (ComObjectReleaser globalReleaser = new ComObjectReleaser()) {
                globalReleaser.Add (startCell);
                startCell.set_Value (System.Reflection.Missing.Value, caption);

                Excel.Font font = startCell.Font;
                globalReleaser.Add (font);

                startCell.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                startCell.VerticalAlignment = Excel.XlVAlign.xlVAlignCenter;

                font.Bold = true;
                font.Italic = false;
                font.Underline = false;
                font.Strikethrough = false;
            }
            return 1;
        }

    }
}
