using System;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Irw.Kernel;
using Infragistics.Win.UltraWinTabbedMdi;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Verwaltet die aktiven MainContext Instanzen der Anwendung.
    /// </summary>
    [Service(typeof(IMainContextManager), AddOnDemand = true)]
    public class MainContextManager : ServiceBase, IMainContextManager, IExtendedMainContextManager
    {
        #region Members
        private Context mainContext = null;
        private IAccessPermitBase maincontextBmjLock = null;
        /// <summary>
        /// MdiSheetManager von CodeFramework
        /// </summary>
        IMdiSheetManager mdiSheetManager;

        private IMessageManager messageManager = null;
        private IShellManager shellManager = null;
        private WorkItem shellWorkItem = null;
        
        IUseCaseLockingManager useCaseLockingManager;
        WorkItem workItem;
        #endregion

        #region Dependencies
        /// <summary>
        /// Abhängigkeit von <b>IShellManager</b>
        /// </summary>
        [ServiceDependency(Type = typeof(IShellManager))]
        public IShellManager ShellManager
        {
            set
            {
                this.shellManager = value;
            }
        }


        /// <summary>
        /// Abhängigkeit von <b>IMdiSheetManager</b>
        /// </summary>
        [ServiceDependency(Type = typeof(IMdiSheetManager))]
        public IMdiSheetManager MdiSheetManager
        {
            set
            {
                this.mdiSheetManager = value;
            }
        }

        /// <summary>
        /// Sets the use case locking manager.
        /// </summary>
        /// <value>The use case locking manager.</value>
        [ServiceDependency(Type = typeof(IUseCaseLockingManager))]
        public IUseCaseLockingManager UseCaseLockingManager
        {
            set
            {
                this.useCaseLockingManager = value;
            }
        }


        /// <summary>
        /// Sets the work item.
        /// </summary>
        /// <value>The work item.</value>
        [ServiceDependency(Type = typeof(WorkItem))]
        public WorkItem WorkItem
        {
            set
            {
                this.workItem = value;
            }
        }

        /// <summary>
        /// Abhängigkeit von <b>IMessageManager</b>
        /// </summary>
        [ServiceDependency(Type = typeof(IMessageManager))]
        public IMessageManager MessageManager
        {
            set
            {
                this.messageManager = value;
            }
        }
        
        #endregion

        #region IMainContextManager
        /// <summary>
        /// Gets or sets the main context.
        /// </summary>
        /// <value>The main context.</value>
        public Context MainContext
        {
            get { return this.mainContext; }
            set 
            {
                // Assigning an equal context is ignored, so the locking manager is not
                // re-registered and no transaction check runs. Assigning null when the field is
                // already null still enters this block and throws on the DatabaseInfo access.
                if ((mainContext == null) || (!Object.Equals(mainContext, value)))
                {
                    mainContext = value;
                    #region prüfen, ob MainContext ungebundene Transaktion hat
                    // A context that carries transaction info must not become the main context.
                    // The assert reports it, and a copy without the transaction is stored in its
                    // place.
                    if ((mainContext.DatabaseInfo != null) && (mainContext.DatabaseInfo.TransactionInfo != null))
                    {
                        TraceEvent.Assert(false, "Existing " + (mainContext.IsInActiveTransaction ? "active" : "expired") + " transaction not published");
                        mainContext = value.CloneWithoutTransaction() as Context;
                    }
                    #endregion
                    #region  update MainContext in useCaseLockingManager
                    if (useCaseLockingManager != null)
                    {
                        // The locking manager keeps its own reference under the key "MainContext",
                        // so every replacement must be registered again here.
                        useCaseLockingManager.RegisterContextObject("MainContext", mainContext);
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Initialisiert den MainContext und setzt das zu verwendende DatabaseInfoParam.
        /// <para>USAGE:</para><para><b><u>Bei der Shell Initialisierung!</u> Danach gehts weiter mit <c>ChangeMainContext()</c>/c></b></para>
        /// </summary>
        /// <param name="context">Der MainContext zum Aufsetzen.</param>
        public void InitMainContext(Context context)
        {
            Guard.ArgumentNotNull(context, "context");
            // current context empty
            MainContext = context;
        }

        /// <summary>
        /// Setzt ein neuen MainContext dort ein, wo der bestehende war. Dabei wird kein Publishing der <c>MainContextChanging</c> Events durchgeführt.
        /// </summary>
        /// <param name="newContext">the <i><b>new</b></i> context</param>
        /// <param name="closeAllMdiChilds">if set to <c>true</c> [close all mdi childs].</param>
        /// <returns>
        /// 	<c>true</c> if context succesfully modified; <c>false</c> otherwise (f.e. Cancelled)
        /// </returns>
        /// <remarks>Kann im Zusammenhang mit  Fremdmodul-Integration verwendet werden.</remarks>
        public bool Modify(Context newContext, bool closeAllMdiChilds)
        {
            Guard.ArgumentNotNull(newContext, "newContext");
            return this.ChangeOrModifyMainContext(newContext, false, closeAllMdiChilds);
        }

        /// <summary>
        /// Ersetzt den bestehenden MainContext durch eine neuen Instanz. Dabei wird kein Publishing der <c>MainContextChanging</c> Events durchgeführt.
        /// </summary>
        /// <param name="newContext">the <i><b>new</b></i> context</param>
        /// <param name="closeAllMdiChilds">if set to <c>true</c> [close all mdi childs].</param>
        /// <returns>
        /// 	<c>true</c> if context succesfully changed; <c>false</c> otherwise (f.e. Cancelled)
        /// </returns>
        /// <remarks>Kann im Zusammenhang mit  Fremdmodul-Integration verwendet werden.</remarks>
        public bool Change(Context newContext, bool closeAllMdiChilds)
        {
            Guard.ArgumentNotNull(newContext, "newContext");
            return this.ChangeOrModifyMainContext(newContext, true, closeAllMdiChilds);
        }

        /// <summary>
        /// Öffnet den aktuellen MainContext erneut, indem kurzzeitig ein anderer Context mit gleichem Datenpfad eingesetzt wird.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the main context was reopened; <c>false</c> otherwise
        /// </returns>
        public bool ReOpenMainContext()
        {
            try
            {
                // An empty or missing context is not reopened, and the method returns false.
                if ((this.MainContext != null) && !this.MainContext.IsEmpty())
                {
                    Context currentContext = this.MainContext;
                    // A different interim context with the same data path forces two real
                    // switches. This makes all modules reload and all MDI windows close, even
                    // though the final context equals the current one.
                    Context interimContext = new Context("(Irw){87007A7A-8811-4269-8048-2C28CF7B6C3E}");
                    interimContext.Datapath = this.MainContext.Datapath;
                    // True is returned only if no subscriber cancelled either switch.
                    return this.Change(interimContext, true) && this.Change(currentContext, true);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported and swallowed here, so callers only ever see false.
                UnhandledExceptionHandler.HandleException(ex, false);
            }
            return false;
        }
        #endregion IMainContextManager

        #region Private Services
        private bool ChangeOrModifyMainContext(Context newContext, bool bChange, bool closeAllMdiChilds)
        {
            // The target context is held in a field for the whole switch because the publish and
            // lock helpers read it from there, not from a parameter. The finally block clears it
            // again, even on cancel or exception.
            changeContext = newContext;
            using (TraceScope ts = new TraceScope(TracingOpcodes.ChangeOrMod, string.Format(CultureInfo.InvariantCulture, "Change: {0} CloseMdi:{1} Context:{2}", bChange, closeAllMdiChilds, changeContext)))
            {
                // The cursor is saved before the wait cursor is set, so the finally block can
                // restore it whatever path the switch takes.
                Cursor saveCursor = Cursor.Current;
                try
                {
                    ShowWaitSymbol();

                    // publish context information
                    bool isValidProcessOfChangingContext = this.PublishMainContextChanging(ts);

                    // if process of changing the context is valide - f.e. user does not cancel saving data
                    if (isValidProcessOfChangingContext)
                    {
                        // close all mdi childs, if necessary
                        if (closeAllMdiChilds)
                        {
                            // Closing the MDI windows comes after the Changing event and before
                            // the lock, so a window that refuses to close stops the switch before
                            // any lock is taken.
                            isValidProcessOfChangingContext = CloseAllMdiChilds(ts);
                        }

                        // if the process of changing the context is still valide and all mdi childs closed
                        if (isValidProcessOfChangingContext == true)
                        {
                            // check the concurrent usage of the objects loaded by the current context
                            bool hasAccessPermit = this.CheckAccessPermit(ts);

                            if (hasAccessPermit == true)
                            {
                                this.PublishMainContextChanged(bChange, ts);
                            }
                            else
                            {
                                return false;
                            }
                            return true;
                        }
                    }

                }
                finally
                {
                    // Clearing here also stops OnBestandChangedInAdvance from updating a context
                    // that is no longer being switched to.
                    changeContext = null;	// Referenz auf ChangeContext am Manager löschen (auch bei Cancel!)
                    ResetWaitSymbol(saveCursor);
                }
                // Done is reached only on the cancel paths. Both return statements inside the try
                // leave the scope without calling it.
                ts.Done();
            }

            // This is reached when the Changing event is cancelled or an MDI window stays open.
            return false;
        }

        private void ShowWaitSymbol()
        {
            // Change the status bar widgets to indicate whats going on
            if (this.ChangeShellStatusBarWaitSymbol != null)
            {
                this.ChangeShellStatusBarWaitSymbol(this, new DataEventArgs<WaitSymbolEventArgs>(new WaitSymbolEventArgs(true, "Bitte warten...")));
            }
            // Set the mouse cursor wait
            Cursor.Current = Cursors.WaitCursor;
        }

        private void ResetWaitSymbol(Cursor saveCursor)
        {
            // Restore the status bar widget set to its old glory
            if (this.ChangeShellStatusBarWaitSymbol != null)
            {
                this.ChangeShellStatusBarWaitSymbol(this, new DataEventArgs<WaitSymbolEventArgs>(new WaitSymbolEventArgs(false)));
            }
            
            // Restore the cursor
            Cursor.Current = saveCursor;
        }

        #region CheckAccessPermit
        private bool CheckAccessPermit(TraceScope ts)
        {
            ts.ExtraTrace("ChangeContext AccessPermits...");

            // set new maincontext branch lock
            try
            {
                // If no locking manager is registered, the switch goes ahead without any
                // concurrency lock.
                IWorkItemBaseLockingManager workItemContext = this.workItem.Services.Get<IWorkItemBaseLockingManager>();
                if (workItemContext != null)
                {
                    // The new lock is obtained before the old one is disposed. If acquisition
                    // throws, the previous lock is still held and the current context stays
                    // protected.
                    var newLock = workItemContext.GetNewAccessPermitBase(changeContext, "Torderel.Irw.SystemComponents.Common.IrwMainContextLock");
                    // Only one main context lock is kept at a time. Each successful switch
                    // releases the lock of the previous context.
                    if (maincontextBmjLock != null)
                    {
                        maincontextBmjLock.Dispose();
                    }
                    maincontextBmjLock = newLock;
                }
            }
            catch (AccessPermitException ape)
            {
                System.Diagnostics.Trace.WriteLine(ape.Message);
                // Message für Benutzer vorbereiten und anzeigen
                IMessageObject msg = this.messageManager.GetMessageObject("Torderel.Irw.Basis.10029");
                this.messageManager.Show(msg);

                return false;
            }

            return true;
        }
        #endregion

        #region CloseAllMdiChilds
        private bool CloseAllMdiChilds(TraceScope ts)
        {
            bool bChangeContext = true;
            //close all mdi children
            if ((this.shellManager != null) && (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null))
            {
                ts.ExtraTrace("CloseAllMdiChilds");

                bChangeContext = this.mdiSheetManager.CloseAllMdiChilds(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
                Tracer.Information(TraceCategories.Default,
                                   "MainContextManager Change: CloseAllMdiChilds bChangeContext: {0}",
                                   bChangeContext.ToString(CultureInfo.InvariantCulture));
            }
            return bChangeContext;
        }
        #endregion

        #region PublishMainContextChanging
        private bool PublishMainContextChanging(TraceScope ts)
        {
            bool bSuccess = true;
            //publish MainContextChanging for all Modules with new Context
            if ((this.MainContextChanging != null) && (mainContext != null))
            {
                ts.ExtraTrace("Publish MainContextChanging");
                // The change info describes the move from the current context to the target
                // context. PublishMainContextChanged computes it in the opposite direction.
                MainContextChangingEventArgs eventArgs = new MainContextChangingEventArgs(mainContext, changeContext, mainContext.GetContextChangeInfo(changeContext));
                this.MainContextChanging(this, new DataEventArgs<MainContextChangingEventArgs>(eventArgs));

                //wenn Publishing des Changings mit Cancel beendet wurde, dann kann MainContext nicht gewechselt werden
                if (eventArgs.Cancel == true)
                {
                    ts.ExtraTrace("MainContextChanging Canceled!");
                    if (eventArgs.MessageObject != null)
                    {
                        // hole die Shell als Parent für coole Meldung (relativ zur Shell gezeichnet)
                        if (this.shellWorkItem == null)
                        {
                            this.shellWorkItem = workItem.Services.Get(typeof(IShellWorkItem)) as WorkItem;
                        }

                        if (this.messageManager != null)
                        {
                            this.messageManager.Show(eventArgs.MessageObject);
                        }

                    }
                    Tracer.Information(TraceCategories.Default, "MainContextManager Change: eventArgs: Cancel == true");
                    bSuccess = false;
                }
            }
            return bSuccess;
        }
        #endregion

        #region PublishMainContextChanged 
        private void PublishMainContextChanged(bool bChange, TraceScope ts)
        {
            // The event args are built before the context is replaced, while mainContext still
            // holds the old value.
            MainContextChangedEventArgs eventArgs = new MainContextChangedEventArgs(changeContext, changeContext.GetContextChangeInfo(mainContext));

            if (bChange)
            {
                //new Context injizieren
                ts.ExtraTrace("Change Context with new context...");
                // On Change the field is replaced by the target instance itself. Through the
                // MainContext setter this also runs the transaction check and re-registers the
                // context with the locking manager.
                this.MainContext = changeContext;

                //Das injizieren des neuen Contextes am UseCaseLockingManager resetted automatisch alle Canceltokens im UseCaseLockingManager für den betreffenden Context (d.h. MainContext)
                //löst die bereits aufgerufenen Tasks in den Usecases (im Kontext der  UseCaseLockingManager Instanz ;) )
                this.useCaseLockingManager.ResetAllContextLocks("MainContext");
            }
            else
            {
                //existierenden Context patchen
                ts.ExtraTrace("Modifiy Context with new context...");
                // On Modify the existing instance is patched in place, so holders of the old
                // reference see the new values. Because the reference stays the same, the setter
                // and its re-registration are not used.
                this.MainContext.Set(changeContext);
                this.useCaseLockingManager.ResetAllContextLocks("MainContext");

                // PP 7699: zusätzliche aktualisieren aller WorkItems, die auf die UseCaseLockingManager angeschlossen sind.
                // HINT: Ganz wichtig: Für das MainContext "WorkItemContexts" (lt. Creditnote "klemmt" der MainContext.Set() an den WorkItemKontexten (die eigentlich KOnkurrentzkontrolle durchführen sollen)).) 
                this.useCaseLockingManager.ResetAllWorkItemContextLocks("MainContext");
            }

            // The events run in a fixed order: InAdvance, then Changed, then After. Subscribers of
            // a later event can rely on the earlier handlers having run.
            if (MainContextChangedInAdvance != null)
            {
                #region publish Event <MainContextChangedInAdvance>
                ts.ExtraTrace("Publish MainContextChangedInAdvance");
                this.MainContextChangedInAdvance(this, new DataEventArgs<MainContextChangedEventArgs>(eventArgs));
                #endregion publish Event <MainContextChangedInAdvance>
            }

            // hole die Shell als Parent für coole Meldung (relativ zur Shell gezeichnet)
            if (this.shellWorkItem == null)
            {
                this.shellWorkItem = workItem.Services.Get(typeof(IShellWorkItem)) as WorkItem;
            }

            if (this.MainContextChanged != null)
            {
                #region publish Event <MainContextChanged>
                ts.ExtraTrace("Publish MainContextChanged");
                this.MainContextChanged(this, new DataEventArgs<MainContextChangedEventArgs>(eventArgs));
                #endregion publish Event <MainContextChanged>
            }

            if (this.AfterMainContextChanged != null)
            {
                #region publish Event <AfterMainContextChanged>
                ts.ExtraTrace("Publish AfterMainContextChanged");
                this.AfterMainContextChanged(this, new DataEventArgs<MainContextChangedEventArgs>(eventArgs));
                #endregion publish Event <AfterMainContextChanged>
            }
        }
        #endregion PublishMainContextChanged
        
        #endregion

        #region internal variables
        // internal variables
        /// <summary>
        /// globale Variable für zu verwendenden Context im Änderungs/Modifikationsprozess.
        /// </summary>
        private Context changeContext = null;
        #endregion

        #region Publisher
        /// <summary>
        /// On MainContext changing - your Change or Modification can cancel this event by setting the flag "Cancel" of the event arg
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.MainContextChanging", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<MainContextChangingEventArgs>> MainContextChanging;

        /// <summary>
        /// On MainContext changed.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.MainContextChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<MainContextChangedEventArgs>> MainContextChanged;

        /// <summary>
        /// On MainContext changed. Subscriber should be disposed after publication of the event.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.AfterMainContextChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<MainContextChangedEventArgs>> AfterMainContextChanged;

        /// <summary>
        /// On MainContext changed, published before <c>MainContextChanged</c>.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.MainContextChangedInAdvance", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<MainContextChangedEventArgs>> MainContextChangedInAdvance;

        /// <summary>
        /// Topic to change the shell status bar wait symbol of the application.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.ChangeShellStatusBarWaitSymbol", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<WaitSymbolEventArgs>> ChangeShellStatusBarWaitSymbol;

        /// <summary>
        /// Aktualisiert nach einer Bestandsänderung die temporale Datenversion
        /// am Änderungs-Context und am MainContext.
        /// </summary>
        /// <param name="sender">Der Sender</param>
        /// <param name="e">Argumente</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.BestandChangedInAdvance", ThreadOption.UserInterface)]
        public void OnBestandChangedInAdvance(object sender, BestandChangedEventArgs e)
        {
            if (e != null)
            {
                // The version is updated on both contexts because an inventory change may arrive
                // during a switch, while the target context is not yet the main context.
                if (changeContext != null)
                {
                	this.changeContext.UpdateTemporalDataVersion(e.RefreshInfo);
                }


                if (mainContext != null)
                {
               	    this.mainContext.UpdateTemporalDataVersion(e.RefreshInfo);

                }

            }
        }
        
        /// <summary>
        /// Handles the RequestMainContextChange event, thrown when a change of the main context is requested
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventArgs</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.RequestMainContextChanging", ThreadOption.UserInterface)]
        public void OnRequestMainContextChange(object sender, DataEventArgs<Context> e)
        {
            Guard.ArgumentNotNull(e, "e");

            Context newContext = e.Data;
            if (newContext != null)
            {
                Tracer.Information(TraceCategories.Default, string.Format(CultureInfo.InvariantCulture, "OnRequestMainContextChange: newContext = {0}", newContext));

                // The comparison is against the current main context. If that context is still
                // null, what this call does depends on its own handling of null.
                ContextChangeInfo changeInfo = newContext.GetContextChangeInfo(this.mainContext);
                // A change of the OB or of the fiscal year start invalidates all open windows, so
                // they are closed. For any other difference the windows stay open.
                if (    changeInfo.OBChanged
                     || changeInfo.WjBeginChanged )
                {
                    // Das OB ist geändert, oder der Wirtschaftsjahrbeginn, dann MainContext komplett änder inkl. Schließen aller MDI-Fenster.
                    this.Change(newContext, true);
                    return;
                }

                // OB und WJ-Beginn sind gleich. Dann wurde es vom Backoffice aufgerufen.
                // MainContext wechseln, ohne die MDI-Fenster zu schließen.
                this.Change(newContext, false);
            }
            else
            {
                Tracer.Information(TraceCategories.Default, "OnRequestMainContextChange: newContext = null!");
            }
        }
        #endregion
    }
}
