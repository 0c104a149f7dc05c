// Stands in for Microsoft.Office.Interop.Excel (the Excel automation library): an in-process workbook model
// (workbooks, worksheets, ranges with values, number formats, fonts, fills, borders, column widths, row heights,
// outline groups, charts with their series) that the project's grid and chart export fills, saved as a real
// Excel 2003 XML spreadsheet file; a workbook Excel would show is written to such a file in $TMPDIR/Excel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Horizontal alignment.</summary>
    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignGeneral = 1,
        xlHAlignLeft = -4131,
        xlHAlignRight = -4152
    }

    /// <summary>Vertical alignment.</summary>
    public enum XlVAlign
    {
        xlVAlignBottom = -4107,
        xlVAlignCenter = -4108,
        xlVAlignTop = -4160
    }

    /// <summary>Constants shared by several settings.</summary>
    public enum Constants
    {
        xlCenter = -4108,
        xlLeft = -4131,
        xlRight = -4152
    }

    /// <summary>The edges of a range.</summary>
    public enum XlBordersIndex
    {
        xlEdgeLeft = 7,
        xlEdgeTop = 8,
        xlEdgeBottom = 9,
        xlEdgeRight = 10
    }

    /// <summary>Border line styles.</summary>
    public enum XlLineStyle
    {
        xlContinuous = 1,
        xlDouble = -4119,
        xlLineStyleNone = -4142
    }

    /// <summary>Border weights.</summary>
    public enum XlBorderWeight
    {
        xlHairline = 1,
        xlThin = 2,
        xlMedium = -4138,
        xlThick = 4
    }

    /// <summary>Where outline summary rows are.</summary>
    public enum XlSummaryRow
    {
        xlSummaryAbove = 0,
        xlSummaryBelow = 1
    }

    /// <summary>Axis groups.</summary>
    public enum XlAxisGroup
    {
        xlPrimary = 1,
        xlSecondary = 2
    }

    /// <summary>Axis types.</summary>
    public enum XlAxisType
    {
        xlCategory = 1,
        xlValue = 2
    }

    /// <summary>Tick marks.</summary>
    public enum XlTickMark
    {
        xlTickMarkNone = -4142,
        xlTickMarkOutside = 3
    }

    /// <summary>Tick label positions.</summary>
    public enum XlTickLabelPosition
    {
        xlTickLabelPositionLow = -4134,
        xlTickLabelPositionNextToAxis = 4
    }

    /// <summary>Mouse pointers.</summary>
    public enum XlMousePointer
    {
        xlDefault = -4143,
        xlWait = 2
    }

    /// <summary>Marker styles.</summary>
    public enum XlMarkerStyle
    {
        xlMarkerStyleAutomatic = -4105,
        xlMarkerStyleNone = -4142
    }

    /// <summary>Chart types.</summary>
    public enum XlChartType
    {
        xlColumnClustered = 51,
        xlLine = 4,
        xlPie = 5,
        xlXYScatterLinesNoMarkers = 75
    }

    /// <summary>Axis scale types.</summary>
    public enum XlScaleType
    {
        xlScaleLinear = -4132,
        xlScaleLogarithmic = -4133
    }

    /// <summary>Access modes of SaveAs.</summary>
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3
    }

    /// <summary>Cell reference styles.</summary>
    public enum XlReferenceStyle
    {
        xlA1 = 1,
        xlR1C1 = -4150
    }

    /// <summary>How an object moves with its cells.</summary>
    public enum XlPlacement
    {
        xlMoveAndSize = 1,
        xlMove = 2,
        xlFreeFloating = 3
    }

    /// <summary>Page orientation.</summary>
    public enum XlPageOrientation
    {
        xlPortrait = 1,
        xlLandscape = 2
    }

    /// <summary>Text orientation.</summary>
    public enum XlOrientation
    {
        xlHorizontal = -4128,
        xlUpward = -4171,
        xlDownward = -4170,
        xlVertical = -4166
    }

    /// <summary>What data labels show.</summary>
    public enum XlDataLabelsType
    {
        xlDataLabelsShowValue = 2,
        xlDataLabelsShowPercent = 3
    }

    /// <summary>Where a chart is placed.</summary>
    public enum XlChartLocation
    {
        xlLocationAsNewSheet = 1,
        xlLocationAsObject = 2
    }

    /// <summary>Category axis types.</summary>
    public enum XlCategoryType
    {
        xlCategoryScale = 2,
        xlTimeScale = 3,
        xlAutomaticScale = -4105
    }

    /// <summary>File formats.</summary>
    public enum XlFileFormat
    {
        xlXMLSpreadsheet = 46,
        xlWorkbookNormal = -4143
    }

    /// <summary>The Excel application: its workbooks and settings.</summary>
    public class _Application
    {
        /// <summary>The workbooks shown so far in this process.</summary>
        private static int shownWorkbooks;

        private readonly Workbooks workbooks;

        private bool visible;

        private bool screenUpdating;

        /// <summary>Makes the application.</summary>
        public _Application()
        {
            this.workbooks = new Workbooks((Application)this);
            this.DisplayAlerts = true;
            this.ScreenUpdating = true;
            this.Cursor = XlMousePointer.xlDefault;
        }

        /// <summary>The version: 11.0, the Excel 2003 format this stand-in writes.</summary>
        public string Version
        {
            get { return "11.0"; }
        }

        /// <summary>The open workbooks.</summary>
        public Workbooks Workbooks
        {
            get { return this.workbooks; }
        }

        /// <summary>Whether the application window is shown; there is none here (see <see cref="Show"/>).</summary>
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;
                this.Show();
            }
        }

        /// <summary>Whether the screen is redrawn (see <see cref="Show"/>).</summary>
        public bool ScreenUpdating
        {
            get { return this.screenUpdating; }
            set
            {
                this.screenUpdating = value;
                this.Show();
            }
        }

        /// <summary>Whether prompts are shown.</summary>
        public bool DisplayAlerts { get; set; }

        /// <summary>The mouse pointer.</summary>
        public XlMousePointer Cursor { get; set; }

        /// <summary>The chart activated last; the chart macros refer to it.</summary>
        internal _Chart ActiveChart { get; set; }

        /// <summary>
        /// Runs an Excel 4 macro; only GET.CHART.ITEM(x_y_index, point_index, item) is known: the x (1) or y (2, from the
        /// chart's bottom) coordinate in points of the "Chart" area or of point m of series n ("SnPm") of the active chart.
        /// </summary>
        public object ExecuteExcel4Macro(string String)
        {
            var match = System.Text.RegularExpressions.Regex.Match(String, @"^GET\.CHART\.ITEM\((\d+),\s*(\d+),\s*""([^""]+)""\)$");
            if (!match.Success || this.ActiveChart == null)
            {
                throw new System.Runtime.InteropServices.COMException("Das Makro kann nicht ausgeführt werden: " + String);
            }

            return this.ActiveChart.ChartItemCoordinate(int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture), match.Groups[3].Value);
        }

        /// <summary>
        /// Where Excel would show its workbooks (the application visible, the screen redrawn), each workbook that is not
        /// saved is written, as it is now, to a file of the folder Excel in the temp folder under the name Excel gives a
        /// new workbook (Mappe1.xls, Mappe2.xls, ...); the file is named on the console when the workbook is first shown.
        /// </summary>
        private void Show()
        {
            if (!this.visible || !this.screenUpdating)
            {
                return;
            }

            foreach (Workbook workbook in this.workbooks)
            {
                if (!workbook.Saved)
                {
                    if (workbook.ShownAs == null)
                    {
                        workbook.ShownAs = Path.Combine(Path.GetTempPath(), "Excel", "Mappe" + System.Threading.Interlocked.Increment(ref shownWorkbooks).ToString(CultureInfo.InvariantCulture) + ".xls");
                        Directory.CreateDirectory(Path.GetDirectoryName(workbook.ShownAs));
                        Console.WriteLine("Excel: {0}", workbook.ShownAs);
                    }

                    SpreadsheetXml.Save(workbook, workbook.ShownAs);
                }
            }
        }

        /// <summary>Closes all workbooks.</summary>
        public void Quit()
        {
            this.workbooks.Clear();
        }
    }

    /// <summary>The application as the type library names it.</summary>
    public class Application : _Application
    {
    }

    /// <summary>The application co-class.</summary>
    public class ApplicationClass : Application
    {
    }

    /// <summary>The open workbooks.</summary>
    public class Workbooks : IEnumerable
    {
        private readonly List<Workbook> items = new List<Workbook>();
        private readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>The number of workbooks.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>Adds a new workbook of one sheet, or a copy of the template file when one is given.</summary>
        public Workbook Add(object template)
        {
            var workbook = new Workbook(this.application);
            string path = template as string;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                SpreadsheetXml.Load(workbook, path);
            }
            else
            {
                workbook.Worksheets.AddSheet(null);
            }

            this.items.Add(workbook);
            return workbook;
        }

        internal void Clear()
        {
            this.items.Clear();
        }

        internal void Remove(Workbook workbook)
        {
            this.items.Remove(workbook);
        }

        /// <summary>Enumerates the workbooks.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>A workbook: its worksheets.</summary>
    public class _Workbook
    {
        private readonly Sheets worksheets;

        private readonly int[] colors = DefaultPalette();

        internal _Workbook(Application application)
        {
            this.Application = application;
            this.worksheets = new Sheets(this);
            this.FileFormat = XlFileFormat.xlXMLSpreadsheet;
        }

        /// <summary>The application.</summary>
        public Application Application { get; private set; }

        /// <summary>The colour palette: 56 BGR colours, 1-based.</summary>
        public ColorPalette Colors
        {
            get { return new ColorPalette(this.colors); }
        }

        private static int[] DefaultPalette()
        {
            var palette = new int[57];
            int[] basic = { 0x000000, 0xFFFFFF, 0x0000FF, 0x00FF00, 0xFF0000, 0x00FFFF, 0xFF00FF, 0xFFFF00 };
            for (int i = 1; i <= 56; i++)
            {
                palette[i] = basic[(i - 1) % basic.Length];
            }

            return palette;
        }

        /// <summary>The worksheets.</summary>
        public Sheets Worksheets
        {
            get { return this.worksheets; }
        }

        /// <summary>The sheets (the worksheets; there are no chart sheets here).</summary>
        public Sheets Sheets
        {
            get { return this.worksheets; }
        }

        /// <summary>The active sheet.</summary>
        public object ActiveSheet
        {
            get { return this.worksheets.Active; }
        }

        /// <summary>The file format the workbook was opened in.</summary>
        public XlFileFormat FileFormat { get; private set; }

        /// <summary>Whether there are no unsaved changes.</summary>
        public bool Saved { get; set; }

        /// <summary>The file the workbook was last saved to.</summary>
        public string FullName { get; private set; }

        /// <summary>The file the workbook is written to where Excel would show it.</summary>
        internal string ShownAs { get; set; }

        /// <summary>Saves the workbook as an Excel 2003 XML spreadsheet; a file that cannot be written fails as a COM error.</summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            string path = (string)Filename;
            try
            {
                SpreadsheetXml.Save((Workbook)this, path);
            }
            catch (System.IO.IOException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }

            this.FullName = path;
            this.Saved = true;
        }

        /// <summary>Closes the workbook.</summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (SaveChanges is bool && (bool)SaveChanges && !this.Saved)
            {
                string path = Filename as string ?? this.FullName;
                if (path != null)
                {
                    SpreadsheetXml.Save((Workbook)this, path);
                }
            }

            this.Application.Workbooks.Remove((Workbook)this);
        }
    }

    /// <summary>The colour palette of a workbook.</summary>
    public class ColorPalette
    {
        private readonly int[] colors;

        internal ColorPalette(int[] colors)
        {
            this.colors = colors;
        }

        /// <summary>The BGR colour at the 1-based palette index.</summary>
        public object this[object index]
        {
            get { return this.colors[Convert.ToInt32(index, CultureInfo.InvariantCulture)]; }
            set { this.colors[Convert.ToInt32(index, CultureInfo.InvariantCulture)] = Convert.ToInt32(value, CultureInfo.InvariantCulture); }
        }
    }

    /// <summary>A workbook as the type library names it.</summary>
    public class Workbook : _Workbook
    {
        internal Workbook(Application application)
            : base(application)
        {
        }
    }

    /// <summary>The sheets of a workbook.</summary>
    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> items = new List<Worksheet>();
        private readonly _Workbook workbook;

        internal Sheets(_Workbook workbook)
        {
            this.workbook = workbook;
        }

        internal Worksheet Active { get; set; }

        /// <summary>The number of sheets.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>The sheet at the 1-based index or with the name.</summary>
        public object this[object index]
        {
            get
            {
                string name = index as string;
                return name != null ? this.items.First(s => s.Name == name) : this.items[Convert.ToInt32(index, CultureInfo.InvariantCulture) - 1];
            }
        }

        /// <summary>Adds <paramref name="Count" /> sheets before <paramref name="Before" /> or after <paramref name="After" />; returns the last one added.</summary>
        public object Add(object Before, object After, object Count, object Type = null)
        {
            int count = Count is int ? (int)Count : 1;
            Worksheet added = null;
            for (int i = 0; i < count; i++)
            {
                int position = Before is Worksheet ? this.items.IndexOf((Worksheet)Before) : After is Worksheet ? this.items.IndexOf((Worksheet)After) + 1 + i : this.items.Count;
                added = this.AddSheet(position);
            }

            return added;
        }

        internal Worksheet AddSheet(int? position)
        {
            var sheet = new Worksheet(this.workbook, "Tabelle" + (this.items.Count + 1));
            this.items.Insert(position ?? this.items.Count, sheet);
            this.Active = sheet;
            return sheet;
        }

        internal void Remove(Worksheet sheet)
        {
            this.items.Remove(sheet);
            if (this.Active == sheet)
            {
                this.Active = this.items.FirstOrDefault();
            }
        }

        /// <summary>Enumerates the sheets.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>The stored content and format of one cell.</summary>
    internal sealed class CellData
    {
        internal object Value;
        internal string Formula;
        internal string NumberFormat;
        internal object HorizontalAlignment;
        internal object VerticalAlignment;
        internal bool WrapText;
        internal int Orientation;
        internal readonly Font Font = new Font();
        internal readonly Interior Interior = new Interior();
        internal readonly Dictionary<XlBordersIndex, Border> Borders = new Dictionary<XlBordersIndex, Border>();

        internal Border EdgeBorder(XlBordersIndex index)
        {
            Border border;
            if (!this.Borders.TryGetValue(index, out border))
            {
                border = this.Borders[index] = new Border();
            }

            return border;
        }
    }

    /// <summary>A worksheet: cells, column widths, row heights, outline and charts.</summary>
    public class _Worksheet
    {
        internal readonly Dictionary<long, CellData> CellMap = new Dictionary<long, CellData>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();
        internal readonly Dictionary<int, double> RowHeights = new Dictionary<int, double>();
        internal readonly Dictionary<int, int> RowLevels = new Dictionary<int, int>();
        internal readonly List<Range> MergedAreas = new List<Range>();
        private readonly Outline outline = new Outline();
        private readonly PageSetup pageSetup = new PageSetup();
        private readonly ChartObjects chartObjects;
        private readonly Shapes shapes = new Shapes();

        internal _Worksheet(_Workbook workbook, string name)
        {
            this.Parent = workbook;
            this.Name = name;
            this.chartObjects = new ChartObjects(this);
        }

        /// <summary>The workbook.</summary>
        public object Parent { get; private set; }

        /// <summary>The application.</summary>
        public Application Application
        {
            get { return ((_Workbook)this.Parent).Application; }
        }

        /// <summary>The sheet name.</summary>
        public string Name { get; set; }

        /// <summary>All cells; index it with [row, column].</summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, 1048576, 16384); }
        }

        /// <summary>The rows of the sheet.</summary>
        public Range Rows
        {
            get { return this.Cells; }
        }

        /// <summary>The outline (grouping) settings.</summary>
        public Outline Outline
        {
            get { return this.outline; }
        }

        /// <summary>The page setup.</summary>
        public PageSetup PageSetup
        {
            get { return this.pageSetup; }
        }

        /// <summary>The embedded charts.</summary>
        public object ChartObjects(object index)
        {
            return index == null || index == Type.Missing ? (object)this.chartObjects : this.chartObjects.Item(index);
        }

        /// <summary>The drawing objects.</summary>
        public Shapes Shapes
        {
            get { return this.shapes; }
        }

        /// <summary>Makes the sheet the active one.</summary>
        public void Activate()
        {
            ((_Workbook)this.Parent).Worksheets.Active = (Worksheet)this;
        }

        /// <summary>Selects the sheet.</summary>
        public void Select(object Replace)
        {
            this.Activate();
        }

        /// <summary>Removes the sheet from its workbook.</summary>
        public void Delete()
        {
            ((_Workbook)this.Parent).Worksheets.Remove((Worksheet)this);
        }

        internal CellData Cell(int row, int column, bool create)
        {
            long key = ((long)row << 16) | (uint)column;
            CellData cell;
            if (!this.CellMap.TryGetValue(key, out cell) && create)
            {
                cell = new CellData();
                this.CellMap[key] = cell;
            }

            return cell;
        }
    }

    /// <summary>A worksheet as the type library names it.</summary>
    public class Worksheet : _Worksheet
    {
        internal Worksheet(_Workbook workbook, string name)
            : base(workbook, name)
        {
        }
    }

    /// <summary>Outline settings of a sheet.</summary>
    public class Outline
    {
        /// <summary>Where summary rows are.</summary>
        public XlSummaryRow SummaryRow { get; set; }

        /// <summary>Where summary columns are.</summary>
        public object SummaryColumn { get; set; }
    }

    /// <summary>Page setup of a sheet.</summary>
    public class PageSetup
    {
        /// <summary>The orientation.</summary>
        public XlPageOrientation Orientation { get; set; }

        /// <summary>The zoom, or false to fit to pages.</summary>
        public object Zoom { get; set; }

        /// <summary>Pages wide to fit to.</summary>
        public object FitToPagesWide { get; set; }

        /// <summary>Pages tall to fit to.</summary>
        public object FitToPagesTall { get; set; }

        /// <summary>The printed area.</summary>
        public string PrintArea { get; set; }
    }

    /// <summary>Font of cells or text; the font of a range passes each setting on to its cells.</summary>
    public class Font
    {
        private object bold;
        private object italic;
        private object underline;
        private object strikethrough;
        private object name;
        private object size;
        private object color;
        private object colorIndex;

        internal Action<Action<Font>> Targets { get; set; }

        /// <summary>Bold.</summary>
        public object Bold
        {
            get { return this.bold; }
            set { this.Set(x => x.bold = value); }
        }

        /// <summary>Italic.</summary>
        public object Italic
        {
            get { return this.italic; }
            set { this.Set(x => x.italic = value); }
        }

        /// <summary>Underline style.</summary>
        public object Underline
        {
            get { return this.underline; }
            set { this.Set(x => x.underline = value); }
        }

        /// <summary>Struck out.</summary>
        public object Strikethrough
        {
            get { return this.strikethrough; }
            set { this.Set(x => x.strikethrough = value); }
        }

        /// <summary>Font name.</summary>
        public object Name
        {
            get { return this.name; }
            set { this.Set(x => x.name = value); }
        }

        /// <summary>Size in points.</summary>
        public object Size
        {
            get { return this.size; }
            set { this.Set(x => x.size = value); }
        }

        /// <summary>Colour as BGR integer.</summary>
        public object Color
        {
            get { return this.color; }
            set { this.Set(x => x.color = value); }
        }

        /// <summary>Colour as palette index.</summary>
        public object ColorIndex
        {
            get { return this.colorIndex; }
            set { this.Set(x => x.colorIndex = value); }
        }

        private void Set(Action<Font> change)
        {
            change(this);
            if (this.Targets != null)
            {
                this.Targets(change);
            }
        }
    }

    /// <summary>Fill of cells; the fill of a range passes each setting on to its cells.</summary>
    public class Interior
    {
        private object color;
        private object colorIndex;
        private object pattern;

        internal Action<Action<Interior>> Targets { get; set; }

        /// <summary>Colour as BGR integer.</summary>
        public object Color
        {
            get { return this.color; }
            set { this.Set(x => x.color = value); }
        }

        /// <summary>Colour as palette index.</summary>
        public object ColorIndex
        {
            get { return this.colorIndex; }
            set { this.Set(x => x.colorIndex = value); }
        }

        /// <summary>Fill pattern.</summary>
        public object Pattern
        {
            get { return this.pattern; }
            set { this.Set(x => x.pattern = value); }
        }

        private void Set(Action<Interior> change)
        {
            change(this);
            if (this.Targets != null)
            {
                this.Targets(change);
            }
        }
    }

    /// <summary>A border edge; the edge of a range passes each setting on to the cells along it.</summary>
    public class Border
    {
        private object lineStyle;
        private object weight;
        private object color;
        private object colorIndex;

        internal Action<Action<Border>> Targets { get; set; }

        /// <summary>Line style.</summary>
        public object LineStyle
        {
            get { return this.lineStyle; }
            set { this.Set(b => b.lineStyle = value); }
        }

        /// <summary>Weight.</summary>
        public object Weight
        {
            get { return this.weight; }
            set { this.Set(b => b.weight = value); }
        }

        /// <summary>Colour as BGR integer.</summary>
        public object Color
        {
            get { return this.color; }
            set { this.Set(b => b.color = value); }
        }

        /// <summary>Colour as palette index.</summary>
        public object ColorIndex
        {
            get { return this.colorIndex; }
            set { this.Set(b => b.colorIndex = value); }
        }

        private void Set(Action<Border> change)
        {
            change(this);
            if (this.Targets != null)
            {
                this.Targets(change);
            }
        }
    }

    /// <summary>The border edges of a range.</summary>
    public class Borders
    {
        private readonly Range range;

        internal Borders(Range range)
        {
            this.range = range;
        }

        /// <summary>The edge: its settings go to the cells along that edge of the range.</summary>
        public Border this[XlBordersIndex index]
        {
            get
            {
                Range r = this.range;
                return new Border
                {
                    Targets = change =>
                    {
                        foreach (Tuple<int, int> position in r.Positions())
                        {
                            bool onEdge = index == XlBordersIndex.xlEdgeTop ? position.Item1 == r.Row : index == XlBordersIndex.xlEdgeBottom ? position.Item1 == r.Row + r.RowCount - 1 : index == XlBordersIndex.xlEdgeLeft ? position.Item2 == r.Column : position.Item2 == r.Column + r.ColumnCount - 1;
                            if (onEdge)
                            {
                                change(r.Worksheet.Cell(position.Item1, position.Item2, true).EdgeBorder(index));
                            }
                        }
                    }
                };
            }
        }

        /// <summary>Sets the line style of all edges of every cell.</summary>
        public object LineStyle
        {
            set
            {
                foreach (Tuple<int, int> position in this.range.Positions())
                {
                    CellData cell = this.range.Worksheet.Cell(position.Item1, position.Item2, true);
                    foreach (XlBordersIndex index in Enum.GetValues(typeof(XlBordersIndex)))
                    {
                        cell.EdgeBorder(index).LineStyle = value;
                    }
                }
            }
        }
    }

    /// <summary>A part of a cell's text.</summary>
    public class Characters
    {
        private readonly Font font = new Font();

        /// <summary>The font of the part.</summary>
        public Font Font
        {
            get { return this.font; }
        }

        /// <summary>The text of the part.</summary>
        public string Text { get; set; }
    }
}
