/*
 * Shows the current access locks of the active database in a grid and lets the user refresh the
 * list, unlock a selected lock or close the view. Loading the view and the refresh button both run
 * RefreshAccessLocksView. That method takes the database from the controller's work item context,
 * or else from the main context, and fills the binding source from the access manager. When
 * LastOccuredAccessPermitExceptionInfo names a connection, it also scrolls to and activates the
 * matching row. Unlocking goes through a registered action rather than the access manager, and
 * closing is handed to the controller.
 */
using System;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Common.Presentation;
using Torderel.Irw.SystemComponents.DataAccessDependent.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System.Linq;
using System.IO;
using TraceCategories = Torderel.Irw.SystemComponents.Common.Presentation.TraceCategories;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation
{
    [SmartPart("Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares.DisplayAccessLocksSmartPart")]
    public partial class DisplayAccessLocksView : UserControlBase, ISmartPartInfoProvider
    {
        #region Private Fields

        /// <summary>
        /// Created in the constructor after InitializeComponent and disposed and nulled in the
        /// designer's Dispose; every refresh swaps its DataSource so the grid rebinds.
        /// </summary>
        private System.Windows.Forms.BindingSource accessLocksBindingSource;

        private readonly IAccessManager accessManager;
        private readonly IMainContextManager mainContextManager;
        /// <summary>
        /// Set once in the constructor when the unlock action is locked for the main context; from
        /// then on, selection changes may not show the unlock button again.
        /// </summary>
        private bool unlockLocked = false;

        #endregion //Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAccessLocksView"/> class.
        /// </summary>
        /// <param name="mainContextManager">The main context manager.</param>
        /// <param name="useCaseLockingManager">The use case locking manager.</param>
        /// <param name="accessManager">The access manager.</param>
        [InjectionConstructor()]
        public DisplayAccessLocksView([ServiceDependency] IMainContextManager mainContextManager,
                                      [ServiceDependency] IUseCaseLockingManager useCaseLockingManager,
                                      [ServiceDependency] IAccessManager accessManager)
            : base()
        {
            this.mainContextManager = mainContextManager;
            this.accessManager = accessManager;

            InitializeComponent();

            this.SettingsContextKey = "User";

            // The grid exists only after InitializeComponent, so the binding source is created and
            // attached here; later refreshes change only its DataSource.
            accessLocksBindingSource = new System.Windows.Forms.BindingSource();
            this.extendedGridAccessLocks.DataSource = this.accessLocksBindingSource;

            // The lock check needs a main context; with none, the unlock button stays and is shown
            // or hidden by selection changes.
            if (this.mainContextManager.MainContext != null && 
                useCaseLockingManager.VerifyIAMLock("Torderel.Irw.SystemComponents.Common.DataAccessDependent.UnlockAccessLocks", this.mainContextManager.MainContext))
            {
                this.unlockLocked = true;
                this.buttonUnlock.Hide();
                this.splitContainer2.Panel2.Controls.Remove(this.buttonUnlock);
            }
        }

        #endregion //Public Constructors

        #region properties
        /// <summary>
        /// Contoller-Property
        /// </summary>
        [CreateNew()]
        public DisplayAccessLocksController Controller
        {
          get;set;
        }
        #endregion

        #region Private Methods

        private void AccessLocksView_Load(object sender, EventArgs e)
        {
            RefreshAccessLocksView();
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            RefreshAccessLocksView();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The view does not close itself; it asks the controller to raise its close event.
            Controller.OnClose();
        }

        /// <summary>
        /// Executes the unlock action for the selected lock
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonUnlock_Click(object sender, EventArgs e)
        {
            // Does nothing without a selection; with several rows selected, only the first row's
            // lock is passed on.
            if (this.extendedGridAccessLocks.Selection != null &&
                this.extendedGridAccessLocks.Selection.Rows.Count > 0)
            {
                IActionManager actionManager = this.WorkItem.Services.Get<IActionManager>();
                if (actionManager != null)
                {
                    IAction action = 
                        actionManager.GetAction("Torderel.Irw.SystemComponents.Common.DataAccessDependent.UnlockAccessLocks");
                    if (action != null)
                    {
                        WorkItemBaseActionParam wiba = 
                            new WorkItemBaseActionParam("Torderel.Irw.SystemComponents.Common.DataAccessDependent.UnlockAccessLocks");
                        // If the bound object is not an IAccessRightInfo, the action still runs
                        // but without a ConnectionId in its injected state.
                        IAccessRightInfo ari = this.extendedGridAccessLocks.Selection.Rows[0].BindedObject as IAccessRightInfo;
                        if (ari != null)
                        {
                            wiba.InjectedState.Add("ConnectionId", ari.ConnectionId.ToString());
                        }
                        // The parameter is registered under the action's name before Execute and
                        // removed in finally, so it does not stay registered when Execute throws.
                        ActionParameter actionParameter =
                            actionManager.AddNewActionParameter("Torderel.Irw.SystemComponents.Common.DataAccessDependent.UnlockAccessLocks", this, action.Target, wiba);
                        try
                        {
                            action.Execute();
                        }
                        finally
                        {
                            actionManager.RemoveActionParameter(actionParameter);
                        }
                    }
                }
            }
        }

        private void extendedGridAccessLocks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Once the unlock action is locked, the button has been removed, so a selection change
            // must not toggle it.
            if (this.unlockLocked == true)
            {
                return;
            }

            if (this.extendedGridAccessLocks.Selection != null &&
                this.extendedGridAccessLocks.Selection.Rows.Count > 0)
            {
                this.buttonUnlock.Show();
            }
            else
            {
                this.buttonUnlock.Hide();
            }
        }

        /// <summary>
        /// Refreshes the content view.
        /// </summary>
        private void RefreshAccessLocksView()
        {
            // The work item context wins and the injected main context is only a fallback; with
            // neither, the method leaves the grid and labels untouched.
            DatabaseInfo databaseInfo = null;

            // Workitem-Kontext war am WorkItem
            if (Controller.WorkItemBase != null && Controller.WorkItemBase.Context != null)
            {
                databaseInfo = Controller.WorkItemBase.Context.DatabaseInfo;
            }
            //IMainContextManager als DI injiziert wurde
            if (databaseInfo == null && mainContextManager != null && mainContextManager.MainContext != null)
            {
                databaseInfo = mainContextManager.MainContext.DatabaseInfo;
            }

            if (databaseInfo != null)
            {

                DateTime now = DateTime.Now;
                // Time of this attempt, written before loading so it changes even when loading
                // fails.
                transparentLabelRefreshTime.Text = now.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);

                // Stays false if the access manager returns null or if anything before the
                // assignment below throws; both cases clear the grid after the catch.
                bool notifyOperationsFound = false;
                try
                {
                    // For example, a Datapath of data and a DatabaseName of main show as
                    // data\main.
                    transparentLabelDataPath.Text = Path.Combine(databaseInfo.Datapath, databaseInfo.DatabaseName);

                    ServiceResultValueBase<IAccessRightInfoList> getAccessRightInfosResult =
                        accessManager.GetCurrentAccessRightInfos(databaseInfo);
                    if (getAccessRightInfosResult != null)
                    {
                        notifyOperationsFound = true;
                        accessLocksBindingSource.DataSource = getAccessRightInfosResult.Value;
                        // After binding, look for a row whose third cell equals the connection id
                        // from LastOccuredAccessPermitExceptionInfo, ignoring case, and make that
                        // row visible and active; with no match, the selection is left as it is.
                        if (!string.IsNullOrEmpty(LastOccuredAccessPermitExceptionInfo.ConnectionId))
                        {
                            GridRow gr = this.extendedGridAccessLocks
                                .GetRows()
                                .FirstOrDefault(row =>
                                    row.GridCells[2] != null &&
                                    row.GridCells[2].Value.ToString().Equals(LastOccuredAccessPermitExceptionInfo.ConnectionId, StringComparison.InvariantCultureIgnoreCase));
                            if (gr != null)
                            {
                                this.extendedGridAccessLocks.ScrollGridRowIntoView(gr);
                                this.extendedGridAccessLocks.ActiveRow = gr;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are traced, not shown; whether the grid is cleared below depends on
                    // whether notifyOperationsFound was set before the failure, so a failure in
                    // the row search keeps the loaded list.
                    Tracer.Error(TraceCategories.Default, ex);
                }

                // The label text replaces the data path so the user sees why the grid is empty.
                if (!notifyOperationsFound)
                {
                    accessLocksBindingSource.DataSource = null;
                    transparentLabelDataPath.Text = "Keine Datenbankverbindung!";
                }
                else if (accessLocksBindingSource.DataSource != null)
                {
                    // Column 0 keyed Time gets the "g" pattern, the current culture's general date
                    // with short time and no seconds.
                    GridColumn timeColumn = this.extendedGridAccessLocks.GetColumn(0, "Time");
                    timeColumn.Format = "g";
                }
            }
        }
        #endregion //Private Methods



        #region ISmartPartInfoProvider Members
        
        /// <summary>
        /// Diese Methode wird von der Shellview aufgerufen.
        /// Abhängig vom angefragten Typ kann der Context hier beschrieben werden.
        /// </summary>
        /// <param name="smartPartInfoType">Typ des anfragenden SPIP, z.B. 
        /// System.Windows.Forms.WindowSmartPartInfo</param>
        /// <returns>
        /// SmartPartInfo;
        /// </returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Delegates to the designer's provider, which holds the modal, screen-centred window
            // info and a plain info with the same title.
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// Da AccessLocks innerhalb eines Dialogs aufgerufen wird
        /// ist dies wohl vom Grundsatz her ein WindowSmartPart
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;
        
        /// <summary>
        /// Refresh
        /// </summary>
        private void FireRefreshSmartPartInfo()
        {
            // Raised only when handlers are attached.
            if (RefreshSmartPartInfo != null)
                RefreshSmartPartInfo(this, EventArgs.Empty);
        }
        
        #endregion
    }
}
