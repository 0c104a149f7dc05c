/*
 * Hosts a report-layout designer as a smart part inside a work item, either as a modal dialog or
 * as a non-modal view. On load it creates the designer, property, preview and two element smart
 * parts, and hands each one the controller. It feeds the controller's report into the designer
 * control and arranges the parts in tool windows whose placement and size depend on
 * Controller.Modal. Edit commands are forwarded to the designer as key presses, and view commands
 * re-show the tool windows. Saving copies the designer's content back into the controller, and
 * Dispose removes the menu entries and handlers that OnLoad and OnLoaded added.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.PresentationModel.ToolWindows;

using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Messages;
using Torderel.Framework.Windows.Forms;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
  /// <summary>
  /// Smart part for the report layout designer (RDL)
  /// </summary>
  [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckDesignerSmartPart")]
  [ActionContext("View")]
  public class IrwDruckDesignerView : UserControlBase, ISmartPartInfoProvider, IIrwDruckDesginerView
  {
    /// <summary>
    /// Name of the help data handler that UpdateHelpStates looks up; if the help manager has none,
    /// help state updates do nothing.
    /// </summary>
    private const string HelpDataHandlerIrw = "HelpDataIrw";
    private const string HelpStateApplicationUseCase = "ApplicationUseCase";
    /// <summary>
    /// Key inside the ApplicationUseCase help state that holds the active use case.
    /// </summary>
    private const string HelpStateKeyActiveUseCase = "ActiveUseCase";
    /// <summary>
    /// Value written to the active use case key while this view has focus; UpdateHelpStates tests
    /// for it with Contains, so a longer value that already includes it is left unchanged.
    /// </summary>
    private const string NewHelpStateKey = "IrwDruckDesignerView";

    /// <summary>
    /// Suffix appended to the tool window workspace keys; it stays empty unless OnLoaded finds a
    /// non-blank Controller.Application, so designers for different applications get distinct keys.
    /// </summary>
    private string m_ToolWindowApplikationKey = "";

    /// <summary>
    /// Window smart part info
    /// </summary>
    private WindowSmartPartInfo m_WindowSmartPartInfo;

    /// <summary>
    /// Designer control
    /// </summary>
    private IDesignerControl m_DesignerControl;

    /// <summary>
    /// Smart part designer control
    /// </summary>
    private ISmartPart m_SmartPartDesignerControl;

    /// <summary>
    /// Smart part designer control var tool
    /// </summary>
    private ISmartPart m_SmartPartDesignerControlVarTool;

    /// <summary>
    /// Smart part designer control prob tool
    /// </summary>
    private ISmartPart m_SmartPartDesignerControlProbTool;

    /// <summary>
    /// Smart part designer control preview
    /// </summary>
    private ISmartPart m_SmartPartDesignerControlPreview;

    /// <summary>
    /// Smart part designer tool wnd elements 0
    /// </summary>
    private ISmartPart m_SmartPartDesignerToolWndElements0;

    /// <summary>
    /// Smart part designer tool wnd elements 1
    /// </summary>
    private ISmartPart m_SmartPartDesignerToolWndElements1;

    /// <summary>
    /// Tool window property grid
    /// </summary>
    private IToolWindowExplorerWorkItem m_ToolWindowPropertyGrid;

    /// <summary>
    /// Tool window var
    /// </summary>
    private IToolWindowExplorerWorkItem m_ToolWindowVar;

    /// <summary>
    /// Tool window preview
    /// </summary>
    private IToolWindowExplorerWorkItem m_ToolWindowPreview;

    /// <summary>
    /// Tool window elemente
    /// </summary>
    private IToolWindowExplorerWorkItem m_ToolWindowElemente;

    /// <summary>
    /// Help explorer work item
    /// </summary>
    private IHelpExplorerWorkItem m_HelpExplorerWorkItem;


    #region IChefReporterView-Workitems

    /// <summary>
    /// Work item manager
    /// </summary>
    private IWorkItemManager m_WorkItemManager;

    /// <summary>
    /// Shell manager
    /// </summary>
    private IShellManager m_ShellManager;

    /// <summary>
    /// Menue eintrag
    /// </summary>
    private MenuItemParam m_MenueEintrag;

    #endregion

    /// <summary>
    /// Manages all messages; global singleton
    /// </summary>
    private IMessageManager m_MessageManager;

    /// <summary>
    /// Manages help
    /// </summary>
    private IHelpManager m_HelpManager;

    /// <summary>
    /// Manages all smart parts
    /// </summary>
    private ISmartPartManager m_SmartPartManager;

    /// <summary>
    /// Konfigurations manager
    /// </summary>
    private readonly IKonfigurationsManager m_KonfigurationsManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="IrwDruckDesignerView"/> class.
    /// </summary>
    public IrwDruckDesignerView([ServiceDependency] IKonfigurationsManager konfigurationsManager,
      [ServiceDependency] IWorkItemManager workItemManager,
      [ServiceDependency] IMessageManager messageManager, 
      [ServiceDependency] IHelpManager helpManager,
      [ServiceDependency] ISmartPartManager smartPartManager)
      : base()
    {

      Tracer.Information(TraceCategories.Default, "IrwDruckDesignerView: ctor");

      // All five services are required; a null argument is rejected before any field is assigned.
      Guard.ArgumentNotNull(messageManager, "messageManager");
      Guard.ArgumentNotNull(workItemManager, "workItemManager");
      Guard.ArgumentNotNull(helpManager, "helpManager");
      Guard.ArgumentNotNull(smartPartManager, "smartPartManager");
      Guard.ArgumentNotNull(konfigurationsManager, "konfigurationsManager");

      // Kept in fields because the tool window loaders and Dispose use these services long after
      // construction.
      m_WorkItemManager = workItemManager;
      m_MessageManager = messageManager;
      m_HelpManager = helpManager;
      m_SmartPartManager = smartPartManager;
      m_KonfigurationsManager = konfigurationsManager;

      // InitializeComponent must run first, because InitializeSmartPartInfos uses smartPartInfo1,
      // infoProvider and the OK and Cancel buttons that it creates.
      InitializeComponent();

      InitializeSmartPartInfos();

    }

    /// <summary>
    /// Attached to the parent form's Closing event in OnLoad and removed in Dispose.
    /// </summary>
    private void IrwDruckDesignerView_Closing(object sender, CancelEventArgs e)
    {
      // Closing the form is treated as a SaveClose request to the controller.
      if (Controller != null)
        Controller.FireAction("SaveClose");

      // The close is cancelled as long as the view still has a work item, so the form stays open
      // after SaveClose is fired; the form only closes here once WorkItem is null.
      if (WorkItem != null)
        e.Cancel = true;
    }

    /// <summary>
    /// Release resources
    /// </summary>
    /// <param name="disposing"><c>True</c> if called by Dispose.</param>
    protected override void Dispose(bool disposing)
    {
      // The IsDisposed check skips a second unregistration and disposal pass when Dispose runs
      // again.
      if (disposing && !IsDisposed)
      {
        // unregister events

        Enter -= new EventHandler(IrwDruckDesignerView_Enter);

        // Removes the handlers that OnLoaded and OnLoad attached, so events raised later do not
        // reach a view whose fields are being nulled.
        DeactivateActionContext -= new EventHandler(IrwDruckDesignerView_DeactivateActionContext);
        if (Controller != null)
          Controller.PropertyChanged -= new PropertyChangedEventHandler(OnControllerPropertyChanged);


        // If the view is already detached from its form, FindForm returns null and the Closing
        // handler is not removed here.
        Form parentForm = FindForm();
        if (parentForm != null)
          parentForm.Closing -= new CancelEventHandler(IrwDruckDesignerView_Closing);

        // Clears the active use case help value on the way out.
        if (m_HelpManager != null)
          UpdateHelpStates(true);


        // m_MenueEintrag is only set once CreateMenueAnsichtReportDaten has run. All three menu
        // entries were created with the same standard CommandBarHost, so the last entry's host is
        // enough to find and remove every one of them from View.Group.
        if (m_KonfigurationsManager != null && m_MenueEintrag != null)
        {

          ICommandBarControlTemplate cb3 = m_KonfigurationsManager.GetCommandBarItem(m_MenueEintrag.CommandBarHost, "RDLView.ViewContainsEle");
          if (cb3 != null)
          {

            ICommandBarControlTemplate template3 = m_KonfigurationsManager.GetCommandBarItem(m_MenueEintrag.CommandBarHost, "View.Group");
            if (template3 != null)
              template3.RemoveControlTemplate(cb3);
          }

          ICommandBarControlTemplate cb = m_KonfigurationsManager.GetCommandBarItem(m_MenueEintrag.CommandBarHost, "RDLView.ViewReportEle");
          if (cb != null)
          {

            ICommandBarControlTemplate template = m_KonfigurationsManager.GetCommandBarItem(m_MenueEintrag.CommandBarHost, "View.Group");
            if (template != null)
              template.RemoveControlTemplate(cb);
          }

          ICommandBarControlTemplate cb2 = m_KonfigurationsManager.GetCommandBarItem(m_MenueEintrag.CommandBarHost, "RDLView.Preview");
          if (cb2 != null)
          {

            ICommandBarControlTemplate template2 = m_KonfigurationsManager.GetCommandBarItem(m_MenueEintrag.CommandBarHost, "View.Group");
            if (template2 != null)
              template2.RemoveControlTemplate(cb2);
          }
        }
        

        // The controller is disposed first, then the smart parts, tool windows and controls. Each
        // field is set to null, so a handler that still fires later finds null instead of a
        // disposed object.
        Helper.DisposeIDisposable(Controller);
        Controller = null;

        Helper.DisposeIDisposable(m_SmartPartDesignerControl);
        m_SmartPartDesignerControl = null;
        Helper.DisposeIDisposable(m_SmartPartDesignerControlPreview);
        m_SmartPartDesignerControlPreview = null;
        Helper.DisposeIDisposable(m_SmartPartDesignerControlProbTool);
        m_SmartPartDesignerControlProbTool = null;
        Helper.DisposeIDisposable(m_SmartPartDesignerControlVarTool);
        m_SmartPartDesignerControlVarTool = null;
        Helper.DisposeIDisposable(m_SmartPartDesignerToolWndElements1);
        m_SmartPartDesignerToolWndElements1 = null;
        Helper.DisposeIDisposable(m_SmartPartDesignerToolWndElements0);
        m_SmartPartDesignerToolWndElements0 = null;
        Helper.DisposeIDisposable(m_ToolWindowElemente);
        m_ToolWindowElemente = null;
        Helper.DisposeIDisposable(m_ToolWindowPreview);
        m_ToolWindowPreview = null;
        Helper.DisposeIDisposable(m_ToolWindowPropertyGrid);
        m_ToolWindowPropertyGrid = null;
        Helper.DisposeIDisposable(m_ToolWindowVar);
        m_ToolWindowVar = null;
        Helper.DisposeIDisposable(m_WindowSmartPartInfo);
        m_WindowSmartPartInfo = null;
        Helper.DisposeIDisposable(m_ButtonCancel);
        m_ButtonCancel = null;
        Helper.DisposeIDisposable(m_ButtonHelp);
        m_ButtonHelp = null;
        Helper.DisposeIDisposable(m_ButtonOK);
        m_ButtonOK = null;
        Helper.DisposeIDisposable(m_DesignerControl);
        m_DesignerControl = null;
        Helper.DisposeIDisposable(m_HelpExplorerWorkItem);
        m_HelpExplorerWorkItem = null;
        Helper.DisposeIDisposable(m_PanelButtons);
        m_PanelButtons = null;
        Helper.DisposeIDisposable(m_PanelDlg);
        m_PanelDlg = null;
        Helper.DisposeIDisposable(m_MenueEintrag);
        m_MenueEintrag = null;
        
        // Services are only dereferenced here; the view does not own them and does not dispose
        // them.
        m_WorkItemManager = null;
        m_MessageManager = null;
        m_HelpManager = null;
        m_SmartPartManager = null;
        m_DesignerControl = null;


      }

      // events immer am Ende deregistrieren
      if (ParentForm != null)
        ParentForm.FormClosing -= new FormClosingEventHandler(ParentForm_FormClosing);


      // components holds the designer-created components, if there are any.
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);

    }

    /// <summary>
    /// Controller
    /// </summary>
    /// <value>The controller.</value>
    [CreateNew]
    public IrwDruckDesignerController Controller { get; set; }

    #region ISmartInfoProvider Members

    /// <summary>
    /// Gets a specific SmartPartInfo.
    /// </summary>
    /// <param name="smartPartInfoType">Type of the view's SmartPartInfo.</param>
    /// <returns>Instance of the specified SmartPartInfo type</returns>
    public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
    {
      // Delegates to infoProvider, which holds smartPartInfo1 (added in InitializeComponent) and
      // the dialog window info (added in InitializeSmartPartInfos); the host picks the one
      // matching the requested type.
      return infoProvider.GetSmartPartInfo(smartPartInfoType);
    }

    /// <summary>
    /// Informs about change of SmartPartInfo.
    /// </summary>
    public event EventHandler RefreshSmartPartInfo;

    /// <summary>
    /// Fires the refresh SmartPartInfo event.
    /// </summary>
    private void FireRefreshSmartPartInfo()
    {
      // The delegate is copied to a local first, so an unsubscribe between the null check and the
      // call cannot leave a null invocation.
      EventHandler refreshSmartPartInfo = RefreshSmartPartInfo;
      if (refreshSmartPartInfo != null)
      {
        refreshSmartPartInfo(this, EventArgs.Empty);
      }
    }

    #endregion

    /// <summary>
    /// Raises the Load event
    /// </summary>
    /// <param name="e"></param>
    protected override void OnLoad(EventArgs e)
    {

      // The controller is injected through [CreateNew] before loading. Subscribing here lets a
      // later change to its Report property reload the designer through
      // OnControllerPropertyChanged.
      if (Controller != null)
        Controller.PropertyChanged += new PropertyChangedEventHandler(OnControllerPropertyChanged);

      Form parentForm = FindForm();
      if (parentForm != null)
        parentForm.Closing += new CancelEventHandler(IrwDruckDesignerView_Closing);


      // Builds the title from the work item's Label state, falling back to "Listbilder"; for
      // example Label "Rechnungen" gives "Rechnungen gestalten" on both smart part infos. Firing
      // the refresh event lets the host update the caption it already shows.
      string sLabel = (WorkItem.State["Label"] ?? "Listbilder").ToString();
      m_WindowSmartPartInfo.Title = smartPartInfo1.Title = sLabel + " gestalten";
      FireRefreshSmartPartInfo();


      base.OnLoad(e);


    }

    /// <summary>
    /// Loads the tool smart part
    /// </summary>
    private void LoadToolSmartPart()
    {
      // Creates the five child smart parts in this view's work item; OnLoaded casts each of their
      // platform objects to IDesignerObserver right after this.
      if (m_SmartPartManager != null)
      {
        // The main designer smart part is also the parent passed to CreateToolWindow for every
        // tool window created later.
        m_SmartPartDesignerControl =
          m_SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlSmartPart",
            "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlSmartPart", this.WorkItem);

        m_SmartPartDesignerControlProbTool = m_SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlPropertieToolVSmartPart",
          "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlPropertieToolVSmartPart", this.WorkItem);

        // The preview part is obtained through the work item's ISmartPartManager service.
        m_SmartPartDesignerControlPreview = WorkItem.Services.Get<ISmartPartManager>().AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlPreviewSmartPart",
        "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlPreviewSmartPart", this.WorkItem);

        // interne Elemente zuweisen

        m_SmartPartDesignerToolWndElements0 = m_SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsSmartPart" + '0',
             "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsSmartPart", WorkItem);

        // The two element parts share one smart part type and are told apart by the name suffix
        // '0' or '1', so both instances can exist in the work item at once.
        m_SmartPartDesignerToolWndElements1 = m_SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsSmartPart" + '1',
             "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsSmartPart", WorkItem);


      }

    }

    /// <summary>
    /// Raises the Loaded event
    /// </summary>
    /// <param name="e"></param>
    protected override void OnLoaded(EventArgs e)
    {

      
      
      // SmartParts am Workspace registrieren 

      LoadToolSmartPart();

      ((WorkItemBase)(this.WorkItem)).RegisterTerminatingResponsibleItems(deckWorkspace1, m_SmartPartDesignerControl);
      ((IDesignerObserver)(m_SmartPartDesignerControl).PlatformObject).ControllerIrwDruck = Controller;
      ((IDesignerObserver)(m_SmartPartDesignerControlProbTool).PlatformObject).ControllerIrwDruck = Controller;
      ((IDesignerObserver)(m_SmartPartDesignerControlPreview).PlatformObject).ControllerIrwDruck = Controller;
      ((IDesignerObserver)(m_SmartPartDesignerToolWndElements0).PlatformObject).ControllerIrwDruck = Controller;
      ((IDesignerObserver)(m_SmartPartDesignerToolWndElements1).PlatformObject).ControllerIrwDruck = Controller;

      (((IDesignerObserver)(m_SmartPartDesignerToolWndElements0).PlatformObject).ContentTyp) = 1;
      (((IDesignerObserver)(m_SmartPartDesignerToolWndElements1).PlatformObject).ContentTyp) = 14;

      // m_DesignerControl stays null if the main part's platform object is not an
      // IDesignerControl. In that case report setup, tool windows, menus and action routes are all
      // skipped, but the button panel visibility is still set.
      m_DesignerControl = m_SmartPartDesignerControl.PlatformObject as IDesignerControl;

      // Controller-Report zuweisen
      if (m_DesignerControl != null)
      {
        // The report is handed over as a subtree reader on a navigator over the controller's
        // report; with no report the designer keeps its own content.
        if (Controller.Report != null)
        {
          XPathNavigator navigator = Controller.Report.CreateNavigator();
          if (navigator != null)
            m_DesignerControl.SetReport(navigator.ReadSubtree());
        }

        // With an application set, the report name becomes qualified; for example Application
        // "Lager" and ReportName "Liste" give "Lager/Liste", and "Lager" also becomes the tool
        // window key suffix.
        if (string.IsNullOrWhiteSpace(Controller.Application))
          m_DesignerControl.ReportName = Controller.ReportName;
        else
        {
          m_DesignerControl.ReportName = Controller.Application + "/" + Controller.ReportName;
          m_ToolWindowApplikationKey = Controller.Application;
        }

        // Element-Panel erzeugen
        m_DesignerControl.CreateToolItemPanel(5, DeckWorkspaceRDLFile);

        // Link buttons appear only in non-modal use, and only when the controller asks for a link
        // bar.
        m_DesignerControl.LinksButtonsVisible = Controller.WithLinkbar && !Controller.Modal;

        m_DesignerControl.PageBackgroundImage = Controller.PageBackgroundImage;
      }
      // The OK, Cancel and Help panel is visible only in modal dialog mode, where the dialog info
      // binds OK and Cancel as accept and cancel buttons.
      m_PanelButtons.Visible = Controller.Modal;

      // The hosting form is always maximized, whatever its MinimumSize.
      Form parentForm = FindForm();
      if (parentForm != null)
        parentForm.WindowState = FormWindowState.Maximized;



      // Removing before adding keeps a single subscription even if OnLoaded runs more than once.
      Enter -= new EventHandler(IrwDruckDesignerView_Enter);
      Enter += new EventHandler(IrwDruckDesignerView_Enter);

      // Same remove-then-add pattern, so the help state is cleared only once per deactivation.
      DeactivateActionContext -= new EventHandler(IrwDruckDesignerView_DeactivateActionContext);
      DeactivateActionContext += new EventHandler(IrwDruckDesignerView_DeactivateActionContext);

      if (m_DesignerControl != null)
      {
        // deckWorkspace1 fills m_PanelDlg, so the designer takes all space above the button panel.
        deckWorkspace1.Show(m_DesignerControl);

        // The load order matters. Whichever of preview or properties loads first creates a tool
        // window host in the parent, and the other joins that host. The elements windows take the
        // property grid's host, so properties must be loaded before them. Modal mode puts the
        // preview first and non-modal mode puts the properties first.
        if (Controller.Modal)
        {

          LoadToolWindowPreview();

          LoadToolWindowPropertie();         

          // m_ToolWindowElemente ends up referring to the last elements window loaded: index 0 in
          // modal mode and index 1 in non-modal mode.
          LoadToolWindowElements(1);
          LoadToolWindowElements(0);
        }
        else
        {

          LoadToolWindowPropertie();

          LoadToolWindowElements(0);
          LoadToolWindowElements(1);

          LoadToolWindowPreview();

        }

        // The help explorer is added only in non-modal mode and attaches to the property grid's
        // host.
        if (!Controller.Modal)
        {

          LoadHelpExplorer();
          UpdateHelpStates(false);
         
        }      

        // Sizing runs after all tool windows exist, because it looks up the zones that contain
        // them.
        InitToolWinWidth();

        CreateMenueAnsichtReportDaten();

        // Re-evaluates routes and status, so the ActionStatus and ActionTarget methods below take
        // effect for this view.
        UpdateActionStatusAndTargetRoutes();
      }

      base.OnLoaded(e);

      
      // Only the concrete DesignerControlView can attach the two element parts to its command
      // host; any other IDesignerControl skips this step.
      DesignerControlView view = m_DesignerControl as DesignerControlView;
      if (view != null)
      {
        view.AttachViewtoCommandHost(m_SmartPartDesignerToolWndElements0.PlatformObject);
        view.AttachViewtoCommandHost(m_SmartPartDesignerToolWndElements1.PlatformObject);
      }
    }

    /// <summary>
    /// Sizes each tool window only while its FlyoutWidth is below 3, which is taken to mean "not
    /// sized yet", so a width the host already applied is kept.
    /// </summary>
    private void InitToolWinWidth()
    {
      // für Vorschau, Eigenschaften und Elemente

      if (m_ToolWindowPreview != null && m_ToolWindowPreview.ToolWindow.FlyoutWidth<3)
      {
        // Modal mode uses 30% of the view width and non-modal mode uses 35% of the height; for
        // example a width of 1000 gives 300, and a height of 800 gives 280, in integer arithmetic.
        m_ToolWindowPreview.ToolWindow.FlyoutWidth = Controller.Modal ? this.Width * 30 / 100 : this.Height * 35 / 100;

        // Finds whichever zone contains the preview window, in any location.
        IToolWindowZone zone = m_ToolWindowPreview.ToolWindowHost.FindToolWindowZone(CompareToolWindowZonePreview);

        if (Controller.Modal)
        {
          // In modal mode the preview docks left as a document group, its zone takes 30% of the
          // width and the window takes 65% of the height.
          m_ToolWindowPreview.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Left;
          m_ToolWindowPreview.ToolWindowGroupStyle = ToolWindowGroupStyle.Document;
          if (zone != null)
            zone.Width = this.Width * 30 / 100;
          m_ToolWindowPreview.ToolWindow.Height = this.Height * 65 / 100;
        }
        else if (zone != null)
          zone.Height = this.Height * 35 / 100;
      }


      // The property grid gets 30% of the width as flyout width and 35% of the height.
      if (m_ToolWindowPropertyGrid != null && m_ToolWindowPropertyGrid.ToolWindow.FlyoutWidth < 3)
      {
        m_ToolWindowPropertyGrid.ToolWindow.FlyoutWidth = this.Width * 30 / 100;

        m_ToolWindowPropertyGrid.ToolWindow.Height = this.Height * 35 / 100;
      }


      // The elements window gets 15% of the width and 45% of the height; for example a view 1200
      // by 800 gives 180 by 360.
      if (m_ToolWindowElemente != null && m_ToolWindowElemente.ToolWindow != null && m_ToolWindowElemente.ToolWindow.FlyoutWidth < 3)
      {
        m_ToolWindowElemente.ToolWindow.FlyoutWidth = this.Width * 15 / 100;
        m_ToolWindowElemente.ToolWindow.Height = this.Height * 45 / 100;
        // This call reassigns m_ToolWindowElemente, so the zone lookup and the widths below apply
        // to the window it returns.
        LoadToolWindowElements(1);

        // Only a right-side zone holding the elements window matches; see CompareToolWindowZone.
        IToolWindowZone zone = m_ToolWindowElemente.ToolWindowHost.FindToolWindowZone(CompareToolWindowZone);

        if (zone != null)
        {
          // Modal mode uses 15% zone width and a 55% height, while non-modal mode uses 16% zone
          // width.
          if (Controller.Modal)
          {           
            zone.Width = this.Width * 15 / 100;
            m_ToolWindowElemente.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Right;
            m_ToolWindowElemente.ToolWindowGroupStyle = ToolWindowGroupStyle.Document;
            m_ToolWindowElemente.ToolWindow.Height = this.Height * 55 / 100;
          }
          else
            zone.Width = this.Width * 16/ 100;

          
        }

        // A fallback width, in case the reload above left FlyoutWidth unsized.
        if (m_ToolWindowElemente.ToolWindow.FlyoutWidth < 3)
          m_ToolWindowElemente.ToolWindow.FlyoutWidth = this.Width * 15 / 100;
      }
    }


    /// <summary>
    /// Finds the right zone that holds the elements tool window
    /// </summary>
    /// <param name="g">Zone to check</param>
    /// <returns><c>true</c> if the zone matches</returns>
    private bool CompareToolWindowZone(IToolWindowZone g)
    {
      // Both conditions must hold: a zone on any other side that holds the window does not match.
      if (g.Windows.Contains(m_ToolWindowElemente.ToolWindow) && g.Location == ToolWindowZoneLocation.Right)
        return true;
      else
        return false;
    }

    /// <summary>
    /// Finds the zone that holds the preview tool window
    /// </summary>
    /// <param name="g">Zone to check</param>
    /// <returns><c>true</c> if the zone matches</returns>
    private bool CompareToolWindowZonePreview(IToolWindowZone g)
    {
      // Unlike the elements check, this one ignores the zone's location.
      if (g.Windows.Contains(m_ToolWindowPreview.ToolWindow))
        return true;
      else
        return false;
    }


    /// <summary>
    /// Updates HELP states if the use-case gets deactivated.
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">EventargsArgs</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.UseCaseDeactivated", ThreadOption.UserInterface)]
    public void IrwDruckDesignerView_DeactivateActionContext(object sender, EventArgs e)
    {
      // Reached both from the use case deactivated event topic and from DeactivateActionContext,
      // which OnLoaded subscribes; both clear the active use case.
      UpdateHelpStates(true);
    }

    /// <summary>
    /// Update HELP states if the context enters the view.
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">EventArgs</param>
    private void IrwDruckDesignerView_Enter(object sender, EventArgs e)
    {
      // Subscribed in OnLoaded; focus entering the view marks it as the active use case for help.
      UpdateHelpStates(false);
    }

    /// <summary>
    /// Clears the actual HELP state, if its associated value is this view.
    /// </summary>
    private void UpdateHelpStates(bool clear)
    {
      // Without the help data handler nothing happens. The ApplicationUseCase state is created
      // with an empty active use case value the first time it is needed.
      IHelpDataHandler helpDataHandler = m_HelpManager.GetHelpDataHandler(HelpDataHandlerIrw);

      if (helpDataHandler != null)
      {
        HelpState state = m_HelpManager.GetHelpState(HelpStateApplicationUseCase, helpDataHandler);
        if (state == null)
          state = helpDataHandler.AddNewHelpState(HelpStateApplicationUseCase,
                                                      HelpStateKeyActiveUseCase, string.Empty);

        if (clear)
        {
          // With clear set, the value is emptied without checking which view set it.
          state.State[HelpStateKeyActiveUseCase] = string.Empty;
        }
        else
        {
          // A value that is not a string reads as null and is overwritten. "OtherView" is replaced
          // by NewHelpStateKey, while a value already containing it is kept.
          string activeUseCase = state.State[HelpStateKeyActiveUseCase] as string;

          if (activeUseCase == null || !activeUseCase.Contains(NewHelpStateKey))
            state.State[HelpStateKeyActiveUseCase] = NewHelpStateKey;
        }
      }
    }

    private void UpdateActionStatusAndTargetRoutes()
    {
      // Status and target routes are updated before QueryStatus, so the query sees this view's
      // handlers.
      ActionManager.UpdateActionStatusRoutes(this);
      ActionManager.UpdateActionTargetRoutes(this);
      ActionManager.QueryStatus(this);
    }

    /// <summary>
    /// Checks whether the control is hosted inside a report previewer
    /// </summary>
    /// <param name="parent">Control to start with</param>
    /// <returns><c>true</c> if a report previewer is found in the hierarchy</returns>
    private bool HasMultiParent(Control parent)
    {   

      // Walks the Parent chain recursively and ends with false at the top of the hierarchy.
      if (parent == null)
        return false; // alles durchgelaufen

      // Matches on the type name suffix only; for example a parent of type "XReportPreviewerView"
      // returns true.
      if (parent.GetType().Name.EndsWith("ReportPreviewerView")) 
        return true; // Preview erwischt
      
      return HasMultiParent(parent.Parent); // immer weiter suchen in Hierarchie
    }

    private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
    {
    }



    #region EventSubscriptions


    /// <summary>
    /// Updates the change flag of the controller when the report in the designer changes
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments</param>
    [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.DesignerControl_ReportChangedEvent")]
    public void OnDesignerControl_ReportChangedEvent(object sender, EventArgs e)
    {

      // Mirrors the designer's change flag into the controller every time the designer reports a
      // change.
      Controller.ReportChanged = m_DesignerControl.hasChanges;
    }

    /// <summary>
    /// für den Dialogmodus
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.dlg_OnAction")]
    public void Ondlg_OnAction(object sender, DataEventArgs<string> e)
    {
      // bei Report-Änderung --> Save
      if ( m_DesignerControl.hasChanges || e.Data == "Save")
      {
        // The designer content is pushed to the controller when it has changes or when the action
        // is "Save"; for example "SaveClose" with no changes skips this step.
        Controller.SetReport(Report.Create(m_DesignerControl.GetNavi(), false));
      }

      // The action name is fired in every case, after any report update, so the controller already
      // sees the new report when it handles the action.
      Controller.FireAction(e.Data);
    }


    /// <summary>
    /// Handles PropertyChangedEvent for Controller
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
    void OnControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the "Report" property is handled; all other property names are ignored.
      switch (e.PropertyName)
      {
        case "Report":

          // Reloads the designer from the controller's current report, the same way OnLoaded does,
          // but without OnLoaded's null checks.
          m_DesignerControl.SetReport(Controller.Report.CreateNavigator().ReadSubtree());               

          break;
      }

    }


    /// <summary>
    /// Cancel - Button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonCancel_OnClick(object sender, EventArgs e)
    {
      // Cancel fires SaveCancel without copying the designer's content to the controller.
      Controller.FireAction("SaveCancel");
    }

    /// <summary>
    /// OK - Button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonOK_Click(object sender, EventArgs e)
    {
      // OK goes through the dialog action path with "SaveClose", so pending changes are stored
      // before the action fires.
      Ondlg_OnAction(sender, new DataEventArgs<string>("SaveClose"));
    }

    private void SaveClose()
    {
    }


    #endregion

    #region ActionCommands

    /// <summary>
    /// Status routine for the edit actions
    /// </summary>
    /// <param name="status">Action Subscriber</param>
    [ActionStatus("Torderel.Irw.Common.DeleteSelectedRows")]
    [ActionStatus("Torderel.Framework.Windows.Controls.SelectAll")]
    [ActionStatus("Edit.Delete")]
    [ActionStatus("Edit.Delete")]
    [ActionStatus("Edit.Cut")]
    [ActionStatus("Edit.Paste")]
    [ActionStatus("Torderel.Irw.Common.DeleteRow")]
    [ActionStatus("Edit.Copy")]

    public void SelectAllText2(CommandStatusQueryResult status)
    {
      // These edit commands are reported as visible but not executable, and a null status is
      // ignored.
      if (status != null)
      {
        
        status.Executable = false;
        status.Visible = true;
      }
    }


    /// <summary>
    /// implementation of select Text2
    /// </summary>
    [ActionTarget("Torderel.Framework.Windows.Controls.SelectAll")]
    public void SelectAllText2()
    {
      // Select all is passed directly to the designer control when one exists.
      if (m_DesignerControl != null)
      {
        m_DesignerControl.SelectAll();
      }
    }

    /// <summary>
    /// Cuts the selection in the designer
    /// </summary>
    [ActionTarget("Edit.Cut")]
    public void ActionCut()
    {
      // Cut, copy, paste and delete are sent to the designer as key events (Ctrl+X here), so they
      // run through its own keyboard handling.
      if (m_DesignerControl != null)
        m_DesignerControl.ProcessKey(new KeyEventArgs(Keys.X | Keys.Control));
    }

    /// <summary>
    /// Copies the selection in the designer
    /// </summary>
    [ActionTarget("Edit.Copy")]
    public void ActionCopy()
    {
      if (m_DesignerControl != null)
        m_DesignerControl.ProcessKey(new KeyEventArgs(Keys.C | Keys.Control));
    }


    /// <summary>
    /// Pastes into the designer
    /// </summary>
    [ActionTarget("Edit.Paste")]
    public void ActionPaste()
    {
      if (m_DesignerControl != null)
        m_DesignerControl.ProcessKey(new KeyEventArgs(Keys.V | Keys.Control));
    }

    /// <summary>
    /// Deletes the selection in the designer
    /// </summary>
    [ActionTarget("Torderel.Irw.Common.DeleteRow")]
    [ActionTarget("Torderel.Irw.Common.DeleteSelectedRows")]
    [ActionTarget("Edit.Delete")]
    [ActionTarget("Edit.Delete")]
    public void ActionDelete()
    {
      if (m_DesignerControl != null)
        m_DesignerControl.ProcessKey(new KeyEventArgs(Keys.Delete));
    }
      
 

    #endregion

    #region Actions


    /// <summary>
    /// Saves the current report from DesignerControl into Controller
    /// </summary>
    public void Save()
    {
      // Builds a new Report from the designer's navigator every time, whether or not it has
      // changes.
      Controller.SetReport(Report.Create(m_DesignerControl.GetNavi(), false));
    }

    /// <summary>
    /// Loads the help explorer.
    /// </summary>
    private void LoadHelpExplorer()
    {
      // The help explorer comes from the work item manager; the guard rejects a result that is not
      // an IHelpExplorerWorkItem.
      m_HelpExplorerWorkItem = WorkItem.Services.Get<IWorkItemManager>().GetWorkItem(WorkItem, "Torderel.Irw.SystemComponents.StandardUI.HelpExplorerWorkItem") as IHelpExplorerWorkItem;
      Guard.ArgumentNotNull(m_HelpExplorerWorkItem, "m_HelpExplorerWorkItem");

      m_HelpExplorerWorkItem.ToolWindowWorkspaceKey = "m_HelpDesignerWorkItemToolWindow";
      m_HelpExplorerWorkItem.CreateOwnToolWindowHost = false;
      // Needs m_ToolWindowPropertyGrid to be loaded, because help shares its host instead of
      // creating its own.
      m_HelpExplorerWorkItem.ToolWindowHost = m_ToolWindowPropertyGrid.ToolWindowHost;
      m_HelpExplorerWorkItem.ToolWindowGroupStyle = ToolWindowGroupStyle.Standard;
      m_HelpExplorerWorkItem.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Left;
      m_HelpExplorerWorkItem.IsToolWindowInitialPinned = false;

      // sp is looked up only in this work item, while spHelp is searched up through the parent
      // work items.
      ISmartPart sp = WorkItem.SmartParts.Get("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckDesignerSmartPart");
      ISmartPart spHelp = GetSmartPart(WorkItem);
      if (m_HelpExplorerWorkItem != null)
      {
        if (spHelp != null)
          m_HelpExplorerWorkItem.RegisterSmartPartForHelp(spHelp);

        m_HelpExplorerWorkItem.CreateToolWindow(sp);
      }
    }

    private ISmartPart GetSmartPart(WorkItem wi)
    {
      // Only UIWorkItem instances are searched. The search goes from the given work item up
      // through its parents and returns the first designer smart part found, or null once the
      // chain ends.
      UIWorkItem uiWi = wi as UIWorkItem;
      if (uiWi != null)
      {
        ISmartPart sp = uiWi.SmartParts.Find(o => o.SmartPartName == "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckDesignerSmartPart");
        if (sp == null && uiWi.Parent != null)
          return GetSmartPart(uiWi.Parent);
        else
          return sp;
      }
      else
        return null;
    }

    /// <summary>
    /// Loads the preview tool window
    /// </summary>
    private void LoadToolWindowPreview()
    {
      // Each call fetches the work item again from the manager and reconfigures the tool window.
      m_ToolWindowPreview = m_WorkItemManager.GetWorkItem(WorkItem, "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem") as IToolWindowExplorerWorkItem;

      Guard.ArgumentNotNull(m_ToolWindowPreview, "mToolWindowPreview");

      m_ToolWindowPreview.ToolWindowWorkspaceKey = "DesignerToolwindowPreview" + m_ToolWindowApplikationKey;
      m_ToolWindowPreview.CreateOwnToolWindowHost = false;
      // If the property grid is not loaded yet, the preview creates the shared host in the parent;
      // otherwise it joins the property grid's host.
      if (m_ToolWindowPropertyGrid == null)
        m_ToolWindowPreview.CreateOwnToolWindowHostInParent = true;
      else
        m_ToolWindowPreview.ToolWindowHost = m_ToolWindowPropertyGrid.ToolWindowHost;

      // In modal mode the zone is 320 wide and docked left; in non-modal mode it is 360 high and
      // docked at the bottom.
      if (Controller.Modal)
        m_ToolWindowPreview.InitialToolWindowZoneWidth = 320;
      else
        m_ToolWindowPreview.InitialToolWindowZoneHeight = 360;
      m_ToolWindowPreview.InitialToolWindowZoneLocation = Controller.Modal ? ToolWindowZoneLocation.Left : ToolWindowZoneLocation.Bottom;
      m_ToolWindowPreview.ToolWindowGroupStyle = ToolWindowGroupStyle.Document;
      m_ToolWindowPreview.IsToolWindowInitialPinned = true;
      // The tool window is created under the main designer part, then the preview part is shown
      // inside it.
      m_ToolWindowPreview.CreateToolWindow(m_SmartPartDesignerControl);
      m_ToolWindowPreview.ToolWindow.Text = "Vorschau";
      m_ToolWindowPreview.ToolWindow.Show(m_SmartPartDesignerControlPreview);
    }

    /// <summary>
    /// Loads the tool window with the used (0) or available (1) elements
    /// </summary>
    private void LoadToolWindowElements(int i)
    {
      // i selects the workspace key suffix, the title and the content part; for example
      // application "Lager" with i = 1 gives the key "ToolWindowElementsLager1" and the title
      // "Verfügbare Elemente".
      m_ToolWindowElemente = m_WorkItemManager.GetWorkItem(WorkItem, "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem") as IToolWindowExplorerWorkItem;
      Guard.ArgumentNotNull(m_ToolWindowElemente, "mToolWindowElemente");
      m_ToolWindowElemente.ToolWindowWorkspaceKey = "ToolWindowElements" + m_ToolWindowApplikationKey +i;
      m_ToolWindowElemente.CreateOwnToolWindowHost = false;
      // Needs the property grid to be loaded first, because its host is used directly.
      m_ToolWindowElemente.ToolWindowHost = m_ToolWindowPropertyGrid.ToolWindowHost;
      m_ToolWindowElemente.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Right;
      // Modal mode groups the windows as documents; otherwise they use the standard grouping.
      m_ToolWindowElemente.ToolWindowGroupStyle = Controller.Modal ? ToolWindowGroupStyle.Document : ToolWindowGroupStyle.Standard;
      m_ToolWindowElemente.IsToolWindowInitialPinned = true;
      m_ToolWindowElemente.CreateToolWindow(m_SmartPartDesignerControl);
      m_ToolWindowElemente.ToolWindow.Text = ((i == 0) ? "Verwendete" : "Verfügbare") + " Elemente"; ;
      m_ToolWindowElemente.ToolWindow.Show((i == 0) ? m_SmartPartDesignerToolWndElements0 : m_SmartPartDesignerToolWndElements1);


    }

    /// <summary>
    /// Loads the properties tool window
    /// </summary>
    private void LoadToolWindowPropertie()
    {
      // The host key extension uses the same application suffix as the workspace key, which keeps
      // hosts of different applications apart.
      m_ToolWindowPropertyGrid = m_WorkItemManager.GetWorkItem(WorkItem, "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem") as IToolWindowExplorerWorkItem;
      m_ToolWindowPropertyGrid.ToolWindowWorkspaceKey = "DesignerPropertieToolWin" + m_ToolWindowApplikationKey;
      m_ToolWindowPropertyGrid.ToolWindowHostKeyExtension = m_ToolWindowApplikationKey;
      m_ToolWindowPropertyGrid.ToolWindowGroupStyle = ToolWindowGroupStyle.Document;
      m_ToolWindowPropertyGrid.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Left;
      m_ToolWindowPropertyGrid.IsToolWindowInitialPinned = true;
      // Mirrors the preview logic: the first of the two windows loaded creates the host in the
      // parent, and the second one joins it.
      if (m_ToolWindowPreview == null)
        m_ToolWindowPropertyGrid.CreateOwnToolWindowHostInParent = true;
      else
        m_ToolWindowPropertyGrid.ToolWindowHost = m_ToolWindowPreview.ToolWindowHost;

      m_ToolWindowPropertyGrid.CreateToolWindow(m_SmartPartDesignerControl);
      m_ToolWindowPropertyGrid.ToolWindow.Text = "Eigenschaften";
      m_ToolWindowPropertyGrid.ToolWindow.Show(m_SmartPartDesignerControlProbTool);

    }


    /// <summary>
    /// Adds the view menu entries for the tool windows
    /// </summary>
    private void CreateMenueAnsichtReportDaten()
    {

      // Adds three View.Group entries, each with a new MenuItemParam. m_MenueEintrag ends up
      // holding the Preview entry, whose CommandBarHost Dispose uses to remove all three entries.
      m_ShellManager = WorkItem.Services.Get<IShellManager>();
      m_MenueEintrag = new MenuItemParam(((WorkItemBase)(object)base.WorkItem).TopLevelWorkItem);

      m_MenueEintrag.ActionSourceHost = WorkItem.Services.Get<IActionSourceHost>();
      m_MenueEintrag.CommandBarHost = m_ShellManager.GetStandartCommandBarHost();
      m_MenueEintrag.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.Caption;

      m_MenueEintrag.CommandBarKey = "Torderel.Irw.StandardMenuBar";
      m_MenueEintrag.BeginGroup = true;
      m_MenueEintrag.ParentMenuItemKey = "View.Group";
      // The menu item key matches an ActionTarget below, so choosing the entry opens the used
      // elements window.
      m_MenueEintrag.MenuItemKey = "RDLView.ViewContainsEle";
      m_MenueEintrag.MenuItemName = "Verwendete Elemente";


      // Registers the entry with the configuration manager; Dispose looks it up again by the same
      // key.
      m_KonfigurationsManager.AddMenuItem(m_MenueEintrag);


      m_ShellManager = WorkItem.Services.Get<IShellManager>();
      m_MenueEintrag = new MenuItemParam(((WorkItemBase)(object)base.WorkItem).TopLevelWorkItem);

      m_MenueEintrag.ActionSourceHost = WorkItem.Services.Get<IActionSourceHost>();
      m_MenueEintrag.CommandBarHost = m_ShellManager.GetStandartCommandBarHost();
      m_MenueEintrag.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.Caption;

      m_MenueEintrag.CommandBarKey = "Torderel.Irw.StandardMenuBar";
      m_MenueEintrag.BeginGroup = true;
      m_MenueEintrag.ParentMenuItemKey = "View.Group";
      // Key bound to ViewReportEle, which shows the available elements.
      m_MenueEintrag.MenuItemKey = "RDLView.ViewReportEle";
      m_MenueEintrag.MenuItemName = "Verfügbare Elemente";


      m_KonfigurationsManager.AddMenuItem(m_MenueEintrag);


      m_ShellManager = WorkItem.Services.Get<IShellManager>();
      m_MenueEintrag = new MenuItemParam(((WorkItemBase)(object)base.WorkItem).TopLevelWorkItem);

      m_MenueEintrag.ActionSourceHost = WorkItem.Services.Get<IActionSourceHost>();
      m_MenueEintrag.CommandBarHost = m_ShellManager.GetStandartCommandBarHost();
      m_MenueEintrag.CommandBarControlTemplateStyle = CommandBarControlTemplateStyle.Caption;

      m_MenueEintrag.CommandBarKey = "Torderel.Irw.StandardMenuBar";
      m_MenueEintrag.BeginGroup = true;
      m_MenueEintrag.ParentMenuItemKey = "View.Group";
      // Key bound to ViewPreview.
      m_MenueEintrag.MenuItemKey = "RDLView.Preview";
      m_MenueEintrag.MenuItemName = "Vorschau";


      m_KonfigurationsManager.AddMenuItem(m_MenueEintrag);




    }

    #endregion

    #region ActionCommands

    /// <summary>
    /// Status routine for the view and help actions
    /// </summary>
    /// <param name="status">Action Subscriber</param>
    [ActionStatus("Help.ActiveWindow")]
    [ActionStatus("Torderel.Irw.View.ShowOrHidePropertyPanel")]

    [ActionStatus("RDLView.Property")]
    [ActionStatus("RDLView.Preview")]

    [ActionStatus("RDLView.ViewReportEle")]
    [ActionStatus("RDLView.ViewContainsEle")]

    [ActionStatus("Help.HelpThemes")]

    [ActionStatus("View.PropertiesPanel")]
    public void MenueReportDaten(CommandStatusQueryResult status)
    {
      // Every listed command is reported as executable. The trace scope is labelled with the
      // command name and is marked done once the status is set.
      using (TraceScope scope = new TraceScope(ReportsOpcodes.PresentationErrors, status.CommandName))
      {
        // No condition is checked, so these view and help commands are enabled even when the
        // target window has not been loaded yet.
        status.Executable = true;

        scope.Done();
      }
    }

    /// <summary>
    /// Shows the tool window with the available elements
    /// </summary>
    [ActionTarget("RDLView.ViewReportEle")]
    public void ViewReportEle()
    {
      // The elements window is loaded again on every call, with index 1, so it shows the available
      // elements.
      LoadToolWindowElements(1);
      if (m_ToolWindowElemente != null)
      {
        // Shows and marks visible a hidden window, then calls Show again if the window is still
        // not in view, for example because it is collapsed as a flyout.
        if (!m_ToolWindowElemente.ToolWindow.Visible)
        {
          m_ToolWindowElemente.ToolWindow.Show();
          m_ToolWindowElemente.ToolWindow.Visible = true;
        }
        if (!m_ToolWindowElemente.ToolWindow.InView)
          m_ToolWindowElemente.ToolWindow.Show();
      }
    }

    /// <summary>
    /// Shows the help tool window
    /// </summary>
    [ActionTarget("Help.HelpThemes")]
    [ActionTarget("Help.ActiveWindow")]
    public void ViewHelp()
    {
      // The help explorer is created lazily, which covers modal mode where OnLoaded does not load
      // it.
      if (m_HelpExplorerWorkItem == null)
        LoadHelpExplorer();
      if (m_HelpExplorerWorkItem != null)
      {
        if (!m_HelpExplorerWorkItem.ToolWindow.Visible)
        {
          m_HelpExplorerWorkItem.ToolWindow.Show();
          m_HelpExplorerWorkItem.ToolWindow.Visible = true;
        }
        if (!m_HelpExplorerWorkItem.ToolWindow.InView)
          m_HelpExplorerWorkItem.ToolWindow.Show();
      }
    }

    /// <summary>
    /// Shows the tool window with the used elements
    /// </summary>
    [ActionTarget("RDLView.ViewContainsEle")]
    public void ViewContainsEle()
    {
      // Same pattern as ViewReportEle, but with index 0 for the used elements.
      LoadToolWindowElements(0);
      if (m_ToolWindowElemente != null)
      {
        if (!m_ToolWindowElemente.ToolWindow.Visible)
        {
          m_ToolWindowElemente.ToolWindow.Show();
          m_ToolWindowElemente.ToolWindow.Visible = true;
        }
        if (!m_ToolWindowElemente.ToolWindow.InView)
          m_ToolWindowElemente.ToolWindow.Show();
      }
    }

    /// <summary>
    /// Shows the properties tool window
    /// </summary>
    [ActionTarget("RDLView.Property")]
    [ActionTarget("View.PropertiesPanel")]
    [ActionTarget("Torderel.Irw.View.ShowOrHidePropertyPanel")]
    public void ShowProperyWindow()
    {
      // Loaded lazily only if OnLoaded never created the property window.
      if (m_ToolWindowPropertyGrid == null)
        LoadToolWindowPropertie();
      if (m_ToolWindowPropertyGrid != null)
      {
        if (!m_ToolWindowPropertyGrid.ToolWindow.Visible)
        {
          m_ToolWindowPropertyGrid.ToolWindow.Show();
          m_ToolWindowPropertyGrid.ToolWindow.Visible = true;
        }
        if (!m_ToolWindowPropertyGrid.ToolWindow.InView)
          m_ToolWindowPropertyGrid.ToolWindow.Show();
      }

    }

    /// <summary>
    /// Shows the preview tool window
    /// </summary>
    [ActionTarget("RDLView.Preview")]
    public void ViewPreview()
    {
      // Loaded lazily, in which case it joins the property grid's host if that host exists.
      if (m_ToolWindowPreview == null)
        LoadToolWindowPreview();
      if (m_ToolWindowPreview != null)
      {
        if (!m_ToolWindowPreview.ToolWindow.Visible)
        {
          m_ToolWindowPreview.ToolWindow.Show();
          m_ToolWindowPreview.ToolWindow.Visible = true;
        }
        if (!m_ToolWindowPreview.ToolWindow.InView)
          m_ToolWindowPreview.ToolWindow.Show();
      }

    }


    #endregion


    #region components init

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// SmartPartInfo for the view
    /// </summary>
    private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;

    /// <summary>
    /// DeckWorkspace for Designer
    /// </summary>
    private Torderel.Framework.Windows.Forms.DeckWorkspace DeckWorkspaceRDLFile;

    /// <summary>
    /// Panel of the buttons
    /// </summary>
    private Panel m_PanelButtons;

    /// <summary>
    /// Button cancel
    /// </summary>
    private Button m_ButtonCancel;

    /// <summary>
    /// Button OK
    /// </summary>
    private Button m_ButtonOK;

    /// <summary>
    /// Button help
    /// </summary>
    private Torderel.Framework.Windows.Controls.HelpButton m_ButtonHelp;

    /// <summary>
    /// Panel - Dialog
    /// </summary>
    private Panel m_PanelDlg;

    /// <summary>
    /// Answers GetSmartPartInfo and holds both smart part infos.
    /// </summary>
    private SmartPartInfoProvider infoProvider;

    /// <summary>
    /// Hosts the designer control and fills m_PanelDlg; DeckWorkspaceRDLFile is the one passed to
    /// CreateToolItemPanel instead.
    /// </summary>
    private DeckWorkspace deckWorkspace1;



    /// <summary>
    /// Initialize the window smart part info 
    /// </summary>
    private void InitializeSmartPartInfos()
    {

      // Title of the WindowSmartPart
      smartPartInfo1.Title = "Listbilder gestalten";

      // Describes the host window used in modal mode: a sizable dialog centred on its parent, at
      // least 800 by 600, without minimize button, icon or taskbar entry, with OK and Cancel bound
      // to Enter and Escape.
      m_WindowSmartPartInfo = new WindowSmartPartInfo();

      m_WindowSmartPartInfo.Title = smartPartInfo1.Title;
      m_WindowSmartPartInfo.AcceptButton = m_ButtonOK;
      m_WindowSmartPartInfo.CancelButton = m_ButtonCancel;
      m_WindowSmartPartInfo.BorderStyle = FormBorderStyle.Sizable;
      m_WindowSmartPartInfo.MaximizeBox = true;
      m_WindowSmartPartInfo.MinimizeBox = false;
      m_WindowSmartPartInfo.Modal = true;
      m_WindowSmartPartInfo.ShowIcon = false;
      m_WindowSmartPartInfo.MinimumSize = new Size(800, 600);
      m_WindowSmartPartInfo.ShowInTaskbar = false;
      m_WindowSmartPartInfo.StartPosition = FormStartPosition.CenterParent;

      // Added after smartPartInfo1, so infoProvider holds both infos for GetSmartPartInfo to
      // choose from.
      infoProvider.Items.Add(m_WindowSmartPartInfo);

    }


    /// <summary>
    /// Component declaration
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IrwDruckDesignerView));
      this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
      this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
     
      this.DeckWorkspaceRDLFile = new Torderel.Framework.Windows.Forms.DeckWorkspace();
      this.m_PanelButtons = new System.Windows.Forms.Panel();
      this.m_ButtonHelp = new Torderel.Framework.Windows.Controls.HelpButton();
      this.m_ButtonCancel = new System.Windows.Forms.Button();
      this.m_ButtonOK = new System.Windows.Forms.Button();
      this.m_PanelDlg = new System.Windows.Forms.Panel();
      this.deckWorkspace1 = new Torderel.Framework.Windows.Forms.DeckWorkspace();

      this.m_PanelButtons.SuspendLayout();
      this.m_PanelDlg.SuspendLayout();
      this.SuspendLayout();
      // 
      // smartPartInfo1
      // 

      this.smartPartInfo1.Description = "";
      this.smartPartInfo1.Title = "Listbilder gestalten";
      // 
      // infoProvider
      // 
      this.infoProvider.Items.Add(this.smartPartInfo1);
     
     

      // 
      // DeckWorkspaceRDLFile
      // 
      this.DeckWorkspaceRDLFile.Location = new System.Drawing.Point(3, 25);
      this.DeckWorkspaceRDLFile.Name = "DeckWorkspaceRDLFile";
      this.DeckWorkspaceRDLFile.Size = new System.Drawing.Size(421, 30);
      this.DeckWorkspaceRDLFile.TabIndex = 1;
      this.DeckWorkspaceRDLFile.TabStop = false;
      this.DeckWorkspaceRDLFile.Text = "deckWorkspace1";
      this.DeckWorkspaceRDLFile.WorkItem = null;
      this.DeckWorkspaceRDLFile.WorkspaceManager = null;

      // 
      // m_PanelButtons
      // 
      this.m_PanelButtons.AutoSize = true;
      this.m_PanelButtons.Controls.Add(this.m_ButtonHelp);
      this.m_PanelButtons.Controls.Add(this.m_ButtonCancel);
      this.m_PanelButtons.Controls.Add(this.m_ButtonOK);
      this.m_PanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.m_PanelButtons.Location = new System.Drawing.Point(0, 140);
      this.m_PanelButtons.MinimumSize = new System.Drawing.Size(100, 20);
      this.m_PanelButtons.Name = "m_PanelButtons";
      this.m_PanelButtons.Padding = new System.Windows.Forms.Padding(3);
      this.m_PanelButtons.Size = new System.Drawing.Size(449, 30);
      this.m_PanelButtons.TabIndex = 2;
      // 
      // m_ButtonHelp
      // 
      this.m_ButtonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)
         ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_ButtonHelp.HelpManager = null;
      this.m_ButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonHelp.Image")));
      this.m_ButtonHelp.Location = new System.Drawing.Point(3, 1);
      this.m_ButtonHelp.Margin = new System.Windows.Forms.Padding(0);
      this.m_ButtonHelp.Name = "m_ButtonHelp";
      this.m_ButtonHelp.Size = new System.Drawing.Size(24, 23);
      this.m_ButtonHelp.TabIndex = 5;
      // 
      // m_ButtonCancel
      // 
      this.m_ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)
         ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ButtonCancel.Location = new System.Drawing.Point(348, 1);
      this.m_ButtonCancel.Name = "m_ButtonCancel";
      this.m_ButtonCancel.Size = new System.Drawing.Size(75, 23);
      this.m_ButtonCancel.TabIndex = 3;
      this.m_ButtonCancel.Text = "Abbrechen";
      this.m_ButtonCancel.UseVisualStyleBackColor = true;
      this.m_ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_OnClick);
      // 
      // m_ButtonOK
      // 
      this.m_ButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)
         ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ButtonOK.Location = new System.Drawing.Point(267, 1);
      this.m_ButtonOK.Name = "m_ButtonOK";
      this.m_ButtonOK.Size = new System.Drawing.Size(75, 23);
      this.m_ButtonOK.TabIndex = 4;
      this.m_ButtonOK.Text = "OK";
      this.m_ButtonOK.UseVisualStyleBackColor = true;
      this.m_ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
      // 
      // m_PanelDlg
      // 
      this.m_PanelDlg.Controls.Add(this.deckWorkspace1);
      this.m_PanelDlg.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_PanelDlg.Location = new System.Drawing.Point(0, 0);
      this.m_PanelDlg.Name = "m_PanelDlg";
      this.m_PanelDlg.Size = new System.Drawing.Size(449, 140);
      this.m_PanelDlg.TabIndex = 3;
      // 
      // deckWorkspace1
      // 
      this.deckWorkspace1.Location = new System.Drawing.Point(15, 61);
      this.deckWorkspace1.Name = "deckWorkspace1";
      this.deckWorkspace1.Size = new System.Drawing.Size(409, 73);
      this.deckWorkspace1.TabIndex = 0;
      this.deckWorkspace1.TabStop = false;
      this.deckWorkspace1.Text = "deckWorkspace1";
      this.deckWorkspace1.WorkItem = null;
      this.deckWorkspace1.WorkspaceManager = null;



      this.deckWorkspace1.Dock = System.Windows.Forms.DockStyle.Fill;


      // 
      // IrwDruckDesignerView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

     this.Controls.Add(this.m_PanelDlg);

      this.Controls.Add(this.DeckWorkspaceRDLFile);
      this.Controls.Add(this.m_PanelButtons);
      this.Name = "IrwDruckDesignerView";
      this.Size = new System.Drawing.Size(449, 170);
     

      this.m_PanelButtons.ResumeLayout(false);
      this.m_PanelDlg.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }



}
