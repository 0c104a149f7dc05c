/*
 * Allocates and releases run licenses for use-case actions. It keeps each allocated license in a
 * dictionary keyed by license id, plus a use counter for three listed ids. When the run starts, an
 * asynchronous existence check is begun for the component id from the environment service, and
 * licenseCheckRunning stays set until its callback arrives. A license-check request maps the
 * action key to a license id and reuses a held license, or waits a bounded time for that check,
 * then checks and allocates, cancelling the request with a message on failure. A terminated
 * top-level work item counts its license down and frees it at zero, while an OB change or
 * termination frees all held licenses.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.Licensing;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.AppFrame.InternalShares;

    using Torderel.Framework.Messages;

    /// <summary>
    /// LicWorkItem handles license management.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.LicWorkItem", GlobalSingleton = true)]
    public sealed class LicWorkItem : ApplicationWorkItemBase
    {
        #region Constants and Fields

        /// <summary>
        /// Maps a license id to the run license allocated for it; CheckLicense adds or replaces
        /// entries, a counter reaching zero frees and removes one, and UnCheckLicenses frees every
        /// non-null entry without removing it.
        /// </summary>
        private readonly Dictionary<string, IRunLicense> licenseManagerKeyDictionary = new Dictionary<string, IRunLicense>();
        /// <summary>
        /// Counts current users per license id; VerwaltungLicenseKeyCounterDictionary touches it
        /// only for the three ids it lists, so other licenses are freed only through
        /// UnCheckLicenses.
        /// </summary>
        private readonly Dictionary<string, uint> licenseKeyCounterDictionary = new Dictionary<string, uint>();
        private readonly ISpecificEnvironmentService environmentService;
        private readonly IKonfigurationsManagerInternal konfigurationsManager;
        private readonly ILicenseManager licenseManager;
        private readonly IMessageManager messageManager;

        /// <summary>
        /// Component id from the environment service, used as the feature key of the asynchronous
        /// existence check started in OnRunStarted.
        /// </summary>
        private string licenseCheckLicenseKey;
        /// <summary>
        /// True while that asynchronous check is pending; OnRequestLicenseCheck waits on it in a
        /// loop and OnTerminating cancels the check while it is set.
        /// </summary>
        private bool licenseCheckRunning;
        /// <summary>
        /// Context captured in OnRunStarted; when none was current then it is null and the wait
        /// loop sends nothing.
        /// </summary>
        private SynchronizationContext syncContextUi;
        #endregion Constants and Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LicWorkItem"/> class.
        /// </summary>
        /// <param name="konfigurationsManager">The <see cref="IKonfigurationsManager"/>.</param>
        /// <param name="environmentService">The <see cref="ISpecificEnvironmentService"/>.</param>
        /// <param name="messageManager">The <see cref="IMessageManager"/>.</param>
        /// <param name="licenseManager">The <see cref="ILicenseManager"/>.</param>
        [InjectionConstructor]
        public LicWorkItem([ServiceDependency] IKonfigurationsManager konfigurationsManager,
            [ServiceDependency] ISpecificEnvironmentService environmentService,
            [ServiceDependency] IMessageManager messageManager,
            [ServiceDependency] ILicenseManager licenseManager)
        {
            // The injected manager is cast to the internal interface to reach GetLicenseId;
            // construction throws InvalidCastException if the service does not implement it.
            this.konfigurationsManager = (IKonfigurationsManagerInternal)konfigurationsManager;
            this.environmentService = environmentService;
            this.messageManager = messageManager;
            this.licenseManager = licenseManager;
        }

        #endregion Constructors and Destructors

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnRunStarted()
        {
            TraceEvent.Trace("LicWorkItem: OnRunStarted");
            
            base.OnRunStarted();

            Tracer.Warning(TraceCategories.Default, "LicWorkItem started");
            // Captured here so the license-check handler can later send to this context.
            this.syncContextUi = SynchronizationContext.Current;

            // Set before the check is started, so a license request arriving before the completion
            // callback waits for it.
            this.licenseCheckRunning = true;
            this.licenseCheckLicenseKey = this.environmentService.GetSwsComponentId();
            if (!string.IsNullOrEmpty(this.licenseCheckLicenseKey))
            {
                IRunLicenseProvider runLicenseProvider = this.licenseManager.GetRunLicenseProvider();
                CheckExistenceCompleted existsCompleted = this.OnCheckExistenceCompleted;
                FeatureKey featureKey = new FeatureKey(this.licenseCheckLicenseKey);
                // The outcome is reported only through OnCheckExistenceCompleted, which clears
                // licenseCheckRunning; the state it receives is not kept.
                runLicenseProvider.CheckExistenceAsync(featureKey, existsCompleted);
            }
            else
            {
                // Without a component id no check is started, so later requests must not wait.
                this.licenseCheckRunning = false;
            }
        }

        /// <inheritdoc/>
        protected override void OnTerminating(CancelEventArgs e)
        {
            try
            {
                // Only a check still pending is cancelled; an exception from getting the provider
                // or cancelling is traced, so the licenses are still released below.
                if (this.licenseCheckRunning)
                {
                    IRunLicenseProvider runLicenseProvider = this.licenseManager.GetRunLicenseProvider();
                    runLicenseProvider.CancelAsync();
                }
            }
            catch (Exception exception)
            {
                Tracer.Error(TraceCategories.Default, exception);
            }

            // Frees every held license as the work item terminates, whether or not the cancel
            // succeeded.
            this.UnCheckLicenses("LicWorkItem terminating");
        }
        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Called when the application is launching. The license will be checked here.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">Data associated with this event.</param>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.AppFrame.RequestLicenseCheck", ThreadOption.UserInterface)]
        public void OnRequestLicenseCheck(object sender, DataEventArgs<RequestLicenseCheckEventArgs> e)
        {
            TraceEvent.Trace("LicWorkItem: OnRequestLicenseCheck beginn");
            // Requests without an action key pass through untouched, so their launch is never
            // cancelled here.
            if ((e != null) && !string.IsNullOrEmpty(e.Data.ActionKey))
            {
                using (var tracer = new TraceScope(TracingOpcodes.CheckLic, ObjectId.None, ObjectId.None, e.Data.ActionKey))
                {
                    // An action with no configured license id needs no license, and its launch
                    // goes ahead.
                    string licenseKey = this.konfigurationsManager.GetLicenseId(e.Data.ActionKey);
                    if (!string.IsNullOrEmpty(licenseKey))
                    {
                        TraceEvent.Trace("LicWorkItem: OnRequestLicenseCheck vor if (LicenseManagerKeyDictionary.ContainsKey(licenseKey)");
                        // Fast path: a license already held with a positive startup handle is
                        // reused and only its use count goes up, for example from 1 to 2 when a
                        // second use case with the same license starts; no provider call or wait
                        // happens.
                        if (this.licenseManagerKeyDictionary.ContainsKey(licenseKey) && this.licenseManagerKeyDictionary[licenseKey].Win32StartupHandle > 0)
                        {
                            this.VerwaltungLicenseKeyCounterDictionary(e.Data.ActionKey, licenseKey, VerwaltAction.Add);
                            return;
                        }
                        else
                        {
                            string checkLicenseInfo = null;
                            TraceEvent.Trace("LicWorkItem: OnRequestLicenseCheck vor while");

                            // zur Anzeige des "Spinnenaugen" Show wird nicht mehr lokal auf die Waitform zugegriffen,
                            // stattdessen wird in der ShowOnceService synchronisiert, sodass die "Spinnenaugen" zunächst
                            // geöffnet werden, wenn nötig. Aufgrund des im LicWorkItem verwendeten "Singletons" entsteht 
                            // ansonsten eine Endlosschleife.
                            SendOrPostCallback showMessage =
                            delegate
                            {
                                return;
                            };
                            if (this.syncContextUi != null)
                            {
                                TraceEvent.Trace("LicWorkItem: vor while vor syncContextUI.Send(showMessage, null)");
                                this.syncContextUi.Send(showMessage, null);
                            }

                            // Bounded wait for the existence check from OnRunStarted: the loop
                            // ends as soon as OnCheckExistenceCompleted clears
                            // licenseCheckRunning, or after 10000 iterations, and CheckLicense
                            // runs in both cases.
                            uint loopCounterCheckLicenseCompleted = 0;

                            while (this.licenseCheckRunning == true && loopCounterCheckLicenseCompleted < 10000)
                            {
                                TraceEvent.Trace("LicWorkItem: ORLC im while");
                                loopCounterCheckLicenseCompleted++;

                                // On every 100th pass, so at most 100 times over the full 10000,
                                // the empty delegate is sent to the captured context.
                                if ((loopCounterCheckLicenseCompleted % 100) == 0)
                                {
                                    if (this.syncContextUi != null)
                                    {
                                        TraceEvent.Trace("LicWorkItem: im while vor syncContextUI.Send(showMessage, null)");
                                        this.syncContextUi.Send(showMessage, null);
                                    }
                                }
                            }

                            TraceEvent.Trace("LicWorkItem: ORLC im while ende");

                            // Traces only whether the wait ended by completion or by reaching the
                            // iteration limit; the flow below is the same either way.
                            if (this.licenseCheckRunning == true)
                            {
                                TraceEvent.Trace("LicWorkItem: ende while licenseCheckRunning = true");
                            }
                            else
                            {
                                TraceEvent.Trace("LicWorkItem: ende while licenseCheckRunning = false");
                            }

                            TraceEvent.Trace("LicWorkItem: OnRequestLicenseCheck vor CheckLicense");
                            // An empty result means the license is available; any other text is
                            // the error message to show.
                            checkLicenseInfo = this.CheckLicense(licenseKey);
                            if (!string.IsNullOrEmpty(checkLicenseInfo))
                            {
                                // z.B. Messagebox
                                tracer.ExtraTrace("No License " + checkLicenseInfo);
                                // Shows the missing-license message with the error text filled in,
                                // then sets Cancel so the requesting launch is stopped.
                                this.messageManager.Show<MessageResult>(this.GetMessage(checkLicenseInfo));
                                e.Data.Cancel = true;
                                Tracer.Warning(TraceCategories.Default, "LicWorkItem: No License for " + e.Data.ActionKey);
                            }

                            tracer.Done();
                        }
                    }
                }
            }

            TraceEvent.Trace("LicWorkItem: OnRequestLicenseCheck ende");
        }

        /// <summary>
        /// Called when the main context changed. The old license will be freed here.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">Data associated with this event.</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChanged", ThreadOption.UserInterface)]
        public void OnMainContextChanged(object sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            TraceEvent.Trace("LicWorkItem: OnMainContextChanged");
            // Throws for a null argument before the context data is read.
            Guard.ArgumentNotNull(e, "e");
            // Prüfung ob OB geändert wurde
            if (e.Data.ContextChangeInfo.OBChanged)
            {
                // All held licenses are freed only when the OB part of the context changed; other
                // context changes keep them.
                this.UnCheckLicenses("MainContextChanged (OBChanged)");
            }
        }

        // bei allen UseCases zählen
        /// <summary>
        /// Called when top level work items are ending. Count down license usage in dictionary and free license when necessary.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">Data associated with this event.</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.TopLevelWorkItemTerminated", ThreadOption.UserInterface)]
        public void OnTopLevelWorkItemTerminated(object sender, EventArgs e)
        {
            // Senders that are not work items are ignored.
            var workItem = sender as WorkItemBase;

            if (workItem != null)
            {
                // Counts the finished work item's license down by one, resolving the license id
                // from its action key; at zero the license is freed.
                this.VerwaltungLicenseKeyCounterDictionary(workItem.ActionKey, null, VerwaltAction.Delete);
            }
        }

        #endregion Public Methods

        #region Methods

        /// <summary>
        /// Methode zur Prüfung der Lizenz.
        /// </summary>
        /// <param name="licenseKey">Lizenzprodukt.</param>
        /// <returns>Fehlertext bei Fehler.</returns>
        private string CheckLicense(string licenseKey)
        {
            TraceEvent.Trace("LicWorkItem: CheckLicense");

            // Starts empty, which the caller reads as success; an exception or license-server
            // message replaces it.
            string errorInfo = string.Empty;

            CheckExistenceState checkExistenceState = null;
            FeatureKey featureKey = new FeatureKey(licenseKey);
            IRunLicenseProvider runLicenseProvider = this.licenseManager.GetRunLicenseProvider();
            IRunLicense runLicense;

            // A key may be present with a null value, which is handled like a missing key.
            bool IsKeyExisted = this.licenseManagerKeyDictionary.TryGetValue(licenseKey, out runLicense);

            // Im licenseManagerKeyDictionary liegt die Lizenz zum Prüfzeitpunkt "CheckExistence"bereits vor (user bekommt zweimal spinning)
            if (!IsKeyExisted || runLicense == null)
            {
                try
                {
                    // Synchronous check, made only when no license is held for the key; an
                    // exception's message becomes the returned error and skips allocation, and a
                    // null result without exception also skips allocation and returns the empty
                    // text.
                    checkExistenceState = runLicenseProvider.CheckExistence(featureKey);
                }
                catch (Exception exception)
                {
                    errorInfo = exception.Message;
                }
            }

            // Lizenzzustand ist bestimmt worden  ZK
            if (checkExistenceState != null || runLicense != null)
            {
                // Allocates again even when a license is already held, and the returned object
                // replaces the stored one; an allocation error is read from ErrorInfo.
                runLicense = runLicenseProvider.Allocate(featureKey);
                if (runLicense.ErrorInfo != null)
                {
                    // hat einen Lizenzserverfehler
                    errorInfo = runLicense.ErrorInfo.Message;
                }

                // Add would throw for an existing key, so a key that was present, even with a null
                // value, is overwritten instead.
                if (!IsKeyExisted)
                {
                    // in Dictionary ablegen
                    this.licenseManagerKeyDictionary.Add(licenseKey, runLicense);
                }
                else
                {
                    this.licenseManagerKeyDictionary[licenseKey] = runLicense;
                }

                // ZK in Count-Dictionary
                if (runLicense.IsAllocated)
                {
                    this.VerwaltungLicenseKeyCounterDictionary(null, licenseKey, VerwaltAction.Add);
                }
            }

            return errorInfo;
        }

        /// <summary>
        /// Methode zur Freigabe alle vorhandenen Lizenzen.
        /// </summary>
        /// <param name="reason">Grund für den Aufruf.</param>
        private void UnCheckLicenses(string reason)
        {
            TraceEvent.Trace("LicWorkItem: UnCheckLicenses");
            using (TraceScope tracer = new TraceScope(TracingOpcodes.ReleaseLic, reason: reason))
            {
                // Each non-null license is freed and its counter entry dropped; the Remove action
                // changes only the counter dictionary, so this enumeration is not modified during
                // the loop.
                foreach (KeyValuePair<string, IRunLicense> pair in this.licenseManagerKeyDictionary)
                {
                    if (pair.Value != null)
                    {
                        IRunLicenseProvider runLicenseProvider = this.licenseManager.GetRunLicenseProvider();
                        runLicenseProvider.Free(pair.Value);
                        // Here the counter is addressed by the license's own feature key id rather
                        // than by the dictionary key.
                        this.VerwaltungLicenseKeyCounterDictionary(null, pair.Value.FeatureKey.Id, VerwaltAction.Remove);
                        tracer.ExtraTrace(pair.Key);
                    }
                }

                tracer.Done();
            }
        }

        /// <summary>
        /// Methode zur Ermittlung der Meldung bei fehlender Lizenz.
        /// </summary>
        /// <param name="errorInfo">LizenzFehlerText des Test.</param>
        /// <returns>message.</returns>
        private IMessageObject GetMessage(string errorInfo)
        {
            // Fetches the missing-license message by its fixed id; if it exists, the error text
            // becomes its only text parameter, and a null lookup result is returned as is.
            IMessageObject msg = this.messageManager.GetMessageObject("Torderel.Irw.Basis.10086");
            if (msg != null)
            {
                msg.SetTextParams(new object[] 
                {
                    errorInfo
                });
            }

            return msg;
        }

        /// <summary>
        /// Abschließen des Lizenctests.
        /// </summary>
        /// <param name="checkExistenceState">Zustand.</param>
        private void OnCheckExistenceCompleted(CheckExistenceState checkExistenceState)
        {
            TraceEvent.Trace("LicWorkItem: OnCheckExistenceCompleted Delegate happy");
            // Only the flag is cleared, which ends the wait loop in OnRequestLicenseCheck; the
            // check state passed in is ignored.
            this.licenseCheckRunning = false;
        }

        /// <summary>
        /// Methode zum Verwalten der Dict.
        /// </summary>
        /// <param name="p">actionKey.</param>
        /// <param name="licenseKey">licenseKey.</param>
        /// <param name="verwaltAction">verwaltAction.</param>
        private void VerwaltungLicenseKeyCounterDictionary(string p, string licenseKey, VerwaltAction verwaltAction)
        {
            // Resolves the id to count: an explicit license key wins, otherwise the action key p
            // is mapped through the configuration manager; with neither, nothing happens.
            string licenseId = null;

            if (!string.IsNullOrEmpty(p) || !string.IsNullOrEmpty(licenseKey))
            {
                if (!string.IsNullOrEmpty(licenseKey))
                {
                    licenseId = licenseKey;
                }

                if (!string.IsNullOrEmpty(p) && string.IsNullOrEmpty(licenseKey))
                {
                    licenseId = this.konfigurationsManager.GetLicenseId(p);
                }

                if (!string.IsNullOrEmpty(licenseId))
                {
                    // Only these three license ids are counted; for any other id the method does
                    // nothing.
                    if (licenseId.Equals("IRW03000") || licenseId.Equals("R0000151") || licenseId.Equals("R0000161"))
                    {
                        using (TraceScope tracer = new TraceScope(TracingOpcodes.ManageLic, reason: "LicWorkItem Management"))
                        {
                            uint licenseCounter;
                            bool exist = this.licenseKeyCounterDictionary.TryGetValue(licenseId, out licenseCounter);

                            // Add creates the entry with 1 or increments it, for example 2 becomes
                            // 3.
                            if (verwaltAction == VerwaltAction.Add)
                            {
                                if (!exist)
                                {
                                    this.licenseKeyCounterDictionary.Add(licenseId, 1);
                                    tracer.ExtraTrace("LicWorkItem Management: Neuer Eintrag im licenseKeyCounterDictionary Lizenzkey: " + licenseId);
                                }
                                else
                                {
                                    this.licenseKeyCounterDictionary[licenseId] = ++licenseCounter;
                                    tracer.ExtraTrace("LicWorkItem Management: Eintrag im licenseKeyCounterDictionary hochgezählt Lizenzkey: " + licenseId + " Count: " + licenseCounter.ToString(CultureInfo.InvariantCulture));
                                }
                            }
                            else if (VerwaltAction.Remove == verwaltAction)
                            {
                                // Remove drops the entry completely when its count is above zero,
                                // without freeing anything; UnCheckLicenses frees the license
                                // itself.
                                if (0 < licenseCounter)
                                {
                                    this.licenseKeyCounterDictionary.Remove(licenseId);
                                    tracer.ExtraTrace("LicWorkItem Management: licenseKeyCounterDictionary.Remove Key: " + licenseId);
                                }
                            }
                            else
                            {
                                // Delete decrements the count; when it reaches 0, for example
                                // after two adds and two deletes, the held license is freed and
                                // removed from the license dictionary, while the counter entry
                                // stays at 0 so a later Add raises it to 1.
                                this.licenseKeyCounterDictionary[licenseId] = --licenseCounter;
                                tracer.ExtraTrace("LicWorkItem Management: Eintrag im licenseKeyCounterDictionary vermindert Lizenzkey: " + licenseId + " Count: " + licenseCounter.ToString(CultureInfo.InvariantCulture));
                                if (licenseCounter == 0)
                                {
                                    // freigeben
                                    IRunLicenseProvider runLicenseProvider = this.licenseManager.GetRunLicenseProvider();
                                    IRunLicense runLicense;
                                    this.licenseManagerKeyDictionary.TryGetValue(licenseId, out runLicense);
                                    if (runLicense != null)
                                    {
                                        runLicenseProvider.Free(runLicense);
                                    }

                                    this.licenseManagerKeyDictionary.Remove(licenseId);
                                    tracer.ExtraTrace("LicWorkItem Management: Lizenz freigegeben: " + licenseId);
                                }
                            }

                            tracer.Done();
                        }
                    }
                }
            }
        }
        #endregion Methods

        /// <summary>
        /// Add counts a use, Delete counts one down and frees the license at zero, Remove discards
        /// the count after UnCheckLicenses freed the license.
        /// </summary>
        private enum VerwaltAction
        {
            Add,
            Delete,
            Remove
        }
    }
}
