/*
 * Wraps an RDL Tablix XML element and maps its hierarchies and body onto one rectangular grid.
 * Column-group header rows sit on top, row-group header columns on the left, the corner where both
 * meet, and body cells fill the remaining quadrant. Prepare walks both member hierarchies into
 * dictionaries keyed by grid position, derives the group column widths and group row heights, then
 * caches each cell's rectangle; every grid-index method relies on that prepared state. The editing
 * methods change the XML first and then call Prepare(true) to rebuild it, and insert/remove also
 * resize the tablix afterwards. Sizes are read and summed in millimetres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Tablix RDL object
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Tablix : DataRegion
    {
        #region Callback
        /// <summary>
        /// Element name in the RDL namespace; Create builds a bare element with it, and the
        /// implicit conversion from XElement hands elements to ReportFactory together with this
        /// type.
        /// </summary>
        public static readonly XName XmlName = nsRDL + "Tablix";

        #region c'tor & Implicit casts
        /// <summary>
        /// Wraps an existing element; the grid state below starts empty and m_NeedPreparation
        /// starts true, so nothing index-based is meaningful until Prepare has run.
        /// </summary>
        public Tablix(XElement ele) : base(ele) { }

        /// <summary>
        /// Converting from an XElement goes through ReportFactory.Create with typeof(Tablix) and
        /// casts the result, so assigning an element yields the factory's wrapper rather than
        /// calling the constructor directly.
        /// </summary>
        public static implicit operator Tablix(XElement x) { return (Tablix)ReportFactory.Create(x, typeof(Tablix)); }
        public static implicit operator XElement(Tablix x) { return x.XEle; }

        /// <summary>
        /// Factory method for creating a new delement at the base level
        /// </summary>
        /// <returns>the created element</returns>
        public static XElement Create() { return new XElement(XmlName); }
        #endregion

        /// <summary>
        /// TablixCorner object
        /// </summary>
        public TablixCorner TablixCorner { get { return (TablixCorner)GetProperty("TablixCorner", typeof(TablixCorner)); } set { SetProperty("TablixCorner", value); } }
        /// <summary>
        /// create a new empty corner object if not exist
        /// </summary>
        public TablixCorner GetTablixCorner()
        {
            // Get-or-create: an existing TablixCorner child is returned as is; otherwise an empty
            // one from TablixCorner.Create() is attached through SetProperty before being
            // returned, so later reads of the property find it. The body and hierarchy getters
            // below follow the same pattern.
            TablixCorner tc = (TablixCorner)GetProperty("TablixCorner", typeof(TablixCorner));
            if (tc != null)
                return tc;

            if (tc == null)
            {
                tc = (TablixCorner)TablixCorner.Create();
                SetProperty("TablixCorner", tc);
            }
            return tc;
        }

        /// <summary>
        /// TablixBody object
        /// </summary>
        public TablixBody TablixBody { get { return (TablixBody)GetProperty("TablixBody", typeof(TablixBody)); } set { SetProperty("TablixBody", value); } }
        /// <summary>
        /// create a new empty body if not exist
        /// </summary>
        public TablixBody GetTablixBody()
        {
            // Callers that need a body to exist should use this rather than the TablixBody
            // property, whose result is checked for null here.
            TablixBody tb = (TablixBody)GetProperty("TablixBody", typeof(TablixBody));
            if (tb != null)
                return tb;

            if (tb == null)
            {
                tb = (TablixBody)TablixBody.Create();
                SetProperty("TablixBody", tb);
            }
            return tb;
        }

        /// <summary>
        /// TablixColumnHierarchy object
        /// </summary>
        public TablixColumnHierarchy TablixColumnHierarchy { get { return (TablixColumnHierarchy)GetProperty("TablixColumnHierarchy", typeof(TablixColumnHierarchy)); } set { SetProperty("TablixColumnHierarchy", value); } }
        /// <summary>
        /// create a new empty column hierarchy if not exist
        /// </summary>
        public TablixColumnHierarchy GetTablixColumnHierarchy()
        {
            TablixColumnHierarchy tc = (TablixColumnHierarchy)GetProperty("TablixColumnHierarchy", typeof(TablixColumnHierarchy));
            if (tc != null)
                return tc;

            if (tc == null)
            {
                tc = (TablixColumnHierarchy)TablixColumnHierarchy.Create();
                this.SetProperty("TablixColumnHierarchy", tc);
            }
            return tc;
        }

        /// <summary>
        /// TablixRowHierarchy object
        /// </summary>
        public TablixRowHierarchy TablixRowHierarchy { get { return (TablixRowHierarchy)GetProperty("TablixRowHierarchy", typeof(TablixRowHierarchy)); } set { SetProperty("TablixRowHierarchy", value); } }
        /// <summary>
        /// create a new empty row hierarchy if not exist
        /// </summary>
        public TablixRowHierarchy GetTablixRowHierarchy()
        {
            TablixRowHierarchy tr = (TablixRowHierarchy)GetProperty("TablixRowHierarchy", typeof(TablixRowHierarchy));
            if (tr != null)
                return tr;

            if (tr == null)
            {
                tr = (TablixRowHierarchy)TablixRowHierarchy.Create();
                this.SetProperty("TablixRowHierarchy", tr);
            }
            return tr;
        }

        /// <summary>
        /// Layoutdirection property, LTR or RTL
        /// </summary>
        public LayoutDirectionEnum LayoutDirection { get { return (LayoutDirectionEnum)GetProperty("LayoutDirection", typeof(LayoutDirectionEnum)); } set { SetProperty("LayoutDirection", value); } }
        /// <summary>
        /// GroupsBeforeRowHeaders property
        /// </summary>
        public int GroupsBeforeRowHeaders { get { return (int)GetProperty("GroupsBeforeRowHeaders", typeof(int)); } set { SetProperty("GroupsBeforeRowHeaders", value); } }
        /// <summary>
        /// RepeatColumnHeaders property
        /// </summary>
        public bool RepeatColumnHeaders { get { return (bool)GetProperty("RepeatColumnHeaders", typeof(bool)); } set { SetProperty("RepeatColumnHeaders", value); } }
        /// <summary>
        /// RepeatRowHeaders property
        /// </summary>
        public bool RepeatRowHeaders { get { return (bool)GetProperty("RepeatRowHeaders", typeof(bool)); } set { SetProperty("RepeatRowHeaders", value); } }
        /// <summary>
        /// FixedColumnHeaders property
        /// </summary>
        public bool FixedColumnHeaders { get { return (bool)GetProperty("FixedColumnHeaders", typeof(bool)); } set { SetProperty("FixedColumnHeaders", value); } }
        /// <summary>
        /// FixedRowHeaders property
        /// </summary>
        public bool FixedRowHeaders { get { return (bool)GetProperty("FixedRowHeaders", typeof(bool)); } set { SetProperty("FixedRowHeaders", value); } }
        /// <summary>
        /// OmitBorderOnPageBreak property
        /// </summary>
        public bool OmitBorderOnPageBreak { get { return (bool)GetProperty("OmitBorderOnPageBreak", typeof(bool)); } set { SetProperty("OmitBorderOnPageBreak", value); } }
        /// <summary>
        /// KeepTogether property
        /// </summary>
        public bool KeepTogether { get { return (bool)GetProperty("KeepTogether", typeof(bool)); } set { SetProperty("KeepTogether", value); } }

        /// <summary>
        /// Adds a new column to the body
        /// </summary>
        /// <param name="width">column z size</param>
        /// <returns>the new object</returns>
        public TablixColumn AddColumn(float width)
        {
            return null;
        }
        #endregion

        #region special logic

        #region general
        /// <summary>
        /// object name for designer displays
        /// </summary>
        public override string DisplayName { get { return "Tabelle"; } }

        /// <summary>
        /// adjusts the tablix X and Y sizes to the body x and y sizes
        /// </summary>
        public void AdjustHeightWidth()
        {
            // Both totals span the full grid, group header columns/rows plus body columns/rows, so
            // the group arrays must be current (Prepare run) for the header area to count.
            // Example: group widths [20] and body widths [30, 40] give a Width of 90 mm.
            Height = new RDLSize(GetRowHeights().Sum(), RDLSize.UnitType.mm);
            Width = new RDLSize(GetColumnWidths().Sum(), RDLSize.UnitType.mm);
        }

        public void SetWidth(float width)
        {
            // The widths are captured once before the loop, because each AtColumnWidth call ends
            // in Prepare(true) and rebuilds the group widths that GetColumnWidths reads.
            float[] cw = GetColumnWidths().ToArray();
            float size = cw.Sum();

            // Every column is scaled by the same factor and handed to AtColumnWidth as a delta.
            // Example: widths [20, 30] and width 100 give zoom 2, deltas 20 and 30, and final
            // widths [40, 60]. A zero total is a float division by zero, giving an infinite or NaN
            // factor.
            float zoom = width / size;
            for (int i = 0; i < cw.Length; ++i)
                AtColumnWidth(i, (cw[i] * zoom) - cw[i]);
            AdjustHeightWidth();
        }

        public void SetHeight(float height)
        {
            float[] rh = GetRowHeights().ToArray();
            float size = rh.Sum();

            // Same proportional scaling as SetWidth, applied to row heights through AtRowHeight
            // deltas; e.g. heights [5, 15] scaled to 40 give zoom 2 and deltas 5 and 15.
            float zoom = height / size;
            for (int i = 0; i < rh.Length; ++i)
                AtRowHeight(i, (rh[i] * zoom) - rh[i]);
            AdjustHeightWidth();
        }

        public IEnumerable<float> GetColumnWidths()
        {
            // Grid columns are ordered row-group header columns first, then body columns, which is
            // the layout all grid column indices in this class assume. m_RowGroupColumnWidths is
            // only filled by Prepare; before that it is empty and only body widths come back.
            var bodycolwidths = GetBodyColumnWidths();

            if (hasRowGroups)
                return m_RowGroupColumnWidths.Concat(bodycolwidths);

            return bodycolwidths;
        }
        public IEnumerable<float> GetBodyColumnWidths()
        {
            // One width per TablixColumn in document order, in mm; Select is lazy, so the body is
            // read again each time the sequence is enumerated.
            IEnumerable<float> cols = TablixBody.TablixColumns.Select((col) => col.Width.ToMM());
            return cols;
        }

        public IEnumerable<float> GetRowHeights()
        {
            // Grid rows are column-group header rows first, then body rows; the same dependency on
            // Prepare applies as in GetColumnWidths.
            var bodyRowHeights = GetBodyRowHeights();

            if (hasColumnGroups)
                return m_ColumnGroupRowHeights.Concat(bodyRowHeights);

            return bodyRowHeights;
        }

        private float GetRowMaxRowHeight(TablixRow row)
        {
            // The effective row height is the larger of the stored height and the tallest cached
            // content of cells that do not span rows. Max throws if the row has no cells with contents.
            return Math.Max((row.Height ?? new RDLSize()).ToMM(),
                (from c in row.TablixCells where c.CellContents != null select c.CellContents.RowSpan > 1 ? 0f : c.CellContents.CacheRect.Height).Max());
        }

        public IEnumerable<float> GetBodyRowHeights()
        {
            // Each body row contributes its effective height from GetRowMaxRowHeight, which reads
            // the CacheRect values left by the last CalcCellContentsRects pass.
            IEnumerable<float> rows = from r in TablixBody.TablixRows
                                      select GetRowMaxRowHeight(r);
            return rows;
        }

        public IEnumerable<ReportItem> GetRowTextboxes(int index)
        {
            // Yields one entry per grid column of the given grid row, with null where nothing is
            // anchored (for example a cell covered by a span); the iterator reads the grid only
            // when enumerated.
            int count = GetColumnCount();
            for (int i = 0; i < count; ++i)
            {
                Tuple<CellContents, SizeF> c = GetCellContentSize(index, i);
                if (c == null || c.Item1 == null)
                    yield return null;
                else
                    yield return c.Item1.ReportItem;
            }
        }
        public IEnumerable<ReportItem> GetColumnTextboxes(int index)
        {
            // Column counterpart of GetRowTextboxes: one entry per grid row of the given grid
            // column, null where there is no content; GetRowCount is re-evaluated on every loop
            // test.
            for (int i = 0; i < GetRowCount(); ++i)
            {
                Tuple<CellContents, SizeF> c = GetCellContentSize(i, index);
                if (c == null || c.Item1 == null)
                    yield return null;
                else
                    yield return c.Item1.ReportItem;
            }
        }

        /// <summary>
        /// does the tablix contains hierarchies with rowgroups
        /// </summary>
        public bool hasRowGroups { get { return TablixRowHierarchy.XEle.Descendants(TablixHeader.XmlName).Any(); } }
        /// <summary>
        /// does the tablix contain a corner with content
        /// </summary>
        public bool hasCorner { get { return TablixCorner != null && TablixCorner.XEle.Descendants(CellContents.XmlName).Any(); } }
        /// <summary>
        /// does the tablix contains hierarchies with columngroups
        /// </summary>
        public bool hasColumnGroups { get { return TablixColumnHierarchy.XEle.Descendants(TablixHeader.XmlName).Any(); } }
        /// <summary>
        /// does the tablix contains hierarchies with colgroups or rowgroups
        /// </summary>
        public bool hasGroups { get { return hasColumnGroups | hasRowGroups; } }

        /// <summary>
        /// prepares the calcs for GetCellContentSize, forced preparation because of field/rename
        /// </summary>
        public void Prepare(bool forcePrep = false)
        {
            // Order matters: column groups are built before row groups, the flag is cleared,
            // CalcCellContentsRects lays out rectangles from the new group arrays, and only then
            // is Height taken from the row sums. m_NeedPreparation is private and only cleared
            // here, so after the first run nothing happens unless forcePrep is true, which is what
            // the editing methods pass.
            if (m_NeedPreparation || forcePrep)
            {
                PrepareColumnGroup();
                PrepareRowGroup();
                m_NeedPreparation = false;
                CalcCellContentsRects();
                Height = (RDLSize)GetRowHeights().Sum();
            }
        }

        private IEnumerable<float> CalcRowGroupColumnWidths()
        {
            // Groups the row headers by leaf row (Key.Y) and takes the first group with the
            // highest count; its headers' widths, in dictionary enumeration order, become the
            // group column widths. Example: headers at (0,0) 20 mm, (1,0) 30 mm and (1,1) 30 mm
            // make row 0 the fullest, giving [20, 30]. Max throws on an empty dictionary; the
            // caller runs this only when hasRowGroups is true.
            var m = (from o in m_RowGroup group o by o.Key.Y into oo select new { c = oo.Count(), m = oo }).ToList();

            var max = m.Max((oo) => oo.c);

            var longest = m.FirstOrDefault((oo) => oo.c == max);

            return from oo in longest.m select oo.Value.Size.Width;
        }

        private IEnumerable<float> CalcColumnGroupRowHeights()
        {
            // Mirror of CalcRowGroupColumnWidths: column headers are grouped by leaf column
            // (Key.X), and the heights of the fullest group become the group row heights.
            var m = (from o in m_ColGroup group o by o.Key.X into oo select new { c = oo.Count(), m = oo }).ToList();

            var max = m.Max((oo) => oo.c);

            var longest = m.FirstOrDefault((oo) => oo.c == max);

            return from oo in longest.m select oo.Value.Size.Height;
        }

        /// <summary>
        /// return the count of group columns befor body columns
        /// </summary>
        public int RowGroupColCount { get { return m_RowGroupColumnWidths.Length; } }
        /// <summary>
        /// return the count of group rows before body rows
        /// </summary>
        public int ColumnGroupRowCount { get { return m_ColumnGroupRowHeights.Length; } }

        /// <summary>
        /// corrects the sizes for rows and columns in hierarchies
        /// </summary>
        /// <param name="tablixMember"></param>
        /// <param name="isrows">is the hierarchy a row hierarchy</param>
        /// <returns></returns>
        private float CorrectSize(TablixMember tablixMember, bool isrows)
        {
            float retsize = 0;

            if (tablixMember != null)
            {
                if (tablixMember.TablixMembers != null)
                {
                    foreach (TablixMember tm in tablixMember.TablixMembers)
                    {
                        float s = CorrectSize(tm, isrows);
                        retsize += s;
                    }
                }
            }
            return retsize;
        }

        private IEnumerable<float> Widths(TablixMembers tms)
        {
            // Flattens a member tree depth-first: each member yields its header size in mm, or -1
            // when it has no header, followed by everything its children yield; a null member list
            // yields a single 0. Example: A (10 mm) with childless children B (5 mm) and
            // headerless C gives 10, 5, 0, -1, 0.
            if (tms != null)
            {
                foreach (TablixMember tm in tms)
                {
                    if (tm.TablixHeader != null)
                    {
                        yield return tm.TablixHeader.Size.ToMM();
                    }
                    else
                    {
                        yield return -1;
                    }
                    foreach (float w in Widths(tm.TablixMembers))
                    {
                        yield return w;
                    }
                }
            }
            else
            {
                yield return 0;
            }
        }
        /// <summary>
        /// HeaderStruct is a class, so the instance fetched from a dictionary is the stored one and
        /// the preparation passes can grow its Size and move its Pos in place; a struct would be
        /// copied on lookup.
        /// </summary>
        class HeaderStruct
        {
            /// <summary>
            /// For row groups X is the nesting depth and Y the leaf body row; for column groups X
            /// is the leaf body column and Y the depth. It equals the dictionary key, and re-keying
            /// keeps the two in step.
            /// </summary>
            public System.Drawing.Point Pos;
            /// <summary>
            /// Size in mm: it starts as the header's own size by one leaf cell and is extended
            /// along the leaf direction over the following body rows or columns.
            /// </summary>
            public System.Drawing.SizeF Size;
            public TablixHeader Header;
        }
        /// <summary>
        /// make the row data information
        /// </summary>
        private void PrepareRowGroup()
        {
            // Both the dictionary and the width array are reset first, so a tablix without row
            // groups ends with zero group columns and GetCellType never reports RowGroup or Corner
            // for it.
            m_RowGroup.Clear();
            m_RowGroupColumnWidths = new float[] { };
            if (!hasRowGroups)
                return;

            // Every row header is recorded at (depth, leaf row) before any size is extended.
            CreateHeaderArray(this.TablixRowHierarchy.TablixMembers, true, 0, 0);

            float[] rowHeights = GetBodyRowHeights().ToArray();
            m_RowGroupColumnWidths = CalcRowGroupColumnWidths().ToArray();
            for (int i = 0; i < m_RowGroup.Values.Count; ++i)
            {
                var hs = m_RowGroup.Values.ElementAt(i);
                int row;
                // Extends the header downward over the following body rows until another header
                // appears at the same depth. Example: a header at (0,0) with body heights [6, 6,
                // 6] and the next depth-0 header at row 2 ends up 12 mm high.
                for (row = hs.Pos.Y + 1; row < rowHeights.Length; ++row)
                {
                    HeaderStruct o;
                    if (m_RowGroup.TryGetValue(new Point(hs.Pos.X, row), out o))
                        break;
                    hs.Size.Height += rowHeights[row];
                }
                // Counts how many extra group columns the header's own width covers, with 0.05 mm
                // of tolerance. Example: width 40 with group column widths [20, 20] stops at col =
                // 1, since 39.95 is not greater than 40.
                var w = m_RowGroupColumnWidths[hs.Pos.X];
                int col = 0;
                while (hs.Size.Width - 0.05 > w)
                {
                    col++;
                    if (hs.Pos.X + col >= m_RowGroupColumnWidths.Length) break;
                    w += m_RowGroupColumnWidths[hs.Pos.X + col];
                }

                // A header wider than its group column pushes the deeper headers of the same leaf
                // row right by the number of extra columns it covers, re-keying each moved entry
                // so its key keeps matching Pos.
                if (col > 0)
                {
                    for (int j = m_RowGroupColumnWidths.Length - 1; j > hs.Pos.X; --j)
                    {
                        HeaderStruct o;
                        if (m_RowGroup.TryGetValue(new Point(j, hs.Pos.Y), out o))
                        {
                            o.Pos.X += col;
                            m_RowGroup.Remove(new Point(j, o.Pos.Y));
                            m_RowGroup.Add(new Point(o.Pos.X, o.Pos.Y), o);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// make the column data information
        /// </summary>
        private void PrepareColumnGroup()
        {
            // Reset first, as in PrepareRowGroup, so a tablix without column groups ends with zero
            // group rows.
            m_ColGroup.Clear();
            m_ColumnGroupRowHeights = new float[] { };
            if (!hasColumnGroups)
                return;

            CreateHeaderArray(this.TablixColumnHierarchy.TablixMembers, false, 0, 0);

            float[] colWidths = GetBodyColumnWidths().ToArray();
            m_ColumnGroupRowHeights = CalcColumnGroupRowHeights().ToArray();
            for (int i = 0; i < m_ColGroup.Values.Count; ++i)
            {
                var hs = m_ColGroup.Values.ElementAt(i);
                int col;
                // Mirror of the row case: a column header absorbs the widths of following body
                // columns until another header appears at the same depth.
                for (col = hs.Pos.X + 1; col < colWidths.Length; ++col)
                {
                    HeaderStruct o;
                    if (m_ColGroup.TryGetValue(new Point(col, hs.Pos.Y), out o))
                        break;
                    hs.Size.Width += colWidths[col];
                }
                // A header taller than its group row, beyond 0.05 mm of tolerance, shifts the
                // deeper headers in the same leaf column down by the extra rows it covers,
                // re-keying them.
                var h = m_ColumnGroupRowHeights[hs.Pos.Y];
                int row = 0;
                while (hs.Size.Height - 0.05 > h)
                {
                    row++;
                    if (hs.Pos.Y + row >= m_ColumnGroupRowHeights.Length) break;
                    h += m_ColumnGroupRowHeights[hs.Pos.Y + row];
                }

                if (row > 0)
                {
                    for (int j = m_ColumnGroupRowHeights.Length - 1; j > hs.Pos.Y; --j)
                    {
                        HeaderStruct o;
                        if (m_ColGroup.TryGetValue(new Point(hs.Pos.X, j), out o))
                        {
                            o.Pos.Y += row;
                            m_ColGroup.Remove(new Point(o.Pos.X, j));
                            m_ColGroup.Add(new Point(o.Pos.X, o.Pos.Y), o);
                        }
                    }
                }
            }
        }

        public void DumpGroups()
        {
            foreach (var kvorder in m_RowGroup.OrderBy((kvorder) => kvorder.Key.Y).ThenBy((kvorder) => kvorder.Key.X))
            {
            }
            foreach (var kvorder in m_ColGroup.OrderBy((kvorder) => kvorder.Key.Y).ThenBy((kvorder) => kvorder.Key.X))
            {
            }
        }

        /// <summary>
        /// Row group headers keyed by (depth, leaf body row), filled by CreateHeaderArray and
        /// possibly re-keyed by PrepareRowGroup.
        /// </summary>
        private Dictionary<Point, HeaderStruct> m_RowGroup = new Dictionary<Point, HeaderStruct>();
        /// <summary>
        /// Column group headers keyed by (leaf body column, depth).
        /// </summary>
        private Dictionary<Point, HeaderStruct> m_ColGroup = new Dictionary<Point, HeaderStruct>();
        /// <summary>
        /// Widths in mm of the group columns left of the body; its length is RowGroupColCount.
        /// </summary>
        private float[] m_RowGroupColumnWidths = new float[] { };
        /// <summary>
        /// Heights in mm of the group rows above the body; its length is ColumnGroupRowCount.
        /// </summary>
        private float[] m_ColumnGroupRowHeights = new float[] { };
        /// <summary>
        /// Starts true so the first plain Prepare() call does the work.
        /// </summary>
        private bool m_NeedPreparation = true;

        /// <summary>
        /// Depth-first walk: x is the nesting depth and y the leaf index where the current member
        /// starts. A member with a header is recorded at (x, y) and its children start at the same
        /// y one level deeper; a member without a header passes its children through at the same
        /// depth. Example: A with header children B and C gives A at (0,0), B at (1,0), C at (1,1).
        /// </summary>
        private int CreateHeaderArray(TablixMembers tablixmembers, bool isrow, int x, int y)
        {
            // An empty or null list consumes no leaf: returning y unchanged lets the caller's ++y
            // advance by exactly one for a leaf member.
            if (tablixmembers == null || !tablixmembers.Any())
                return y;
            foreach (TablixMember tablixmember in tablixmembers)
            {
                if (tablixmember.TablixHeader != null)
                {
                    SetTablixHeader(isrow, x, y, tablixmember.TablixHeader);
                    y = CreateHeaderArray(tablixmember.TablixMembers, isrow, x + 1, y);
                }
                else
                {
                    y = CreateHeaderArray(tablixmember.TablixMembers, isrow, x, y);
                }
                ++y;
            }
            // The final ++y in the loop overshoots by one; y - 1 is the last leaf index used,
            // which the caller then advances past.
            return y - 1;
        }

        private void SetTablixHeader(bool isrow, int x, int y, TablixHeader th)
        {
            // The leaf index y selects the body row (row groups) or body column (column groups)
            // for the second dimension, so it must be below the number of body rows or columns.
            Dictionary<Point, HeaderStruct> rc = isrow ? m_RowGroup : m_ColGroup;
            SizeF sz = new SizeF();
            if (isrow)
            {

                sz.Width = th.Size.ToMM();
                sz.Height = this.TablixBody.TablixRows[y].Height.ToMM();
            }
            else
            {
                sz.Height = th.Size.ToMM();
                sz.Width = this.TablixBody.TablixColumns[y].Width.ToMM();
            }
            // Column headers are stored with swapped coordinates so that X is always the
            // horizontal grid index; Dictionary.Add throws if two headers land on one key.
            Point p = isrow ? new Point(x, y) : new Point(y, x);
            rc.Add(p, new HeaderStruct { Pos = p, Size = sz, Header = th });
        }

        private IEnumerable<TablixCornerCell> TablixCornerCells(TablixCornerRow row) { return row.Descendants<TablixCornerCell>(); }
        /// <summary>
        /// Corner cells are counted among all TablixCornerCell descendants of the row; skipping
        /// past the end gives null instead of an exception.
        /// </summary>
        private TablixCornerCell TablixCornerCell(TablixCornerRow row, int col) { return row.Descendants<TablixCornerCell>().Skip(col).FirstOrDefault(); }
        /// <summary>
        /// corner cells
        /// </summary>
        /// <param name="row">0-GroupColCount</param>
        /// <param name="col">0-RowGroupColCount</param>
        public TablixCornerCell GetTablixCornerCell(int row, int col)
        {
            // The row index goes straight to the TablixCornerRows indexer, so it must be within
            // the corner rows.
            if (this.TablixCorner == null)
                return null;
            return TablixCornerCell(this.TablixCorner.TablixCornerRows[row], col);
        }

        /// <summary>
        /// Get count of columns in this tablix
        /// </summary>
        /// <returns></returns>
        public int GetColumnCount()
        {
            // Both counts include group columns or rows, so they match grid indices only after
            // Prepare.
            return GetColumnWidths().Count();
        }
        /// <summary>
        /// Get count of rows in this tablix
        /// </summary>
        /// <returns></returns>
        public int GetRowCount()
        {
            return GetRowHeights().Count();
        }

        /// <summary>
        /// The four quadrants of the grid, split by ColumnGroupRowCount (rows above the body) and
        /// RowGroupColCount (columns left of the body).
        /// </summary>
        enum CellType
        {
            Body,
            Corner,
            RowGroup,
            ColGroup
        }
        private CellType GetCellType(int row, int col)
        {
            // Example: with 1 group row and 2 group columns, (0,0) is Corner, (0,3) ColGroup,
            // (2,1) RowGroup and (2,3) Body; the four tests together cover every row/col pair.
            int colgroup = ColumnGroupRowCount;
            int rowgroup = RowGroupColCount;
            if (row >= colgroup && col >= rowgroup)
                return CellType.Body;
            if (row < colgroup && col < rowgroup)
                return CellType.Corner;
            if (row >= colgroup && col < rowgroup)
                return CellType.RowGroup;
            if (row < colgroup && col >= rowgroup)
                return CellType.ColGroup;

            throw new ArgumentException("GetCellType wrong row,col");
        }
        /// <summary>
        /// Get contents of a cell
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public Tuple<CellContents, SizeF> GetCellContentSize(int row, int col)
        {
            // Translates a grid position to its XML source: body cells by subtracting the group
            // offsets, corner cells through GetTablixCornerCell, header cells through the prepared
            // dictionaries. The returned tuple is never null; Item1 is null where nothing is
            // anchored at the position.
            int colgroup = ColumnGroupRowCount;
            int rowgroup = RowGroupColCount;

            CellContents cc = null;
            SizeF sz = new SizeF();
            var thisCell = GetCellType(row, col);

            // A body row with fewer cells than the grid column leaves the contents null and the
            // size empty.
            if (thisCell == CellType.Body && this.TablixBody.TablixRows[row - colgroup].TablixCells.Count() > col - rowgroup)
            {
                cc = this.TablixBody.TablixRows[row - colgroup].TablixCells[col - rowgroup].CellContents;
                sz = GetCellSize4BodyCorner(row, col, cc);
            }
            else if (thisCell == CellType.Corner)
            {
                TablixCornerCell tcc = GetTablixCornerCell(row, col);
                if (tcc != null)
                {
                    cc = tcc.CellContents;
                    sz = GetCellSize4BodyCorner(row, col, cc);
                }
            }
            else if (thisCell == CellType.RowGroup)
            {
                HeaderStruct hs;
                // Row headers are keyed by depth (the grid column) and body-relative row. A
                // position without a header still gets the plain grid cell size, so callers get a
                // size for cells covered by a spanning header.
                if (m_RowGroup.TryGetValue(new Point(col, row - colgroup), out hs))
                {
                    cc = hs.Header.CellContents;
                    sz = hs.Size;
                }

                else
                    sz = new SizeF(GetColumnWidths().ElementAt(col), GetRowHeights().ElementAt(row));
            }
            else if (thisCell == CellType.ColGroup)
            {
                HeaderStruct hs;
                // Column headers are keyed by body-relative column and depth (the grid row).
                if (m_ColGroup.TryGetValue(new Point(col - rowgroup, row), out hs))
                {
                    cc = hs.Header.CellContents;
                    sz = hs.Size;
                }
                else
                    sz = new SizeF(GetColumnWidths().ElementAt(col), GetRowHeights().ElementAt(row));
            }

            return new Tuple<CellContents, SizeF>(cc, sz);
        }

        private SizeF GetCellSize4BodyCorner(int row, int col, CellContents cc)
        {
            // Starts from the anchor cell and adds the following column widths for ColSpan and row
            // heights for RowSpan. Example: col 1 with ColSpan 2 and widths [10, 20, 30] gives 50.
            // The spans are used as array offsets, so they must stay inside the grid.
            if (cc == null)
                return new SizeF();
            int colspan = cc.ColSpan;
            int rowspan = cc.RowSpan;
            float[] colWidths = GetColumnWidths().ToArray();
            float[] rowHeights = GetRowHeights().ToArray();
            SizeF sz = new SizeF(colWidths[col], rowHeights[row]);
            if (colspan > 1)
            {
                for (int i = 1; i < colspan; ++i)
                    sz.Width += colWidths[i + col];
            }
            if (rowspan > 1)
            {
                for (int i = 1; i < rowspan; ++i)
                    sz.Height += rowHeights[i + row];
            }
            return sz;
        }

        /// <summary>
        /// Change a Column width relative
        /// </summary>
        /// <param name="col"></param>
        /// <param name="f"></param>
        public void AtColumnWidth(int col, float f)
        {
            // Relative change of grid column col: the body column grows by f with a floor of 0.01.
            // Each body cell in that column has its cached rect cleared and its report item (when
            // it has a height set) widened by f. Each row group header at that column changes Size
            // by f with the same floor. Column-group and corner cells are untouched; Prepare(true)
            // rebuilds group widths and rects.
            int colgroup = ColumnGroupRowCount;
            int rowgroup = RowGroupColCount;

            int rowcount = GetRowCount();
            if (col - rowgroup >= 0)
            {
                this.TablixBody.TablixColumns[col - rowgroup].Width += f;
                if (this.TablixBody.TablixColumns[col - rowgroup].Width < 0.01)
                    this.TablixBody.TablixColumns[col - rowgroup].Width = 0.01f;
            }
            for (int row = 0; row < rowcount; ++row)
            {
                CellType ct = GetCellType(row, col);

                if (ct == CellType.Body)
                {
                    Tuple<CellContents, SizeF> cc = GetCellContentSize(row, col);
                    if (cc.Item1 != null)
                    {
                        cc.Item1.ClearCacheRect();
                        if (cc.Item1.ReportItem != null && cc.Item1.ReportItem.Height != null)
                            cc.Item1.ReportItem.Width += f;
                    }
                }
                else
                {
                    HeaderStruct hs;
                    if (ct == CellType.RowGroup && m_RowGroup.TryGetValue(new Point(col, row - colgroup), out hs))
                    {
                        hs.Header.Size += f;
                        if (hs.Header.Size < 0.01)
                            hs.Header.Size = 0.01f;
                    }
                }
            }
            Prepare(true);
        }

        /// <summary>
        /// Change a Column width absolute
        /// </summary>
        /// <param name="col"></param>
        /// <param name="f"></param>
        public void SetColumnWidth(int col, float f)
        {
            // Absolute counterpart of AtColumnWidth: the body column and the row group headers in
            // grid column col are set to f with the 0.01 floor, while body cell contents are left
            // as they are.
            int colgroup = ColumnGroupRowCount;
            int rowgroup = RowGroupColCount;

            int rowcount = GetRowCount();
            if (col - rowgroup >= 0)
            {
                this.TablixBody.TablixColumns[col - rowgroup].Width = f;
                if (this.TablixBody.TablixColumns[col - rowgroup].Width < 0.01)
                    this.TablixBody.TablixColumns[col - rowgroup].Width = 0.01f;
            }
            for (int row = 0; row < rowcount; ++row)
            {
                CellType ct = GetCellType(row, col);

                if (ct == CellType.Body)
                {
                }
                else
                {
                    HeaderStruct hs;
                    if (ct == CellType.RowGroup && m_RowGroup.TryGetValue(new Point(col, row - colgroup), out hs))
                    {
                        hs.Header.Size = f;
                        if (hs.Header.Size < 0.01)
                            hs.Header.Size = 0.01f;
                    }
                }
            }
            Prepare(true);
        }
        /// <summary>
        /// Change a row height relative
        /// </summary>
        /// <param name="row"></param>
        /// <param name="f"></param>
        public void AtRowHeight(int row, float f)
        {
            // Row counterpart of AtColumnWidth: the body row grows by f, body cells in that grid
            // row get cleared rects and taller report items, and column group headers in that row
            // are resized, all with a 0.01 floor, followed by Prepare(true).
            int colgroup = ColumnGroupRowCount;
            int rowgroup = RowGroupColCount;

            int colcount = GetColumnCount();
            if (row - colgroup >= 0)
            {
                this.TablixBody.TablixRows[row - colgroup].Height += f;
                if (this.TablixBody.TablixRows[row - colgroup].Height < 0.01)
                    this.TablixBody.TablixRows[row - colgroup].Height = 0.01f;
            }
            for (int col = 0; col < colcount; ++col)
            {
                CellType ct = GetCellType(row, col);

                if (ct == CellType.Body)
                {
                    Tuple<CellContents, SizeF> cc = GetCellContentSize(row, col);
                    if (cc.Item1 != null)
                    {
                        cc.Item1.ClearCacheRect();
                        if (cc.Item1.ReportItem != null && cc.Item1.ReportItem.Height != null)
                            cc.Item1.ReportItem.Height += f;
                    }
                }
                else
                {
                    HeaderStruct hs;
                    if (ct == CellType.ColGroup && m_ColGroup.TryGetValue(new Point(col - rowgroup, row), out hs))
                    {
                        hs.Header.Size += f;
                        if (hs.Header.Size < 0.01)
                            hs.Header.Size = 0.01f;
                    }
                }
            }
            Prepare(true);
        }

        /// <summary>
        /// Change a row height absolute
        /// </summary>
        /// <param name="row"></param>
        /// <param name="f"></param>
        public void SetRowHeight(int row, float f)
        {
            // Absolute row version: the body row and the column group headers in the grid row are
            // set to f, and body cells only lose their cached rects.
            int colgroup = ColumnGroupRowCount;
            int rowgroup = RowGroupColCount;

            int colcount = GetColumnCount();
            if (row - colgroup >= 0)
            {
                this.TablixBody.TablixRows[row - colgroup].Height = f;
                if (this.TablixBody.TablixRows[row - colgroup].Height < 0.01)
                    this.TablixBody.TablixRows[row - colgroup].Height = 0.01f;
            }
            for (int col = 0; col < colcount; ++col)
            {
                CellType ct = GetCellType(row, col);
                if (ct == CellType.Body)
                {
                    Tuple<CellContents, SizeF> cc = GetCellContentSize(row, col);
                    if (cc.Item1 != null)
                        cc.Item1.ClearCacheRect();
                }
                else
                {
                    HeaderStruct hs;
                    if (ct == CellType.ColGroup && m_ColGroup.TryGetValue(new Point(col - rowgroup, row), out hs))
                    {
                        hs.Header.Size = f;
                        if (hs.Header.Size < 0.01)
                            hs.Header.Size = 0.01f;
                    }
                }
            }
            Prepare(true);
        }

        /// <summary>
        /// Get the body location of the tablix in mm
        /// </summary>
        public PointF GetBodyLocation()
        {
            // Top-left of the body relative to the tablix origin in mm: group column widths
            // across, group row heights down. Example: group widths [20, 15] and one group row of
            // 8 give (35, 8). Meaningful only after Prepare.
            return new PointF(m_RowGroupColumnWidths.Sum(), m_ColumnGroupRowHeights.Sum());
        }

        private CellContents DupCellContents(CellContents orig, Field field, string text = null, bool header = false)
        {
            // Text rule: a field makes the text either the field name (header) or the expression
            // "=Fields!Name.Value" (data cell); without a field the given text is used, or an
            // empty string when none is given.
            if (text == null)
                text = "";
            if (field != null)
            {
                if (header)
                    text = field.Name;
                else
                    text = string.Format("=Fields!{0}.Value", field.Name);
            }

            CellContents cc = (CellContents)CellContents.Create();
            Textbox tb = null;
            // The original textbox is cloned so its formatting carries over; with no original, or
            // one that is not a Textbox, a fresh textbox with a unique name is created instead.
            if (orig != null && orig.ReportItem != null)
            {
                tb = orig.ReportItem as Textbox;
                if (tb != null)
                    tb = (Textbox)ReportFactory.Create(tb.Clone());
            }
            if (tb == null)
                tb = ReportCreator.CreateTextbox(ReportCreator.CreateUniqueName(GetReport(), Textbox.XmlName), "");
            // Only the first TextRun receives the new text, and ShrinkToFirstTextrun runs
            // afterwards.
            TextRun tr = tb.Descendants<TextRun>().FirstOrDefault();
            if (tr != null)
                tr.Text = text;
            tb.ShrinkToFirstTextrun();
            cc.ReportItem = tb;
            ReportCreator.ValidateUniqueName(cc.ReportItem);
            return cc;
        }

        /// <summary>
        /// Insert column before or after the colum x by column index y
        /// </summary>
        /// <param name="col">if > 0 col is body index, else row is corner index</param>
        /// <param name="before">insert before or after</param>
        public void InsertColumn(int col, bool before, Field field)
        {
            // The local named colgroup holds RowGroupColCount, the number of grid columns left of
            // the body; col at or past it inserts a body column, anything smaller inserts a row
            // group level.
            int colgroup = RowGroupColCount;

            int rowcount = GetRowCount();

            bool needbody = col >= colgroup;

            if (needbody)
            {
                // firstheader is true only without column group headers, so in that case the first
                // body row gets the field name as header text and the other rows get the field
                // expression.
                InsertBodyColumn(col - colgroup, before, field, m_ColGroup.Count == 0);
                if (m_ColGroup.Count > 0)
                {
                    // With a single column group header, its parent member gets one more empty
                    // child member, so the column hierarchy gains a leaf alongside the new body
                    // column.
                    if (m_ColGroup.Count == 1)
                    {
                        TablixHeader OneTh = m_ColGroup.FirstOrDefault().Value.Header;
                        if (OneTh != null)
                        {
                            //update logic for new body column
                            var dad = (TablixMember)(OneTh.Parent);
                            dad.TablixMembers.Add((TablixMember)TablixMember.Create());
                        }
                    }
                    else
                    {
                        // With several column headers the grid column is scanned from the deepest
                        // depth upward. The first header found has its owning member cloned before
                        // or after itself, the clone's header gets the field name, and names
                        // inside the clone are validated. The loop stops after that one copy.
                        for (int row = rowcount - 1; row >= 0; --row)
                        {
                            HeaderStruct hs;
                            if (m_ColGroup.TryGetValue(new Point(col - colgroup, row), out hs))
                            {
                                if (hs.Header != null)
                                {
                                    var dad = (TablixMember)(hs.Header.Parent);
                                    //clone element because every hierarchy does not have same members
                                    XElement e = dad.Clone();
                                    if (before)
                                        dad.XEle.AddBeforeSelf(e);
                                    else
                                        dad.XEle.AddAfterSelf(e);
                                    var mem = (TablixMember)ReportFactory.Create(e);
                                    if (mem != null)
                                        if (mem.TablixHeader != null && mem.TablixHeader.CellContents != null)
                                            if (dad.TablixHeader != null && dad.TablixHeader.CellContents != null)
                                                mem.TablixHeader.CellContents = DupCellContents(dad.TablixHeader.CellContents, field, null, true);
                                    foreach (var cc in mem.Descendants<CellContents>())
                                        if (cc.ReportItem != null)
                                            ReportCreator.ValidateUniqueName(cc.ReportItem);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without column group headers one empty member is inserted into the column
                    // hierarchy's member list at index col.
                    GetTablixColumnHierarchy().GetTablixMembers().Insert(col, (TablixMember)TablixMember.Create());
                }
            }
            else // We have no rows so create the corner
            {
                // The corner column is added first; then every row header found in grid column col
                // becomes a new hierarchy level.
                InsertCornerColumn(col, before, field != null ? field.Name : null);
                for (int row = 0; row < rowcount; ++row)
                {
                    Tuple<CellContents, SizeF> cc = GetCellContentSize(row, col);
                    if (cc.Item1 != null)
                    {
                        ReportBase par = cc.Item1.Parent;
                        TablixHeader th = par as TablixHeader;
                        // Inserting after: the new member takes over the original's children and
                        // becomes its only child (a level below). Inserting before: it replaces
                        // the original in the XML and adopts it as its child (a level above). The
                        // new header copies the old size and contents, with the field name in grid
                        // row 0 and the field expression elsewhere.
                        if (th != null)
                        {
                            var orig = (TablixMember)par.Parent;
                            var newparent = (TablixMember)TablixMember.Create();
                            newparent.TablixMembers = (TablixMembers)TablixMembers.Create();
                            newparent.TablixHeader = (TablixHeader)TablixHeader.Create();
                            newparent.TablixHeader.CellContents = DupCellContents(th.CellContents, field, null, row == 0);
                            newparent.TablixHeader.Size = th.Size;
                            if (!before)
                            {
                                newparent.TablixMembers = orig.TablixMembers;
                                orig.TablixMembers = (TablixMembers)TablixMembers.Create();
                                orig.TablixMembers.Add(newparent);
                            }
                            else
                            {
                                orig.XEle.AddAfterSelf(newparent.XEle);
                                orig.Remove();
                                newparent.TablixMembers.Add(orig);
                            }
                        }
                    }
                }
            }
            // Prepare(true) must run before AdjustHeightWidth, because the new totals come from
            // the group arrays it rebuilds.
            ReportCreator.ValidateUniqueName(this);
            Prepare(true);
            AdjustHeightWidth();
        }

        private void InsertBodyColumn(int bodycol, bool before, Field field, bool firstheader)
        {
            // New body columns start at 20 mm; an insert after places the column at bodycol + 1.
            TablixColumn tc = (TablixColumn)TablixColumn.Create();
            tc.Width = new RDLSize("20mm");
            if (before)
                this.TablixBody.TablixColumns.Insert(bodycol, tc);
            else
                this.TablixBody.TablixColumns.Insert(bodycol + 1, tc);

            // In each row the cell at bodycol is the template: it is cloned and given duplicated
            // contents, and firstheader is cleared after the first row so only that row gets
            // header text.
            foreach (TablixRow tr in TablixBody.TablixRows)
            {
                TablixCell tc1 = tr.TablixCells[bodycol];
                TablixCell tc2 = (TablixCell)ReportFactory.Create(tc1.Clone());
                tc2.CellContents = DupCellContents(tc1.CellContents, field, null, firstheader);
                //firstheader can be used like this because TablixColumn and TablixRow are subelements, not root subelements

                firstheader = false;

                tr.TablixCells.Insert(bodycol + (before ? 0 : 1), tc2);

                // A covered template leaves the new cell empty and widens the nearest cell to its
                // left with contents by one. A spanning template with an insert after widens
                // itself and leaves the new cell empty. Otherwise the new cell stands alone with
                // ColSpan 1. Example: [A(span 2), covered], insert after column 0, gives [A(span
                // 3), empty, covered].
                if (tc1.CellContents == null)
                {
                    tc2.CellContents = null;
                    //take last available cellcontents before this one
                    for (int i = bodycol; i >= 0; --i)
                    {
                        TablixCell tctg = tr.TablixCells[i];
                        if (tctg.CellContents != null)
                        {
                            tctg.CellContents.ColSpan += 1;
                            break;
                        }
                    }
                }
                else if (tc1.CellContents.ColSpan > 1 && before == false)
                {
                    tc1.CellContents.ColSpan += 1;
                    tc2.CellContents = null;
                }
                else
                {
                    (tc2.CellContents).ColSpan = 1;
                    ReportCreator.ValidateUniqueName(tc2.CellContents.ReportItem);
                }
            }
        }

        private void InsertCornerColumn(int col, bool before, string text)
        {

            // Without a corner nothing is inserted. Each corner row gets a new cell whose contents
            // are rebuilt by DupCellContents from a neighbour, so it keeps that neighbour's
            // textbox formatting with the given text.
            if (this.TablixCorner == null) return;
            int corners = this.TablixCorner.TablixCornerRows.Count;
            for (int cornerrow = 0; cornerrow < corners; ++cornerrow)
            {
                TablixCornerCell tcc = (TablixCornerCell)Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.TablixCornerCell.Create();
                Textbox tb = ReportCreator.CreateTextbox(ReportCreator.CreateUniqueName(GetReport(), Textbox.XmlName), "");
                tb.ReplaceText(0, 100, text ?? "");
                tcc.CellContents = (CellContents)CellContents.Create();
                tcc.CellContents.ReportItem = tb;

                TablixCornerCell tccOrig;
                // For before, the neighbour is the cell at col - 1 (or cell 0 when col is 0); for
                // after, the cell at col. The new cell goes after the neighbour, landing at index
                // col or col + 1, except at the left edge, where it goes before cell 0.
                int colidx = col;
                if (before)
                {
                    colidx--;
                    if (colidx >= 0) tccOrig = GetTablixCornerCell(cornerrow, colidx);
                    else tccOrig = GetTablixCornerCell(cornerrow, 0);
                }
                else
                {
                    tccOrig = GetTablixCornerCell(cornerrow, col);
                }
                tcc.CellContents = DupCellContents(tccOrig.CellContents, null, text, true);
                if (colidx < 0)
                {
                    tccOrig.XEle.AddBeforeSelf(tcc.XEle);
                }
                else if (tccOrig.CellContents == null)
                {
                    //take last available cellcontents before this one
                    for (int i = colidx; i >= 0; --i)
                    {
                        // When the neighbour is covered, the nearest cell to its left with
                        // contents widens its ColSpan by one and gets an empty placeholder cell
                        // after it, instead of a new text cell.
                        TablixCornerCell tctg = GetTablixCornerCell(cornerrow, i);
                        if (tctg.CellContents != null)
                        {
                            int tcs = tctg.CellContents.ColSpan;
                            // check if this cell already spans to or over our colidx
                            if (tcs < (colidx - i)) break;
                            tctg.CellContents.ColSpan += 1;
                            tctg.XEle.AddAfterSelf(Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.TablixCornerCell.Create());
                            break;
                        }
                    }
                }
                else
                {
                    // A spanning neighbour is widened by one and followed by an empty placeholder,
                    // so the new column falls inside the merged area; a single neighbour gets the
                    // new text cell right after it.
                    if (tccOrig.CellContents.ColSpan > 1)
                    {
                        tccOrig.CellContents.ColSpan += 1;
                        tccOrig.XEle.AddAfterSelf(Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.TablixCornerCell.Create());
                    }
                    else tccOrig.XEle.AddAfterSelf(tcc.XEle);
                }
            }
        }
        /// <summary>
        /// Removes a column from one member
        /// </summary>
        /// <param name="col"></param>
        public void RemoveColumn(int col)
        {
            // As in InsertColumn, colgroup holds RowGroupColCount. colcount is read before any
            // removal, so the header counting below still covers the original number of body
            // columns.
            int colgroup = RowGroupColCount;

            int rowcount = GetRowCount();
            int colcount = this.TablixBody.TablixColumns.Count;
            if (col >= colgroup)
            {
                int bodycol = col - colgroup;
                // m_ColGroup still describes the layout before this removal until Prepare(true) at
                // the end, which is why bodycol works as its key. Without column group rows the
                // first member of the column hierarchy is dropped, keeping its member count in
                // step with the body columns.
                RemoveBodyColumn(bodycol);

                //Remove members in cols
                if (ColumnGroupRowCount == 0)
                {
                    //remove my member hierarchy
                    this.TablixColumnHierarchy.TablixMembers.RemoveAt(0);
                }
                else if (m_ColGroup.Count() == 1)
                {
                    // With a single column header, one child of its parent member is dropped to
                    // match the removed body column.
                    TablixHeader OneTh = m_ColGroup.FirstOrDefault().Value.Header;
                    if (OneTh != null)
                    {
                        TablixMember dad = OneTh.Parent as TablixMember;
                        if (dad != null)
                        {
                            //update logic for removed body column
                            dad.TablixMembers.RemoveAt(0);
                        }
                    }
                }
                else
                {
                    // With several headers, each depth is checked from the deepest upward. A
                    // header in the removed column is taken out only when its depth has more than
                    // one header across the columns, and then through
                    // RemoveTablixGroupMemberOneLevel, which keeps members that still have several
                    // children.
                    for (int rowidx = ColumnGroupRowCount - 1; rowidx >= 0; --rowidx)
                    {
                        HeaderStruct hs;
                        if (m_ColGroup.TryGetValue(new Point(bodycol, rowidx), out hs))
                        {
                            int rows = 0;
                            for (int rows2 = 0; rows2 < colcount; ++rows2)
                            {
                                HeaderStruct hs2;
                                if (m_ColGroup.TryGetValue(new Point(rows2, rowidx), out hs2))
                                {
                                    rows++;
                                }
                            }
                            if (rows > 1)
                            {
                                TablixHeader th = hs.Header;
                                if (th != null)
                                {
                                    TablixMember dad = th.Parent as TablixMember;
                                    RemoveTablixGroupMemberOneLevel(dad);
                                }
                            }
                        }
                    }
                }
            }
            else // We have no rows so remove the corner
            {
                // alle innerhalb der Tablix verbundenen member deep kappen
                for (int row = 0; row < rowcount; ++row)
                {
                    HeaderStruct hs;
                    // Each header at that depth is removed with RemoveTablixGroupMemberDeep, which
                    // keeps its children in the hierarchy, and afterwards the matching corner
                    // cells are removed from every corner row.
                    if (m_RowGroup.TryGetValue(new Point(col, row), out hs))
                    {
                        TablixHeader th = hs.Header;
                        if (th != null)
                        {
                            TablixMember dad = th.Parent as TablixMember;
                            RemoveTablixGroupMemberDeep(dad);
                        }
                    }
                }
                RemoveTablixCornerCells(-1, col);
            }

            // Same order as InsertColumn: rebuild the grid state, then resize.
            Prepare(true);
            AdjustHeightWidth();
        }

        private static void RemoveTablixGroupMemberOneLevel(TablixMember member)
        {
            // A member is removed only when it has no child list or at most one child, so a header
            // still grouping several columns stays.
            if (member != null)
            {
                if (member.TablixMembers == null || member.TablixMembers.Count() <= 1)
                    member.Remove();
            }
        }
        private static void RemoveTablixGroupMemberDeep(TablixMember member)
        {
            if (member != null)
            {
                // Lifts the member's children into its parent list directly after it, keeping
                // their order through last, then removes the member. Example: [X, A, Y] with A's
                // children [B, C] becomes [X, B, C, Y]. A member without a child list is replaced
                // by one new empty member, so the leaf count stays the same.
                var before = member.Parent as TablixMembers;
                if (member.TablixMembers != null)
                {
                    TablixMember[] arr = member.TablixMembers.ToArray();
                    if (before != null)
                    {
                        TablixMember last = member;
                        foreach (TablixMember tm in arr)
                        {
                            tm.Remove();
                            before.AddAfter(last, tm);
                            last = tm;
                        }
                    }
                }
                else
                {
                    before.AddAfter(member, (TablixMember)TablixMember.Create());
                }
                member.Remove();
            }
        }
        private void RemoveBodyColumn(int col)
        {
            // The column definition goes first, then the cell at col in every row, with span
            // adjustments made before the cell is detached.
            this.TablixBody.TablixColumns.RemoveAt(col);
            foreach (TablixRow tr in TablixBody.TablixRows)
            {
                TablixCell tc1 = tr.TablixCells[col];
                // A covered cell shrinks the ColSpan of the nearest cell to its left that has
                // contents, subject to the span check. A spanning cell hands its contents to the
                // next cell with ColSpan reduced by one. Example: [A(span 3), covered, covered]
                // minus column 0 becomes [A(span 2), covered]. A cell at col + 1 must exist
                // whenever ColSpan is above 1.
                if (tc1.CellContents == null)
                {
                    //take last available cellcontents before this one
                    for (int i = col - 1; i >= 0; --i)
                    {
                        TablixCell tctg = tr.TablixCells[i];
                        if (tctg.CellContents != null)
                        {
                            int tcs = tctg.CellContents.ColSpan;
                            // check if this cell already spans to or over our colidx
                            if (tcs < (col - i)) break;
                            tctg.CellContents.ColSpan -= 1;
                            break;
                        }
                    }
                }
                else
                {
                    if (tc1.CellContents.ColSpan > 1)
                    {
                        tr.TablixCells[col + 1].CellContents = tc1.CellContents;
                        tr.TablixCells[col + 1].CellContents.ColSpan -= 1;
                    }
                }
                tc1.Remove();
            }
        }
        private void RemoveTablixCornerCells(int row, int col)
        {
            if (this.TablixCorner == null)
                return;
            // A negative row removes grid column col from every corner row; a non-negative row
            // removes that corner row instead. Both paths end in the cleanup of empty rows and of
            // the corner itself.
            if (row < 0)
            {
                for (row = 0; row < ColumnGroupRowCount; ++row)
                {
                    TablixCornerCell tcc = GetTablixCornerCell(row, col);
                    if (tcc != null)
                    {
                        // As in RemoveBodyColumn, a covered corner cell shrinks its span owner,
                        // while a spanning corner cell gives each cell it covered a fresh empty
                        // textbox, so those cells stand alone once the owner is gone.
                        if (tcc.CellContents == null)
                        {
                            //take last available cellcontents before this one
                            for (int i = col; i >= 0; --i)
                            {
                                TablixCornerCell tctg = GetTablixCornerCell(row, i);
                                if (tctg.CellContents != null)
                                {
                                    int tcs = tctg.CellContents.ColSpan;
                                    // check if this cell already spans to or over our colidx
                                    if (tcs < (col - i)) break;
                                    tctg.CellContents.ColSpan -= 1;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // was corner content, so correct colspawn
                            int tcs = tcc.CellContents.ColSpan;
                            for (int excol = 1; excol < tcs; ++excol)
                            {
                                Textbox tb = ReportCreator.CreateTextbox(ReportCreator.CreateUniqueName(GetReport(), Textbox.XmlName), "");
                                TablixCornerCell tcc2 = GetTablixCornerCell(row, col + excol);
                                tcc2.CellContents = (CellContents)CellContents.Create();
                                tcc2.CellContents.ReportItem = tb;
                            }
                        }
                        tcc.Remove();
                    }
                }
            }
            else // Remove the corner for the given row. We also have to remove empty corner rows.
            {
                //First remove the specific corner cell
                for (int i = row; i >= 0; --i)
                {
                    // Shrinks the RowSpan of the nearest cell in this column, at or above the row,
                    // that has contents, before the whole corner row is detached.
                    TablixCornerCell tctg = GetTablixCornerCell(i, col);
                    if (tctg.CellContents != null)
                    {
                        int tcs = tctg.CellContents.RowSpan;
                        if (tcs < (row - i)) break;
                        tctg.CellContents.RowSpan -= 1;
                        break;
                    }
                }
                this.TablixCorner.TablixCornerRows[row].Remove();
            }

            // if eventually corner rows or corner cells are empty - remove them.
            TablixCornerRow[] cornerRows = TablixCorner.TablixCornerRows.ToArray();
            // The rows are iterated from an array copy because rows are removed during the loop;
            // once no rows remain, the TablixCorner element itself is removed.
            for (int i = 0; i < cornerRows.Length; i++)
            {
                if (!cornerRows[i].Descendants<TablixCornerCell>().Any())
                    cornerRows[i].Remove();
            }

            // and remove the whole tablix corner with its resets if now, no corner row exist.
            if (!TablixCorner.TablixCornerRows.Any())
                TablixCorner.Remove();
        }
        /// <summary>
        /// Checking if an action function (currently only resize) are allowed on that item considering config file and app module
        /// </summary>
        /// <param name="function"></param>
        /// <returns></returns>
        public override bool IsFunctionAllowed(CustomPropertieNotAllowedFunctions function)
        {
            // check resize only
            if (hasReportItems && this.Descendants<ReportItem>().Any((i) => !i.IsFunctionAllowed(function)))
                return false;

            // One descendant report item refusing the function makes the whole tablix refuse it;
            // otherwise the base rule decides.
            return base.IsFunctionAllowed(function);
        }
        /// <summary>
        /// The Layout Direction Enum LTR or RTL
        /// </summary>
        public enum LayoutDirectionEnum
        {
            LTR,
            RTL
        }

        /// <summary>
        /// Calculate the CacheRect for CellContents in all row comminations
        /// </summary>
        internal void CalcCellContentsRects()
        {
            // Lays out the grid row by row: x restarts at 0 for each row and advances by each
            // column width, y advances by each row height. Each cell with contents gets a
            // rectangle at its grid origin with the spanned size from GetCellContentSize. Example:
            // widths [20, 30] and heights [5, 6] put grid cell (1, 1) at (20, 5). Covered cells
            // get no rectangle.
            float[] colWidths = GetColumnWidths().ToArray();
            float[] rowHeights = GetRowHeights().ToArray();

            int colI = GetColumnCount();
            int rowC = GetRowCount();

            PointF pt = new PointF();
            // Calculate x and y pos of the tablix columns and rows and create the CacheRects for the CellContents object

            for (var rowI = 0; rowI < rowC; ++rowI)
            {
                pt.X = 0;
                for (var colIndex = 0; colIndex < colI; ++colIndex)
                {
                    var cell = GetCellContentSize(rowI, colIndex);
                    var cc = cell.Item1;
                    if (cc != null)
                    {
                        var sz = cell.Item2;
                        var rectf = new RectangleF(pt, sz);
                        cc.CacheRect = rectf;
                    }
                    pt.X += colWidths[colIndex];
                }
                pt.Y += rowHeights[rowI];
            }
        }
        #endregion

        #endregion
    }
}
