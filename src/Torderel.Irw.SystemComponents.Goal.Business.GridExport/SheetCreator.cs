/*
 * Writes grids into one Excel worksheet through COM interop, starting from XML grid descriptions
 * that have Sheet/Bands/Band/Column and Sheet/Rows/Row/Cell elements. Export chooses one source:
 * business object infos turned into XML by BusinessObjectsWriter, grids supplied one by one
 * through OnRepeatObject and GridWriter, or ready-made GridDescriptions. Each grid is placed below
 * the previous one. ExportGrid first sets the shared MaxColumnCount field. It then has the
 * recursive WriteGridRows/WriteGridRow pair format, merge and group cells directly, while they
 * also collect cell values into row arrays. Those values are written to the sheet in bulk portions
 * afterwards. Every COM object that is fetched is registered with a ComObjectReleaser inside a
 * using block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using Torderel.Framework.Dataelements;
using Torderel.Framework.ResourceDataModel;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Torderel.Framework.Windows.Controls;
using Microsoft.Office.Interop.Excel;
using System.Collections;
using Point = System.Drawing.Point;

namespace Torderel.Irw.SystemComponents.Goal.Business.GridExport
{
    internal sealed class SheetCreator
    {
        #region "Constants"
        /// <summary>
        /// Largest number of rows copied in one Value assignment in ExportGrid; e.g. 25000 rows are
        /// written as portions of 10000, 10000 and 5000.
        /// </summary>
        private const int ROWS_PER_PORTION = 10000;
        /// <summary>
        /// Compared with VersionNr: below this, cell texts longer than 911 characters are kept out
        /// of the bulk write and set cell by cell.
        /// </summary>
        private const int EXCEL_2007_VERSIONNR = 12;
        #endregion "Constants"
        /// <summary>
        /// Passed on unchanged to every BusinessObjectsWriter and GridWriter this class creates; it
        /// has no other use here.
        /// </summary>
        Torderel.Framework.Dataelements.IDataelementManager dataelementManager;
        Torderel.Framework.ResourceDataModel.IResourceDataManager resourceDataManager;
        /// <summary>
        /// Only stores its arguments; nothing is read from the worksheet until Export is called.
        /// </summary>
        internal SheetCreator(_Worksheet worksheet, SheetDescription SheetDescription, CultureInfo srcCulture, Torderel.Framework.Dataelements.IDataelementManager dataelementManager, Torderel.Framework.ResourceDataModel.IResourceDataManager resourceDataManager)
        {
            m_Worksheet = worksheet;
            m_SheetDescription = SheetDescription;
            SourceCulture = srcCulture;
            this.dataelementManager = dataelementManager;
            this.resourceDataManager = resourceDataManager;
        }

        /// <summary>
        /// Shortens the name to its first 31 characters, then replaces \ / ? * [ ] with
        /// underscores; e.g. a caption "Q1/Q2" becomes "Q1_Q2". A null or empty caption is returned
        /// as it is. The text is read from m_SheetDescription.Caption, which is also the value both
        /// callers pass in.
        /// </summary>
        private string GetWorksheetName(string caption)
        {
            if (string.IsNullOrEmpty(caption) == false)
            {
                string newName = m_SheetDescription.Caption;
                // worksheet name maximum length is 31
                if (newName.Length > 31)
                {
                    newName = newName.Substring(0, 31);
                }
                // replacing illegal characters with underscore
                newName = newName.Replace('\\', '_');
                newName = newName.Replace('/', '_');
                newName = newName.Replace('?', '_');
                newName = newName.Replace('*', '_');
                newName = newName.Replace('[', '_');
                newName = newName.Replace(']', '_');
                return newName;
            }
            else
            {
                return caption;
            }
        }

        /// <summary>
        /// Counts case-insensitive matches and steps only one character past each hit, so
        /// overlapping matches are counted too. E.g. a caption "A" + NewLine + "B" + NewLine + "C"
        /// gives 2.
        /// </summary>
        private int CountOccurences(string source, string searchString)
        {
            int count = 0;
            int foundStringPos = 0;
            while ((foundStringPos = source.IndexOf(searchString, foundStringPos, StringComparison.InvariantCultureIgnoreCase)) != -1)
            {
                foundStringPos++;
                count++;
            }
            return count;
        }

        /// <summary>
        /// Returns false only when a BusinessObjectsWriter yields no description. In that case the
        /// remaining items are skipped, but grids already written stay and the fitting steps at the
        /// end still run. The three sources are tried in fixed order: BusinessObjectInfos, then
        /// OnRepeatObject, then GridDescriptions.
        /// </summary>
        internal bool Export()
        {
            ExtendedGrid extendedGrid;
            string boName;
            bool result = true;
            using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
            {
                if (string.IsNullOrEmpty(m_SheetDescription.Caption) == false)
                {
                    this.m_Worksheet.Name = GetWorksheetName(m_SheetDescription.Caption);
                }
                Outline outlines = this.m_Worksheet.Outline;
                comObjectReleaser.Add(outlines);

                // Set once per sheet before any grid is written, so every row group that GroupRows
                // creates later shares this outline setting.
                outlines.SummaryRow = (XlSummaryRow)(0);
                int startRow = 1;
                int startColumn = 1;
                int actualStartRow = startRow;
                int maxColumns = 0;
                int totalRows = 0;
                // Pairs of (caption row, number of line breaks in the caption). Only the
                // business-object branch fills this list. SizeRowsNewLineDependent later uses it
                // to enlarge those rows.
                List<Tuple<int, int>> newLineRows = new List<Tuple<int, int>>();

                if (m_SheetDescription.BusinessObjectInfos != null)
                {
                    foreach (BusinessObjectsInfo boItem in m_SheetDescription.BusinessObjectInfos)
                    {
                        BusinessObjectsWriter boWriter = new BusinessObjectsWriter(boItem, dataelementManager, resourceDataManager, SourceCulture);
                        XmlDocument gridDescription = boWriter.GetDescription();

                        if (gridDescription == null)
                        {
                            // The grids already exported stay on the sheet.
                            result = false;
                            break;
                        }
                        int rowCount = 0;
                        int columnCount = 0;
                        ExportGrid(gridDescription, actualStartRow, startColumn, out rowCount, out columnCount);
                        if (boItem.Caption != null && boItem.Caption.Contains(Environment.NewLine))
                        {
                            // The caption is written at actualStartRow by WriteCaption. Example: a
                            // caption with two line breaks on a grid starting at row 5 adds (5,
                            // 2), and row 5 later becomes three times its fitted height.
                            newLineRows.Add(new Tuple<int, int>(actualStartRow, CountOccurences(boItem.Caption, Environment.NewLine)));
                        }
                        totalRows += rowCount;
                        // The next grid starts after this grid's rows plus the configured gap;
                        // e.g. start 1, 12 rows, gap 2 gives row 15 for the next grid.
                        actualStartRow += m_SheetDescription.RowsRowsBetweenGrids + rowCount;
                        // Keeps the widest grid's column count so that AutoFitColumns covers every
                        // column used.
                        maxColumns = maxColumns < columnCount ? columnCount : maxColumns;
                    }
                }
                else if (m_SheetDescription.OnRepeatObject != null)
                {
                    startColumn = 1;
                    bool gridCreated;
                    do
                    {
                        // The callback hands out the next grid and its business object name on
                        // each call and ends the loop by returning false.
                        gridCreated = m_SheetDescription.OnRepeatObject(out extendedGrid, out boName);
                        if (gridCreated)
                        {
                            GridWriter gridWriter = new GridWriter(extendedGrid, true, boName, dataelementManager, resourceDataManager, SourceCulture);
                            gridWriter.SetExportedColumns(null);

                            XmlDocument gridDescription = gridWriter.GetDescription();

                            // A failed GridWriter stops further grids but leaves result true.
                            if (gridWriter.Result == false)
                            {
                                break;
                            }

                            int rowCount = 0;
                            int columnCount = 0;
                            ExportGrid(gridDescription, actualStartRow, startColumn, out rowCount, out columnCount);
                            totalRows += rowCount;
                            actualStartRow += m_SheetDescription.RowsRowsBetweenGrids + rowCount;
                            maxColumns = maxColumns < columnCount ? columnCount : maxColumns;
                        }
                    } while (gridCreated);
                }
                else
                {
                    // Narrow hierarchy columns come first and the data moves right by their count;
                    // e.g. a depth of 2 uses columns 1 and 2, and data starts in column 3.
                    int maxHierarchy = CreateHierarchyColumns(startColumn);
                    startColumn += maxHierarchy;

                    foreach (XmlDocument gridDescription in m_SheetDescription.GridDescriptions)
                    {
                        int rowCount = 0;
                        int columnCount = 0;

                        ExportGrid(gridDescription, actualStartRow, startColumn, out rowCount, out columnCount);
                        totalRows += rowCount;
                        actualStartRow += m_SheetDescription.RowsRowsBetweenGrids + rowCount;
                        maxColumns = maxColumns < columnCount ? columnCount : maxColumns;
                    }
                }
                // Only data columns are fitted, so the hierarchy columns keep width 2. Example:
                // startColumn 3 and maxColumns 4 fit columns 3 to 6. With maxColumns 0 the range
                // is empty and nothing changes.
                AutoFitColumns(startColumn, startColumn + maxColumns - 1);
                // The end row is the sum of all grid row counts, without the gap rows; e.g. two
                // grids of 10 rows each fit rows 1 to 20.
                AutoFitRows(startRow, totalRows);
                // Runs after AutoFitRows because it multiplies the fitted height; a later AutoFit
                // would reset the enlarged rows.
                SizeRowsNewLineDependent(newLineRows);
            }
            return result;
        }

        /// <summary>
        /// Places grids at an explicit position. It may write a header first and has no
        /// OnRepeatObject branch, no column or row fitting, and no result. A null business-object
        /// description just stops the loop.
        /// </summary>
        internal void Export(decimal StartPosSpalteZeile, int? iStartColumn, int? iStartRow, string Header)
        {
            using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
            {
                if (string.IsNullOrEmpty(m_SheetDescription.Caption) == false)
                {
                    this.m_Worksheet.Name = GetWorksheetName(m_SheetDescription.Caption);
                }
                Outline outlines = m_Worksheet.Outline;
                comObjectReleaser.Add(outlines);
                outlines.SummaryRow = (XlSummaryRow)(0);

                // Worked number: for 3.5 the whole part is 3, the fraction 0.5 times 10 is 5,
                // and truncation gives row 5; the column is the whole part, 3.
                int startRow = Convert.ToInt32(Math.Truncate((StartPosSpalteZeile - Math.Truncate(StartPosSpalteZeile)) * 10));
                // Only the first decimal digit counts for the row: 2.12 gives column 2 and row 1.
                int startColumn = Convert.ToInt32(Math.Truncate(StartPosSpalteZeile));
                int actualStartRow = startRow;

                // An explicit column or row replaces the decoded value; the explicit row replaces
                // only actualStartRow.
                if (iStartColumn != null)
                {
                    startColumn = iStartColumn.Value;
                }
                if (iStartRow != null)
                {
                    actualStartRow = iStartRow.Value;
                }

                if (!string.IsNullOrEmpty(Header))
                {
                    Range excelCell = GetCell(actualStartRow, startColumn);
                    excelCell.Value2 = Header;
                    excelCell.WrapText = false;
                    comObjectReleaser.Add(excelCell);
                    // The header sits on the start row and the first grid begins two rows lower,
                    // leaving one empty row; e.g. a header on row 4 puts the grid at row 6.
                    actualStartRow = actualStartRow + 2;
                }

                int maxColumns = 0;
                if (m_SheetDescription.BusinessObjectInfos != null)
                {
                    foreach (BusinessObjectsInfo boItem in m_SheetDescription.BusinessObjectInfos)
                    {
                        BusinessObjectsWriter boWriter = new BusinessObjectsWriter(boItem, dataelementManager, resourceDataManager, SourceCulture);
                        XmlDocument gridDescription = boWriter.GetDescription();
                        if (gridDescription == null)
                        {
                            break;
                        }
                        int rowCount = 0;
                        int columnCount = 0;
                        ExportGrid(gridDescription, actualStartRow, startColumn, out rowCount, out columnCount);
                        actualStartRow += m_SheetDescription.RowsRowsBetweenGrids + rowCount;
                        maxColumns = maxColumns < columnCount ? columnCount : maxColumns;
                    }
                }
                else
                {
                    // The hierarchy columns begin at the decoded or explicit start column, so the
                    // data shifts right from there.
                    int maxHierarchy = CreateHierarchyColumns(startColumn);
                    startColumn += maxHierarchy;

                    foreach (XmlDocument gridDescription in m_SheetDescription.GridDescriptions)
                    {
                        int rowCount = 0;
                        int columnCount = 0;

                        ExportGrid(gridDescription, actualStartRow, startColumn, out rowCount, out columnCount);
                        actualStartRow += m_SheetDescription.RowsRowsBetweenGrids + rowCount;
                        maxColumns = maxColumns < columnCount ? columnCount : maxColumns;
                    }
                }
            }
        }

        /// <summary>
        /// Fits each column to its content, then adds 4 width units, capped at Excel's maximum
        /// column width of 255; e.g. a fitted width of 20 becomes 24, and 253 becomes 255. If
        /// endColumn is below startColumn, nothing changes.
        /// </summary>
        private void AutoFitColumns(int startColumn, int endColumn)
        {
            using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
            {
                for (int columnIndex = startColumn; columnIndex <= endColumn; columnIndex++)
                {
                    // Row 1 is used only to reach the whole column.
                    Range excelCell = GetCell(1, columnIndex);
                    comObjectReleaser.Add(excelCell);
                    Range excelColumn = excelCell.EntireColumn;
                    comObjectReleaser.Add(excelColumn);
                    excelColumn.AutoFit();
                    excelColumn.ColumnWidth = Math.Min(255, ((double)excelColumn.ColumnWidth) + 4);
                }
            }
        }

        /// <summary>
        /// Fits the heights of rows startRow through endRow in one call, using the Rows of a
        /// single-column range. When endRow is below startRow, for example when nothing was
        /// written, nothing is done.
        /// </summary>
        private void AutoFitRows(int startRow, int endRow)
        {
            if (endRow >= startRow)
            {
                using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
                {
                    // The height is inclusive: rows 1 to 20 give a range of 20 rows.
                    Range excelCell = GetRange(startRow, 1, endRow - startRow + 1, 1);
                    comObjectReleaser.Add(excelCell);
                    Range excelRow = excelCell.Rows;
                    comObjectReleaser.Add(excelRow);
                    excelRow.AutoFit();
                }
            }
        }

        /// <summary>
        /// For each pair, multiplies the row height by the line-break count plus one; e.g. row 5 at
        /// height 15 with 2 breaks becomes 45. A null or empty list does nothing.
        /// </summary>
        private void SizeRowsNewLineDependent(List<Tuple<int, int>> rowList)
        {
            if (rowList != null && rowList.Count > 0)
            {
                foreach (Tuple<int, int> rowItem in rowList)
                {
                    using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
                    {
                        {
                            Range excelCell = GetRange(rowItem.Item1, 1, 1, 1);
                            comObjectReleaser.Add(excelCell);
                            Range excelRow = excelCell.Rows;
                            comObjectReleaser.Add(excelRow);
                            excelRow.RowHeight = (double)excelRow.RowHeight * (rowItem.Item2 + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the deepest band nesting across all GridDescriptions and sets that many columns,
        /// starting at startColumn, to width 2. The return value lets callers shift the data right.
        /// These columns later hold the "+" markers and the starts of merged texts. With no nested
        /// bands it returns 0 and no column is touched.
        /// </summary>
        private int CreateHierarchyColumns(int startColumn)
        {
            int maxHierarchy = 0;

            foreach (XmlDocument gridDescription in m_SheetDescription.GridDescriptions)
            {
                XmlNodeList bandElements = gridDescription.SelectNodes("./Sheet/Bands/Band");
                int hierarchy = GetMaxHierarchyLevel(bandElements);
                maxHierarchy = hierarchy > maxHierarchy ? hierarchy : maxHierarchy;
            }
            using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
            {
                for (int i = 0; i < maxHierarchy; i++)
                {
                    Range excelCell = GetCell(1, startColumn + i);
                    comObjectReleaser.Add(excelCell);
                    Range excelColumn = excelCell.EntireColumn;
                    comObjectReleaser.Add(excelColumn);
                    excelColumn.ColumnWidth = 2;
                }
            }
            return maxHierarchy;
        }

        /// <summary>
        /// Writes one grid. It collects the bands keyed by their bandIndex attribute, with columns
        /// numbered from 0 in document order. It then sets MaxColumnCount, writes the optional
        /// caption, builds and formats the rows, and copies the values in portions. rowCount
        /// returns the caption row plus all rows written; columnCount returns the widest band's
        /// column count. A duplicate bandIndex makes Dictionary.Add throw.
        /// </summary>
        private void ExportGrid(XmlDocument gridDescription, int startRow, int startColumn, out int rowCount, out int columnCount)
        {
            rowCount = 0;
            columnCount = 0;

            Dictionary<int, BandInfo> bands = new Dictionary<int, BandInfo>();

            // Sheet/Bands must be present; the next line dereferences it.
            XmlElement bandsElement = (XmlElement)gridDescription.SelectSingleNode("./Sheet/Bands");
            XmlNodeList bandElements = bandsElement.SelectNodes("./Band");

            foreach (XmlElement bandElement in bandElements)
            {
                int bandIndex = Convert.ToInt32(bandElement.GetAttribute("bandIndex"), CultureInfo.InvariantCulture);
                Dictionary<int, XmlElement> columnElements = new Dictionary<int, XmlElement>();
                XmlNodeList columnElementsList = bandElement.SelectNodes("./Column");
                int columnIndex = 0;
                foreach (XmlElement columnElement in columnElementsList)
                {
                    columnElements.Add(columnIndex, columnElement);
                    columnIndex++;
                }
                bands.Add(bandIndex, new BandInfo(bandElement, columnElements));
            }
            // Depth of this grid only; it is used to place the caption, the "+" markers and the
            // merges.
            int maxHierarchy = GetMaxHierarchyLevel(bandElements);
            foreach (BandInfo bandInfo in bands.Values)
            {
                if (columnCount < bandInfo.ColumnCount)
                {
                    columnCount = bandInfo.ColumnCount;
                }
            }
            // The last sheet column this grid uses. Row arrays are sized by it and indexed by
            // sheet column minus 1. Example: startColumn 3 and a widest band of 5 columns give 7,
            // so arrays cover columns 1 to 7.
            this.MaxColumnCount = columnCount + startColumn - 1;

            XmlElement sheetElement = (XmlElement)gridDescription.SelectSingleNode("./Sheet");
            if (sheetElement.HasAttribute("caption"))
            {
                string caption = sheetElement.GetAttribute("caption");
                // The caption spans the data plus the hierarchy columns and starts maxHierarchy
                // columns left of the data. E.g. startColumn 3, depth 2 and 5 columns put the
                // caption in column 1, merged over 7 columns. The minimum of 1 keeps a valid merge
                // range for a grid without columns.
                int captionColumns = columnCount + maxHierarchy;
                if (captionColumns == 0)
                    captionColumns = 1;
                rowCount += WriteCaption(caption, startRow, startColumn - maxHierarchy, captionColumns);
            }

            int rowStart = startRow + rowCount;
            XmlElement rowsElement = (XmlElement)gridDescription.SelectSingleNode("./Sheet/Rows");
            if (rowsElement != null)
            {
                // Each item in the returned list is the value array for one sheet row. Formatting,
                // merging and grouping have already been done on the sheet at this point.
                ArrayList rows = WriteGridRows(rowsElement, rowStart, startColumn, bands, maxHierarchy, false);
                int rowRowCount = rows.Count;
                rowCount += rowRowCount;

                // before Excel 2007 long cell texts have to be written cell by cell
                bool isExtraHandlingRequired = VersionNr < EXCEL_2007_VERSIONNR;
                Dictionary<Point, object> extraHandleList = new Dictionary<Point, object>();

                // copy the memory source to the excel sheet in portions
                int lastRowDone = 0;
                // Example: 25000 rows give portions of 10000, 10000 and 5000 rows, each written
                // with one assignment.
                while (rowRowCount > lastRowDone)
                {
                    int rowsPerPortion = ROWS_PER_PORTION;
                    if ((rowRowCount - lastRowDone) < ROWS_PER_PORTION)
                    {
                        rowsPerPortion = rowRowCount - lastRowDone;
                    }

                    // The range starts at column 1, not at startColumn, because the row arrays are
                    // indexed from sheet column 1; this also covers the hierarchy columns.
                    Range portionRange = GetRange(rowStart + lastRowDone, 1, rowsPerPortion, MaxColumnCount);

                    object[,] cells = new object[rowsPerPortion, MaxColumnCount];

                    for (int iRow = 0; iRow < rowsPerPortion; iRow++)
                    {
                        ArrayList rowItem = (ArrayList)rows[lastRowDone + iRow];

                        // Each row array holds MaxColumnCount entries, so it fits the portion
                        // width exactly.
                        for (int iCol = 0; iCol < rowItem.Count; iCol++)
                        {
                            object objVal = rowItem[iCol];

                            if (isExtraHandlingRequired && (objVal != null && objVal.ToString().Length > 911))
                            {
                                // as per msdn: The cell formats use the BIFF8 format which limits the cell strings size to (255*3.5 = ~910) bytes.
                                // handling of these cells are procesed here 
                                Point point = new Point(rowStart + lastRowDone + iRow, 1 + iCol);
                                extraHandleList.Add(point, objVal);
                                objVal = null;
                            }

                            cells[iRow, iCol] = objVal;
                        }
                    }
                    // A single COM call writes the whole portion. Cells kept for extra handling
                    // are written empty here.
                    portionRange.Value = cells;

                    lastRowDone += rowsPerPortion;
                }
                // Runs after every portion so that the bulk writes, which leave these cells empty,
                // cannot overwrite the long texts.
                SetValueToSingleCell(extraHandleList);

                // A grid with a caption has its rows grouped under the caption row.
                if (sheetElement.HasAttribute("caption"))
                {
                    GroupRows(rowStart, rowRowCount);
                }
            }
        }

        /// <summary>
        /// Writes each stored long text into its single cell, using X as the row and Y as the
        /// column; an empty dictionary does nothing.
        /// </summary>
        private void SetValueToSingleCell(Dictionary<Point, object> extraHandleList)
        {
            if (extraHandleList.Count > 0)
            {
                foreach (KeyValuePair<Point, object> item in extraHandleList)
                {
                    Point point = item.Key;
                    Range portionRange = GetCell(point.X, point.Y);
                    portionRange.Value = item.Value;
                }
            }
        }

        /// <summary>
        /// Returns an empty list when headersVisible is false, otherwise a one-row list. Header
        /// texts go into the row array at their sheet column, while text format, alignment and fill
        /// are set on the cells directly. The headersVisible attribute must hold "true" or "false";
        /// when it is missing, Convert.ToBoolean gets an empty string and throws.
        /// </summary>
        private ArrayList WriteBandHeader(BandInfo bandInfo, int startRow, int startColumn, int maxHierarchy)
        {
            ArrayList headerData = new ArrayList();
            ArrayList rowData = new ArrayList(MaxColumnCount);
            for (int i = 0; i < MaxColumnCount; i++)
            {
                rowData.Add(null);
            }
            using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
            {
                int columnIndex = startColumn;

                bool headersVisible = Convert.ToBoolean(bandInfo.BandElement.GetAttribute("headersVisible"), CultureInfo.InvariantCulture);
                if (!headersVisible)
                {
                    // no header row is written if headersVisible=false
                    return headerData;
                }
                foreach (XmlElement columnElement in bandInfo.ColumnElements)
                {

                    Range excelCell = GetCell(startRow, columnIndex);
                    comObjectReleaser.Add(excelCell);
                    XmlElement headerElement = (XmlElement)columnElement.SelectSingleNode("./Header");
                    string value = headerElement.InnerText;
                    // The text format keeps header values such as "001" as text when the bulk
                    // write sets them.
                    excelCell.NumberFormat = "@";
                    rowData[columnIndex - 1] = value;
                    RangeFormatter.ApplyFormat(excelCell, headerElement);
                    if (!headerElement.HasAttribute("horizontalAlign"))
                    {
                        // Centering and the gray fill below are defaults, applied only when the
                        // header element has no attribute of its own for them.
                        excelCell.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                    }
                    if (!headerElement.HasAttribute("backColor"))
                    {
                        Interior interior = excelCell.Interior;
                        comObjectReleaser.Add(interior);
                        interior.Color = RangeFormatter.GetRGBValueFromColor(Color.FromArgb(255, 180, 180, 180));
                    }
                    columnIndex++;
                }
                headerData.Add(rowData);
                int bandHierarchy = GetHierarchyLevelOfBand(bandInfo.BandElement);
                // The header fill reaches left into the hierarchy columns by the band's distance
                // from the deepest level. E.g. depth 2, band level 1 and startColumn 3 fill column
                // 2; a top-level band fills columns 1 and 2; the deepest band fills none.
                int firstColumnIndex = startColumn - (maxHierarchy - bandHierarchy);

                // The color is read from the first header cell after formatting, so the fill
                // matches it whether backColor came from the XML or from the default gray.
                Range headerCell = GetCell(startRow, startColumn);
                comObjectReleaser.Add(headerCell);
                Interior headerCellInterior = headerCell.Interior;
                comObjectReleaser.Add(headerCellInterior);
                for (int columnIndexToColor = firstColumnIndex; columnIndexToColor < startColumn; columnIndexToColor++)
                {
                    Range fillCell = GetCell(startRow, columnIndexToColor);
                    comObjectReleaser.Add(fillCell);
                    Interior fillCellInterior = fillCell.Interior;
                    comObjectReleaser.Add(fillCellInterior);
                    fillCellInterior.Color = headerCellInterior.Color;
                }
            }
            return headerData;
        }

        /// <summary>
        /// For every column of the band, formats a block rowCount rows tall: the number format
        /// comes from the DataType and Format elements, wrapping from CellMultiLine, and the rest
        /// from CellAppearance. Each column needs a DataType element. If Type.GetType cannot
        /// resolve its text, columnType is null and no number format is set.
        /// </summary>
        private void ApplyBandFormats(BandInfo bandInfo, int startRow, int startColumn, int rowCount)
        {
            using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
            {
                int columnIndex = startColumn;

                foreach (XmlElement columnElement in bandInfo.ColumnElements)
                {
                    Range range = GetRange(startRow, columnIndex, rowCount, 1);
                    comObjectReleaser.Add(range);
                    XmlElement dataTypeElement = (XmlElement)columnElement.SelectSingleNode("./DataType");
                    Type columnType = System.Type.GetType(dataTypeElement.InnerText);
                    XmlElement formatElement = (XmlElement)columnElement.SelectSingleNode("./Format");
                    string format = formatElement != null ? formatElement.InnerText : null;
                    SetNumberFormat(format, range, columnType);

                    XmlElement cellMultiLineElement = (XmlElement)columnElement.SelectSingleNode("./CellMultiLine");
                    if (cellMultiLineElement != null)
                    {
                        bool multiLine = Convert.ToBoolean(cellMultiLineElement.InnerText, CultureInfo.InvariantCulture);
                        range.WrapText = multiLine;
                    }
                    XmlElement cellAppearanceElement = (XmlElement)columnElement.SelectSingleNode("./CellAppearance");
                    if (cellAppearanceElement != null)
                    {
                        RangeFormatter.ApplyFormat(range, cellAppearanceElement);
                    }
                    columnIndex++;
                }
            }
        }

        /// <summary>
        /// Writes one Rows block: the band header (left out for group-by rows), then each row with
        /// its child rows. It returns all of their value arrays. When rows are group-by rows or the
        /// band is nested, the whole block, header included, becomes one outline group. E.g. a
        /// nested band with its header on row 10 and three single rows is grouped over rows 10 to
        /// 13.
        /// </summary>
        private ArrayList WriteGridRows(XmlElement rowsElement, int startRow, int startColumn, Dictionary<int, BandInfo> bands, int maxHierarchy, bool areGroupByRows)
        {
            ArrayList output = new ArrayList();

            int rowIndex = startRow;
            int rowCount = 0;
            int bandIndex = Convert.ToInt32(rowsElement.GetAttribute("bandIndex"), CultureInfo.InvariantCulture);
            BandInfo bandInfo = bands[bandIndex];

            if (areGroupByRows == false)
            {
                ArrayList headerRow = WriteBandHeader(bandInfo, rowIndex, startColumn, maxHierarchy);
                output.AddRange(headerRow);
                rowCount += headerRow.Count;
                rowIndex += rowCount;
            }

            int bandHierarchy = GetHierarchyLevelOfBand(bandInfo.BandElement);

            XmlNodeList rowElements = rowsElement.SelectNodes("./Row");
            bool isLastBand = true;

            // For the band whose index equals bands.Count - 1, and only when it has rows, the
            // formats are applied once to the whole block. isLastBand is then false, so
            // WriteGridRow skips formatting each row; every other band is formatted row by row.
            if (bandIndex == bands.Count - 1)
            {
                if (rowElements.Count != 0)
                {
                    isLastBand = false;

                    ApplyBandFormats(bandInfo, rowIndex, startColumn, rowElements.Count);
                }
            }

            foreach (XmlElement rowElement in rowElements)
            {
                ArrayList row = WriteGridRow(bandInfo, rowElement, rowIndex, startColumn, bands, maxHierarchy, isLastBand);

                output.AddRange(row);
                rowCount += row.Count;
                // The next row is placed after everything written so far, child rows included,
                // because row.Count counts them.
                rowIndex = startRow + rowCount;
            }

            if (areGroupByRows == true || bandHierarchy != 0)
            {
                GroupRows(startRow, rowCount);
            }
            return output;
        }

        /// <summary>
        /// Builds the value array for one sheet row and formats its cells directly. It then writes
        /// the row's child Rows blocks directly below it through WriteGridRows. The returned list
        /// holds this row first and then every descendant row in sheet order. A group-by row passes
        /// that flag on, so its child blocks get no header and are grouped.
        /// </summary>
        private ArrayList WriteGridRow(BandInfo bandInfo, XmlElement rowElement, int startRow, int startColumn, Dictionary<int, BandInfo> bands, int maxHierarchy, bool applyBandFormatsPerRow)
        {
            ArrayList output = new ArrayList();

            ArrayList rowData = new ArrayList(MaxColumnCount);
            for (int i = 0; i < MaxColumnCount; i++)
            {
                rowData.Add(null);
            }

            // Starts at 1 to count this row, so the first child block begins on the row below.
            int subRowCount = 1;
            using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
            {
                if (applyBandFormatsPerRow)
                {
                    ApplyBandFormats(bandInfo, startRow, startColumn, 1);
                }

                int columnIndex = startColumn;

                bool isGroupByRow = false;

                if (rowElement.HasAttribute("isGroupByRow") && Convert.ToBoolean(rowElement.GetAttribute("isGroupByRow"), CultureInfo.InvariantCulture))
                {
                    isGroupByRow = true;
                    // A group-by row shows only its text attribute, in the first data column, in
                    // plain unstyled font.
                    Range excelCell = GetCell(startRow, columnIndex);
                    comObjectReleaser.Add(excelCell);
                    Microsoft.Office.Interop.Excel.Font font = excelCell.Font;
                    comObjectReleaser.Add(font);
                    string groupText = rowElement.GetAttribute("text");

                    excelCell.NumberFormat = "@";
                    rowData[columnIndex - 1] = groupText;
                    excelCell.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    excelCell.VerticalAlignment = XlVAlign.xlVAlignBottom;

                    font.Bold = false;
                    font.Italic = false;
                    font.Underline = false;
                    font.Strikethrough = false;
                }
                else
                {
                    XmlNodeList cellElements = rowElement.SelectNodes("./Cell");
                    foreach (XmlElement cellElement in cellElements)
                    {
                        string strVal = cellElement.InnerText;
                        // An empty cell takes the column's NullText attribute when there is one.
                        if (string.IsNullOrEmpty(strVal))
                        {
                            XmlElement columnElement = bandInfo[columnIndex - startColumn];
                            if (columnElement.HasAttribute("NullText"))
                            {
                                strVal = columnElement.GetAttribute("NullText");
                            }
                        }
                        strVal = SharedUtility.GetVbaString(strVal);
                        object objVal = strVal;

                        string dataType = cellElement.GetAttribute("DataType");
                        // Unless the cell says DataType "string", a decimal column turns the text
                        // into a decimal value; any other cell keeps its text.
                        if (string.IsNullOrEmpty(dataType) || dataType != "string")
                        {
                            object objDecimalVal = null;
                            if (MapToDecimal(strVal, bandInfo[columnIndex - startColumn], out objDecimalVal) && objDecimalVal != null)
                            {
                                objVal = objDecimalVal;
                            }
                        }

                        rowData[columnIndex - 1] = objVal;

                        // Any attribute on the cell, DataType included, causes the cell to be
                        // formatted here.
                        if (cellElement.HasAttributes)
                        {
                            Range excelCell = GetCell(startRow, columnIndex);
                            RangeFormatter.ApplyFormat(excelCell, cellElement);
                            comObjectReleaser.Add(excelCell);
                        }
                        columnIndex++;
                    }
                }

                XmlNodeList childRowElements = rowElement.SelectNodes("./Rows");

                int bandHierarchy = GetHierarchyLevelOfBand(bandInfo.BandElement);
                // The "+" marker column lies left of the data by the band's distance from the
                // deepest level. E.g. depth 2 and startColumn 3 give column 1 for level 0 and
                // column 2 for level 1.
                int groupColumn = startColumn - (maxHierarchy - bandHierarchy);
                if (!isGroupByRow && childRowElements.Count > 0)
                {
                    Range groupCell = GetCell(startRow, groupColumn);
                    comObjectReleaser.Add(groupCell);
                    groupCell.NumberFormat = "@";
                    rowData[groupColumn - 1] = "+";
                }

                // Rows of bands above the deepest level, and group-by rows, merge cells so their
                // text spans the unused hierarchy columns. Example: level 0, depth 2, startColumn
                // 3, with children: "+" in column 1 and a merge of columns 2 to 3. Without
                // children the merge covers columns 1 to 3. A group-by row merges from its first
                // data column to the last column of its band.
                if (bandHierarchy != maxHierarchy || isGroupByRow)
                {
                    int mergeStartColumn = groupColumn;
                    if (childRowElements.Count > 0)
                    {
                        mergeStartColumn = groupColumn + 1;
                    }
                    int mergeEndColumn = startColumn;
                    if (isGroupByRow)
                    {
                        mergeEndColumn = startColumn + bandInfo.ColumnCount - 1;
                    }
                    if (mergeStartColumn != mergeEndColumn)
                    {
                        Range textRange = GetRange(startRow, mergeStartColumn, 1, mergeEndColumn - mergeStartColumn + 1);
                        comObjectReleaser.Add(textRange);
                        textRange.MergeCells = true;
                        // A merged range shows only its top-left value, so the value of the first
                        // data column is moved to its start where the merge begins left of it.
                        if (mergeStartColumn < startColumn)
                        {
                            rowData[mergeStartColumn - 1] = rowData[startColumn - 1];
                            rowData[startColumn - 1] = null;
                        }
                    }
                }
                output.Add(rowData);

                foreach (XmlElement childRowElement in childRowElements)
                {
                    // Child blocks follow one another; e.g. this row on 10, a first block of
                    // header plus 2 rows on 11 to 13, and the next block from 14.
                    ArrayList subRowData = WriteGridRows(childRowElement, startRow + subRowCount, startColumn, bands, maxHierarchy, isGroupByRow);
                    output.AddRange(subRowData);
                    int subRowsWritten = subRowData.Count;
                    subRowCount += subRowsWritten;
                }
            }
            return output;
        }

        /// <summary>
        /// Looks up the DataType child element of the column and converts only for decimal or
        /// nullable decimal. Parsing uses SourceCulture, so with a German culture "1.234,5" gives
        /// 1234.5. It returns false with a null value for empty text, other types, or text that
        /// fails to parse.
        /// </summary>
        private bool MapToDecimal(string strVal, XmlElement columnElement, out object objValue)
        {
            bool retVal = false;
            string dataType = null;
            if (string.IsNullOrEmpty(strVal) == false && columnElement.HasChildNodes == true)
            {
                foreach (XmlNode xNode in columnElement.ChildNodes)
                {
                    if (xNode.Name == "DataType")
                    {
                        dataType = xNode.InnerText;
                    }
                }

            }
            objValue = null;
            if (!string.IsNullOrEmpty(dataType))
            {
                if (dataType == typeof(decimal).FullName || dataType == typeof(decimal?).FullName)
                {
                    decimal decValue;
                    if (decimal.TryParse(strVal, NumberStyles.Number, SourceCulture, out decValue))
                    {
                        objValue = decValue;
                        retVal = true;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes the caption as bold, left-aligned text and merges it over columnCount cells. It
        /// always returns 1, the single row it uses.
        /// </summary>
        private int WriteCaption(string caption, int startRow, int startColumn, int columnCount)
        {
            using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
            {
                Range excelCell = GetCell(startRow, startColumn);
                comObjectReleaser.Add(excelCell);
                excelCell.NumberFormat = "@";
                excelCell.Value2 = caption;
                Microsoft.Office.Interop.Excel.Font font = excelCell.Font;
                comObjectReleaser.Add(font);
                excelCell.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                excelCell.VerticalAlignment = XlVAlign.xlVAlignBottom;

                font.Bold = true;
                font.Italic = false;
                font.Underline = false;
                font.Strikethrough = false;
                Range textRange = GetRange(startRow, startColumn, 1, columnCount);
                comObjectReleaser.Add(textRange);
                textRange.MergeCells = true;
            }
            return 1;
        }

        /// <summary>
        /// Reads Application.Version once and parses it with en-US rules, so "16.0" gives 16
        /// whatever the thread culture is. Zero means not read yet, so it is read again on later
        /// calls if no Application was available.
        /// </summary>
        private decimal VersionNr
        {
            get
            {
                if (m_VersionNr == 0 && this.m_Worksheet != null && this.m_Worksheet.Application != null)
                {
                    var numberFormat = new System.Globalization.CultureInfo("en-US");
                    var versionString = this.m_Worksheet.Application.Version;
                    m_VersionNr = Convert.ToDecimal(versionString, numberFormat);
                }
                return m_VersionNr;
            }
        }

        /// <summary>
        /// All worksheet access in this class goes through here, given the top-left cell and a size
        /// in rows and columns.
        /// </summary>
        private Range GetRange(int row, int column, int rowCount, int columnCount)
        {
            return SharedUtility.GetRangeByTopLeft(this.m_Worksheet, row, column, rowCount, columnCount);
        }

        private Range GetCell(int row, int column)
        {
            return GetRange(row, column, 1, 1);
        }

        /// <summary>
        /// String columns get the text format "@" and numeric columns a format derived from the
        /// value format. Any other type, or a type that could not be resolved, keeps its existing
        /// number format.
        /// </summary>
        private static void SetNumberFormat(string format, Range columnRange, Type columnType)
        {
            if (columnType == typeof(string))
            {
                columnRange.NumberFormat = "@";
            }
            else
            {
                bool isNumerical =
                        columnType == typeof(int) ||
                        columnType == typeof(int?) ||
                        columnType == typeof(float) ||
                        columnType == typeof(float?) ||
                        columnType == typeof(double) ||
                        columnType == typeof(double?) ||
                        columnType == typeof(decimal) ||
                        columnType == typeof(decimal?);
                string numberFormat = GetNumberFormatFromValueFormat(format, columnType);
                if (isNumerical)
                {
                    columnRange.NumberFormat = numberFormat;
                }
            }
        }

        /// <summary>
        /// A missing format, or one starting with a letter, falls back to "#0" for int and to
        /// "#,##0.00" for every other type. Otherwise . , 0 # are kept, letters are escaped,
        /// whitespace becomes an escaped space, and the first ';' is followed by '-'; every other
        /// character is dropped. Example: "0.0 kg" becomes "0.0\ \k\g".
        /// </summary>
        private static string GetNumberFormatFromValueFormat(string valueFormat, Type columnType)
        {
            if (string.IsNullOrEmpty(valueFormat) || char.IsLetter(valueFormat[0]))
            {
                // Formatstring not defined or only outline of format is given then returning default format for column type.
                if (columnType == typeof(int) ||
                    columnType == typeof(int?))
                {
                    return "#0";
                }
                return "#,##0.00";
            }
            string numStr = ".,0#";
            string retVal = "";
            int semikolonCount = 0;
            char[] chars = valueFormat.ToCharArray();
            foreach (char c in chars)
            {
                if (numStr.Contains(c.ToString()))
                {
                    retVal += c.ToString();
                }
                else if (char.IsLetter(c))
                {
                    retVal += "\\" + c.ToString();
                }
                else if (char.IsWhiteSpace(c))
                {
                    retVal += "\\ ";
                }
                else if (c.Equals(';'))
                {
                    semikolonCount++;
                    retVal += c.ToString();
                    if (semikolonCount == 1)
                    {
                        retVal += "-"; // format negative number with "-" in front
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Deepest nesting among the given bands; empty input or only top-level bands give 0.
        /// </summary>
        private int GetMaxHierarchyLevel(IEnumerable bandElements)
        {
            int maxHierarchyLevel = 0;
            foreach (XmlElement bandElement in bandElements)
            {
                int hierarchyLevel = GetHierarchyLevelOfBand(bandElement);
                maxHierarchyLevel = hierarchyLevel > maxHierarchyLevel ? hierarchyLevel : maxHierarchyLevel;
            }
            return maxHierarchyLevel;
        }

        /// <summary>
        /// Counts the parentBandIndex links up to a top-level band, looking each parent up among
        /// the sibling Band elements. E.g. band 2 with parent 1, whose parent is 0, gives 2. Each
        /// parentBandIndex must name an existing sibling.
        /// </summary>
        private int GetHierarchyLevelOfBand(XmlElement bandElement)
        {
            if (bandElement.HasAttribute("parentBandIndex"))
            {
                string parentBandIndex = bandElement.GetAttribute("parentBandIndex");
                XmlElement parentBand = (XmlElement)(((XmlElement)bandElement.ParentNode).SelectSingleNode("./Band[@bandIndex='" + parentBandIndex + "']"));
                return 1 + GetHierarchyLevelOfBand(parentBand);
            }
            return 0;
        }

        /// <summary>
        /// Groups rows startRow to startRow + rowCount - 1 into one outline group. Calls for nested
        /// bands group parts of a block that is already grouped, so Excel shows them as deeper
        /// outline levels.
        /// </summary>
        private void GroupRows(int startRow, int rowCount)
        {
            using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
            {
                Range groupRange = GetRange(startRow, 1, rowCount, 1);
                comObjectReleaser.Add(groupRange);
                Range groupedRows = groupRange.Rows;
                comObjectReleaser.Add(groupedRows);
                groupedRows.Group();
            }
        }

        private _Worksheet m_Worksheet;
        private SheetDescription m_SheetDescription;

        /// <summary>
        /// Culture used to parse decimal cell texts and handed to the writers that build the
        /// descriptions.
        /// </summary>
        private System.Globalization.CultureInfo SourceCulture;

        /// <summary>
        /// Set by ExportGrid for each grid before any row is built. It is the size of every row
        /// array and the width of every bulk-write portion.
        /// </summary>
        private int MaxColumnCount;
        /// <summary>
        /// Cache for VersionNr; zero means the version has not been read.
        /// </summary>
        private decimal m_VersionNr;
    }
}
