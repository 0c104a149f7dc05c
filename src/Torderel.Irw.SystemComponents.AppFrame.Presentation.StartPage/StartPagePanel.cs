/*
 * Frames one start-page workspace under a heading bar. The constructor names and keys the embedded
 * StartPageWorkspace and subscribes to its activation events. When a smart part is activated, the
 * heading takes the title from the part's own info provider, the part is painted white, and the
 * panel resizes to its preferred size. Deactivation clears the heading. InfoBereich exposes the
 * workspace so a view can register it and show parts in it.
 */
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.Windows.Forms;


namespace Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage
{
  public partial class StartPagePanel : UserControl
  {
    public StartPagePanel(string infobereichName)
    {
      this.InitializeComponent();

      // Name and Key both take the constructor argument; StartPageView registers the workspace in
      // its work item under this Key, so two panels given the same name would register under the
      // same key.
      this.dwInfobereich.Name = infobereichName;
      this.dwInfobereich.Key = infobereichName;

      this.dwInfobereich.AutoSize = true;
      this.dwInfobereich.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.dwInfobereich.Dock = DockStyle.Fill;
      this.dwInfobereich.SmartPartActivated += this.dwInfobereich_SmartPartActivated;
      this.dwInfobereich.SmartPartDeactivated += this.dwInfobereich_SmartPartDeactivated;
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.dwInfobereich.SmartPartActivated -= this.dwInfobereich_SmartPartActivated;
        this.dwInfobereich.SmartPartDeactivated -= this.dwInfobereich_SmartPartDeactivated;
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }
    private void dwInfobereich_SmartPartActivated(object sender, WorkspaceEventArgs e)
    {
      // Title and styling are applied only when the workspace already holds at least one control;
      // the resize at the end runs either way.
      if (this.dwInfobereich.Controls.Count > 0)
      {
        if (e.SmartPart is ISmartPartInfoProvider)
        {
          // Lookup order is window info, then zone info, then plain SmartPartInfo, and the first
          // non-null one wins. If all three are null, the heading keeps whatever text it had
          // before.
          ISmartPartInfo smartPartInfo = ((ISmartPartInfoProvider)e.SmartPart).GetSmartPartInfo(typeof(WindowSmartPartInfo));
          if (smartPartInfo == null)
          {
            smartPartInfo = ((ISmartPartInfoProvider)e.SmartPart).GetSmartPartInfo(typeof(ZoneSmartPartInfo));
          }
          if (smartPartInfo == null)
          {
            smartPartInfo = ((ISmartPartInfoProvider)e.SmartPart).GetSmartPartInfo(typeof(SmartPartInfo));
          }
          if (smartPartInfo != null)
          {
            this.labelUeberschrift.Text = smartPartInfo.Title;
          }
          ((Control)e.SmartPart).BackColor = Color.White;
          ((Control)e.SmartPart).Dock = DockStyle.Fill;
        }
      }
      // The panel is AutoSize with GrowAndShrink, so PreferredSize already accounts for the newly
      // docked part and this resize adopts it.
      this.Size = this.PreferredSize;
    }

    private void dwInfobereich_SmartPartDeactivated(object sender, WorkspaceEventArgs e)
    {
      this.labelUeberschrift.Text = string.Empty;
    }

    public IWorkspace InfoBereich
    {
      get
      {
        return this.dwInfobereich;
      }
    }
  }
}
