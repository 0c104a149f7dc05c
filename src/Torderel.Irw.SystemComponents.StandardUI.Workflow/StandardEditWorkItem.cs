using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
	/// <summary>
	/// StandardEditWorkitem.
	/// </summary>
	[TypeOptimizer]
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.StandardEditWorkItem")]
	[ActionContext("WorkItem")]
	public sealed class StandardEditWorkItem : WorkItemBase, IStandardEditWorkItem
	{
		#region private fields
		/// <summary>
		/// Set only by Run(Context, StandardEditSetup). OnRunStarted refuses to start without it,
		/// because Setup and Context would be missing.
		/// </summary>
		private bool parametrizedRunCalled;

		/// <summary>
		/// Das Hauptorganisations-Element.
		/// </summary>
		private ISmartPart smartPart;

		/// <summary>
		/// Das Detailelement.
		/// </summary>
		private ISmartPart detailSmartPart;

        /// <summary>
	    /// Der Hauptarbeitsbereich
	    /// </summary>
	    private IWorkspace workspace;
        /// <summary>
        /// The navigator workspace
        /// </summary>
	    private IWorkspace navigatorWorkspace;
        /// <summary>
        /// The detail workspace
        /// </summary>
	    private IWorkspace detailWorkspace;
        /// <summary>
        /// The work item manager
        /// </summary>
	    private IWorkItemManager workItemManagerFld;

        /// <summary>
        /// The navigator work item
        /// </summary>
	    private IUniversalNavigatorWorkItem navigatorWorkItem;

        /// <summary>
        /// The current item
        /// </summary>
	    private object currentItem;

        /// <summary>
        /// The actual info for the smartpart
        /// </summary>
	    private ISmartPartInfo currentSmartPartInfo;
        /// <summary>
        /// The navigation list
        /// </summary>
	    private IList navigationList;

        /// <summary>
        /// The save data delegate
        /// </summary>
	    private ProccessSaveData saveDataDelegate;
        /// <summary>
        /// The supply data delegate
        /// </summary>
	    private ProccessSupplyData supplyDataDelegate;
        /// <summary>
        /// The validate data delegate
        /// </summary>
	    private ProccessValidateData validateDataDelegate;
        /// <summary>
        /// The has data changes delegate
        /// </summary>
	    private ProccessHasDataChanges hasDataChangesDelegate;
        /// <summary>
        /// The message occurs delegate
        /// </summary>
	    private ProccessMessageOccurs messageOccursDelegate;
        /// <summary>
        /// The navigation occured
        /// </summary>
	    private ProccessNavigationOccured navigationOccured;
		#endregion

        #region Navigator

        /// <summary>
        /// The navigation target
        /// </summary>
        private object navigationTarget;

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        [InjectionConstructor]
        public StandardEditWorkItem()
	    {
	        // Starts empty. Without a SaveData entry, unsaved changes count as "Yes" (save) and no
	        // question is asked.
	        MessageKeyDictionary = new Dictionary<MessageReason, string>();
	    }
        #endregion

        #region Properties

        /// <summary>
        /// Base key. RunStandardEditWorkItem appends the DialogSettingsKey, and the close handlers
        /// match shell workspaces against the combined key.
        /// </summary>
        private string shellWorkspaceKey = "A4512378-E0BE-4659-8CBB-9FED99D64B61";

        /// <summary>
        /// Setup
        /// </summary>
        internal StandardEditSetup Setup { get; set; }

        /// <summary>
        /// WorkItem Manager
        /// </summary>
        private IWorkItemManager WorkItemManager
        {
            get
            {
                // Resolved lazily on first use and then cached. The true argument makes the lookup
                // required.
                return workItemManagerFld ?? (workItemManagerFld = Services.Get<IWorkItemManager>(true));
            }
        }
        #endregion properties

        #region Overrides

        #region OnRunStarted override
        /// <summary>
        /// Startet die Ausführung des Arbeitselementes für Bestände.
        /// </summary>
		protected override void OnRunStarted()
        {
			// Blocks a plain Run() call, which would start without Setup.
			Guard.OperationIsValid(parametrizedRunCalled);

            base.OnRunStarted();

            RunStandardEditWorkItem();
		}

        /// <summary>
        /// Startet den ersten schritt.
        /// </summary>
        private void RunStandardEditWorkItem() 
        {
            FindParentShell();

            // The key is appended on every start, so a second start on the same instance would
            // append the suffix twice.
            shellWorkspaceKey +=
                Setup.SetupEditDialogSettings.DialogSettingsKey;

            if (workspace == null)
            {
                workspace = CreateSdiWorkspace(shellWorkspaceKey);
            }

            // Creating the SDI workspace can fail. The dialog cannot be shown without it, so this
            // throws.
            if (workspace == null)
            {
                throw new DefaultWorkspaceKeyNotExistsException();
            }
            
            #region create smart part and zones and navigator

            // The setup goes into State before the smart part is created, so StandardEditSmartPart
            // can read it while it is being built.
            State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditSetup"] = Setup;
            smartPart =
                SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditSmartPart",
                                                            "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditSmartPart",
                                                            this);

            // The detail part is optional. Its creator is the responsible work item from the
            // setup, or this one if none is set.
            if (!String.IsNullOrEmpty(Setup.SetupPresentationBehaviour.DetailSmartPartKey))
            {
                detailSmartPart =
                    SmartPartManager.AddNewSmartPart(Setup.SetupPresentationBehaviour.DetailSmartPartKey,
                                                     Setup.SetupPresentationBehaviour.DetailSmartPartKey,
                                                     Setup.SetupPresentationBehaviour.DetailSmartPartCreationResponsible ??
                                                     this);
            }

            // Die DeckWorkspaces erst zum schluss!
            navigatorWorkspace = WorkspaceManager.GetWorkspace("Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForStandardEditNavigator", this);
            // The deck workspaces are fetched only after the smart parts exist, as the preceding
            // comment requires. They are presumably provided by the StandardEditSmartPart.
            detailWorkspace = WorkspaceManager.GetWorkspace("Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForStandardEditDetail", this);


            // Navigator anzeigen falls gewünscht
            if ((navigatorWorkspace != null) && (Setup.SetupNavigatorBehaviour.NavigatorVisible))
            {
                // The navigator is loaded before LoadData. A navigation target set earlier then
                // fires Navigated, which itself reloads.
                LoadNavigator();    
            }
            
            // Nun die aktuellen Daten laden
            LoadData();

            // Hauptteil anzeigen
            if (detailSmartPart != null)
                detailWorkspace.Show(detailSmartPart);

            // The main part is shown last, after the data is in State under the binding key.
            workspace.Show(smartPart);
            #endregion create smart part and zones and navigator
        }

        /// <summary>
        /// Behandlung von aktivem Datensatz wechseln.
        /// </summary>
        /// <param name="cancelEventArgs">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void HandleCurrentItemChanging(System.ComponentModel.CancelEventArgs cancelEventArgs)
	    {
            // Wissen wir welcher BestandsTyp editiert wird?
            if (HasDataChangesDelegate != null)
            {
                // Wurden Daten verändert und müssen gesichert werden?
                bool result = HasDataChangesDelegate(this, currentItem);
                // On unsaved changes, the answer decides the outcome. "Cancel" blocks the change,
                // "Yes" saves after validation, and "No" drops the current item. Any other answer
                // leaves currentItem unchanged and does not cancel.
                if (result)
                {
                    bool saveData = false;
                    string answer = "Yes";
                    // Datensicherungsnachfrage nur anzeigen wenn gewünscht
                    if (MessageKeyDictionary.ContainsKey(MessageReason.SaveData))
                        answer = ShowMessageObject(MessageKeyDictionary[MessageReason.SaveData]);
                    // ToString on a string returns the same string, so this is a plain ordinal
                    // comparison with the literal.
                    if (answer.Equals("Cancel".ToString(CultureInfo.InvariantCulture)))
                    {
                        cancelEventArgs.Cancel = true;
                    }
                    // Daten speichern?
                    else if (answer.Equals("Yes".ToString(CultureInfo.InvariantCulture)))
                    {
                        saveData = true;
                    }
                    else if (answer.Equals("No".ToString(CultureInfo.InvariantCulture)))
                    {
                        /* Just continue. */
                        currentItem = null;
                    }

                    // Only validation happens here. The save itself happens in
                    // OnShellWorkspaceClosed, which saves currentItem when it is still non-null.
                    if (saveData && ValidateDataDelegate != null)
	                {
	                    // Vor dem Speichern, werden die Fachdaten validiert
	                    bool invalidated = !ValidateDataDelegate(this, currentItem);
	                    // After a "Cancel" answer the cancel is already set, so validation changes
	                    // nothing.
	                    if (!cancelEventArgs.Cancel)
                        {
	                        if (invalidated)
	                        {
	                            cancelEventArgs.Cancel = true;
	                            return;
                            }
	                    }
	                }
	            }
                else
                {
                    // No changes means nothing to save, so a null currentItem stops
                    // OnShellWorkspaceClosed from saving.
                    currentItem = null;
                }
            }
            else
            {
                currentItem = null;
            }
        }

        /// <summary>
        /// Findet den einklinkenden Shell
        /// </summary>
        private void FindParentShell()
        {
            if (ActionExecuter != null)
            {
                // ActionExecuter is assumed to be a WorkItem, so any other type throws an
                // InvalidCastException.
                var shellManager = ((WorkItem)ActionExecuter).Services.Get<IShellManager>(false);
                if (shellManager != null)
                {
                    // The dialog opens on the caller's standard shell workspace when one exists.
                    // Otherwise the current parent is kept.
                    ParentShellWorkspace = shellManager.StandardShellWorkspace;
                }
            }
        }

        /// <summary>
        /// hole daten
        /// </summary>
        /// <returns></returns>
        private object LoadData()
        {
            // Abfragedelegate anspringen um aktuelle Daten zu holen
            if (SupplyDataDelegate != null)
            {
                // Without a supply delegate, currentItem and the binding item in State stay as
                // they were, and null is returned.
                currentItem = SupplyDataDelegate(this);

		        // The edit part binds to this State entry, so every reload replaces what it shows.
		        State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditBindingItem"] = currentItem;
		        return currentItem;
            }
            return null;
        }

        /// <summary>
        /// Lade standard navigator
        /// </summary>
        private void LoadNavigator()
        {
            navigatorWorkItem =
                WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorWorkItem") as
                IUniversalNavigatorWorkItem;
            // Without a navigator work item, the dialog runs without navigation. A pending
            // navigationTarget stays stored.
            if (navigatorWorkItem == null)
                return;
            var navigatorParams = new UniversalNavigatorParams
                                      {
                                          ButtonFirstLast = true,
                                          ButtonPrevNext = true,
                                          ZeroMargin = false,
                                          DisplayControl = UniNavDisplayControl.ComboBox,
                                          ComboBoxParams = new UniNavComboBoxParams
                                                               {
                                                                   DisplayColumns = Setup.SetupNavigatorBehaviour.SearchColumnKeys,
                                                                   SearchColumns = Setup.SetupNavigatorBehaviour.SearchColumnKeys,
                                                                   SearchPrompt =
                                                                       Setup.SetupPresentationBehaviour.SearchPrompt,
                                                                   GridVisibleColumns =
                                                                       Setup.SetupNavigatorBehaviour.GridVisibleColumns,
                                                                   AllowOutofRange = true,
                                                                   SelectedValueColumnKey = Setup.SetupNavigatorBehaviour.SelectedValuePropertyName
                                                               }
                                      };
            
            // The handlers are attached before Run, so navigation events raised during setup are
            // not lost.
            navigatorWorkItem.Navigating += NavigatorWorkItemNavigating;
            navigatorWorkItem.Navigated += NavigatorWorkItemNavigated;
				
				// Navigator mit Daten füllen
            navigatorWorkItem.Run(navigatorWorkspace, navigatorParams);

            // Falls eine navigationList oder navigationTarget übergeben wurden sind diese zu übergeben
            if (Setup.SetupNavigatorBehaviour.NavigationList != null)
            {
                // A list that does not implement IList is ignored, and any list stored earlier by
                // SelectValueInNavigationList is kept.
                navigationList = Setup.SetupNavigatorBehaviour.NavigationList as IList;
            }
            if (navigationList != null)
            {
                navigatorWorkItem.ItemList = navigationList;
            }

            // A target requested before the navigator existed is applied now, and only once.
            if (navigationTarget != null)
            {
                navigatorWorkItem.NavigateTo(navigationTarget);
                navigationTarget = null;
            }
        }

        /// <summary>
        /// Der User hat im Navigator einen anderen Datensatz ausgewählt -> Erzuege dafür sorgen das im SmartPart der neue Datensatz angezeigt wird
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void NavigatorWorkItemNavigated(object sender, UniNavigatedEventArgs e)
        {
            // The caller is told before the reload, so it can switch what SupplyDataDelegate
            // returns.
            if (NavigationOccured != null)
            {
                NavigationOccured(this, e.SelectedItem);
            }

            // Datensatz neu laden
            LoadData();

        }

        /// <summary>
        /// Der User hat im Navigator einen neue Datensatz auswählen können -> laden
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void NavigatorWorkItemNavigating(object sender, UniNavigatingCancelEventArgs e)
        {
            // Without a change check, navigation always proceeds and nothing is saved.
            if (HasDataChangesDelegate == null)
            {
                return;
            }

            // Wurden Daten verändert und müssen gesichert werden?
            bool result = HasDataChangesDelegate(this, currentItem);

            if (!result)
            {
                return;
            }

            // Without a validator, changed data is saved without validation before navigating.
            if (ValidateDataDelegate == null)
            {
                if (SaveDataDelegate != null)
                    SaveDataDelegate(this, currentItem);
                return;
            }

            // Vor dem Speichern, werden die Fachdaten validiert
            bool invalidated = !ValidateDataDelegate(this, currentItem);
            if (invalidated)
            {
                // Invalid data blocks navigation, so the user stays on the record.
                e.Cancel = true;
                return;
            }


            // Daten validiert, speichern noch notwendig?
            if (this.SaveDataDelegate != null)
            {
                // Unlike the closing path, navigation saves right away without asking.
                SaveDataDelegate(this, currentItem);
            }
        }

        #endregion OnRunStarted override
        #endregion overrides

        #region Eventhandler

        #region OnShellWorkspaceClosed
        /// <summary>
        /// Raises the <see cref="E:ShellWorkspaceClosing" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closing", ThreadOption.UserInterface)]
        public void OnShellWorkspaceClosing(object sender, WorkspaceCancelEventArgs e)
        {
            // A close already cancelled by another subscriber, or one without a sender, is
            // ignored.
            if ((e.Cancel) || (sender == null))
            {
                return;
            }

            // nur Reagieren wenn der Workspace bnicht mehr da ist.
            var workspaceObject = sender as IShellWorkspace;
            // Only this dialog's own shell workspace is handled. Other shell windows share the
            // topic.
            if (workspaceObject != null && workspaceObject.Key == shellWorkspaceKey)
            {
                // Validate text box changed after navigator left control
                var smartPartView = DetailSmartPart != null ? DetailSmartPart.PlatformObject as System.Windows.Forms.UserControl : null;
                if (smartPartView != null) 
                    smartPartView.Validate();

                var cancelEventArgs = new CancelEventArgs();
                HandleCurrentItemChanging(cancelEventArgs);
                if (cancelEventArgs.Cancel)
                {
                    // Only ever sets Cancel, never clears it, so a cancel from another subscriber
                    // is kept.
                    e.Cancel = cancelEventArgs.Cancel;
                }
            }
        }
        #endregion OnShellWorkspaceClosed

        #region OnShellWorkspaceClosed

        /// <summary>
        /// Raises the <see cref="E:ShellWorkspaceClosed"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closed", ThreadOption.UserInterface)]
        public void OnShellWorkspaceClosed(object sender, EventArgs e)
        {
            var workspaceObject = sender as IShellWorkspace;
            if (workspaceObject != null && workspaceObject.Key == shellWorkspaceKey)
            {
                // A non-null currentItem means the close was confirmed with "Yes" and validated,
                // so it is saved now. Cancel, Save, "No" and "no changes" all leave it null.
                if (currentItem != null)
                    OnSaveClicked(this, new DataEventArgs<object>(currentItem));

                // Termination is deferred to the next shell activation, not done inside the close
                // event.
                TerminateOnNextShellActivate = true;
            }
        }
        #endregion OnShellWorkspaceClosed

        #region OnCancelClicked
        /// <summary>
        /// Raises the <see cref="E:CancelClicked" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        [EventSubscription(topicName: "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.CancelClicked", thread: ThreadOption.UserInterface)]
        public void OnCancelClicked(object sender, EventArgs e)
        {
            // The topic is shared by all edit dialogs. Only events sent by this instance are
            // handled.
            if (this != sender) return;

            // Datensatz nicht speichern
            currentItem = null;

            CloseDialog();
        }
        #endregion OnCancelClicked

        #region OnSavingClicked
        /// <summary>
        /// Raises the <see cref="E:SavingClicked" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelectionChangingCancelEventArgs"/> instance containing the event data.</param>
        [EventSubscription(topicName: "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SavingClicked", thread: ThreadOption.UserInterface)]
        public void OnSavingClicked(object sender, SelectionChangingCancelEventArgs e)
        {
            if (this != sender) return;

            if (ValidateDataDelegate != null)
            {
                // Validates the object about to be saved. Returning false cancels the save.
                e.Cancel = !ValidateDataDelegate(this, e.ObjectToSelect);
            }

        }
        #endregion OnSavingClicked

        #region OnSaveClicked
        /// <summary>
        /// Raises the <see cref="E:SaveClicked" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataEventArgs{T}"/> data.</param>
        [EventSubscription(topicName: "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SaveClicked", thread: ThreadOption.UserInterface)]
        public void OnSaveClicked(object sender, DataEventArgs<object> e)
        {
            if (this != sender) return;
            
            // Den aktuellen Datensatz speichern
            if (SaveDataDelegate != null)
            {
                // Das Speicherdelegate muss entsprechend gesetzt sein...
                SaveDataDelegate(this, e.Data);
            }

            // Cleared after saving, so the close handler does not save a second time.
            currentItem = null;

            CloseDialog();
        }
        #endregion OnSaveClicked 

        #endregion Eventhandler

        #region Interface IStandardEditWorkItem

        /// <summary>
        /// Refresh the SmartPart and Navigator - discards all changes.
        /// </summary>
        /// <param name="contextChangeInfo"></param>
        public void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
        {
            LoadData();
        }

        /// <summary>
        /// Refresh the SmartPart and Navigator - discards all changes.
        /// </summary>
        /// <param name="refreshInfo">refreshInfo</param>
        public void RefreshBecauseOfBestandChanged(RefreshInfo refreshInfo)
        {
            LoadData();
        }

        /// <summary>
        /// Stammdatendetailfenster
        /// </summary>
	    public ISmartPart DetailSmartPart
	    {
	        get { return detailSmartPart; }
	    }

        /// <summary>
        /// Startet die Ausführung des Arbeitselementes für Bestände.
        /// </summary>
        /// <param name="context">Der Kontext.</param>
        /// <param name="setup">The setup.</param>
        public void Run(Context context, StandardEditSetup setup)
        {
            Guard.ArgumentNotNull(context, "context: null not allowed");
            Guard.ArgumentNotNull(setup, "setup: null not allowed");

            parametrizedRunCalled = true;

            Context = context;
            Setup = setup;
            
            // A read-only context forces the setup to read-only. A read-only setup is never reset
            // to false here.
            if (Context.ReadOnly)
            {
                Setup.ReadOnly = true;
            }

            // Falls ein SmartPartInfo injektiert wurde, muss dieser übergebenw erden
            if (currentSmartPartInfo != null)
            {
                // An info injected before Run is moved into the setup now. Once Setup is set,
                // SetNewSmartPartInfo writes there directly.
                SetNewSmartPartInfo(currentSmartPartInfo);
            }

            OnRunStarted();
        }

        /// <summary>
        /// For changing/saving datra for specific business rule
        /// </summary>
        public ProccessSaveData SaveDataDelegate
	    {
	        get { return saveDataDelegate; }
	        set { saveDataDelegate = value; }
	    }

        /// <summary>
        /// For supplying data for specific business rule
        /// </summary>
        public ProccessSupplyData SupplyDataDelegate
	    {
	        get { return supplyDataDelegate; }
	        set { supplyDataDelegate = value; }
	    }

        /// <summary>
        /// For selection list
        /// </summary>
        public ProccessNavigationOccured NavigationOccured
	    {
	        get { return navigationOccured; }
	        set { navigationOccured = value; }
	    }

        /// <summary>
        /// For validation of object
        /// </summary>
        public ProccessValidateData ValidateDataDelegate
	    {
	        get { return validateDataDelegate; }
	        set { validateDataDelegate = value; }
	    }

        /// <summary>
        /// Test if data changed
        /// </summary>
        public ProccessHasDataChanges HasDataChangesDelegate
	    {
	        get { return hasDataChangesDelegate; }
	        set { hasDataChangesDelegate = value; }
	    }

        /// <summary>
        /// Will be called if a message should be displayed. Intention: Refresh delete button, so it's not disabled although the object could probably be deleted...
        /// </summary>
        public ProccessMessageOccurs MessageOccursDelegate
        {
            get { return messageOccursDelegate; }
            set { messageOccursDelegate = value; }
        }


        /// <summary>
        /// Gets the message key dictionary.
        /// </summary>
        /// <value>The message key dictionary.</value>
        public IDictionary<MessageReason, string> MessageKeyDictionary { get; private set; }

        /// <summary>
        /// Verändert ein serverseitig erzeugtes Navigationsbuch (z.B. Vor-Nach)
        /// </summary>
        /// <param name="valueToSelect">The value to select.</param>
        /// <param name="newItemList">Die anzuzeigenden navigationsoptionen</param>
        /// <returns>the new selected item</returns>
        public object SelectValueInNavigationList(object valueToSelect, object newItemList)
        {
            var list = newItemList as IList;

            if (navigatorWorkItem != null)
            {
                navigatorWorkItem.ItemList = list;
                navigatorWorkItem.NavigateTo(valueToSelect);
                return LoadData();
            }

            navigationList = list;
            return null;
        }

        /// <summary>
        /// Verändert ein serverseitig erzeugtes Navigationsbuch (z.B. Vor-Nach)
        /// </summary>
        /// <param name="valueToSelect">The value to select.</param>
        /// <returns>the navigated value</returns>
        public object SelectValueInNavigationList(object valueToSelect)
        {
            if (navigatorWorkItem != null)
            {
                navigatorWorkItem.NavigateTo(valueToSelect);
            }
            else
            {
                navigationTarget = valueToSelect;
            }

            return valueToSelect;
        }

        /// <summary>
        /// Das Setzen des Fokus auf den Navigator wird nicht unterstützt.
        /// </summary>
        public void SetFocusToNavigator()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Das Setzen des Fokus auf das SmartPart wird nicht unterstützt.
        /// </summary>
        public void SetFocusToSmartPart()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Zeigt eine parametrisierte Message an.
        /// </summary>
        /// <param name="messageId">Message-Key</param>
        /// <returns>String mit der Antwort</returns>
        public string ShowMessageObject(string messageId)
        {
            IMessageObject message = MessageManager.GetMessageObject(messageId);

	        // The caller is notified before the message is shown, for example to refresh button
	        // states.
	        if (MessageOccursDelegate != null)
                MessageOccursDelegate(this, message);

	        return ShowMessageObject(message);
        }

        /// <summary>
        /// Zeigt eine parametrisierte Message an.
        /// </summary>
        /// <param name="message">Message-Key</param>
        /// <returns>String mit der Antwort</returns>
        public string ShowMessageObject(IMessageObject message)
        {
            // The dialog's own workspace becomes the parent, so the message box is owned by the
            // dialog.
            ParentShellWorkspace = workspace as IShellWorkspace;
            var answerParams = MessageManager.Show(this, message);
            // The first answer parameter is the answer. With none, an empty string is returned,
            // which matches no "Yes", "No" or "Cancel" branch.
            if (answerParams.Count > 0) return answerParams[0].ToString();

            return String.Empty;
        }

        /// <summary>
        /// Schliesst den erzeugten Dialog
        /// </summary>
        public void CloseDialog()
        {
            // The true argument is passed on to CloseShellWorkspace. Closing raises the Closing
            // and Closed handlers above.
            CloseShellWorkspace(workspace as IShellWorkspace, true);
        }
        #endregion

        /// <summary>
        /// Erzeugt eine neue SmartPartInfo und legt sie im Setup ab.
        /// </summary>
        /// <param name="smartPartInfo">Die neue SmartPartInfo.</param>
        public void SetNewSmartPartInfo(ISmartPartInfo smartPartInfo)
        {
            if (Setup != null)
            {
                var oldInfo = Setup.SetupPresentationBehaviour.SmartPartInfo as SmartPartInfo;
                // The replaced info is disposed only if it is a concrete SmartPartInfo. Other
                // implementations are only dropped.
                if (oldInfo != null)
                    oldInfo.Dispose();
                Setup.SetupPresentationBehaviour.SmartPartInfo = smartPartInfo;
            }
            else
            {
                currentSmartPartInfo = smartPartInfo;
            }
        }

        /// <summary>
        /// Liefert das enthaltende Setup
        /// </summary>
		Torderel.Framework.StateModel.State IStandardEditWorkItem.State
		{
            get { return State; }
		}
	 } //class StandardEditWorkItem
}  //Torderel.Irw.SystemComponents.StandardUI.Workflow
