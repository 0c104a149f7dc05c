/*
 * Converts Word tables, positioned through the Aspose.Words layout nodes of their page, into RDL
 * tablix structures, and supplies naming, z-order, blank-filling and font-copy helpers for the
 * converter. MergeTablixColumns builds a tablix grid from the distinct horizontal cell offsets of
 * a Word table and turns wider cells into column spans. MergeTablixRows removes vertical merges by
 * repeatedly collapsing a row range of the owning tablix into one row that holds left, middle and
 * right nested tablixes, with SplitTable, CloneTablix, SetColSpanToCell, AddTablixToCell and
 * MergeRowCell doing the work. Two shared maps keep successive splits consistent: matrix records
 * which tablix currently owns each Word cell, and data holds the TableData of each tablix, so a
 * later split finds cells that an earlier one moved into a nested tablix.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Layout;
using Aspose.Words.Tables;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
  public partial class DocConverter
  {
    //Split the tablix at all cells that span over multiple rows
    private void MergeTablixRows(RDL.Model.Tablix tablixIn, TorderelEntity entity)
    {
      // Any exception is traced and swallowed, so whatever splits already ran stay in place and
      // the conversion continues.
      try
      {

        Table wordTable = entity.Node.ParentNode as Table;
        TableData tbData = new TableData(wordTable, tablixIn, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]);
        // get the cell that has a rowspan and order it by the lowest index in the table ascending and the highest rowspan descending.
        var orderedCells = from c in tbData.Cells.SelectMany(c => c)
                where c != null && c.CellFormat.VerticalMerge == CellMerge.First
                orderby tbData.Rows.IndexOf(c.ParentRow) ascending,
                AsposeExtension.RowSpan(c, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]) descending,
                AsposeExtension.X(c, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]) ascending
                select c;
        // Ties on row and span fall back to the leftmost cell, so cells are handled top to bottom
        // and, within a row, longest span first.
        List<Cell> lcell = orderedCells.ToList();
        foreach (var c in lcell)
        {
          matrix.Add(c, tablixIn);
        }
        // matrix and data must be seeded before the split loop, since each pass looks up the
        // cell's current owner in matrix and that owner's TableData in data.
        data[tablixIn] = tbData;
        foreach (var cell in tbData.AllCells)
        {
          if (cell != null)
          {
            matrix[cell] = tablixIn;
          }
        }
        // The loop count is fixed up front and the head of lcell is taken each pass, so every
        // start cell is handled once in sorted order even though splits change which tablix owns
        // it.
        int ccount = lcell.Count;
        for (int i = 0; i < ccount; i++)
        {
          Cell cell = lcell[0];
          int span = AsposeExtension.RowSpan(cell, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]);
          // The owner may be a nested tablix made by an earlier split, so the row and cell indexes
          // below are relative to that tablix's TableData, not to the original table.
          RDL.Model.Tablix ot = matrix[cell];
          TableData table_in = data[ot];
          //Calc index of items in tablix
          int itemStartIndex = table_in.Rows.IndexOf(cell.ParentRow);
          // A cell starting at row 2 with span 3 covers rows 2 to 4.
          int itemEndeIndex = table_in.Rows.IndexOf(cell.ParentRow) + span - 1;
          // index is the cell's position within its row of the owning TableData; SplitTable uses
          // it as the first column of the middle region.
          int index = table_in.Cells[itemStartIndex].IndexOf(cell);

          //List with all cells that are in the range of the start and ending row.
          var collission = lcell.Where(c => (table_in.Rows.IndexOf(c.ParentRow) != -1) && table_in.Rows.IndexOf(c.ParentRow) + AsposeExtension.RowSpan(c, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]) - 1 >= itemStartIndex && !(table_in.Rows.IndexOf(c.ParentRow) > itemEndeIndex)).ToList();
          int startindex;
          int endeindex ;
          int countCollission ;
          //extend the list until no further intersecting cells are found
          do
          {
             // Example: a start cell on rows 1-2 overlaps a cell on rows 2-4, widening the range
             // to 1-4; a cell on rows 4-5 then joins on the next pass, widening it to 1-5; the
             // loop ends once a pass adds no cell.
             countCollission = collission.Count;
             startindex = collission.Min(c => (table_in.Rows.IndexOf(c.ParentRow)));
             endeindex = collission.Max(c => (table_in.Rows.IndexOf(c.ParentRow) + AsposeExtension.RowSpan(c, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]) - 1));
             collission = collission.Union(lcell.Where(c => (table_in.Rows.IndexOf(c.ParentRow) != -1) && table_in.Rows.IndexOf(c.ParentRow) + AsposeExtension.RowSpan(c, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]) - 1 >= startindex && !(table_in.Rows.IndexOf(c.ParentRow) > endeindex))).ToList();
          }while (countCollission != collission.Count);
          // The split covers the whole widened range, so every overlapping merge ends up inside
          // one collapsed row of the owner.
          SplitTable(collission, cell, ot,table_in, entity, startindex, endeindex, index);
          // Removing the processed head moves the next cell to index 0; cells still in lcell keep
          // taking part in later collision searches.
          lcell.RemoveAt(0);
        }
      }
      catch (Exception e)
      {
        Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOpcodes.KernelErrors, e);
      }
    }

    /// <summary>
    /// Collapses rows startindex..endeindex of tablixIn into one row holding up to three nested
    /// tablixes: the columns left of cellindex, the columns under the merged cell, and the columns
    /// to its right. An empty region gets no tablix. The item's own rows are merged again inside
    /// the middle tablix, and matrix is updated so later splits find each affected cell in its new
    /// tablix.
    /// </summary>
    private void SplitTable(List<Cell> collission, Cell item, RDL.Model.Tablix tablixIn, TableData tableIn, TorderelEntity entity, int startindex, int endeindex, int cellindex)
    {
      //Copy original the table 
      RDL.Model.Tablix otClone = (RDL.Model.Tablix)tablixIn.Clone();
      // The clone is only read to get the column span of the cell at row startindex and position
      // cellindex.
      int colspan = otClone.TablixBody.TablixRows[startindex].TablixCells[cellindex].CellContents.ColSpan;
      int span = AsposeExtension.RowSpan(item, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]);

      //Calculate rows and colums and create table cell 

      TableData tableCell = new TableData(tableIn, startindex, 0, endeindex, cellindex - 1);
      // tableCell is the left region, tableCell1 the right and tableCell2 the middle; all share
      // rows startindex..endeindex. Example: 6 columns, cellindex 2 and colspan 2 give left 0..1,
      // middle 2..3 and right 4..5.
      TableData tableCell1 = new TableData(tableIn, startindex, cellindex + colspan, endeindex, tablixIn.TablixBody.TablixColumns.Count - 1);
      TableData tableCell2 = new TableData(tableIn, startindex, cellindex, endeindex, cellindex + colspan - 1);


      // merk keeps the old tablix name so RenameControls can replace it in the control names
      // copied into each nested tablix.
      string merk = tablixIn.Name;

      //Create tablixes to paste on the old tablix
      RDL.Model.Tablix newtbCell = CloneTablix(tablixIn, startindex, 0, endeindex, cellindex - 1);
      // CloneTablix returns null for an empty column range, e.g. the left part when cellindex is
      // 0.
      RDL.Model.Tablix newtbCell1 = CloneTablix(tablixIn, startindex, cellindex + colspan, endeindex, tablixIn.TablixBody.TablixRows[startindex].TablixCells.Count - 1);
      RDL.Model.Tablix newtbCell2 = CloneTablix(tablixIn, startindex, cellindex, endeindex, cellindex + colspan - 1);

      //Changing Tablix cell colspan and add tablix to cells if needet
      if (newtbCell != null)
      {
        // The first cell of the collapsed row spans the cellindex left columns so the nested left
        // tablix gets their width; with cellindex 2 it spans 2 columns.
        SetColSpanToCell(tablixIn, startindex, 0, cellindex);
      }

      // A span of one needs no change.
      if (newtbCell2 != null && colspan > 1)
      {
        SetColSpanToCell(tablixIn, startindex, cellindex, colspan);
      }

      if (newtbCell1 != null)
      {
        // The right cell spans all columns after the middle region; with 6 columns, cellindex 2
        // and colspan 2 that is 2, while a single remaining column keeps its span of one.
        if (tablixIn.TablixBody.TablixColumns.Count - cellindex - colspan > 1)
          SetColSpanToCell(tablixIn, startindex, cellindex + colspan, tablixIn.TablixBody.TablixColumns.Count - cellindex - colspan);
      }

      //If the start table is not empty
      if (newtbCell != null)
      {
        // Naming and registering come before RenameControls because the copied controls take this
        // new name in place of merk.
        newtbCell.Name = GetName(entity.PageIndex, Properties.Resources.nameTablix);
        AddItem(newtbCell.Name, newtbCell);
        RenameControls(newtbCell, merk);
        // Each nested tablix goes into the first cell of its region in row startindex, which the
        // spans set above stretch across the region.
        AddTablixToCell(tablixIn, startindex, 0, newtbCell);
        SetData(tableCell, newtbCell);
      }

      //If the collection is not empty
      if (newtbCell2 != null)
      {
        newtbCell2.Name = GetName(entity.PageIndex, Properties.Resources.nameTablix);
        AddItem(newtbCell2.Name, newtbCell2);
        RenameControls(newtbCell2, merk);
        AddTablixToCell(tablixIn, startindex, cellindex, newtbCell2);
        // The item's row is looked up before anything is removed; SetData must run before
        // MergeRowCell, which edits data[newtbCell2].
        var indexTablix = tableCell2.Rows.IndexOf(item.ParentRow);
        SetData(tableCell2, newtbCell2);
        // Inside the middle tablix only the item's own span is collapsed, so other rows of the
        // widened range stay separate there.
        MergeRowCell(newtbCell2, indexTablix, span);
      }

      //If the end table is no empty
      if (newtbCell1 != null)
      {
        newtbCell1.Name = GetName(entity.PageIndex, Properties.Resources.nameTablix);
        AddItem(newtbCell1.Name, newtbCell1);
        RenameControls(newtbCell1, merk);
        AddTablixToCell(tablixIn, startindex, cellindex + colspan, newtbCell1);
        SetData(tableCell1, newtbCell1);
      }

      //Delete the rows that are in the new table
      for (int i = startindex + 1; i < endeindex + 1; i++)
      {
        // Each pass removes the row just below startindex, so the same index serves while the list
        // shrinks; row member, body row and TableData row go together to keep their indexes
        // aligned. Example: startindex 1 and endeindex 3 remove original rows 2 and 3, and row 1
        // ends with the sum of all three heights.
        tablixIn.TablixBody.TablixRows[startindex].Height += tablixIn.TablixBody.TablixRows[startindex + 1].Height;
        tablixIn.TablixRowHierarchy.TablixMembers[startindex + 1].Remove();
        tablixIn.TablixBody.TablixRows[startindex + 1].Remove();
        tableIn.RemoveAt(startindex + 1);
      }

      //Make changes on mapping
      foreach (Cell cell in collission)
      {
        // Only cells of the collision group are remapped here; the first region containing a cell
        // wins, and SetData has already mapped each non-empty region's cells.
        if (tableCell.AllCells.Contains(cell))
        {
          matrix[cell] = newtbCell;
        }
        else if (tableCell1.AllCells.Contains(cell))
        {
          matrix[cell] = newtbCell1;
        }
        else if (tableCell2.AllCells.Contains(cell))
        {
          matrix[cell] = newtbCell2;
        }
      }
    }

    //Create maping with table cell and tablix
    private void SetData(TableData tableCell, RDL.Model.Tablix newtbCell)
    {
      // Records the region's TableData for the nested tablix and points each non-null cell of the
      // region at it, so MergeTablixRows resolves later splits against the nested tablix.
      data[newtbCell] = tableCell;
      foreach (Cell c in tableCell.AllCells.Where(c => !(c == null)))
      {
        matrix[c] = newtbCell;
      }
    }
    
    /// <summary>
    /// Collapses span rows of a nested tablix, starting at startindex, into the first one, summing
    /// heights and dropping the matching TableData rows; data must already hold the tablix.
    /// Example: startindex 0 and span 3 remove rows 1 and 2, each at index 1.
    /// </summary>
    private void MergeRowCell(RDL.Model.Tablix newtbCell, int startindex, int span)
    {
      //Delete the rows that are merged into the start row
      for (int i = startindex + 1; i < startindex + span; i++)
      {
        newtbCell.TablixBody.TablixRows[startindex].Height += newtbCell.TablixBody.TablixRows[startindex + 1].Height;
        newtbCell.TablixRowHierarchy.TablixMembers[startindex + 1].Remove();
        newtbCell.TablixBody.TablixRows[startindex + 1].Remove();
        data[newtbCell].RemoveAt(startindex + 1);
      }
    }

    //Marge crossborder table.
    private void MergeTablixColumns(RDL.Model.Tablix tablix, TorderelEntity entity)
    {
      try
      {
        var t = entity.Node.ParentNode as Table;
        // Nothing is built when the entity's parent node is not a table.
        if (t != null)
        {
          int rowcount = t.Rows.Count;
          var z = t.Rows.Cast<Row>().Select(r => r.Cells.Cast<Cell>()).SelectMany(c => c);
          // Column boundaries are the distinct X offsets of all cells in all rows, sorted, with
          // the entity width appended as the right edge. Example: offsets 0, 50 and 120 with width
          // 200 give boundaries 0, 50, 120, 200 and three columns of 50, 70 and 80 points.
          List<decimal> liX = z.Select(c => AsposeExtension.X(c, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex])).Distinct().OrderBy(x => x).ToList();
          liX.Add((decimal)entity.Rectangle.Width);
          List<decimal> liWidth = new List<decimal>();

          // CreateTablixRc appends, so tablix row i lines up with Word row i only when the tablix
          // starts without rows.
          CreateTablixRc(tablix, rowcount, liX.Count - 1);
          for (int i = 1; i < liX.Count; i++)
          {
            tablix.TablixBody.TablixColumns[i - 1].Width = new RDLSize((float)(liX[i] - liX[i - 1]), RDLSize.UnitType.point);
            liWidth.Add(liX[i] - liX[i - 1]);
          }

          for (int row = 0; row < tablix.TablixBody.TablixRows.Count; row++)
          {
            var tmprow = tablix.TablixBody.TablixRows[row];
            // Auto-height rows keep the height the created tablix row already has.
            if (t.Rows[row].RowFormat.HeightRule != HeightRule.Auto)
            {
              tmprow.Height = new RDLSize((float)t.Rows[row].RowFormat.Height, RDLSize.UnitType.point);
            }

            int cspan = 0;
            for (int j = 0; j < liWidth.Count; j++)
            {
              // nextStart holds a width, not a position: the running width covered starting from
              // column j.
              decimal start = liX[j];
              decimal nextStart = liWidth[j];
              TablixCell tc = tablix.TablixBody.TablixRows[row].TablixCells[j];
              // A Word cell matches a column only when its X equals that boundary exactly; a
              // column with no starting cell keeps its created cell.
              var c = t.Rows[row].Cells.Cast<Cell>().Where(v => AsposeExtension.X(v, wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]) == start)
                .FirstOrDefault();
              // While the cell's preferred width exceeds the covered width, the span grows into
              // the next column and that column's cell contents are cleared. Example: a cell at X
              // 0 with preferred width 120 against widths 50, 70, 80 adds one to the colspan and
              // clears column 1; the for loop then resumes at column 2.
              if (c != null)
                while ((decimal)(double)c.CellFormat.PreferredWidth.Value > nextStart)
                {
                  j++;
                  // Running past the last column stops the growth, and the outer loop ends because
                  // j is already at the count.
                  if (j >= liWidth.Count)
                  {
                    break;
                  }
                  else
                  {
                    nextStart += liWidth[j];
                    tc.CellContents.ColSpan++;
                    tablix.TablixBody.TablixRows[row].TablixCells[j].CellContents = null;
                  }
                }
              cspan++;
            }
          }
        }
      }
      catch (Exception e)
      {
        Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOpcodes.KernelErrors, e);
      }
    }

    /// <summary>
    /// Appends rowcount rows with their row-hierarchy members and colcount columns with their
    /// column-hierarchy members, then fills every row with colcount cells, keeping hierarchy and
    /// body counts equal.
    /// </summary>
    private static void CreateTablixRc(RDL.Model.Tablix tablix, int rowcount, int colcount)
    {
      for (int i = 0; i < rowcount; i++)
      {
        var rowMemeber = AsposeExtension.CreateTablixMember(tablix);
        tablix.TablixRowHierarchy.TablixMembers.Add(rowMemeber);
        var tr = AsposeExtension.CreateTableRow(tablix);
        tablix.TablixBody.TablixRows.Add(tr);
      }
      for (int i = 0; i < colcount; i++)
      {
        var tc = AsposeExtension.CreateTableColumn(tablix);
        tablix.TablixBody.TablixColumns.Add(tc);
        var tm = AsposeExtension.CreateTablixMember(tablix);
        tablix.TablixColumnHierarchy.TablixMembers.Add(tm);
      }
      for (int i = 0; i < rowcount; i++)
      {
        var tablixRow = tablix.TablixBody.TablixRows[i];
        for (int j = 0; j < colcount; j++)
        {
          var tblcell = AsposeExtension.CreateTableCell(tablixRow);
          // A tablix named T gets T_R0_C0, T_R0_C1 and so on, so each cell's rectangle name
          // contains the tablix name that RenameControls can rewrite.
          tblcell.CellContents.Descendants<RDL.Model.Rectangle>().First().Name = String.Format("{0}_R{1}_C{2}", tablix.Name, i, j);
          tablixRow.TablixCells.Add(tblcell);
        }
      }
    }

    /// <summary>
    /// Returns a clone of tablixIn cut down to rows startrow..enderow and columns
    /// startcell..endecell, all inclusive, or null when the column range is empty; hierarchy
    /// members and body rows or columns are removed in step.
    /// </summary>
    private static RDL.Model.Tablix CloneTablix(RDL.Model.Tablix tablixIn, int startrow, int startcell, int enderow, int endecell)
    {
      if (startcell > endecell)
        return null;

      RDL.Model.Tablix newt = (RDL.Model.Tablix)tablixIn.Clone();
      int cellcount = newt.TablixBody.TablixRows[startrow].TablixCells.Count;
      int rowcount = newt.TablixBody.TablixRows.Count;
      // The trailing column count is taken from row startrow before any cuts.
      int colcountrem = cellcount - endecell - 1;

      //Delete the rows that are not in the new table
      int rowcountremeber = rowcount - enderow - 1;
      // The trailing row count uses the original enderow; removing leading rows shifts indexes
      // down, so enderow is decremented to keep pointing at the same row. Example: 5 rows,
      // startrow 1 and enderow 3 remove row 0, then one row at index 3, leaving original rows 1 to
      // 3.
      for (int x = 0; x < startrow; x++)
      {
        newt.TablixBody.TablixRows[0].Remove();
        newt.TablixRowHierarchy.TablixMembers[0].Remove();
        enderow--;
      }
      for (int x = 0; x < rowcountremeber; x++)
      {
        newt.TablixBody.TablixRows[enderow + 1].Remove();
        newt.TablixRowHierarchy.TablixMembers[enderow + 1].Remove();
      }

      //Delete the columns that are not in the new table
      for (int x = 0; x < startcell; x++)
      {
        // Leading columns are removed at index 0 from the hierarchy, the column list and every
        // row, with endecell shifted the same way as enderow.
        newt.TablixColumnHierarchy.TablixMembers[0].Remove();
        newt.TablixBody.TablixColumns[0].Remove();
        foreach (var tm in newt.TablixBody.TablixRows)
        {
          tm.TablixCells[0].Remove();
        }
        endecell--;
      }
      for (int x = 0; x < colcountrem; x++)
      {
        // Trailing columns are removed at the index just after the kept range.
        newt.TablixColumnHierarchy.TablixMembers[endecell + 1].Remove();
        newt.TablixBody.TablixColumns[endecell + 1].Remove();
        foreach (var tm in newt.TablixBody.TablixRows)
        {
          tm.TablixCells[endecell + 1].Remove();
        }
      }

      return newt;
    }

    /// <summary>
    /// Gives the cell a span of cspan columns, creating its contents if absent, and removes the
    /// contents of the cspan - 1 cells it now covers in that row.
    /// </summary>
    private static void SetColSpanToCell(RDL.Model.Tablix tablixIn, int startindex, int cellindex, int cspan)
    {
      var tblcell = tablixIn.TablixBody.TablixRows[startindex].TablixCells[cellindex];
      var cc = tblcell.CellContents ?? AsposeExtension.CreateCellContents(tblcell);

      cc.ColSpan = cspan;

      for (int i = 1; i < cspan; i++)
      {
        if (tablixIn.TablixBody.TablixRows[startindex].TablixCells[cellindex + i].CellContents != null)
          tablixIn.TablixBody.TablixRows[startindex].TablixCells[cellindex + i].CellContents.Remove();
      }
    }

    /// <summary>
    /// Puts tablix into the first Rectangle of the target cell's contents, creating the contents
    /// when the cell has none; CreateReportItems is called on that rectangle before the add.
    /// </summary>
    private static void AddTablixToCell(RDL.Model.Tablix tablixIn, int startindex, int cellindex, RDL.Model.Tablix tablix)
    {
      var tblcell = tablixIn.TablixBody.TablixRows[startindex].TablixCells[cellindex];
      var cc = tblcell.CellContents ?? AsposeExtension.CreateCellContents(tblcell);
      var rect = cc.Descendants<RDL.Model.Rectangle>().First();
      AsposeExtension.CreateReportItems(rect);
      rect.ReportItems.Add(tablix);
    }

    private static void RenameControls(RDL.Model.Tablix tablix, string merk)
    {
      // Each descendant report item gets merk replaced by the tablix's new name, e.g. merk T1 and
      // new name T5 turn T1_R0_C2 into T5_R0_C2.
      foreach (var t in tablix.Descendants<RDL.Model.ReportItem>())
      {
        t.Name = t.Name.Replace(merk, tablix.Name);
      }
    }

    /// <summary>
    /// Any Shape node counts, whatever it contains.
    /// </summary>
    private static bool IsImage(Node para)
    {
      return para.NodeType == NodeType.Shape;
    }

    /// <summary>
    /// Appends to rptPara a single non-breaking space sized from height / 1.2, capped at 200
    /// points, and rewrites txtrun as max(1, width / 1.69) non-breaking spaces at 6 points, both in
    /// the run's background color. Example: width 100 and height 24 give 59 spaces and a 20-point
    /// leading run.
    /// </summary>
    private void FillTxtRunWithBlanks(RDL.Model.Paragraph rptPara, TextRun txtrun, Aspose.Words.Font font, float width, float height)
    {
      RDL.Model.TextRun backTxt = AsposeExtension.CreateTextRun(Report);
      System.Drawing.Font fontTest = new System.Drawing.Font(font.Name, height / 1.2f);
      backTxt.Value = '\u00A0';
      float fSize = Math.Min(200, fontTest.SizeInPoints);
      backTxt.Style.FontSize = new RDLSize(fSize, RDLSize.UnitType.point);
      backTxt.Style.FontFamily = font.Name;
      backTxt.Style.Color = Helper.GetBackgroundColor(txtrun);
      rptPara.TextRuns.Add(backTxt);
      string str = new string('\u00A0', Math.Max(1, (int)(width / 1.69)));
      txtrun.Value = str;
      txtrun.Style.FontSize = new RDLSize(6, RDLSize.UnitType.point);
      txtrun.Style.FontFamily = font.Name;
      txtrun.Style.Color = Helper.GetBackgroundColor(txtrun);
    }

    /// <summary>
    /// Page entities and reports without report items get 10. Otherwise the page's ZIndex is offset
    /// by that page's maxindex and the node's ZOrder, below the page's items when BehindText is set
    /// and above them otherwise, clamped to at least 1. Example: page ZIndex 50, maxindex 20 and
    /// ZOrder 3 give 33 behind text and 74 in front.
    /// </summary>
    private int GetShapeZIndex(RDL.Model.ReportItem item, TorderelEntity entity)
    {
      if (entity.Type == Aspose.Words.Layout.LayoutEntityType.Page)
      {
        return 10;
      }

      var wShape = Report.Descendants<RDL.Model.ReportItem>();

      if (wShape.Count() == 0)
        return 10;

      int zindex = Report.Descendants<RDL.Model.ReportItem>().Max(sh => sh.ZIndex);

      // A missing ZOrder or BehindText value defaults to 0 or false.
      int zorder = (int?)AsposeExtension.GetValue(entity.Node, "ZOrder") ?? 0;
      bool behinText = (bool?)AsposeExtension.GetValue(entity.Node, "BehindText") ?? false;

      if (behinText)
        zindex = pages[entity.PageIndex].ZIndex - maxindex[entity.PageIndex] + zorder;
      else
        zindex = pages[entity.PageIndex].ZIndex + (maxindex[entity.PageIndex] + zorder) + 1;

      return Math.Max(zindex, 1);
    }

    /// <summary>
    /// Builds type plus counter, with the page number appended after page 1, then suffixes how many
    /// item keys already start with it. Example: type T and counter 4 give T4 on page 1 and T42 on
    /// page 2; if one key already starts with T42 the result is T421.
    /// </summary>
    private string GetName(int page, string type)
    {
      string res;
      if (page > 1)
      {
        res = string.Format("{2}{1:D}{0:D}", page, counter, type);
      }
      else
      {
        res = string.Format("{1}{0:D}", counter, type);
      }
      int c = items.Count(n => n.Key.StartsWith(res));
      return res + c;
    }

    private void AddItem(string p, object rect)
    {
      // The keys added here are what GetName counts for its suffix.
      items.Add(p, rect);
    }

    /// <summary>
    /// Empties the name registry and the textbox, rectangle, done and page collections.
    /// </summary>
    private void ClearItems()
    {
      items.Clear();
      textboxes.Clear();
      rectangles.Clear();
      done.Clear();
      pages.Clear();
    }

    /// <summary>
    /// Copies the entity's rectangle but clamps a negative Y to 0.
    /// </summary>
    private static System.Drawing.RectangleF GetRectangleShape(TorderelEntity entity, Node shape)
    {
      return new System.Drawing.RectangleF(entity.Rectangle.X, Math.Max(entity.Rectangle.Y, 0), entity.Rectangle.Width, entity.Rectangle.Height);
    }

    /// <summary>
    /// Only single underline maps to Underline; subscript and superscript sizes are scaled to two
    /// thirds and every size is truncated to whole points. Example: an 11-point superscript becomes
    /// 7 points, a 12-point one 8.
    /// </summary>
    private static void CopyFontStyle(TextRun txtrun, Aspose.Words.Font font)
    {
      txtrun.Style.FontFamily = font.Name;
      txtrun.Style.TextDecoration = font.Underline == Underline.Single ? RDL.Model.Style.TextDecorationEnum.Underline : RDL.Model.Style.TextDecorationEnum.None;
      txtrun.Style.FontStyle = font.Italic ? RDL.Model.Style.FontStyleEnum.Italic : RDL.Model.Style.FontStyleEnum.Normal;
      txtrun.Style.FontWeight = font.Bold ? RDL.Model.Style.FontWeightEnum.Bold : RDL.Model.Style.FontWeightEnum.Normal;
      txtrun.Style.Color = Helper.GetColorFromFontColor(font.Color);
      txtrun.Style.FontSize = new RDLSize(font.Subscript || font.Superscript ? (int)(font.Size * 2.0 / 3.0) : (int)(font.Size), RDLSize.UnitType.point);
      txtrun.Style.BackgroundColor = Helper.GetColorFromFontColor(font.Shading.BackgroundPatternColor);
    }

    /// <summary>
    /// Copies every writable Font property from font onto txtrun.Font by reflection; enum values
    /// are round-tripped through their names, other values through Convert.ChangeType.
    /// </summary>
    private static void CopyFontStyle(Aspose.Words.Run txtrun, Aspose.Words.Font font)
    {
      var properties = from p in txtrun.Font.GetType().GetProperties() where p.CanWrite select p;
      foreach (var property in properties)
      {
        // A property whose read or conversion throws is traced and skipped, so the remaining
        // properties are still copied.
        try
        {
          var value = property.GetValue(font, null);
          if (property.PropertyType.IsEnum)
          {
            property.SetValue(txtrun.Font, Convert.ChangeType(Enum.Parse(property.PropertyType, value.ToString()), property.PropertyType), null);
          }
          else
          {
            property.SetValue(txtrun.Font, Convert.ChangeType(value, property.PropertyType), null);
          }
        }
        catch (Exception e)
        {
          Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOpcodes.KernelErrors, e);
        }
      }
    }
  }
}
