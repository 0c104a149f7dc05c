/*
 * Builds and edits tablix objects of the report model. CreateTable either starts from a parsed
 * template resource and appends columns to it, or assembles a table for a data set with a header
 * row, a details row and one column per field. Every column change keeps three lists in step at
 * the same index: the body's TablixColumns, the column hierarchy's members, and one cell in each
 * body row. Cells are filled through InsertRowTextbox. It clones an existing cell when there is
 * one at the index, and otherwise builds a textbox styled from one of two inline style XML
 * snippets. Either way it then gives the textbox a value and a name built by CreateUniqueName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data;
using System.Xml.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    public static class TablixCreator
    {
        /// <summary>
        /// Header cell style in the RDL 2010/01 namespace: solid top and bottom borders, a 0.1mm
        /// right border, middle vertical alignment and 2pt padding. It is parsed again for each
        /// header textbox, so every textbox gets its own Style element.
        /// </summary>
        static readonly string HeaderTextboxStyle = @"<Style xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">
                            <Border>
                              <Style>None</Style>
                            </Border>
                            <TopBorder>
                              <Style>Solid</Style>
                            </TopBorder>
                            <BottomBorder>
                              <Style>Solid</Style>
                            </BottomBorder>
                            <RightBorder>
                              <Style>Solid</Style>
                              <Width>0.1mm</Width>
                            </RightBorder>
                            <VerticalAlign>Middle</VerticalAlign>
                            <PaddingLeft>2pt</PaddingLeft>
                            <PaddingRight>2pt</PaddingRight>
                            <PaddingTop>2pt</PaddingTop>
                            <PaddingBottom>2pt</PaddingBottom>
                          </Style>
        ";

        /// <summary>
        /// Example: a data set named Orders with fields Id and Total gives Tablix_Orders. Its
        /// header textboxes read "Id" and "Total", and its detail textboxes hold "=Fields!Id.Value"
        /// and "=Fields!Total.Value".
        /// </summary>
        public static Tablix CreateTable(DataSet ds)
        {
            Tablix table = (Tablix)Tablix.Create();
            table.Name = "Tablix_" + ds.Name;
            table.DataSetName = ds.Name;
            Border b = table.GetStyle().GetBorder();
            b.Style = Border.StyleEnum.Solid;
            b.Color = new RDLColor("Black");
            b.Width = new RDLSize("2pt");
            // The first row member is the static header row. KeepWithGroup After keeps it with the
            // rows that follow, and RepeatOnNewPage repeats it on each page.
            TablixMember m = (TablixMember)TablixMember.Create();
            m.KeepWithGroup = TablixMember.KeepWithGroupEnum.After;
            m.RepeatOnNewPage = true;
            table.GetTablixRowHierarchy().GetTablixMembers().Add(m);
            // The second row member carries the details group, named after the data set, so two
            // tables on different data sets get different group names.
            m = (TablixMember)TablixMember.Create();
            m.GetGroup().Name = "Details" + ds.Name;
            table.GetTablixRowHierarchy().GetTablixMembers().Add(m);
            // The returned objects are not used. These getters are called before InsertColumn
            // reads TablixColumns.Count directly.
            table.GetTablixBody().GetTablixColumns();
            table.GetTablixBody().GetTablixRows();


            //Columns
            AddRow(table.TablixBody);
            // Row 0 becomes the header row and row 1 the details row. Both are 6mm high and start
            // without cells.
            AddRow(table.TablixBody);

            // Each field goes to index cnt, which always equals the current cell count of every
            // row. InsertRowTextbox therefore appends, and the columns follow the order of the
            // fields.
            int cnt = 0;
            foreach (Field f in ds.Fields)
            {
                InsertColumn(table, cnt, f);
                cnt++;
            }
            table.AdjustHeightWidth();
            return table;
        }



        /// <summary>
        /// Example: columnCount 5 runs the loop for i = 2, 3 and 4 and appends Col2, Col3 and Col4;
        /// a count of 2 or less appends nothing. These columns are added on top of whatever the
        /// Table resource already contains.
        /// </summary>
        public static Tablix CreateTable(int columnCount)
        {

            XElement te = XElement.Parse(Resources.Table);

            Tablix tx = (Tablix)te;
            tx.DataSetName = "EmptyDataSet";

            //TablixColumns
            for (int i = 2; i < columnCount; i++)
            {
                AddColumn(tx, "Col" + i, 2.5f);
            }


            return tx;

        }

        /// <summary>
        /// Creates the row list on first use, then appends a 6mm row and returns it so the caller
        /// can add cells to it.
        /// </summary>
        private static TablixRow AddRow(TablixBody tb)
        {
            if (tb.TablixRows == null)
            {
                tb.TablixRows = (TablixRows)TablixRows.Create();
            }
            TablixRow tr = (TablixRow)TablixRow.Create();
            tr.Height = new RDLSize("6mm");
            tb.TablixRows.Add(tr);
            return tr;
        }

        /// <summary>
        /// Always appends, never inserts: the new cell goes at the end of the row and holds fresh
        /// CellContents with a textbox named p and empty text.
        /// </summary>
        private static void AddRowTextbox(TablixRow tr, string p, float p_2)
        {
            if (tr.TablixCells == null)
            {
                tr.TablixCells = (TablixCells)TablixCells.Create();
            }
            var tc = (TablixCell)TablixCell.Create();
            tr.TablixCells.Add(tc);

            tc.CellContents = (CellContents)CellContents.Create();


            Textbox t = ReportCreator.CreateTextbox(p, "");
            tc.CellContents.ReportItem = t;

        }


        /// <summary>
        /// If the row already has a cell at index, that cell is cloned and the clone is inserted at
        /// index, so the original moves one place to the right and the new cell keeps its styling.
        /// Otherwise a new textbox cell is appended at the end of the row, not at index: with three
        /// cells and index 5 it lands at position 3.
        /// </summary>
        public static void InsertRowTextbox(TablixRow tr, int index, string value, float width, bool header = false)
        {
            if (tr.TablixCells == null)
            {
                tr.TablixCells = (TablixCells)TablixCells.Create();
            }

            Textbox t = null;


            if (tr.TablixCells.Count() > index)
            {
                var tc = (TablixCell)tr.TablixCells[index].Clone();
                if (tc.CellContents != null)
                {

                    t = tc.CellContents.ReportItem as Textbox;
                    tr.TablixCells.Insert(index, tc);
                }
            }

            if (t == null)
            {
                // Placeholder only; the name is replaced further down.
                string name = "RowtextBox";

                t = ReportCreator.CreateTextbox(name, value);

                TablixCell tc = (TablixCell)TablixCell.Create();
                tc.GetCellContents().ReportItem = t;
                tr.TablixCells.Add(tc);
                try
                {
                    // Removes the run's own style. If any step of these chained calls fails, for
                    // example because there is no paragraph, the empty catch skips the rest of the
                    // styling.
                    t.Paragraphs.FirstOrDefault().TextRuns.FirstOrDefault().Style.Remove();
                    if (header)
                    {
                        // Header cells are centred and get the header border style. Detail cells
                        // get default alignment and the details style.
                        t.Paragraphs.FirstOrDefault().GetStyle().TextAlign = Style.TextAlignEnum.Center;

                        Style style = (Style)XElement.Parse(HeaderTextboxStyle);
                        t.Style = style;
                    }
                    else
                    {
                        t.Paragraphs.FirstOrDefault().GetStyle().TextAlign = Style.TextAlignEnum.Default;
                        Style style = (Style)XElement.Parse(DetailsTextboxStyle);
                        t.Style = style;
                    }

                }
                catch
                {
                }


            }
            if (t != null)
            {
                try
                {
                    // Runs for cloned and new textboxes alike, so a clone never keeps its source's
                    // text. The name comes from CreateUniqueName, given the enclosing Report and a
                    // prefix that depends on header.
                    t.Paragraphs.FirstOrDefault().TextRuns.FirstOrDefault().Value = value;
                    t.Name = ReportCreator.CreateUniqueName(tr.Ancestor<Report>(), Textbox.XmlName, header ? "HeaderTextbox" : "RowtextBox");

                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Detail cell style: only a 0.1mm right border, top vertical alignment and 2pt padding,
        /// with no top or bottom border.
        /// </summary>
        private static readonly string DetailsTextboxStyle = @"<Style xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">
                            <Border>
                              <Style>None</Style>
                            </Border>
                            <RightBorder>
                              <Style>Solid</Style>
                              <Width>0.1mm</Width>
                            </RightBorder>
                            <VerticalAlign>Top</VerticalAlign>
                            <PaddingLeft>2pt</PaddingLeft>
                            <PaddingRight>2pt</PaddingRight>
                            <PaddingTop>2pt</PaddingTop>
                            <PaddingBottom>2pt</PaddingBottom>
                          </Style>";

        /// <summary>
        /// Appends at the end: one column, one column member, and a cell in rows 0 and 1 named
        /// "Header"+name and "Details"+name with empty text. This needs at least two body rows, and
        /// rows after the second get no cell.
        /// </summary>
        public static void AddColumn(Tablix tablix, string name, float width)
        {
            TablixColumn tc = (TablixColumn)TablixColumn.Create();
            tc.Width = (RDLSize)width;
            tablix.TablixBody.TablixColumns.Add(tc);

            tablix.TablixColumnHierarchy.TablixMembers.Add((TablixMember)TablixMember.Create());

            AddRowTextbox(tablix.TablixBody.TablixRows[0], "Header" + name, 2.5f);
            AddRowTextbox(tablix.TablixBody.TablixRows[1], "Details" + name, 2.5f);

        }


        /// <summary>
        /// Inserts at index into the columns and members, and into every row through
        /// InsertRowTextbox. Each row gets the value "Header"+name as a non-header cell. Unlike the
        /// Field overload, this one does not clamp the index.
        /// </summary>
        public static void InsertColumn(Tablix tablix, int index, string name, float width)
        {
            TablixColumn tc = (TablixColumn)TablixColumn.Create();
            tc.Width = (RDLSize)width;
            tablix.TablixBody.TablixColumns.Insert(index,tc);

            tablix.TablixColumnHierarchy.TablixMembers.Insert(index,(TablixMember)TablixMember.Create());

            foreach (var row in tablix.TablixBody.TablixRows)
            {

                InsertRowTextbox(row, index, "Header" + name, 2.5f,false);
            }

        }

        /// <summary>
        /// The width is fixed at 2.5 cm, whatever the caller wants. The index is clamped to the
        /// column count: index 7 on a three-column table becomes 3, which appends.
        /// </summary>
        public static void InsertColumn(Tablix tablix, int index, Field field)
        {
            TablixColumn tc = (TablixColumn)TablixColumn.Create();
            tc.Width = new RDLSize(2.5f, RDLSize.UnitType.cm);
            index = Math.Min(index, tablix.TablixBody.TablixColumns.Count);
            tablix.TablixBody.GetTablixColumns().Insert(index, tc);

            tablix.GetTablixColumnHierarchy().GetTablixMembers().Insert(index, (TablixMember)TablixMember.Create());

            // The first body row is treated as the header row and gets the field name. Every later
            // row gets the field expression, for example "=Fields!Total.Value".
            bool first = true;
            foreach (var row in tablix.TablixBody.TablixRows)
            {
                if (first)
                {
                    InsertRowTextbox(row, index, field.Name, 2.5f, true);
                }
                else
                {
                    InsertRowTextbox(row, index, $"=Fields!{field.Name}.Value", 2.5f);
                }
                first = false;
            }


        }

        /// <summary>
        /// Removes the same index from the columns, the column members and each row's cells, so the
        /// three lists stay aligned.
        /// </summary>
        public static void RemoveColumn(Tablix tablix, int index)
        {
            tablix.TablixBody.TablixColumns.RemoveAt(index);
            tablix.TablixColumnHierarchy.TablixMembers.RemoveAt(index);
            foreach (var row in tablix.TablixBody.TablixRows)
            {
                row.TablixCells.RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the body row and the row hierarchy member at the same index. This relies on
        /// members and body rows lining up one to one, as CreateTable builds them.
        /// </summary>
        public static void RemoveRow(Tablix tablix, int index)
        {
            tablix.TablixBody.TablixRows.RemoveAt(index);
            tablix.TablixRowHierarchy.TablixMembers.RemoveAt(index);
        }


        /// <summary>
        /// Only appends a row hierarchy member with KeepWithGroup After; no TablixRow is added to
        /// the body.
        /// </summary>
        public static void AddTablixDetailsRow(Tablix tablix, int afterrow)
        {
            TablixMember t = (TablixMember)TablixMember.Create();
            tablix.TablixRowHierarchy.TablixMembers.Add(t);
            t.KeepWithGroup = TablixMember.KeepWithGroupEnum.After;
        }
    }
}
