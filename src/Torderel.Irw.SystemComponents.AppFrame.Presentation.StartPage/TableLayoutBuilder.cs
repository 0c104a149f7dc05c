/*
 * Chooses the start-page layout control for a layout value. The constructor only stores the layout
 * and the panel sequence, and BuildTableLayoutPanel hands that sequence to Layout1 or Layout2 when
 * it builds the control.
 */
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage
{
    internal class TableLayoutBuilder
    {
        private StartPageLayout layout;
        private IEnumerable<StartPagePanel> panels;

        public TableLayoutBuilder(StartPageLayout layout, IEnumerable<StartPagePanel> panels)
        {
            this.layout = layout;
            this.panels = panels;
        }

        /// <summary>
        /// Each call creates a new control, so two calls give two separate controls over the same
        /// stored panel sequence.
        /// </summary>
        internal Control BuildTableLayoutPanel()
        {
            switch (layout)
            {
                case StartPageLayout.Layout1:
                    return new Layouts.Layout1(panels);

                case StartPageLayout.Layout2:
                    return new Layouts.Layout2(panels);

                // LayoutEmpty and any unknown value give an empty 0-by-0 LayoutBase, and the panels
                // are ignored.
                case StartPageLayout.LayoutEmpty:
                    return new Layouts.LayoutBase(0, 0);

                default:
                    return new Layouts.LayoutBase(0, 0);
            }
        }
    }
}
