/*
 * Decides whether the designer can delete, copy, paste or insert the current selection, and pastes
 * or drops clipboard and drag data into the report definition. Incoming data objects go through
 * ModifyDataObject, which turns model XML, rich text and RDL bytes into data objects that hold
 * report model objects. InsertDataObject then finds a target container, from the drop point or the
 * single selection, and adds items, rows, columns, text runs or images to it. All edits made by
 * one insertion are recorded under one CollectMode scope of the undo manager. The paste checks use
 * the same target lookup and conversion, so CanPaste follows what an insertion would accept.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using IrwDruck = Torderel.Irw.SystemComponents.IrwDruck;

#endregion

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
    /// <summary>
    /// A control which is used to draw and modify the report definition
    /// </summary>
    public partial class DesignView : PaintableControl, IDesignView
    {
        #region IDesignView Members

        /// <summary>
        /// Returns true if at least one ReportItem is selected and it is allowed to delete the ReportItem
        /// </summary>
        public bool CanDelete
        {
            get
            {
                // Only ReportItem entries count; other selected elements, such as a Report, are
                // ignored, so selecting only those yields false.
                ReportItem[] reportItems = this.m_SelectedReportElements.OfType<ReportItem>().ToArray();
                if (reportItems.Length > 0)
                {
                    // A selection holding any item that sits directly in a table cell
                    // (CellContents) cannot be deleted as a whole; otherwise every item must allow
                    // the Delete function.
                    if (!reportItems.Any(ele => ele.Parent is CellContents))
                        return reportItems.All(item => item.IsFunctionAllowed(ReportBase.CustomPropertieNotAllowedFunctions.Delete));
                    return false;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns true if at least one ReportItem is selected
        /// </summary>
        internal bool CanCopy => this.m_SelectedReportElements.OfType<ReportItem>().Any();

        /// <summary>
        /// Gets a value indicating whether the clipboard content can be pasted.
        /// </summary>
        /// <value><c>true</c> if the clipboard content can be pasted; otherwise, <c>false</c>.</value>
        internal bool CanPaste
        {
            get
            {
                try
                {
                    // Both the format check and the target check must pass: the clipboard must
                    // hold a usable format, and the selection must give a container that accepts
                    // it.
                    return this.CanUse(Clipboard.GetDataObject()) && this.CanAddToSel();
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    // Clipboard.GetDataObject throws ExternalException when the clipboard cannot
                    // be read, for example while another process holds it open; that case counts
                    // as "cannot paste".
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns true if it is allowed to insert further ReportItems
        /// </summary>
        internal bool CanInsert
        {
            get
            {
                ReportBase mouseSelectedItem = null;
                if (!this.m_DontUseMousePosForSelection)
                {
                    mouseSelectedItem = this.m_Drawer.FindElement(this.MousDownPos).FirstOrDefault();
                }
                // && binds tighter than ||, so the result is (an element under the mouse-down
                // point can hold report items) or (the selection can receive the clipboard
                // content). When m_DontUseMousePosForSelection is set, only the selection is
                // checked.
                return mouseSelectedItem != null && mouseSelectedItem.hasReportItems || this.CanAddToSel();
            }
        }

        internal bool CanSelectParents()
        {
            return true;
        }

        /// <summary>
        /// Checks that the single selected element can receive the clipboard content, using the
        /// same conversion that a paste applies.
        /// </summary>
        private bool CanAddToSel()
        {
            try
            {
                ReportElement ele = this.GetReportItems4SelectedEle();
                // The clipboard is only inspected when the target container lies inside a Page;
                // any other container just needs to exist.
                if (ele != null && ele.Ancestor<Page>() != null)
                {
                    IDataObject idataobject = Clipboard.GetDataObject();
                    // The raw clipboard object is normalized first, so model XML bytes show up as
                    // a ReportItems collection that can be checked below.
                    IDataObject rOldData = this.ModifyDataObject(idataobject);
                    ReportItems rItems = rOldData.GetData(typeof(ReportItems)) as ReportItems;
                    if (rItems != null)
                    {
                        // Inside a page, content that holds a Tablix is refused; any other
                        // ReportItems content is accepted.
                        return rItems.OfType<Tablix>().Any() == false;
                    }
                }
                // Also reached inside a page when the clipboard content does not convert to
                // ReportItems; the answer then depends only on whether a target exists.
                return ele != null;
            }
            catch (Exception ex)
            {
                // Any failure while reading or converting the clipboard is traced and treated as
                // "cannot add".
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as one recognized format is present: model objects, RDL XML, the
        /// paragraph collection format named below, images, dropped files, rich text, bitmaps or
        /// any format named after a type in the RDL Model namespace.
        /// </summary>
        private bool CanUse(IDataObject idataobject)
        {
            try
            {
                string[] format = idataobject.GetFormats(true);
                // A data object that reports no format list cannot be used at all.
                if (format == null) return false;
                if (idataobject.GetDataPresent(typeof(ReportBase))) return true;
                if (idataobject.GetDataPresent(typeof(ReportBase[]))) return true;

                if(format.Contains("xml/rdl")) return true;
                if(format.Contains("Microsoft.ReportingServices.RdlObjectModel.RdlCollection`1[Microsoft.ReportingServices.RdlObjectModel.Paragraph]")) return true;
                if (idataobject.GetDataPresent(typeof(System.Drawing.Image)) ||
                    idataobject.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop) ||
                    idataobject.GetDataPresent(typeof(ReportBase)) ||
                    idataobject.GetDataPresent(System.Windows.Forms.DataFormats.Rtf))
                    return true;
                if (idataobject.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
                    return true;
                // Model types are put on the clipboard under their full type name, so this prefix
                // test catches all of them at once.
                if (format.Any(s => s.StartsWith("Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.")))
                    return true;
            }
            catch (Exception ex)
            {
                // Errors from a faulty data source are traced, and the method falls through to
                // false.
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
            }
            return false;
        }

        /// <summary>
        /// Resolves the container for a paste without a drop point: exactly one element must be
        /// selected, so an empty or multiple selection gives null.
        /// </summary>
        private ReportElement GetReportItems4SelectedEle()
        {
            if (m_SelectedReportElements.Length != 1)
            {
                return null;
            }
            ReportElement rele = this.m_SelectedReportElements[0] as ReportElement;
            Report rReport = this.m_SelectedReportElements[0] as Report;
            // A selected Report is redirected to its Body, because the report itself holds no
            // report items directly.
            if (rReport != null)
            {
                return rReport.Body;
            }
            else if (rele == null || rele.hasReportItems == false)
            {
                return null;
            }
            // The selected element is returned only when it can hold report items
            // (hasReportItems).
            return rele;
        }
        /// <summary>
        /// CopyEnhMetaFileW with a null file name makes an in-memory copy of the enhanced metafile.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CopyEnhMetaFileW", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern IntPtr CopyClipboardEnhMetaFile(IntPtr hemfSrc, string lpszFile);

        /// <summary>
        /// Returns null when the clipboard cannot be opened, holds no enhanced metafile, or the
        /// copy fails.
        /// </summary>
        private Metafile GetEnhMetafileFromClipboard(IntPtr hWnd)
        {
            Metafile metafile = null;

            if (OpenClipboard(hWnd) != 0)
            {
                try
                {
                    // Is it already in enhanced metafile format?
                    if (IsClipboardFormatAvailable(CF_ENHMETAFILE) != 0)
                    {
                        IntPtr hEmf = GetClipboardData(CF_ENHMETAFILE);
                        if (hEmf != IntPtr.Zero)
                        {
                            // The clipboard keeps its own handle; the Metafile takes ownership of
                            // a copy and deletes that copy when it is disposed.
                            IntPtr hCopy = CopyClipboardEnhMetaFile(hEmf, null);
                            if (hCopy != IntPtr.Zero)
                                metafile = new Metafile(hCopy, true);
                        }
                    }
                }
                finally
                {
                    // The clipboard is closed in finally only when OpenClipboard succeeded, so a
                    // failed read still releases it for other programs.
                    CloseClipboard();
                }
            }
            return metafile;
        }

        /// <summary>
        /// Normalizes a data object in a fixed order: text runs pass through unchanged, then
        /// formats named after model types, then rich text, then RDL XML. Anything not recognized
        /// is returned as it came in.
        /// </summary>
        private IDataObject ModifyDataObject(IDataObject idataobject)
        {
            // Text runs are handled directly by InsertDataObject and must not be reinterpreted.
            if (idataobject.GetDataPresent(typeof(TextRun)))
            {
                return idataobject;
            }
            // Only the first format in the list whose name starts with the Model namespace prefix
            // is examined.
            string rdlDataformat = idataobject.GetFormats().FirstOrDefault(s => s.StartsWith("Torderel.Irw.SystemComponents.IrwDruck.RDL.Model."));
            if (!string.IsNullOrWhiteSpace(rdlDataformat))
            {
                object idata = idataobject.GetData(rdlDataformat);
                // Byte data is parsed as XML and placed under the ReportItems type name, so
                // GetData(typeof(ReportItems)) finds it later in CanAddToSel and InsertDataObject.
                byte[] rdlxml = idata as byte[];
                if (rdlxml != null)
                {
                    using (Stream memStream = new MemoryStream(rdlxml))
                    {
                        return new DataObject(typeof(ReportItems).ToString(), ReportBase.FromXElement(XElement.Load(memStream)));
                    }
                }
                else
                {
                    // A non-empty string is parsed as an XML element and stored under the
                    // ReportItem type name.
                    string str = idata as string;
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        return new DataObject(typeof(ReportItem).ToString(), ReportBase.FromXElement(XElement.Parse(str)));
                    }
                    else
                    {
                        Report reportDesign = idata as Report;
                        if (reportDesign != null)
                        {
                            // A DataObject built from an object uses the object's full type name
                            // as its format, which is what InsertDataObject checks for a Report.
                            return new DataObject(reportDesign);
                        }
                        else
                        {
                            ReportItem ritem = idata as ReportItem;
                            if (ritem != null)
                                return new DataObject(typeof(ReportItem).ToString(), ritem);
                            ReportBase reportBase = idata as ReportBase;
                            if (reportBase != null)
                                return new DataObject(typeof(ReportBase).ToString(), reportBase);
                            // Arrays, for example of rows, are left as they are so that
                            // InsertDataObject can read them under their own array type.
                            if (idata.GetType().IsArray)
                                return idataobject;
                        }
                    }
                }
            }
            if (idataobject.GetDataPresent(DataFormats.Rtf))
            {
                object rtfText = idataobject.GetData(DataFormats.Rtf);
                // Rich text that reads as null leaves the object unchanged.
                if (rtfText == null)
                    return idataobject;
                try
                {
                    IrwDruck.Kernel.Converter.WordConverter rConvert = new IrwDruck.Kernel.Converter.WordConverter(rtfText.ToString());
                    // Rich text is converted into a complete report of editable items (the converter
                    // ignores the format, graphic and dpi arguments); when the conversion gives
                    // null, the original data is kept.
                    Report rReport = rConvert.ConvertToRdlReport(IrwDruck.Kernel.Converter.ReportFormat.EditLayout, IrwDruck.Kernel.Converter.GraphicFormat.jpeg, 300, true);
                    // A null conversion result keeps the original rich text data.
                    if (rReport == null)
                        return idataobject;
                    else
                        return new DataObject(rReport);
                }
                catch (NullReferenceException ex)
                {
                    // Only a NullReferenceException from the conversion is caught here; it is
                    // traced, and processing continues with the RDL XML check.
                    Helper.TraceException(ReportsOpcodes.PresentationErrors, ex); 
                }
            }
            // RDL bytes are accepted only when they parse to a Report or a Textbox; any other
            // element type falls through to the unchanged object.
            if (idataobject.GetDataPresent("xml/rdl"))
            {
                byte[] rdlxml = idataobject.GetData("xml/rdl") as byte[];
                if (rdlxml != null)
                {
                    XElement x = null;
                    using (MemoryStream memStream = new MemoryStream(rdlxml))
                    {
                        x = XElement.Load(memStream);
                    }
                    var r = ReportBase.FromXElement(x);
                    var rReport = r as Report;
                    if (rReport != null)
                        return new DataObject(rReport);
                    var rTextbox = r as Textbox;
                    if (rTextbox != null)
                        return new DataObject(rTextbox);
                }
            }
            return idataobject;
        }

        /// <summary>
        /// Inserts converted data at loc, or into the selected container when loc is empty. Each
        /// branch below returns once it has handled its data type, and every exception is traced
        /// rather than passed to the caller.
        /// </summary>
        private void InsertDataObject(IDataObject idataobject, PointF loc, bool isclipboard = false)
        {

            // CollectMode is raised for the whole insertion and lowered in the finally block, so
            // the count stays balanced on early returns and on exceptions.
            this.m_UndoManager.CollectMode++;
            try
            {
                var rOldData = Clipboard.GetData("Microsoft.ReportingServices.RdlObjectModel.RdlCollection`1[Microsoft.ReportingServices.RdlObjectModel.Paragraph]");
                var rFormats = idataobject.GetFormats(true);
                ReportElement ele = null;
                if (loc.IsEmpty)
                {
                    ele = this.GetReportItems4SelectedEle();
                }
                else
                {
                    // With a drop point, the first element that the drawer finds at that point is
                    // the target; it must be a ReportElement, or nothing is inserted.
                    ele = this.m_Drawer.FindElement(loc).FirstOrDefault() as ReportElement;
                }
                if (ele == null)
                    return;
                // A whole Report is merged through Import rather than being added to the target
                // element.
                if (rFormats.Contains(typeof(Report).FullName))
                {
                    Report rNewRel = idataobject.GetData(typeof(Report)) as Report;
                    if (rNewRel != null)
                    {
                        this.Import(rNewRel);
                       
                    }
                }
                else if (idataobject.GetDataPresent(typeof(ReportBase[])))
                {
                    ReportBase[] data = idataobject.GetData(typeof(ReportBase[])) as ReportBase[];
                    if (data != null)
                    {
                        // Only ReportItem entries of the array are added; other ReportBase objects
                        // in it are skipped.
                        foreach (ReportItem item in data.OfType<ReportItem>())
                        {
                            this.AddToParent(loc, ele, item, false);
                        }
                    }
                }
                else if (idataobject.GetDataPresent(typeof(ReportItems)))
                {
                    ReportItems items = idataobject.GetData(typeof(ReportItems)) as ReportItems;
                    if (items != null)
                    {
                        List<ReportBase> sel = new List<ReportBase>();
                        // The group is placed together at the target, keeping the positions the
                        // items have relative to each other.
                        this.AddGroupOfItems(loc, ele, items.Children.ToArray());
                        this.SelectedReportElements = sel.ToArray();
                    }
                }
                else
                {
                    {
                        // A text run dropped on a textbox is put into the text being edited, at
                        // the drop point, when a text-edit adorner is active. On any other element
                        // a new textbox is made from the run's label and text.
                        if (idataobject.GetDataPresent(typeof(TextRun)))
                        {
                            if (ele is Textbox)
                            {
                                Textbox r = ele as Textbox;
                                IReportItemAdorner a = this.m_ItemAdornerDrawer.SelectionLayer.FirstOrDefault(ee => ee is ReportItemAdornerTextEdit);
                                ReportItemAdornerTextEdit rTextEdir = a as ReportItemAdornerTextEdit;
                                if (rTextEdir != null)
                                {
                                    rTextEdir.InsertTextRun(loc, idataobject.GetData(typeof(TextRun)) as TextRun);
                                    return;
                                }
                            }
                            else
                            {
                                // Climbs the parent chain to the nearest element that can hold
                                // report items; this can end at null when no ancestor qualifies.
                                while (ele != null && ele.hasReportItems == false)
                                {
                                    ele = ele.GetParentElement();
                                }
                                var rNewRun = idataobject.GetData(typeof(TextRun)) as TextRun;
                                var t = ReportCreator.CreateTextbox(ReportCreator.CorrectName(rNewRun.Label), rNewRun.Text);
                                this.AddToParent(loc, ele, t, true);
                            }
                            idataobject = new DataObject(typeof(ReportItem).ToString(), idataobject.GetData(typeof(Textbox)));
                        }
                        if (idataobject.GetDataPresent(typeof(ReportItem)))
                        {
                            ReportItem item = idataobject.GetData(typeof(ReportItem)) as ReportItem;
                            Textbox rTextBoxNew = item as Textbox;
                            // A pasted textbox dropped on a textbox that is being edited gives up
                            // its text runs to the editor instead of being added as a separate
                            // item.
                            if (rTextBoxNew != null && ele is Textbox)
                            {
                                Textbox r = ele as Textbox;
                                ReportItemAdornerTextEdit a = this.m_ItemAdornerDrawer.SelectionLayer.FirstOrDefault(ee => ee is ReportItemAdornerTextEdit) as ReportItemAdornerTextEdit;
                                if (a != null)
                                {
                                    a.InsertTextRuns(loc, rTextBoxNew.Descendants<TextRun>());
                                    return;
                                }
                            }
                            if (item != null)
                            {
                                // Any other report item goes into the nearest ancestor container
                                // of the target.
                                while (ele != null && ele.hasReportItems == false)
                                {
                                    ele = ele.GetParentElement();
                                }
                                this.AddToParent(loc, ele, item, true);
                                return;
                            }
                        }
                        if (idataobject.GetDataPresent(typeof(TablixRow[])))
                        {
                            var rTableRows = idataobject.GetData(typeof(TablixRow[])) as TablixRow[];
                            // Each insertion returns the location for the next one, so several
                            // rows are inserted one after another instead of all at the first
                            // point.
                            foreach (var item in rTableRows)
                            {
                                loc = this.InsertRowToParent(loc, ele, item);
                            }
                            return;
                        }
                        if (idataobject.GetDataPresent(typeof(ReportBase)))
                        {
                            var rItem = idataobject.GetData(typeof(ReportBase)) as ReportBase;
                            if (rItem is TablixRow)
                            {
                                loc = this.InsertRowToParent(loc, ele, rItem);
                                return;
                            }
                            if (rItem != null)
                            {
                                // A field dropped into a table cell adds a table column. Anywhere
                                // else it becomes a textbox whose value takes the first value of
                                // that field from its data set.
                                var rField = rItem as Field;
                                if (rField != null)
                                {
                                    var rControl = ele.Parent as CellContents;
                                    if (rControl != null)
                                    {
                                        var rTable = rControl.GetTablix();
                                        // The drop point is made relative to the table's top-left
                                        // corner, so it can be compared with the summed column
                                        // widths.
                                        var rRelPos = loc - new SizeF(rTable.GetAbsoluteRect().Location);
                                        int rIdx = 0; float rWid = 0; bool p = false;
                                        // Each column is split at its middle. With widths 2 and 4
                                        // and X = 3, column 0 gives boundaries 1 and 2, and column
                                        // 1 gives 4 at its middle, so rIdx = 1 and p = true (left
                                        // half). Points past the last column give rIdx equal to
                                        // the column count and p = false.
                                        foreach (float item in rTable.GetColumnWidths())
                                        {
                                            float w = (float)item;
                                            rWid += w / 2;
                                            if (rRelPos.X < rWid)
                                            {
                                                p = true;
                                                break;
                                            }
                                            rWid += w / 2;
                                            if (rRelPos.X < rWid)
                                            {
                                                p = false;
                                                break;
                                            }
                                            rIdx++;
                                        }
                                        // The table XML is registered with the undo manager before
                                        // it changes, so the column insertion can be undone.
                                        this.m_UndoManager.DoUndo(rTable.XEle, XObjectChangeEventArgs.Value);
                                        // Report events are switched off during InsertColumn and
                                        // switched back on after it.
                                        rTable.GetReport().EnableEvents = false;
                                        rTable.InsertColumn(rIdx, p, rField);
                                        rTable.GetReport().EnableEvents = true;

                                        hasChanges = true;
                                        // Removing the handler before adding it keeps exactly one
                                        // Idle subscription, however many drops happen.
                                        System.Windows.Forms.Application.Idle -= Application_Idle;
                                        System.Windows.Forms.Application.Idle += Application_Idle;
                                        this.Invalidate();
                                        return;
                                    }
                                    else
                                    {
                                        var rText = ReportCreator.CreateElement(Report, "Textfeld") as Textbox;
                                        // The data set name is read from the field's grandparent,
                                        // which is cast to DataSet.
                                        rText.Paragraphs.First().TextRuns.First().Value = string.Format("=First(Fields!{0}.Value, \"{1}\")", rField.DataField, ((DataSet)((ReportBase)rField).Parent.Parent).Name);
                                        this.AddToParent(loc, ele, rText, false);
                                    }
                                }
                                else
                                {
                                    var rDataSet = rItem as DataSet;
                                    if (rDataSet != null)
                                    {
                                        // A dropped data set becomes a complete table built from
                                        // it.
                                        var rTablix = TablixCreator.CreateTable(rDataSet);
                                        this.AddToParent(loc, ele, rTablix, true);
                                    }
                                }
                                return;
                            }
                        }
                        // Default name for the image when it does not come from a dropped file.
                        string str = "EmImage1";
                        object o = idataobject.GetData(DataFormats.FileDrop);
                        System.Drawing.Image image = null;
                        if (o != null)
                        {
                            string[] strArray = (string[])o;
                            // Only the first dropped path is used; it names the image and supplies
                            // its content.
                            str = Path.GetFileNameWithoutExtension(strArray[0]);
                            image = Helper.LoadImage(strArray[0]);
                        }
                        if (image == null)
                        {
                            // An enhanced metafile is read straight from the clipboard only for
                            // clipboard pastes. Any failure there is ignored, and the next sources
                            // are tried.
                            if (isclipboard)
                            {
                                try
                                {
                                    image = this.GetEnhMetafileFromClipboard(base.Handle);
                                }
                                catch
                                {

                                }
                            }
                        }
                        if (image == null)
                        {
                            // Fallback order after a dropped file and a metafile: an Image object,
                            // then a Bitmap.
                            o = idataobject.GetData(typeof(System.Drawing.Image));
                            image = o as System.Drawing.Image;
                        }
                        if (image == null)
                        {
                            o = idataobject.GetData(typeof(System.Drawing.Bitmap));
                            image = o as System.Drawing.Image;
                        }
                        if (image != null)
                        {
                            // The ReportItems collection of the target is created if it is
                            // missing, before the image is added.
                            ReportItems items2 = ele.GetOrCreateElement("ReportItems") as ReportItems;
                            if (items2 != null)
                            {
                                var rImage = ReportCreator.AddImage(items2, str, image);
                                // Sets the size of the new image from the drop point and the
                                // target element.
                                CalculateImageSize(loc, rImage, ele);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the insertion is traced and not passed on; changes already made
                // by then stay in place.
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
            }
            finally
            {
                this.m_UndoManager.CollectMode--;
            }
        }

        #endregion IDesignView Members
    }
}
