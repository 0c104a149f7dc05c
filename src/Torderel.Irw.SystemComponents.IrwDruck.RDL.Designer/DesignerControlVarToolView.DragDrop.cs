using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    public partial class DesignerControlVarToolView
    {
        /// <summary>
        /// Drags the first selected tree entry into the design view as a copy.
        /// </summary>
        private void m_Grid_SelectionDrag(object sender, CancelEventArgs e)
        {
            // MultiSelect is off, so the first selected row is the only one.
            if (this.m_Grid.Selection.Rows.Count == 0)
            {
                return;
            }
            object dragobject = this.CreateReportItem(this.m_Grid.Selection.Rows[0]);
            if (dragobject != null)
            {
                this.DoDragDrop(dragobject, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// A click on a tree entry makes it the item the design view inserts on its next click;
        /// a click beside the entries keeps the previous item.
        /// </summary>
        private void mGrid_GridMouseUp(object sender, MouseEventArgs e)
        {
            // The grid reports the point relative to itself and finds rows by screen points.
            GridRow row = this.m_Grid.GetRowFromPoint(this.m_Grid.PointToScreen(e.Location));
            object item = this.CreateReportItem(row);
            if (item != null && this.Controller != null)
            {
                this.Controller.InsertReportItem = item;
            }
        }

        /// <summary>
        /// Makes the report object for a tree entry: a table gives its data set, the four basic
        /// element names a new report element, and a variable or data field a text run whose
        /// expression refers to it. Category rows and missing rows give null.
        /// </summary>
        private object CreateReportItem(GridRow row)
        {
            var element = row == null ? null : row.ResolvedBindedObject as TreeBuilder.GridTreeTypElement;
            if (element == null || this.Controller == null)
            {
                return null;
            }
            var report = this.Controller.ModelReport;
            switch (element.DisplayMember)
            {
                case "Tabelle":
                    string datasetName = element.Value as string;
                    return report.DataSets == null ? null : report.DataSets.FirstOrDefault(ds => string.Compare(ds.Name, datasetName, System.StringComparison.CurrentCultureIgnoreCase) == 0);
                case "Textfeld":
                case "Bild":
                case "Rechteck":
                case "Linie":
                    return ReportCreator.CreateElement(report, element.DisplayMember);
            }
            if (element.Value == null)
            {
                return null;
            }
            var textRun = (TextRun)TextRun.Create();
            textRun.Text = ReportCreator.CreateExpressionForVarOrPara(element.Value.ToString(), report);
            textRun.Label = ReportCreator.CorrectName(element.DisplayMember);
            return textRun;
        }
    }
}
