/*
 * Runs a modal report-list dialog that works as an open or a save-as picker and manages the listed
 * report definitions. The constructor defers setup to CreateControlComplete. There, ViewStartup
 * resolves column positions, builds a list-browser grid bound to the controller's first DataTable
 * and fills the name field. The Loaded handler then marks the view ready, hooks form closing and
 * builds the context menu. Copy, rename, delete, import and export change no data here: each
 * publishes a work-item event with a guid, name or path payload, and some then reselect a row by
 * looking it up again. EnableDisableControls recomputes the buttons after selection, text or
 * rename changes, and OK or Cancel write the chosen name and guid list back to the controller.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
  using Torderel.Framework;
  using Torderel.Framework.ActionModel;
  using Torderel.Framework.Diagnostics;
  using Torderel.Framework.EventModel;
  using Torderel.Framework.ObjectBuilder;
  using Torderel.Framework.PresentationModel;
  using Torderel.Framework.PresentationModel.CommandBars;
  using Torderel.Framework.PresentationModel.Help;
  using Torderel.Framework.PresentationModel.SmartParts;
  using Torderel.Framework.Windows.Controls;
  using Torderel.Framework.Windows.Forms;
  using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;
  using Torderel.Irw.SystemComponents.Reports.Kernel;
  using Torderel.Irw.Windows.Forms.ViewBinding;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Windows.Forms;

  /// <summary>
  /// A user control that also answers smart-part info requests. The host can read the window title,
  /// modality and the accept and cancel buttons from windowSmartPartInfo1, which
  /// InitializeComponent configures.
  /// </summary>
  [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.RdlFileSmartPart")]
  [ActionContext("View")]
  public class RdlFileView : UserControlBase, ISmartPartInfoProvider
  {
    // NICHT localizable constanten....
    private const String RDLfilter = @"Reports|*.rdl;*.rdlc|Report Container|*.rbin";
    /// <summary>
    /// Copy prefixes used by GetVorschlagsNamen. The first copy gets COPY_OF in front of the name,
    /// and later ones put a counter between COPY_N_OF_ANFANG and COPY_N_OF_ENDE, for example "Kopie
    /// von Bericht" and then "Kopie (2) von Bericht". Existing prefixes of either form are stripped
    /// before a new candidate is built.
    /// </summary>
    private const String COPY_OF = "Kopie von ";
    private const String COPY_N_OF_ANFANG = "Kopie (";
    private const String COPY_N_OF_ENDE = ") von ";

    /// <summary>
    /// Dialog style is never stored. GetDialogStyle derives it each time from mLabelName.Enabled.
    /// </summary>
    private enum EnumTypDialogStyle
    {
      EnumOeffnenDialog = 0,
      EnumSpeichenDialog = 1,
    }

    /// <summary>
    /// Created in ViewStartup with a fresh GUID string as its id. Its PlatformGrid becomes
    /// mListeDaten, so both fields refer to the same list.
    /// </summary>
    private IListBrowserSmartPart mSmartPartListBrowser;
    private ExtendedGrid mListeDaten;

    #region Table columns indices
    /// <summary>
    /// Column positions in DataTable, filled by InitIndexer by matching the controller's column
    /// names. An index whose name matches no column keeps its default of 0.
    /// </summary>
    private int IndexSpalteId { get; set; }
    private int IndexSpalteName { get; set; }
    private int IndexSpalteHerkunft { get; set; }
    private int IndexSpalteSize { get; set; }
    #endregion

    #region Listenverwaltung
    /// <summary>
    /// Guids of the rows selected at the last selection change. The OK handler hands this list to
    /// the controller; it stays null until mListeDaten_SelectionChanged assigns it.
    /// </summary>
    private IList<String> ListSelectedItemsGuid { get; set; }

    private Char HerkunftAktuellAusgewaehlt { get; set; }

    /// <summary>
    /// Set true only in RdlFileView_Loaded. Until then EnableDisableControls returns at once, so
    /// selection events raised while the grid is bound during startup leave the buttons untouched.
    /// </summary>
    private Boolean IsViewLoaded { get; set; }
    #endregion

    #region Report Renaming
    /// <summary>
    /// Name of the row when editing began. AktionReportRenameEnd compares the edited text with it
    /// to decide whether anything changed.
    /// </summary>
    private String ReportRenameOrginalName { get; set; }

    /// <summary>
    /// Bei Aktives Umbenennen enthält diese Eigenschaft die bearbeitete Zeile, sonst 'null'
    /// </summary>
    private GridRow ReportRenameOrginalGridRow { get; set; }

    /// <summary>
    /// Bei Aktives Umbenennen enthält diese Eigenschaft den Wert 'true', sonst 'false'
    /// </summary>
    private Boolean IsReportRenameAktiv
    {
      get
      {
        // A rename counts as active exactly while the edited row is held. AktionReportRenameEnd
        // and AktionReportRenameEndMitReset both set it back to null.
        return ( null != this.ReportRenameOrginalGridRow );
      }
    }
    #endregion

    #region Property Shotcuts
    private DataTable DataTable
    {
      get
      {
        // The table is re-read from the controller on every access, so code that runs after a
        // published event sees whatever table the controller holds at that moment.
        return Controller.DatenListe.Tables[0];
      }
    }
    #endregion

    #region Konstruktor
    /// <summary>
    /// Only designer setup and info registration happen here. ViewStartup, which needs Controller
    /// and WorkItem, waits for the CreateControlComplete event.
    /// </summary>
    public RdlFileView()
    {
      Tracer.Information( TraceCategories.Default, "RdlFileView: ctor" );

      this.InitializeComponent();
      infoProvider.Items.Add( this.smartPartInfo1 );
      infoProvider.Items.Add( windowSmartPartInfo1 );

      this.CreateControlComplete += new EventHandler( this.RdlFileView_CreateControlComplete );
    }

    /// <summary>
    /// Undoes the two subscriptions this class makes: FormClosing on the parent form, hooked in
    /// RdlFileView_Loaded, and CreateControlComplete, hooked in the constructor. The IsDisposed
    /// check keeps a second dispose from unhooking again.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && !base.IsDisposed )
      {
        if( base.ParentForm != null )
        {
          base.ParentForm.FormClosing -= this.RdlFileView_FormClosing;
        }
        // Removing a newly built delegate works because delegate removal matches on target and
        // method, not on the delegate instance.
        this.CreateControlComplete -= new EventHandler( this.RdlFileView_CreateControlComplete );
      }

      if( disposing && ( components != null ) )
        components.Dispose();

      base.Dispose( disposing );
    }

    #endregion Konstruktor

    #region Controller

    /// <summary>
    /// Controller der Report-Liste.
    /// </summary>
    [CreateNew]
    public RdlFileController Controller { get; set; }

    #endregion Controller

    #region Implementation of ISmartPartInfoProvider

    /// <summary>
    /// The method is not supposed to directly be used in the Smart Part but exists in order to determine the Smart Part Information in a polymorphic fashion.
    /// </summary>
    /// <param name="smartPartInfoType">Type of SmartPartInformation the provider is requested for.</param>
    public ISmartPartInfo GetSmartPartInfo( Type smartPartInfoType )
    {
      // Delegates to infoProvider, which holds smartPartInfo1 and windowSmartPartInfo1; the
      // provider picks the one matching the requested type.
      return infoProvider.GetSmartPartInfo( smartPartInfoType );
    }


    /// <summary>
    /// Backing store of our Refresher event
    /// </summary>
    private EventHandler m_SmartPartInfoRefresher;

    /// <summary>
    /// Occurs when the Smart Part Information is requesting an update.
    /// </summary>
    public event EventHandler RefreshSmartPartInfo
    {
      // Lock-free add. It takes a snapshot of the current handler list and builds the combined
      // list. It installs the result only if the field still holds the snapshot; otherwise it
      // retries.
      add
      {
        EventHandler existingRefresher = m_SmartPartInfoRefresher;
        EventHandler combinedRefresher;
        do
        {
          combinedRefresher = existingRefresher;
          EventHandler refresherValue = value;
          EventHandler newRefresher = (EventHandler) Delegate.Combine( combinedRefresher, refresherValue );
          // CompareExchange returns the value it found. If that differs from the snapshot, another
          // thread changed the list in between, and the loop repeats using that fresh value.
          existingRefresher = System.Threading.Interlocked.CompareExchange<EventHandler>(
              ref m_SmartPartInfoRefresher, newRefresher, combinedRefresher );
        } while( (object) existingRefresher != (object) combinedRefresher );
      }
      // Same compare-and-swap loop as add, using Delegate.Remove. Removing a handler that was
      // never added leaves the list as it was.
      remove
      {
        EventHandler existingRefresher = m_SmartPartInfoRefresher;
        EventHandler combinedRefresher;
        do
        {
          combinedRefresher = existingRefresher;
          EventHandler refresherValue = value;
          EventHandler newRefresher = (EventHandler) Delegate.Remove( combinedRefresher, refresherValue );
          existingRefresher = System.Threading.Interlocked.CompareExchange<EventHandler>(
              ref m_SmartPartInfoRefresher, newRefresher, combinedRefresher );
        } while( (object) existingRefresher != (object) combinedRefresher );
      }
    }

    /// <summary>
    /// The window title is refreshed from DialogTitel before subscribers are called, so anything
    /// reading windowSmartPartInfo1 during the callback sees the current title. Without subscribers
    /// only the title changes.
    /// </summary>
    private void FireRefreshSmartPartInfo()
    {
      windowSmartPartInfo1.Title = Controller.DialogTitel;

      if( m_SmartPartInfoRefresher != null )
        m_SmartPartInfoRefresher( this, EventArgs.Empty );
    }
    #endregion Implementation of ISmartPartInfoProvider

    #region Events
    /// <summary>
    /// Five work-item-scoped events carry the user's actions, each raised with Controller.WorkItem
    /// as sender. Delete and import pass an IList&lt;String&gt; of guids or one file path. Copy,
    /// export and rename pass a SortedList&lt;Guid,String&gt; mapping one report guid to its new
    /// name or target path.
    /// </summary>
    [EventPublication( "Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.LoeschButton", PublicationScope.WorkItem )]
    public event EventHandler<DataEventArgs<Object>> EventRdlObjekteLoeschen;

    [EventPublication( "Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.ButtonKopieren", PublicationScope.WorkItem )]
    public event EventHandler<DataEventArgs<Object>> EventRdlObjekteKopieren;

    [EventPublication( "Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.ButtonExport", PublicationScope.WorkItem )]
    public event EventHandler<DataEventArgs<Object>> EventRdlObjekteExport;

    [EventPublication( "Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.ButtonImport", PublicationScope.WorkItem )]
    public event EventHandler<DataEventArgs<Object>> EventRdlObjekteImport;

    [EventPublication( "Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.ButtonRename", PublicationScope.WorkItem )]
    public event EventHandler<DataEventArgs<Object>> EventRdlObjekteRename;
    #endregion Events

    #region Aktionen
    /// <summary>
    /// One-time setup whose order matters. Column indices come first because every later step reads
    /// them. The results are reset to empty so closing without OK returns nothing. The grid is then
    /// configured, bound and sized, and the suggested name is filled in. The final
    /// EnableDisableControls call does nothing yet, because IsViewLoaded is still false.
    /// </summary>
    private void ViewStartup()
    {
      InitIndexer();

      // Anfangszeichen initialisieren
      this.Controller.SetResultName( "" );
      // An empty list, not null, so a caller reading the result before any OK sees no selected
      // items.
      this.Controller.SetResultListe( new List<String>( 0 ) );
      this.windowSmartPartInfo1.Title = this.Controller.DialogTitel;
      this.HerkunftAktuellAusgewaehlt = this.Controller.VorschlagsHerkunft;

      // ListBrowser
      this.mSmartPartListBrowser =
          this.Controller.WorkItemBase.SmartPartManager.AddNewSmartPart<IListBrowserSmartPart>( Guid.NewGuid().ToString(), base.WorkItem );
      // Only the name column is searched, so the browser's search box matches report names and
      // never ids, origins or sizes.
      this.mSmartPartListBrowser.SetSearchColumnKeys( new String[] { this.DataTable.Columns[ this.IndexSpalteName ].ColumnName } );
      this.mSmartPartListBrowser.FormattedSearchPrompt = "";
      this.mSmartPartListBrowser.AllowComplexSearch = false;
      this.mSmartPartListBrowser.AllowGroupBy = true;
      this.mSmartPartListBrowser.AllowComplexSearch = true;
      this.mSmartPartListBrowser.MultiSelect = true;
      this.mSmartPartListBrowser.ShowCheckBoxColumn = false;
      this.mSmartPartListBrowser.SelectionMode = Torderel.Framework.PresentationModel.SmartParts.SelectionMode.Single;

      // ExtendedGrid konfigurieren
      this.mListeDaten = this.mSmartPartListBrowser.PlatformGrid as ExtendedGrid;

      // Requires PlatformGrid to be an ExtendedGrid. Otherwise the cast above yields null and this
      // first member access throws.
      this.mListeDaten.OwnerWorkItem = base.WorkItem;
      this.mListeDaten.ShowContextMenuHeaders = true;
      this.mListeDaten.ReadOnly = true;
      this.mListeDaten.MultiSelect = true;
      this.mListeDaten.ResetColumnCaption = false;
      this.mListeDaten.PerformAutoSizeIncludeHeaders = true;
      this.mListeDaten.PerformAutoSizeType = PerformAutoSizeType.SortOrFilter;
      this.mListeDaten.ActiveCell = null;
      this.mListeDaten.ActiveRow = null;
      this.mListeDaten.AlphaNumericComparisonMode = AlphaNumericComparisonMode.BinaryComparison;
      this.mListeDaten.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.mListeDaten.BodyContextMenuKey = null;
      this.mListeDaten.CalcFrequency = CalcFrequency.Always;
      this.mListeDaten.DefaultSettingsContextKey = null;
      this.mListeDaten.DeferredCalculationsEnabled = false;
      this.mListeDaten.GotoSearchStrategy = null;
      this.mListeDaten.GridSettingsChanged = true;
      this.mListeDaten.GroupByRowContextMenuKey = null;
      this.mListeDaten.HeaderContextMenuKey = null;
      this.mListeDaten.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
      this.mListeDaten.Key = null;
      this.mListeDaten.Location = new System.Drawing.Point( 0, 0 );
      this.mListeDaten.Margin = new System.Windows.Forms.Padding( 0, 0, 3, 0 );
      this.mListeDaten.Name = "mListeDaten";
      this.mListeDaten.NoDataPrompt = "Keine Daten vorhanden";
      this.mListeDaten.OwnerWorkItem = null;
      this.mListeDaten.PrintTorderelIcon = false;
      this.mListeDaten.PrintFooter = false;
      this.mListeDaten.PrintHeader = false;
      this.mListeDaten.PrintOrientationLandscape = false;
      this.mListeDaten.ResetColumnCaption = true;
      this.mListeDaten.SelectedValue = null;
      this.mListeDaten.SimpleSearchProvider = null;
      this.mListeDaten.Size = new System.Drawing.Size( 503, 290 );
      this.mListeDaten.UniversalLayoutGridSettings = null;
      this.mListeDaten.UniversalLayoutGridSettingsContext = null;
      this.mListeDaten.UseCalcManager = false;
      this.mListeDaten.UseDefaultColors = true;
      this.mListeDaten.ValueMember = null;
      // The selection handler drives button state and the name field. The key, Enter and
      // BeforeExitEditMode handlers together finish or cancel an inline rename.
      this.mListeDaten.SelectionChanged += this.mListeDaten_SelectionChanged;
      this.mListeDaten.DoubleClickSelectedRow += this.mListeDaten_DoubleClickSelectedRow;
      this.mListeDaten.KeyDown += this.mListeDaten_KeyDown;
      this.mListeDaten.KeyPress += this.mListeDaten_KeyPress;
      this.mListeDaten.KeyCodeEnterSelectedRow += this.mListeDaten_KeyCodeEnterSelectedRow;
      this.mListeDaten.KeyCodeEnterSelectedCell += this.mListeDaten_KeyCodeEnterSelectedCell;
      this.mListeDaten.BeforeExitEditMode += this.mListeDaten_BeforeExitEditMode;

      // Side padding is removed and the workspace is docked into cell (0,0) of the list-and-button
      // table. Adding it there takes it out of the control collection the designer put it in.
      mWorkspaceListBrowser.Padding = new Padding( 0, mWorkspaceListBrowser.Padding.Top, 0, mWorkspaceListBrowser.Padding.Bottom );
      mWorkspaceListBrowser.Dock = DockStyle.Fill;
      this.mTableLayoutPanelListeUndButton.Controls.Add( this.mWorkspaceListBrowser, 0, 0 );
      this.mWorkspaceListBrowser.Show( this.mSmartPartListBrowser );

      // Tabellen initialisieren und anzeigen
      this.mListeDaten.DataSource = this.DataTable;
      // ValueMember is the id column, so SelectedValue reads and takes the id string;
      // SelectEintrag relies on this.
      this.mListeDaten.ValueMember = this.DataTable.Columns[ this.IndexSpalteId ].ColumnName;
      // The id column stays bound as ValueMember but is hidden and given zero width, so users see
      // only origin, name and size.
      this.mListeDaten.GetColumn( 0, this.IndexSpalteId ).Visible = false;
      this.mListeDaten.GetColumn( 0, this.IndexSpalteHerkunft ).Width = 60;
      this.mListeDaten.GetColumn( 0, this.IndexSpalteId ).Width = 0;
      this.mListeDaten.GetColumn( 0, this.IndexSpalteName ).Width = 250;
      this.mListeDaten.GetColumn( 0, this.IndexSpalteSize ).Width = 140;

      // Umschalter initialisieren
      this.mListeDaten.MultiSelect = this.Controller.ListeMultiSelect;

      // Vorsclages in Suchbox eintragen
      this.SetVorschlagsNamenInEingabefeld();

      // Bedienelemente freigeben bzw. sperren
      this.EnableDisableControls();
    }

    /// <summary>
    /// Liefert die Zeile der Report-Liste zur angegebenen Guid.
    /// </summary>
    /// <returns>Zeile oder null</returns>
    private DataRow GetDataRow( Guid oGuid )
    {
      // Compares Guid.ToString(), which gives the lowercase hyphenated form, with the stored id
      // string. A row whose id is stored in another letter case or format is therefore not found
      // and the method returns null.
      String s = oGuid.ToString();
      foreach( DataRow row in this.DataTable.Rows )
        if( s.Equals( this.GetListenItemGuid( row ) ) )
          return row;
      return null;
    }

    #region Datei Umbenennen

    /// <summary>
    /// Only the first selected row whose origin is not 'S' can be renamed. Storing the row makes
    /// IsReportRenameAktiv true, and the grid is made writable just for this edit. The refresh then
    /// disables copy, rename and delete until the edit ends.
    /// </summary>
    private void AktionReportRenameStart()
    {
      var oListeGridRows = GetSelectedRowsNichtStandard();
      if( oListeGridRows.Count == 0 )
        return;

      var oSelectedGridRow = oListeGridRows[ 0 ];
      var oColumn = this.mListeDaten.GetColumn( 0, this.IndexSpalteName );
      // The cell is looked up by the grid column's key, which is derived from the name column
      // index InitIndexer found.
      var oCell = oSelectedGridRow.GridCellsEx[ oColumn.Key ];

      this.ReportRenameOrginalName = GetListenItemName( oSelectedGridRow );
      this.ReportRenameOrginalGridRow = oSelectedGridRow;

      this.mListeDaten.ReadOnly = false;
      this.mListeDaten.StartEditMode( oCell );
      EnableDisableControls();
    }

    /// <summary>
    /// Reached from BeforeExitEditMode, the Enter handlers and FormClosing, so it can run more than
    /// once per edit. Edit mode is always left and the grid locked first. The null check then makes
    /// every call after the first return without publishing anything.
    /// </summary>
    private void AktionReportRenameEnd()
    {
      try
      {
        String Name = "";
        if( null != this.mListeDaten.ActiveCell )
        {
          Name = this.mListeDaten.ActiveCell.Text; // Text ist wesentlich schneller als Value
          // Keeps at most 99 characters, matching the name box's MaxLength; a 120-character entry
          // becomes its first 99 characters.
          if( Name.Length > 99 )
            Name = Name.Substring( 0, 99 );
        }

        this.mListeDaten.StopEditMode();
        this.mListeDaten.ReadOnly = true;

        if( null == this.ReportRenameOrginalGridRow )
        {
          return;
        }

        String NameAlt = (String) this.ReportRenameOrginalName.Clone();
        // Origin and guid are read from the row before the rename state is cleared below, because
        // clearing drops the only reference to the row.
        Char chHerkunft = GetListenItemHerkunft( this.ReportRenameOrginalGridRow );
        String sGuidAlt = GetListenItemGuid( this.ReportRenameOrginalGridRow );
        Guid oGuidReport = new Guid( GetListenItemGuid( this.ReportRenameOrginalGridRow ) );

        // State is cleared before any validation, so each early return below still leaves the
        // rename finished and the buttons re-enabled.
        this.ReportRenameOrginalGridRow = null;
        this.ReportRenameOrginalName = null;
        EnableDisableControls();

        //---------------- Prüfungen ok
        if( Name.Equals( NameAlt ) || String.IsNullOrEmpty( Name ) )
        {
          // nichts zu machen, da das Ergebnis das gleiche ist.
          return;
        }

        // Invalid characters show a message box and abort; no event is raised for the rejected
        // name.
        if( !GetDateienameZuslaessig( Name, true ) )
        {
          return;
        }

        //---------------- ist das gleiche Sheet schon vorhanden?
        foreach( DataRow item in this.DataTable.Rows )
        {
          // A name clashes only with another row of the same origin; the guid test stops the
          // renamed row from matching itself. Renaming an 'I' row to "B" fails if a different 'I'
          // row is named "B", but succeeds if the only other "B" has another origin.
          if( Name.Equals( GetListenItemName( item ) ) && chHerkunft.Equals( GetListenItemHerkunft( item ) ) && !sGuidAlt.Equals( GetListenItemGuid( item ) ) )
          {
            MessageBox.Show(
                  "Der Name '" + Name + "' ist bereits vergeben.",
                  "Umbenennen",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Exclamation );
            return;
          }
        }

        //---------------- Konstruieren
        var dictUmzubenennen = new SortedList<Guid, String>();
        // A single guid-to-new-name entry. The rename itself is left to the event's subscriber.
        dictUmzubenennen.Add( oGuidReport, Name );
        Object oParameter = dictUmzubenennen;
        this.EventRdlObjekteRename( this.Controller.WorkItem, new DataEventArgs<Object>( oParameter ) );
        EnableDisableControls();
      }
      catch( Exception ex )
      {
        // Local Exception Handler
      }
    }

    /// <summary>
    /// Escape path. The row is cleared before StopEditMode, so if leaving edit mode raises
    /// BeforeExitEditMode, AktionReportRenameEnd returns at its null check and publishes no rename.
    /// </summary>
    private void AktionReportRenameEndMitReset()
    {
      this.ReportRenameOrginalGridRow = null;
      this.mListeDaten.ReadOnly = true;
      this.mListeDaten.StopEditMode();
    }
    #endregion Datei Umbenennen

    /// <summary>
    /// A save-style dialog starts in the name field; an open-style dialog starts in the list.
    /// </summary>
    private void SetFocusInital()
    {
      if( EnumTypDialogStyle.EnumSpeichenDialog == GetDialogStyle() )
      {
        this.mEingabefeldName.Focus();
      }
      else
      {
        this.mListeDaten.Focus();
      }
    }

    /// <summary>
    /// Save style means the name label is enabled. EnableDisableControls disables it when the
    /// controller does not allow naming, and only that turns the dialog into open style.
    /// </summary>
    private EnumTypDialogStyle GetDialogStyle()
    {
      if( mLabelName.Enabled )
        return EnumTypDialogStyle.EnumSpeichenDialog;
      else
        return EnumTypDialogStyle.EnumOeffnenDialog;
    }

    private Boolean IsRowSelected
    {
      get { return ( this.mListeDaten.Selection.Rows.Count > 0 ); }
    }

    /// <summary>
    /// True when at least one selected row has an origin other than 'S'. It is false for an empty
    /// selection or one made only of 'S' rows.
    /// </summary>
    private Boolean IsRowSelectedNichtStandard
    {
      get
      {
        foreach( GridRow oRow in this.mListeDaten.Selection.Rows )
          if( 'S' != GetListenItemHerkunft( oRow ) )
            return true;
        return false;
      }
    }

    /// <summary>
    /// Returns the grid's selection rows unchanged, whatever their origin, in selection order.
    /// </summary>
    private IList<GridRow> GetSelectedRows()
    {
      var rows = new List<DataRow>( this.mListeDaten.Selection.Rows.Count );
      var gridRows = this.mListeDaten.Selection.Rows;

      if( gridRows.Count != 0 )
      {
        foreach( var gridRow in gridRows )
        {
          DataRowView drv = gridRow.BindedObject as DataRowView;
          if( drv != null )
          {
            rows.Add( drv.Row );
          }
        }
      }

      return gridRows;
    }

    /// <summary>
    /// Keeps the selected rows that are bound to a DataRowView and whose origin is not 'S', in
    /// selection order. Callers treat an empty result as nothing to do.
    /// </summary>
    private IList<GridRow> GetSelectedRowsNichtStandard()
    {
      var rows = new List<GridRow>( this.mListeDaten.Selection.Rows.Count );
      var gridRows = this.mListeDaten.Selection.Rows;

      if( gridRows.Count != 0 )
      {
        foreach( var gridRow in gridRows )
        {
          DataRowView drv = gridRow.BindedObject as DataRowView;
          if( ( drv != null ) && ( 'S' != GetListenItemHerkunft( gridRow ) ) )
          {
            rows.Add( gridRow );
          }
        }
      }

      return rows;
    }

    /// <summary>
    /// Returns the id of the selected row, since ValueMember is the id column. It needs a
    /// selection, because ToString is called on SelectedValue directly.
    /// </summary>
    private String GetSelektierteTabelle()
    {
      return this.mListeDaten.SelectedValue.ToString();
    }

    /// <summary>
    /// Grid-row accessors read through the bound DataRowView. ItemArray builds a fresh array of all
    /// values on each call. Guard checks only the row itself, so a row without a DataRowView fails
    /// with a null reference.
    /// </summary>
    private String GetListenItemName( GridRow oRow )
    {
      Guard.ArgumentNotNull( oRow, "oRow" );
      return (String) ( oRow.BindedObject as DataRowView ).Row.ItemArray[ IndexSpalteName ];
    }

    private String GetListenItemGuid( GridRow oRow )
    {
      Guard.ArgumentNotNull( oRow, "oRow" );
      return (String) ( oRow.BindedObject as DataRowView ).Row.ItemArray[ IndexSpalteId ];
    }

    /// <summary>
    /// The origin is the first character of the stored string. An empty origin string makes the
    /// index access throw.
    /// </summary>
    private Char GetListenItemHerkunft( GridRow oRow )
    {
      Guard.ArgumentNotNull( oRow, "oRow" );
      String s = (String) ( oRow.BindedObject as DataRowView ).Row.ItemArray[ IndexSpalteHerkunft ];
      return s[ 0 ];
    }

    /// <summary>
    /// DataRow overloads read the cell by index. A DBNull value fails the String cast, so id, name
    /// and origin columns must hold strings.
    /// </summary>
    private String GetListenItemName( DataRow oRow )
    {
      Guard.ArgumentNotNull( oRow, "oRow" );
      return (String) oRow[ IndexSpalteName ];
    }

    private String GetListenItemGuid( DataRow oRow )
    {
      Guard.ArgumentNotNull( oRow, "oRow" );
      return (String) oRow[ IndexSpalteId ];
    }

    private Char GetListenItemHerkunft( DataRow oRow )
    {
      Guard.ArgumentNotNull( oRow, "oRow" );
      String s = (String) oRow[ IndexSpalteHerkunft ];
      return s[ 0 ];
    }

    /// <summary>
    /// Recomputes every button from the current selection and rename state. Copy needs a selected
    /// row with origin other than 'S' and no active rename. Rename and delete also need the
    /// selection to be free of the locked report. Export stays enabled during a rename, and import
    /// is always enabled.
    /// </summary>
    private void EnableDisableControls()
    {
      if( !IsViewLoaded )
        return;

      var oListeGridRows = GetSelectedRowsNichtStandard();

      // Panel, wo Name im Eingabefeld angegeben wird, ein oder ausblenden
      if( !Controller.DialogNamensvergabeMoeglich )
      {
        mLabelName.Enabled = false;
        mLabelName.Visible = false;
        mEingabefeldName.Enabled = false;
        mEingabefeldName.Visible = false;
        mTableLayoutPanelNamenseingabe.Visible = false;
        // Once hidden here, the naming panel is never shown again by this class, and mLabelName
        // stays disabled, which fixes the dialog in open style.
        mTableLayoutPanelNamenseingabe.Size = new System.Drawing.Size( 0, 0 );
      }

      // Locking is checked only on selected rows whose origin is not 'S'.
      Boolean fIstReportGesperrt = IsReportGesperrt( oListeGridRows );

      this.mButtonKopieren.Enabled = ( this.IsRowSelectedNichtStandard ) && ( !this.IsReportRenameAktiv );
      this.mButtonRename.Enabled = ( this.IsRowSelectedNichtStandard ) && ( !this.IsReportRenameAktiv ) && ( !fIstReportGesperrt );
      this.mButtonExport.Enabled = this.IsRowSelectedNichtStandard || this.IsReportRenameAktiv;
      this.mButtonImport.Enabled = true;
      this.mButtonLoeschen.Enabled = ( this.IsRowSelectedNichtStandard ) && ( !fIstReportGesperrt ) && ( !this.IsReportRenameAktiv );

      // OK und Cancel
      Boolean fStateOK = false;
      // Close mode hides OK entirely and relabels Cancel, so the dialog can only be dismissed.
      if( this.Controller.ButtonCloseAktiv )
      {
        this.mButtonOK.Visible = false;
        this.mButtonOK.TabStop = false;
        this.m_pbCancel.Text = "Schließen";
      }
      else
      {
        this.mButtonOK.Visible = true;
        this.mButtonOK.TabStop = true;

        // Save style needs a non-empty name, and the suggested origin must not be 'S'. Open style
        // needs a selected row or an active rename.
        if( this.mLabelName.Enabled )
          fStateOK = ( !String.IsNullOrEmpty( this.mEingabefeldName.Text ) && !'S'.Equals( this.Controller.VorschlagsHerkunft ) );
        else
          fStateOK = this.IsRowSelected || this.IsReportRenameAktiv;
      }

      // The typed name is also checked silently in open style, where the field mirrors the
      // selected row's name. For example, "Bericht*" contains '*' and disables OK.
      if( fStateOK && !GetDateienameZuslaessig( this.mEingabefeldName.Text, false ) )
        fStateOK = false;

      this.mButtonOK.Enabled = fStateOK;
    }

    /// <summary>
    /// A report is locked when its origin and name both equal the controller's VorschlagsHerkunft
    /// and VorschlagsName. The name is compared only when the origin already matches.
    /// </summary>
    private Boolean IsReporrtGesperrt( Char chHerkunft, String strName )
    {
      return this.Controller.VorschlagsHerkunft.Equals( chHerkunft )
          && this.Controller.VorschlagsName.Equals( strName );
    }

    /// <summary>
    /// True as soon as one row is locked; an empty list gives false.
    /// </summary>
    private Boolean IsReportGesperrt( IList<GridRow> oListeGridRows )
    {
      foreach( GridRow row in oListeGridRows )
      {
        if( IsReporrtGesperrt( GetListenItemHerkunft( row ), GetListenItemName( row ) ) )
          return true;
      }

      return false;
    }

    /// <summary>
    /// Walks the columns once, recording each matching column's position. For columns [Id, Name,
    /// Herkunft, Size] the indices become 0, 1, 2 and 3. Because of the else-if chain, one column
    /// fills at most one index, and a later column with the same name overwrites the earlier
    /// position.
    /// </summary>
    private void InitIndexer()
    {
      int i = 0;
      foreach( DataColumn oDataColumn in DataTable.Columns )
      {
        if( oDataColumn.ColumnName.Equals( Controller.ListeSpalteNameId ) )
          IndexSpalteId = i;
        else if( oDataColumn.ColumnName.Equals( Controller.ListeSpaltenameName ) )
          IndexSpalteName = i;
        else if( oDataColumn.ColumnName.Equals( Controller.ListeSpaltenameHerkunft ) )
          IndexSpalteHerkunft = i;
        else if( oDataColumn.ColumnName.Equals( Controller.ListeSpaltenameSize ) )
          IndexSpalteSize = i;
        i++;
      }
    }

    /// <summary>
    /// Selektiert den Listeneintrag mit der angegebenen Herkunft und dem angegebenen Namen.
    /// </summary>
    private void SelectListItem( Char chHerkunft, String strName )
    {
      // An empty name, or an origin below 'A' such as the default '\0', means there is nothing to
      // select. Otherwise the first row matching both name and origin is chosen.
      if( String.IsNullOrEmpty( strName ) || chHerkunft < 'A' )
        return;

      IList<GridRow> oListeGridRows = this.mListeDaten.GetRows();
      foreach( GridRow oRow in oListeGridRows )
      {
        if( strName.Equals( GetListenItemName( oRow ) )
              && chHerkunft.Equals( GetListenItemHerkunft( oRow ) ) )
        {
          this.mListeDaten.SelectedValue = oRow;
          return;
        }
      }
    }

    /// <summary>
    /// Exact, case-sensitive comparison of both name and origin. "Bericht" and "bericht" count as
    /// different names.
    /// </summary>
    private Boolean ExistName( Char chHerkunft, String strName )
    {
      foreach( DataRow row in this.DataTable.Rows )
        if
        (
            strName.Equals( GetListenItemName( row ) )
            && chHerkunft.Equals( GetListenItemHerkunft( row ) )
        )
        { return true; }

      return false;
    }

    /// <summary>
    /// Same match rule as ExistName, but returns the first matching row, or null.
    /// </summary>
    private DataRow Exist( Char chHerkunft, String strName )
    {
      foreach( DataRow row in this.DataTable.Rows )
        if
        (
            strName.Equals( GetListenItemName( row ) )
            && chHerkunft.Equals( GetListenItemHerkunft( row ) )
        )
        { return row; }

      return null;
    }

    /// <summary>
    /// Parses each stored id with new Guid, so letter case and braces in the stored string do not
    /// matter, unlike GetDataRow. A malformed id throws FormatException.
    /// </summary>
    private DataRow Exist( Guid oGuidReport )
    {
      foreach( DataRow row in this.DataTable.Rows )
        if
            ( oGuidReport.Equals( new Guid( GetListenItemGuid( row ) ) ) )
        { return row; }
      return null;
    }

    /// <summary>
    /// Runs only when naming is allowed and a suggestion exists. The field receives a free variant
    /// of the suggestion, and setting Text raises TextChanged, which refreshes selection and
    /// buttons.
    /// </summary>
    private void SetVorschlagsNamenInEingabefeld()
    {
      if( !Controller.DialogNamensvergabeMoeglich )
        return;

      String strName = Controller.VorschlagsName;
      if( String.IsNullOrEmpty( strName ) )
        return;

      Char chHerkunft = Controller.VorschlagsHerkunft;
      this.mEingabefeldName.Text = GetVorschlagsNamen( chHerkunft, strName );
    }

    /// <summary>
    /// Returns the name unchanged if no row with that origin uses it. Otherwise an existing copy
    /// prefix is stripped and numbered copy names are tried until one is free. For example, "Kopie
    /// (3) von Bericht" becomes "Bericht"; if "Kopie von Bericht" exists but "Kopie (2) von
    /// Bericht" does not, the latter is returned.
    /// </summary>
    private String GetVorschlagsNamen( Char chHerkunft, String strName )
    {
      String strReportNameNeu = strName;
      if( String.IsNullOrEmpty( strReportNameNeu ) )
        return "";

      Char chFirmenreportHerkunft = chHerkunft;
      if( !ExistName( chFirmenreportHerkunft, strReportNameNeu ) )
        return strReportNameNeu;

      Int32 iPos = -1;
      if( strReportNameNeu.StartsWith( COPY_OF ) )
      {
        // "Kopie von xyz"
        strReportNameNeu = strReportNameNeu.Substring( COPY_OF.Length );
      }
      else if( strReportNameNeu.StartsWith( COPY_N_OF_ANFANG ) )
      {
        // "Kopie (n) von xyz"
        if( -1 != ( iPos = strReportNameNeu.IndexOf( COPY_N_OF_ENDE, COPY_N_OF_ANFANG.Length ) ) )
        {
          // Only digits may stand between the brackets. "Kopie (x) von A" is kept whole and
          // becomes "Kopie von Kopie (x) von A". Empty brackets, as in "Kopie () von A", pass,
          // because the loop never runs.
          Boolean fNummerOK = true;
          for( Int32 j = COPY_N_OF_ANFANG.Length; j < iPos; j++ )
          {
            if( strReportNameNeu[ j ] < '0' || strReportNameNeu[ j ] > '9' )
            {
              fNummerOK = false;
              break;
            }
          }
          if( fNummerOK )
          {
            strReportNameNeu = strReportNameNeu.Substring( iPos + COPY_N_OF_ENDE.Length );
          }
        }
      }

      // Attempt 1 uses COPY_OF and attempts 2 to 999 use the numbered form. If all 999 names are
      // taken, the method returns an empty string.
      for( Int32 i = 1; i < 1000; i++ )
      {
        String strTemp = "";
        if( 1 == i )
        {
          strTemp = COPY_OF;
        }
        else
        {
          strTemp = COPY_N_OF_ANFANG + i + COPY_N_OF_ENDE;
        }
        String strKandidat = strTemp + strReportNameNeu;

        // Candidates are cut to 99 characters, like typed names. Long base names can then truncate
        // to the same text, but ExistName still checks the cut result.
        if( 99 < strKandidat.Length )
          strKandidat = strKandidat.Substring( 0, 99 );

        if( !ExistName( chFirmenreportHerkunft, strKandidat ) )
          return strKandidat;
        else
          continue;
      }
      return "";
    }
    #endregion Aktionen

    #region Events

    /// <summary>
    /// Column auto-fit is switched on only after ViewStartup has bound the table and set the column
    /// widths.
    /// </summary>
    private void RdlFileView_CreateControlComplete( object sender, EventArgs e )
    {
      ViewStartup();
      mListeDaten.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
    }

    /// <summary>
    /// The parent form's size is saved before the title refresh and restored afterwards, so
    /// refreshing the smart-part info leaves the window size as it was. IsViewLoaded is set before
    /// any later step calls EnableDisableControls, which would otherwise do nothing.
    /// </summary>
    private void RdlFileView_Loaded( object sender, System.EventArgs e )
    {
      Int32 width = base.ParentForm.Width;
      Int32 height = base.ParentForm.Height;
      this.windowSmartPartInfo1.Title = this.Controller.DialogTitel;
      this.FireRefreshSmartPartInfo();
      base.ParentForm.Width = width;
      base.ParentForm.Height = height;

      this.IsViewLoaded = true;
      base.ParentForm.FormClosing += this.RdlFileView_FormClosing;
      CreateContextMenuListeDaten();
      KillGridSelectionIfNameNotExistInList();

      EnableDisableControls();
      SetFocusInital();
      SetSpaltenBreite();
    }

    /// <summary>
    /// Applies only to save style. It clears the selection when the first selected row's name
    /// differs from the text field or its origin is not 'I'. Example: the field holds "Neu" and the
    /// row "Alt" is selected, so the selection is dropped.
    /// </summary>
    private void KillGridSelectionIfNameNotExistInList()
    {
      // Falls der in der Datei stehende Name in der Liste nicht vorhanden ist, wird die selektion in der Liste gelöscht.
      // Damit soll vermieden werden, das die OK Taste enabled ist, aber beim Öffnen ein alter Name geladen wird.
      if( EnumTypDialogStyle.EnumSpeichenDialog == GetDialogStyle() )
      {
        var rows = this.GetSelectedRows();
        if( rows.Count > 0 )
        {
          if( !this.mEingabefeldName.Text.Equals( this.GetListenItemName( rows[ 0 ] ) ) || !'I'.Equals( this.GetListenItemHerkunft( rows[ 0 ] ) ) )
            KillGridSelection();
        }
      }
    }

    private void KillGridSelection()
    {
      this.mListeDaten.ClearSelection();
    }

    /// <summary>
    /// Stores the selected row's id as the controller result and closes the host form.
    /// </summary>
    private void m_exAbschlusszweck_DoubleClickSelectedRow( object sender, DoubleClickEventArgs e )
    {
      this.Controller.SetResult( this.GetSelektierteTabelle() );
      base.ParentForm.Close();
    }

    /// <summary>
    /// Before loading, when naming is allowed and there is no suggested name, selection events are
    /// ignored entirely. Otherwise the name field is synchronised with the selection.
    /// </summary>
    private void mListeDaten_SelectionChanged( object sender, SelectionChangedEventArgs e )
    {
      if( !IsViewLoaded && Controller.DialogNamensvergabeMoeglich && String.IsNullOrEmpty( Controller.VorschlagsName ) )
        return;

      EnableDisableControls();

      if( !this.IsRowSelected )
        return;

      // Mehrere Zeilen können selektiert werden.
      if( this.mListeDaten.Selection.Rows.Count > 1 )
      {
        throw new NotImplementedException( "Es darf max eine Zeile selektiert sein. Das Verwalten mehrere selektierter Zeilen ist noch nicht implementiert." );
      }

      IList<GridRow> oSelectedGridRows = this.GetSelectedRows();
      // Setting the text raises TextChanged. In save style, selecting a row whose origin is not
      // 'I' is therefore cleared again right away, while its name stays in the field.
      this.mEingabefeldName.Text = GetListenItemName( oSelectedGridRows[ 0 ] );

      IList<String> hlp = new List<String>( oSelectedGridRows.Count );
      foreach( var oSelectedGridRow in oSelectedGridRows )
        hlp.Add( GetListenItemGuid( oSelectedGridRow ) );
      // The list is replaced, not extended, so it always describes the latest selection.
      this.ListSelectedItemsGuid = hlp;

    }

    /// <summary>
    /// The OK button's DialogResult is OK, so the host closes after the click unless KeepHostOpen
    /// resets the form's DialogResult to None. That happens for an invalid name and for a declined
    /// overwrite. On success, the name comes from the text field and the guids from the last
    /// selection, which may still be null.
    /// </summary>
    private void m_pbOK_Click_1( object sender, System.EventArgs e )
    {
      if( !GetDateienameZuslaessig( this.mEingabefeldName.Text, true ) )
      {
        this.KeepHostOpen();
        return;
      }

      // Vorhandenen Name abfragen, ob überschrieben werden darf
      if( this.SicherheitsabfrageUeberschreiben( this.Controller.VorschlagsHerkunft, this.mEingabefeldName.Text ) )
      {
        // Result übergeben
        this.Controller.SetResultName( this.mEingabefeldName.Text );
        this.Controller.SetResultListe( this.ListSelectedItemsGuid );

        // Fenster wird durch den Aufrufer geschlossen
      }
      else
      {
        this.KeepHostOpen();
      }
    }

    /// <summary>
    /// Resetting DialogResult to None keeps a modal host open after a button with a DialogResult
    /// was clicked.
    /// </summary>
    private void KeepHostOpen()
    {
      if( null != this.ParentForm )
        this.ParentForm.DialogResult = DialogResult.None;
    }

    /// <summary>
    /// Writes the same empty results ViewStartup set, so the caller sees no name and no items
    /// whether or not anything was selected.
    /// </summary>
    private void m_pbCancel_Click( object sender, System.EventArgs e )
    {
      // .. to return an empty name and no DatenBlatt
      this.Controller.SetResultName( "" );
      this.Controller.SetResultListe( new List<String>( 0 ) );
      base.ParentForm.Close();
    }

    /// <summary>
    /// The selection is cleared first, so the button state that follows reflects the selection that
    /// remains.
    /// </summary>
    private void mEingabefeldName_TextChanged( object sender, EventArgs e )
    {
      this.KillGridSelectionIfNameNotExistInList();
      EnableDisableControls();
    }

    #region Button-Events
    private void mButtonRename_Click( object sender, EventArgs e )
    {
      AktionReportRenameStart();
    }


    /// <summary>
    /// Needs exactly one selected row of any origin. The row is looked up again by guid, the user
    /// picks a target file prefilled with the report name, and the event gets a single guid-to-path
    /// entry. Failures are traced and shown in an exception dialog.
    /// </summary>
    private void mButtonExport_Click( object sender, EventArgs e )
    {
      try
      {
        var oListeGridRows = GetSelectedRows();
        // gültige Anzahl Zeilen?
        if( 1 != oListeGridRows.Count )
        {
          return;
        }
        // Report finden?
        Guid oGuidReport = new Guid( GetListenItemGuid( oListeGridRows[ 0 ] ) );
        DataRow oSelectedReportRow = this.Exist( oGuidReport );
        if( null == oSelectedReportRow )
        {
          return;
        }

        // Save As File dialog preparing
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Title = "Exportieren nach";
        dlg.Filter = RDLfilter;
        dlg.ValidateNames = true;
        dlg.FileName = GetListenItemName(oSelectedReportRow);

        // The prefilled file name is the row's report name; an empty name aborts the export before
        // the dialog opens.
        if( String.IsNullOrEmpty( dlg.FileName ) )
          return;

        if( System.Windows.Forms.DialogResult.OK != dlg.ShowDialog( this ) )
        {
          return;
        }

        // Fileinfo
        String strDateiPfad = dlg.FileName;

        //---------------- Konstruieren
        var dictUmzubenennen = new SortedList<Guid, String>();
        dictUmzubenennen.Add( oGuidReport, strDateiPfad );
        Object oParameter = dictUmzubenennen;
        this.EventRdlObjekteExport( this.Controller.WorkItem, new DataEventArgs<Object>( oParameter ) );
      }
      catch( Exception ex )
      {
        Helper.TraceException( ReportsOpcodes.PresentationErrors, ex );
        ExceptionInfoDialog.Show( this, "Fehler beim Exportieren", null, ex );
      }
    }

    /// <summary>
    /// Selects by setting the id string, which matches the grid's ValueMember. A guid not present
    /// in the table changes nothing.
    /// </summary>
    private void SelectEintrag( Guid oGuidReport )
    {
      //zuletzt importierte Report-Definition selektieren
      DataRow oListeDataRows = this.Exist( oGuidReport );
      if( null != oListeDataRows )
      {
        this.mListeDaten.SelectedValue = this.GetListenItemGuid( oListeDataRows );
      }
    }

    /// <summary>
    /// One path is sent per import. The row count is read after the event returns, so in open style
    /// a row appended by a subscriber is the one selected. Save style leaves the selection alone.
    /// </summary>
    private void mButtonImport_Click( object sender, EventArgs e )
    {
      try
      {
        // Open File dialog preparing
        System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
        dlg.Title = "Importieren von";
        dlg.Filter = RDLfilter;
        dlg.ValidateNames = true;
        dlg.FileName = "";

        if( System.Windows.Forms.DialogResult.OK != dlg.ShowDialog( this ) )
        {
          return;
        }

        // Fileinfo
        String strDateiPfad = dlg.FileName;
        //Single selected item to be imported
        IList<String> hlp = new List<String>( 1 );
        hlp.Add( strDateiPfad );
        Object oParameter = hlp;
        this.EventRdlObjekteImport( this.Controller.WorkItem, new DataEventArgs<Object>( oParameter ) );
        int iTableRowsCount = this.DataTable.Rows.Count;
        if( iTableRowsCount > 0 && EnumTypDialogStyle.EnumOeffnenDialog == GetDialogStyle() )
        {
          SelectEintrag( new Guid( GetListenItemGuid( this.DataTable.Rows[ iTableRowsCount - 1 ] ) ) );
        }
      }
      catch( Exception ex )
      {
        Helper.TraceException( ReportsOpcodes.PresentationErrors, ex );
        ExceptionInfoDialog.Show( this, "Fehler beim Importieren", null, ex );
      }
    }

    private void mButtonLoeschen_Click( object sender, EventArgs e )
    {
      AktionReportDeleteSelected();
    }
    /// <summary>
    /// Deletes the selected rows whose origin is not 'S', after a Yes/No prompt that defaults to
    /// Yes. The row to select afterwards is chosen before the event, while the deleted rows are
    /// still in the table.
    /// </summary>
    private void AktionReportDeleteSelected()
    {
      // Selektierte Zeilen
      var oListeGridRows = GetSelectedRowsNichtStandard();
      if( oListeGridRows.Count == 0 )
        return;

      if( DialogResult.No == MessageBox.Show
          (
              "Möchten Sie das Dokument wirklich löschen?",
              "Dokument löschen",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Exclamation,
              MessageBoxDefaultButton.Button1
          ) )
        return;

      IList<String> hlp = new List<String>( oListeGridRows.Count );
      foreach( GridRow oRow in oListeGridRows )
        hlp.Add( GetListenItemGuid( oRow ) );

      // Chooses the neighbour of the first deleted row. For rows [a,b,c]: deleting b selects c,
      // and deleting c selects b. Deleting the only row selects nothing. If the neighbour is
      // deleted too, SelectEintrag finds no row and selects nothing.
      String sGuidSelektiertesElement = GetListenItemGuid( oListeGridRows[ 0 ] );
      String sGuidNaechstesElement = null;
      int iTableRowsCount = this.DataTable.Rows.Count;
      for( int i = 0; i < iTableRowsCount; i++ )
      {
        if( sGuidSelektiertesElement.Equals( GetListenItemGuid( this.DataTable.Rows[ i ] ) ) )
        {
          if( i >= iTableRowsCount - 1 )
          {
            break;
          }

          sGuidNaechstesElement = GetListenItemGuid( this.DataTable.Rows[ i + 1 ] );
          break;
        }

        sGuidNaechstesElement = GetListenItemGuid( this.DataTable.Rows[ i ] );
      }

      //---------------- Konstruieren
      Object oParameter = hlp;

      this.EventRdlObjekteLoeschen( this.Controller.WorkItem, new DataEventArgs<Object>( oParameter ) );

      if( !String.IsNullOrEmpty( sGuidNaechstesElement ) )
      {
        SelectEintrag( new Guid( sGuidNaechstesElement ) );
      }

      EnableDisableControls();
    }

    private void mButtonKopieren_Click( object sender, EventArgs e )
    {
      AktionReportKopierenSelektiete();
    }
    /// <summary>
    /// Copies each selected row whose origin is not 'S' under a free name in the same origin,
    /// raising one event per row. Each new row is then looked up by origin and name and selected.
    /// The same SortedList is cleared after each event, so a subscriber must read its entry during
    /// the call.
    /// </summary>
    private void AktionReportKopierenSelektiete()
    {
      // Selektierte Zeilen
      var oListeGridRows = GetSelectedRowsNichtStandard();
      if( oListeGridRows.Count == 0 )
        return;

      var hlp = new SortedList<Guid, String>();
      DataRow oSelectedReportRow = null;
      foreach( GridRow oRow in oListeGridRows )
      {
        // The name is made unique within the source row's origin. For example, "Bericht" becomes
        // "Kopie von Bericht" if that name is free.
        String strReportNameNeu = this.GetVorschlagsNamen( GetListenItemHerkunft( oRow ), GetListenItemName( oRow ) );
        hlp.Add( new Guid( GetListenItemGuid( oRow ) ), strReportNameNeu );
        Object oCopy = hlp;
        this.EventRdlObjekteKopieren( this.Controller.WorkItem, new DataEventArgs<Object>( oCopy ) );

        oSelectedReportRow = this.Exist( GetListenItemHerkunft( oRow ), strReportNameNeu );
        if( null != oSelectedReportRow )
          this.mListeDaten.SelectedValue = GetListenItemGuid( oSelectedReportRow );
        hlp.Clear();
      }
    }

    #endregion Button-Events

    private void RdlFileView_Load( object sender, System.EventArgs e )
    {
    }

    #region EventHandler FileName Rename
    /// <summary>
    /// Every exit from edit mode ends a rename. When none is active, AktionReportRenameEnd only
    /// leaves edit mode and relocks the grid.
    /// </summary>
    private void mListeDaten_BeforeExitEditMode( object sender, BeforeExitEditModeEventArgs e )
    {
      AktionReportRenameEnd();
    }
    /// <summary>
    /// Enter in a cell commits only while a rename is active.
    /// </summary>
    private void mListeDaten_KeyCodeEnterSelectedCell( object sender, KeyCodeEnterEventArgs e )
    {
      if( this.IsReportRenameAktiv )
        AktionReportRenameEnd();
    }

    /// <summary>
    /// During a rename, Escape discards the edit and Enter commits it. Other keys, and every key
    /// when no rename is active, are ignored here.
    /// </summary>
    private void mListeDaten_KeyDown( object sender, KeyEventArgs e )
    {
      if( this.IsReportRenameAktiv )
      {
        switch( e.KeyCode )
        {
          case Keys.Escape:
            {
              AktionReportRenameEndMitReset();
              break;
            }
          case Keys.Enter:
            {
              AktionReportRenameEnd();
              break;
            }
          default:
            {
              break;
            }
        }
      }
    }
    private void mListeDaten_KeyCodeEnterSelectedRow( object sender, KeyCodeEnterEventArgs e )
    {
    }
    private void mListeDaten_KeyPress( object sender, KeyPressEventArgs e )
    {
    }

    private void RdlFileView_KeyDown( object sender, KeyEventArgs e )
    {
    }

    #endregion EventHandler FileName Rename

    /// <summary>
    /// Acts only with a host form and an enabled OK button. The result name is cleared first, so an
    /// empty name after running the OK handler means validation failed or the overwrite was
    /// declined, and the form stays open.
    /// </summary>
    private void mListeDaten_DoubleClickSelectedRow( object sender, DoubleClickEventArgs e )
    {
      // Aktion nur ausführen, falls ein Hostfenster existiert, und zumindest das OK enabled ist.
      if( null != this.ParentForm && this.mButtonOK.Enabled == true )
      {
        this.Controller.SetResultName( "" );
        this.m_pbOK_Click_1( null, null );

        if( String.IsNullOrEmpty( this.Controller.GetResultName() ) )
          return;

        this.ParentForm.Close();
      }
    }
    #endregion Events

    /// <summary>
    /// Returns false only in save style, when the name already exists for the given origin and the
    /// user answers No, which is the default button. The prompt appears only when the name exists.
    /// The OK handler passes the suggested origin, not the selected row's.
    /// </summary>
    private bool SicherheitsabfrageUeberschreiben( Char chHerkunft, String strReportName )
    {
      if
          (
              EnumTypDialogStyle.EnumSpeichenDialog == GetDialogStyle()
              && this.ExistName( chHerkunft, strReportName )
              && DialogResult.No == MessageBox.Show(
                  "Das Dokument '" + strReportName + "' ist bereits vorhanden.\n\nMöchten Sie es ersetzen?",
                  "Speichern unter bestätigen",
                  MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 )
          )
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Rejects names containing &lt; " &gt; | / ? * or \. An empty string passes. fMeldungsBox only
    /// decides whether a rejection is also shown to the user.
    /// </summary>
    private bool GetDateienameZuslaessig( string strDateiname, bool fMeldungsBox )
    {
      // Spezielle Sonderzeichen nicht zulässig
      bool fIstZuslaessig = ( -1 == strDateiname.IndexOfAny( new char[] { '<', '"', '>', '|', '/', '?', '*', '\\' } ) );

      //Fehlertext, falls verlangt..
      if( fMeldungsBox )
      {
        if( !fIstZuslaessig )
          MessageBox.Show( strDateiname + "\nDer Dateiname ist ungültig.", Controller.DialogTitel );
      }

      return fIstZuslaessig;
    }

    #region Drucken

    /// <summary>
    /// Closing during a rename commits the edit and cancels this close, so the user has to close
    /// the form a second time.
    /// </summary>
    private void RdlFileView_FormClosing( object sender, FormClosingEventArgs e )
    {
      if( this.IsReportRenameAktiv )
      {
        AktionReportRenameEnd();
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Prints the grid with the dialog title centred in the header. The footer fields are separated
    /// by tabs, as the existing comment describes.
    /// </summary>
    private void Print()
    {
      //Kopfzeile:
      PrintPageHeaderFooter oHeaderLeft = new PrintPageHeaderFooter( this.Controller.DialogTitel );
      oHeaderLeft.TextAlignment = Alignment.Center;

      oHeaderLeft.DocumentName = "SamplesExtendedGrid-Druck";
      //Fusszeile:
      //Text, tabs separate single text paragraph fields and # will be
      //replaced with current page number
      PrintPageHeaderFooter oFooterLeft = new PrintPageHeaderFooter( DateTime.Now.ToShortDateString() + "\tSeite <#>\t" + Environment.UserName );
      this.mListeDaten.Print( oHeaderLeft, oFooterLeft, true );
    }

    /// <summary>
    /// MENUKEY_CONTEXT becomes the grid's body context-menu key. Each item key is used both for its
    /// command template and for the ActionTarget method of the same key.
    /// </summary>
    private const String MENUKEY_CONTEXT = "Torderel.Irw.SystemComponents.Reports.ReportSelectedListView.extGridAuswahlKey";
    private const String MENUITEM_COPY = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileView.MenuItemCopy";
    private const String MENUITEM_RENAME = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileView.MenuItemRename";
    private const String MENUITEM_DELETE = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileView.MenuItemDelete";
    private const String MENUITEM_PRINT = "Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileView.MenuItemPrint";

    /// <summary>
    /// Builds the popup template under the body context-menu key with copy, rename and delete
    /// buttons, plus print in its own group with a Ctrl+P shortcut. The template fields are set
    /// here, and OnBeforeContextMenuShowing reads them.
    /// </summary>
    private void CreateContextMenuListeDaten()
    {
      this.mListeDaten.BodyContextMenuKey = MENUKEY_CONTEXT;
      mMenueTemplateListeDatenContextMenu = this.mListeDaten.CommandBarHost.AddNewControlTemplate( this.mListeDaten.BodyContextMenuKey, "extGridAuswahlContextMenu", CommandBarControlTemplateStyle.HostPopup );
      mMenueTemplateListeDatenCopy = this.mListeDaten.CommandBarHost.AddNewControlTemplate( MENUITEM_COPY, "Listbild kopieren", CommandBarControlTemplateStyle.Button );
      mMenueTemplateListeDatenContextMenu.AddControlTemplate( mMenueTemplateListeDatenCopy );
      mMenueTemplateListeDatenRename = this.mListeDaten.CommandBarHost.AddNewControlTemplate( MENUITEM_RENAME, "Listbild umbenennen", CommandBarControlTemplateStyle.Button );
      mMenueTemplateListeDatenContextMenu.AddControlTemplate( mMenueTemplateListeDatenRename );
      mMenueTemplateListeDatenDelete = this.mListeDaten.CommandBarHost.AddNewControlTemplate( MENUITEM_DELETE, "Listbild löschen", CommandBarControlTemplateStyle.Button );
      mMenueTemplateListeDatenContextMenu.AddControlTemplate( mMenueTemplateListeDatenDelete );

      // Test Printing
      mMenueTemplateListeDatenPrint = this.mListeDaten.CommandBarHost.AddNewControlTemplate( MENUITEM_PRINT, "Listendruck", CommandBarControlTemplateStyle.Button );
      mMenueTemplateListeDatenPrint.Image = Resources.FI_Drucken_16x16;
      mMenueTemplateListeDatenPrint.Shortcut = Shortcut.CtrlP.ToString();
      mMenueTemplateListeDatenPrint.BeginGroup = true;
      mMenueTemplateListeDatenContextMenu.AddControlTemplate( mMenueTemplateListeDatenPrint );
    }

    /// <summary>
    /// Context-menu actions call the same methods as the side buttons, so both paths share one
    /// behaviour.
    /// </summary>
    [ActionTarget( MENUITEM_COPY )]
    public void OnContextMenuListeDatenCopy()
    {
      this.AktionReportKopierenSelektiete();
    }

    [ActionTarget( MENUITEM_RENAME )]
    public void OnContextMenuListeDatenRename()
    {
      this.AktionReportRenameStart();
    }

    [ActionTarget( MENUITEM_DELETE )]
    public void OnContextMenuListeDatenDelete()
    {
      this.AktionReportDeleteSelected();
    }
    private ICommandBarControlTemplate mMenueTemplateListeDatenCopy;
    private ICommandBarControlTemplate mMenueTemplateListeDatenRename;
    private ICommandBarControlTemplate mMenueTemplateListeDatenDelete;
    private ICommandBarControlTemplate mMenueTemplateListeDatenPrint;
    private ICommandBarControlTemplate mMenueTemplateListeDatenContextMenu;

    [ActionTarget( MENUITEM_PRINT )]
    public void OnContextMenuListeDatenPrint()
    {
      Print();
    }

    /// <summary>
    /// Reacts to every context menu about to show, without checking which one. It copies the
    /// enabled state of the copy, rename and delete buttons onto the matching menu items, so the
    /// menu follows the EnableDisableControls rules. Print keeps its own state.
    /// </summary>
    [EventSubscription( "topic://Torderel.Framework.PresentationModel/CommandBars/BeforeContextMenuShowing", ThreadOption.UserInterface )]
    public void OnBeforeContextMenuShowing( Object sender, DataEventArgs<ICommandBarControlTemplate> e )
    {
      mMenueTemplateListeDatenCopy.Enabled = this.mButtonKopieren.Enabled;
      mMenueTemplateListeDatenRename.Enabled = this.mButtonRename.Enabled;
      mMenueTemplateListeDatenDelete.Enabled = this.mButtonLoeschen.Enabled;
    }
    #endregion

    #region Auto Spaltenbreite

    private void RdlFileView_OnResize( object sender, EventArgs e )
    {
      SetSpaltenBreite();
    }

    private void SetSpaltenBreite()
    {
    }
    #endregion

    #region Designer

    private System.ComponentModel.IContainer components;
    private Torderel.Framework.Windows.Forms.DeckWorkspace mWorkspaceListBrowser;
    private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
    private Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfo1;
    private System.Windows.Forms.Button mButtonOK;
    private System.Windows.Forms.Button m_pbCancel;
    private System.Windows.Forms.TableLayoutPanel mTableLayoutPanelNameOkCancel;
    private System.Windows.Forms.Label mLabelName;
    private Torderel.Framework.Windows.Controls.ExtendedTextBox mEingabefeldName;
    private System.Windows.Forms.Button mButtonLoeschen;
    private System.Windows.Forms.TableLayoutPanel mTableLayoutPanelListeButtonUndName;
    private System.Windows.Forms.TableLayoutPanel mTableLayoutPanelNamenseingabe;
    private System.Windows.Forms.TableLayoutPanel mTableLayoutPanelListeUndButton;
    private System.Windows.Forms.TableLayoutPanel mTableLayoutPanelButtonLeiste;
    private Torderel.Framework.Windows.Forms.DeckWorkspace deckWorkspaceCurrencyKSV;
    private System.Windows.Forms.Button mButtonKopieren;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.Button mButtonRename;
    private System.Windows.Forms.Button mButtonExport;
    private System.Windows.Forms.Button mButtonImport;
    private System.Windows.Forms.ContextMenuStrip mContextMenuListeDaten;
    private System.Windows.Forms.ToolStripMenuItem mToolStripMenuListeDatenCopy;
    private System.Windows.Forms.ToolStripMenuItem mToolStripMenuListeDatenRename;
    private System.Windows.Forms.ToolStripMenuItem mToolStripMenuListeDatenDelete;
    private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;
    private Torderel.Framework.Windows.Controls.HelpButton helpButton1;

    /// <summary>
    /// Designer setup. The list-browser workspace is added directly to the control here, and
    /// ViewStartup later moves it into the list table. windowSmartPartInfo1 makes the host modal
    /// with OK and Cancel as its accept and cancel buttons. The name box's MaxLength of 99 matches
    /// the 99-character cut applied to renamed and generated names.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RdlFileView ) );
      this.mWorkspaceListBrowser = new Torderel.Framework.Windows.Forms.DeckWorkspace();
      this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
      this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
      this.windowSmartPartInfo1 = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
      this.mButtonOK = new System.Windows.Forms.Button();
      this.m_pbCancel = new System.Windows.Forms.Button();
      this.mTableLayoutPanelNameOkCancel = new System.Windows.Forms.TableLayoutPanel();
      this.mEingabefeldName = new Torderel.Framework.Windows.Controls.ExtendedTextBox();
      this.mLabelName = new System.Windows.Forms.Label();
      this.mButtonLoeschen = new System.Windows.Forms.Button();
      this.mTableLayoutPanelListeButtonUndName = new System.Windows.Forms.TableLayoutPanel();
      this.mTableLayoutPanelNamenseingabe = new System.Windows.Forms.TableLayoutPanel();
      this.mTableLayoutPanelListeUndButton = new System.Windows.Forms.TableLayoutPanel();
      this.mTableLayoutPanelButtonLeiste = new System.Windows.Forms.TableLayoutPanel();
      this.mButtonKopieren = new System.Windows.Forms.Button();
      this.mButtonRename = new System.Windows.Forms.Button();
      this.mButtonExport = new System.Windows.Forms.Button();
      this.mButtonImport = new System.Windows.Forms.Button();
      this.deckWorkspaceCurrencyKSV = new Torderel.Framework.Windows.Forms.DeckWorkspace();
      this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
      this.mContextMenuListeDaten = new System.Windows.Forms.ContextMenuStrip( this.components );
      this.mToolStripMenuListeDatenCopy = new System.Windows.Forms.ToolStripMenuItem();
      this.mToolStripMenuListeDatenRename = new System.Windows.Forms.ToolStripMenuItem();
      this.mToolStripMenuListeDatenDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.helpButton1 = new Torderel.Framework.Windows.Controls.HelpButton();
      this.mTableLayoutPanelNameOkCancel.SuspendLayout();
      this.mTableLayoutPanelListeButtonUndName.SuspendLayout();
      this.mTableLayoutPanelNamenseingabe.SuspendLayout();
      this.mTableLayoutPanelListeUndButton.SuspendLayout();
      this.mTableLayoutPanelButtonLeiste.SuspendLayout();
      this.mContextMenuListeDaten.SuspendLayout();
      this.SuspendLayout();
      // 
      // mWorkspaceListBrowser
      // 
      this.mWorkspaceListBrowser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.mWorkspaceListBrowser.Location = new System.Drawing.Point( 3, 3 );
      this.mWorkspaceListBrowser.Name = "mWorkspaceListBrowser";
      this.mWorkspaceListBrowser.Size = new System.Drawing.Size( 1, 284 );
      this.mWorkspaceListBrowser.TabIndex = 203;
      this.mWorkspaceListBrowser.TabStop = false;
      this.mWorkspaceListBrowser.Text = "deckWorkspace1";
      this.mWorkspaceListBrowser.WorkItem = null;
      this.mWorkspaceListBrowser.WorkspaceManager = null;
      // 
      // smartPartInfo1
      // 
      this.smartPartInfo1.Description = "";
      this.smartPartInfo1.Title = "RdlFileView";
      this.infoProvider.Items.Add( this.smartPartInfo1 );
      // 
      // windowSmartPartInfo1
      // 
      this.windowSmartPartInfo1.AcceptButton = this.mButtonOK;
      this.windowSmartPartInfo1.CancelButton = this.m_pbCancel;
      this.windowSmartPartInfo1.Description = "";
      this.windowSmartPartInfo1.MaximizeBox = false;
      this.windowSmartPartInfo1.MinimizeBox = false;
      this.windowSmartPartInfo1.MinimumSize = new System.Drawing.Size( 300, 200 );
      this.windowSmartPartInfo1.Modal = true;
      this.windowSmartPartInfo1.ShowIcon = false;
      this.windowSmartPartInfo1.Title = "Speichern unter...";
      this.infoProvider.Items.Add( this.windowSmartPartInfo1 );
      // 
      // mButtonOK
      // 
      this.mButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.mButtonOK.Location = new System.Drawing.Point( 349, 2 );
      this.mButtonOK.Margin = new System.Windows.Forms.Padding( 2 );
      this.mButtonOK.Name = "mButtonOK";
      this.mButtonOK.Size = new System.Drawing.Size( 75, 23 );
      this.mButtonOK.TabIndex = 1;
      this.mButtonOK.Text = "OK";
      this.mButtonOK.UseVisualStyleBackColor = true;
      this.mButtonOK.Click += new System.EventHandler( this.m_pbOK_Click_1 );
      // 
      // m_pbCancel
      // 
      this.m_pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_pbCancel.Location = new System.Drawing.Point( 428, 2 );
      this.m_pbCancel.Margin = new System.Windows.Forms.Padding( 2 );
      this.m_pbCancel.Name = "m_pbCancel";
      this.m_pbCancel.Size = new System.Drawing.Size( 75, 23 );
      this.m_pbCancel.TabIndex = 2;
      this.m_pbCancel.Text = "Abbrechen";
      this.m_pbCancel.UseVisualStyleBackColor = true;
      // 
      // mTableLayoutPanelNameOkCancel
      // 
      this.mTableLayoutPanelNameOkCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.mTableLayoutPanelNameOkCancel.ColumnCount = 5;
      this.mTableLayoutPanelNameOkCancel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
      this.mTableLayoutPanelNameOkCancel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelNameOkCancel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
      this.mTableLayoutPanelNameOkCancel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
      this.mTableLayoutPanelNameOkCancel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 33F ) );
      this.mTableLayoutPanelNameOkCancel.Controls.Add( this.mButtonOK, 2, 0 );
      this.mTableLayoutPanelNameOkCancel.Controls.Add( this.m_pbCancel, 3, 0 );
      this.mTableLayoutPanelNameOkCancel.Controls.Add( this.helpButton1, 1, 0 );
      this.mTableLayoutPanelNameOkCancel.Location = new System.Drawing.Point( 10, 359 );
      this.mTableLayoutPanelNameOkCancel.Margin = new System.Windows.Forms.Padding( 3, 6, 3, 3 );
      this.mTableLayoutPanelNameOkCancel.Name = "mTableLayoutPanelNameOkCancel";
      this.mTableLayoutPanelNameOkCancel.RowCount = 1;
      this.mTableLayoutPanelNameOkCancel.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelNameOkCancel.Size = new System.Drawing.Size( 538, 32 );
      this.mTableLayoutPanelNameOkCancel.TabIndex = 2;
      // 
      // mEingabefeldName
      // 
      this.mEingabefeldName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.mEingabefeldName.Caption = "";
      this.mEingabefeldName.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
      this.mEingabefeldName.Location = new System.Drawing.Point( 87, 3 );
      this.mEingabefeldName.Margin = new System.Windows.Forms.Padding( 3, 3, 3, 0 );
      this.mEingabefeldName.MaxLength = 99;
      this.mEingabefeldName.Name = "mEingabefeldName";
      this.mEingabefeldName.Size = new System.Drawing.Size( 415, 22 );
      this.mEingabefeldName.TabIndex = 14;
      this.mEingabefeldName.TextChanged += new System.EventHandler( this.mEingabefeldName_TextChanged );
      // 
      // mLabelName
      // 
      this.mLabelName.AutoSize = true;
      this.mLabelName.Location = new System.Drawing.Point( 0, 5 );
      this.mLabelName.Margin = new System.Windows.Forms.Padding( 0, 5, 3, 0 );
      this.mLabelName.Name = "mLabelName";
      this.mLabelName.Size = new System.Drawing.Size( 81, 15 );
      this.mLabelName.TabIndex = 13;
      this.mLabelName.Text = "Listbildname:";
      // 
      // mButtonLoeschen
      // 
      this.mButtonLoeschen.Image = Resources.FI_Loeschen_16x16;
      this.mButtonLoeschen.Location = new System.Drawing.Point( 3, 299 );
      this.mButtonLoeschen.Margin = new System.Windows.Forms.Padding( 3, 0, 0, 0 );
      this.mButtonLoeschen.Name = "mButtonLoeschen";
      this.mButtonLoeschen.Size = new System.Drawing.Size( 23, 23 );
      this.mButtonLoeschen.TabIndex = 5;
      this.toolTip1.SetToolTip( this.mButtonLoeschen, "Löschen" );
      this.mButtonLoeschen.UseVisualStyleBackColor = true;
      this.mButtonLoeschen.Click += new System.EventHandler( this.mButtonLoeschen_Click );
      // 
      // mTableLayoutPanelListeButtonUndName
      // 
      this.mTableLayoutPanelListeButtonUndName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.mTableLayoutPanelListeButtonUndName.BackColor = System.Drawing.Color.Transparent;
      this.mTableLayoutPanelListeButtonUndName.ColumnCount = 1;
      this.mTableLayoutPanelListeButtonUndName.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelListeButtonUndName.Controls.Add( this.mTableLayoutPanelNamenseingabe, 0, 1 );
      this.mTableLayoutPanelListeButtonUndName.Controls.Add( this.mTableLayoutPanelListeUndButton, 0, 0 );
      this.mTableLayoutPanelListeButtonUndName.Location = new System.Drawing.Point( 10, 0 );
      this.mTableLayoutPanelListeButtonUndName.Margin = new System.Windows.Forms.Padding( 0 );
      this.mTableLayoutPanelListeButtonUndName.Name = "mTableLayoutPanelListeButtonUndName";
      this.mTableLayoutPanelListeButtonUndName.RowCount = 2;
      this.mTableLayoutPanelListeButtonUndName.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelListeButtonUndName.RowStyles.Add( new System.Windows.Forms.RowStyle() );
      this.mTableLayoutPanelListeButtonUndName.Size = new System.Drawing.Size( 538, 353 );
      this.mTableLayoutPanelListeButtonUndName.TabIndex = 1;
      // 
      // mTableLayoutPanelNamenseingabe
      // 
      this.mTableLayoutPanelNamenseingabe.BackColor = System.Drawing.Color.Transparent;
      this.mTableLayoutPanelNamenseingabe.ColumnCount = 3;
      this.mTableLayoutPanelNamenseingabe.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
      this.mTableLayoutPanelNamenseingabe.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelNamenseingabe.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 30F ) );
      this.mTableLayoutPanelNamenseingabe.Controls.Add( this.mLabelName, 0, 0 );
      this.mTableLayoutPanelNamenseingabe.Controls.Add( this.mEingabefeldName, 1, 0 );
      this.mTableLayoutPanelNamenseingabe.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mTableLayoutPanelNamenseingabe.Location = new System.Drawing.Point( 0, 325 );
      this.mTableLayoutPanelNamenseingabe.Margin = new System.Windows.Forms.Padding( 0, 3, 3, 0 );
      this.mTableLayoutPanelNamenseingabe.Name = "mTableLayoutPanelNamenseingabe";
      this.mTableLayoutPanelNamenseingabe.RowCount = 1;
      this.mTableLayoutPanelNamenseingabe.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelNamenseingabe.Size = new System.Drawing.Size( 535, 28 );
      this.mTableLayoutPanelNamenseingabe.TabIndex = 11;
      // 
      // mTableLayoutPanelListeUndButton
      // 
      this.mTableLayoutPanelListeUndButton.BackColor = System.Drawing.Color.Transparent;
      this.mTableLayoutPanelListeUndButton.ColumnCount = 2;
      this.mTableLayoutPanelListeUndButton.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelListeUndButton.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
      this.mTableLayoutPanelListeUndButton.Controls.Add( this.mTableLayoutPanelButtonLeiste, 1, 0 );
      this.mTableLayoutPanelListeUndButton.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mTableLayoutPanelListeUndButton.Location = new System.Drawing.Point( 0, 0 );
      this.mTableLayoutPanelListeUndButton.Margin = new System.Windows.Forms.Padding( 0 );
      this.mTableLayoutPanelListeUndButton.Name = "mTableLayoutPanelListeUndButton";
      this.mTableLayoutPanelListeUndButton.RowCount = 1;
      this.mTableLayoutPanelListeUndButton.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelListeUndButton.Size = new System.Drawing.Size( 538, 322 );
      this.mTableLayoutPanelListeUndButton.TabIndex = 10;
      // 
      // mTableLayoutPanelButtonLeiste
      // 
      this.mTableLayoutPanelButtonLeiste.BackColor = System.Drawing.Color.Transparent;
      this.mTableLayoutPanelButtonLeiste.ColumnCount = 1;
      this.mTableLayoutPanelButtonLeiste.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelButtonLeiste.Controls.Add( this.mButtonLoeschen, 0, 5 );
      this.mTableLayoutPanelButtonLeiste.Controls.Add( this.mButtonKopieren, 0, 1 );
      this.mTableLayoutPanelButtonLeiste.Controls.Add( this.mButtonRename, 0, 2 );
      this.mTableLayoutPanelButtonLeiste.Controls.Add( this.mButtonExport, 0, 3 );
      this.mTableLayoutPanelButtonLeiste.Controls.Add( this.mButtonImport, 0, 4 );
      this.mTableLayoutPanelButtonLeiste.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mTableLayoutPanelButtonLeiste.Location = new System.Drawing.Point( 509, 0 );
      this.mTableLayoutPanelButtonLeiste.Margin = new System.Windows.Forms.Padding( 0 );
      this.mTableLayoutPanelButtonLeiste.Name = "mTableLayoutPanelButtonLeiste";
      this.mTableLayoutPanelButtonLeiste.RowCount = 6;
      this.mTableLayoutPanelButtonLeiste.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
      this.mTableLayoutPanelButtonLeiste.RowStyles.Add( new System.Windows.Forms.RowStyle() );
      this.mTableLayoutPanelButtonLeiste.RowStyles.Add( new System.Windows.Forms.RowStyle() );
      this.mTableLayoutPanelButtonLeiste.RowStyles.Add( new System.Windows.Forms.RowStyle() );
      this.mTableLayoutPanelButtonLeiste.RowStyles.Add( new System.Windows.Forms.RowStyle() );
      this.mTableLayoutPanelButtonLeiste.RowStyles.Add( new System.Windows.Forms.RowStyle() );
      this.mTableLayoutPanelButtonLeiste.Size = new System.Drawing.Size( 29, 322 );
      this.mTableLayoutPanelButtonLeiste.TabIndex = 100;
      // 
      // mButtonKopieren
      // 
      this.mButtonKopieren.Enabled = false;
      this.mButtonKopieren.Image = Resources.FI_Kopieren_16x16;
      this.mButtonKopieren.Location = new System.Drawing.Point( 3, 186 );
      this.mButtonKopieren.MinimumSize = new System.Drawing.Size( 23, 0 );
      this.mButtonKopieren.Name = "mButtonKopieren";
      this.mButtonKopieren.Size = new System.Drawing.Size( 23, 23 );
      this.mButtonKopieren.TabIndex = 1;
      this.toolTip1.SetToolTip( this.mButtonKopieren, "Kopieren" );
      this.mButtonKopieren.UseVisualStyleBackColor = true;
      this.mButtonKopieren.Click += new System.EventHandler( this.mButtonKopieren_Click );
      // 
      // mButtonRename
      // 
      this.mButtonRename.Image = Resources.FI_Umbenennen_16x16;
      this.mButtonRename.Location = new System.Drawing.Point( 3, 215 );
      this.mButtonRename.Name = "mButtonRename";
      this.mButtonRename.Size = new System.Drawing.Size( 23, 23 );
      this.mButtonRename.TabIndex = 2;
      this.toolTip1.SetToolTip( this.mButtonRename, "Umbenennen" );
      this.mButtonRename.UseVisualStyleBackColor = true;
      this.mButtonRename.Click += new System.EventHandler( this.mButtonRename_Click );
      // 
      // mButtonExport
      // 
      this.mButtonExport.Image = Resources.FI_Datei_exportieren_16x16;
      this.mButtonExport.Location = new System.Drawing.Point( 3, 244 );
      this.mButtonExport.Name = "mButtonExport";
      this.mButtonExport.Size = new System.Drawing.Size( 23, 23 );
      this.mButtonExport.TabIndex = 3;
      this.toolTip1.SetToolTip( this.mButtonExport, "Exportieren" );
      this.mButtonExport.UseVisualStyleBackColor = true;
      this.mButtonExport.Click += new System.EventHandler( this.mButtonExport_Click );
      // 
      // mButtonImport
      // 
      this.mButtonImport.Image = Resources.FI_Datei_importieren_16x16;
      this.mButtonImport.Location = new System.Drawing.Point( 3, 273 );
      this.mButtonImport.Name = "mButtonImport";
      this.mButtonImport.Size = new System.Drawing.Size( 23, 23 );
      this.mButtonImport.TabIndex = 4;
      this.toolTip1.SetToolTip( this.mButtonImport, "Importieren" );
      this.mButtonImport.UseVisualStyleBackColor = true;
      this.mButtonImport.Click += new System.EventHandler( this.mButtonImport_Click );
      // 
      // deckWorkspaceCurrencyKSV
      // 
      this.deckWorkspaceCurrencyKSV.BackColor = System.Drawing.SystemColors.Control;
      this.deckWorkspaceCurrencyKSV.Dock = System.Windows.Forms.DockStyle.Top;
      this.deckWorkspaceCurrencyKSV.Location = new System.Drawing.Point( 0, 0 );
      this.deckWorkspaceCurrencyKSV.Name = "deckWorkspaceCurrencyKSV";
      this.deckWorkspaceCurrencyKSV.Size = new System.Drawing.Size( 560, 186 );
      this.deckWorkspaceCurrencyKSV.TabIndex = 0;
      this.deckWorkspaceCurrencyKSV.TabStop = false;
      this.deckWorkspaceCurrencyKSV.Text = "deckWorkspaceCurrencyKSV";
      this.deckWorkspaceCurrencyKSV.Visible = false;
      this.deckWorkspaceCurrencyKSV.WorkItem = null;
      this.deckWorkspaceCurrencyKSV.WorkspaceManager = null;
      // 
      // mContextMenuListeDaten
      // 
      this.mContextMenuListeDaten.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.mToolStripMenuListeDatenCopy,
            this.mToolStripMenuListeDatenRename,
            this.mToolStripMenuListeDatenDelete} );
      this.mContextMenuListeDaten.Name = "mContextMenuListeDaten";
      this.mContextMenuListeDaten.Size = new System.Drawing.Size( 207, 76 );
      // 
      // mToolStripMenuListeDatenCopy
      // 
      this.mToolStripMenuListeDatenCopy.Name = "mToolStripMenuListeDatenCopy";
      this.mToolStripMenuListeDatenCopy.Size = new System.Drawing.Size( 206, 24 );
      this.mToolStripMenuListeDatenCopy.Text = "Listbild kopieren";
      // 
      // mToolStripMenuListeDatenRename
      // 
      this.mToolStripMenuListeDatenRename.Name = "mToolStripMenuListeDatenRename";
      this.mToolStripMenuListeDatenRename.Size = new System.Drawing.Size( 206, 24 );
      this.mToolStripMenuListeDatenRename.Text = "Listbild umbenennen";
      // 
      // mToolStripMenuListeDatenDelete
      // 
      this.mToolStripMenuListeDatenDelete.Name = "mToolStripMenuListeDatenDelete";
      this.mToolStripMenuListeDatenDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.mToolStripMenuListeDatenDelete.Size = new System.Drawing.Size( 206, 24 );
      this.mToolStripMenuListeDatenDelete.Text = "Listbild löschen";
      // 
      // helpButton1
      // 
      this.helpButton1.HelpManager = null;
      this.helpButton1.Image = ( (System.Drawing.Image) ( resources.GetObject( "helpButton1.Image" ) ) );
      this.helpButton1.Location = new System.Drawing.Point( 3, 3 );
      this.helpButton1.Name = "helpButton1";
      this.helpButton1.Size = new System.Drawing.Size( 24, 23 );
      this.helpButton1.TabIndex = 3;
      // 
      // RdlFileView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.mTableLayoutPanelListeButtonUndName );
      this.Controls.Add( this.mTableLayoutPanelNameOkCancel );
      this.Controls.Add( this.mWorkspaceListBrowser );
      this.Controls.Add( this.deckWorkspaceCurrencyKSV );
      this.Name = "RdlFileView";
      this.Size = new System.Drawing.Size( 560, 393 );
      this.Loaded += new System.EventHandler( this.RdlFileView_Loaded );
      this.Load += new System.EventHandler( this.RdlFileView_Load );
      this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.RdlFileView_KeyDown );
      this.Resize += new System.EventHandler( this.RdlFileView_OnResize );
      this.mTableLayoutPanelNameOkCancel.ResumeLayout( false );
      this.mTableLayoutPanelListeButtonUndName.ResumeLayout( false );
      this.mTableLayoutPanelNamenseingabe.ResumeLayout( false );
      this.mTableLayoutPanelNamenseingabe.PerformLayout();
      this.mTableLayoutPanelListeUndButton.ResumeLayout( false );
      this.mTableLayoutPanelButtonLeiste.ResumeLayout( false );
      this.mContextMenuListeDaten.ResumeLayout( false );
      this.ResumeLayout( false );
    }

    #endregion Designer
  }
}
