/*
 * Editing tools of the report designer view: it accepts drags, pastes and copies through the
 * clipboard, inserts new report items, and aligns or resizes the selection against a reference
 * element. The shared state is the selection array m_SelectedReportElements and the hovered
 * element HoveredReportElement. Every align and size method takes its reference geometry from the
 * hovered element and writes it to each selected item. Copy builds a throwaway report holding the
 * selected items and puts its XML on the clipboard. Paste reads the clipboard back through
 * ModifyDataObject and InsertDataObject. CanAlign and CanAlignTopBottom decide, from the selected
 * items' parents, whether alignment is allowed.
 */
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Image = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Image;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    /// <summary>
    /// Ansicht des Designers. Hier können Elemente hinzugefügt, bewegt und verändert werden.
    /// </summary>
    public partial class DesignView : PaintableControl, IDesignView
    {
        #region DragDrop Events

        /// <summary>
        /// Accepts the drag with every effect only when CanUse recognizes the data. An exception
        /// from CanUse or the base handler is traced and then falls through, so a failed check
        /// refuses the drop instead of propagating.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e)
        {
            try
            {
                base.OnDragEnter(e);
                if (this.CanUse(e.Data))
                {
                    e.Effect = DragDropEffects.All;
                    return;
                }
            }
            catch (Exception exception)
            {
                Helper.TraceException(ReportsOpcodes.PresentationErrors, exception);
            }
            // Reached both when CanUse returns false and after a traced exception.
            e.Effect = DragDropEffects.None;
        }

        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
        {
            base.OnQueryContinueDrag(qcdevent);
        }

        #endregion
        #region Bearbeitunsmethoden
        /// <summary>
        /// Fügt entsprechende Daten aus Zwischenablage ein.
        /// </summary>
        internal void Paste()
        {
            try
            {
                IDataObject data = Clipboard.GetDataObject();
                // When m_DontUseMousePosForSelection is set, PointF.Empty replaces the last
                // mouse-down position as the insertion point. isclipboard marks the data as coming
                // from the clipboard rather than from a drag.
                this.InsertDataObject(this.ModifyDataObject(data), this.m_DontUseMousePosForSelection ? PointF.Empty : this.MousDownPos, isclipboard: true);
            }
            catch (Exception ex)
            {
                // Any failure while reading the clipboard or inserting is shown to the user in a
                // dialog rather than thrown to the caller.
                ExceptionInfoDialog.Show("Fehler", null, ex);
                return;
            }
        }
        /// <summary>
        /// Fügt einen definierten Typ in den Bericht ein.
        /// </summary>
        internal void Insert(string typ)
        {
            // The created element is held in InsertReportItem only while InsertReportItemInto runs
            // and is cleared right after. It uses the same position rule as Paste.
            this.InsertReportItem = ReportCreator.CreateElement(this.Report, typ);
            InsertReportItemInto(this.m_DontUseMousePosForSelection ? PointF.Empty : this.MousDownPos);
            this.InsertReportItem = null;
        }

        #region Tools

        /// <summary>
        /// Kopiert ausgewähltes Element in Zwischenablage.
        /// </summary>
        internal void Copy()
        {
            // An empty selection copies nothing and leaves the clipboard untouched.
            if (this.m_SelectedReportElements.Length <= 0)
            {
                return;
            }
            // A fresh report serves as the container; the selected items are merged into the
            // ReportItems of its first section's body.
            var newReport = ReportCreator.CreateReport();
            ReportItems reportItems = (ReportItems)((ReportBase)newReport.FirstSection().Body).GetOrCreateElement("ReportItems");

            XElement elements = ReportItems.Create();
            foreach (ReportBase elem in this.m_SelectedReportElements)
            {
                ReportElement element = (ReportElement)elem;
                // Only ReportItems are merged; other selected elements are skipped. The is check
                // already excludes null.
                if (element != null && element is ReportItem)
                {
                    ReportCreator.MergeReportItem(reportItems, element as ReportItem, false);
                }
            }
            // Each merged copy is shifted by 5 on both axes before serializing. For example, an
            // item at X=20, Y=30 is stored with Left 25 and Top 35.
            foreach (ReportItem item in reportItems.Children)
            {
                item.SetProperty("Left", (RDLSize)(item.GetRect().X + 5));
                item.SetProperty("Top", (RDLSize)(item.GetRect().Y + 5));
                elements.Add(item.XEle);
            }
            // The clipboard is emptied first, so no format from an earlier copy survives next to
            // the new data.
            Clipboard.Clear();
            DataObject data = new DataObject();
            // True if any selected element is an Image whose source is Embedded.
            bool isImage = this.m_SelectedReportElements.Any(reportEle =>
            {
                var img = reportEle as Image;
                return img != null && img.Source == Image.SourceEnum.Embedded;
            });
            // With an embedded image in the selection, the item-only format is not written and
            // only the full report under "xml/rdl" carries the data. The format name is the
            // runtime type name of the selection array, and the payload is the UTF-8 bytes of the
            // ReportItems XML.
            if (!isImage)
            {
                data.SetData(this.m_SelectedReportElements.GetType().FullName, new UTF8Encoding().GetBytes(elements.ToString()));
            }
            // Always written: the whole throwaway report, including the merged and shifted items,
            // as UTF-8 XML.
            data.SetData("xml/rdl", new UTF8Encoding().GetBytes(newReport.XEle.ToString()));
            Clipboard.SetDataObject(data);
        }
        /// <summary>
        /// Richtet die ausgewählten Elemente am Referenzelement links aus.
        /// </summary>
        internal void AlignLeft()
        {
            if (this.m_SelectedReportElements.Length <= 0)
            {
                return;
            }

            // Body, PageFooter and PageHeader are removed from the selection, and the rest is
            // viewed as ReportItems.
            var sameParent = this.m_SelectedReportElements.Where(repBase => !(repBase is Body) && !(repBase is PageFooter) && !(repBase is PageHeader)).Select(repBase => repBase as ReportItem).ToList();
            // The hovered element is the reference. If it is not a ReportItem, nothing is changed.
            var source = this.HoveredReportElement as ReportItem;
            if (source != null)
            {
                // The reference Left is read in millimetres and converted back to RDLSize, so
                // every item gets the same value, e.g. Left 12 mm for all.
                var x = source.Left.ToMM();
                foreach (var child in sameParent)
                {
                    child.Left = (RDLSize)x;
                }
            }

        }
        /// <summary>
        /// Richtet das Element rechts aus.
        /// </summary>
        internal void AlignRight()
        {
            if (this.m_SelectedReportElements.Length <= 0)
            {
                return;
            }

            var sameParent = this.m_SelectedReportElements.Where(repBase => !(repBase is Body) && !(repBase is PageFooter) && !(repBase is PageHeader)).Select(repBase => repBase as ReportItem).ToList();
            var source = this.HoveredReportElement as ReportItem;
            if (source != null)
            {
                // The reference's right edge is its Left plus its absolute width. Each item's Left
                // becomes that edge minus its own width, e.g. Left 10 and width 40 give 50, so an
                // item 15 wide gets Left 35.
                var right = source.Left + this.HoveredReportElement.GetAbsoluteRect().Width;
                foreach (var child in sameParent)
                {
                    child.Left = right - child.Width;
                }
            }

        }
        /// <summary>
        /// Richtet das Element am unteren Rand aus.
        /// </summary>
        internal void AlignBottom()
        {
            if (this.m_SelectedReportElements.Length <= 0)
            {
                return;
            }
            var sameParent = this.m_SelectedReportElements.Where(repBase => !(repBase is Body) && !(repBase is PageFooter) && !(repBase is PageHeader)).Select(repBase => repBase as ReportItem).ToList();
            if (!(this.HoveredReportElement is ReportItem))
            {
                return;
            }
            // Bottoms are compared in absolute coordinates, and the difference is added to the
            // item's relative Top. For example, reference bottom 80, item bottom 65 and Top 20
            // give a new Top of 35.
            var bottom = this.HoveredReportElement.GetAbsoluteRect().Bottom;
            foreach (var child in sameParent)
            {
                child.Top = child.Top + bottom - child.GetAbsoluteRect().Bottom;
            }
        }
        /// <summary>
        /// Richtet das Element oben aus.
        /// </summary>
        internal void AlignTop()
        {
            if (this.m_SelectedReportElements.Length <= 0)
            {
                return;
            }
            var sameParent = this.m_SelectedReportElements.Where(repBase => !(repBase is Body) && !(repBase is PageFooter) && !(repBase is PageHeader)).Select(repBase => repBase as ReportItem).ToList();
            var source = this.HoveredReportElement as ReportItem;
            if (source != null)
            {
                // Same scheme as AlignLeft, using Top in millimetres.
                var y = source.Top.ToMM();
                foreach (var child in sameParent)
                {
                    child.Top = (RDLSize)y;
                }
            }

        }
        /// <summary>
        /// Gibt den ausgewählten Elementen die Höhe des Referenzelements.
        /// </summary>
        internal void MakeSameHeight()
        {
            if (this.m_SelectedReportElements.Length <= 0)
            {
                return;
            }
            var sameParent = this.m_SelectedReportElements.Where(repBase => !(repBase is Body) && !(repBase is PageFooter) && !(repBase is PageHeader)).Select(repBase => repBase as ReportItem).ToList();
            var source = this.HoveredReportElement as ReportItem;
            if (source != null)
            {
                // Height is copied through a millimetre value, as in AlignLeft.
                var height = source.Height.ToMM();
                foreach (var child in sameParent)
                {
                    child.Height = (RDLSize)height;
                }
            }
        }
        /// <summary>
        /// Gibt den ausgewählten Elementen die Breite des Referenzelements.
        /// </summary>
        internal void MakeSameWidth()
        {
            if (this.m_SelectedReportElements.Length <= 0)
            {
                return;
            }

            var sameParent = this.m_SelectedReportElements.Where(repBase => !(repBase is Body) && !(repBase is PageFooter) && !(repBase is PageHeader)).Select(repBase => repBase as ReportItem).ToList();

            // The width is read from the absolute rectangle of the hovered element, which must be
            // a ReportItem.
            if (!(this.HoveredReportElement is ReportItem))
            {
                return;
            }
            var width = this.HoveredReportElement.GetAbsoluteRect().Width;

            foreach (var child in sameParent)
            {
                // Unlike MakeSameHeight, the assigned value is the reference's absolute rectangle
                // width, not its Width property.
                child.Width = width;
            }
        }

        /// <summary>
        /// Richtet das Element mittig aus.
        /// </summary>
        internal void Middle()
        {
            if (this.m_SelectedReportElements.Length <= 0)
            {
                return;
            }
            var sameParent = this.m_SelectedReportElements.Where(repBase => !(repBase is Body) && !(repBase is PageFooter) && !(repBase is PageHeader)).Select(repBase => repBase as ReportItem).ToList();
            var source = this.HoveredReportElement as ReportItem;
            if (source != null)
            {
                // Vertical centring: with reference Top 10 and Height 20 the middle is 20, so an
                // item of height 6 gets Top 17.
                var middle = source.Top + source.Height / 2;
                foreach (var child in sameParent)
                {
                    child.Top = middle - child.Height / 2;
                }
            }
        }

        /// <summary>
        /// Zentriert das ausgewählte Element.
        /// </summary>
        internal void Center()
        {
            if (this.m_SelectedReportElements.Length <= 0)
            {
                return;
            }
            var sameParent = this.m_SelectedReportElements.Where(repBase => !(repBase is Body) && !(repBase is PageFooter) && !(repBase is PageHeader)).Select(repBase => repBase as ReportItem).ToList();
            var source = this.HoveredReportElement as ReportItem;
            if (source != null)
            {
                // Horizontal centring: with reference Left 10 and Width 40 the centre is 30, so an
                // item of width 10 gets Left 25.
                var center = source.Left + source.Width / 2;
                foreach (var child in sameParent)
                {
                    child.Left = center - child.Width / 2;
                }
            }
        }
        /// <summary>
        /// Selektiert das angegebene Element.
        /// </summary>
        /// <param name="reportElement"></param>
        internal void Select(ReportBase reportElement)
        {
            // Goes through the SelectedReportElements property rather than the field, replacing
            // the whole selection with this one element.
            this.SelectedReportElements = new[] { reportElement };
        }

        /// <summary>
        /// Sammelt alle Elemente die unter der Maus liegen und gibt diese zurück.
        /// </summary>
        internal Dictionary<string, ReportBase> GetSelection()
        {
            // Keys are DisplayName, a space and Name. Null entries are skipped, and among elements
            // with the same key only the first from m_AllEleAtPoint is kept.
            Dictionary<string, ReportBase> toBeSelected = new Dictionary<string, ReportBase>();

            foreach (ReportBase reportEle in m_AllEleAtPoint)
            {
                if (reportEle != null && !toBeSelected.ContainsKey(reportEle.DisplayName + " " + reportEle.Name))
                {
                    toBeSelected.Add(reportEle.DisplayName + " " + reportEle.Name, reportEle);
                }
            }
            return toBeSelected;

        }

        /// <summary>
        /// Überprüft ob das Element ausgerichtet werden kann.
        /// </summary>
        internal bool CanAlign()
        {
            // A null selection returns false.
            if (this.m_SelectedReportElements != null)
            {
                // Report is excluded here as well, and more than one remaining element is needed
                // before any alignment is allowed.
                var sameParent = this.m_SelectedReportElements.Where(p => !(p is Body) && !(p is PageFooter) && !(p is PageHeader) && !(p is Report)).ToList();
                if (sameParent.Count() > 1)
                {
                    // Items under one common parent can always be aligned.
                    bool result = GetAllSelectedReportItemsFromSameParent(this.m_SelectedReportElements);
                    if (!result)
                    {
                        // Otherwise alignment is still allowed when every item's grandparent is a
                        // Body, PageFooter or PageHeader. These are items placed directly in a
                        // section's ReportItems, possibly in different sections.
                        result = sameParent.All(p => (p.Parent.Parent is Body || p.Parent.Parent is PageFooter || p.Parent.Parent is PageHeader));
                    }
                    return result;
                }
            }
            return false;
        }
        /// <summary>
        /// Prüft ob die Elemente aus dem gleichen Eltern Element stammen.
        /// </summary>
        /// <param name="eles"></param>
        private static bool GetAllSelectedReportItemsFromSameParent(IEnumerable<ReportBase> eles)
        {
            // This is a lazy query and is enumerated twice below.
            var sameParent = eles.Where(p => !(p is Body) && !(p is PageFooter) && !(p is PageHeader) && !(p is Report));
            var firstParent = sameParent.FirstOrDefault();
            if (firstParent != null)
            {
                firstParent = firstParent.Parent;
                // The remaining items are compared to the first item's parent with ==. A single
                // item yields true, and an empty filtered set yields false at the end.
                return sameParent.Skip(1).All(p => p.Parent == firstParent);
            }
            return false;

        }

        /// <summary>
        /// Überprüft ob das Element ober- bzw. unterhalb ausgerichtet werden kann.
        /// </summary>
        public bool CanAlignTopBottom()
        {
            // Only the shared-parent test applies here. There is no minimum count and no fallback
            // for section-level items, so one selected item already passes.
            var result = GetAllSelectedReportItemsFromSameParent(this.m_SelectedReportElements);
            return result;
        }
        #endregion
        #endregion
    }
}
