/*
 * Wraps a Panel as a tool strip item and exposes it through the Panel property.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer {
  internal class ToolStripItemPanelPropertie : ToolStripControlHost {
    
    private readonly Panel m_Panel;

    public ToolStripItemPanelPropertie()
      : base(new Panel()) {
      m_Panel = (Panel)Control;
      m_Panel.Dock = DockStyle.Fill;
      m_Panel.AutoSize = true;
      // Stops AutoSize from shrinking the panel below 250 by 30 pixels.
      m_Panel.MinimumSize = new Size(250, 30);
    }

    internal Panel Panel {
      get { return m_Panel; }
    }
  }
}
