/*
 * Handles placing new report items on the design surface, deleting and pasting selected items, and
 * routing keyboard input. InsertReportItemInto picks a target parent from the mouse-down point or
 * the current selection and climbs to an ancestor that can hold report items. It sizes the pending
 * item from the drag rectangle and passes it through AddInsertItemToParentWithCorrectPosition to
 * AddToParent, which turns absolute millimetre positions into parent-relative ones, enlarges the
 * parent when needed, adds the item and selects it. Delete and the FocusedAdorner setter raise and
 * lower m_UndoManager.CollectMode around their changes. ProcessCmdKey sends keys to ProcessKey,
 * which lets an active text adorner handle them before move keys and shortcuts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Framework;
using Torderel.Framework.EventModel;
using Image = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Image;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
    public partial class DesignView :PaintableControl, 
        IDesignView
    {
        #region ### Insert ###

        /// <summary>
        /// locUp is the mouse-up point already in world coordinates, while the mouse-down point is
        /// converted here, so the signed drag size groesse is negative on an axis dragged up or
        /// left.
        /// </summary>
        private void InsertReportItemInto(PointF locUp)
        {
            ReportElement parent;
            PointF locdown = ToWorld(null, m_MousedownPos);
            // Without a recorded mouse-down point, or when the flag forbids hit testing, the
            // target comes from the selection rather than from what lies under the cursor.
            if (m_MousedownPos.IsEmpty || m_DontUseMousePosForSelection)
            {
                parent = GetReportItems4SelectedEle(); // If pos is empty, we need to add to the selected element
            }
            else
            {
                // Only the first hit counts, and a hit that is not a ReportElement gives null, so
                // nothing is inserted unless an ancestor search can recover.
                parent = m_Drawer
                    .FindElement(locdown)
                    .FirstOrDefault() as ReportElement;
                
            }
            // Walks up until an element with hasReportItems is found; if the root is passed
            // without one, the insert is silently dropped.
            while(parent != null && !parent.hasReportItems )
            {
                parent = parent.GetParentElement();
            }
            if (parent == null)
                return;

            // Example: down at (10,20) and up at (40,25) gives 30 x 5; up at (5,25) instead gives
            // -5 x 5.
            SizeF groesse = new SizeF(locUp) - new SizeF(locdown);

            // A DataSet as the pending item is turned into a new table by TablixCreator; any other
            // ReportItem is inserted itself.
            if (InsertReportItem is ReportItem || InsertReportItem is DataSet)
            {
                ReportItem repele;
                ReportItem tempReportElement = InsertReportItem as ReportItem;
                if (tempReportElement == null)
                {
                    repele = TablixCreator.CreateTable(InsertReportItem as DataSet);
                }
                else
                {
                    repele = tempReportElement;
                }
                // Lines keep the signed width and height so the drag direction becomes the line's
                // direction, and they are anchored at the mouse-down point instead of the
                // rectangle's top-left.
                if (repele is Line)
                {
                    repele.Width = (float)groesse.Width;
                    repele.Height = (float)groesse.Height;
                    AddToParent(locdown, parent, repele);
                    return;
                }
                // Only a drag of at least 1 on some axis sets the size, using absolute values; a
                // Tablix keeps its created size, and a tiny drag leaves the size for AddToParent's
                // 3cm x 1cm default.
                if (((Math.Abs(groesse.Width) >= 1) || (Math.Abs(groesse.Height) >= 1)) && repele is Tablix == false)
                {
                    repele.Width = (float)Math.Abs(groesse.Width);
                    repele.Height = (float)Math.Abs(groesse.Height);
                }
                while (parent != null && !parent.hasReportItems)
                {
                    parent = parent.GetParentElement();
                }
                AddInsertItemToParentWithCorrectPosition(locUp, groesse, parent, repele, locdown);
                return;
            }
            // A TextRun dropped outside a textbox is wrapped in a new Textbox named from its
            // label; dropped onto a Textbox, this method does nothing with it.
            if (InsertReportItem is TextRun && !(parent is Textbox))
            {
                while (parent != null && !parent.hasReportItems)
                {
                    parent = parent.GetParentElement();
                }
                TextRun run = InsertReportItem as TextRun;
                Textbox repele = ReportCreator.CreateTextbox(ReportCreator.CorrectName(run.Label), run.Text);
                // Same rule as for other items: a drag under 1 on both axes leaves the size to
                // AddToParent.
                if (!((Math.Abs(groesse.Width) < 1) && (Math.Abs(groesse.Height) < 1)))
                {
                    repele.Width = (float)Math.Abs(groesse.Width);
                    repele.Height = (float)Math.Abs(groesse.Height);
                }
                AddInsertItemToParentWithCorrectPosition(locUp, groesse, parent, repele, locdown);
            }
        }
       
        /// <summary>
        /// Chooses the drag rectangle's top-left corner. Example: down (40,30), up (10,20) has both
        /// sides negative, so locUp is used; if only the height is negative, X comes from the down
        /// point and Y from the up point.
        /// </summary>
        private void AddInsertItemToParentWithCorrectPosition(PointF locUp,SizeF groesse,ReportElement parent,ReportItem ele, PointF locdown)
        {
            if (groesse.Height < 0 && groesse.Width < 0)
            {
                AddToParent(locUp, parent, ele);
            }
            else if (groesse.Height < 0)
            {
                AddToParent(new PointF(locdown.X, locUp.Y), parent, ele);
            }
            else if (groesse.Width < 0)
            {
                AddToParent(new PointF(locUp.X, locdown.Y), parent, ele);
            }
            else
            {
                AddToParent(locdown, parent, ele);
            }
        }

        /// <summary>
        /// Sizes an image to its natural size in millimetres, from pixel count and DPI, clipped to
        /// the parent's extent. loc is absolute and made parent-relative first; an empty loc places
        /// the image at 0,0.
        /// </summary>
        private static void CalculateImageSize(PointF loc, Image repimg, ReportElement parent)
        {
            RectangleF abspos = parent.GetAbsoluteRect();
            if (!loc.IsEmpty)
                loc = loc - new SizeF(abspos.TopLeft());

            System.Drawing.Image img = repimg.GetImage();           
            // Show Image in DesignSurface [Width,Height] in Millimeter
            SizeF imgsize = new SizeF(
                ReportHelper.ToMillimeters((int)img.Width, img.HorizontalResolution),
                ReportHelper.ToMillimeters((int)img.Height, img.VerticalResolution));
            repimg.Top =  new RDLSize(loc.Y,RDLSize.UnitType.mm);
            repimg.Left = new RDLSize(loc.X,RDLSize.UnitType.mm);
            
            // Example: parent 50 wide, loc.X 40, image 20 wide gives width 50 - 40 = 10 instead of
            // 20.
            if ((loc.X + imgsize.Width) < abspos.Width)            
                repimg.Width = (float)imgsize.Width;           
            else            
                repimg.Width = (float)(abspos.Width - loc.X);  

            if ((loc.Y + imgsize.Height) < abspos.Height)            
                repimg.Height = (float)imgsize.Height;            
            else            
                repimg.Height = (float)(abspos.Height - loc.Y); 
            
            // If Image is 0 * 0 then it would not be shown
            repimg.Height = (float)Math.Max(0.1f, (float)repimg.Height);
            // The 0.1 floor also covers a negative result when loc lies past the parent's edge.
            repimg.Width = (float)Math.Max(0.1f, (float)repimg.Width);
        }

        // Insert Row at this pos
        private PointF InsertRowToParent(PointF loc, ReportElement parent, ReportBase rb)
        {
            // Firstly check Is this within a table? if it is just Add this TableRow
            Tablix tablix = parent.Ancestors<Tablix>().FirstOrDefault();
            // With no Tablix ancestor, a new 4-column table is added at loc without position
            // correction, and its columns are set to 21mm each. rb must be a TablixRow, or the
            // cast below throws.
            if (tablix == null)
            {
                Tablix t = TablixCreator.CreateTable(4);
                AddToParent(loc, parent, t,false);
                tablix = t;
                tablix.TablixBody.TablixColumns.ForAll(tc => tc.Width = new RDLSize(21.0f, RDLSize.UnitType.mm));
            }
            
            if (tablix != null)
            {
                // The rows collection is created lazily, since a table can exist without one.
                if (tablix.TablixBody.TablixRows == null)
                    tablix.TablixBody.TablixRows = (TablixRows)TablixRows.Create();
                tablix.TablixBody.TablixRows.Add((TablixRow)rb);
                var tablixMemberRow = (TablixMember) TablixMember.Create();
                tablixMemberRow.KeepWithGroup = TablixMember.KeepWithGroupEnum.After;
                tablixMemberRow.RepeatOnNewPage = true;
                // Each body row gets a matching member in the row hierarchy, kept with the
                // following group and repeated on each new page.
                tablix.GetTablixRowHierarchy().GetTablixMembers().Add(tablixMemberRow);
                ReportCreator.ValidateUniqueName(tablix);            
                // Names are made unique and the table's size recomputed after the row is added, so
                // the new row counts in both.
                tablix.AdjustHeightWidth();
            }
            // loc is returned unchanged.
            return loc;
        }


        #endregion

        #region ### Delete ###
        /// <summary>
        /// Delete selected ReportItemAdorners Elements, if deleting complete report a new basic report is Created.
        /// </summary>
        internal void Delete()
        {
            if (CanDelete)
            {
                // All removals happen while CollectMode is raised, so the undo manager collects
                // them together. Only selected ReportItems are removed from their XML tree, and
                // the selection is cleared afterwards.
                m_UndoManager.CollectMode++;
                foreach (var rep in m_SelectedReportElements.OfType<ReportItem>())
                {
                    if (rep == null) continue;
                    rep.XEle.Remove();
                }

                SelectedReportElements = new ReportBase[0];
                m_UndoManager.CollectMode--;
            }
        }
        #endregion // Delete

        #region #### Copy Paste #####
        /// <summary>
        /// array holds a serialized report that is loaded and merged into the first selected
        /// element. Returns false for null input, an empty selection, a first element that cannot
        /// hold report items, or any exception while loading or merging.
        /// </summary>
        private bool AddToCurrentElement(byte[] array)
        {
            bool res = false;
            try
            {
                if (array == null)
                {
                    return false;
                }
                if (m_SelectedReportElements.Length > 0)
                {
                    // The first selected element must be able to hold report items
                    ReportElement element = m_SelectedReportElements[0] as ReportElement;
                    if (element != null && element.hasReportItems)
                    {
                        Report rep;
                        using (Stream str = new MemoryStream(array))
                        {
                            rep = Report.Load(str);
                            ReportCreator.MergeReports(element, rep, false);
                            res = true;
                        }
                    }
                }
            }
            catch (System.Xml.XmlException)
            {
                res = false;
            }
            catch (System.Exception)
            {
                res = false;
            }
            return res;
        }
        #endregion

        #region ### Methods ###
        #region AddToParent
        internal void AddToParent(PointF pos, ReportElement parentele, ReportItem reportele, bool correctpos=true)
        {
            // If the parent can hold items but has no ReportItems node yet, one is created before
            // adding.
            ReportItems parentreport = parentele.GetProperty<ReportItems>("ReportItems");
            if (parentreport == null && parentele.hasReportItems)
            {
                parentele.XEle.Add(ReportItems.Create());
                parentreport = parentele.GetProperty<ReportItems>("ReportItems");
            }
            if (correctpos)
            {
                // pos is absolute, so the parent's absolute top-left is subtracted and negative
                // results are clamped to 0. Example: parent at (20,30) and pos (25,28) give Left
                // 5, Top 0.
                pos = pos - new SizeF(parentele.GetAbsoluteRect().TopLeft());
                reportele.Left = new RDLSize(pos.X > 0 ? pos.X : 0, RDLSize.UnitType.mm);
                reportele.Top = new RDLSize(pos.Y > 0 ? pos.Y : 0, RDLSize.UnitType.mm);

                // Control for corrent size [Adjust if zero]
                if (Math.Abs((float)(reportele.Width ?? 0f)) < 1f)
                {
                    // If its not an image and size is zero then we resize it
                    if (Math.Abs((float)(reportele.Height ?? 0f)) < 1f && reportele is Image == false)
                    {
                        reportele.Width = new RDLSize("3cm");
                        reportele.Height = new RDLSize("1cm");
                    }
                }
                var parentRect = parentele.GetAbsoluteRect();
                // An item wider than its parent widens a ReportItem parent to match and moves to
                // Left 0; the rectangle is read again before the height check so that check sees
                // the new width.
                if (parentRect.Width < (float)reportele.Width)
                {
                    if (parentele is ReportItem)
                        ((ReportItem)parentele).Width = reportele.Width;
                    reportele.Left = new RDLSize(0f, RDLSize.UnitType.mm);
                }
                var parentrect1 = parentele.GetAbsoluteRect();
                if (parentrect1.Height < (float)reportele.Height)
                {
                    if (parentele is ReportItem)
                        ((ReportItem)parentele).Height = reportele.Height;
                    reportele.Top = new RDLSize(0f, RDLSize.UnitType.mm);
                }
            }

            parentreport.Add(reportele);
            // Name uniqueness is checked after adding, so the new item is compared with its
            // siblings.
            ReportCreator.ValidateUniqueName(parentele);
        
            Image reportimg = reportele as Image;
            if (reportimg != null)
            {
                // An image without a value is selected and the image setup view is shown. Any
                // non-empty result other than "OK" removes the item, restores the previous
                // selection and resets the result; setting reportele to null skips the final
                // selection.
                if (reportimg.Value == null)
                {
                    var prevSelectedReportElements = SelectedReportElements;
                    if (reportele != null) 
                        SelectedReportElements = new ReportBase[] { reportele };
                    List<Object> parameter = new List<object>
                    {
                        "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ImageSetupSmartPart",
                        reportimg
                    };
                    // On acceptance, an image still under 1 in width and height is sized from its
                    // bitmap.
                    OnmView_ShowImageSetup(this, new DataEventArgs<List<object>>(parameter));
                    if (!string.IsNullOrEmpty(DialogResultImageSetupView) && DialogResultImageSetupView != "OK")
                    {
                        parentreport.Remove(reportele);
                        reportele = null;
                        SelectedReportElements = prevSelectedReportElements;
                        DialogResultImageSetupView = "";
                    }
                    else if (Math.Abs((float)(reportele.Width ?? 0f)) < 1f)
                    {
                        // If the image size is zero then we calculate it from the image
                        if (Math.Abs((float)(reportele.Height ?? 0f)) < 1f)
                            CalculateImageSize(reportele.GetAbsoluteRect().Location, reportimg, parentele);
                    }
                }
                else if (reportimg.Source == Image.SourceEnum.Database)
                    ReportCreator.MergeImages(parentreport.Last(), reportimg);
            }
            // Selects the last item in the parent's collection once the item was kept.
            if (reportele != null)
                SelectedReportElements = new ReportBase[] { parentreport.Last() };
        }
        #endregion // AddToParent

        #region AddGroupOfItems: Add Helper
        /// <summary>
        /// Pastes several items while keeping their relative layout: the smallest Top and Left in
        /// mm form a reference corner, and each item goes to pos plus its offset from that corner.
        /// Example: items at (10,10) and (30,15) with pos (50,50) land at (50,50) and (70,55).
        /// </summary>
        internal void AddGroupOfItems(PointF pos, ReportElement parentele, ReportBase[] reportItems)
        {
            var top = reportItems.Min(rep => (rep as ReportItem).Top.ToMM());
            var left = reportItems.Min(rep => (rep as ReportItem).Left.ToMM());
            var smallestPos = new PointF(left, top);

            foreach(var rep in reportItems)
            {
                var repitem = rep as ReportItem;
                // When the reference corner is exactly (0,0), PointF.IsEmpty is true, so the first
                // item goes to pos and its own Left/Top become the new reference.
                if (smallestPos.IsEmpty)
                {
                    smallestPos = new PointF((float)repitem.Left, (float)repitem.Top);
                    
                    AddToParent(pos, parentele, repitem);
                    continue;
                }
                var doubleDiffPoint = new PointF(pos.X + ((float)repitem.Left - smallestPos.X), pos.Y + ((float)repitem.Top - smallestPos.Y));
                AddToParent(doubleDiffPoint, parentele, repitem);

            }
        }
        #endregion

        #region AddCreateElement: Create according the string from toolbox
        internal void AddCreateElement(ReportElement parentele, PointF pos, string p)
        {
            ReportItem reportele = ReportCreator.CreateElement(parentele.GetReport(), p);
            // correctpos is false, so Left/Top come from the created element, and no default
            // sizing or parent enlarging happens.
            AddToParent(pos, parentele, reportele, false);
        }
        #endregion // AddCreateElement String

        #region Import
        internal bool Import(Report rep)
        {
            // Imports into the container for the selected element, as resolved by
            // GetReportItems4SelectedEle.
            return Import(GetReportItems4SelectedEle(), rep);
        }

        internal bool Import(ReportElement parent, Report rep)
        {
            // A null parent falls back to the body of the report's first section; the merge result
            // is not checked, so true is returned.
            if (parent == null) parent = m_Drawer.Report.FirstSection().Body;
            ReportCreator.MergeReports(parent, rep, false);
            return true;
        }
        #endregion // Import
        #endregion // Methods

        #region #### Textbox methods
        /// <summary>
        /// Textbox editor for in-place editing
        /// </summary>
        internal ReportItemAdornerTextEdit FocusedAdorner
        {
            get { return m_FocusedAdorner; }
            set
            {
                // Setting the same value again is ignored, which keeps CollectMode increments and
                // decrements paired.
                if (m_FocusedAdorner == value) return;
                m_FocusedAdorner = value;
                if (m_FocusedAdorner == null)
                {
                    // Leaving edit mode lowers CollectMode only while it is positive, so it never
                    // goes negative.
                    if (m_UndoManager.CollectMode > 0)
                    {
                        m_UndoManager.CollectMode--;
                    }
                }
                else
                {
                    // Entering edit mode raises CollectMode and sends a synthetic button-less
                    // mouse-up, ending any pending mouse operation on the surface.
                    m_UndoManager.CollectMode++;
                    OnMouseUp(new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));                    
                }
            }
        }

        /// <summary>
        /// True if a Design Adorner is currently edited i.e. truetype textbox adorner is in foreground
        /// </summary>
        private bool TextboxActive
        {
            get { return !(FocusedAdorner == null); }
        }
        
        // Switch Windows Focus Mode to handle keys on textboxadorner
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            /* 
             * This is a quick hack to keep issue TFS308231:Anwenderfreundlicher Designer (page 5) 
             * because the controlKey is an Input Key so, the focus is set to base control again
             */
            if (ProcessKey(new KeyEventArgs(keyData)))
            {
                // A key handled by ProcessKey is consumed here, before WinForms command or focus
                // handling sees it.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// While a text adorner is active every key, arrows and Tab included, is treated as input
        /// for this control; otherwise no key is.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // We want to receive all keys while a textbox is edited
            return TextboxActive;
        }

        # endregion

        #region Methods for Key
        internal bool ProcessKey(KeyEventArgs keydata)
        {
            // Escape cancels mouse operations first, even while a textbox is being edited.
            if (keydata.KeyCode == Keys.Escape)
            {
                CancelMouseOps();
                return true;
            }
            // If textbox is active let the textbox process the key first 
            if (FocusedAdorner != null)
            {
                // During in-place editing the adorner alone decides and its result is returned; no
                // shortcuts below apply.
                return FocusedAdorner.ProcessKey(keydata);
            }

            ProcessMoveKeys(keydata);

            // Move keys that mark the event handled end processing here.
            if (keydata.Handled)
                return true;

            switch (keydata.KeyCode)
            {
                case Keys.Tab:
                    if (keydata.Shift)
                        SelectPrev();
                    else
                        SelectNext();
                    break;

                case Keys.Delete:
                    if (CanDelete)
                        Delete();
                    break;

                // Ctrl+A selects all; a plain A returns false so it is not consumed.
                case Keys.A:
                    if (keydata.Control) { SelectAll(); break; }
                    return false;

                case Keys.Z:
                    if (keydata.Control && CanUndo) { Undo(); }
                    break;

                case Keys.Y:
                    if (keydata.Control && CanRedo) { Redo(); }
                    break;

                case Keys.C:
                    if (keydata.Control && CanCopy) { Copy(); }
                    break;

                // Ctrl+X copies, then deletes, and requires CanDelete rather than CanCopy.
                case Keys.X:
                    if (keydata.Control && CanDelete) { Copy(); Delete(); }
                    break;

                case Keys.V:
                    if (keydata.Control && CanPaste) { Paste(); }
                    break;

                // Keys not listed return false; listed keys return true and repaint even when
                // their modifier or Can check did not match.
                default:
                    return false;
            }

            Invalidate();
            return true;
        }
        #endregion
    }
}
