/*
 * Lays out a printed table from an ExtendedGrid that wraps an Infragistics UltraGrid.
 * RunGridModusDirectExtendedGrid reads the print settings from the XML layout, takes the row
 * colors and group/sort information from the grid, and collects every visible column of the first
 * band into m_ColumnsNoMaxSize. MakeColumnInfoReady depends on that state. It measures cell,
 * header, group and summary texts with the printer Graphics, may lower the font size or stretch
 * widths over several passes, and builds m_ColumnsFinal. That list holds the columns split over
 * horizontal pages, with filler space columns and repeated fixed columns. The two helper objects
 * created in the constructor receive this instance and read its internal fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Data;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using static Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Style;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Torderel.Framework.Windows.Controls;
using Border = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Border;
using MergedCellStyle = Torderel.Framework.Windows.Controls.MergedCellStyle;
using Torderel.Framework.Data.DataObjects;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// All methods share state through instance fields. m_groupSumInHeader and m_groupSumInFooter
    /// are only ever set to true, and m_IndexSpaceFields only grows, so an instance that is run
    /// again keeps those values from the earlier run.
    /// </summary>
    public class IrwDruckGenerateRdlTabDirektDruck
    {
        #region PrivateMembers

        /// <summary>
        /// RDL color strings for the normal and the alternating detail row, taken from the grid by
        /// GetRowColorsExtGrid.
        /// </summary>
        internal string m_RowBackColor;
        internal string m_RowAlternateBackColor;

        /// <summary>
        /// Set by GetVisibleColumnsExtGrid when any visible column or its group header is fixed;
        /// only then does RunGridModusDirectExtendedGrid call SetLastFixedColumn.
        /// </summary>
        private bool m_HasFixedColumns;
        /// <summary>
        /// Compared with each summary key in CheckSummarySettingsAndGetMaxLength. A footer summary
        /// whose key matches is measured against the lookup column "ExtraDescription" and fills
        /// m_ExtraDescriptionMaxLength instead of becoming a column's footer field.
        /// </summary>
        internal string m_ExtraDescriptionKey = "";

        /// <summary>
        /// Running number handed to each space column; AddSpaceColumn increments it after every
        /// insert and nothing in this class resets it, so later space columns get higher numbers.
        /// </summary>
        private int m_IndexSpaceFields;
        /// <summary>
        /// The header row height is measured once from a sample text, the tablix header height from
        /// the column captions, and the detail row height from every measured cell.
        /// GetMaxColumnsLengthExtGrid sets all three back to zero before each measuring pass.
        /// </summary>
        internal float m_heightHeaderRow;
        internal float m_heightTablixHeaderRow;
        internal float m_heightTablixDetailRow;

        /// <summary>
        /// Read through SizeToDouble, which drops the last two characters, so each value must end
        /// in a two-character unit. Top and bottom are added to every measured height and left and
        /// right to every measured width, e.g. 0.2 + 0.2 and 1 + 1.
        /// </summary>
        internal string m_AttrPaddingTop = "0.2mm";
        internal string m_AttrPaddingBottom = "0.2mm";
        internal string m_AttrPaddingLeft = "1mm";
        internal string m_AttrPaddingRight = "1mm";

        /// <summary>
        /// Both are parsed by SizeToDouble in LoopFontSize. The first is multiplied by the number
        /// of groups including the total; the second, recalculated by SetLengthColForVisibleGruwe
        /// on each pass, is added once.
        /// </summary>
        internal string m_LengthInvisibleGruwe = "0mm";
        internal string m_LengthColForVisibleGruwe = "0mm";
        /// <summary>
        /// When true, header and footer summaries store the summary key, which names a column of
        /// the lookup table, instead of an RDL aggregate expression. Custom summaries take that
        /// route even when it is false.
        /// </summary>
        internal bool m_groupArtLookupGroup = true;

        #endregion PrivateMembers

        #region InternalMembers

        /// <summary>
        /// Source columns keyed by DisplayIndex times 100, built once per
        /// RunGridModusDirectExtendedGrid. The width passes work on clones, so measured widths
        /// never flow back into this list.
        /// </summary>
        private System.Collections.SortedList m_ColumnsNoMaxSize;
        /// <summary>
        /// Widest "ExtraDescription" lookup text plus the group indent; SetLengthColForVisibleGruwe
        /// compares it with the width of the leading columns.
        /// </summary>
        internal SizeF m_ExtraDescriptionMaxLength;
        /// <summary>
        /// Built from the grid, the merge groups and the data source. It supplies the sort fields
        /// for merged cells and the group and sum counts used in the width calculation.
        /// </summary>
        internal GroupSortInformation m_GroupSortInformation;
        internal object m_extGrid;
        /// <summary>
        /// Result of MakeColumnInfoReady: the kept columns in key order, plus space columns and
        /// repeated fixed columns, whose keys fall between the original multiples of 100.
        /// </summary>
        internal System.Collections.SortedList m_ColumnsFinal;
        /// <summary>
        /// Set when any summary shows in the header or footer; m_groupSumInHeader also makes
        /// GetGroupTextMaxLength append the extra description to each group text.
        /// </summary>
        internal bool m_groupSumInHeader;
        internal bool m_groupSumInFooter;
        internal IJobDefinition m_JobDefinition;

        /// <summary>
        /// Deserialized in GetTabellenDirektDruckSettings. LoopFontSize lowers its FontSize in
        /// place, so a reduced size carries into later passes and later calls.
        /// </summary>
        internal TabellenDirektDruckSettings m_SettingsTDD;
        internal bool m_HasHeaderGroup;
        /// <summary>
        /// Number of horizontal pages found by the last pass of LoopFontSize; it restarts at 1 on
        /// each pass and grows at each page break.
        /// </summary>
        internal int m_SeitenAnzahlHorizontal;

        #endregion InternalMembers

        #region PublicMembers
        
        /// <summary>
        /// Created in the constructor with this instance; its HideTotalRow decides whether total
        /// rows are skipped when summary widths are measured.
        /// </summary>
        private readonly GenerateRdlDocTabDirektDruck m_GenerateRdlDocTabDirektDruck;
        public GenerateRdlDocTabDirektDruck GenerateRdlDocTabDirektDruck
        {
            get { return m_GenerateRdlDocTabDirektDruck; }
        }

        private readonly GenerateDataListsTabDirektDruck m_GenerateDataListsTabDirektDruck;
        public GenerateDataListsTabDirektDruck GenerateDataListsTabDirektDruck
        {
            get { return m_GenerateDataListsTabDirektDruck; }
        }
        /// <summary>
        /// Write-only. The list is handed to the GroupSortInformation constructor inside
        /// RunGridModusDirectExtendedGrid, so it has to be set before that call to take effect.
        /// </summary>
        public List<System.Collections.Generic.List<string>> MergeGroupList
        {
            set { m_MergeGroupList = value; }
        }
        /// <summary>
        /// Optional per-column overrides looked up by field name. When null, GetColumnsProperties
        /// changes nothing and GetMaxColumnLength finds no SpecificColProp.
        /// </summary>
        private SpecificColumnSettings m_SpecificColumnSettings;

        public SpecificColumnSettings SpecificColumnSettings
        {
            get { return m_SpecificColumnSettings; }
            set { m_SpecificColumnSettings = value; }
        }

        #endregion PublicMembers

        private List<List<string>> m_MergeGroupList;

        #region Constructors

        /// <summary>
        /// Both helpers get a reference to this object, so they see the same settings and column
        /// lists once the public methods have filled them.
        /// </summary>
        public IrwDruckGenerateRdlTabDirektDruck()
        {
            m_GenerateDataListsTabDirektDruck = new GenerateDataListsTabDirektDruck(this);
            m_GenerateRdlDocTabDirektDruck = new GenerateRdlDocTabDirektDruck(this);
        }

        #endregion

        #region PublicMehtods

        /// <summary>
        /// The order of steps matters. Settings are read first because column collection tests
        /// CalcColumnsWidth. The group/sort information must exist before columns are collected,
        /// because merged-cell handling calls IsFieldSorted. Column overrides run after collection
        /// so they replace the defaults set there.
        /// </summary>
        public void RunGridModusDirectExtendedGrid(XPathNavigator navEngineLayout,
                                                   IJobDefinition jobDefinition,  
                                                   object extGrid, 
                                                   Graphics grprinterWork,
            IList dataSourceList)
        {
                // Cleared on every run because GetVisibleColumnsExtGrid only ever sets them to
                // true.
                m_HasHeaderGroup = false;
                m_HasFixedColumns = false;
            m_JobDefinition = jobDefinition;
            m_extGrid = extGrid;

                // navEngineLayout must hold a "DruckLayout" node with a
                // "tabellenDirektDruckSettings" child; otherwise the settings read fails on a null
                // navigator.
                XPathNavigator navEinstellungenDruck = navEngineLayout.SelectSingleNode("DruckLayout");
                GetTabellenDirektDruckSettings(navEinstellungenDruck);
                GetRowColorsExtGrid();
        m_GroupSortInformation = new GroupSortInformation(extGrid, m_MergeGroupList, dataSourceList);
                GetVisibleColumnsExtGrid();
                GetColumnsProperties();
                // Only fixed columns need the last-fixed marker, so the walk is skipped when none
                // were found.
                if (m_HasFixedColumns)
                {
                    SetLastFixedColumn();
                }
        }

        /// <summary>
        /// Copies per-field settings into each collected column. ColumnInfo is a reference type, so
        /// changes made through the cast write into the objects stored in m_ColumnsNoMaxSize.
        /// CanGrow flags are overridden only in automatic width mode; otherwise the values from
        /// GetVisibleColumnsExtGrid stay.
        /// </summary>
        private void GetColumnsProperties()
        {
            if (this.SpecificColumnSettings == null)
            {
                return;
            }

            foreach (DictionaryEntry dictionaryEntry in m_ColumnsNoMaxSize)
            {
                var dictColumn = (ColumnInfo)dictionaryEntry.Value;
                // Looked up by NameField, which at this point equals the grid column key; a null
                // result leaves the column unchanged.
                var colProps = this.SpecificColumnSettings.GetColumnProperties(dictColumn.NameField);

                if (colProps != null)
                {
                    dictColumn.SpecificColProp = colProps;
                    if (m_SettingsTDD.CalcColumnsWidth)
                    {
                        dictColumn.CanGrowHeader = colProps.CanGrowHeader;
                        dictColumn.CanGrowData = colProps.CanGrowData;
                    }
                }
            }
        }

        #endregion PublicMehtods

        #region PrivateMethodes

        /// <summary>
        /// Walks the columns of the bands from MakeGridBands, skips hidden ones and turns each into
        /// a ColumnInfo with header group, position, width, merge, font, border, color, alignment,
        /// fixed state, value list and CanGrow settings. The entry key is the display position
        /// times 100, so two columns that end up with the same position make SortedList.Add throw
        /// an ArgumentException.
        /// </summary>
        private void GetVisibleColumnsExtGrid()
        {
            var bands = MakeGridBands(m_extGrid);
            var exGrid = m_extGrid as ExtendedGrid;
            var i = 0;
            m_ColumnsNoMaxSize = new System.Collections.SortedList();

            foreach (UltraGridBand proBand in bands)
            {
                foreach (UltraGridColumn propColumn in proBand.Columns)
                {
                        if (!propColumn.HiddenResolved)
                        {
                            var columnInfo = new ColumnInfo();

                            // GroupHeader
                            if (propColumn.Header.Group != null)
                            {
                                // A column inside a group gets the group's caption (empty when
                                // null) and key; GetMaxColumnLength uses the key to find the
                                // adjacent columns that share one group header.
                                if (propColumn.Header.Group.Header != null)
                                {
                                    if (propColumn.Header.Group.Header.Caption != null)
                                    {
                                        columnInfo.NameGroupHeader = propColumn.Header.Group.Header.Caption;
                                    }
                                    else
                                    {
                                        columnInfo.NameGroupHeader = String.Empty;
                                    }

                                    columnInfo.KeyGroupHeader = propColumn.Header.Group.Key; 

                                    // Any grouped column turns on group header handling for the
                                    // whole table; this is what enables the group-width widening
                                    // in GetMaxColumnLength.
                                    m_HasHeaderGroup = true;
                                    if (propColumn.Group != null &&
                                        propColumn.Group.Header != null &&
                                        propColumn.Group.Header.Appearance != null &&
                                        propColumn.Group.Header.Appearance.FontData != null &&
                                        propColumn.Group.Header.Appearance.FontData.Bold ==
                                        DefaultableBoolean.True)
                                    {
                                        columnInfo.BoldGroupHeader = true;
                                    }
                                    else
                                    {
                                        columnInfo.BoldGroupHeader = false;
                                    }
                                }
                            }

                            // Grouped columns take their position within the band, all others
                            // their plain visible position; either one is multiplied by 100
                            // further down before it becomes the key.
                            if (propColumn.Group == null)
                            {
                                columnInfo.DisplayIndex = propColumn.Header.VisiblePosition;
                            }
                            else
                            {
                                columnInfo.DisplayIndex = propColumn.Header.VisiblePositionWithinBand;
                            }

                            columnInfo.NameDataField = propColumn.Key;
                            columnInfo.NameField = columnInfo.NameDataField;
                            columnInfo.NameHeader = propColumn.Header.Caption;

                            // In manual width mode the grid width becomes the fixed maximum width;
                            // in automatic mode SizeMax stays as created and is filled later by
                            // measuring.
                            if (!m_SettingsTDD.CalcColumnsWidth)
                            {
                                //in 1/100 inch
                                var widthLength = propColumn.Width;
                                // The width is divided by 3.77952755910, e.g. a grid width of 378
                                // gives about 100.01.
                                var widthMM = widthLength / 3.77952755910;
                                columnInfo.SizeMax = new SizeF((float)widthMM, columnInfo.SizeMax.Height);
                            }

                            // MergeCells
                            GridColumn dditGridColumn = GridElementGenerator.GetGridColumn(propColumn); 
                            // ggf. MergedCellStyle aus der Spalte oder aus dem Grid lesen
                            MergedCellStyle mergedCellStyle = exGrid.MergedCellStyle;
                            // A column-level MergeAllCells or MergeInGroup overrides the grid-wide
                            // style; any other column value falls back to the grid setting.
                            if ((dditGridColumn.MergedCellStyle == MergedCellStyle.MergeAllCells ||
                                 dditGridColumn.MergedCellStyle == MergedCellStyle.MergeInGroup))
                            {
                                mergedCellStyle = dditGridColumn.MergedCellStyle;
                            }
                            // MergeAllCells always hides repeated values. MergeInGroup does so
                            // only when the field is one of the sort fields, checked through
                            // m_GroupSortInformation.
                            if (mergedCellStyle == MergedCellStyle.MergeAllCells)
                            {
                                columnInfo.ColHideDuplicates = true;
                            }
                            else if (mergedCellStyle == MergedCellStyle.MergeInGroup && IsFieldSorted(
                                                                                            columnInfo.NameField))
                            {
                                columnInfo.ColHideDuplicates = true;
                            }
                            else
                            {
                                columnInfo.ColHideDuplicates = false;
                            }

                            // evtl. Libelle aus der Extension lesen
                            GridColumn extension = dditGridColumn;

                                // The bold, italic and underline flags are copied one to one from
                                // the column extension.
                                if (extension.Bold)
                                {
                                    columnInfo.ColBold = true;
                                }
                                else
                                {
                                    columnInfo.ColBold = false;
                                }

                                if (extension.Italic)
                                {
                                    columnInfo.ColItalic = true;
                                }
                                else
                                {
                                    columnInfo.ColItalic = false;
                                }

                                if (extension.Underline)
                                {
                                    columnInfo.ColUnderline = true;
                                }
                                else
                                {
                                    columnInfo.ColUnderline = false;
                                }

                                if (extension.CaptionBold)
                                {
                                    //This property can currently not be used in the RDL report
                                }

                                // Borders default to none with no color; only the three styles
                                // tested below produce a border.
                                columnInfo.ColBorderColor = "";
                                columnInfo.ColBorderStyleLeft = Border.StyleEnum.None;
                                columnInfo.ColBorderStyleRight = Border.StyleEnum.None;

                                var borderStyleEnum = Border.StyleEnum.None;
                                // Line maps to Solid, Dotted to Dotted and Double to Double. The
                                // border goes on the left or the right side only; for any other
                                // BorderArea the style is computed but applied to neither side,
                                // though the color is still stored.
                                if (extension.BorderStyle == Torderel.Framework.Windows.Controls.BorderStyle.Line
                                    || extension.BorderStyle == Torderel.Framework.Windows.Controls.BorderStyle.Dotted
                                    || extension.BorderStyle == Torderel.Framework.Windows.Controls.BorderStyle.Double)
                                {
                                    if (extension.BorderStyle == Torderel.Framework.Windows.Controls.BorderStyle.Line)
                                    {
                                        borderStyleEnum = Border.StyleEnum.Solid;
                                    }
                                    else if (extension.BorderStyle == Torderel.Framework.Windows.Controls.BorderStyle.Dotted)
                                    {
                                        borderStyleEnum = Border.StyleEnum.Dotted;
                                    }
                                    else if (extension.BorderStyle == Torderel.Framework.Windows.Controls.BorderStyle.Double)
                                    {
                                        borderStyleEnum = Border.StyleEnum.Double;
                                    }

                                    // Assigning a Color to the RDLColor variable goes through a
                                    // user-defined conversion; Value then gives the RDL color
                                    // string.
                                    var rdlBorderColor = new RDLColor();
                                    rdlBorderColor = extension.BorderColor;
                                    columnInfo.ColBorderColor = rdlBorderColor.Value;

                                    var borderArea = extension.BorderArea;
                                    if (borderArea == Border3DSide.Left)
                                    {
                                        columnInfo.ColBorderStyleLeft = borderStyleEnum;
                                    }
                                    else if (borderArea == Border3DSide.Right)
                                    {
                                        columnInfo.ColBorderStyleRight = borderStyleEnum;
                                    }
                                }

                                // The back color stays empty unless the color has a name other
                                // than "0".
                                columnInfo.ColBackColor = "";
                                var backColor = extension.BackColor;
                                if (!string.IsNullOrEmpty(backColor.Name))
                                {
                                    if (extension.BackColor.Name != "0") //Transparent
                                    {
                                        var rdlBackColor = new RDLColor();
                                        rdlBackColor = extension.BackColor;
                                        columnInfo.ColBackColor = rdlBackColor.Value;
                                    }
                                }
                                // Alignments are mapped by name, so every CaptionAlignment and
                                // DataAlignment value needs a TextAlignEnum member of the same
                                // name; otherwise Enum.Parse throws an ArgumentException.
                                columnInfo.CaptionAlignment =
                                    (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), extension.CaptionAlignment.ToString());
                                columnInfo.DataAlignment =
                                    (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), extension.DataAlignment.ToString());

                            // A column counts as fixed if its extension is fixed or its group
                            // header is fixed; a non-fixed group header never clears a fixed
                            // column.
                            columnInfo.FixedCol = extension.Fixed;
                            if (propColumn.Group != null)
                            {
                                if (propColumn.Group.Header != null)
                                {
                                    if (propColumn.Group.Header.Fixed)
                                    {
                                        columnInfo.FixedCol = propColumn.Group.Header.Fixed;
                                    }
                                }
                            }
                            if (columnInfo.FixedCol)
                            {
                                m_HasFixedColumns = true;
                            }

                            // Both markers start false here; SetLastFixedColumn and LoopFontSize
                            // set them later.
                            columnInfo.LastFixedCol = false;
                            columnInfo.LastFieldOnPage = false;

                            // The factor 100 leaves room between neighbouring keys. A space column
                            // is added at a column's key plus 1 and repeated fixed columns at the
                            // following numbers, so columns at 300 and 400 can take inserts at
                            // 301, 302 and so on without clashing.
                            columnInfo.DisplayIndex = columnInfo.DisplayIndex * 100; //muss für den Hash rein

                            columnInfo.FormatStringGrid = extension.Format;

                            columnInfo.DataType = propColumn.DataType;
                            //ggf. ValueList
                            if (propColumn.ValueList != null)
                            {
                                // Builds a map from data value to display text. Items with a null
                                // data value are skipped, and for a repeated data value the first
                                // display text wins.
                                columnInfo.ValueList = new Dictionary<object, string>();
                                var valueList = propColumn.ValueList as ValueList;
                                foreach (ValueListItem valueListItem in valueList.ValueListItems)
                                {
                                        if (valueListItem.DataValue != null)
                                        {
                                            if (!columnInfo.ValueList.ContainsKey(valueListItem.DataValue))
                                            {
                                                columnInfo.ValueList.Add(valueListItem.DataValue, 
                                                    valueListItem.DisplayText);
                                            }
                                        }
                                }
                            }

                            // CanGrow

                            if (m_SettingsTDD.CalcColumnsWidth ||
                                (!m_SettingsTDD.CalcColumnsWidth && m_SettingsTDD.CanGrowHeaderColumnWidthList))
                            {
                                // Header growth is on in automatic width mode; in manual mode it
                                // is on only when CanGrowHeaderColumnWidthList is set. Data growth
                                // below follows the same rule with CanGrowDataColumnWidthList, and
                                // GetColumnsProperties may still replace both in automatic mode.
                                columnInfo.CanGrowHeader = true;
                            }
                            else
                            {
                                columnInfo.CanGrowHeader = false;
                            }

                            if (m_SettingsTDD.CalcColumnsWidth ||
                                (!m_SettingsTDD.CalcColumnsWidth && m_SettingsTDD.CanGrowDataColumnWidthList))
                            {
                                columnInfo.CanGrowData = true;
                            }
                            else
                            {
                                columnInfo.CanGrowData = false;
                            }


                            // The summary fields start cleared;
                            // CheckSummarySettingsAndGetMaxLength fills them on the clones during
                            // each width pass.
                            columnInfo.IsFieldCalculateInGroupHeader = false;
                            columnInfo.FormulaCalculateGroupHeader = "";
                            columnInfo.IsFieldCalculateInGroupFooter = false;
                            columnInfo.FormulaCalculateGroupFooter = "";


                            // Keyed by the scaled position, so m_ColumnsNoMaxSize enumerates the
                            // columns in print order.
                            m_ColumnsNoMaxSize.Add(columnInfo.DisplayIndex, columnInfo);
                            i++;
                        }
                }
            }
        }

        /// <summary>
        /// Linear search over the sort fields by name; a null sort list means that no field counts
        /// as sorted.
        /// </summary>
        private bool IsFieldSorted(string fieldName)
        {
            if (m_GroupSortInformation.SortInformationList == null) return false;
            foreach (SortInformation si in m_GroupSortInformation.SortInformationList)
            {
                if (fieldName == si.NameField)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the list in key order and marks each fixed column that is directly followed by a
        /// non-fixed one. With fixed, fixed, normal the second column is marked; if every column is
        /// fixed, no transition occurs and none is marked. The last column found this way is also
        /// written back with SetByIndex.
        /// </summary>
        private void SetLastFixedColumn()
        {
            var prevFixed = false;
            var i = 0;
            var indexLastFixed = -1;

            ColumnInfo columnInfo = new ColumnInfo();
            ColumnInfo lastFixedColumn = new ColumnInfo();
            foreach (DictionaryEntry e in m_ColumnsNoMaxSize)
            {
                columnInfo = (ColumnInfo)e.Value;
                // i - 1 is the previous entry's index because i counts the entries visited so far.
                if (prevFixed && !columnInfo.FixedCol)
                {
                    lastFixedColumn = (ColumnInfo)m_ColumnsNoMaxSize.GetByIndex(i - 1);
                    indexLastFixed = i-1;
                    lastFixedColumn.LastFixedCol = true;
                }
                prevFixed = columnInfo.FixedCol;
                i++;
            }

            if (indexLastFixed >= 0)
            {
                m_ColumnsNoMaxSize.SetByIndex(indexLastFixed, lastFixedColumn);
            }
        }

        /// <summary>
        /// Converts the grid's row and alternating row colors into RDL color strings. One specific
        /// alternate color name is replaced by Gainsboro before conversion. If a conversion throws,
        /// White is used for the normal row and Gainsboro for the alternating row.
        /// </summary>
        private void GetRowColorsExtGrid()
        {
            var extGrid = m_extGrid as ExtendedGrid;
            Color cellColor = extGrid.RowBackColor;
            Color cellalternateColor = extGrid.RowAlternateBackColor;

            //Graue TablixZeilenkonvertierung für Word-RDL-Report durchführen
            if (cellalternateColor.Name == "fff5f5f5")
                cellalternateColor = Color.Gainsboro;

            var rdlCellForeColor = new RDLColor();
            try
            {
                rdlCellForeColor = cellColor;
            }
            catch (Exception)
            {
                cellColor = Color.White;
                rdlCellForeColor = cellColor;
            }

 
            m_RowBackColor = rdlCellForeColor.Value;

            var rdlCellAlternateColor = new RDLColor();
            try
            {
                rdlCellAlternateColor = cellalternateColor;
            }
            catch (Exception)
            {
                cellalternateColor = Color.Gainsboro;
                rdlCellAlternateColor = cellalternateColor;
            }

            m_RowAlternateBackColor = rdlCellAlternateColor.Value;
        }


        #region tabelle

        /// <summary>
        /// Finishes the column layout after RunGridModusDirectExtendedGrid. With font reduction on
        /// and more than 100 rows shown, a first pass measures only 10 rows per column to settle
        /// the font size with less measuring; the full pass then measures every row, starting from
        /// that smaller size. Returns true when IsEmptyList rates m_ColumnsFinal as empty, false
        /// otherwise.
        /// </summary>
        public bool MakeColumnInfoReady(DataTable dataTableLookUp, 
        
            Graphics grprinterWork,
            int countRowsShowed)
        {
                // Working list passed into both LoopFontSize calls; each pass refills it with
                // clones, so the capacity argument is only a starting size.
                var columnsCalculate = new System.Collections.SortedList(m_ColumnsNoMaxSize.Count);

                using (new TimerHelper("MakeColumnInfoReadyReduce"))
                {
                    if (m_SettingsTDD.ReduceFontSize && countRowsShowed > 100)
                    {
                        LoopFontSize(columnsCalculate, dataTableLookUp,
                        
                            grprinterWork, false);
                    }
                }

                using (new TimerHelper("MakeColumnInfoReadyAll"))
                {
                    LoopFontSize(columnsCalculate, dataTableLookUp,
                    
                        grprinterWork, true);

                    if (IsEmptyList(m_ColumnsFinal))
                    {
                        return true;
                    }

                    return false;
                }
        }

        /// <summary>
        /// Each pass clones the source columns, measures summaries, cells, headers and group texts,
        /// then adds the kept columns one by one to m_ColumnsFinal. It tracks the width on the
        /// current page (widthColTotal) and over all pages (widthColMax). When a column overflows
        /// the page, the gap left on the previous page is filled and fixed columns can be repeated.
        /// With font reduction in automatic mode, passes repeat with a smaller font while the total
        /// exceeds WidthReport times SpecificPages; then one more pass may stretch widths to fill a
        /// single page.
        /// </summary>
        private void LoopFontSize(System.Collections.SortedList columnsCalculate, 
        
            DataTable dataTableLookUp, Graphics grprinterWork, bool allRows)
        {
            // The sampling pass measures only 10 visible rows per column; Int32.MaxValue means no
            // limit.
            var countRowsCheck = allRows ? Int32.MaxValue : 10;
            double widthColMax;
            double widthColTotal = 0;
            
            ColumnInfo columnInfo = new ColumnInfo();
            //zwischenspeicher für SpaceColumn
            ColumnInfo lastColumnInfo;
            ColumnInfo newColumnInfo;

            // nextTry repeats the pass loop; nextTryCW marks that the final stretch pass has
            // started, after which no further pass follows.
            var nextTry = true;
            var nextTryCW = false;
            var hasFixedColumn = false;
            // Factor applied to every measured width; it stays 1.0 until the stretch pass sets it.
            var prozColExpand = 1.0;
            double maxLen;
            // sizesADesc counts the entries already in m_ColumnsFinal before the current column,
            // including space and repeated fixed columns, so index sizesADesc - 1 is the column
            // just before it.
            var sizesADesc = 0;


            // Created once and reused; each pass clears it.
            if (m_ColumnsFinal == null)
            {
                m_ColumnsFinal = new System.Collections.SortedList(m_ColumnsNoMaxSize.Count);
            }

            while (nextTry)
            {
                // Starting from fresh clones on every pass keeps widths from a larger font or an
                // earlier stretch factor out of the next pass.
                columnsCalculate.Clear();
                m_ColumnsFinal.Clear();
                foreach (DictionaryEntry entry in m_ColumnsNoMaxSize)
                {
                    var columnRead = entry.Value as ColumnInfo;
                    var columnClone = columnRead.Clone();
                    columnsCalculate.Add(entry.Key, columnClone);
                }

                widthColMax = 0;
                widthColTotal = 0;
                m_SeitenAnzahlHorizontal = 1;

                nextTry = false;
                // Summaries come first because they can widen a column and because they set
                // m_groupSumInHeader, which GetGroupTextMaxLength reads further down.
                if (m_GroupSortInformation.HasGroups || m_GroupSortInformation.HasSums)
                {
                    CheckSummarySettingsAndGetMaxLength(columnsCalculate, dataTableLookUp, 
                    
                        prozColExpand, grprinterWork);
                }
                GetMaxColumnsLengthExtGrid(columnsCalculate, 
                
                    prozColExpand, grprinterWork, countRowsCheck);

                if (m_GroupSortInformation.HasGroups)
                {
                    SetLengthColForVisibleGruwe(columnsCalculate, dataTableLookUp, 
                    
                        prozColExpand, grprinterWork);

                    // The group area starts both totals. For example, an invisible width of 2 with
                    // 3 groups and a visible group width of 12 gives 2 * 3 + 12 = 18 before the
                    // first column.
                    widthColMax = widthColTotal =
                                  SizeToDouble(m_LengthInvisibleGruwe)*m_GroupSortInformation.AnzGroupsAllWithTotal +
                                  SizeToDouble(m_LengthColForVisibleGruwe);

                    // If the group area alone is wider than the page, no column could fit, so the
                    // pass stops with exception REB22301.
                    if (widthColTotal > m_SettingsTDD.WidthReport)
                    {
                        throw new Exception("REB22301 - Die Ausgabe ist nicht möglich, da die Breite der Gruppierfelder größer als die Seitenbreite ist.");
                    }
                }
                
                foreach (DictionaryEntry entry in columnsCalculate)
                {
                    columnInfo = (ColumnInfo) entry.Value;
                    // A column is kept if it has values, or if empty columns are to be printed
                    // anyway; a dropped column adds no width and causes no page break.
                    if (columnInfo.HasValues || !m_SettingsTDD.DoNotPrintEmptyColumns)
                    {

                        if (columnInfo.FixedCol)
                        {
                            hasFixedColumn = true; 
                        }

                        m_ColumnsFinal.Add(entry.Key, entry.Value);
                        //only MaxWith, because of free Width

                        var maxColWith = columnInfo.SizeMax;
                        maxLen = maxColWith.Width;

                        // A column wider than the page on its own is cut to WidthReport, but only
                        // while the running page total is still 0, i.e. for the first column with
                        // no group area before it.
                        if (widthColTotal == 0 && maxLen > m_SettingsTDD.WidthReport)
                        {
                            maxLen = m_SettingsTDD.WidthReport;
                            columnInfo.SizeMax = new SizeF((float)m_SettingsTDD.WidthReport, columnInfo.SizeMax.Height);
                        }

                        widthColTotal += maxLen;
                        widthColMax += maxLen;
                
                        // With font reduction in automatic mode, the pass stops adding columns
                        // once the total exceeds WidthReport times SpecificPages; the check after
                        // the loop then decides on a smaller font.
                        if (m_SettingsTDD.ReduceFontSize && m_SettingsTDD.CalcColumnsWidth &&
                            widthColMax > (m_SettingsTDD.WidthReport*m_SettingsTDD.SpecificPages))
                        {
                            break;
                        }

                        // Key after which repeated fixed columns are inserted on the new page.
                        var newRepeatFixCol = 0;
                        //fill the lastCol if there is place left for it.
                        if (widthColTotal > m_SettingsTDD.WidthReport && sizesADesc > 0)
                        {
                            // A page break happens when the current column overflows the page and
                            // at least one column precedes it; the current column, already added,
                            // becomes the first one of the new page.
                            m_SeitenAnzahlHorizontal++;
                            lastColumnInfo = (ColumnInfo) m_ColumnsFinal.GetByIndex(sizesADesc - 1);
                            // The gap on the previous page is WidthReport minus the page total
                            // without the current column. Example with WidthReport 180 and columns
                            // 80, 90 and 50: the total reaches 220, the gap is 180 - 170 = 10, and
                            // RoundWidth makes it 9.74.
                            var widthColLastWoColWidth = widthColTotal - columnInfo.SizeMax.Width;
                            var widthColLast = m_SettingsTDD.WidthReport - widthColLastWoColWidth;

                            var widthRounded = RoundWidth(widthColLast);
                            {
                                // The gap is merged into the previous column when space fields are
                                // off or the gap is under 5. Otherwise a space column of the gap
                                // width is inserted at the previous column's key plus 1 and
                                // counted in sizesADesc. In the example above, 9.74 becomes a
                                // space column if ExtraSpaceField is set, else it widens the 90
                                // column to 99.74.
                                if (!m_SettingsTDD.ExtraSpaceField || widthRounded < 5f)
                                {
                                    var newWidth = lastColumnInfo.SizeMax.Width + widthRounded;
                                    lastColumnInfo.SizeMax = new SizeF(newWidth, lastColumnInfo.SizeMax.Height);
                                    lastColumnInfo.LastFieldOnPage = true;
                                    m_ColumnsFinal.SetByIndex(sizesADesc - 1, lastColumnInfo);
                                    newRepeatFixCol = lastColumnInfo.DisplayIndex;
                                }
                                else
                                {
                                    newRepeatFixCol = lastColumnInfo.DisplayIndex + 1;
                                    AddSpaceColumn(m_ColumnsFinal, widthRounded,
                                        lastColumnInfo.DisplayIndex + 1, "SpaceFieldTorderel",
                                        m_IndexSpaceFields);
                                    sizesADesc++;
                                }
                                // The new page starts with the current column's width, cut to
                                // WidthReport if it is wider.
                                widthColTotal = columnInfo.SizeMax.Width;
                                //if new page, check width
                                if (widthColTotal > m_SettingsTDD.WidthReport)
                                {
                                    maxLen = m_SettingsTDD.WidthReport;
                                    widthColTotal = m_SettingsTDD.WidthReport;
                                    columnInfo.SizeMax = new SizeF((float) m_SettingsTDD.WidthReport,
                                        columnInfo.SizeMax.Height);
                                }

                                // widthColMax also takes in the unrounded gap, so it covers each
                                // closed page completely plus the columns on the open page.
                                widthColMax += widthColLast;

                                //new page and fix Columns
                                if (hasFixedColumn && m_SettingsTDD.RepeatFixedColumns)
                                {
                                    // Leading fixed columns are cloned from columnsCalculate in
                                    // order until the first non-fixed one. Each clone gets the
                                    // next key after newRepeatFixCol and that number appended to
                                    // NameField, so the clones sort before the current column and
                                    // have distinct field names.
                                    foreach (DictionaryEntry entry1 in columnsCalculate)
                                    {
                                        var columnRead = entry1.Value as ColumnInfo;
                                        newColumnInfo = columnRead.Clone();
                                        if (newColumnInfo.FixedCol == false)
                                        {
                                            break;
                                        }
                                        newRepeatFixCol ++;
                                        newColumnInfo.DisplayIndex = newRepeatFixCol;
                                        newColumnInfo.NameField += newRepeatFixCol.ToString();
                                        m_ColumnsFinal.Add(newRepeatFixCol, newColumnInfo);
                                        maxColWith = newColumnInfo.SizeMax;
                                        maxLen = maxColWith.Width;
                                        widthColTotal += maxLen;
                                        // If the repeated fixed columns plus the current column no
                                        // longer fit on one page, the layout cannot be built and
                                        // exception REB22300 stops it.
                                        if (widthColTotal > m_SettingsTDD.WidthReport)
                                        {
                                            throw new Exception("REB22300 - Die Ausgabe ist nicht möglich, da die Breite der fixierten Spalten größer als die Seitenbreite ist.");
                                        }
                                        widthColMax += maxLen;
                                        sizesADesc ++;
                                    }
                                }
                            }
                        }
                        // Counts the kept column itself.
                        sizesADesc ++;


                    }
                }

                // Applies after a pass in automatic mode with font reduction. If the total is
                // still above the allowed width and the stretch pass has not begun, the font
                // shrinks by 1 and the pass repeats; at FontSizeMin the loop ends with the layout
                // as it is.
                if (m_SettingsTDD.ReduceFontSize && m_SettingsTDD.CalcColumnsWidth &&
                    widthColMax > (m_SettingsTDD.WidthReport*m_SettingsTDD.SpecificPages) && !nextTryCW)
                {
                    
                    sizesADesc = 0;
                    nextTry = true;
                    if (m_SettingsTDD.FontSize == m_SettingsTDD.FontSizeMin)
                    {
                        nextTry = false;
                    }
                    else
                    {
                        m_SettingsTDD.FontSize = m_SettingsTDD.FontSize - 1f;
                    }
                }
                else if (m_SettingsTDD.ReduceFontSize && m_SettingsTDD.CalcColumnsWidth && !nextTryCW)
                {
                    // Otherwise one final pass follows. For a single page, the stretch factor
                    // scales all widths to fill it: WidthReport 180 over a total of 150 gives 1.2,
                    // and a cell measured at 27.4 becomes 32.88 in the next pass.
                    nextTryCW = true;
                    nextTry = true;
                    if (m_SettingsTDD.SpecificPages == 1)
                    {
                        prozColExpand = m_SettingsTDD.WidthReport * m_SettingsTDD.SpecificPages / widthColMax;
                    }

                    sizesADesc = 0;
                }
            }

            // Page filling happens only on the full pass; the sampling pass leaves m_ColumnsFinal
            // without a final space column.
            if (allRows)
            {
                // When the last page still overflowed with fixed widths, the page total is taken
                // from the last visited column alone.
                if (widthColTotal > m_SettingsTDD.WidthReport &&
                    !m_SettingsTDD.ReduceFontSize && m_SettingsTDD.CalcColumnsWidth)
                {
                    var maxColWith = columnInfo.SizeMax;
                    widthColTotal = maxColWith.Width; 
                }

                // On a stretched single page, the last column is rounded and marked as last on its
                // page, and no space column is added.
                if (m_SettingsTDD.SpecificPages == 1 && 
                    m_SettingsTDD.ReduceFontSize && m_SettingsTDD.CalcColumnsWidth
                    && m_ColumnsFinal.Count > 0)
                {
                    lastColumnInfo = (ColumnInfo)m_ColumnsFinal.GetByIndex(m_ColumnsFinal.Count - 1);
                    var widthLastColumnI = lastColumnInfo.SizeMax.Width;
                    widthLastColumnI = RoundWidth(widthLastColumnI);
                    lastColumnInfo.SizeMax = new SizeF(widthLastColumnI, lastColumnInfo.SizeMax.Height);
                    lastColumnInfo.LastFieldOnPage = true;
                    m_ColumnsFinal.SetByIndex(m_ColumnsFinal.Count - 1, lastColumnInfo);

                    return;
                }

                // Fills the rest of the last page. For example, WidthReport 180 and a page total
                // of 170 give RoundWidth(10) = 9.74 and a space column at the last visited
                // column's key plus 1. No column is added when the rounded rest is 0 or less.
                var widthColLast = RoundWidth(m_SettingsTDD.WidthReport - widthColTotal);
                if (widthColLast > 0)
                {
                    AddSpaceColumn(m_ColumnsFinal, widthColLast, 
                    columnInfo.DisplayIndex + 1, 
                    "SpaceFieldTorderel", m_IndexSpaceFields);
                }
            }

        }


        /// <summary>
        /// For every Sum, Maximum, Minimum, Custom or Formula summary of the grid, finds the column
        /// it is shown under (its position column, else its source column) and sets that column's
        /// group header or footer field. In lookup mode the field names a lookup column whose texts
        /// are measured; otherwise it holds an RDL expression with a format string. A measured
        /// width larger than the column widens it and marks the column as having values.
        /// </summary>
        private void CheckSummarySettingsAndGetMaxLength(System.Collections.SortedList columnsCalculate, 
        
            DataTable dataTableLookUp, double prozColExpand, Graphics grprinterWork)
        {
            var bindingListLookup = dataTableLookUp.DefaultView;
            SizeF maxLenSizeF = new SizeF();

            var bands = MakeGridBands(m_extGrid);
            foreach (UltraGridBand proBand in bands)
            {
                foreach (object o in proBand.Summaries)
                {
                    // für alle Summen des Grids
                    // die nur angezeigt werden sollen
                    var summarySetting = o as SummarySettings;
                    if (summarySetting != null)
                    {
                        if (summarySetting.SummaryType == SummaryType.Sum ||
                            summarySetting.SummaryType == SummaryType.Maximum ||
                            summarySetting.SummaryType == SummaryType.Minimum ||
                            summarySetting.SummaryType == SummaryType.Custom ||
                            summarySetting.SummaryType == SummaryType.Formula)
                        {

                            var ucian = summarySetting.SourceColumn;
                            var columnPosition = summarySetting.SummaryPositionColumn;
                            if (columnPosition == null)
                            {
                                columnPosition = ucian;
                            }
                            foreach (DictionaryEntry entry in columnsCalculate)
                            {
                                // Reset for each column so that one summary's width does not carry
                                // into another column; a header and a footer measurement of the
                                // same column do share it.
                                maxLenSizeF.Height = 0;
                                maxLenSizeF.Width = 0;
                                var columnInfo = (ColumnInfo) entry.Value;

                                if (columnPosition.Key == columnInfo.NameDataField)
                                {
                                    string formulaCalculate = "";
                                    var inHeader = false;
                                    var inFooter = false;
                                    if (summarySetting.SummaryType == SummaryType.Formula)
                                    {
                                        // Turns a grid formula into an RDL expression: [Field]
                                        // becomes Val(Fields!Field.Value), "if" becomes "iif" and
                                        // single quotes become double quotes. Only a standalone
                                        // "if" followed by an opening bracket is replaced.
                                        formulaCalculate = "=" + summarySetting.Formula;
                                        // Example: "[A]*2" yields "=Val(Fields!A.Value)*2".
                                        formulaCalculate = formulaCalculate.Replace("[", "Val(Fields!");
                                        formulaCalculate = formulaCalculate.Replace("]", ".Value)");
                                        formulaCalculate = Regex.Replace(formulaCalculate, @"\bif(?=\s*\()", "iif");
                                        formulaCalculate = formulaCalculate.Replace("'", "\"");
                                    }
                                    else
                                    {
                                        // The first three letters of the type name become the
                                        // aggregate: a Sum over column Amount gives
                                        // "=Sum(Val(Fields!Amount.Value))", and Maximum gives
                                        // "Max".
                                        var summary = summarySetting.SummaryType.ToString().Substring(0, 3);
                                        formulaCalculate = string.Format("={0}(Val(Fields!{1}.Value))", summary, ucian.Key);
                                    }

                                    
                                    // Bottom or BottomFixed puts the summary in the footer; Top,
                                    // TopFixed or GroupByRowsFooter put it in the header. A
                                    // summary can be in both.
                                    if ((summarySetting.SummaryDisplayArea & SummaryDisplayAreas.Bottom) == 
                                         SummaryDisplayAreas.Bottom
                                        || (summarySetting.SummaryDisplayArea & SummaryDisplayAreas.BottomFixed) ==
                                        SummaryDisplayAreas.BottomFixed)
                                    {
                                        inFooter = true;
                                    }

                                    if ((summarySetting.SummaryDisplayArea & SummaryDisplayAreas.Top) ==
                                         SummaryDisplayAreas.Top
                                        || (summarySetting.SummaryDisplayArea & SummaryDisplayAreas.TopFixed) ==
                                        SummaryDisplayAreas.TopFixed                             
                                    )
                                    {

                                        inHeader = true;
                                    }

                                    if ((summarySetting.SummaryDisplayArea & SummaryDisplayAreas.GroupByRowsFooter) ==
                                        SummaryDisplayAreas.GroupByRowsFooter)
                                    {
                                        inHeader = true;
                                    }

                                    if (inHeader)
                                    {
                                        m_groupSumInHeader = true;
                                        // In lookup mode, a header summary whose key equals
                                        // m_ExtraDescriptionKey gets no header field at all.
                                        if (m_groupArtLookupGroup || summarySetting.SummaryType == SummaryType.Custom)
                                        {
                                            if (summarySetting.Key != m_ExtraDescriptionKey)
                                            {
                                                columnInfo.FormulaCalculateGroupHeader = summarySetting.Key; 
                                                columnInfo.IsFieldCalculateInGroupHeader = true;
                                                var nameField = columnInfo.FormulaCalculateGroupHeader;
                                                GetMaxLengthSummary(prozColExpand, 
                                                
                                                    bindingListLookup, nameField, 
                                                    grprinterWork, ref maxLenSizeF);
                                            }
                                        }
                                        else
                                        {
                                            columnInfo.FormulaCalculateGroupHeader = formulaCalculate; 
                                            columnInfo.IsFieldCalculateInGroupHeader = true;
                                            // The format placeholder is reduced to its format
                                            // part, e.g. "{0:#,##0.00}" becomes "#,##0.00".
                                            var formatString = summarySetting.DisplayFormat.Replace("{0:", "");
                                            formatString = formatString.Replace("}","");
                                            columnInfo.FormatStringCalculateGroupHeader = formatString;
                                        }
                                    }

                                    if (inFooter)
                                    {
                                        m_groupSumInFooter = true;
                                        if (m_groupArtLookupGroup || summarySetting.SummaryType == SummaryType.Custom)
                                        {
                                            if (summarySetting.Key != m_ExtraDescriptionKey)
                                            {
                                                columnInfo.FormulaCalculateGroupFooter = summarySetting.Key; 
                                                columnInfo.IsFieldCalculateInGroupFooter = true;
                                                var nameField = columnInfo.FormulaCalculateGroupFooter;
                                                GetMaxLengthSummary(prozColExpand, 
                                                
                                                    bindingListLookup, nameField,  
                                                    grprinterWork, ref maxLenSizeF);
                                            }
                                            else
                                            {
                                                // The extra description is measured from the lookup
                                                // column "ExtraDescription", widened by the group
                                                // indent and kept for SetLengthColForVisibleGruwe;
                                                // it sets no footer field on the column.
                                                var nameField = "ExtraDescription";
                                                GetMaxLengthSummary(prozColExpand, 
                                                
                                                    bindingListLookup, nameField, 
                                                    grprinterWork, ref maxLenSizeF);
                                                var indentMM = GetIndentMM();
                                                maxLenSizeF.Width = maxLenSizeF.Width + indentMM;
                                                m_ExtraDescriptionMaxLength = maxLenSizeF;
                                            }
                                        }
                                        else
                                        {
                                            columnInfo.FormulaCalculateGroupFooter = formulaCalculate; 
                                            columnInfo.IsFieldCalculateInGroupFooter = true;
                                            var formatString = summarySetting.DisplayFormat.Replace("{0:", "");
                                            formatString = formatString.Replace("}", "");
                                            columnInfo.FormatStringCalculateGroupFooter = formatString;
                                        }
                                    }

                                    // Compares against the larger of the header and footer widths,
                                    // since both measurements raise the same maxLenSizeF.
                                    if (maxLenSizeF.Width > columnInfo.SizeMax.Width)
                                    {
                                        columnInfo.SizeMax = new SizeF((float) maxLenSizeF.Width,
                                        
                                            columnInfo.SizeMax.Height);
                                        columnInfo.HasValues = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Measures the formatted text of each column's visible data rows, up to countRowsCheck
        /// rows per band, with the configured font. Heights feed the column height and the detail
        /// row height; widths, in automatic mode only, feed the column width. Each column's result
        /// then goes to GetMaxColumnLength together with the column's position.
        /// </summary>
        private void GetMaxColumnsLengthExtGrid(System.Collections.SortedList columnsCalculate, 
        
            double prozColExpand, Graphics grprinterWork, int countRowsCheck)
        {
            //von extGrid Spalten-Wert ermitteln
            SizeF sizef;
            float sizefLengthCell = 0;
            float sizefLengthColumn = 0;

            //Headerzeilenhöhen je Tablix berechnen
            m_heightHeaderRow = 0;
            m_heightTablixHeaderRow = 0;
            m_heightTablixDetailRow = 0;

            var bands = MakeGridBands(m_extGrid);
            var ultraGrid = m_extGrid as ExtendedGrid;
            // Rows come from the underlying UltraGrid, so the wrapped grid object must be an
            // ExtendedGrid.
            var grid = (UltraGrid)ultraGrid.PlatformObject;

  
            //zelle ist mindstens in der Höhe der Spalte
            SizeF propValuesTextSizeF;
            propValuesTextSizeF = new SizeF() {Height = 0, Width = 0};

            // rowAlternate counts the columns handled. A SortedList enumerates in index order, so
            // it equals the index of the current entry in columnsCalculate, which
            // GetMaxColumnLength uses with GetByIndex.
            var rowAlternate = 0;
            string propText;
            foreach (DictionaryEntry deProp in columnsCalculate)
            {
                propValuesTextSizeF.Height = 0;
                propValuesTextSizeF.Width = 0;
                var columnInfo = (ColumnInfo)deProp.Value;

                var propDisplayName = columnInfo.NameHeader;

                foreach (UltraGridBand proBand in bands)
                {
                    //enumerate all rows of the grid
                    var rowIndex = 0;

                    foreach (UltraGridRow propRow in
                        grid.Rows.GetRowEnumerator(GridRowType.DataRow,
                                grid.DisplayLayout.Bands[proBand.Index],
                                grid.DisplayLayout.Bands[proBand.Index]))
                    {
                        if (!propRow.HiddenResolved)
                        {

                            // rowIndex counts only visible rows, so hidden rows do not use up the
                            // sample limit.
                            rowIndex++;
                            //Performance: Nur einen Teil der Zeilen durchlaufen
                            if (rowIndex > countRowsCheck) break;

                            //get the right text with format from the grid
                            propText = propRow.GetCellText(proBand.Columns[columnInfo.NameDataField]);
                            var length = propText.Length;

                            if (length > 0)
                            {
                                if (!columnInfo.HasValues)
                                {
                                    columnInfo.HasValues = true;
                                }
                            }

                            //make the length of newSizeF and save in sizefLengthColumn
                            var newFont = new Font(m_SettingsTDD.FontFamily, m_SettingsTDD.FontSize);

                            sizef = grprinterWork.MeasureString(propText, newFont);
                            newFont.Dispose();
                            // Height is the measured height times 0.254 plus top and bottom
                            // padding, e.g. 20 gives 5.08 + 0.4 = 5.48.
                            sizefLengthColumn = sizef.Height*0.254f +
                                                (float) SizeToDouble(m_AttrPaddingTop) +
                                                (float) SizeToDouble(m_AttrPaddingBottom);
                            
                            if (propValuesTextSizeF.Height < sizefLengthColumn)
                            {
                                propValuesTextSizeF.Height = sizefLengthColumn;
                            }

                            if (sizefLengthColumn > m_heightTablixDetailRow)
                            {
                                m_heightTablixDetailRow = sizefLengthColumn;
                            }

                            // In manual width mode only the height matters, and the first
                            // non-empty cell is enough; that cell has already set HasValues.
                            if (!m_SettingsTDD.CalcColumnsWidth && propText != String.Empty)
                            {
                                break;
                            }

                            if (m_SettingsTDD.CalcColumnsWidth)
                            {
                                // Width is the measured width times 0.254 plus left and right
                                // padding, times the stretch factor, e.g. 100 gives (25.4 + 2) *
                                // 1.0 = 27.4.
                                sizefLengthCell = (sizef.Width*0.254f +
                                                   (float) SizeToDouble(m_AttrPaddingLeft) +
                                                   (float) SizeToDouble(m_AttrPaddingRight))*(float) prozColExpand;

                                if (sizefLengthCell > propValuesTextSizeF.Width)
                                {
                                    propValuesTextSizeF.Width = sizefLengthCell;
                                }
                            }
                        }
                    }
                }

                //pro Tablix jeweils Spaltenbreitenermittlung einzeln!!
                GetMaxColumnLength(columnsCalculate, 
                
                
                    prozColExpand, grprinterWork, 
                
                
                    propValuesTextSizeF, rowAlternate, propDisplayName);

                rowAlternate++;
            }
        }

        /// <summary>
        /// Folds one column's measured size into its entry, adding the header caption width, a
        /// one-time header row height, the group header caption width and the per-column width
        /// override. Sizes only grow here, except for the override, which replaces the width.
        /// </summary>
        private void GetMaxColumnLength(System.Collections.SortedList columnsCalculate,
            
            double prozColExpand, Graphics grprinterWork, 
        
            SizeF maxLenSizeF, int indexDE, string propdisplayName)
        {
            SizeF sizef;
            float sizefLengthCell = 0;
            float sizefLengthColumn = 0;

            var dictEntry = (ColumnInfo) columnsCalculate.GetByIndex(indexDE);

            //Headertext zur Zellenbreite hinzufügen
            if (m_SettingsTDD.CalcColumnsWidth && m_SettingsTDD.CheckHeaderTextWidth)
            {
                // The caption takes part in width and tablix header height only when header widths
                // are checked in automatic mode.
                var newFont = new Font(m_SettingsTDD.FontFamily, m_SettingsTDD.FontSize);
                sizef = grprinterWork.MeasureString(propdisplayName, newFont);
                sizefLengthCell = (sizef.Width*0.254f + (float) SizeToDouble(m_AttrPaddingLeft) +
                                   (float) SizeToDouble(m_AttrPaddingRight))*(float) prozColExpand;

                sizefLengthColumn = (sizef.Height*0.254f + (float) SizeToDouble(m_AttrPaddingTop) +
                                     (float) SizeToDouble(m_AttrPaddingBottom));
                if (sizefLengthCell > maxLenSizeF.Width)
                {
                    maxLenSizeF.Width = sizefLengthCell;
                }

                if (sizefLengthColumn > m_heightTablixHeaderRow)
                {
                    m_heightTablixHeaderRow = sizefLengthColumn;
                }

                newFont.Dispose();
            }

            //ermitteln der generellen Höhe des Kopfs in Anz. Zeilen
            if (m_heightHeaderRow == 0)
            {
                // Measured once per pass from the sample text "AY", since
                // GetMaxColumnsLengthExtGrid resets it to 0.
                var newFont = new Font(m_SettingsTDD.FontFamily, m_SettingsTDD.FontSize);
                sizef = grprinterWork.MeasureString("AY", newFont);
                sizefLengthColumn = (sizef.Height*0.254f + (float) SizeToDouble(m_AttrPaddingTop) +
                                     (float) SizeToDouble(m_AttrPaddingBottom));
                if (sizefLengthColumn > m_heightHeaderRow)
                {
                    m_heightHeaderRow = sizefLengthColumn;
                }
                newFont.Dispose();
            }
            
            //wenn grösser wg Inhalte, dann Zelle grösser in der Höhe
            if (maxLenSizeF.Width != 0)
            {
                // Width and height are raised separately, and only when the measured value is
                // non-zero and larger.
                if (maxLenSizeF.Width > dictEntry.SizeMax.Width)
                {
                    dictEntry.SizeMax = new SizeF((float) maxLenSizeF.Width, dictEntry.SizeMax.Height);
                }
            }

            if (maxLenSizeF.Height != 0)
            {
                if (maxLenSizeF.Height > dictEntry.SizeMax.Height)
                {
                    dictEntry.SizeMax = new SizeF(dictEntry.SizeMax.Width, maxLenSizeF.Height);
                }
            }

            //GroupHeader als ganzes erweitern
            if (m_SettingsTDD.CalcColumnsWidth && m_HasHeaderGroup)
            {
                // A column is last of its group when it is the final entry or the next entry has a
                // different KeyGroupHeader; only then is the group caption measured.
                var lastFieldOfGroup = false;
                if (indexDE == (columnsCalculate.Count - 1))
                {
                    lastFieldOfGroup = true;
                }
                if (lastFieldOfGroup == false)
                {
                    var colNext = (ColumnInfo) columnsCalculate.GetByIndex(indexDE + 1);
                    if (colNext.KeyGroupHeader != dictEntry.KeyGroupHeader)
                    {
                        lastFieldOfGroup = true;
                    }
                }

                if (lastFieldOfGroup)
                {
                    var maxLenSizeGruppe = new SizeF();
                    maxLenSizeGruppe.Width = dictEntry.SizeMax.Width;

                    // Adds the widths of the directly preceding columns with the same key. They
                    // already hold their final sizes because columns are processed in index order;
                    // widths 20 and 25, for example, sum to 45.
                    for (var j = indexDE; j > 0; j--)
                    {
                        var colNext = (ColumnInfo) columnsCalculate.GetByIndex(j - 1);
                        if (colNext.KeyGroupHeader != dictEntry.KeyGroupHeader)
                        {
                            break;
                        }
                        {
                            maxLenSizeGruppe.Width = maxLenSizeGruppe.Width + colNext.SizeMax.Width;
                        }
                    }


                    if (dictEntry.BoldGroupHeader)
                    {
                        var newFont = new Font(m_SettingsTDD.FontFamily, m_SettingsTDD.FontSize, FontStyle.Bold);
                        sizef = grprinterWork.MeasureString(dictEntry.NameGroupHeader, newFont);
                        newFont.Dispose();
                    }
                    else
                    {

                        var newFont = new Font(m_SettingsTDD.FontFamily, m_SettingsTDD.FontSize);
                        sizef = grprinterWork.MeasureString(dictEntry.NameGroupHeader, newFont);
                        newFont.Dispose();
                    }

                    sizefLengthCell = (sizef.Width*0.254f + (float) SizeToDouble(m_AttrPaddingLeft) +
                                       (float) SizeToDouble(m_AttrPaddingRight))*(float) prozColExpand; 

                    // If the caption needs more room, the difference goes to the last column; a
                    // caption of 60 over 45 widens the 25 column to 40.
                    if (sizefLengthCell > maxLenSizeGruppe.Width)
                    {
                        var widthAdd = dictEntry.SizeMax.Width +
                                       sizefLengthCell - maxLenSizeGruppe.Width;

                        dictEntry.SizeMax = new SizeF(widthAdd,
                            dictEntry.SizeMax.Height);
                    }
                }
            }

            //Spezialbehandlung um sie Spalten auf die Größe aus der Spezialsetzung zu bringen
            if (dictEntry.SpecificColProp != null)
            {
                // A positive override width replaces any measured width, including growth from the
                // group caption, but only in automatic width mode.
                if (dictEntry.SpecificColProp.Width > 0)
                {
                    if (m_SettingsTDD.CalcColumnsWidth)
                    {
                        dictEntry.SizeMax = new SizeF(dictEntry.SpecificColProp.Width, dictEntry.SizeMax.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Widens maxLenSizeF to the widest non-empty text in the named lookup column, measured in
        /// bold, and runs only in automatic width mode with a non-null list. When HideTotalRow is
        /// set, rows whose "Key" is "T*" are skipped; non-string values count as empty.
        /// </summary>
        private void GetMaxLengthSummary(double prozColExpand, 
        
            IBindingList bindingListLookup, string formulaCalculate,
            Graphics grprinterWork, ref SizeF maxLenSizeF)
        {
            //wird nur für das DM in der Spaltenbreitenberechnung benötigt
            if (m_SettingsTDD.CalcColumnsWidth)
            {
                if (bindingListLookup != null)
                {
                    string propText;
                    var newFont1 = new Font(m_SettingsTDD.FontFamily, m_SettingsTDD.FontSize, FontStyle.Bold);

                    foreach (var datenRow in bindingListLookup)
                    {
                        // Properties are looked up by name through TypeDescriptor, which for a
                        // DataRowView row exposes the table's columns.
                        var propdesc = TypeDescriptor.GetProperties(datenRow)[formulaCalculate];
                        var propValue = propdesc.GetValue(datenRow);
                        propText = propValue as string;
                        if (!string.IsNullOrEmpty(propText))
                        {

                            //Die Summe für Leinenwert muss entfernt werden
                            propdesc = TypeDescriptor.GetProperties(datenRow)["Key"];
                            propValue = propdesc.GetValue(datenRow);
                            var propKey = propValue as string;
                            if (!m_GenerateRdlDocTabDirektDruck.HideTotalRow || (propKey != "T*"))
                            {
                                var sizef = grprinterWork.MeasureString(propText, newFont1);
                                // Same width formula as for cells, but with the bold font.
                                var sizefLength =
                                    (sizef.Width*0.254f + (float) SizeToDouble(m_AttrPaddingLeft) +
                                     (float) SizeToDouble(m_AttrPaddingRight))*(float) prozColExpand;

                                if (sizefLength > maxLenSizeF.Width)
                                {
                                    maxLenSizeF.Width = sizefLength;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works out m_LengthColForVisibleGruwe, the width added to the group area so group texts
        /// fit. First it sums the widths plus padding of the leading columns, up to the first one
        /// with a group header field or one that is last on its page.
        /// </summary>
        private void SetLengthColForVisibleGruwe(System.Collections.SortedList columnsCalculate, 
        
            DataTable dataTableLookUp, double prozColExpand, Graphics grprinterWork)
        {
            var maxLenSizeF = GetGroupTextMaxLength(dataTableLookUp, 
            
                prozColExpand, grprinterWork);

            //Wenn innere sum vorhanden, dann kann die Übergröße der gruppe verschwinden
            //  --> so ist der richtige Wert gesetzt
            var hasSum = false;
            //Übergröße real ermitteln
            var lenColumns = 0f;

            foreach (ColumnInfo col in columnsCalculate.GetValueList())
            {
                if (!string.IsNullOrEmpty(col.FormulaCalculateGroupHeader) ||
                    !string.IsNullOrEmpty(col.FormulaCalculateGroupHeader))
                {
                    hasSum = true;
                    break;
                }
                if (col.LastFieldOnPage)
                {
                    break;
                }
                lenColumns += col.SizeMax.Width + (float) SizeToDouble(m_AttrPaddingLeft) +
                              (float) SizeToDouble(m_AttrPaddingRight);
            }

            //Gruppenlogik
            if (m_GroupSortInformation.AnzGroupsAllWithTotal == 1)
            {
                // With a single group including the total, the group area is topped up to 5:
                // leading columns of 3 give "2mm", and leading columns wider than 5 give "0mm".
                if (lenColumns > 5f)
                {
                    m_LengthColForVisibleGruwe = "0mm";
                    return;
                }
                lenColumns = 5f - lenColumns;
                if (lenColumns < 0) lenColumns = 0;
                m_LengthColForVisibleGruwe = GetValueMMString(lenColumns);
                return;
            }
            
            // With a header sum, the group area takes the part of the widest group text that the
            // leading columns do not cover, e.g. text 40 over 30 gives 10.
            if (maxLenSizeF.Width > lenColumns && hasSum != false)
            {
                lenColumns = maxLenSizeF.Width - lenColumns;
            }
            else
            {
                // Without a header sum, the area is 0 unless an extra description key is set. In
                // that case the extra description width is compared with the leading columns up to
                // the first footer field or page end, this time without padding.
                if (string.IsNullOrEmpty(m_ExtraDescriptionKey))
                {
                    lenColumns = 0;
                }
                else
                {
                    lenColumns = 0;

                    foreach (ColumnInfo col in columnsCalculate.GetValueList())
                    {
                        if (!string.IsNullOrEmpty(col.FormulaCalculateGroupFooter) ||
                            !string.IsNullOrEmpty(col.FormulaCalculateGroupFooter) || col.LastFieldOnPage)
                        {
                            break;
                        }
                        lenColumns += col.SizeMax.Width;
                    }

                    if (m_ExtraDescriptionMaxLength.Width > lenColumns)
                    {
                        lenColumns = m_ExtraDescriptionMaxLength.Width - lenColumns;
                    }
                    else
                    {
                        lenColumns = 0f;
                    }
                }
            }

            m_LengthColForVisibleGruwe = GetValueMMString(lenColumns);
        }

        //in der header Gruppe wird auch ExtraDescription angezeigt
        private SizeF GetGroupTextMaxLength(DataTable dataTableLookUp, 
        
            double prozColExpand, Graphics grprinterWork)

        {
            // Reads each lookup row's group text from "MergeDescription" when merge groups exist,
            // else from "Description"; with header sums, "ExtraDescription" is appended after a
            // space.
            var bindingListLookup = dataTableLookUp.DefaultView;

            string propText;
            var newFont1 = new Font(m_SettingsTDD.FontFamily, m_SettingsTDD.FontSize, FontStyle.Bold);
            SizeF sizef;
            float sizefLength;


            var maxLenSizeF = new SizeF();
            foreach (DataRowView datenRow in bindingListLookup)
            {
                if (m_GroupSortInformation.HasMergeGroups)
                {
                    var propValue = datenRow["MergeDescription"];
                    propText = propValue as string;
                }
                else
                {
                    var propValue = datenRow["Description"];
                    propText = propValue as string;
                }

                if (m_groupSumInHeader)
                {
                    var propValueX = datenRow["ExtraDescription"]; 
                    var xPropText = propValueX as string;
                    if (xPropText != null)
                    {
                        propText = propText + " " + xPropText;
                    }
                }

                if (!string.IsNullOrEmpty(propText))
                {

                    sizef = grprinterWork.MeasureString(propText, newFont1);
                    sizefLength = (sizef.Width*0.254f +
                                   (float) SizeToDouble(m_AttrPaddingLeft) +
                                   (float) SizeToDouble(m_AttrPaddingRight))*(float) prozColExpand;
                    if (sizefLength > maxLenSizeF.Width)
                    {
                        maxLenSizeF.Width = sizefLength;
                    }
                }
            }

            // The indent for nested groups is added to the widest text.
            var indentMM = GetIndentMM();
            maxLenSizeF.Width = maxLenSizeF.Width + indentMM;

            return maxLenSizeF;
        }

        /// <summary>
        /// Gives five per visible group level beyond two, counting the total: 4 gives (4 - 2) * 5 =
        /// 10, while 1 or 2 give 0.
        /// </summary>
        private int GetIndentMM()
        {
            var indent = m_GroupSortInformation.AnzGroupsVisibleWithTotal - 2;
            if (indent < 0) indent = 0;
            return (indent*5);
        }


        /// <summary>
        /// With DoNotPrintEmptyLists set, the list counts as empty unless some non-fixed column has
        /// values, so a list with only fixed data, or with no entries, is empty. Without the
        /// setting the result is always false.
        /// </summary>
        private bool IsEmptyList(System.Collections.SortedList visColumnsMaxLength)
        {
            if (m_SettingsTDD.DoNotPrintEmptyLists == true)
            {

                foreach (DictionaryEntry visibleCol in visColumnsMaxLength)
                {
                    var ciVis = (ColumnInfo) visibleCol.Value;
                    if (ciVis.HasValues && !ciVis.FixedCol)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        #region Settings

        //Einstellungen von der Clientsiede holen        
        private void GetTabellenDirektDruckSettings(XPathNavigator navEinstellungenDruck)
        {
            // Deserializes the "tabellenDirektDruckSettings" node under the given navigator into
            // m_SettingsTDD; SetInternalFields is called before any other method reads the
            // settings.
            var xNavDruck =
                navEinstellungenDruck.SelectSingleNode("tabellenDirektDruckSettings");
            var xNodeReader = xNavDruck.ReadSubtree();

            var deserializer = new XmlSerializer(typeof(TabellenDirektDruckSettings));
            var o = deserializer.Deserialize(xNodeReader);
            m_SettingsTDD = (TabellenDirektDruckSettings) o;
            m_SettingsTDD.SetInternalFields();

        }
        #endregion Settings

        /// <summary>
        /// Adds a filler column of the given width through ColumnInfo.AddSpaceColumn and stores it
        /// under its DisplayIndex; a key already present makes SortedList.Add throw an
        /// ArgumentException.
        /// </summary>
        private void AddSpaceColumn(System.Collections.SortedList columns, double widthColumn, int displayIndex, 
            string nameSpaceField, int indexSpaceFields)
        {
            var newColumnInfo = new ColumnInfo();
            newColumnInfo.AddSpaceColumn(widthColumn, displayIndex, nameSpaceField, indexSpaceFields);
            columns.Add(newColumnInfo.DisplayIndex, newColumnInfo);
            m_IndexSpaceFields ++;
        }

        /// <summary>
        /// Subtracts 0.26 when the result stays non-negative, then truncates to two decimals toward
        /// zero. For example, 10.0 gives 9.74, while 0.2 stays 0.2 because 0.2 - 0.26 would be
        /// negative.
        /// </summary>
        private static float RoundWidth(double width)
        {
            var wDemical = 0.26;

            var widthMin = width - wDemical;
            if (widthMin < 0)
            {
                widthMin = width;
            }

            var wLarger = widthMin * 100;
            var wIntValue = (int)wLarger;

            var widthRounded = wIntValue / 100f;

            return widthRounded;
        }

#endregion tabelle
        /// <summary>
        /// True only for a closed Nullable&lt;T&gt; such as int?; reference types and plain value
        /// types give false.
        /// </summary>
        public static bool IsNullableDataType(Type dataTyp)
        {
            if (dataTyp.IsGenericType && (dataTyp.GetGenericTypeDefinition().Equals(typeof (Nullable<>))))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the bands to walk as an IEnumerable. Because hasMultipBand is false, this is a
        /// one-element array holding band 0 of the UltraGrid behind the ExtendedGrid.
        /// </summary>
        public static IEnumerable MakeGridBands(object extGrid)
        {
            UltraGrid grid;
            var exGrid = extGrid as ExtendedGrid;

            bool hasMultipBand = false; 
            grid = (UltraGrid)exGrid.PlatformObject;
            IEnumerable bands = null;
            if (hasMultipBand)
            {
                bands = grid.DisplayLayout.Bands;
            }
            else
            {
                bands = new UltraGridBand[] { grid.DisplayLayout.Bands[0] };
            }
            return bands;
        }

        /// <summary>
        /// True for decimal and decimal?, false for null and every other type.
        /// </summary>
        private static bool IsDecimalDataType(Type dataTyp)
        {
            if (dataTyp != null)
            {
                var currentDataType = GetTargetType(dataTyp);

                bool isDecimal = currentDataType == typeof (decimal);

                if (isDecimal)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; to T, e.g. int? gives int; any other type, including null, is
        /// returned as given.
        /// </summary>
        public static Type GetTargetType(Type dataTyp)
        {
            var currentDataType = dataTyp;

            if (dataTyp != null && dataTyp.IsGenericType &&
                dataTyp.GetGenericTypeDefinition().Equals(typeof (Nullable<>)))
            {
                if (IsNullableDataType(dataTyp))
                {
                    currentDataType = Nullable.GetUnderlyingType(dataTyp);
                }
            }

            return currentDataType;
        }

        /// <summary>
        /// Drops the last two characters as the unit and parses the rest with the invariant
        /// culture, e.g. "0.2mm" gives 0.2. Text that does not parse yields 0, the value TryParse
        /// sets on failure, and a string shorter than two characters makes Substring throw.
        /// </summary>
        public static double SizeToDouble(string size)
        {
            var val = size.Substring(0, size.Length-2);
            double valDec;
            Double.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out valDec);
            return valDec;
        }

        /// <summary>
        /// Appends "mm" to the value formatted in the current culture and turns commas into dots,
        /// so 2.5 gives "2.5mm" even where the culture writes "2,5"; SizeToDouble reads it back.
        /// </summary>
        public static string GetValueMMString(double value)
        {
            var str = value + "mm";
            str = str.Replace(',', '.');
            return str;
        }
        #endregion
    }
}
