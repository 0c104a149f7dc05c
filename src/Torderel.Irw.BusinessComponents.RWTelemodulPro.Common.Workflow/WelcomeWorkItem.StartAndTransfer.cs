/*
 * Runs the start, transfer and shutdown stages of the welcome work item. RunWelcome prepares the
 * working directory, settings, ERiC libraries, the derivate licence, the workspace and the
 * password database context, then shows the welcome smart part and reports the start to the
 * launcher. OnExtendedButtonOkClicked sends every case in the shared case list through ERiC,
 * reports progress through State keys and prunes sent cases according to the file or database
 * transfer mode. OnTerminated closes PDF views, removes the temporary directory and detaches from
 * the static launcher events. The private On* handlers pass those launcher events on to this
 * item's own events, and the two that can carry data into the program set the automation flag
 * while their subscribers run.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.Security;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
	/// <summary>
	/// The Welcome Work Item class opens the Welcome SmartPart that provides general information about the
	/// application and asks for further actions.
	/// </summary>
    public partial class WelcomeWorkItem : WorkItemBase
	{
        /// <summary>
        /// Shutdown order matters: views are closed first, the temporary directory is deleted next,
        /// the static launcher events are detached after that, and the base implementation runs
        /// last, so the base work item still exists while its views and workspace are used.
        /// </summary>
        protected override void OnTerminated()
		{
			Tracer.Information(TraceCategories.Default, "WelcomeWorkItem: OnTerminated");

            // Each view is closed itself and then removed from the workspace.
            foreach (IPdfView pdfView in openedPDFViews)
            {
                pdfView.Close();
                // Close PDF SmartPart
                workspace.Close(pdfView);
            }

            // Cleanup runs only while the remembered temporary directory still exists. Nothing
            // here removes entries from openedPDFViews.
            if (Directory.Exists(tempDir))
            {
                try
                {
                    //Laufwerkwechsel der unten folgt,ist am Ende unserer Anwendung. Der Thread benötigt noch den Pfad
                    string sDrive = System.IO.Path.GetTempPath();
                    // The process's current directory is moved to the system temp path before the
                    // delete. SetWorkingDirectory also changes the current directory, so the
                    // folder being deleted may otherwise still be in use as the working directory.
                    System.IO.Directory.SetCurrentDirectory(sDrive);
                    // Blocks the calling thread for one second before the recursive delete.
                    System.Threading.Thread.Sleep(1000);
                    // A recursive delete removes the directory together with all its files and
                    // subfolders.
                    System.IO.Directory.Delete(tempDir, true);
                    // tempDir is cleared only after a successful delete. When Delete throws, it
                    // keeps its path, and the fallback below relies on that to skip it.
                    tempDir = string.Empty;
                }
                catch (System.IO.IOException exc)
                {
                    string tmpStr = Resource.WelcomeWorkItem_OnTerminated_Fehler_beim_Löschen_des_Arbeitsverzeichnisses_ + exc.Message;

                    //try to delete pending temp files
                    string sDrive = System.IO.Path.GetTempPath();
                    // Fallback: every subdirectory of the system temp path is checked against the
                    // naming pattern of these working directories.
                    string[] s1 = System.IO.Directory.GetDirectories(sDrive);
                    foreach (string tmpDir in s1)
                    {
                        // Splitting on both separators and taking the last element gives the
                        // folder's own name, e.g. "C:\Temp\TM12345678901234_7" gives
                        // "TM12345678901234_7".
                        string[] tmpDirSplit = tmpDir.Split('\\', '/');
                        string tmpDirUnter = tmpDirSplit[tmpDirSplit.GetLength(0)-1];
                        // The pattern is TM, exactly 14 digits, an underscore and any number of
                        // digits, ignoring case. Match is not anchored, so the pattern may appear
                        // anywhere in the name, and "TM12345678901234_" with no trailing digits
                        // also matches.
                        Regex regExTmpDir = new Regex(@"TM[0-9]{14}_[0-9]*", RegexOptions.IgnoreCase);
                        Match matchTmpDir = regExTmpDir.Match(tmpDirUnter);
                        // The directory whose delete just failed is left out, because tempDir
                        // still holds its full path.
                        if((matchTmpDir.Success)&&(tmpDir !=tempDir)) 
                            try
                            {
                                // Each matching leftover directory is deleted on its own, and an
                                // IOException for one of them is caught so the loop goes on with
                                // the next.
                                System.IO.Directory.Delete(tmpDir, true);
                            }
                            catch (System.IO.IOException exc2)
                            {
                                string tmpStr2 = Resource.WelcomeWorkItem_OnTerminated_Fehler_beim_Löschen_des_Arbeitsverzeichnisses_ + exc2.Message;
                            }
                    }
                }
            }

            // The launcher events are static: a later start in the same process must not reach this instance.
            Events.TmCaseListClicked -= OnTmCaseListClicked;
            Events.TmCaseVerzeichnisClicked -= OnTmCaseVerzeichnisClicked;
            Events.TmReadDomFromFile -= OnTmReadDomFromFile;
            Events.TmWriteDom2File -= OnTmWriteDom2File;
            Events.TmRaiseContextSwitch -= OnTmRaiseContextSwitch;
            Events.TmRaiseIsDatenbankModusAktiv -= OnTmRaiseIsDatenbankModusAktiv;
            Events.TmRaiseGetMainWindowHandle -= OnTmRaiseGetMainWindowHandle;

            // Started by the host, the program ends when its welcome screen ends before it reported the start (after
            // the program's message): the host's calls then fail instead of waiting for a start that does not come.
            if (!Events.IsAppStarted && TeleModulClassFactory.TheStartMode == TeleModulClassFactory.StartMode.Anzeigemodus)
            {
                Events.RaiseCloseApp(this);
            }

			// call base class implementation
			base.OnTerminated();
		}

        /// <summary>
        /// Every ERiC path in this class comes from the environment service through this method:
        /// library loading in RunWelcome and at transfer time, and the home_dir setting in
        /// SetEricHomeDirs.
        /// </summary>
        private string GetEricDir()
        {
            return tmEnvironmentService.GetEricDir();
        }
		/// <summary>
		/// Runs the first welcome screen.
		/// </summary>
		private void RunWelcome()
		{
			// Startup runs in a fixed order: working directory, settings transformations, licence,
			// workspace, mix settings, password context, smart part, and finally the start report.
			// An exception from any step ends the method before RaiseAppStarted.
			Tracer.Information(TraceCategories.Default, "WelcomeWorkItem: RunWelcome");

			// The process's current directory is set before anything else, so every relative path
			// used during startup resolves against the user's temporary working directory.
			SetWorkingDirectory();
			programmEinstellungenService.TrafoEorEinstellungen();
			programmEinstellungenService.TrafoIniEinstellungen();

			((WorkItem)RootWorkItem).State["ServiceTicketRoutingInfo"]=integrationContextDictionary;

			// Formatting with "{0}" under the invariant culture turns the derivate product name
			// into a plain string, which is stored in the routing dictionary registered in the
			// root work item's state just above.
			string tsApp = string.Format(CultureInfo.InvariantCulture, "{0}", tmEnvironmentService.GetProductNameDerivat());
			integrationContextDictionary.Add("ProductName", tsApp);

			// Laden der ERiC Dlls
			#region : Laden der ERiC Dlls :

			LoadERiCDlls(GetEricDir());

			#endregion
			// Setzen einer Lizenz für Derivat in den IRW Security Manager			

			ISecurityManager securityManager = null;
			// If the root work item cannot supply a security manager, the exception is only traced
			// as critical. Startup continues without the licence extension below.
			try
			{
				securityManager = ((WorkItem)RootWorkItem).Services.Get<ISecurityManager>();
			}
			catch (System.Exception Exception)
			{
				Tracer.Critical(TraceCategories.Default, Exception.Message);
			}

			if (securityManager != null)
			{
				// The same resource value given here as the licence name is also set as the
				// current derivate of the use-case locking manager two steps later.
				securityManager.ExtendPrincipal(
					Resource.WelcomeWorkItem_RunWelcome_IRW00135,
					string.Empty,
					"1.0",
					AuthorizationEntryScope.Derivate);
			}

			useCaseLockingManager.CurrentDerivat = Resource.WelcomeWorkItem_RunWelcome_IRW00135;

			// IF an empty default workspace key is defined on module level, throw an exception
			if (DefaultWorkspaceKey.Length == 0)
			{
				// The workspace key is checked for emptiness before the lookup, so an empty key
				// and an unknown key raise different exceptions.
				throw new DefaultWorkspaceKeyEmptyException(Resource.WelcomeWorkItem_RunWelcome_RunWelcomeWorkItem);
			}

			// Setzen des WorkSpaces (für die darzustellenden Formulare)
			#region: Setzen des WorkSpaces :

				workspace = Workspaces.Get(DefaultWorkspaceKey);

				// Every later view call in this class uses the field set here, so a missing
				// workspace stops startup at once.
				if (workspace == null)
				{
					throw new DefaultWorkspaceKeyNotExistsException();
				}

			#endregion

			// Laden der Mix-Einstellungen = Gesamt-Kodier-Einstellungen
			#region: Laden der Mix-Einstellungen:
				LoadMixEinstellungen();
			#endregion


            // Passwort: überprüfe auf Existenz der TmVerwaltung.mdb und falls sie existiert, lade das Passwort
            //überprüfe auf Existenz der TmVerwaltung.mdb und falls sie existiert, lade das Passwort
            string paswortcontextname = "(RwT){CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340}";
            // The whole password block is skipped when the password service is missing. In that
            // case versionClient is not set here either.
            if (tmVerwaltungPwService != null)
            {
                TmVerwaltungPwParams tmpParam = new TmVerwaltungPwParams();
                // Database mode means database transfer on and file transfer off. With both
                // options checked, or both unchecked, HasDatabase is false.
                tmpParam.HasDatabase = !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank;

                if (tmpParam.HasDatabase == true)
                {
                    ITmMetaDataService tmMetaFileServiceA = Services.Get<ITmMetaDataService>();
                    // The metadata service is initialised for the three administration tables
                    // against the main Context's database, not against the password context.
                    tmMetaFileServiceA.InitNow(Context.DatabaseInfo, true, new[] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" });
                }
                
                // The password context is built only once, on the first run. Later runs reuse the
                // cached clone of Context.
                if (tmPasswortContext == null)
                {
                    tmPasswortContext = (Context)Context.Clone();
                    bool blnOKDB = false;

                    // A configured password database path is used only if the database file
                    // actually exists there. Both the existence check and the first password read
                    // are inside the try, so any exception from them sends the code to the
                    // fallback below.
                    if (!string.IsNullOrEmpty(myOptionenAlle.OptionenPfade.StrDatenbankPfadVerwaltungPW))
                    {
                        DatabaseInfo tmpDbInfo = new DatabaseInfo(myOptionenAlle.OptionenPfade.StrDatenbankPfadVerwaltungPW, paswortcontextname);
                        string tmpName = Path.Combine(tmpDbInfo.Datapath, tmpDbInfo.DatabaseName);
                         
                        try
                        {
                            blnOKDB = mySqlAdmin.ExistDatabase(tmpName, false);
                            if (blnOKDB)
                            {
                                tmPasswortContext.DatabaseInfo = new DatabaseInfo(myOptionenAlle.OptionenPfade.StrDatenbankPfadVerwaltungPW, paswortcontextname); 
                                tmPasswortContext.Datapath = myOptionenAlle.OptionenPfade.StrDatenbankPfadVerwaltungPW;
                                var tmpPsw = tmVerwaltungPwService.GetVerwaltungPw(tmPasswortContext, tmpParam).Value;
                            }
                        }
                        catch (Exception exc)
                        {
                            // Failures are written to the console only and not shown to the user.
                            // blnOKDB is reset so that the fallback path is taken.
                            Console.WriteLine(Resource.WelcomeWorkItem_DoUpdate_Fehlende_oder_falsche_Datenbank_Konfiguration__);
                            Console.WriteLine(exc.Message);
                            blnOKDB = false;
                        }
                    }

                    // Fallback rule: with no configured path, or with a database that is missing
                    // or failed to read, the password context points at the current IRW data path.
                    // Otherwise it points at the configured path.
                    if (string.IsNullOrEmpty(myOptionenAlle.OptionenPfade.StrDatenbankPfadVerwaltungPW) || !blnOKDB)
                    {
                        tmPasswortContext.DatabaseInfo = new DatabaseInfo(tmEnvironmentService.GetCurrentIrwDataPath(), paswortcontextname);
                        tmPasswortContext.Datapath = tmEnvironmentService.GetCurrentIrwDataPath();
                    }
                    else
                    {
                        tmPasswortContext.DatabaseInfo = new DatabaseInfo(myOptionenAlle.OptionenPfade.StrDatenbankPfadVerwaltungPW, paswortcontextname);
                        tmPasswortContext.Datapath = myOptionenAlle.OptionenPfade.StrDatenbankPfadVerwaltungPW;
                    }
                    tmpParam.HasDatabase = !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank;
                    if (tmpParam.HasDatabase == true)
                    {
                        ITmMetaDataService tmMetaFileServiceA = Services.Get<ITmMetaDataService>();
                        tmMetaFileServiceA.InitNow(Context.DatabaseInfo, true, new[] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" });
                    }
                }

                
                // The stored password is read through the password context. That context is either
                // the one just built or the one cached by an earlier run.
                TmVerwaltungPw tmpVerwaltung = tmVerwaltungPwService.GetVerwaltungPw(tmPasswortContext, tmpParam).Value; 
                // A password still equal to the default key is replaced by a newly created one,
                // but only in database mode. The new value is kept in the proxy options.
                if (OptionenProxyUserSettings.IsDefaultKey(tmpVerwaltung) && !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && (myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank))
                {
                    myOptionenAlle.OptionenProxy.TmVerwaltungPw = tmVerwaltungPwService.NewVerwaltungPw(tmPasswortContext, tmpParam).Value;
                }

                versionClient = tmEnvironmentService.GetStringProductNameWithVersion("IRW00135");
            }

			// Create the welcome smart part
            welcomeSmartPart = SmartPartManager.AddNewSmartPart(
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.WelcomeSmartPart",
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.WelcomeSmartPart",
				this);

			// The workspace and the welcome smart part are registered before the part is shown.
			RegisterTerminatingResponsibleItems(workspace, welcomeSmartPart);

            // After the password context is set up, the main Context is pointed at the current IRW
            // data path under the same context name. The InitNow calls above still used the
            // Context's earlier database info.
            Context.DatabaseInfo = new DatabaseInfo(tmEnvironmentService.GetCurrentIrwDataPath(), paswortcontextname);
            Context.Datapath = tmEnvironmentService.GetCurrentIrwDataPath();
            workspace.Show(welcomeSmartPart);

			((IShellWorkspace)workspace).SmartPartClosed += this.TMSmartPartClosed;

            // The update text is reset to empty here. The transfer action later stores the text
            // returned by DoUpdate under this key.
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmUpdate"] = string.Empty;
            
            // A hidden progress record with Pos 0 and Max 1 is written under the close key, so
            // that anything watching this State key starts from a closed progress dialog.
            TmProgressInfo pinfo = new TmProgressInfo();
            pinfo.Pos = 0;
            pinfo.Max = 1;
            pinfo.Visible = false;
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmCloseProgressDialog"] = pinfo;

            // hier ein crappy Workaround wegen Deflating input stream does not have any input
            string strTestmerker = (string)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmTestmerker"];
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmTestmerker"] = strTestmerker;


            // Application.Idle fires each time the Windows Forms message queue runs empty.
            // IdleAfterLoaded therefore first runs after the welcome screen has been shown, and
            // then on later idle passes unless it detaches itself.
            System.Windows.Forms.Application.Idle += new EventHandler(IdleAfterLoaded);

            //fix bug 129029, 125219:
            eric_EricCloseProgressDialog();

			// The start is reported last, after the screen is shown. OnTerminated tests this
			// report through Events.IsAppStarted before it asks the host to close.
			Events.RaiseAppStarted(this);
		}
	
        /// <summary>
        /// Disposes each smart part closed in the shell workspace, unless this work item is already
        /// disposed. The cast requires every closed part to derive from UserControlBase.
        /// </summary>
        private void TMSmartPartClosed(object sender, WorkspaceEventArgs e)
        {
            if (!this.IsDisposed)
            {
				((UserControlBase)e.SmartPart).Dispose();
            }
        }

        /// <summary>
        /// Arbeitverzeichnis auf das Benutzerprofil (tempory ) umsetzen
        /// </summary>
        private void SetWorkingDirectory()
        {
            // The current directory is process-wide. If the directory is missing,
            // SetCurrentDirectory throws DirectoryNotFoundException, which the transfer action
            // catches but RunWelcome does not.
            String _tempDir = GetTempDir();
            System.IO.Directory.SetCurrentDirectory(_tempDir);
        }

        private void OnTmCaseVerzeichnisClicked(object sender, DataEventArgs<string> e)
        {
            // The delegate is copied to a local before the null check, so a subscriber detaching
            // between the check and the call cannot cause a null call. The sender is passed on
            // unchanged. The other forwarding handlers follow the same pattern.
            EventHandler<DataEventArgs<string>> handler = this.TmCaseVerzeichnisClicked;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnTmRaiseContextSwitch(object sender, DataEventArgs<string> e)
        {
            EventHandler<DataEventArgs<string>> handler = this.TmRaiseContextSwitch;
            if (handler != null)
            {
                handler(sender, e);
            }
        }


        private void OnTmCaseListClicked(object sender, DataEventArgs<BindingList<TMCase>> e)
        { 
            EventHandler<DataEventArgs<BindingList<TMCase>>> handler = this.TmCaseListClicked;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        private void OnTmWriteDom2File(object sender, DataEventArgs<TmXmlTaxData> e)
        {
            // automation stays true only while the subscribers of the write event run, and goes
            // back to false once they return.
            automation = true;

            EventHandler<DataEventArgs<TmXmlTaxData>> handler = this.TmWriteDom2File;
            if (handler != null)
            {
                handler(sender, e);
            }
            automation = false;
        }
        private void OnTmReadDomFromFile(object sender, DataEventArgs<TmXmlTaxData> e)
        {
            EventHandler<DataEventArgs<TmXmlTaxData>> handler = this.TmReadDomFromFile;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void OnTmRaiseIsDatenbankModusAktiv(object sender, DataEventArgs<bool> e)
        {
            // automation is set for the length of the subscriber calls in the same way as in
            // OnTmWriteDom2File.
            automation = true;

            EventHandler<DataEventArgs<bool>> handler = this.TmRaiseIsDatenbankModusAktiv;
            if (handler != null)
            {
                handler(sender, e);
            }
            automation = false;
        }

        private void OnTmRaiseGetMainWindowHandle(object sender, DataEventArgs<bool> e)
        {
            EventHandler<DataEventArgs<bool>> handler = this.TmRaiseGetMainWindowHandle;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Both the transfer action and the button event topic call this method. It runs only when
        /// VerifyLock returns false for the transfer use case in the main context, and when the
        /// customer information check passes.
        /// </summary>
        [ActionTarget("Torderel.Irw.RWTelemodulPro.User.Transfer")]
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.ButtonUebertragen")]
        public void OnExtendedButtonOkClicked(object sender, EventArgs e)
        {
            if (!useCaseLockingManager.VerifyLock("Torderel.Irw.RWTelemodulPro.User.Transfer", mainContextManager.MainContext))
            {
                if (CheckKundeninfo())
                {
                    // The cursor found on entry is saved and put back in the finally block. The
                    // finally block also clears the printer name on every exit, including the
                    // early returns.
                    Cursor cur = Cursor.Current;

                    try
                    {
                        if (cur != null)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                        }

                        //Die Einstellungen ändern evtl. die Druckerauswahl
                        LoadMixEinstellungen();

                        //Prüfung, ob neues Update existiert
                        if (TestPdfPfad())
                        {
                            // BremseJahr returns true when the user declines to send data for a
                            // future year. The else branch then ends the action without sending
                            // anything.
                            if (!BremseJahr())
                            {

                                LoadZertifikatsIni();
                                // The update check runs at most once per session while it keeps
                                // succeeding. "Update not found" leaves checkUpdateDone false, so
                                // the next click checks again.
                                if (myOptionenAlle.OptionenAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen
                                    && !checkUpdateDone)
                                {
                                    string url = string.Empty;
                                    string url2 = string.Empty;
                                    string str = string.Empty;
                                    bool pstnum = false;

                                    CheckUpdateResult berg = DoUpdate(ref url, ref url2, ref str, ref pstnum); 

                                    State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmUpdate"] = str;
                                    switch (berg)
                                    {
                                        case CheckUpdateResult.TelemodulUpdatePossible:
                                        case CheckUpdateResult.TelemodulUpdateNecessary:
                                            // When an update is possible or necessary and DoUpdate
                                            // has set pstnum, the URL is opened and the transfer
                                            // is dropped. Without pstnum the transfer goes on.
                                            if (pstnum)
                                            {
                                                ShowUrl(url);
                                                checkUpdateDone = true;
                                                return;
                                            }
                                            checkUpdateDone = true;
                                            break;
                                        case CheckUpdateResult.TelemodulUpdateNotFound:
                                            checkUpdateDone = false;
                                            break;
                                        case CheckUpdateResult.TelemodulUpdateUnnecessary:
											                      checkUpdateDone = true;
											                      break;
                                    }
                                }
                                // This value is overwritten from the case count once ERiC is
                                // loaded.
                                einzelUebertragung = true;

                                // wechsel auf das Arbeitsverzeichnis im temp-Pfad des users
                                try
                                {
                                    SetWorkingDirectory();
                                }
                                catch (DirectoryNotFoundException exc)
                                {
                                    Console.WriteLine(Resource.WelcomeWorkItem_OnExtendedButtonOkClicked_The_specified_directory_does_not_exist___0_, exc);
                                }

                                // Überprüfung, ob der eRic-Server geladen werden kann
                                if (!bERiCLoaded)
                                {
                                    LoadERiCDlls(GetEricDir());
                                }

                                //Erst ab hier: Fehlermeldung, wenn speziell der ERiC-Server nicht geladen werden kann
                                if (!bERiCLoaded)
                                {
                                    if (cur != null)
                                    {    // Bug 141803
                                        Cursor.Current = cur;
                                    }
                                    InstallierenSieDieSendekomponente();
                                }
                                else
                                {
                                    // All ERiC settings are reset, then the directory settings and
                                    // then the proxy settings are applied. iReturn ends up holding
                                    // the status of the last setting call.
                                    myERiCClassClass.EricEinstellungAlleZuruecksetzen();
                                    int iReturn = SetEricHomeDirs();
                                    iReturn = SetEricProxy(iReturn);

                                    // alle Sendeverfahren bzw. alle gleichzeitig - die Vorbedingungen wurden bereits beim Click auf den Button geprüft
                                    BindingList<TMCase> tmpCaseCollection = State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] as BindingList<TMCase>;
                                    int i = 0;
                                    int j = 0;

                                    TmProgressInfo pinfo = new TmProgressInfo();
                                    pinfo.Pos = 0;
                                    // Max is the last index, not the count. With 3 cases Max is 2
                                    // and Pos takes the values 0, 1 and 2. With no cases Max is -1
                                    // and the loop does not run.
                                    pinfo.Max = tmpCaseCollection.Count-1;
                                    pinfo.Visible = true;
                                    State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmInitProgressDialog"] = pinfo;

                                    einzelUebertragung = (tmpCaseCollection.Count == 1);
                                    for (i = 0; i < tmpCaseCollection.Count; i++)
                                    {
                                        var tmpCase = tmpCaseCollection[i];
                                        long result = 0;
                                        string fallstatus = string.Empty;

                                        // An Id of -1 marks a case that comes from a file and is
                                        // loaded by its full file name. Any other case is loaded
                                        // as a selected case.
                                        if (tmpCase.Id == -1)
                                        {
                                            this.FileLoaded(this, new DataEventArgs<string>(tmpCase.FilenameFull));
                                        }
                                        else
                                        {
                                            this.TmSelectionFallLoaded(this, new DataEventArgs<TMCase>(tmpCase));
                                        }

                                        // j counts the cases processed, separately from i, because
                                        // i goes back after each removal. With 3 cases where the
                                        // first one is removed, i goes 0, -1, 0, 1 while Pos still
                                        // runs 0, 1, 2.
                                        pinfo.Pos = j++;
                                        State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmUpdateProgressDialog"] = pinfo;

                                        // TmRefresh is created as true if it is missing, and then
                                        // flipped before the send and flipped back after it. Each
                                        // send therefore causes two state changes and leaves the
                                        // value as it was. From a missing key the value goes true,
                                        // then false, then true.
                                        object foodata = State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];
                                        if (foodata == null)
                                        {
                                            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = true;
                                        }
                                        State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !(bool)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];
                                        // SendOneCase fills the case status and may replace
                                        // tmpCase through the ref parameter. A result of 0 is
                                        // treated as success below.
                                        result = SendOneCase(ref fallstatus, ref tmpCase);

                                        if (myOptionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 2)
                                        {
                                            if (myOptionenAlle.OptionenVerfahren.RadioAuthentifizierungsart == 0 || myOptionenAlle.OptionenVerfahren.RadioAuthentifizierungsart == 1)
                                            {
                                                try
                                                {
                                                    // For transfer procedure 2 with authentication type
                                                    // 0 or 1, the keep-alive semaphore is released once
                                                    // per sent case. Any exception from Release is
                                                    // written to the console and the loop continues.
                                                    hKeepAliveSemaphore.Release(1);	// Signal setzen
                                                }
                                                catch (Exception exc)
                                                {
                                                    Console.WriteLine(Resource.WelcomeWorkItem_GetZertifikat_Thread_A___0_, exc.Message);
                                                }
                                            }
                                        }
                                        State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !(bool)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];
                                        tmpCase.FallStatus = fallstatus;
                                        tmpCase.SendResult = result;

                                        // File mode: a successfully sent source file is either
                                        // moved to the backup folder (RadioQuelldateien 1) or
                                        // deleted (2). Any other value leaves the file and the
                                        // case where they are.
                                        if (myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
                                        {
                                            if (result == 0)
                                            {
                                                if (myOptionenAlle.OptionenPfade.RadioQuelldateien == 1)
                                                {
                                                    // Verschieben in das Verzeichnis für gesendete/verarbeitete Fälle
                                                    try
                                                    {
                                                        // The target is the backup folder joined with the
                                                        // case's Fall value. An existing file with that name
                                                        // is deleted first, so that Move does not fail on
                                                        // it.
                                                        string tmpZielpfad = Path.Combine(myOptionenAlle.OptionenPfade.StrSichernNachQuelldateien, tmpCase.Fall);
                                                        if (System.IO.File.Exists(tmpZielpfad))
                                                        {
                                                            System.IO.File.Delete(tmpZielpfad);
                                                        }
                                                        System.IO.File.Move(tmpCase.FilenameFull, tmpZielpfad);
                                                        tmpCaseCollection.RemoveAt(i);
                                                        // After RemoveAt the next case moves down into index
                                                        // i. Decrementing i makes the loop's i++ visit it
                                                        // instead of skipping it. Removing index 0 of
                                                        // [A,B,C] leaves [B,C], and i goes -1 and then back
                                                        // to 0, which is B.
                                                        i--;   // Bug 129871
                                                    }
                                                    catch (System.ArgumentOutOfRangeException)
                                                    {
                                                        if (cur != null)
                                                        {    // Bug 141803
                                                            Cursor.Current = cur;
                                                        }
                                                    }
                                                    catch (IOException exc)
                                                    {
                                                        if (cur != null)
                                                        {    // Bug 141803
                                                            Cursor.Current = cur;
                                                        }
                                                        // If the move fails, the case stays in the list and
                                                        // the error is shown in a hand-icon message box.
                                                        eric_ShowMsgBox(result, exc.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, (int)(MessageBoxIcon.Hand));
                                                    }
                                                }

                                                if (myOptionenAlle.OptionenPfade.RadioQuelldateien == 2)
                                                {
                                                    // Falls Löschen konfiguriert worden ist, die Datei im Quellpfad löschen
                                                    try
                                                    {
                                                        System.IO.File.Delete(tmpCase.FilenameFull);
                                                        tmpCaseCollection.RemoveAt(i);
                                                        i--;  //Bug 129871
                                                    }
                                                    catch (System.ArgumentOutOfRangeException)
                                                    {
                                                        if (cur != null)
                                                        {    // Bug 141803
                                                            Cursor.Current = cur;
                                                        }
                                                    }
                                                    catch (IOException exc)
                                                    {
                                                        if (cur != null)
                                                        {    // Bug 141803
                                                            Cursor.Current = cur;
                                                        }
                                                        eric_ShowMsgBox(result, exc.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, (int)(MessageBoxIcon.Hand));
                                                    }
                                                }
                                            }
                                        }

                                        // Database mode: successfully sent cases are only removed
                                        // from the list. When both mode flags are equal, neither
                                        // branch runs and every case stays listed.
                                        if (!myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
                                        {
                                            if (result == 0)
                                            {
                                                try
                                                {
                                                    tmpCaseCollection.RemoveAt(i);
                                                    i--;  //Bug 129871
                                                }
                                                catch (System.ArgumentOutOfRangeException)
                                                {
                                                    if (cur != null)
                                                    {    // Bug 141803
                                                        Cursor.Current = cur;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The pruned list is written back, so only cases that were not
                                    // removed remain for the next transfer.
                                    State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] = tmpCaseCollection;

                                    pinfo.Visible = false;
                                    State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmCloseProgressDialog"] = pinfo;
                                    // After each batch the PIN, the PIN dialog flags and the PIN
                                    // carry-over flag are reset.
                                    m_PIN = string.Empty;
                                    pinDialogOk = false;
                                    pinDialogCancel = false;
                                    m_PinSchleppen = false;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                    finally
                    {
                        if (cur != null)
                        {    // Bug 141803
                            Cursor.Current = cur;
                        }

                        printManager.ClearPrintername();
                    }
                }
            }
        }

        /// <summary>
        /// Anmeldesteuern das aktuelle Jahr - bei bestimmten Jahren nicht
        /// </summary>
        private bool BremseJahr()
        {
            // default
            bool retval = false;

            TmXmlTaxData xmlContainerClassData2 = null;
            // A loaded case must be stored under the StateDataLoaded key. Its year is compared
            // with the current calendar year.
            xmlContainerClassData2 = (TmXmlTaxData)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];
            int jahr = xmlContainerClassData2.GetJahr();
            // Only a data year later than the current year triggers the dialog. For a current year
            // N, data for year N+1 asks the user. Data for N or earlier returns false without
            // asking.
            if (System.DateTime.Now.Year < jahr)
            { 
				//Meldung; der Vorgang wird zurückgewiesen
                string message = "Anmeldesteuern und Bescheinigungen für das Jahr " + jahr.ToString(CultureInfo.InvariantCulture) + "\r\nkönnen erst ab dem 01.01." + jahr.ToString(CultureInfo.InvariantCulture) + " verarbeitet werden.\r\nAlle vorher gesendeten Fälle gelten als nicht abgegeben.\r\nWollen Sie dennoch senden?";
                MessageBoxIcon icon = MessageBoxIcon.None;
                MessageBoxButtons button = MessageBoxButtons.YesNo;

                   icon = MessageBoxIcon.Asterisk;


                DialogResult res = System.Windows.Forms.MessageBox.Show(message, "TM DÜ Rechnungswesen", button, icon);

                // Yes lets the transfer go on (false). No or closing the box blocks it (true).
                if (res == DialogResult.Yes)
                {
                    retval = false;
                }
                else
                {
                    retval = true;
                }
            }
            return retval;
        }

        #region : TestPdfPfad :
        /// <summary>
        ///  testet, ob die angegebene PDF-Datei existiert
        /// </summary>
        private bool TestPdfPfad()
        {
            // The check applies only when a PDF path is set and either protocol option has the
            // value 1 or 2. In every other case the method returns true.
            bool returnvalue = true;
            string pfad = string.Empty;
            if (!string.IsNullOrEmpty(myOptionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien))
            {
                if (myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 2 ||
                    myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 1 ||
                    myOptionenAlle.OptionenAusgabe.RadioElsterProtokoll == 2 ||
                    myOptionenAlle.OptionenAusgabe.RadioElsterProtokoll == 1)
                {
                    pfad = myOptionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien;
                    bool isExisting = false;
                    bool OK = true;
                    try
                    {
                        // Any exception from the existence check counts as a missing directory.
                        isExisting = Directory.Exists(pfad);
                    }
                    catch
                    {
                        isExisting = false;
                    }
                    try
                    {
                        if (isExisting)
                        {
                            // Reading the access control list makes sure the directory can be
                            // reached. The four listed exception types mark it as unusable. Other
                            // exception types are caught but leave OK at true.
                            Directory.GetAccessControl(pfad);

                            OK = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        // InvalidOperationException
                        if (exception is InvalidOperationException) { OK = false; }

                        // UnauthorizedAccessException
                        if (exception is UnauthorizedAccessException) { OK = false; }

                        // PathTooLongException
                        if (exception is PathTooLongException) { OK = false; }

                        // DirectoryNotFoundException
                        if (exception is DirectoryNotFoundException) { OK = false; }
                    }
                    // Both conditions must hold. A directory that exists but cannot be accessed
                    // fails the check in the same way as a missing one.
                    returnvalue = (isExisting == true) && (OK == true);
                    if (!returnvalue)
                    {
                        // A new collection gets the single validation result 00003. The count
                        // check confirms it was added before the path is attached as "Datenpfad"
                        // and the message is shown.
                        var tmpValidationResultCollection = validationManager.CreateNewValidationResultCollection();
                        tmpValidationResultCollection.Add(
                            validationManager.CreateNewValidationResult(
                                "Torderel.RWTelemodulPro.Application.GlobalShares.00003"));
                        if (tmpValidationResultCollection.Count == 1)
                        {
                            tmpValidationResultCollection[0].AdditionalValues.Add("Datenpfad", pfad);
                            IMessageCollection tmpMessageCollection = validationMessageMapper.ConvertToMessageCollection(tmpValidationResultCollection);
                            MessageManager.Show(tmpMessageCollection);
                        }
                    }
                }
            }
            return returnvalue;
        }
        #endregion

        #region : SetEricProxy :
        /// <summary>
        ///  setze Eric-Proxy-Param.
        /// </summary>
        private int SetEricProxy(int iReturn)
        {
            // The four proxy settings are applied only when proxy use is switched on. Each call
            // overwrites iReturn, so only the status of the password setting is returned. With no
            // options or the proxy off, the incoming value comes back unchanged.
            if (myOptionenAlle != null)
            {
                if (myOptionenAlle.OptionenProxy.CheckHttpProxyVerwenden == true)
                {
                    iReturn = myERiCClassClass.EricEinstellungSetzen("http.proxy_host", myOptionenAlle.OptionenProxy.StrProxyAdresse);
                    iReturn = myERiCClassClass.EricEinstellungSetzen("http.proxy_port", myOptionenAlle.OptionenProxy.StrProxyPort);
                    iReturn = myERiCClassClass.EricEinstellungSetzen("http.proxy_username", myOptionenAlle.OptionenProxy.StrProxyUser);
                    iReturn = myERiCClassClass.EricEinstellungSetzen("http.proxy_password", myOptionenAlle.OptionenProxy.ReadProxyPasswort());
                }
            }
            return iReturn;
        }
        #endregion

        #region : SetEricHomeDirs :
        /// <summary>
        ///  setze eric-log-, data- und home-Dirs
        /// </summary>
        private int SetEricHomeDirs()
        {
            // The log and data directories both point at the user's temporary working directory,
            // and the home directory points at the ERiC directory. Only the status of the last
            // call, home_dir, is returned.
            String _tempDir = GetTempDir();
            String _Ericdir = GetEricDir();
            int iReturn = myERiCClassClass.EricEinstellungSetzen("basis.log_dir", _tempDir);
            iReturn = myERiCClassClass.EricEinstellungSetzen("basis.data_dir", _tempDir);
            iReturn = myERiCClassClass.EricEinstellungSetzen("basis.home_dir", _Ericdir);
            return iReturn;
        }
        #endregion


        /// <summary>
        /// Reloads the certificate INI from the data path before every transfer, so changes made to
        /// the file between transfers are picked up.
        /// </summary>
        private void LoadZertifikatsIni()
        {
            String _tmInstallationPath = tmEnvironmentService.GetCurrentDataPath();
            // The file name is appended with a backslash rather than through Path.Combine.
            string tmpZertifikatsIni = _tmInstallationPath + @"\zertifikats.ini";
            if (File.Exists(tmpZertifikatsIni))
            {
                try
                {

                    // If creating the IniFile throws an IOException, the field keeps whatever
                    // value it had before. The error is shown only when MeldungenAusgeben allows
                    // messages.
                    iniZertifikatsFile = new IniFile(tmpZertifikatsIni);
                }
                catch (IOException exc)
                {
                    string tmpStr = Resource.WelcomeWorkItem_LoadZertifikatsIni_Fehler_beim_Anlegen_der_Zertifikats_ini_ + exc.Message;
                    if (MeldungenAusgeben(ref myOptionenAlle) == true)
                    {    // Bug 141803
                        eric_ShowMsgBox(0, tmpStr, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, (int)(MessageBoxIcon.Hand));
                    }
                }

            }
            else
            {
                //zur Sicherheit loeschen
                iniZertifikatsFile = null;
            }
        }
	}
}
