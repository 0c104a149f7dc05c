/*
 * A blank user control: its constructor only runs the designer initialization, which creates the
 * component container and switches the control to font-based auto-scaling.
 */
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.ToolPanels
{
    public partial class PanelFelder : UserControl
    {
        public PanelFelder()
        {
            InitializeComponent();
        }
    }
}
