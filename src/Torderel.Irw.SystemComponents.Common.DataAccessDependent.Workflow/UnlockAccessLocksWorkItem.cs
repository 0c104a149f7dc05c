/*
 * Runs a single-instance work item that shows an unlock part and, on request, calls a stored
 * procedure to clean up a chosen connection. On first start it puts any recent connection id and
 * the current user name into State, then opens an SDI workspace with the part. Later starts only
 * re-show that part. The UnlockAccessLock handler runs the procedure on a cloned DatabaseInfo,
 * turns known database errors into messages and then closes the workspace.
 */
using System.Data.SqlClient;
using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.Workflow;
using System;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares;
using Torderel.Irw.SystemComponents.Data.Interface;
using TraceCategories = Torderel.Irw.SystemComponents.Common.Workflow.TraceCategories;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow
{

    /// <summary>
    /// WorkItem, um die gewählten Sperre(n) zurückzusetzen. 
    /// </summary>
    [WorkItem(WORKITEMCLASSID, Singleton = true)]
    public class UnlockAccessLocksWorkItem
        : WorkItemBase
    {
        #region constants

        /// <summary>
        /// Used both as the WorkItem attribute id and as the id of the SDI workspace created on
        /// first run.
        /// </summary>
        private const string WORKITEMCLASSID = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.UnlockAccessLocksWorkItem";

        /// <summary>
        /// Procedure run by OnUnlockAccessLock with the parameters user_name, taken from State, and
        /// connection_id, taken from the event data.
        /// </summary>
        private const string StoredProcedureNameUnlockAccessLocks = "[TORDEREL].[p_irw_OrphanedProcess_Cleanup]";

        #endregion

        #region fields

        private readonly ISqlDataAccessService sqlDataAccessService;
        /// <summary>
        /// Both are set on the first run and cleared in Dispose; later runs and RequestClose rely
        /// on them.
        /// </summary>
        private IWorkspace workspace;
        private ISmartPart unlockAccessLocksSmartPart;
        /// <summary>
        /// Fallback source of DatabaseInfo when this work item has no Context.
        /// </summary>
        private readonly IMainContextManager mainContextManager;
        /// <summary>
        /// Guards the one-time setup in RunUnlockAccessLocks; it is never reset, so a second start
        /// only re-shows the existing part.
        /// </summary>
        private bool started;
        private IExtendedSecurityManager extendedSecurityManager;


        #endregion

        #region Dependency Injection

        /// <summary>
        /// Used already during the first run to show a message when no connection id is known, and
        /// later to load message texts.
        /// </summary>
        [ServiceDependency]
        public IMessageManager MessageManager { get; set; }

        #endregion

        #region constructors/destructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="UnlockAccessLocksWorkItem"/> class.
        /// </summary>
        [InjectionConstructor]
        public UnlockAccessLocksWorkItem([ServiceDependency] ISqlDataAccessService sqlDataAccessService, [ServiceDependency] IMainContextManager mainContextManager, [ServiceDependency] IExtendedSecurityManager extendedSecurityManager)
        {
            this.sqlDataAccessService = sqlDataAccessService;
            this.mainContextManager = mainContextManager;
            this.extendedSecurityManager = extendedSecurityManager;
        }


        /// <summary>
        /// Dispose all resources.
        /// </summary>
        /// <param name="disposing">false: Called from within C'tor, 'true': 0called from <see cref="IDisposable"/></param>
        protected override void Dispose(bool disposing)
        {
            // Only the UI references are dropped, and only once; the base class disposal runs in
            // every case.
            if (disposing && !IsDisposed)
            {
                workspace = null;
                unlockAccessLocksSmartPart = null;
            }
            base.Dispose(disposing);
        }



        #endregion

        #region public methods

        /// <summary>
        /// Called when the item is started.
        /// </summary>
        protected override void OnRunStarted()
        {
            // Raised when the WorkItem is activated.
            base.OnRunStarted();

            RunUnlockAccessLocks();
        }

        /// <summary>
        /// Called when the run mode status changes.
        /// </summary>
        protected override void OnVerifyAccessPermit()
        {
            // Access to the user system is allowed within any run mode.
        }

        /// <summary>
        /// Called just before the item can be terminated.
        /// </summary>
        protected override void OnTerminated()
        {
            Tracer.Information(TraceCategories.Default, "UnlockAccessLocksWorkItem: OnTerminated");
            base.OnTerminated();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Sets up the UI once; on later calls it only shows the existing part again, unless the
        /// item is terminated or its references were cleared.
        /// </summary>
        private void RunUnlockAccessLocks()
        {
            Tracer.Information(TraceCategories.Default, "UnlockAccessLocksWorkItem: RunUnlockAccessLocks");

            if (!started)
            {
                started = true;
                // Runs before the part is created so that State already holds the connection id
                // and user name when the part is added and shown.
                VerifyLastOccuredAccessPermitException();
                SetUserToState();

                workspace = CreateSdiWorkspace(WORKITEMCLASSID);

                // Create and add parts to the workspace
                unlockAccessLocksSmartPart = SmartPartManager.AddNewSmartPart(SmartPartConstants.UnlockAccessLocksSmartPart, SmartPartConstants.UnlockAccessLocksSmartPart, this);
                RegisterTerminatingResponsibleItems(workspace, unlockAccessLocksSmartPart);
                workspace.Show(unlockAccessLocksSmartPart);

            }
            else
            {
                // activate SmartPart
                if (Status != WorkItemStatus.Terminated && workspace != null && unlockAccessLocksSmartPart != null)
                {
                    workspace.Show(unlockAccessLocksSmartPart);
                }
            }
        }

        /// <summary>
        /// Stores the user name under the shared key so the unlock handler can pass it as
        /// user_name.
        /// </summary>
        private void SetUserToState()
        {
            string nukoUser = GetNukoUser();
            State[StateConstants.User] = nukoUser;
        }

        /// <summary>
        /// Falls back to the operating system user name when the security manager returns no
        /// identity; otherwise uses the identity's short identifier cut to at most 25 characters.
        /// </summary>
        private string GetNukoUser()
        {
            var nukoUser = Environment.UserName;

            IIdentity identity = extendedSecurityManager.GetIdentity(Context);

            if (identity != null)
            {
                // For example a 30-character identifier keeps its first 25 characters, while one
                // of 25 or fewer is used unchanged; the fallback name is not shortened.
                nukoUser = identity.ShortIdentifier.Length > 25 ? identity.ShortIdentifier.Substring(0, 25) : identity.ShortIdentifier;
            }
            return nukoUser;
        }

        /// <summary>
        /// Decides whether a recently recorded connection id can be offered for unlocking; info
        /// older than ten minutes is discarded.
        /// </summary>
        private void VerifyLastOccuredAccessPermitException()
        {
            if (LastOccuredAccessPermitExceptionInfo.Time != DateTime.MinValue && 
                !string.IsNullOrEmpty(LastOccuredAccessPermitExceptionInfo.ConnectionId))
            {
                TimeSpan dif = DateTime.Now.Subtract(LastOccuredAccessPermitExceptionInfo.Time);
                // For example info recorded 4 minutes ago gives TotalMinutes 4 and is copied into
                // State, while info from 11 minutes ago is reset and not copied.
                if (dif.TotalMinutes > 10)
                {
                    ResetLastOccuredAccessPermitExceptionInfo();
                }
                else
                {
                    State["ConnectionId"] = LastOccuredAccessPermitExceptionInfo.ConnectionId;
                }
            }

            // With no connection id in State, for example after the reset above, a message is
            // shown and the setup then continues.
            if (State["ConnectionId"] == null)
            {
                MessageManager.Show(this, "Torderel.Irw.Basis.01117");
            }
        }

        private static void ResetLastOccuredAccessPermitExceptionInfo()
        {
            LastOccuredAccessPermitExceptionInfo.ConnectionId = string.Empty;
            LastOccuredAccessPermitExceptionInfo.Time = DateTime.MinValue;
        }

        #endregion

        #region event handling

        [EventSubscription(EventConstants.UnlockAccessLock, ThreadOption.UserInterface)]
        public void OnUnlockAccessLock(object sender, DataEventArgs<string> e)
        {
            // Ignores events after termination and events without arguments; e.Data is the
            // connection id to clean up.
            if (Status != WorkItemStatus.Terminated && e != null)
            {
                // Set only when the try block finishes without exception, which also happens when
                // no DatabaseInfo is available and nothing is executed; the finally block uses it
                // to show the success message.
                bool showMessageOk = false;
                try
                {
                    // Prefers the work item's own context and falls back to the main context; with
                    // neither, databaseInfo stays null.
                    var databaseInfo = Context != null ? Context.DatabaseInfo : mainContextManager.MainContext?.DatabaseInfo;

                    if (databaseInfo != null)
                    {
                        // clone required, as DatabaseInfo of MainContext or ComponentContext must not be overwritten
                        databaseInfo = databaseInfo.Clone() as DatabaseInfo;

                        // The as cast yields null if Clone returns another type, in which case the
                        // procedure is skipped.
                        if (databaseInfo != null)
                        {
                            // only a user with the necessary rights must be used
                            databaseInfo.DatabaseUser = "D_A_IRW";

                            using (SqlConnection sqlConnection = sqlDataAccessService.GetSqlConnection(databaseInfo))
                            {
                                sqlDataAccessService.ExecuteStoredProcedure(sqlConnection, StoredProcedureNameUnlockAccessLocks, 
                                    sqlDataAccessService.CreateParameter("user_name", State[StateConstants.User]), 
                                    sqlDataAccessService.CreateParameter("connection_id", e.Data));
                            }
                        }
                    }
                    showMessageOk = true;
                }
                catch (ReadDataIrwException exception)
                {
                    // Only a ReadDataIrwException with a non-empty inner message is examined; the
                    // markers are tested in order and the first one found selects the message.
                    if (exception.InnerException != null && !string.IsNullOrEmpty(exception.InnerException.Message))
                    {
                        IMessageObject msgObject = null;

                        if (exception.InnerException.Message.Contains("MUST_NOT_KILL_OWN_PROCESS"))
                        {
                            msgObject = MessageManager.GetMessageObject("Torderel.Irw.Basis.01113");
                        }
                        else if (exception.InnerException.Message.Contains("MUST_NOT_KILL_RUNNING_PROCESS"))
                        {
                            msgObject = MessageManager.GetMessageObject("Torderel.Irw.Basis.01114");
                        }
                        else if (exception.InnerException.Message.Contains("MUST_NOT_KILL_RECENTLY_ACTIVE_PROCESS"))
                        {
                            msgObject = MessageManager.GetMessageObject("Torderel.Irw.Basis.01115");
                        }
                        else if (exception.InnerException.Message.Contains("CONNECTION_MUST_HOLD_ACCESS_RIGHT"))
                        {
                            msgObject = MessageManager.GetMessageObject("Torderel.Irw.Basis.01116");
                        }
                        else
                        {
                            // An unrecognised inner message is rethrown unchanged; the finally
                            // block still closes the workspace.
                            throw;
                        }

                        if (msgObject != null)
                        {
                            System.Windows.Forms.MessageBox.Show(string.Format("{0}\n\n{1}", msgObject.Identification, msgObject.Text),
                                                            msgObject.Title, System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    if (showMessageOk)
                    {
                        IMessageObject msgObject = MessageManager.GetMessageObject("Torderel.Irw.Basis.01118");
                        System.Windows.Forms.MessageBox.Show(string.Format("{0}\n\n{1}", msgObject.Identification, msgObject.Text),
                                                            msgObject.Title, System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        // A successful cleanup of the recorded connection, compared
                        // case-insensitively, clears the recorded info so a later start does not
                        // offer it again.
                        if (!string.IsNullOrEmpty(LastOccuredAccessPermitExceptionInfo.ConnectionId) &&
                            LastOccuredAccessPermitExceptionInfo.ConnectionId.Equals(e.Data, StringComparison.OrdinalIgnoreCase))
                        {
                            ResetLastOccuredAccessPermitExceptionInfo();
                        }
                    }

                    // Runs on success, on a handled error and on a rethrow alike, so the window
                    // closes after any unlock attempt.
                    CloseShellWorkspace((IShellWorkspace)workspace);
                }
            }
        }

        /// <summary>
        /// Closes the workspace without calling the procedure; terminated items ignore the event.
        /// </summary>
        [EventSubscription(EventConstants.RequestClose, ThreadOption.UserInterface)]
        public void OnRequestClose(object sender, EventArgs e)
        {
            if (Status != WorkItemStatus.Terminated)
            {
                CloseShellWorkspace((IShellWorkspace)workspace);
            }
        }

        #endregion

    }
}
