/*
 * Controls when the RWTelemodulPro commands are enabled, and handles this work item's menu events,
 * edit actions and context switch. Commands tied to a case need a file name in this.State, and
 * Transfer also needs loaded TmXmlTaxData without a transfer ticket. Import and Export need the
 * database-transfer option, and the remaining status handlers leave the decision to
 * useCaseLockingManager. The tax-number, customer-info and reset actions share one pattern: they
 * update the TmXmlTaxData under the StateDataLoaded key, find the matching TMCase in the
 * TmCaseList by file name, and save it. Most event handlers act only when this work item itself
 * published the event.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls.Interface;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Interop.ERiCCom;


namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
	public partial class WelcomeWorkItem : WorkItemBase
	{
		#region Private methods
		/// <summary>
		/// Returns true when the caller should stop: the given year is later than the current year
		/// and the user does not answer Yes. For a current or past year it returns false without a
		/// dialog and leaves meldung untouched. For example, with current year N, jahr N+1 asks the
		/// question, while jahr N returns false at once.
		/// </summary>
		private bool JahrStop(int jahr, ref string meldung)
		{
			bool returnResult = false;
			int iJahr = jahr;
			string sJahr = iJahr.ToString( CultureInfo.CurrentCulture );

			if (DateTime.Now.Year < iJahr)
			{
				meldung = "Anmeldesteuern und Bescheinigungen für das Jahr " + sJahr + "\r\nkönnen erst ab dem 01.01." + sJahr + " verarbeitet werden.\r\nAlle vorher gesendeten Fälle gelten als nicht abgegeben.\r\nWollen Sie dennoch senden?";
				// The helper's result is cast to DialogResult; only Yes means continue, and any
				// other answer (No, or a closed box) counts as stop.
				DialogResult dlgResult = (DialogResult)eric_ShowMsgBoxForced((long)0L, meldung, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, (int)MsgBoxStyle.YesNo);
				if (dlgResult == DialogResult.Yes)
				{
					returnResult = false;
				}
				else
				{
					returnResult = true;
				}
			}
			return returnResult;
		}

		#endregion

		#region Overrides of WorkItemBase
		/// <summary>
		/// ActionStatus.
		/// </summary>
		[ActionStatus("Torderel.Irw.RWTelemodulPro.User.Check")]
		[ActionStatus("Torderel.Irw.RWTelemodulPro.User.Preview")]
		[ActionStatus("Torderel.Irw.RWTelemodulPro.User.Crypt")]
		[ActionStatus("Torderel.Irw.RWTelemodulPro.User.DeCrypt") ]
		public void OnRWTelemodulProFileActionStatus(CommandStatusQueryResult actionStatus)
		{
			// The null check on actionStatus comes before the lock call, which reads CommandName
			// from it. With no open file, Check, Preview, Crypt and DeCrypt all stay inactive.
			if ( this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] == null || actionStatus == null )
			{
				ActionStatusDefault.SetInactive(actionStatus);
				return;
			}

			// The lock manager receives the query result itself and settles the final state, so an
			// open file is needed but does not by itself enable the command.
			useCaseLockingManager.VerfiyLock(actionStatus.CommandName, mainContextManager.MainContext, actionStatus);
		}

		/// <summary>
		/// ActionStatus.
		/// </summary>
		[ActionStatus("Torderel.Irw.RWTelemodulPro.User.Transfer") ]
		public void OnRWTelemodulTransferActionStatus(CommandStatusQueryResult actionStatus)
		{
			// The checks run in order: file open, then tax data loaded, then no transfer ticket.
			// Each failure deactivates Transfer and returns early.
			if ( this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] == null )
			{
				ActionStatusDefault.SetInactive(actionStatus);
				return;
			}
			// The as cast gives null both for a missing entry and for an object of another type,
			// and both cases deactivate.
			TmXmlTaxData taxData = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] as TmXmlTaxData;
			if ( taxData == null )
			{
				ActionStatusDefault.SetInactive(actionStatus);
				return;
			}
			// A case that already has a transfer ticket cannot be transferred again; OnCaseReset
			// is the action that clears the transfer info of such a case.
			if (taxData.HasTransferticket())
			{
				ActionStatusDefault.SetInactive(actionStatus);
				return;
			}
			if (actionStatus == null)
			{
				ActionStatusDefault.SetInactive(actionStatus);
				return;
			}

			useCaseLockingManager.VerfiyLock(actionStatus.CommandName, mainContextManager.MainContext, actionStatus);
		}

		/// <summary>
		/// ActionStatus.
		/// </summary>
		[ActionStatus("Torderel.Irw.RWTelemodulPro.User.Export") ]
		[ActionStatus("Torderel.Irw.RWTelemodulPro.User.Import") ]
		public void OnRWTelemodulProImportExportActionStatus(CommandStatusQueryResult actionStatus)
		{
			// Nicht an eine evtl. vorhandene Datei gebunden
			OptionenAlle optionenMix = ( OptionenAlle )this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmOptionenMix"];
			// The cast is direct, so a State value of another type would throw; only a missing
			// value takes this inactive branch.
			if ( optionenMix == null )
			{	// Hier steht nur drin in welche Richtung die Daten geschickt werden
				ActionStatusDefault.SetInactive(actionStatus);
				return;
			}
			// In file mode (database transfer switched off), Import and Export are both disabled.
			if (optionenMix.OptionenAllgemein.CheckDatenuebergabeDatenbank == false)
			{
				ActionStatusDefault.SetInactive(actionStatus);
				return;
			}

			if (actionStatus == null)
			{
				ActionStatusDefault.SetInactive(actionStatus);
				return;
			}
		
			useCaseLockingManager.VerfiyLock(actionStatus.CommandName, mainContextManager.MainContext, actionStatus);

		}

		/// <summary>
		/// ActionStatus.
		/// </summary>
		[ActionStatus("Others.CheckForUpdate")]
		public void OnRWTelemodulProCheckForUpdateActionStatus(CommandStatusQueryResult actionStatus)
		{
			// Immer verfügbar
			if (actionStatus != null)
			{
				// Commands marked as always available skip the file and option checks, but the
				// lock manager can still restrict them; only a null query is ignored.
				this.useCaseLockingManager.VerfiyLock(actionStatus.CommandName, this.mainContextManager.MainContext, actionStatus);
			}
		}
		
		/// <summary>
		/// ActionStatus.
		/// </summary>
		[ActionStatus("Others.CheckForInternet")]
		public void OnRWTelemodulProCheckForInternetActionStatus(CommandStatusQueryResult actionStatus)
		{
			// Immer verfügbar
			if (actionStatus != null)
			{
				this.useCaseLockingManager.VerfiyLock(actionStatus.CommandName, this.mainContextManager.MainContext, actionStatus);
			}
		}

		/// <summary>
		/// ActionStatus.
		/// </summary>
		[ActionStatus("Others.DataAccessTest")]
		public void OnRWTelemodulProDataAccessTestActionStatus(CommandStatusQueryResult actionStatus)
		{
			// Immer verfügbar
			if (actionStatus != null)
			{
				this.useCaseLockingManager.VerfiyLock(actionStatus.CommandName, this.mainContextManager.MainContext, actionStatus);
			}
		}

		/// <summary>
		/// ActionStatus.
		/// </summary>
		[ActionStatus("Others.CheckForELSTERServer")]
		public void OnRWTelemodulProCheckForELSTERServerActionStatus(CommandStatusQueryResult actionStatus)
		{
			// Immer verfügbar
			if (actionStatus != null)
			{
				this.useCaseLockingManager.VerfiyLock(actionStatus.CommandName, this.mainContextManager.MainContext, actionStatus);
			}
		}

		/// <summary>
		/// ActionStatus.
		/// </summary>
		[ActionStatus("Others.ShowLogData")]
		public void OnRWTelemodulProShowLogDataActionStatus(CommandStatusQueryResult actionStatus)
		{
			// Immer verfügbar
			if (actionStatus != null)
			{
				// Same pattern as the other always-available commands: no preconditions beyond a
				// non-null query.
				this.useCaseLockingManager.VerfiyLock(actionStatus.CommandName, this.mainContextManager.MainContext, actionStatus);
			}
		}
		#endregion

		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.ShowLogDataClicked")]
		public void OnShowLogDataClicked(object sender, DataEventArgs<string> e)
		{
			// Events published by any other sender are ignored here, as in the other sender checks
			// below.
			if (sender == this)
			{ //let own events through
				// A new GUID key gives each opening of the log view its own smart part, so
				// repeated clicks do not collide; its PlatformObject is used as the ITxtView.
				ISmartPart smTxtView = base.SmartPartManager.AddNewSmartPart(System.Guid.NewGuid().ToString(), "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TxtSmartPart", (UIWorkItem)this) as ISmartPart;
				ITxtView txtView = smTxtView.PlatformObject as ITxtView;
				IJobDefinition jobDef = new JobDefinition();

				// The view is told to load the file eric.log in the directory from GetTempDir, as
				// a log-file job.
				jobDef.Filename = Path.Combine(GetTempDir(), "eric.log");
				jobDef.Job = JobTypes.erLogFile;
				txtView.JobDefinition = jobDef;
				string txt = "ERiC Log-Datei";
				txtView.Execute(ref txt);
				// this.workspace is the default workspace again here, because the edit actions
				// restore it after their dialogs.
				this.workspace.Show(smTxtView);
			}
		}

		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.GetOptionenMix")]
		public void OnGetOptionenMix(object sender, DataEventArgs<string> e)
		{
			// Reloads the mix settings for any sender; there is no sender check.
			LoadMixEinstellungen();
		}

		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.GetSelectionWorkitem")]
		public void OnGetSelectionWorkitem(object sender, DataEventArgs<string> e)
		{
			if (sender == this)
			{ //let own events through
				Tracer.Information(TraceCategories.Default, "RWTelemodulProEntryPointWorkItem: OnTestOverviewPanelTestEntry");

				TmSelectionWorkitem tmSelectionWI = null;
				// The cast is direct, so the work item under this name must be a
				// TmSelectionWorkitem. The back-reference is set before Run so the selection work
				// item can reach this one.
				tmSelectionWI = (TmSelectionWorkitem)this.workItemManager.GetWorkItem(this, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.TmSelectionWorkitem");
				tmSelectionWI.WelcomeWorkitem = this;
				tmSelectionWI.Run();
			}
		}



		#region Internetzugang prüfen

		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CheckForInternet")]
		public void OnCheckForInternetClicked(object sender, DataEventArgs<string> e)
		{
			if (sender == this)
			{ //let own events through
				// The flags add MsgBoxStyle.OkOnly to MessageBoxIcon.Information and are passed to
				// eric_ShowMsgBoxForced below.
				int msgFlags = (int)MsgBoxStyle.OkOnly + (int)(MessageBoxIcon.Information);

				StringBuilder sb = new StringBuilder();
				string fehlerMeldung = String.Empty;
				HttpWebResponse response = null;
				// The response body is read in chunks of up to 64000 bytes into this buffer.
				byte[] buf = new byte[64000];
				string str;
				int count;
				
				// Connectivity is tested with a request to a fixed HTTPS address; success is
				// judged later by whether any body bytes arrived.
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.google.com/");

				if (myOptionenAlle.OptionenProxy.StrProxyAdresse != string.Empty && myOptionenAlle.OptionenProxy.StrProxyPort != string.Empty)
				{
					request.Proxy = new WebProxy("http://" + myOptionenAlle.OptionenProxy.StrProxyAdresse + ":" + myOptionenAlle.OptionenProxy.StrProxyPort);
				}
				// Credentials are added only when both the password and the user name are
				// non-empty.
				if (myOptionenAlle.OptionenProxy.ReadProxyPasswort() != string.Empty && myOptionenAlle.OptionenProxy.StrProxyUser != string.Empty)
				{
					request.Proxy.Credentials = new NetworkCredential(myOptionenAlle.OptionenProxy.StrProxyUser, myOptionenAlle.OptionenProxy.ReadProxyPasswort());
				}
				try
				{
					// The inner catch turns a failed request into an error text instead of ending
					// the handler, so response stays null.
					try
					{
						response = (HttpWebResponse)request.GetResponse();
					}
					catch (WebException webEx)
					{
						// A 407 answer gets an extra message box asking for proxy settings; the
						// general failure message still follows below.
						if (webEx.Response is HttpWebResponse && (webEx.Response as HttpWebResponse).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
						{
							msgFlags = (int)MsgBoxStyle.OkOnly + (int)(MessageBoxIcon.Information);
							MessageBox.Show(
								"Der Remoteserver hat einen Fehler zurückgegeben:\r\n(407) Proxyauthentifizierung erforderlich.\r\nBitte hinterlegen Sie in den Telemodul-Einstellungen einen Proxyserver."
								, "TM DÜ Rechnungswesen", MessageBoxButtons.OK
								, MessageBoxIcon.Information);
						}
						fehlerMeldung = webEx.Message;

						if (!String.IsNullOrEmpty(fehlerMeldung))
						{
							// The quoted host name in the exception text is replaced by a hint
							// about DNS resolution, so the user sees a pointer instead of the
							// host.
							fehlerMeldung = fehlerMeldung.Replace("'www.google.com'", "Prüfen Sie die DNS Auflösung. Hinweise dazu finden Sie unter Dokument 1034659.");
						}
					}
					// Only a successful response is read; after a failed request this block is
					// skipped and sb stays empty.
					if (response != null)
					{
						Stream resStream = response.GetResponseStream();
						str = null;
						count = 0;
						do
						{
							// Read returns 0 at the end of the stream, which ends the loop. Each
							// chunk is decoded as ASCII, so any byte above 127 becomes '?'.
							count = resStream.Read(buf, 0, buf.Length);

							if (count != 0)
							{
								// translate from bytes to ASCII text
								str = Encoding.ASCII.GetString(buf, 0, count);
								// continue building the string
								sb.Append(str);
							}
						}
						while (count > 0); // any more data to read?
					}
				}
				catch (WebException webEx)
				{
					// This catch covers WebExceptions raised while the body is being read.
					fehlerMeldung = webEx.Message;
				}
				// Success means a non-empty body, not a status code: a response with an empty body
				// takes the failure branch with an empty fehlerMeldung.
				if (sb.ToString().Length != 0)
				{
					msgFlags = (int)MsgBoxStyle.OkOnly + (int)(MessageBoxIcon.Information);
					
					eric_ShowMsgBoxForced((long)0L, Resource.WelcomeWorkItem_OnCheckForInternetClicked_Internet_Verbindung_prüfen_war_erfolgreich__, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, msgFlags);
				}
				else
				{
					msgFlags = (int)MsgBoxStyle.OkOnly + (int)(MessageBoxIcon.Information);
					
					eric_ShowMsgBoxForced((long)0L, Resource.WelcomeWorkItem_OnCheckForInternetClicked_ + fehlerMeldung, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, msgFlags);
				}
			}
		}

		#endregion

		#region Datenzugriffstest

		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.DataAccessTest")]
		public void OnCheckDataAccessTestClicked(object sender, DataEventArgs<string> e)
		{
			if (sender == this)
			{ //let own events through
				int ericRueckgabe;
				string fehlerMeldung = default(string);

				// If the ERiC libraries cannot be loaded, bERiCLoaded stays false and the handler
				// ends without a message.
				LoadERiCDlls(GetEricDir());

				if (bERiCLoaded)
				{
					// A non-zero return code is an error. Its text is fetched with a length of
					// 1000 passed by reference and shown with a Hand icon together with the code.
					ericRueckgabe = myERiCClassClass.EricSystemCheck();
					if (ericRueckgabe != 0)
					{
						int fehlerTextLaenge = 1000;
						myERiCClassClass.EricHoleFehlerText(ericRueckgabe, ref fehlerMeldung, ref fehlerTextLaenge);

						eric_ShowMsgBoxForced((long)ericRueckgabe, fehlerMeldung, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, (int)MsgBoxStyle.OkOnly + (int)(MessageBoxIcon.Hand));
					}
					else
					{
						eric_ShowMsgBoxForced((long)ericRueckgabe, Resource.WelcomeWorkItem_OnCheckDataAccessTestClicked_Datenzugriffstest_erfolgreich_, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, (int)MsgBoxStyle.OkOnly + (int)(MessageBoxIcon.Information));
					}
				}
			}
		}

		#endregion



		#region Steuernummer

		/// <summary>
		/// Edits the tax number through a dialog and stores it in the loaded tax data and its case.
		/// It does nothing while the work item terminates, in a read-only context, or when
		/// CheckKundeninfo fails.
		/// </summary>
		[ActionTarget("Edit.Steuernummer")]
		public void OnGetSteuernummer()
		{
			if (this.Status == WorkItemStatus.InTermination || Context.ReadOnly == true)
			{
				return;
			}
			if (!CheckKundeninfo())
			{
				return;
			}
			string steuerInEricWert;
			string prettySteuernummer = string.Empty;
			int result = 0;

			// The dialog smart part is shown in a new SDI workspace with a GUID key. The smart
			// part is removed right after Show and its results are read at once, which treats Show
			// as a blocking dialog call.
			tmStrNrSmartPart = base.SmartPartManager.AddNewSmartPart(System.Guid.NewGuid().ToString(),
			                                                       "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmStrNrSmartPart",
			                                                       this) as ISmartPart;
			
			string modalWorkspaceKey = System.Guid.NewGuid().ToString();
			
			base.WorkspaceManager.AddNewWorkspace(modalWorkspaceKey, "Torderel.Framework.PresentationModel.Workspaces.SdiWorkspace",
			                                      this);
			
			workspace = base.Workspaces.Get(modalWorkspaceKey);
			
			workspace.Show(tmStrNrSmartPart);
			
			base.SmartPartManager.RemoveSmartPart(tmStrNrSmartPart, this);
			
			// The workspace field points back at the default workspace, so later views such as the
			// log view do not land in the dialog workspace.
			workspace = base.Workspaces.Get(base.DefaultWorkspaceKey);

			// Only a value of 1 in broadcastSteuernummer after the dialog applies the new number;
			// any other value leaves the data unchanged.
			if (broadcastSteuernummer == 1)
			{
				steuerInEricWert = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.SteuernummerInElster"] as string;
				// Spaces are trimmed first and trailing NULs last, so spaces sitting before a NUL
				// remain: "12 \0" becomes "12 ".
				steuerInEricWert = steuerInEricWert.TrimStart(' ');
				steuerInEricWert = steuerInEricWert.TrimEnd(' ');
				steuerInEricWert = steuerInEricWert.TrimEnd('\0');
				prettySteuernummer = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.SteuernummerInPretty"] as string;
				prettySteuernummer = prettySteuernummer.TrimStart(' ');
				prettySteuernummer = prettySteuernummer.TrimEnd(' ');
				prettySteuernummer = prettySteuernummer.TrimEnd('\0');

				if (result == 0)
				{
					TmXmlTaxData taxData = null;
					taxData = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] as TmXmlTaxData;
					// abs. Nr. ist im KopfTeil abgelegt:
					taxData.SetSteuernummer(steuerInEricWert);
					// Aus der Steuernummer wird das FA gemappt.
					string finanzamtsNummer = steuerInEricWert.Substring(0, 4);
					SetEmpfaenger(finanzamtsNummer);
					taxData.SetSteuerNr(prettySteuernummer);
					// The updated tax data is written back to State before the case lookup, so
					// State changes even when no case is found.
					this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] = taxData;

					string fileName = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] as string;
					BindingList<TMCase> fallList = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] as BindingList<TMCase>;
					TMCase tmCase = null;
					// In database mode a case matches by Fall, and in file mode by FilenameFull.
					// If several match, the last one wins; with none, nothing is saved.
					foreach (TMCase tmFall in fallList)
					{
						if ((tmFall.Fall == fileName && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank == true)
						    || (tmFall.FilenameFull == fileName && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank == false))
						{
							tmCase = tmFall;
						}
					}

					if (tmCase != null)
					{
						SaveTaxDataWithNewTaxNumber(ref taxData, ref tmCase);
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Resets a case whose tax data carries a transfer ticket: it clears the transfer info,
		/// stores it back in State, and saves the matching case. Tax data without a ticket is left
		/// unchanged.
		/// </summary>
		[ActionTarget("Torderel.Irw.RWTelemodulPro.User.Reset")]
		public void OnCaseReset()
		{
			if (this.Status == WorkItemStatus.InTermination || Context.ReadOnly == true)
			{
				return;
			}
			// The pattern match is false for a missing entry or another type, so those cases do
			// nothing.
			if (this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] is TmXmlTaxData taxData)
			{
				if (taxData.HasTransferticket())
				{
					TmXmlTaxData taxDataErg = null;
					// This reads the same State entry again, so taxDataErg refers to the object
					// just matched.
					taxDataErg = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] as TmXmlTaxData;
					taxDataErg.ClearTransferInfo();
					this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] = taxDataErg;
					
					string fileName = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] as string;
					BindingList<TMCase> fallList = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] as BindingList<TMCase>;
					TMCase tmCase = null;
					foreach (TMCase tmFall in fallList)
					{
						// The case is matched by the same rule as in OnGetSteuernummer: Fall in
						// database mode, FilenameFull in file mode, with the last match winning.
						if ((tmFall.Fall == fileName && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank == true)
						    || (tmFall.FilenameFull == fileName && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank == false))
						{
							tmCase = tmFall;
						}
					}
					if (tmCase != null)
					{
						SaveTaxDataReset(ref taxDataErg, ref tmCase);
					}
				}
			}
		}


		#region Mandantennummer

		/// <summary>
		/// Edits the customer info (Mandantennummer) through a dialog. Unlike the tax-number
		/// action, it also stops when VerifyLock returns true for Edit.Kundeninfo.
		/// </summary>
		[ActionTarget("Edit.Kundeninfo")]
		public void OnGetMandantennummer()
		{
			if (this.Status == WorkItemStatus.InTermination || Context.ReadOnly == true)
			{
				return;
			}
			if (useCaseLockingManager.VerifyLock("Edit.Kundeninfo", mainContextManager.MainContext))
			{
				return;
			}
			if (!CheckKundeninfo())
			{
				return;
			}

			string mandantOderTag = default(string);
			string mandantenNr;
			int result = 0;

			tmMdtNrSmartPart = base.SmartPartManager.AddNewSmartPart(System.Guid.NewGuid().ToString(),
			                                                       "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmMdtNrSmartPart",
			                                                       this) as ISmartPart;

			string modalWorkspaceKey = System.Guid.NewGuid().ToString();
			
			base.WorkspaceManager.AddNewWorkspace(modalWorkspaceKey, "Torderel.Framework.PresentationModel.Workspaces.SdiWorkspace",
			                                      this);

			workspace = base.Workspaces.Get(modalWorkspaceKey);
			
			workspace.Show(tmMdtNrSmartPart);
			
			base.SmartPartManager.RemoveSmartPart(tmMdtNrSmartPart, this);
			
			workspace = base.Workspaces.Get(base.DefaultWorkspaceKey);

			// A confirmed dialog with non-empty input saves the value. Blank input, or a dialog
			// that was not confirmed, records the file in canceledKundeninfoFiles instead.
			if (broadcastMandantennummer == 1)
			{
				mandantOderTag = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Mandantennummer"] as string;
				// After trimming, input made only of spaces becomes empty and goes to the else
				// branch below.
				mandantOderTag = mandantOderTag.TrimStart(' ');
				mandantOderTag = mandantOderTag.TrimEnd(' ');
				mandantOderTag = mandantOderTag.TrimEnd('\0');

				if (result == 0 && !string.IsNullOrEmpty(mandantOderTag))
				{
					TmXmlTaxData taxData = null;
					taxData = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] as TmXmlTaxData;
					// mandantenNr ist im KopfTeil abgelegt:
					taxData.SetKundeninfo(mandantOderTag);
					this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] = taxData;

					string fileName = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] as string;
					BindingList<TMCase> fallList = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] as BindingList<TMCase>;
					TMCase tmCase = null;
					foreach (TMCase tmFall in fallList)
					{
						if ((tmFall.Fall == fileName && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank == true)
						    || (tmFall.FilenameFull == fileName && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank == false))
						{
							tmCase = tmFall;
						}
					}
					if (tmCase != null)
					{
						SaveTaxDataWithNewKundeninfo(ref taxData, ref tmCase);
					}
				}
				else
				{
					// Der Benutzer hat nichts eingegeben oder nur Blanks:
					string fileName = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] as string;
					// The Contains check keeps each file name in the list only once, however often
					// the dialog is cancelled.
					if (this.canceledKundeninfoFiles.Contains(fileName) == false)
					{
						this.canceledKundeninfoFiles.Add(fileName);
					}
				}
			}
			else
			{
				string fileName = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] as string;
				if (this.canceledKundeninfoFiles.Contains(fileName) == false)
				{
					this.canceledKundeninfoFiles.Add(fileName);
				}
			}
		}

		#endregion

		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmRaiseIsDatenbankModusAktiv")]
		public void RaiseTmRaiseIsDatenbankModusAktiv(object sender, DataEventArgs<bool> e)
		{
			// The settings are reloaded first, so the published flag reflects the stored options
			// rather than older in-memory values.
			LoadMixEinstellungen();
			if ( myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank == true )
			{
				// The mode is published through a static field on the launcher's Events class: 1
				// for database transfer, 0 otherwise.
				Torderel.Irw.Application.RWTelemodulPro.Launcher.Events.IsDatenbankModusAktiv = 1;
			}
			else
			{
				Torderel.Irw.Application.RWTelemodulPro.Launcher.Events.IsDatenbankModusAktiv = 0;
			}
		}

		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmRaiseGetMainWindowHandle")]
		public void RaiseTmRaiseGetMainWindowHandle(object sender, DataEventArgs<bool> e)
		{
			// Minus one is passed on when there is no shell window; its handle is the main window's (Mono
			// answers the process's MainWindowHandle with 0).
			IntPtr mwindowHandle = new IntPtr(-1);
			// The shell's main window is used only when its PlatformObject is a WinForms Form;
			// otherwise the -1 set above is published.
			Form shell = Services.Get<IShellManager>().StandardShellWorkspace.MainWindow.PlatformObject as Form;
			if (shell != null)
			{
				mwindowHandle = shell.Handle;
			}
			Torderel.Irw.Application.RWTelemodulPro.Launcher.Events.GetMainWindowHandle = mwindowHandle;
		}
		
		/// <summary>
		/// Faderkapitel/Buchführung kann im TM-Verwaltung umgestellt werden.
		/// </summary>
		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmRaiseContextSwitch")]
		public void RaiseContextSwitch(object sender, DataEventArgs<string> e)
		{
			String newPath = string.Empty;
			if (e != null)
			{
				newPath = e.Data;
			}
			
			// Nothing changes for a null or empty path, a missing context, or a path equal to the
			// current Datapath. The last check makes repeated switches to the same path a no-op.
			if (string.IsNullOrEmpty(newPath) || this.Context == null || newPath == this.Context.DatabaseInfo.Datapath)
			{
				return;
			}

			{
				string benutzerToken = "(RwT){BENUTZER-TOKEN-PLACEHOLDER}";
				// The sources hide the string given here; the database's service component is the one the
				// current database info names.
				DatabaseInfo dataInfo = new Torderel.Irw.Kernel.DatabaseInfo(newPath, this.Context.DatabaseInfo.SpecificServiceComponentName);
				// Replacing DatabaseInfo points the context at the new path before the metadata
				// service is initialized with it below.
				this.Context.DatabaseInfo = dataInfo;
			}

			TmVerwaltungPwParams paramPw = new TmVerwaltungPwParams();
			// A database is assumed only when file transfer is off and database transfer is on;
			// otherwise no metadata is initialized.
			paramPw.HasDatabase = (myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei == false && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank == true);

			if (paramPw.HasDatabase)
			{
				ITmMetaDataService metaDataService = Services.Get<ITmMetaDataService>();
				// The metadata service is initialized against the new DatabaseInfo for the three
				// TmVerwaltung tables.
				metaDataService.InitNow(this.Context.DatabaseInfo, true, new string[3] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" });
			}

			IExtendedMainContextManager eMainContextManager = this.mainContextManager as IExtendedMainContextManager;

			// Modify is called only if the main context manager implements
			// IExtendedMainContextManager; otherwise the switch stays local to this context.
			if ( eMainContextManager != null )
			{
				eMainContextManager.Modify( this.Context, false );
			}
		}
	}	//end class
}
