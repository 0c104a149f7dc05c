/*
 * A start-page smart part view that builds two StartPagePanel workspaces once its controller is
 * set. It registers them in the controller's work item under their keys and arranges them with a
 * TableLayoutBuilder driven by Controller.Layout. The window title lives in a WindowSmartPartInfo
 * that PropertyChanged keeps in step with Controller.Title. ShowLayout1 also creates a command bar
 * host and a context menu with an F5 refresh entry; each menu step is skipped when the host or
 * managers are missing. ShowLayout1 dereferences Controller without a null check, so the
 * controller must be assigned before it runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.PresentationModel.CommandBars;
using System.ComponentModel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
  [SmartPart("Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageSmartPart")]
  public partial class StartPageView : UserControlBase, ISmartPartInfoProvider
  {
    /// <summary>
    /// The same key names the popup menu template and is used to attach it to this view, so both
    /// uses must match.
    /// </summary>
    private const string contextMenuKey = "StartPage.ContextMenu.Key";

    /// <summary>
    /// Null until ShowLayout1 creates the panels.
    /// </summary>
    private List<StartPagePanel> panelList;
    /// <summary>
    /// Stays null when there is no CommandBarManager, which makes the menu creation and attach
    /// steps no-ops.
    /// </summary>
    private ICommandBarHost commandBarHost;

    public StartPageView()
    {
      Tracer.Information(TraceCategories.Default, "StartPageView: ctor");

      this.InitializeComponent();
      this.SkinningProhibited = true;
    }
    protected override void Dispose(bool disposing)
    {
      // Mirrors the PropertyChanged subscription made in ShowLayout1.
      if (disposing && (!IsDisposed))
      {
        Controller.PropertyChanged -= new PropertyChangedEventHandler(Controller_PropertyChanged);
      }
      if (disposing && (components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Properties

    [CreateNew]
    public new StartPageController Controller { get; set; }

    #endregion // Properties
    #region ISmartPartInfoProvider Members

    public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
    {
      // Forwards to the designer-built provider, whose only item is windowSmartPartInfo1, the
      // object whose Title this view keeps updated.
      return infoProvider.GetSmartPartInfo(smartPartInfoType);
    }

    public event EventHandler RefreshSmartPartInfo;

    private void FireRefreshSmartPartInfo()
    {
      EventHandler handler = RefreshSmartPartInfo;

      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }
    #endregion // ISmartPartInfoProvider Members

    [InjectionMethod]
    public void ShowLayout1()
    {
      // event abonnieren fuer Title aenderung
      Controller.PropertyChanged += new PropertyChangedEventHandler(Controller_PropertyChanged);
      // Copies the current title once; later changes arrive through Controller_PropertyChanged.
      windowSmartPartInfo1.Title = Controller.Title;

      // Appends the help key to the name; for example, a HelpKey of "X" turns "StartPageView" into
      // "StartPageViewX", and a null key leaves the name unchanged.
      this.Name = this.Name + (Controller.HelpKey ?? String.Empty);

      // Must run before the context menu is built, since both that step and the attach below read
      // commandBarHost.
      this.CreateHost();
      this.CreateContextMenuControl(StartPageView.contextMenuKey);
      if (commandBarHost != null)
      {
        commandBarHost.AttachContextMenu(this, StartPageView.contextMenuKey);
      }

      panelList = new List<StartPagePanel>
                   {
                     new StartPagePanel("DWSPanel_1"){Dock = DockStyle.Fill},
                     new StartPagePanel("DWSPanel_2"){Dock = DockStyle.Fill}
                   };


      panelList.ForEach(panel => {
                                   // Registers each panel's workspace under its key, "DWSPanel_1"
                                   // or "DWSPanel_2", so parts can be shown there by key. Adding
                                   // the panel to components ties its disposal to this view's
                                   // container.
                                   Controller.WorkItem.Workspaces.Add(panel.InfoBereich, panel.InfoBereich.Key);
                                   components.Add(panel);
      });

      // The builder gets the controller's layout and both panels and returns one control, which
      // goes both into the container and onto the view.
      TableLayoutBuilder builder = new TableLayoutBuilder(Controller.Layout, panelList);
      Control layoutPanel = builder.BuildTableLayoutPanel();
      components.Add(layoutPanel);
      this.Controls.Add(layoutPanel);
    }

    void Controller_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Title des SmartParts aendern
      if (e.PropertyName == "Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageTitle")
      {
        windowSmartPartInfo1.Title = Controller.Title;
      }
    }

    private void CreateHost()
    {
      if (CommandBarManager != null)
      {
        // The host is created for this view's WorkItem; without a CommandBarManager no host
        // exists.
        commandBarHost = CommandBarManager.AddNewHost(null, WorkItem);
      }
    }
    private void CreateContextMenuControl(string menuTemplateKey)
    {
      Tracer.Verbose(TraceCategories.Default, "UserControlBase: Enter CreateContextMenuControl");
      if (commandBarHost != null)
      {
        // The popup template is keyed by menuTemplateKey, and the refresh template is nested
        // inside it below.
        ICommandBarControlTemplate cbtMenu = commandBarHost.AddNewControlTemplate(menuTemplateKey, menuTemplateKey, CommandBarControlTemplateStyle.PopupMenu);

        ICommandBarControlTemplate refreshTemplate = commandBarHost.AddNewControlTemplate("View.Refresh", "View.Refresh", CommandBarControlTemplateStyle.Normal);
        // The shortcut is stored as the enum's name, "F5".
        refreshTemplate.Shortcut = Shortcut.F5.ToString();
        refreshTemplate.Text = GetText("Torderel.Irw.Common.RefreshList");
        // Ensures an action source and an action exist under "View.Refresh" before the template
        // joins the menu.
        this.AddCompletements(refreshTemplate);
        cbtMenu.AddControlTemplate(refreshTemplate);
      }
      Tracer.Verbose(TraceCategories.Default, "UserControlBase: Leave CreateContextMenuControl");
    }

    private void AddCompletements(ICommandBarControlTemplate commandBarTemplate)
    {
      if (ActionManager != null && ActionSourceHost != null)
      {
        // The existence checks mean repeated calls never add a second source or action for the
        // same key.
        if (ActionSourceHost.GetActionSource(commandBarTemplate.Key) == null)
        {
          ActionSourceHost.AddNewActionSource(commandBarTemplate.Key);
        }

        if (ActionManager.GetAction(commandBarTemplate.Key) == null)
        {
          ActionManager.AddNewAction(commandBarTemplate.Key);
        }
      }

    }

    private string GetText(string presentationKey)
    {
      if (Controller != null && Controller.WorkItemBase != null)
      {
        // Looks the text up in the "Torderel.Irw.Basis" presentation; without a controller or
        // WorkItemBase, the caller gets an empty string.
        return Controller.WorkItemBase.GetPresentation(presentationKey, "Torderel.Irw.Basis").Text;
      }
      return String.Empty;
    }
  }
}
