/*
 * Runs a work item that loads RDL Baustein records through IRdlBausteinService, shows them as a
 * tree with an editor, a menu and tool windows, and collects edits until they are written back.
 * RunIrwDruckBsv, called from OnRunStarted, seeds the shared State, reads the records, builds the
 * views and child work items, and sets _bsService and _bausteinWorkItem, which the event handlers
 * depend on. Selection, language and standard-dialog events rebuild the list of BausteinViewData
 * handed to the editor work item. WriteCurrentChangesInChangeList copies editor text back into the
 * records and queues them in _changedList, which OnSaveData writes and then clears. A second,
 * read-only dialog shows the records with origin 'S' for the selected node so their text can be
 * copied over the current ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
using Torderel.Irw.SystemComponents.IrwDruck.Workflow.BSV;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Framework.ResourceDataModel;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Framework.StateModel;
using System.Globalization;
using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;


namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow
{
  [WorkItem("Torderel.Irw.SystemComponents.IrwDruck.IrwDruckBSVWorkItem")]
  [ActionContext("WorkItem")]
  public class IrwDruckBSVWorkItem : WorkItemBase, IIrwDruckBSVWorkItem
  {
    #region Private members
    /// <summary>
    /// Editor work item created in RunIrwDruckBsv; it holds the BausteinViewData currently shown
    /// and edited, and is the source that WriteCurrentChangesInChangeList flushes from.
    /// </summary>
    private IIrwDruckBSVBausteinWorkItem _bausteinWorkItem;
    /// <summary>
    /// Records with pending edits, keyed in practice by NameIntern and the three categories through
    /// FindBausteinInList; OnSaveData writes them and replaces the list with an empty one.
    /// </summary>
    private List<BausteinViewData> _changedList = new List<BausteinViewData>();

    /// <summary>
    /// Backing value for MahnCategory, passed to the tree reader as Category1.
    /// </summary>
    private string currentKategorie1 = "";
    private IRdlBausteinService _bsService;
    /// <summary>
    /// Last node chosen in the main tree; OnSpracheChanged, OnSaveStandardData and the standard
    /// dialog rebuild or start from it.
    /// </summary>
    private BausteinNode _selectedBausteinNode;
    /// <summary>
    /// Read-only editor work item inside the standard dialog, filled by
    /// OnSelectedStandardBausteinChanged.
    /// </summary>
    private IIrwDruckBSVBausteinWorkItem _standardBausteinWorkItem;
    private Timer _timer;
    /// <summary>
    /// UI thread context captured in RunIrwDruckBsv so the timer callback can post back to it.
    /// </summary>
    private System.Threading.SynchronizationContext _uiContext;
    private IToolWindowExplorerWorkItem _toolWindowBausteine;
    private IToolWindowExplorerWorkItem _toolWindowVariables;
    private ISmartPart _viewBsvBaustein;
    private ISmartPart _viewBsvMain;
    private ISmartPart _viewBsvMenue;
    private ISmartPart _viewBsvStandard;
    private ISmartPart _viewBsvVariablen;
    private ISmartPart _viewBsvVerwaltung;
    /// <summary>
    /// Result of the unfiltered read in ReadBausteinData(null); it is the input for the tree node
    /// list.
    /// </summary>
    private List<RdlBaustein> _rdlBausteine = new List<RdlBaustein>();
    private IrwDruckBSVTreeReader _treeReader = null;
    private IWorkItemManager _workItemManager;
    private IWorkspace _workspaceBaustein;
    private IShellWorkspace _workspaceMain;
    private IWorkspace _workspaceMenue;
    private IShellWorkspace _workspaceStandard;
    private string _textgruppe = "";
    #endregion

    #region Constructors
    [InjectionConstructor]
    public IrwDruckBSVWorkItem()
    {
    }

    #endregion

    #region Properties

    [ServiceDependency(Type = typeof(IWorkItemManager))]
    public IWorkItemManager WorkItemManager
    {
      set
      {
        // A null manager is rejected here, so the getter returns null only before injection or
        // after Dispose clears the field.
        Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(value, "WorkItemManager");
        _workItemManager = value;
      }
      get { return _workItemManager; }
    }

    [ServiceDependency(Type = typeof(IResourceDataManager))]
    public IResourceDataManager ResourceDataManager { get; set; }


    [ServiceDependency(Type = typeof(IDefaultVariablenService))]
    public IDefaultVariablenService DefaultVariablenService { get; set; }

    
    public BSVApplicationTyp Application { get; set; }

    public List<string> FilterCategory { get; set; }

    public Torderel.Irw.SystemComponents.IrwDruck.Interface.BSVMahnMahnstufe Mahnstufe { get; set; }


    public string BSName { get; set; }


    public string MahnCategory
    {
      get { return currentKategorie1; }
      set { currentKategorie1 = value; }
    }

    public RDL.Report RDLReport
    {
      get 
      {
        // The report lives in the work item State rather than a field; a value of another type
        // reads back as null because of the as cast.
        return this.State["Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report"] as RDL.Report;
      }
      set
      {
        this.State["Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report"] = value;
      }
    }

    public IrwDruckBSVTreeReader TreeReader
    {
      get
      {
        // The reader is created once but reconfigured on every get, so changes to MahnCategory,
        // Textgruppe, FilterCategory or Application take effect on the next access.
        if (_treeReader == null)
          _treeReader = new IrwDruckBSVTreeReader();

        _treeReader.ResourceDataManager = ResourceDataManager;
        _treeReader.Category1 = MahnCategory;
        _treeReader.Category2 = Textgruppe;
        // GetAnwendungToApplication throws for any Application other than Mahn, so this getter
        // throws in that case too.
        _treeReader.FilterAnwendung = new List<string> { GetAnwendungToApplication(Application) };
        _treeReader.FilterCategory = FilterCategory;
        return _treeReader;
      }
    }

    #endregion

    public string DialogCaption { get; set; }

    public List<IVariable> ApplicationVariables { get; set; }


    #region Event Handler

    [EventSubscription("IRWDruck.BSV.BausteinClose", ThreadOption.UserInterface)]
    public void OnCloseDialog(object sender, EventArgs e)
    {
      // Closing the main workspace is the only action taken; any flushing of edits has to happen
      // in the closing handler.
      this.CloseShellWorkspace(_workspaceMain);
    }

    [EventSubscription("IRWDruck.BSV.BeforeSelectedBausteinChanged", ThreadOption.UserInterface)]
    public void OnBeforeSelectedBausteinChanged(object sender, EventArgs e)
    {
      // Flushing before the selection moves keeps the edits of the old selection, since
      // SetWorkItemBausteine replaces the editor's list afterwards.
      WriteCurrentChangesInChangeList();
    }

    [EventSubscription("IRWDruck.BSV.WriteBausteinChangesIntoState", ThreadOption.UserInterface)]
    public void OnWriteBausteinChangesIntoState(object sender, EventArgs e)
    {
      WriteCurrentChangesInChangeList();
    }

    private RdlBaustein GetNewRdlBaustein(BausteinNode baustein)
    {
      // Builds a request for exactly one new Rdl record that copies the node's Anwendung,
      // NameIntern and three categories and sets origin 'I'; it relies on _bsService being set by
      // RunIrwDruckBsv.
      RdlBausteinServiceParam param = _bsService.NewBausteinServiceParam();
      param.Anwendung = new string[] { baustein.Anwendung };
      param.NameIntern = new string[] { baustein.NameIntern };
      param.TypId = new EnumBausteinTyp[] { EnumBausteinTyp.Rdl };
      param.Kategorie1 = new string[] { baustein.Kategorie1 };
      param.Kategorie2 = new string[] { baustein.Kategorie2 };
      param.Kategorie3 = new string[] { baustein.Kategorie3 };
      param.Herkunft = new char[] { 'I' };
      return _bsService.NewBaustein(TopLevelWorkItem.Context, param);
    }

    private void WriteCurrentChangesInChangeList()
    {
      // Nothing happens until RunIrwDruckBsv has created the editor work item.
      if (_bausteinWorkItem != null)
      {
        // Zuerst alle Änderungen von denm Dialog in das aktuelle, selektierte Bausteinobjekt schreiben.
        // Anschließend werden die Änderungen von dem selektierten Baustein mit den Änderungen vom BSVExplorer (letztes selektiertes Baustein) verknüpft.
        _bausteinWorkItem.SaveChanges();

        if (_bausteinWorkItem.Bausteine != null)
        {
          // The language id is taken from Sprache at the time of the call, so the text is stored
          // under whichever language is current when flushing happens.
          string sprache_id = GetSprachIDToSprache(Sprache);

          foreach (BausteinViewData baustein in _bausteinWorkItem.Bausteine)
          {
            RdlBaustein rdlBausteinChanges = baustein.Baustein.RdlBaustein;

            string rdlBausteinOriginal = "";

            // A record without text for this language counts as empty, so an empty editor field on
            // such a record is not treated as a change.
            if (rdlBausteinChanges != null && rdlBausteinChanges.Exist(sprache_id))
              rdlBausteinOriginal = rdlBausteinChanges.GetRdl(sprache_id);

            // A record counts as changed when none exists yet but text or description was entered,
            // or when one exists and its text for this language or its description differs from
            // the editor; for example stored text "A" and editor text "B" qualifies, equal text
            // and description is skipped.
            if (((rdlBausteinChanges == null) && (!string.IsNullOrEmpty(baustein.CurrentRdl) || !string.IsNullOrEmpty(baustein.Description)))
              || ((rdlBausteinChanges != null) && ((rdlBausteinOriginal != baustein.CurrentRdl) || (rdlBausteinChanges.Beschreibung != baustein.Description))))
            {
              // Baustein ist neu und muss erst neu angelegt werden
              if ((rdlBausteinChanges == null) || (rdlBausteinChanges.Herkunft == 'S'))
              {
                // A missing record or one with origin 'S' is not edited in place; a new record
                // with origin 'I' is requested and attached to the node, and the edit goes into
                // that record.
                rdlBausteinChanges = GetNewRdlBaustein(baustein.Baustein);
                baustein.Baustein.RdlBaustein = rdlBausteinChanges;
              }

              rdlBausteinChanges.SetRdl(sprache_id, baustein.CurrentRdl);
              rdlBausteinChanges.Beschreibung = baustein.Description;

              // The lookup throws ArgumentNullException when any of the record's three categories
              // is null.
              BausteinViewData modifiedBaustein = FindBausteinInList(_changedList, rdlBausteinChanges.NameIntern, rdlBausteinChanges.Kategorie1, rdlBausteinChanges.Kategorie2, rdlBausteinChanges.Kategorie3);
              // The first change of a record queues its view data; a later change finds the queued
              // entry and calls Reset on it instead of adding a duplicate.
              if (modifiedBaustein == null)
                _changedList.Add(baustein);
              else
                modifiedBaustein.Reset();

              baustein.Reset();
            }
          }
        }
      }
    }

    [EventSubscription("IRWDruck.BSV.SelectedBausteinChanged", ThreadOption.UserInterface)]
    public void OnSelectedBausteinChanged(object sender, DataEventArgs<BausteinNode> e)
    {

      // A null e.Data fails on the next lines, since the node's properties are read directly.
      _selectedBausteinNode = e.Data;

      State["Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteinNode"] = _selectedBausteinNode;
      // The standard-reset option is driven by the node's own flag.
      State["Torderel.Irw.SystemComponents.IrwDruck.BSV.ResetToStandardEnabled"] = _selectedBausteinNode.ResetToStandardVisible;
      // Passing true also publishes the new list in State, unlike the standard dialog path.
      SetWorkItemBausteine(_bausteinWorkItem, _selectedBausteinNode, true);
    }

    /// <summary>
    /// Turns a tree node into the editor's list: an RDL node yields one entry, another node yields
    /// one entry per direct child that is an RDL node when ShowBausteineOnNode is set, and an empty
    /// list otherwise; deeper descendants are not included.
    /// </summary>
    private void SetWorkItemBausteine(IIrwDruckBSVBausteinWorkItem workItem, BausteinNode bausteinNode, bool refreshState = false)
    {
      List<BausteinViewData> bausteine = new List<BausteinViewData>();
      // Each entry receives the text for the current language, or an empty string when the record
      // is missing or has no text in that language.
      string sprache_id = GetSprachIDToSprache(Sprache);

      if (bausteinNode.IsRdlBaustein)
      {
        string rdlBaustein = "";

        if (bausteinNode.RdlBaustein != null && bausteinNode.RdlBaustein.Exist(sprache_id))
          rdlBaustein = bausteinNode.RdlBaustein.GetRdl(sprache_id);

        // A node without a record gets an empty description, which matches the empty-string
        // comparison in WriteCurrentChangesInChangeList.
        BausteinViewData baustein = new BausteinViewData(bausteinNode, rdlBaustein, bausteinNode.RdlBaustein == null ? "" : bausteinNode.RdlBaustein.Beschreibung);
        bausteine.Add(baustein);
      }
      else
      {
        if (bausteinNode.ShowBausteineOnNode)
        {
          foreach (BausteinNode childItem in bausteinNode.ChildItems)
          {
            if (childItem.IsRdlBaustein)
            {
              string rdlBaustein = "";

              if (childItem.RdlBaustein != null && childItem.RdlBaustein.Exist(sprache_id))
                rdlBaustein = childItem.RdlBaustein.GetRdl(sprache_id);

              BausteinViewData baustein = new BausteinViewData(childItem, rdlBaustein, childItem.RdlBaustein == null ? "" : childItem.RdlBaustein.Beschreibung);
              bausteine.Add(baustein);
            }
          }
        }
      }

      // Enumerable.OrderBy is stable and each later call becomes the primary key, so the list is
      // ordered by Kategorie3, then Kategorie2, then Kategorie1.
      var sorted = bausteine.OrderBy(x => x.Baustein.Kategorie1)
        .OrderBy(x => x.Baustein.Kategorie2)
        .OrderBy(x => x.Baustein.Kategorie3).ToList();

      // Only the main selection path writes SelectedBausteine, so the standard dialog does not
      // overwrite what the main view reads.
      if (refreshState)
        State["Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteine"] = sorted;

      // The editor receives both the variables and the list; assigning Bausteine last replaces
      // whatever it showed before.
      workItem.ApplicationVariables = ApplicationVariables;
      workItem.Bausteine = sorted;
    }


    [EventSubscription("IRWDruck.BSV.ShowStandardDialog", ThreadOption.UserInterface)]
    public void AufStandardZuruecksetzen(object sender, EventArgs e)
    {
      // Without a selected node the standard dialog is not opened.
      if (_selectedBausteinNode != null)
      {
        BausteinNode node = _selectedBausteinNode;

        // Besonderung bei Selbstaufruf
        if (!string.IsNullOrEmpty(_selectedBausteinNode.StandardNodeKey))
        {
          // When the node names a StandardNodeKey, the walk starts at the node itself and goes up
          // through ParentNode until that key is found; if no ancestor matches, the selected node
          // is used.
          while (node != null && node.Key != _selectedBausteinNode.StandardNodeKey)
          {
            node = node.ParentNode;
          }

          if (node == null)
            node = _selectedBausteinNode;
        }

        // The clone is what the standard records are attached to and what is put in State, so the
        // selected node is not passed on.
        node = node.Clone();




        // ReadBausteinData must run first: it stores the 'S' records for the clone and its subtree
        // under StandardBausteine, which the next line reads back.
        ReadBausteinData(node);
        TreeReader.SetBausteineToNodeList(new List<BausteinNode> { node }, (List<RdlBaustein>)State["Torderel.Irw.SystemComponents.IrwDruck.BSV.StandardBausteine"], node.ParentNode);
        State["Torderel.Irw.SystemComponents.IrwDruck.BSV.StandardNode"] = node;

        // The default workspace only has to exist; the field is then replaced by a newly created
        // SDI workspace.
        _workspaceStandard = (IShellWorkspace)Workspaces.Get(DefaultWorkspaceKey);


        if (_workspaceStandard == null)
        {
          throw new DefaultWorkspaceKeyNotExistsException();
        }

        // A fresh SDI workspace is created on each call of this handler.
        _workspaceStandard = CreateSdiWorkspace("BSV.AufStandardZuruecksetzen");
      


        _workspaceStandard.ShellWorkspaceClosing += WsStandardShellWorkspaceClosing;

        // A new Guid is used as the smart part id, so each opening of the dialog gets its own view
        // instance.
        _viewBsvStandard = SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVStandardDatenSmartPart", this);
        if (_viewBsvStandard != null)
          RegisterSettingsResponsibleSmartPart(_viewBsvStandard, "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVStandardDatenSmartPart");
        if (_workspaceStandard != null && _viewBsvStandard != null)
          RegisterTerminatingResponsibleItems(_workspaceStandard, _viewBsvStandard);

        if (_workspaceStandard != null && _viewBsvStandard != null)
        {
          _standardBausteinWorkItem =
            (IIrwDruckBSVBausteinWorkItem)WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckBSVBausteinWorkItem");

          // The standard view shows text without description and blocks editing; it serves only as
          // the source to copy from.
          _standardBausteinWorkItem.ShowDescription = false;
          _standardBausteinWorkItem.IsReadOnly = true;

          WorkItemBase workitem1 = _standardBausteinWorkItem as WorkItemBase;
          if (workitem1 != null)
          {
            // The standard editor work item is placed in its own deck workspace inside the dialog
            // before it runs.
            workitem1.DefaultWorkspaceKey = "deckWorkspaceStandardBaustein";

            ((WorkItem)workitem1).Run();
          }

          _workspaceStandard.Show(_viewBsvStandard);

        }

        if (_workspaceStandard != null)
        {
          // Removing and re-adding the handler leaves it attached once from this call, even though
          // it was added earlier.
          _workspaceStandard.ShellWorkspaceClosing -= WsStandardShellWorkspaceClosing;
          _workspaceStandard.ShellWorkspaceClosing += WsStandardShellWorkspaceClosing;
        }
      }
    }

    [EventSubscription("IRWDruck.BSV.SelectedStandardBausteinChanged", ThreadOption.UserInterface)]
    public void OnSelectedStandardBausteinChanged(object sender, DataEventArgs<BausteinNode> e)
    {
      // Rebuilds the read-only editor for the chosen standard node without touching the
      // SelectedBausteine State entry.
      SetWorkItemBausteine(_standardBausteinWorkItem, e.Data);
    }

    [EventSubscription("IRWDruck.BSV.SaveStandardData", ThreadOption.UserInterface)]
    public void OnSaveStandardData(object sender, DataEventArgs<BausteinNode> e)
    {
      // Copies standard text into the records currently shown in the main editor, pairing them by
      // position: the editor's entry i takes the record of e.Data.ChildItems[i].
      string sprache_id = GetSprachIDToSprache(Sprache);
      int i = 0;
      foreach (BausteinViewData baustein in _bausteinWorkItem.Bausteine)
      {
        RdlBaustein rdlBausteinChanges = baustein.Baustein.RdlBaustein;
        // A missing record or one with origin 'S' is replaced by a new 'I' record first, so the
        // copy never writes into an 'S' record.
        if (rdlBausteinChanges == null || rdlBausteinChanges.Herkunft == 'S')
        {
          rdlBausteinChanges = GetNewRdlBaustein(baustein.Baustein);
          baustein.Baustein.RdlBaustein = rdlBausteinChanges;
        }

        RdlBaustein rdlStandardBaustein = null;
        // Positions past the end of ChildItems have no standard counterpart; with three editor
        // entries and two child items, the third entry takes the branch below.
        if (e.Data.ChildItems.Count > i)
          rdlStandardBaustein = e.Data.ChildItems[i].RdlBaustein;

        if (rdlStandardBaustein == null)
        {
          baustein.IsDeleted = true; //Nur den Status speichern, aber den Baustein nicht löschen, falls der Anwender die Änderungen verwerfen will
          // Setting empty text creates an empty record in the database instead of letting the
          // stored value come back.
          rdlBausteinChanges.SetRdl(sprache_id, ""); //Damit bei HKA=Datenbank auch ein neuer Leerer Baustein angelet wird,
                                                     // der sonst auf den Wert aus der DB zurückfallen würde
        }
        else
        {

          // When the standard record has the same Anwendung and categories and the target is not
          // an 'S' record, the entry is only flagged as deleted; the text is still copied below.
          if (rdlStandardBaustein.Anwendung == rdlBausteinChanges.Anwendung &&
             rdlStandardBaustein.Kategorie1 == rdlBausteinChanges.Kategorie1 &&
             rdlStandardBaustein.Kategorie2 == rdlBausteinChanges.Kategorie2 &&
             rdlStandardBaustein.Kategorie3 == rdlBausteinChanges.Kategorie3 &&
             rdlBausteinChanges.Herkunft != 'S')
          {
            baustein.IsDeleted = true; //Nur den Status speichern, aber den Baustein nicht löschen, falls der Anwender die Änderungen verwerfen will
          }

          string rdl = "";
          if (rdlStandardBaustein.Exist(sprache_id))
            rdl = rdlStandardBaustein.GetRdl(sprache_id);

          rdlBausteinChanges.SetRdl(sprache_id, rdl);
        }
        // Queues the entry unless a record with the same name and categories is already waiting to
        // be saved.
        if (FindBausteinInList(_changedList, rdlBausteinChanges.NameIntern, rdlBausteinChanges.Kategorie1, rdlBausteinChanges.Kategorie2, rdlBausteinChanges.Kategorie3) == null)
          _changedList.Add(baustein);

        i++;
      }

      // Re-running the selection handler reloads the editor from the nodes so the copied text
      // becomes visible.
      OnSelectedBausteinChanged(this, new DataEventArgs<BausteinNode>(_selectedBausteinNode));
    }

    [EventSubscription("IRWDruck.BSV.StandardClose", ThreadOption.UserInterface)]
    public void DialogStandardSchliessen(object sender, Torderel.Framework.EventModel.DataEventArgs<List<object>> e)
    {
          // Closing raises ShellWorkspaceClosing, whose handler removes the view and the
          // workspace.
          CloseShellWorkspace(_workspaceStandard);
    }

    #endregion

    #region Main-Dialog Methods
    /// <summary>
    /// Does nothing while _bsService is unset; a null node reads all Rdl records of the
    /// application, a node reads only the 'S' records matching its subtree.
    /// </summary>
    private void ReadBausteinData(BausteinNode bausteinArgs)
    {
      if (_bsService != null)
      {
        if (bausteinArgs == null)
        {
          RdlBausteinServiceParam param = _bsService.NewBausteinServiceParam();
          // The automatic origin mode Standard_Datenbank is used only for the unfiltered read.
          param.HerkunftsAutomatikModus = EnumHerkunftsAutomatik.Standard_Datenbank;
          param.Anwendung = new string[] { GetAnwendungToApplication(Application) };
          // FilterCategory restricts Kategorie1 only when it has at least one entry; null or empty
          // reads every category.
          if (FilterCategory != null && FilterCategory.Count > 0)
            param.Kategorie1 = FilterCategory.ToArray();
          param.TypId = new EnumBausteinTyp[] { EnumBausteinTyp.Rdl };
          _rdlBausteine = (List<RdlBaustein>)_bsService.ReadBaustein(TopLevelWorkItem.Context, param);
          // The list is kept both in the field for building the tree and in State for the views.
          State["Torderel.Irw.SystemComponents.IrwDruck.BSV.Bausteine"] = _rdlBausteine;
        }
        else
        {
          RdlBausteinServiceParam param = _bsService.NewBausteinServiceParam();
          param.Herkunft = new char[] { 'S' };
          // ContextModus NurSetzen is passed only for the standard read.
          param.ContextModus = EnumContextModus.NurSetzen;
          FillBausteinParamsWithNodeInfos(param, bausteinArgs);
          param.TypId = new EnumBausteinTyp[] { EnumBausteinTyp.Rdl };
          List<RdlBaustein> tmpRdlBausteine = (List<RdlBaustein>)_bsService.ReadBaustein(TopLevelWorkItem.Context, param);
          State["Torderel.Irw.SystemComponents.IrwDruck.BSV.StandardBausteine"] = tmpRdlBausteine;
        }
      }
    }

    /// <summary>
    /// Walks the node and all descendants recursively and adds each non-empty Anwendung and
    /// category to the matching array once; for a node with Kategorie1 "A" and children with "A"
    /// and "B", Kategorie1 becomes ["A", "B"].
    /// </summary>
    private void FillBausteinParamsWithNodeInfos(RdlBausteinServiceParam serviceParam, BausteinNode bausteinNode)
    {
      if (!string.IsNullOrEmpty(bausteinNode.Anwendung))
      {
        // A null array is started with the first value, later values are appended only when not
        // yet present.
        if (serviceParam.Anwendung == null)
          serviceParam.Anwendung = new string[] { bausteinNode.Anwendung };
        else if (!serviceParam.Anwendung.Contains(bausteinNode.Anwendung))
        {
          List<string> tmpParam = serviceParam.Anwendung.ToList();
          tmpParam.Add(bausteinNode.Anwendung);
          serviceParam.Anwendung = tmpParam.ToArray();
        }
      }
      if (!string.IsNullOrEmpty(bausteinNode.Kategorie1))
      {
        if (serviceParam.Kategorie1 == null)
          serviceParam.Kategorie1 = new string[] { bausteinNode.Kategorie1 };
        else if (!serviceParam.Kategorie1.Contains(bausteinNode.Kategorie1))
        {
          List<string> tmpParam = serviceParam.Kategorie1.ToList();
          tmpParam.Add(bausteinNode.Kategorie1);
          serviceParam.Kategorie1 = tmpParam.ToArray();
        }
      }
      if (!string.IsNullOrEmpty(bausteinNode.Kategorie2))
      {
        if (serviceParam.Kategorie2 == null)
          serviceParam.Kategorie2 = new string[] { bausteinNode.Kategorie2 };
        else if (!serviceParam.Kategorie2.Contains(bausteinNode.Kategorie2))
        {
          List<string> tmpParam = serviceParam.Kategorie2.ToList();
          tmpParam.Add(bausteinNode.Kategorie2);
          serviceParam.Kategorie2 = tmpParam.ToArray();
        }
      }
      if (!string.IsNullOrEmpty(bausteinNode.Kategorie3))
      {
        if (serviceParam.Kategorie3 == null)
          serviceParam.Kategorie3 = new string[] { bausteinNode.Kategorie3 };
        else if (!serviceParam.Kategorie3.Contains(bausteinNode.Kategorie3))
        {
          List<string> tmpParam = serviceParam.Kategorie3.ToList();
          tmpParam.Add(bausteinNode.Kategorie3);
          serviceParam.Kategorie3 = tmpParam.ToArray();
        }
      }

      // Each field collects values independently, so the request carries sets of values rather
      // than the node's exact combinations.
      if (bausteinNode.ChildItems != null)
      {
        foreach (BausteinNode childItem in bausteinNode.ChildItems)
        {
          FillBausteinParamsWithNodeInfos(serviceParam, childItem);
        }
      }
    }

    [EventSubscription("IRWDruck.BSV.SaveBausteine", ThreadOption.UserInterface)]
    public void OnSaveData(object sender, EventArgs eventArgs)
    {
      // If one write throws, the loop stops and the list is not replaced, so the pending entries
      // stay queued.
      foreach (BausteinViewData bdata in _changedList)
      {
        SaveBaustein(bdata);
      }

      // A new list replaces the old one, so view data queued before this point is no longer
      // tracked.
      _changedList = new List<BausteinViewData>();
    }

    private void SaveBaustein(BausteinViewData bausteinDetails)
    {
      if (_bsService != null)
      {
        // Writes the record attached to the node, which may be a new 'I' record created while
        // editing.
        _bsService.WriteBaustein(bausteinDetails.Baustein.RdlBaustein);
      }
    }

    [ActionStatus("View.PropertiesPanel")]
    public void ShowOrHidePropertyPanel(CommandStatusQueryResult status)
    {
      // The properties panel command is always enabled.
      status.Executable = true;
    }

    [ActionTarget("View.PropertiesPanel")]
    public void ShowProperyWindow()
    {
      // Tool windows are created on first use only; later calls reuse them.
      if (_toolWindowBausteine == null)
      {
        LoadToolWindowBausteine();
      }

      if (_toolWindowBausteine != null)
      {
        // A hidden window is shown and marked visible; a window that is visible but not in view is
        // shown again to bring it forward.
        if (!_toolWindowBausteine.ToolWindow.Visible)
        {
          _toolWindowBausteine.ToolWindow.Show();
          _toolWindowBausteine.ToolWindow.Visible = true;
        }

        if (!_toolWindowBausteine.ToolWindow.InView)
          _toolWindowBausteine.ToolWindow.Show();
      }

    }

    [StateChanged("Torderel.Irw.SystemComponents.IRWDruck.BSV.Sprache", ThreadOption.UserInterface)]
    public void OnSpracheChanged(object sender, EventArgs e)
    {
      // Edits are flushed before Sprache changes because the flush stores text under the current
      // language id; flushing afterwards would save German text under, for example, "en-GB".
      WriteCurrentChangesInChangeList();

      Sprache = (BSVSprache)State["Torderel.Irw.SystemComponents.IRWDruck.BSV.Sprache"];

      // Rebuilding the editor loads the text of the newly selected language.
      if (_selectedBausteinNode != null)
        OnSelectedBausteinChanged(null, new DataEventArgs<BausteinNode>(_selectedBausteinNode));
    }

    protected override void Dispose(bool disposing)
    {
      // The disposing flag and IsDisposed together ensure the cleanup runs once.
      if (disposing && !IsDisposed)
      {

        // Views are removed from the SmartPartManager before the fields are cleared.
        if (SmartPartManager != null)
        {
          if (_viewBsvMain != null)
            SmartPartManager.RemoveSmartPart(_viewBsvMain, this);
          if (_viewBsvMenue != null)
            SmartPartManager.RemoveSmartPart(_viewBsvMenue, this);
          if (_viewBsvBaustein != null)
            SmartPartManager.RemoveSmartPart(_viewBsvBaustein, this);
          if (_viewBsvVerwaltung != null)
            SmartPartManager.RemoveSmartPart(_viewBsvVerwaltung, this);
        }

        _viewBsvMain = null;
        _viewBsvMenue = null;
        _viewBsvBaustein = null;
        _viewBsvVerwaltung = null;

        if (_workspaceMain != null)
        {
          // Workspaces are removed only while the work item manager field is still set; it is
          // cleared last.
          if (_workItemManager != null)
            WorkspaceManager.RemoveWorkspace(_workspaceMain, this);

          _workspaceMain = null;
        }

        if (_workspaceMenue != null)
        {
          if (_workItemManager != null)
            WorkspaceManager.RemoveWorkspace(_workspaceMenue, this);

          _workspaceMenue = null;
        }

        if (_workspaceBaustein != null)
        {
          if (_workItemManager != null)
            WorkspaceManager.RemoveWorkspace(_workspaceBaustein, this);

          _workspaceBaustein = null;
        }

        _toolWindowBausteine = null;

        _workItemManager = null;
      }

      base.Dispose(disposing);
    }
    #endregion

    protected override void OnRunStarted()
    {
      base.OnRunStarted();
      // All views, child work items and State entries are set up once the run starts.
      RunIrwDruckBsv();
    }

    protected override void OnTerminated()
    {
      Tracer.Information(TraceCategories.Default, "IrwDruckDesignerWorkItem: OnTerminated");
      base.OnTerminated();

    }

    private BausteinViewData FindBausteinInList(IEnumerable<BausteinViewData> bausteine, string name, string kategorie1, string kategorie2, string kategorie3)
    {
      // The categories passed in must not be null; list entries with a null NameIntern, Kategorie1
      // or Kategorie3 compare as empty strings, and the first match is returned or null.
      if (kategorie1 == null) throw new ArgumentNullException("kategorie1");
      if (kategorie2 == null) throw new ArgumentNullException("kategorie2");
      if (kategorie3 == null) throw new ArgumentNullException("kategorie3");
      return bausteine.Where(e => (e.Baustein.NameIntern ?? "") == name && (e.Baustein.Kategorie1 ?? "") == kategorie1 && e.Baustein.Kategorie2 == kategorie2 &&
                                 (e.Baustein.Kategorie3 ?? "") == kategorie3).FirstOrDefault();
    }

    #region ToolWindow Methods


    /// <summary>
    /// Creates two tool windows docked left: the Bausteine window with its own host, and the
    /// Variablen window sharing that host so both appear as tabs.
    /// </summary>
    private void LoadToolWindowBausteine()
    {
      // The Verwaltung smart part is the content of the Bausteine tool window.
      this._viewBsvVerwaltung = this.Services.Get<ISmartPartManager>().AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVVerwaltungSmartPart", "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVVerwaltungSmartPart", this);
      this._toolWindowBausteine = _workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem") as IToolWindowExplorerWorkItem;

      if (_toolWindowBausteine != null)
      {
        _toolWindowBausteine.ToolWindowWorkspaceKey = "toolwindowBausteinVerwaltung";
        _toolWindowBausteine.CreateOwnToolWindowHost = true;
        _toolWindowBausteine.ToolWindowGroupStyle = ToolWindowGroupStyle.Tabbed;
        _toolWindowBausteine.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Left;
        _toolWindowBausteine.IsToolWindowInitialPinned = true;

        // _viewBsvBaustein has to exist already, which is why RunIrwDruckBsv calls
        // ShowProperyWindow only after creating that view.
        _toolWindowBausteine.CreateToolWindow(this._viewBsvBaustein);

        _toolWindowBausteine.ToolWindow.Text = "Bausteine";
        // Unpinning, closing and dragging are switched off so the window stays docked in place.
        _toolWindowBausteine.ToolWindow.AllowUnpinning = false;
        _toolWindowBausteine.ToolWindow.EnableCloseCmd = false;
        _toolWindowBausteine.ToolWindow.AllowDragging = false;
        _toolWindowBausteine.ToolWindow.Show(this._viewBsvVerwaltung);

        this._viewBsvVariablen = this.Services.Get<ISmartPartManager>().AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVVariablesSmartPart", "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVVariablesSmartPart", this);
        // The Variablen window is created only when the Bausteine window was obtained, since it
        // reuses that window's host.
        _toolWindowVariables = _workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem") as IToolWindowExplorerWorkItem;

        if (_toolWindowVariables != null)
        {
          _toolWindowVariables.ToolWindowWorkspaceKey = "toolwindowVariables";
          _toolWindowVariables.CreateOwnToolWindowHost = false;
          _toolWindowVariables.ToolWindowGroupStyle = ToolWindowGroupStyle.Tabbed;
          _toolWindowVariables.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Left;
          _toolWindowVariables.IsToolWindowInitialPinned = true;
          _toolWindowVariables.ToolWindowHost = _toolWindowBausteine.ToolWindowHost;

          _toolWindowVariables.CreateToolWindow(this._viewBsvBaustein);

          _toolWindowVariables.ToolWindow.Text = "Variablen";
          _toolWindowVariables.ToolWindow.AllowUnpinning = false;
          _toolWindowVariables.ToolWindow.EnableCloseCmd = false;
          _toolWindowVariables.ToolWindow.AllowDragging = false;
          _toolWindowVariables.ToolWindow.Show(this._viewBsvVariablen);
          _toolWindowVariables.ToolWindow.Visible = true;
        }
      }
    }
    #endregion

    public string Textgruppe
    {
      get { return _textgruppe; }
      set { _textgruppe = value; }
    }

    /// <summary>
    /// Only Mahn maps to an Anwendung value; every other value throws ArgumentOutOfRangeException.
    /// </summary>
    private string GetAnwendungToApplication(BSVApplicationTyp application)
    {
      switch (application)
      {
        case BSVApplicationTyp.Mahn:
          return "Mahn";

        default:
          throw new ArgumentOutOfRangeException("application");
      }
    }

    public BSVSprache Sprache { get; set; }

    /// <summary>
    /// Seeds State for the views, reads the records and builds the tree before any view is created,
    /// so views can read these entries when they load.
    /// </summary>
    private void RunIrwDruckBsv()
    {
      State["Torderel.Irw.SystemComponents.IRWDruck.BSV.Sprache"] = Sprache;
      State["Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVOwnDialogCaption"] = DialogCaption;
      State["Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVVariables"] = ApplicationVariables;

      // The service must be set before ReadBausteinData, which does nothing without it.
      _bsService = Services.Get<IRdlBausteinService>();
      ReadBausteinData(null);
      State["Torderel.Irw.SystemComponents.IrwDruck.BSV.TreeNodeCollection"] = TreeReader.GetTreeNodeList(_rdlBausteine);

      // An empty DefaultWorkspaceKey stops the run before any workspace or view is created.
      if (DefaultWorkspaceKey.Length == 0)
      {
        throw new DefaultWorkspaceKeyEmptyException("RunIrwDruckBSV");
      }

      _workspaceMain = CreateSdiWorkspace("BSV.DruckBSVWorkspace");

      if (_workspaceMain == null)
      {
        throw new DefaultWorkspaceKeyNotExistsException();
      }

      _viewBsvMain = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVMainSmartPart",
                                                        "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVMainSmartPart", this);

      RegisterTerminatingResponsibleItems(_workspaceMain, _viewBsvMain);
      // The closing handler decides whether unsaved changes block closing the main dialog.
      _workspaceMain.ShellWorkspaceClosing += WsMainShellWorkspaceClosing;


      RegisterSettingsResponsibleSmartPart(_viewBsvMain, "irwDruckBSVMainView");


      _viewBsvMenue = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVMenueSmartPart",
                                                        "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVMenueSmartPart", this);

      RegisterSettingsResponsibleSmartPart(_viewBsvMenue, "irwDruckBSVMenueView");


      // The menu and Baustein views go into named deck workspaces that must already exist; a
      // missing one throws.
      _workspaceMenue = Workspaces.Get("deckWorkspaceMenue");

      if (_workspaceMenue == null)
        throw new DefaultWorkspaceKeyNotExistsException();

      RegisterTerminatingResponsibleItems(_workspaceMenue, _viewBsvMenue);
      _workspaceMenue.Show(_viewBsvMenue);



      _viewBsvBaustein = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVBausteinSmartPart", "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVBausteinSmartPart", this);

      RegisterSettingsResponsibleSmartPart(_viewBsvBaustein, "irwDruckBSVBausteinView");


      _workspaceBaustein = Workspaces.Get("deckWorkspaceBaustein");

      if (_workspaceBaustein == null)
        throw new DefaultWorkspaceKeyNotExistsException();

      _workspaceBaustein.Show(_viewBsvBaustein);
      RegisterTerminatingResponsibleItems(_workspaceBaustein, _viewBsvBaustein);


      // The editor work item runs in deckWorkspaceEditBaustein below.
      _bausteinWorkItem = (IIrwDruckBSVBausteinWorkItem)WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckBSVBausteinWorkItem");

      _bausteinWorkItem.ShowDescription = true;

      // Wenn nicht angegeben soll der Fokus auf den ersten Baustein gelegt werden
      _bausteinWorkItem.FocusOnTextBox = (int)this.Mahnstufe;
      // Mahnstufe is cast to the text box index to focus; 0 becomes 1, so the first Baustein gets
      // the focus.
      if (_bausteinWorkItem.FocusOnTextBox == 0)
      {
        _bausteinWorkItem.FocusOnTextBox = 1;
      }

      WorkItemBase bausteinDetailWorkItem = _bausteinWorkItem as WorkItemBase;
      if (bausteinDetailWorkItem != null)
      {
        bausteinDetailWorkItem.DefaultWorkspaceKey = "deckWorkspaceEditBaustein";
        ((WorkItem)bausteinDetailWorkItem).Run();
      }

      ShowProperyWindow();

      _uiContext = System.Threading.SynchronizationContext.Current;
      // A 500 ms one-shot delay sets the focus after the views have been built.
      _timer = new Timer(500);
      _timer.Elapsed += timer_Elapsed;
      _timer.Start();

      // The main view is shown last, after all nested workspaces and tool windows exist.
      _workspaceMain.Show(_viewBsvMain);
    }

    private void timer_Elapsed(object sender, ElapsedEventArgs elapsedEventArgs)
    {
      // Stopping first makes the timer fire once; Elapsed runs on a thread-pool thread.
      _timer.Stop();
      System.Threading.SendOrPostCallback setFocus = state =>
      {
        // Clearing FocusOnTextBox after focusing means later focus requests do not repeat the
        // initial choice.
        _bausteinWorkItem.SetFocus();
        _bausteinWorkItem.FocusOnTextBox = 0;
      };
      // Posting runs the callback on the captured UI thread; without a context it runs directly on
      // the timer thread.
      if (_uiContext != null)
        _uiContext.Post(setFocus, null);
      else
        setFocus(null);
    }

    private void WsMainShellWorkspaceClosing(object sender, WorkspaceCancelEventArgs e)
    {
      // Pending editor text is flushed first so the count below includes edits that were not yet
      // queued.
      WriteCurrentChangesInChangeList();
      // soll ein Check auf safe() durchgeführt werden
      if (_changedList.Count > 0)
      {
        // With queued changes a save check is requested, and closing is cancelled when
        // BSVCancelTerminating is true; a missing entry counts as false.
        State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSVCheckSafe"] = true;
        // soll bereits das DevExpress BeforeTerminating versagt werden?
        e.Cancel = (bool)(State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSVCancelTerminating"] ?? false);
        // State zurücksetzen, da das DevExpress BeforeTerminating das bereits ausgewertet hat
        State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSVCancelTerminating"] = false;
      }
    }

    private void WsStandardShellWorkspaceClosing(object sender, WorkspaceCancelEventArgs e)
    {
      try
      {
        //Workarround WinForms Designer Fehler teil 1
        //Das SmartPart muss in jedem Fall und iumer von dem Workspace entfernt werden, ansonsten kann
        //es falls es (selbst-)rekursiv verwendet wird nicht richtig entfernt werden und bleibt im Workspace
        IWorkspace workSpace = _workspaceStandard as IWorkspace;
        // The view is closed only if the workspace still holds it.
        if (workSpace.SmartParts.Contains(_viewBsvStandard))
          workSpace.Close(_viewBsvStandard);

        //Workarround WinForms Designer Fehler teil 2
        if (SmartPartManager != null)
          SmartPartManager.RemoveSmartPart(_viewBsvStandard, this);
        // Clearing the field after removal lets the next opening create a new view.
        _viewBsvStandard = null;

        WorkspaceManager.RemoveWorkspace(_workspaceStandard as IWorkspace, this);

        if (_workspaceStandard != null)
        {
          // Unhooking the handler before clearing the field leaves no subscription on the removed
          // workspace.
          _workspaceStandard.ShellWorkspaceClosing -= WsStandardShellWorkspaceClosing;
          _workspaceStandard = null;
        }
      }
      catch (Exception caughtException)
      {
        // Failures are traced and passed to the unhandled exception handler instead of reaching
        // the workspace.
        Tracer.Error(TraceCategories.Default, string.Format(CultureInfo.CurrentCulture, "wsWaehrung_ShellWorkspaceClosing failed: {0}", caughtException.Message));
        UnhandledExceptionHandler.HandleException(caughtException);
      }
    }

    private string GetSprachIDToSprache(BSVSprache sprache)
    {
      // Maps the language to a culture name used as key for the RDL text; any value without its
      // own case, German included, gives "de-DE".
      switch (sprache)
      {
        case BSVSprache.enGB:
          return "en-GB";
        case BSVSprache.esES:
          return "es-ES";
        case BSVSprache.frFR:
          return "fr-FR";
        case BSVSprache.itIT:
          return "it-IT";
        default:
          return "de-DE";
      }
    }
  }
}
