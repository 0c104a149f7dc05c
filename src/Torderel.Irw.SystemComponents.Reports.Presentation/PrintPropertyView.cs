/*
 * Implements a docked settings panel that lets the user temporarily change print options for the
 * current job: the number of copies, the PDF export mode and the PDF profile. The PDF part is
 * loaded lazily. Loading, visibility changes and dock pane display each arm a one-shot
 * Application.Idle handler. On the activating thread, that handler obtains the PDF parameter
 * manager from the job's print manager, fills the controls from the user's output settings and
 * refreshes action status. Each control change is written into the job definition's print
 * settings, followed by Controller.Fire.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Torderel.Framework.Windows.Controls.Interface;

using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
  /// <summary>
  /// Ansicht der temporär änderbaren Druckeinstellungen
  /// </summary>
  [SmartPart("Torderel.Irw.SystemComponents.Reports.InternalShares.PrintPropertySmartPart")]
  [ActionContext("View")]
  public class PrintPropertyView : UserControlBase, ISmartPartInfoProvider, IExtendedFocus
  {
    /// <summary>
    /// Für PDF
    /// </summary>
    TORDEREL.PDFIntegration.Interop.PDFDirectorBase.IPDFParamManager m_PDFManager = null;
    /// <summary>
    /// Used only in the constructor, which stores both services.
    /// </summary>
    IExtendedPresentationManager m_ExtendedPresentationManager = null;
    IResourceDataManager m_ResourceDataManager = null;

    // Übergrebene udm_PaneDisplayed beim DockContainer wegnehmen
    UltraDockManager m_UltraDockManager = null;

    /// <summary>
    /// ActiveX profile-selection control, created on the first PDF profile click and disposed with
    /// the view.
    /// </summary>
    private TORDEREL.PDFIntegration.AxInterop.PDFParamMan.AxPDFParamMan m_AxParamMan;
    private System.ComponentModel.IContainer components = null;
    private SmartPartInfo smartPartInfo1;
    private ExtendedLabel m_LabelInfo;
    private ExtendedGroupBox m_GroupBoxAllgemein;
    private ExtendedGroupBox m_GroupBoxExportPDF;
    private Button m_ButtonLayoutDrucker;
    private ExtendedLabel m_LabelAnzahlExemplare;
    private TableLayoutPanel m_TableLayoutPanelAllgemein;
    private FlowLayoutPanel m_FlowLayoutPanelAnzahl;
    private NumericUpDown m_NumericUpDownAnzahlExemplare;
    private TableLayoutPanel m_tableLayoutPanelExportPDF;
    private ComboBox m_ComboBoxPDFExport;
    private ExtendedLabel m_LabelPDFProfil;
    private TableLayoutPanel n_TableLayoutPanelPDFProfil;
    private TextBox m_TextBoxPDFProfil;
    private TableLayoutPanel m_Table;
    private Button m_ButtonPDFProfil;

    /// <summary>
    /// Extra font-height factor applied by Scale; it is 1 when FontScaling reports no scaling is
    /// needed.
    /// </summary>
    static double FactorFontHeight
    {
      get { return FontScaling.ScalingNeeded ? FontScaling.FactorFontHeight : 1; }
    }

    // Scalierung für UserControlBase Schrift groesser wegen AutoScrollMinSize
    public static Size Scale( Size val )
    {

      // Takes the screen device context to read the horizontal DPI, then releases it before
      // returning.
      IntPtr screen = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDC( (IntPtr)0 );
      double DpiFactor = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps( screen, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.LOGPIXELSX ) / 96d;
      Torderel.Framework.Interop.WinApi.Graphics.Gdi.ReleaseDC( (IntPtr)0, screen );
      
      // At 120 DPI with no font scaling, the factor is 1.25, so Scale(180, 290) yields 225 x 362;
      // fractions are truncated.
      return new Size( (int)( DpiFactor * FactorFontHeight * val.Width ), (int)( DpiFactor * FactorFontHeight * val.Height ) );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PrintPropertyView"/> class.
    /// </summary>
    public PrintPropertyView([ServiceDependency]IExtendedPresentationManager extendedPresentationManager, [ServiceDependency]IResourceDataManager resourceDataManager)
    {
      this.m_ExtendedPresentationManager = extendedPresentationManager;
      this.m_ResourceDataManager = resourceDataManager;

      // The copies panel is hidden here and only shown later if Controller.AnzahlVisible allows
      // it, once the PDF content is activated.
      InitializeComponent();

      // Anzahl der Exemplare ausblenden
      this.m_FlowLayoutPanelAnzahl.Visible = false;

      // Anpassung für Groessere Schrift beruecksichtigen
      this.AutoScrollMinSize = Scale( new Size( 180, 290 ) );


      // Entering the view moves focus to the layout/printer button.
      this.Enter += new EventHandler( this.PrintPropertyView_Enter );
    }

    protected override void Dispose( bool disposing )
    {
      // The IsDisposed check keeps a second disposing call from repeating the cleanup.
      if( disposing && !IsDisposed )
      {
        if( this.m_AxParamMan != null )
        {
          this.m_AxParamMan.Dispose();
          this.m_AxParamMan = null;
        }

        if( this.m_PDFManager != null )
        {
          this.m_PDFManager = null;
        }

        // Übergrebene udm_PaneDisplayed beim DockContainer wegnehmen
        if( this.m_UltraDockManager != null )
        {
          this.m_UltraDockManager.PaneDisplayed -= new PaneDisplayedEventHandler( this.udm_PaneDisplayed );
          this.m_UltraDockManager = null;
        }

        // Removes any still-armed idle handler so Application.Idle no longer holds a reference to
        // this view.
        System.Windows.Forms.Application.Idle -= new EventHandler( this.Application_IdleQueryStatus );
      }

      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region IExtendedFocus
    /// <summary>
    /// The view reads JobDefinition, WorkItem, OneReport and AnzahlVisible from the controller and
    /// calls Fire after every setting it changes.
    /// </summary>
    [CreateNew]
    public PrintPropertyController Controller { get; set; }

    #region interface ISmartPartInfoProvider

    /// <summary>
    /// Holds the single SmartPartInfo titled PrintPropertyView that is added in
    /// InitializeComponent.
    /// </summary>
    private SmartPartInfoProvider infoProvider;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="smartPartInfoType"></param>
    /// <returns></returns>
    public ISmartPartInfo GetSmartPartInfo( Type smartPartInfoType )
    {
      return this.infoProvider.GetSmartPartInfo( smartPartInfoType );
    }

    public event EventHandler RefreshSmartPartInfo;

    private void FireRefreshSmartPartInfo()
    {
      // Copying to a local makes the null check and the call use the same delegate, even if a
      // subscriber detaches in between.
      EventHandler handler = this.RefreshSmartPartInfo;
      if( handler != null )
      {
        handler( this, EventArgs.Empty );
      }
    }

    #endregion
    #endregion

    private void PrintPropertyView_Enter( object sender, EventArgs e )
    {
      if( this.m_ButtonLayoutDrucker != null && this.m_ButtonLayoutDrucker.IsHandleCreated )
        this.m_ButtonLayoutDrucker.Select();
    }
    #region Activate
    /// <summary>
    /// Eventuell one_Time_Initialisation
    /// </summary>
    protected override void OnLoaded( EventArgs e )
    {
      base.OnLoaded( e );

      // Wenn es sich um eine DockPane handelt auf PaneDisplayed reagieren
      Control parent = this as Control;
      // Walks up the parent chain to find the hosting DockableWindow. It subscribes to its dock
      // manager's PaneDisplayed only if no manager was stored yet. Otherwise the walk continues to
      // the top.
      while( parent != null )
      {
        DockableWindow dockableWindow = parent as DockableWindow;
        if( dockableWindow != null )
        {
          if( this.m_UltraDockManager == null )
          {
            this.m_UltraDockManager = dockableWindow.MainUIElement.UltraControl as UltraDockManager;
            this.m_UltraDockManager.PaneDisplayed += new PaneDisplayedEventHandler( udm_PaneDisplayed );
            break;
          }
        }
        parent = parent.Parent;
      }

      // Arms the deferred activation; the actual PDF setup waits for idle so Controller.WorkItem
      // and JobDefinition can be set first.
      this.ActivateContent();
    }

    private void ActivateContent()
    {
      // Once a PDF manager has been obtained, further activations do nothing.
      if( this.m_PDFManager == null )
      {
        this.m_ActivateCounter = 0;
        System.Windows.Forms.Application.Idle -= new EventHandler( this.Application_IdleQueryStatus );
        // Removing a handler that is not subscribed has no effect, so removing before adding
        // leaves exactly one subscription however often this runs.
        System.Windows.Forms.Application.Idle -= new EventHandler( this.Application_IdleQueryStatus );   //zweimal vorsorglich, vorher immer doppelt
        System.Windows.Forms.Application.Idle += new EventHandler( this.Application_IdleQueryStatus );
        // Remembers the arming thread; the idle handler ignores idle events raised on any other
        // thread.
        this.m_IdleThread = System.Threading.Thread.CurrentThread;
      }
    }

    /// <summary>The thread whose idle the view waits for (the one that activated it).</summary>
    private System.Threading.Thread m_IdleThread;

    void ActivateContentInternal()
    {
      if( this.m_PDFManager == null )
      {
        // If InitPDF leaves m_PDFManager null, the next ActivateContent arms the idle handler
        // again and the setup is retried.
        this.InitPDF();

        if( this.m_ComboBoxPDFExport != null )
        {
          // The export-mode combo is hidden when the controller reports a single report.
          this.m_ComboBoxPDFExport.Visible = !Controller.OneReport;
        }

        if( this.m_FlowLayoutPanelAnzahl != null )
        {
          this.m_FlowLayoutPanelAnzahl.Visible = Controller.AnzahlVisible;
        }



        this.m_ComboBoxPDFExport.Visible = !Controller.OneReport;           //für Einzeldoku (versichert)
        this.m_FlowLayoutPanelAnzahl.Visible = Controller.AnzahlVisible;

        if( ActionManager != null && WorkItem != null && WorkItem.Parent != null )
        {
          // Has the action manager query the status of the parent work item's actions once the
          // panel content is set up.
          ActionManager.QueryStatus( WorkItem.Parent );
        }
      }
    }

    int m_ActivateCounter = 0;
    void Application_IdleQueryStatus( object sender, EventArgs e ) //IdleHandler - OnActivate hat nicht funktioniert
    {
      // Mono raises Application.Idle on every thread that runs a message loop (also a wait dialog's own thread):
      // the view waits for the idle of its own thread.
      if( this.m_IdleThread != System.Threading.Thread.CurrentThread )
        return;
      // Unsubscribes first so the handler runs once per arming. If the controller is not ready
      // yet, nothing happens until the next visibility change, load or pane display arms it again.
      System.Windows.Forms.Application.Idle -= new EventHandler( this.Application_IdleQueryStatus );
      try
      {
        // erst wenn WorkItem und JobDefinition gesetzt sind
        if( Controller.WorkItem == null || Controller.JobDefinition == null )
          return;
        ActivateContentInternal();
      }
      catch( Exception ex )
      {
        // Errors, including the one InitPDF rethrows, are traced here and not passed on to the
        // message loop.
        Helper.TraceError( ReportsOPCodes.PresentationCommon, ex );
      }
    }

    protected override void OnVisibleChanged( EventArgs e )
    {
      base.OnVisibleChanged( e );
      // Every show or hide arms the deferred activation while no PDF manager is set.
      this.ActivateContent();
    }

    // Übergrebene udm_PaneDisplayed beim DockContainer wegnehmen
    void udm_PaneDisplayed( object sender, PaneDisplayedEventArgs e )
    {
      // Reacts only when the displayed pane's first child control is this view's parent, meaning
      // the pane that hosts this view.
      if( base.Parent == null || e.Pane == null || e.Pane.Control == null || e.Pane.Control.Controls.Count < 1 )
        return;
      if( e.Pane.Control.Controls[ 0 ] == base.Parent )
        this.ActivateContent();
    }
    #endregion

    private void m_ButtonLayoutDrucker_Click( object sender, EventArgs e )
    {
      // The layout/printer action is looked up by name on the root work item; the controller is
      // notified whether or not the action exists.
      IActionManager actionManager = this.WorkItem.RootWorkItem.Services.Get<IActionManager>();
      IAction action = actionManager.GetAction( "Torderel.Irw.SystemComponents.Reports.ShowLayoutUndDrucker" );
      if( action != null )
        action.Execute();
      Controller.Fire();
    }

    private void m_NumericUpDownAnzahlExemplare_ValueChanged( object sender, EventArgs e )
    {
      if( Controller.JobDefinition.PrintManager != null )
      {
        // The spin box is limited to 1..20 in InitializeComponent, so AnzahlDruck receives a value
        // in that range.
        Controller.JobDefinition.PrintManager.Settings.AnzahlDruck = Convert.ToInt32( this.m_NumericUpDownAnzahlExemplare.Value );
        Controller.Fire();
      }
    }

    private void m_ComboBoxPDFExport_SelectedIndexChanged( object sender, EventArgs e )
    {
      if( Controller.JobDefinition != null && Controller.JobDefinition.PrintManager != null && Controller.JobDefinition.PrintManager.Settings != null )
      {
        // Stores the combo index: 0 individual documents, 1 one document per package, 2 one
        // document across packages.
        Controller.JobDefinition.PrintManager.Settings.PDFExportGesamtDoku = this.m_ComboBoxPDFExport.SelectedIndex;
        Controller.Fire();
      }
    }

    #region PDF
    private void InitPDF()
    {
      try
      {
        // The PDF parameter manager is taken from the print manager itself if it implements
        // IPrintManagerBase, else from its ManagerBase.
        IPrintManagerBase printManagerBase = Controller.JobDefinition.PrintManager as IPrintManagerBase;
        if( printManagerBase != null )
        {
          m_PDFManager = printManagerBase.PDFParamManager as TORDEREL.PDFIntegration.Interop.PDFDirectorBase.IPDFParamManager;
        }
        else
        {
          if( Controller.JobDefinition.PrintManager != null )
          {
            IPrintManagerBase printManagerBase2 = Controller.JobDefinition.PrintManager.ManagerBase as IPrintManagerBase;
            if( printManagerBase2 != null )
            {
              m_PDFManager = printManagerBase2.PDFParamManager as TORDEREL.PDFIntegration.Interop.PDFDirectorBase.IPDFParamManager;
            }
          }
        }
      }
      catch( Exception ex )
      {
        Helper.TraceError( ReportsOPCodes.PresentationCommon, ex );
      }

      try
      {
        if( this.m_PDFManager != null )
        {
          #region PDFExport, Gesamtdateien
          // The item order must match the index meanings stored in PDFExportGesamtDoku.
          this.m_ComboBoxPDFExport.Items.Add( "Einzeldokumente" );
          this.m_ComboBoxPDFExport.Items.Add( "Ein Gesamtdokument (pro Paket)" );
          this.m_ComboBoxPDFExport.Items.Add( "Ein Gesamtdokument (paketübergreifend)" );

          IProgrammEinstellungenService programmEinstellungen = this.WorkItem.Services.Get<IProgrammEinstellungenService>();
          OptionenAusgebenUserSettings programmEinstellungenOAS = programmEinstellungen.GetUserSettings<OptionenAusgebenUserSettings>( "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAusgeben" );
          // Setting SelectedIndex raises SelectedIndexChanged, which copies the user's stored
          // export mode into the job settings and calls Controller.Fire.
          this.m_ComboBoxPDFExport.SelectedIndex = programmEinstellungenOAS.ComboBoxPdfexportGesamtDoku;
          this.SetPDFText( programmEinstellungenOAS.BtnPdfAuswahlId );

          #endregion
        }
      }
      catch( Exception ex )
      {
        Helper.TraceError( ReportsOPCodes.PresentationCommon, ex );
        // Rethrown to the idle handler, which traces it; m_PDFManager may already be set at that
        // point, so activation is not retried.
        throw;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="selParamID"></param>
    private void SetPDFText( int selParamID )
    {
      // Resolves the profile ID to its display object; the text box shows its name and the job
      // settings receive the same ID.
      object currentDisplay = m_PDFManager.GetParamDisplayFromID( selParamID );
      string display = ((TORDEREL.PDFIntegration.Interop.PDFDirectorBase.IPDFParamDisplay)currentDisplay).DisplayName;
      m_TextBoxPDFProfil.Text = display;
      if( Controller.JobDefinition != null && Controller.JobDefinition.PrintManager != null )
        Controller.JobDefinition.PrintManager.Settings.PdfParamSetID = selParamID;	//die innere ID wird gesetzt

    }

    // initFocus 
    public int GetFocusedControl()
    {
      // Reports a single focus target; HasFocus and ChangeFocusControl ignore the index and always
      // refer to the layout/printer button.
      return 1;
    }

    public bool HasFocus( int focusControl )
    {
      return ( this.m_ButtonLayoutDrucker != null && this.m_ButtonLayoutDrucker.IsHandleCreated && this.m_ButtonLayoutDrucker.Focused );
    }

    public bool CanFocusChange( int focusControl )
    {
      return true;
    }

    public void ChangeFocusControl( int focusControl, ControlFocusStatus focusStatus )
    {
      if( this.m_ButtonLayoutDrucker != null && this.m_ButtonLayoutDrucker.IsHandleCreated )
        this.m_ButtonLayoutDrucker.Select();
    }
    #endregion

    private void ButtonPDFProfil_Click( object sender, EventArgs e )
    {
      try
      {
        IProgrammEinstellungenService programmEinstellungen = this.WorkItem.Services.Get<IProgrammEinstellungenService>();
        OptionenAusgebenUserSettings programmEinstellungenOAS = programmEinstellungen.GetUserSettings<OptionenAusgebenUserSettings>( "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAusgeben" );

        if( this.m_AxParamMan == null )
        {
          // Created only on the first click; it is sized 1x1 and parented to the profile button.
          // CreateControl creates it before the parameter calls below.
          this.m_AxParamMan = new TORDEREL.PDFIntegration.AxInterop.PDFParamMan.AxPDFParamMan();

          this.m_AxParamMan.Name = "m_AxParamMan";
          this.m_AxParamMan.Size = new System.Drawing.Size( 1, 1 );
          this.m_AxParamMan.TabIndex = 0;
          this.m_AxParamMan.Parent = this.m_ButtonPDFProfil;
          this.m_AxParamMan.CreateControl();
        }
        if( this.m_AxParamMan != null )
        {
          this.m_AxParamMan.SetPDFParamManager( m_PDFManager );

          // The dialog starts from the user's stored profile ID, not the one last chosen in this
          // view.
          this.m_AxParamMan.SetDefaultParamID( programmEinstellungenOAS.BtnPdfAuswahlId );
          int intSelParamID;
          this.m_AxParamMan.GetSelectedParamID( out intSelParamID );

          //nDisplayFlags
          short nDisplayFlags = 0;		//war vorher Null - bleibt so!
          // The selection is read after the dialog closes; that ID is shown and written to the job
          // settings, and then the controller is notified.
          this.m_AxParamMan.DisplayDialog( ref nDisplayFlags );
          this.m_AxParamMan.GetSelectedParamID( out intSelParamID );
          this.m_AxParamMan.Visible = false;
          this.SetPDFText( intSelParamID );
          Controller.Fire();
        }
      }
      catch( Exception ex )
      {
        Helper.TraceError( ReportsOPCodes.PresentationCommon, ex );
      }
    }

    /// <summary>
    /// Builds the layout: an info label, an "Allgemein" group holding the layout/printer button and
    /// a copies spin box (1..20, default 1), and a "PDF-Export" group holding the export-mode
    /// combo, the profile button and a read-only profile name box. It also registers the
    /// SmartPartInfo and wires the click and change handlers.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( PrintPropertyView ) );
      this.smartPartInfo1 = new SmartPartInfo();
      this.infoProvider = new SmartPartInfoProvider();
      this.m_LabelInfo = new ExtendedLabel();
      this.m_GroupBoxAllgemein = new ExtendedGroupBox();
      this.m_TableLayoutPanelAllgemein = new TableLayoutPanel();
      this.m_ButtonLayoutDrucker = new Button();
      this.m_FlowLayoutPanelAnzahl = new FlowLayoutPanel();
      this.m_LabelAnzahlExemplare = new ExtendedLabel();
      this.m_NumericUpDownAnzahlExemplare = new NumericUpDown();
      this.m_GroupBoxExportPDF = new ExtendedGroupBox();
      this.m_tableLayoutPanelExportPDF = new TableLayoutPanel();
      this.m_ComboBoxPDFExport = new ComboBox();
      this.n_TableLayoutPanelPDFProfil = new TableLayoutPanel();
      this.m_LabelPDFProfil = new ExtendedLabel();
      this.m_ButtonPDFProfil = new Button();
      this.m_TextBoxPDFProfil = new TextBox();
      this.m_Table = new TableLayoutPanel();
      this.m_GroupBoxAllgemein.SuspendLayout();
      this.m_TableLayoutPanelAllgemein.SuspendLayout();
      this.m_FlowLayoutPanelAnzahl.SuspendLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.m_NumericUpDownAnzahlExemplare ) ).BeginInit();
      this.m_GroupBoxExportPDF.SuspendLayout();
      this.m_tableLayoutPanelExportPDF.SuspendLayout();
      this.n_TableLayoutPanelPDFProfil.SuspendLayout();
      this.m_Table.SuspendLayout();
      this.SuspendLayout();
      // 
      // smartPartInfo1
      // 
      this.smartPartInfo1.Description = "";
      this.smartPartInfo1.Title = "PrintPropertyView";
      this.infoProvider.Items.Add( this.smartPartInfo1 );
      // 
      // m_LabelInfo
      // 
      this.m_LabelInfo.Dock = DockStyle.Fill;
      this.m_LabelInfo.Location = new Point( 5, 5 );
      this.m_LabelInfo.Margin = new Padding( 5 );
      this.m_LabelInfo.Name = "m_LabelInfo";
      this.m_LabelInfo.Size = new Size( 159, 43 );
      this.m_LabelInfo.TabIndex = 0;
      this.m_LabelInfo.Text = "Diese Einstellungen können temporär geändert werden";
      this.m_LabelInfo.TextAlign = Alignment.Left;
      this.m_LabelInfo.VerticalAlign = Torderel.Framework.Windows.Controls.VerticalAlignment.Top;
      // 
      // m_GroupBoxAllgemein
      // 
      this.m_GroupBoxAllgemein.AutoSize = true;
      this.m_GroupBoxAllgemein.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.m_GroupBoxAllgemein.Controls.Add( this.m_TableLayoutPanelAllgemein );
      this.m_GroupBoxAllgemein.Dock = DockStyle.Fill;
      this.m_GroupBoxAllgemein.Location = new Point( 5, 58 );
      this.m_GroupBoxAllgemein.Margin = new Padding( 5 );
      this.m_GroupBoxAllgemein.Name = "m_GroupBoxAllgemein";
      this.m_GroupBoxAllgemein.Padding = new Padding( 5 );
      this.m_GroupBoxAllgemein.Size = new Size( 159, 105 );
      this.m_GroupBoxAllgemein.TabIndex = 1;
      this.m_GroupBoxAllgemein.Text = "Allgemein";
      // 
      // m_TableLayoutPanelAllgemein
      // 
      this.m_TableLayoutPanelAllgemein.AutoSize = true;
      this.m_TableLayoutPanelAllgemein.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.m_TableLayoutPanelAllgemein.ColumnCount = 1;
      this.m_TableLayoutPanelAllgemein.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 100F ) );
      this.m_TableLayoutPanelAllgemein.Controls.Add( this.m_ButtonLayoutDrucker, 0, 0 );
      this.m_TableLayoutPanelAllgemein.Controls.Add( this.m_FlowLayoutPanelAnzahl, 0, 1 );
      this.m_TableLayoutPanelAllgemein.Dock = DockStyle.Fill;
      this.m_TableLayoutPanelAllgemein.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
      this.m_TableLayoutPanelAllgemein.Location = new Point( 5, 18 );
      this.m_TableLayoutPanelAllgemein.Name = "m_TableLayoutPanelAllgemein";
      this.m_TableLayoutPanelAllgemein.Padding = new Padding( 0, 0, 0, 15 );
      this.m_TableLayoutPanelAllgemein.RowCount = 2;
      this.m_TableLayoutPanelAllgemein.RowStyles.Add( new RowStyle() );
      this.m_TableLayoutPanelAllgemein.RowStyles.Add( new RowStyle() );
      this.m_TableLayoutPanelAllgemein.Size = new Size( 149, 82 );
      this.m_TableLayoutPanelAllgemein.TabIndex = 2;
      // 
      // m_ButtonLayoutDrucker
      // 
      this.m_ButtonLayoutDrucker.Anchor = AnchorStyles.Left;
      this.m_ButtonLayoutDrucker.AutoSize = true;
      this.m_ButtonLayoutDrucker.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.m_ButtonLayoutDrucker.Location = new Point( 3, 3 );
      this.m_ButtonLayoutDrucker.Name = "m_ButtonLayoutDrucker";
      this.m_ButtonLayoutDrucker.Size = new Size( 111, 23 );
      this.m_ButtonLayoutDrucker.TabIndex = 1;
      this.m_ButtonLayoutDrucker.Text = "Layout und Drucker";
      this.m_ButtonLayoutDrucker.UseVisualStyleBackColor = true;
      this.m_ButtonLayoutDrucker.Click += new EventHandler( this.m_ButtonLayoutDrucker_Click );
      // 
      // m_FlowLayoutPanelAnzahl
      // 
      this.m_FlowLayoutPanelAnzahl.AutoSize = true;
      this.m_FlowLayoutPanelAnzahl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.m_FlowLayoutPanelAnzahl.Controls.Add( this.m_LabelAnzahlExemplare );
      this.m_FlowLayoutPanelAnzahl.Controls.Add( this.m_NumericUpDownAnzahlExemplare );
      this.m_FlowLayoutPanelAnzahl.Dock = DockStyle.Fill;
      this.m_FlowLayoutPanelAnzahl.FlowDirection = FlowDirection.TopDown;
      this.m_FlowLayoutPanelAnzahl.Location = new Point( 3, 32 );
      this.m_FlowLayoutPanelAnzahl.Name = "m_FlowLayoutPanelAnzahl";
      this.m_FlowLayoutPanelAnzahl.Size = new Size( 143, 45 );
      this.m_FlowLayoutPanelAnzahl.TabIndex = 1;
      this.m_FlowLayoutPanelAnzahl.WrapContents = false;
      // 
      // m_LabelAnzahlExemplare
      // 
      this.m_LabelAnzahlExemplare.AutoSize = true;
      this.m_LabelAnzahlExemplare.Location = new Point( 3, 3 );
      this.m_LabelAnzahlExemplare.Name = "m_LabelAnzahlExemplare";
      this.m_LabelAnzahlExemplare.Size = new Size( 94, 13 );
      this.m_LabelAnzahlExemplare.TabIndex = 0;
      this.m_LabelAnzahlExemplare.Text = "Anzahl Exemplare:";
      // 
      // m_NumericUpDownAnzahlExemplare
      // 
      this.m_NumericUpDownAnzahlExemplare.Location = new Point( 3, 22 );
      this.m_NumericUpDownAnzahlExemplare.Maximum = new decimal( new int[] { 20, 0, 0, 0 } );
      this.m_NumericUpDownAnzahlExemplare.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
      this.m_NumericUpDownAnzahlExemplare.Name = "m_NumericUpDownAnzahlExemplare";
      this.m_NumericUpDownAnzahlExemplare.Size = new Size( 51, 20 );
      this.m_NumericUpDownAnzahlExemplare.TabIndex = 2;
      this.m_NumericUpDownAnzahlExemplare.Value = new decimal( new int[] { 1, 0, 0, 0 } );
      this.m_NumericUpDownAnzahlExemplare.ValueChanged += new EventHandler( this.m_NumericUpDownAnzahlExemplare_ValueChanged );
      // 
      // m_GroupBoxExportPDF
      // 
      this.m_GroupBoxExportPDF.AutoSize = true;
      this.m_GroupBoxExportPDF.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.m_GroupBoxExportPDF.Controls.Add( this.m_tableLayoutPanelExportPDF );
      this.m_GroupBoxExportPDF.Dock = DockStyle.Fill;
      this.m_GroupBoxExportPDF.Location = new Point( 5, 173 );
      this.m_GroupBoxExportPDF.Margin = new Padding( 5 );
      this.m_GroupBoxExportPDF.Name = "m_GroupBoxExportPDF";
      this.m_GroupBoxExportPDF.Padding = new Padding( 5 );
      this.m_GroupBoxExportPDF.Size = new Size( 159, 130 );
      this.m_GroupBoxExportPDF.TabIndex = 2;
      this.m_GroupBoxExportPDF.Text = "PDF-Export";
      // 
      // m_tableLayoutPanelExportPDF
      // 
      this.m_tableLayoutPanelExportPDF.AutoSize = true;
      this.m_tableLayoutPanelExportPDF.ColumnCount = 1;
      this.m_tableLayoutPanelExportPDF.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 100F ) );
      this.m_tableLayoutPanelExportPDF.Controls.Add( this.m_ComboBoxPDFExport, 0, 0 );
      this.m_tableLayoutPanelExportPDF.Controls.Add( this.n_TableLayoutPanelPDFProfil, 0, 1 );
      this.m_tableLayoutPanelExportPDF.Controls.Add( this.m_TextBoxPDFProfil, 0, 2 );
      this.m_tableLayoutPanelExportPDF.Dock = DockStyle.Fill;
      this.m_tableLayoutPanelExportPDF.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
      this.m_tableLayoutPanelExportPDF.Location = new Point( 5, 18 );
      this.m_tableLayoutPanelExportPDF.Name = "m_tableLayoutPanelExportPDF";
      this.m_tableLayoutPanelExportPDF.RowCount = 3;
      this.m_tableLayoutPanelExportPDF.RowStyles.Add( new RowStyle() );
      this.m_tableLayoutPanelExportPDF.RowStyles.Add( new RowStyle() );
      this.m_tableLayoutPanelExportPDF.RowStyles.Add( new RowStyle() );
      this.m_tableLayoutPanelExportPDF.Size = new Size( 149, 107 );
      this.m_tableLayoutPanelExportPDF.TabIndex = 0;
      // 
      // m_ComboBoxPDFExport
      // 
      this.m_ComboBoxPDFExport.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.m_ComboBoxPDFExport.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_ComboBoxPDFExport.FormattingEnabled = true;
      this.m_ComboBoxPDFExport.Location = new Point( 3, 3 );
      this.m_ComboBoxPDFExport.Name = "m_ComboBoxPDFExport";
      this.m_ComboBoxPDFExport.Size = new Size( 143, 21 );
      this.m_ComboBoxPDFExport.TabIndex = 3;
      this.m_ComboBoxPDFExport.SelectedIndexChanged += new EventHandler( this.m_ComboBoxPDFExport_SelectedIndexChanged );
      // 
      // n_TableLayoutPanelPDFProfil
      // 
      this.n_TableLayoutPanelPDFProfil.AutoSize = true;
      this.n_TableLayoutPanelPDFProfil.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.n_TableLayoutPanelPDFProfil.ColumnCount = 2;
      this.n_TableLayoutPanelPDFProfil.ColumnStyles.Add( new ColumnStyle() );
      this.n_TableLayoutPanelPDFProfil.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 100F ) );
      this.n_TableLayoutPanelPDFProfil.ColumnStyles.Add( new ColumnStyle( SizeType.Absolute, 20F ) );
      this.n_TableLayoutPanelPDFProfil.Controls.Add( this.m_LabelPDFProfil, 0, 0 );
      this.n_TableLayoutPanelPDFProfil.Controls.Add( this.m_ButtonPDFProfil, 1, 0 );
      this.n_TableLayoutPanelPDFProfil.Dock = DockStyle.Fill;
      this.n_TableLayoutPanelPDFProfil.Location = new Point( 3, 30 );
      this.n_TableLayoutPanelPDFProfil.Name = "n_TableLayoutPanelPDFProfil";
      this.n_TableLayoutPanelPDFProfil.RowCount = 1;
      this.n_TableLayoutPanelPDFProfil.RowStyles.Add( new RowStyle( SizeType.Percent, 100F ) );
      this.n_TableLayoutPanelPDFProfil.Size = new Size( 143, 30 );
      this.n_TableLayoutPanelPDFProfil.TabIndex = 1;
      // 
      // m_LabelPDFProfil
      // 
      this.m_LabelPDFProfil.Anchor = AnchorStyles.None;
      this.m_LabelPDFProfil.AutoSize = true;
      this.m_LabelPDFProfil.Location = new Point( 3, 8 );
      this.m_LabelPDFProfil.Name = "m_LabelPDFProfil";
      this.m_LabelPDFProfil.Size = new Size( 57, 13 );
      this.m_LabelPDFProfil.TabIndex = 0;
      this.m_LabelPDFProfil.Text = "PDF-Profil:";
      // 
      // m_ButtonPDFProfil
      // 
      this.m_ButtonPDFProfil.Dock = DockStyle.Left;
      this.m_ButtonPDFProfil.Image = ( (Image)( resources.GetObject( "m_ButtonPDFProfil.Image" ) ) );
      this.m_ButtonPDFProfil.Location = new Point( 69, 3 );
      this.m_ButtonPDFProfil.Name = "m_ButtonPDFProfil";
      this.m_ButtonPDFProfil.Size = new Size( 24, 24 );
      this.m_ButtonPDFProfil.TabIndex = 1;
      this.m_ButtonPDFProfil.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.m_ButtonPDFProfil.UseVisualStyleBackColor = true;
      this.m_ButtonPDFProfil.Click += new EventHandler( this.ButtonPDFProfil_Click );
      // 
      // m_TextBoxPDFProfil
      // 
      this.m_TextBoxPDFProfil.Dock = DockStyle.Fill;
      this.m_TextBoxPDFProfil.Enabled = false;
      this.m_TextBoxPDFProfil.Location = new Point( 3, 66 );
      this.m_TextBoxPDFProfil.Name = "m_TextBoxPDFProfil";
      this.m_TextBoxPDFProfil.Size = new Size( 143, 20 );
      this.m_TextBoxPDFProfil.TabIndex = 4;
      this.m_TextBoxPDFProfil.WordWrap = false;
      // 
      // m_Table
      // 
      this.m_Table.ColumnStyles.Add( new ColumnStyle() );
      this.m_Table.Controls.Add( this.m_GroupBoxExportPDF, 0, 2 );
      this.m_Table.Controls.Add( this.m_LabelInfo, 0, 0 );
      this.m_Table.Controls.Add( this.m_GroupBoxAllgemein, 0, 1 );
      this.m_Table.Dock = DockStyle.Fill;
      this.m_Table.Location = new Point( 7, 7 );
      this.m_Table.Name = "m_Table";
      this.m_Table.RowCount = 1;
      this.m_Table.RowStyles.Add( new RowStyle() );
      this.m_Table.RowStyles.Add( new RowStyle() );
      this.m_Table.RowStyles.Add( new RowStyle() );
      this.m_Table.Size = new Size( 153, 308 );
      this.m_Table.TabIndex = 3;
      // 
      // PrintPropertyView
      // 
      this.AutoScroll = true;
      this.AutoSize = true;
      this.Controls.Add( this.m_Table );
      this.Name = "PrintPropertyView";
      this.Padding = new Padding( 7 );
      this.Size = new Size( 167, 322 );
      this.m_GroupBoxAllgemein.ResumeLayout( false );
      this.m_GroupBoxAllgemein.PerformLayout();
      this.m_TableLayoutPanelAllgemein.ResumeLayout( false );
      this.m_TableLayoutPanelAllgemein.PerformLayout();
      this.m_FlowLayoutPanelAnzahl.ResumeLayout( false );
      this.m_FlowLayoutPanelAnzahl.PerformLayout();
      ( (System.ComponentModel.ISupportInitialize)( this.m_NumericUpDownAnzahlExemplare ) ).EndInit();
      this.m_GroupBoxExportPDF.ResumeLayout( false );
      this.m_GroupBoxExportPDF.PerformLayout();
      this.m_tableLayoutPanelExportPDF.ResumeLayout( false );
      this.m_tableLayoutPanelExportPDF.PerformLayout();
      this.n_TableLayoutPanelPDFProfil.ResumeLayout( false );
      this.n_TableLayoutPanelPDFProfil.PerformLayout();
      this.m_Table.ResumeLayout( false );
      this.m_Table.PerformLayout();
      this.ResumeLayout( false );
    }
  }
}
