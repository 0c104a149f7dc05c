/*
 * Lets the user pick Telemodul cases either from files on disk or from a database view, and
 * reprints stored protocols for cases from the database. When the run starts, the options are
 * reloaded into State, and a general option picks the path. In file mode, the files the user
 * chooses become TMCase entries, and they and their folder are published as application events. In
 * database mode, the context is cloned from the welcome work item, pointed at the current IRW data
 * path, and a selection smart part is shown in a new SDI workspace. The delete and reprint
 * handlers then reuse that context and the case lists that LoadFaelle keeps in State.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
  using System;
  using System.IO;
  using System.Windows.Forms;
  using System.Xml;
  using Torderel.Framework.ActionModel;
  using Torderel.Framework.EventModel;
  using Torderel.Framework.Collections;
  using Torderel.Framework.Diagnostics;
  using Torderel.Framework.ObjectBuilder;
  using Torderel.Framework.PresentationModel;
  using Torderel.Framework.PresentationModel.SmartParts;
  using Torderel.Framework.PresentationModel.Workspaces;
  using Torderel.Framework.ServiceModel;
  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.Application.RWTelemodulPro.Launcher;
  using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
  using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
  using Torderel.Irw.Kernel;
  using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
  using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

  /// <summary>
  /// Workitem TmSelectionView
  /// </summary>
  [WorkItem("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.TmSelectionWorkitem"), ActionContext("WorkItem")]
  public class TmSelectionWorkitem : WorkItemBase
  {
    /// <summary>
    /// The optionen alle
    /// </summary>
    private OptionenAlle myOptionenAlle;
    /// <summary>
    /// Supplies the current IRW data path that the database branch sets on the context, and is also
    /// passed to the options loader.
    /// </summary>
    private ITmEnvironmentService tmEnvironmentService;

    /// <summary>
    /// Cancel geklickt?
    /// </summary>
    private bool cancelClicked;

    /// <summary>
    /// TmProgrammEinstellungenService?
    /// </summary>
    private ITmProgrammEinstellungenService programmEinstellungenService;

    /// <summary>
    /// WorkItemManager
    /// </summary>
    private readonly IWorkItemManager workItemManager;
    /// <summary>
    /// Source of the context that is cloned in the database branch, and of the TempDir State entry
    /// that the reprint handler writes its files into.
    /// </summary>
    private WorkItemBase welcomeWorkitem;
    private ITmVerwaltungService tmVerwaltungService;
    /// <summary>
    /// Started before every reprint and then asked to print each PDF or RTF file that was written.
    /// </summary>
    private IPrintManager printManager;
    /// <summary>
    /// Holds the SDI workspace created in the database branch; TmSelectionViewOkClicked uses its
    /// type and key to choose between closing the whole shell and closing only the smart part.
    /// </summary>
    private IWorkspace workspace;
        
    #region Properties

    /// <summary>
    /// Setting a non-null work item also replaces this work item's Context with
    /// value.Context.Clone(), so later changes to the database info act on that result and not on
    /// the welcome work item's own context; setting null only clears the field.
    /// </summary>
    public WorkItemBase WelcomeWorkitem
    {
      set
      {
        this.welcomeWorkitem = value;
        if (value != null)
          this.Context = (Kernel.Context)value.Context.Clone();
      }
      get { return this.welcomeWorkitem; }
    }

    /// <summary>
    /// Set to true by TmSelectionViewCancelClicked; nothing in this class reads it.
    /// </summary>
    public bool CancelClicked
    {
      set { this.cancelClicked = value; }
      get { return this.cancelClicked; }
    }
        
    #endregion

        #region Events

        /// <summary>
        /// Raised in file mode with the chosen cases, after TmCaseVerzeichnisClicked has published
        /// their folder.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmCaseList", PublicationScope.Application)]
    public event EventHandler<DataEventArgs<System.ComponentModel.BindingList<TMCase>>> TmCaseListClicked;

    /// <summary>
    /// Carries the folder of the first chosen file, e.g. "C:\data" for "C:\data\case1.eor".
    /// </summary>
    [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmCaseVerzeichnis", PublicationScope.Application)]
    public event EventHandler<DataEventArgs<string>> TmCaseVerzeichnisClicked;

    /// <summary>
    /// Raised in database mode with this instance as data, just before this work item clones
    /// welcomeWorkitem's context.
    /// </summary>
    [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.SetWelcomeWorkitem", PublicationScope.Application)]
    public event EventHandler<DataEventArgs<TmSelectionWorkitem>> SetWelcomeWorkitem;
    #endregion

    #region Constructor / Destructor

    /// <summary>
    /// The framework fills every parameter with a registered service; the constructor only stores
    /// them, and all real work starts in OnRunStarted.
    /// </summary>
    [InjectionConstructor]
    public TmSelectionWorkitem([ServiceDependency] ITmProgrammEinstellungenService programmEinstellungenService,
                               [ServiceDependency] IWorkItemManager workItemManager,
                               [ServiceDependency] ITmVerwaltungService tmVerwaltungService,
                               [ServiceDependency] ITmEnvironmentService environmentService,
      [ServiceDependency] IPrintManager printManager)
    {
      this.programmEinstellungenService = programmEinstellungenService;
      this.workItemManager = workItemManager;
      this.tmVerwaltungService = tmVerwaltungService;
      this.tmEnvironmentService = environmentService;
      this.printManager = printManager;
    }

    /// <summary>
    /// Created only in the database branch of RunTmSelectionViewWorkitem; it is set back to null
    /// when the OK handler closes it and on dispose.
    /// </summary>
    ISmartPart tmSelectionSmartPart;

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.WorkItems.WorkItem"/>
    /// and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><see langword="true"/> to release both managed
    /// and unmanaged resources; <see langword="false"/> to release only the
    /// unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // The reference is dropped only on an explicit dispose that has not happened before; the
      // base dispose runs in every case.
      if (disposing && !this.IsDisposed)
      {
        this.tmSelectionSmartPart = null;
      }

      base.Dispose(disposing);
    }



    #endregion

    #region Methods & EventHandler

    /// <summary>
    /// The base start logic runs first, and then the selection flow, which may block on a modal
    /// file dialog.
    /// </summary>
    protected override void OnRunStarted()
    {
      base.OnRunStarted();
      this.RunTmSelectionViewWorkitem();
    }

    /// <summary>
    /// Raised when a <see cref="T:Torderel.Framework.WorkItemModel.WorkItem"/> instance transitions
    /// to <see cref="WorkItemStatus.Terminated"/>.
    /// </summary>
    protected override void OnTerminated()
    {
      // Only writes a trace entry before the base termination logic runs.
      Tracer.Information(TraceCategories.Default, "TmSelectionViewWorkitem: OnTerminated");
      base.OnTerminated();
    }

    /// <summary>
    /// Runs the TmSelectionViewWorkitem
    /// </summary>
    private void RunTmSelectionViewWorkitem()
    {
      // Order matters here: LoadMixEinstellungen must store the options under the TmOptionenMix
      // State key before the next line reads them back.
      Tracer.Information(TraceCategories.Default, "TmSelectionViewWorkitem: RunTmSelectionViewWorkitem");

      LoadMixEinstellungen();

      // The database-transfer check box chooses between the file dialog and the database view; if
      // no options are stored, neither branch runs.
      OptionenAlle myOptionenAll = (OptionenAlle)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmOptionenMix"];
      if (myOptionenAll != null && !myOptionenAll.OptionenAllgemein.CheckDatenuebergabeDatenbank)
      {
        OpenFileDialog openFileDialog1 = new OpenFileDialog();
        try
        {
          OptionenAlle optionenAll = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmOptionenMix"] as OptionenAlle;
          // Takes the source-file path from the options; an empty path falls back to the user's
          // Personal (Documents) folder.
          openFileDialog1.InitialDirectory = optionenAll.OptionenPfade.StrQuelldateienPfad;
          if (string.IsNullOrEmpty(openFileDialog1.InitialDirectory))
          {
            openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
          }
          openFileDialog1.Filter = Resource.TmSelectionWorkitem_RunTmSelectionViewWorkitem_TM_Dateien____eor____eor_XML_Dateien____xml____xml_Alle_Dateien__________;
          openFileDialog1.FilterIndex = 1;
          // Makes the dialog restore the process's current directory when it closes, so picking
          // files does not change later relative paths.
          openFileDialog1.RestoreDirectory = true;
          // Several case files may be chosen at once; each one becomes its own TMCase.
          openFileDialog1.Multiselect = true;

          if (openFileDialog1.ShowDialog() == DialogResult.OK)
          {
            try
            {
              //reset TMCase Sessionliste
              System.ComponentModel.BindingList<TMCase> tmCaseList = new System.ComponentModel.BindingList<TMCase>();
              tmCaseList.Clear();
              string defPath = string.Empty;

              // Builds one TMCase per chosen file, keeping the bare name as Fall and the full path
              // as FilenameFull.
              foreach (string filename in openFileDialog1.FileNames)
              {
                // Splits on backslash and slash, so the last element is the bare file name of a
                // Windows or a Unix path; a name without either becomes the case name as it is.
                string[] filenameParts = filename.Split('\\', '/');
                TMCase tmCase = new TMCase();
                tmCase.Fall = filenameParts[filenameParts.GetLength(0) - 1];
                tmCase.FilenameFull = filename;

                // Only the first file sets the published folder: the full length minus the name
                // minus one separator, e.g. "C:\data\case1.eor" (17 chars) minus "case1.eor" (9)
                // minus 1 gives "C:\data".
                if (defPath == string.Empty)
                {
                  defPath = filename.Substring(0, tmCase.FilenameFull.Length - tmCase.Fall.Length - 1 );
                }
                tmCaseList.Add(tmCase);
              }

              // The events are skipped if the work item was terminated while the dialog was open;
              // the folder event is raised before the case list.
              if (this.Status != WorkItemStatus.Terminated)
              {
                this.TmCaseVerzeichnisClicked(this, new DataEventArgs<string>(defPath));
                this.TmCaseListClicked(this, new DataEventArgs<System.ComponentModel.BindingList<TMCase>>(tmCaseList));
              }

              // Runs after a successful read, whether or not the events were raised.
              this.ActionManager.UpdateActionTargetRoutes(this);
            }
            catch (Exception exc)
            {
              // Any exception while building the list or raising the events ends here and is shown
              // with its message; no cases are published.
              System.Windows.Forms.MessageBox.Show(Resource.TmSelectionWorkitem_RunTmSelectionViewWorkitem_Fehler__Konnte_Datei_nicht_von_Festplatte_lesen__Original_Fehler__ + exc.Message, Resource.TmSelectionWorkitem_RunTmSelectionViewWorkitem_Meldung, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign, string.Empty);
            }
          }
        }
        finally
        {
          // The dialog is disposed in the finally block on every path, including after an
          // exception.
          openFileDialog1.Dispose();
        }
      }
      else if (myOptionenAll != null && myOptionenAll.OptionenAllgemein.CheckDatenuebergabeDatenbank)
      {
        // The clone on the next line reads welcomeWorkitem, so the WelcomeWorkitem property must
        // be set by the time this event returns.
        if (this.Status != WorkItemStatus.Terminated)
        {
          this.SetWelcomeWorkitem(this, new DataEventArgs<TmSelectionWorkitem>(this));
          this.Context = (Kernel.Context)welcomeWorkitem.Context.Clone();
        }
        TmVerwaltungPwParams tmVerwaltungPwParams = new TmVerwaltungPwParams();
        // In this branch the database flag is already true, so HasDatabase is true only when the
        // file-transfer flag is false.
        tmVerwaltungPwParams.HasDatabase = (!myOptionenAll.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAll.OptionenAllgemein.CheckDatenuebergabeDatenbank);

        #region Datenbankspezifische Anpassungen
        string cryptedIrwServerPassword = "<IRW_SERVER_PASSWORD>";
        // The sources hide the string given here; the database's service component is the one the
        // welcome work item's database info names (the context was cloned from it above).
        this.Context.DatabaseInfo = new DatabaseInfo(tmEnvironmentService.GetCurrentIrwDataPath(), this.Context.DatabaseInfo.SpecificServiceComponentName);
        // Context.DatabaseInfo and Datapath both get the same current IRW data path from the
        // environment service.
        this.Context.Datapath = tmEnvironmentService.GetCurrentIrwDataPath();

        //IRWServer-Meta-Daten neu laden, wenn IRW-Datenpfad geändert wird (kein Zugriff über WF->BC)
        if (tmVerwaltungPwParams.HasDatabase)
        {
          IMetaDataSpecificService mds = this.Services.Get<ITmMetaDataService>();
          mds.InitNow(this.Context.DatabaseInfo);
        }
        #endregion

        // A new GUID is the smart part's key, so each run adds its own instance.
        this.tmSelectionSmartPart = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmSelectionSmartPart", this);


        string shellWorkspaceKey1 = Guid.NewGuid().ToString();
        // Only checks that the default workspace exists and throws otherwise; the field is
        // overwritten with the new SDI workspace a few lines below.
        this.workspace = this.Workspaces.Get(this.DefaultWorkspaceKey);
        if (this.workspace == null)
        {
          throw new DefaultWorkspaceKeyNotExistsException();
        }

        // The selection view is shown in a fresh SDI workspace with its own GUID key, not in the
        // default workspace.
        this.WorkspaceManager.AddNewWorkspace(shellWorkspaceKey1,
                                              "Torderel.Framework.PresentationModel.Workspaces.SdiWorkspace",
                                              this);

        this.workspace = this.Workspaces.Get(shellWorkspaceKey1);


        // Registers the new workspace and smart part through the base class's
        // RegisterTerminatingResponsibleItems for this work item.
        this.RegisterTerminatingResponsibleItems(this.workspace, this.tmSelectionSmartPart);

        // The smart part is registered under the name "TmSelectionView" for settings handling.
        this.RegisterSettingsResponsibleSmartPart(this.tmSelectionSmartPart, "TmSelectionView");


        TmVerwaltungParams tmVerwaltungParams = new TmVerwaltungParams();
        tmVerwaltungParams.Uebermittelt = null;
        tmVerwaltungParams.VersandstatusAmpel = null;
        // Fills the case lists in State before the smart part is shown, so the view can read them.
        this.LoadFaelle();

        this.workspace.Show(this.tmSelectionSmartPart);
      }
    }

    /// <summary>
    /// Rebuilds the options from the settings service and environment but carries over
    /// StrTestmerker from the previous options instance; on the first run there is none, so
    /// "000000000" is used.
    /// </summary>
    private void LoadMixEinstellungen()
    {
      string oldTestmerker = "000000000";
      if (this.myOptionenAlle != null)
        oldTestmerker = myOptionenAlle.OptionenVerfahren.StrTestmerker;

      this.myOptionenAlle = new OptionenAlle(this.programmEinstellungenService);
      this.myOptionenAlle.LoadMixEinstellungen(this.tmEnvironmentService);

      this.myOptionenAlle.OptionenVerfahren.StrTestmerker = oldTestmerker;

      // The test marker gets its own State key next to the full options object, and both are
      // rewritten on each call.
      this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmTestmerker"] = oldTestmerker;

      this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmOptionenMix"] = this.myOptionenAlle;
    }

    /// <summary>
    /// Called when [loeschen clicked].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs&lt;System.Collections.Generic.ICollection&lt;Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase&gt;&gt;"/> instance containing the event data.</param>
    [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.LoeschenClicked")]
    public void OnLoeschenClicked(object sender, DataEventArgs<System.Collections.Generic.ICollection<TMCase>> e)
    {
      // Deletes the given cases through the management service, then reloads the State lists so
      // they no longer contain them; a null argument does nothing.
      if (e != null)
      {
        this.tmVerwaltungService.Delete(this.Context, e.Data); 
        LoadFaelle();
      }
    }

    /// <summary>
    /// Called when [re print clicked].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs&lt;System.Collections.Generic.ICollection&lt;Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase&gt;&gt;"/> instance containing the event data.</param>
    [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.RePrintClicked")]
    public void OnRePrintClicked(object sender, DataEventArgs<System.Collections.Generic.ICollection<TMCase>> e)
    {
      // Each case goes through the same steps: its stored record and blobs are looked up, then the
      // PDF and RTF blobs, if present, are written to the temp folder and printed.
      if (e != null)
      {
        // This cursor is put back only in the two write-failure handlers.
        Cursor pdfRemeberCursor = Cursor.Current;
        foreach (TMCase tmCase in e.Data)
        {
          TmXmlTaxData tmXmlTaxDocument = new TmXmlTaxData();
          string testNameType = string.Empty;

          TmVerwaltungParams param = new TmVerwaltungParams();
          param.Uebermittelt = null;
          param.VersandstatusAmpel = 1; //Nur gesendete Daten
          param.Id = tmCase.Id;
          param.MdtId = tmCase.MdtId;
          param.WJ = tmCase.WjBegin;

          // Looks up the sent record by Id, MdtId and WjBegin; when exactly one record matches,
          // its stored MdtId and WJ replace the case's values before the blob lookup.
          ITmVerwaltungList tmVerwList = this.tmVerwaltungService.Get(this.Context, param).Value;
          if (tmVerwList != null && tmVerwList.Count == 1)
          {
            param.MdtId = tmVerwList[0].MdtId;
            param.WJ = tmVerwList[0].WJ;
          }

          ITmVerwaltung_BlobList tmVerwBlobList = this.tmVerwaltungService.GetBlobData(this.Context, param).Value;

          // Both the blob list and the record list must be non-empty, and only their first entries
          // are used.
          if (tmVerwBlobList != null && tmVerwBlobList.Count > 0 && tmVerwList != null && tmVerwList.Count > 0)
          {
            XmlDocument doc = new XmlDocument();
            try
            {
              System.Text.Encoding ecd = System.Text.Encoding.Default;
              // The XML blob is decoded with the system's default ANSI encoding before it is
              // parsed; a parse failure goes to the outer catch.
              string strXmlBlob = ecd.GetString((byte[])tmVerwBlobList[0].XmlBlob);
              doc.LoadXml(strXmlBlob);
              tmXmlTaxDocument.XmlDocumentTorderel = doc;
              testNameType = tmVerwList[0].Dateiname;
              tmXmlTaxDocument.PdfBlob = (byte[])tmVerwBlobList[0].PdfBlob;
              tmXmlTaxDocument.RtfBlob = (byte[])tmVerwBlobList[0].RtfBlob;
              string filename = string.Empty;
              if (tmXmlTaxDocument.PdfBlob != null)
              {
                string TempDir = (string)this.welcomeWorkitem.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TempDir"];
                // The stored file name with ".eor" replaced, e.g. "fall1.eor" becomes "fall1.pdf"
                // in the welcome work item's TempDir.
                filename = Path.Combine(TempDir, testNameType.Replace(".eor", ".pdf"));

                try
                {
                  // Latin-1 maps each char widened from a byte back to that byte, so the file holds the stored bytes.
                  System.Text.Encoding ecdFile = System.Text.Encoding.GetEncoding(28591);
                  using (StreamWriter file = new StreamWriter(filename, false, ecdFile))
                  {
                    // Each byte is widened to a char and written through Latin-1, which gives
                    // every byte back unchanged.
                    char[] Buffer = new char[tmXmlTaxDocument.PdfBlob.Length];
                    for (int i = 0; i < tmXmlTaxDocument.PdfBlob.Length; i++)
                    {
                      Buffer[i] = (char)tmXmlTaxDocument.PdfBlob[i];
                    }
                    file.Write(Buffer, 0, tmXmlTaxDocument.PdfBlob.Length);
                    file.Flush();
                    file.Close();
                  }
                }
                catch (Exception ex)
                {
                  // A write failure is only logged to the console; printing below still goes ahead
                  // with the same filename.
                  if (pdfRemeberCursor != null) Cursor.Current = pdfRemeberCursor;
                  System.Console.WriteLine(Resource.WelcomeWorkItem_OnPreviewClicked_The_file_could_not_be_written_);
                  System.Console.WriteLine(ex.Message);
                }
                IJobDefinition jobLaunchWorkitem = new Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business.JobDefinition();
                // Tries to find a persistent "_gesendet.pdf" copy to go with the temp file; if the
                // helper returns the temp file itself, an empty string is passed instead.
                string strPrintTmp = GetPersistentPdfFile(filename);
                string erg = string.Empty;
                if (strPrintTmp == filename)
                {
                  strPrintTmp = string.Empty;
                }
                jobLaunchWorkitem.Filename = filename;
                jobLaunchWorkitem.Job = JobTypes.LogPrint;
                jobLaunchWorkitem.PrintManager = this.printManager;
                // Messages are shown only when direct printing is off.
                jobLaunchWorkitem.MeldungenAusgeben = !this.myOptionenAlle.OptionenAusgabe.CheckBoxDirektdruck;
                jobLaunchWorkitem.Anmeldungstyp = (int)tmXmlTaxDocument.XmlDocumentTorderelAnmeldungstyp;
                int anzExemplare = 0;
                int ja = myOptionenAlle.OptionenAusgabe.ButtonPdfProfilFuerTorderelProtokoll;
                // The copy count comes from the options only when RadioTorderelProtokoll is 0 or
                // 2; otherwise 0 is passed.
                if (myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 0 || myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 2)
                {
                  anzExemplare = myOptionenAlle.OptionenAusgabe.TextBoxExemplareAnzahl;
                }
                // The print manager is started before each print call, for both the PDF and the
                // RTF output.
                this.printManager.StartManager();
                this.printManager.PrintPdf(jobLaunchWorkitem.Filename, strPrintTmp, jobLaunchWorkitem.MeldungenAusgeben, anzExemplare, ja, ref erg);
              }
              if (tmXmlTaxDocument.RtfBlob != null)
              {
                string TempDir = (string)this.welcomeWorkitem.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TempDir"];
                // Same naming as for the PDF, e.g. "fall1.eor" becomes "fall1.rtf".
                filename = Path.Combine(TempDir, testNameType.Replace(".eor", ".rtf"));

                try
                {
                  // Latin-1 maps each char widened from a byte back to that byte, so the file holds the stored bytes.
                  System.Text.Encoding ecdFile = System.Text.Encoding.GetEncoding(28591);
                  using (StreamWriter file = new StreamWriter(filename, false, ecdFile))
                  {
                    char[] Buffer = new char[tmXmlTaxDocument.RtfBlob.Length];
                    for (int i = 0; i < tmXmlTaxDocument.RtfBlob.Length; i++)
                    {
                      Buffer[i] = (char)tmXmlTaxDocument.RtfBlob[i];
                    }
                    file.Write(Buffer, 0, tmXmlTaxDocument.RtfBlob.Length);
                    file.Flush();
                    file.Close();
                  }
                }
                catch (Exception ex)
                {
                  // As in the PDF branch, a failed write is only logged and printing of the RTF
                  // path still follows.
                  if (pdfRemeberCursor != null) Cursor.Current = pdfRemeberCursor;
                  System.Console.WriteLine(Resource.WelcomeWorkItem_OnPreviewClicked_The_file_could_not_be_written_);
                  System.Console.WriteLine(ex.Message);
                }
                // The RTF job is set up like the PDF one, but PrintDoc also receives the report
                // type taken from the loaded XML.
                IJobDefinition jobLaunchWorkitem = new Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business.JobDefinition();
                string strPrintTmp = GetPersistentPdfFile(filename);
                string erg = string.Empty;
                if (strPrintTmp == filename)
                {
                  strPrintTmp = string.Empty;
                }
                jobLaunchWorkitem.Filename = filename;
                jobLaunchWorkitem.Job = JobTypes.LogPrint;
                jobLaunchWorkitem.PrintManager = this.printManager;
                jobLaunchWorkitem.MeldungenAusgeben = !this.myOptionenAlle.OptionenAusgabe.CheckBoxDirektdruck;
                jobLaunchWorkitem.Anmeldungstyp = (int)tmXmlTaxDocument.XmlDocumentTorderelAnmeldungstyp;
                int anzExemplare = 0;
                int ja = myOptionenAlle.OptionenAusgabe.ButtonPdfProfilFuerTorderelProtokoll;
                if (myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 0 || myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 2)
                {
                  anzExemplare = myOptionenAlle.OptionenAusgabe.TextBoxExemplareAnzahl;
                }
                this.printManager.StartManager();
                this.printManager.PrintDoc(jobLaunchWorkitem.Anmeldungstyp, jobLaunchWorkitem.Filename, strPrintTmp, jobLaunchWorkitem.MeldungenAusgeben, anzExemplare, ja, ref erg);
              }
            }
            catch (Exception)
            {
              // Any failure while parsing or printing this case shows a message box; the loop then
              // continues with the next case.
              string message = "Datei/Fall " + tmVerwList[0].LfdNr + "in Mandant " + tmVerwList[0].MdtId + "beschädigt. Fehler in Methode TmSelectionFallLoaded";
              MessageBoxIcon icon = MessageBoxIcon.Stop;
              MessageBoxButtons buttons = MessageBoxButtons.OK;
              icon = MessageBoxIcon.Information;
              MessageBox.Show(message, "TM DÜ Rechnungswesen", buttons, icon);
            }
          }
        }
      }
    }

    /// <summary>
    /// Called when [cancel clicked].
    /// </summary>
    [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmSelectionViewCancelClicked")]
    public void TmSelectionViewCancelClicked(object sender, DataEventArgs<string> e)
    {
      // Only records the click; no view is closed here.
      this.CancelClicked = true;
    }

    /// <summary>
    /// Gets the full filename of a persistent copy of the currently opened Telemodul case.
    /// If no copy was found, the fallback parameter will be returned.
    /// </summary>
    /// <param name="fallBackFilename">The full filename of the fallback file</param>
    /// <returns>The full filename of a persistent copy of the currently opened Telemodul case.</returns>
    private string GetPersistentPdfFile(string fallBackFilename)
    {
      // Stays empty unless the conditions below hold, in which case the fallback is returned.
      string persistentFile = string.Empty;

      // prepare Filename (build _gesendet.pdf
      string workingFilename = (string)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];

      // Because && binds tighter than ||, this means a State file name is set and either
      // RadioTorderelProtokoll or RadioElsterProtokoll is 1 or 2.
      if (!string.IsNullOrEmpty(workingFilename) &&
        (myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 1 ||
        myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 2)
        || !string.IsNullOrEmpty(workingFilename) &&
        (myOptionenAlle.OptionenAusgabe.RadioElsterProtokoll == 1 ||
        myOptionenAlle.OptionenAusgabe.RadioElsterProtokoll == 2))
      {
        string[] filenameParts = workingFilename.Split('\\', '/');
        persistentFile = filenameParts[filenameParts.GetLength(0) - 1];
        // Drops the last four characters of the bare name, e.g. "fall1.eor" becomes "fall1".
        persistentFile = persistentFile.Substring(0, persistentFile.Length - 4);
        if (!string.IsNullOrEmpty(myOptionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien))
        {
          string strPipe = myOptionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien;
          // A trailing backslash is trimmed, e.g. "E:\pdf\" gives "E:\pdf", and Path.Combine then
          // yields "E:\pdf\fall1_gesendet.pdf".
          if (!string.IsNullOrEmpty(strPipe) && strPipe[strPipe.Length - 1] == '\\')
          {
            strPipe = strPipe.Substring(0, strPipe.Length - 1);
          }
          persistentFile = Path.Combine(strPipe, persistentFile + "_gesendet.pdf");
        }
        else
        {
          // Without a configured PDF path, the copy goes next to the working file:
          // "D:\tm\fall1.eor" gives "D:\tm\fall1_gesendet.pdf".
          persistentFile = workingFilename.Substring(0, workingFilename.Length - filenameParts[filenameParts.GetLength(0) - 1].Length) + persistentFile + "_gesendet.pdf";
        }
      }
      // if no persistent file was found, use the fallback file
      if (String.IsNullOrEmpty(persistentFile))
      {
        persistentFile = fallBackFilename;
      }

      return persistentFile;
    }

    /// <summary>
    /// Rebuilds the three State entries the selection view reads: the hidden-files flag, the list
    /// with no filters (stored under NichtGesendetList), and the list of sent cases only
    /// (VersandstatusAmpel 1).
    /// </summary>
    private void LoadFaelle()
    {
      TmVerwaltungParams param = new TmVerwaltungParams();
      param.Uebermittelt = null;
      param.VersandstatusAmpel = null;

      this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.HiddenFiles"] = this.tmVerwaltungService.HasHiddenFiles(this.Context);
      ITmVerwaltungList faelleListReadOnly = this.tmVerwaltungService.Get(this.Context, param).Value;
      this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.NichtGesendetList"] = faelleListReadOnly;

      param.Uebermittelt = null;
      param.VersandstatusAmpel = 1; //Nur gesendete Daten
      ITmVerwaltungList gesendetListReadOnly = this.tmVerwaltungService.Get(this.Context, param).Value;
      this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.GesendetList"] = gesendetListReadOnly;
    }

    /// <summary>
    /// Called when [ok clicked].
    /// </summary>
    [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmSelectionViewOkClicked")]
    public void TmSelectionViewOkClicked(object sender, DataEventArgs<System.ComponentModel.BindingList<TMCase>> e)
    {
      // A shell workspace whose key is not the main shell key is closed as a whole shell;
      // otherwise only the selection smart part is closed. In file mode, where neither one was
      // created, nothing happens.
      if (this.workspace is IShellWorkspace && ((IKeyedObject)this.workspace).Key != "Torderel.Irw.ShellWorkspace")
      {
        this.PresentationManager.CloseShell(this.workspace as IShellWorkspace);
      }
      else if (this.tmSelectionSmartPart != null)
      {
        this.workspace.Close(this.tmSelectionSmartPart);
        // Entfernt die Referenz auf das SmartPart Objekt
        this.tmSelectionSmartPart = null;
      }
    }

    #endregion
  }
}
