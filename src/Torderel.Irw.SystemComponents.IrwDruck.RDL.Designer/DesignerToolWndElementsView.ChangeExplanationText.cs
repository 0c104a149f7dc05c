/*
 * Holds two helpers of the elements tool window. One loads an RTF explanation into the lower
 * description pane and shows that pane only while there is text. The other flattens the rows of
 * every band of an extended grid into a single lazy sequence.
 */
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.Kernel;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel.Workspaces;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Framework.EventModel;
using Torderel.Framework.Diagnostics;
using System.ComponentModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using System.Collections;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.ToolPanels;


namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    public partial class DesignerToolWndElementsView
    {
        #region Change RichTextBox -Text

        /// <summary>
        /// Ändern des Hinweises.
        /// </summary>
        /// <param name="text">Text</param>
        public void ChangeExplanationText(string text)
        {
            m_TextBoxBeschreibung.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular);
            m_TextBoxBeschreibung.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, FontStyle.Regular);
            m_TextBoxBeschreibung.Rtf = text;

            // A null or empty text hides the split container's lower pane together with the text
            // box, so the upper pane gets the whole height; any other text shows both again.
            if (text == null || (text != null && text.Length == 0))
            {
                m_SplitContainer.Panel2.Hide();
                m_TextBoxBeschreibung.Hide();
            }
            else
            {
                m_SplitContainer.Panel2.Show();
                m_TextBoxBeschreibung.Show();
            }
        }


        #endregion Change RichTextBox -Text
        #region "EnumeratorExtention"
        /// <summary>
        /// Walks bands 0 to BandsCount-1 and yields each band's rows in the order GetRows returns
        /// them, so all of band 0 comes before band 1. Rows are produced lazily as the caller
        /// enumerates. For example, bands holding 3 and 1 rows yield 4 rows, and a grid with no
        /// bands yields nothing.
        /// </summary>
        internal static IEnumerable<GridRow> GetAllGridRows(Torderel.Framework.Windows.Controls.ExtendedGrid grid)
        {
            for (int i = 0; i < grid.BandsCount; i++)
            {
                foreach (GridRow row in grid.GetRows(i))
                {
                    yield return row;
                }
            }
        }
        #endregion "EnumeratorExtention"
    }
}
