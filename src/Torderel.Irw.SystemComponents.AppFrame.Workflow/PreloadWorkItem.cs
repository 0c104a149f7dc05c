/*
 * Preloads plug-ins and libraries listed in configuration, so that later use finds them already
 * loaded or already read into memory. The work item starts a BackgroundWorker either when its run
 * starts or when the shell-init-completed event arrives, depending on the setup. The worker walks
 * the packages that match the application profile and the current derivat, loading plug-ins and
 * loading or reading DLLs. When an idle batch size is configured, plug-ins are queued into a
 * locked list instead, and the Windows Forms Idle handler drains that list a few at a time on the
 * UI thread. Loaded plug-ins are activated afterwards in a batch, and termination cancels the
 * worker and waits for it. The setup classes turn deserialized XML objects, whose values are all
 * strings, into typed settings with defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Utility;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow {
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The work item has a lot of responsibilities.")]
    [WorkItem("Torderel.Irw.AppFrame.PreloadWorkItem", GlobalSingleton = true)]
    public sealed class PreloadWorkItem : ApplicationWorkItemBase {
        /// <summary>
        /// Read chunk size for unmanaged DLL reads, 32 KiB (32768 bytes), used when the setup's
        /// ReadBufferSize is 0.
        /// </summary>
        private const int DefaultBufferSize = 1024 * 32;
        /// <summary>
        /// Plug-ins waiting for idle-time loading; the worker thread adds to it and the UI-thread
        /// idle handler drains it, both under a lock on the list itself.
        /// </summary>
        private readonly List<PreloadPlugInSetup> preloadPlugInIdleList = new List<PreloadPlugInSetup>();
        /// <summary>
        /// Running totals for the worker's "Finished" trace line; they accumulate across packages
        /// rather than per package.
        /// </summary>
        private short backgroundDllPreloadCounter;

        private short backgroundPlugInPreloadCounter;
        private BackgroundWorker backgroundPreloader;
        private IConfigurationManager configurationManagerFld;
        private string currentDerivat;
        private ISpecificEnvironmentService environmentServiceFld;
        /// <summary>
        /// Numbers each idle batch in its trace scope name, for example "IdlePreload 3".
        /// </summary>
        private short idlePreloadCounter;
        /// <summary>
        /// Set whenever a plug-in load was attempted, even if it threw, so the completion handler
        /// knows to call ActivatePlugIns once for the deferred activations.
        /// </summary>
        private bool needActivatePlugIns;
        private IPlugInManager plugInManagerFld;
        private PreloadWorkItemSetup setup;
        /// <summary>
        /// Set by the shell-init event and read by the idle handler when
        /// LoadPlugInsOnShellInitCompleted holds idle loading back.
        /// </summary>
        private bool shellInitCompleted;
        private DateTime startTime;
        private IStopWatchManager stopWatchManagerFld;
        /// <summary>
        /// Spans the whole background run: created in RunPreloader, traced by the worker and
        /// loaders, and closed and cleared in the completion handler; it stays null when no package
        /// matched.
        /// </summary>
        private TraceScope? traceScope;

        #region Dependencies

        /// <summary>
        /// Each dependency below is resolved from Services on first access and cached in its field
        /// for later calls.
        /// </summary>
        private IPlugInManager PlugInManager {
            get {
                if (plugInManagerFld == null)
                    plugInManagerFld = Services.Get<IPlugInManager>();
                return plugInManagerFld;
            }
        }

        private IConfigurationManager ConfigurationManager {
            get {
                if (configurationManagerFld == null)
                    configurationManagerFld = Services.Get<IConfigurationManager>();
                return configurationManagerFld;
            }
        }

        private ISpecificEnvironmentService EnvironmentService {
            get {
                if (environmentServiceFld == null)
                    environmentServiceFld = Services.Get<ISpecificEnvironmentService>();
                return environmentServiceFld;
            }
        }

        private IStopWatchManager StopWatchManager {
            get {
                if (stopWatchManagerFld == null)
                    stopWatchManagerFld = Services.Get<IStopWatchManager>();
                return stopWatchManagerFld;
            }
        }

        #endregion

        /// <summary>
        /// Missing configuration is ignored, so the field can stay null; the work item checks the
        /// field rather than this getter to tell "not configured" apart from the defaults the
        /// getter would create.
        /// </summary>
        [ConfigurationDependency(typeof(PreloadWorkItemSetup), NotPresentBehavior = NotPresentBehavior.Ignore)]
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "Well, should only be written by the configuration.")]
        public PreloadWorkItemSetup Setup {
            get { return setup == null ? (setup = new PreloadWorkItemSetup()) : setup; }
            set { setup = value; }
        }

        protected override void OnRunStarted() {
            // Must come before RunPreloader, because IsDerivatRelevant compares every derivate
            // list against this value.
            currentDerivat = EnvironmentService.GetComponentIdDerivat();
            // The field is checked rather than Setup, so with no configuration nothing preloads;
            // when OnShellInitCompleted is true, the start is left to the shell event handler.
            if (setup != null && !setup.OnShellInitCompleted) {
                RunPreloader();
            }
            base.OnRunStarted();
        }

        protected override void OnTerminating(CancelEventArgs args) {
            // Detached first so that the DoEvents loop below cannot run idle batches while the
            // worker is shutting down.
            System.Windows.Forms.Application.Idle -= OnApplicationIdle;
            if (backgroundPreloader != null && backgroundPreloader.IsBusy) {
                // The worker's completion is delivered through the UI message loop, so messages
                // are pumped until IsBusy clears instead of blocking the UI thread.
                backgroundPreloader.CancelAsync();
                while (backgroundPreloader.IsBusy)
                    System.Windows.Forms.Application.DoEvents();
            }
            base.OnTerminating(args);
        }

        [EventSubscription("topic://Torderel.Irw.Kernel.ShellInitCompleted", ThreadOption.UserInterface)]
        public void OnShellInitCompleted(object sender, EventArgs e) {
            // Recorded even when this event does not start the preloader, because the idle handler
            // may be waiting for it.
            shellInitCompleted = true;
            if (setup != null && setup.OnShellInitCompleted) {
                RunPreloader();
            }
        }

        private void RunPreloader() {
            // Nothing is started, and the Idle handler is not attached, unless at least one
            // package matches the current profile and derivat.
            if (CheckPreload()) {
                traceScope = new TraceScope(TracingOpcodes.Preload, ObjectId.None, "Preloading...");
                if (StopWatchManager.Enabled)
                    startTime = StopWatchManager.CaptureTime(false);
                backgroundPreloader = new BackgroundWorker();
                backgroundPreloader.DoWork += BackgroundPreloaderDoWork;
                backgroundPreloader.RunWorkerCompleted +=
                    BackgroundPreloaderRunWorkerCompleted;
                // Needed for CancelAsync in OnTerminating; without it, cancelling throws.
                backgroundPreloader.WorkerSupportsCancellation = true;
                backgroundPreloader.RunWorkerAsync();
                // Attached on the UI thread alongside the worker, so that plug-ins the worker
                // queues can be loaded between UI messages.
                System.Windows.Forms.Application.Idle += OnApplicationIdle;
            }
        }

        private void OnApplicationIdle(object sender, EventArgs e) {
            // Same as "not held back, or shell init already done"; until then, queued plug-ins
            // wait in the list.
            if (!setup.LoadPlugInsOnShellInitCompleted ||
                (setup.LoadPlugInsOnShellInitCompleted && shellInitCompleted))
            {
                // The lock is held for the whole batch, so the worker's Add calls block until the
                // batch has finished.
                lock (preloadPlugInIdleList)
                if (preloadPlugInIdleList.Count > 0) {
                    idlePreloadCounter++;
                    using (
                        var scope = new TraceScope(TracingOpcodes.Preload,
                            "IdlePreload " + idlePreloadCounter))
                    {
                        var pluginsToRemove = new List<PreloadPlugInSetup>();
                        bool pluginWasLoaded = false;
                        int counter = 0;
                        // Every visited entry is removed, but only entries actually loaded count
                        // toward the batch size. Example with OnIdlePreloadPlugInCount 2 and list
                        // [A already loaded, B, C, D]: A is dropped uncounted, B and C load, the
                        // loop breaks after C, and D waits for the next idle event.
                        foreach (PreloadPlugInSetup plugin in preloadPlugInIdleList) {
                            // An irrelevant derivat, an empty reference or an already loaded
                            // plug-in skips loading, yet the entry still goes to pluginsToRemove
                            // below.
                            if (IsDerivatRelevant(plugin.Derivate) &&
                                !string.IsNullOrEmpty(plugin.PlugInRef) &&
                                    !PlugInManager.IsPlugInLoaded(plugin.PlugInRef))
                            {
                                try {
                                    scope.ExtraTrace(plugin.PlugInRef);
                                    Tracer.Information(TraceCategories.Default,
                                        "PreloadWorkItem preloading PlugIn " +
                                        plugin.PlugInRef);
                                    // Activation is deferred so that the whole batch is activated
                                    // by a single ActivatePlugIns call.
                                    LoadPlugIn(plugin.PlugInRef, false);
                                    pluginWasLoaded = true;
                                }
                                catch (Exception ex) {
                                    scope.Error(ex);
                                    Tracer.Error(TraceCategories.Default, ex);
                                }
                                // Set even when the load threw, so the completion handler still
                                // attempts activation.
                                needActivatePlugIns = true;
                                counter++;
                            }
                            pluginsToRemove.Add(plugin);
                            if (counter == setup.OnIdlePreloadPlugInCount) {
                                break;
                            }
                        }
                        // Removal happens after the loop, because removing from the list while the
                        // foreach enumerates it would throw.
                        foreach (PreloadPlugInSetup plugin in pluginsToRemove) {
                            preloadPlugInIdleList.Remove(plugin);
                        }
                        // Activates only when at least one load in this batch succeeded; a batch
                        // where every load failed skips it.
                        if (pluginWasLoaded) {
                            try {
                                scope.ExtraTrace("ActivatePlugIns");
                                PlugInManager.ActivatePlugIns(false);
                            }
                            catch (Exception ex) {
                                scope.Error(ex);
                                Tracer.Error(TraceCategories.Default, ex);
                            }
                        }
                        // Once the list is empty and the worker has finished queuing, the handler
                        // detaches itself, so idle events stop costing anything.
                        if (preloadPlugInIdleList.Count == 0 &&
                            (backgroundPreloader == null || !backgroundPreloader.IsBusy)) {
                            System.Windows.Forms.Application.Idle -= OnApplicationIdle;
                        }
                        scope.Done();
                    }
                }
            }
        }

        /// <summary>
        /// With the worker started from the UI thread, this runs there. It performs the deferred
        /// plug-in activation and closes the run's trace scope.
        /// </summary>
        private void BackgroundPreloaderRunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            if (needActivatePlugIns) {
                try {
                    // One activation covers every plug-in the worker loaded, since LoadPlugIn was
                    // called with activate false.
                    PlugInManager.ActivatePlugIns(false);
                }
                catch (Exception ex) {
                    if (traceScope != null)
                        traceScope.Value.Error(ex);
                    Tracer.Error(TraceCategories.Default, ex);
                }
            }

            // Aufraeumen
            if (traceScope != null) {
                // Done, then Dispose, then null; clearing the field stops later idle-batch loads
                // from tracing into a closed scope.
                traceScope.Value.Done();
                traceScope.Value.Dispose();
                traceScope = null;
            }

            if (StopWatchManager.Enabled) {
                // Logs the elapsed time since RunPreloader and whether the run was cancelled.
                StopWatchManager.WriteElapsedTimeToFile(startTime,
                    "PreloadWorkItem finished Canceled:" + e.Cancelled + " ");
            }
        }

        /// <summary>
        /// Runs on the worker thread. Cancellation is checked before each package and before each
        /// direct plug-in load and DLL, so a cancel takes effect at the next item.
        /// </summary>
        private void BackgroundPreloaderDoWork(object sender, DoWorkEventArgs e) {
            foreach (PreloadPackageSetup package in setup.Packages) {
                if (backgroundPreloader.CancellationPending) {
                    if (traceScope != null)
                        traceScope.Value.ExtraTrace("Cancelled");
                    e.Cancel = true;
                    return;
                }
                // Profile matching is exact and case-sensitive, unlike the derivate match; a
                // disabled package is skipped here even though CheckPreload counted it.
                if (package.ApplicationProfile.Equals(ApplicationInstance.Profile)
                     && IsDerivatRelevant(package.Derivate)
                     && package.Enabled)
                {
                    // Preload PlugIns
                    foreach (PreloadPlugInSetup plugIn in package.PlugIns) {
                        // With a positive idle batch size, each plug-in of a matching package is
                        // queued without any filtering and no plug-in is loaded on this thread;
                        // the idle handler applies the filters later.
                        if (setup.OnIdlePreloadPlugInCount > 0) {
                            lock (preloadPlugInIdleList)
                                preloadPlugInIdleList.Add(plugIn);
                            continue;
                        }
                        if (backgroundPreloader.CancellationPending) {
                            e.Cancel = true;
                            return;
                        }
                        // Ist ein PlugIn angegeben?
                        if (IsDerivatRelevant(plugIn.Derivate) &&
                            !string.IsNullOrEmpty(plugIn.PlugInRef) &&
                                !PlugInManager.IsPlugInLoaded(plugIn.PlugInRef))
                        {
                            try {
                                if (traceScope != null)
                                    traceScope.Value.ExtraTrace("PlugIn " + plugIn.PlugInRef);
                                Tracer.Information(TraceCategories.Default,
                                    "PreloadWorkItem preloading PlugIn " + plugIn.PlugInRef);
                                // Counted before loading, so a plug-in whose load throws still
                                // appears in the "Finished" total.
                                backgroundPlugInPreloadCounter++;
                                LoadPlugIn(plugIn.PlugInRef, false);
                            }
                            catch (Exception ex) {
                                if (traceScope != null)
                                    traceScope.Value.Error(ex);
                                Tracer.Error(TraceCategories.Default, ex);
                            }
                            // Tells the completion handler to activate; as in the idle handler, it
                            // is set whether or not the load succeeded.
                            needActivatePlugIns = true;
                        }
                    }

                    // Preload Dlls
                    foreach (PreloadDllSetup dll in package.Dlls) {
                        if (backgroundPreloader.CancellationPending) {
                            e.Cancel = true;
                            return;
                        }
                        // Counted when relevant, even if neither Load nor Read is set and nothing
                        // is done with the file.
                        if (IsDerivatRelevant(dll.Derivate) && !string.IsNullOrEmpty(dll.Dll)) {
                            backgroundDllPreloadCounter++;
                            // Load takes precedence: when both flags are set, the DLL is only
                            // loaded and never read.
                            if (dll.Load) {
                                try {
                                    LoadDll(dll.Dll, dll.LoadExFlag, dll.Managed, dll.Resources);
                                }
                                catch (Exception ex) {
                                    if (traceScope != null)
                                        traceScope.Value.Error(ex);
                                    Tracer.Error(TraceCategories.Default, ex);
                                }
                            }
                            else if (dll.Read) {
                                try {
                                    ReadDll(dll.Dll, dll.Managed);
                                }
                                catch (Exception ex) {
                                    if (traceScope != null)
                                        traceScope.Value.Error(ex);
                                    Tracer.Error(TraceCategories.Default, ex);
                                }
                            }
                        }
                    }

                    // Written after each matching package, with the totals so far; two matching
                    // packages with 3 and 2 plug-ins give "3 PlugIns", then "5 PlugIns".
                    if (traceScope != null) {
                        traceScope.Value.ExtraTrace("Finished " +
                            backgroundPlugInPreloadCounter + " PlugIns, " +
                            backgroundDllPreloadCounter + " Dll´s");
                    }
                }
            }
        }

        /// <summary>
        /// A plug-in name that is null or empty is ignored.
        /// </summary>
        private void LoadPlugIn(string plugInName, bool activate) {
            if (!string.IsNullOrEmpty(plugInName)) {
                // Searches for the configuration context in which a PlugInSetup named plugInName
                // can be read, so that the plug-in is loaded with its own configuration; the
                // result of the read is discarded.
                IConfigurationContext cc = ConfigurationManager.FindConfigurationContext(
                    cntxt => {
                        PlugInSetup dummy;
                        return ConfigurationManager.TryRead(out dummy, plugInName, cntxt);
                    });
                if (cc != null) {
                    PlugInManager.LoadPlugIn(cc, plugInName);
                }
                else {
                    // Without such a context, the plug-in manager resolves the name on its own.
                    PlugInManager.LoadPlugIn(plugInName);
                }

                // The calls in this class pass false and activate plug-ins in one batch
                // afterwards.
                if (activate) {
                    PlugInManager.ActivatePlugIns();
                }
            }
        }

        /// <summary>
        /// Errors from the managed branch (missing file, bad image) propagate to the caller's
        /// catch; an unmanaged load failure is only traced.
        /// </summary>
        private void LoadDll(string dll, uint loadExFlag, bool managed, bool loadResources) {
            if (!string.IsNullOrEmpty(dll)) {
                if (managed) {
                    // Load a managed dll
                    if (traceScope != null)
                        traceScope.Value.ExtraTrace("DllManaged " + dll);

                    //In der Windows GAC wird normal directory basierend geladen
                    //Folgendes Format wird unterstuetzed:
                    //GAC:Microsoft.XMLDiffPatch, Version=1.0.2722.24307, Culture=neutral, PublicKeyToken=31bf3856ad364e35
                    System.Reflection.Assembly resourceAssembly;
                    if (dll.StartsWith("GAC:", StringComparison.Ordinal)) {
                        // Strips the four-character "GAC:" prefix and loads the rest as an
                        // assembly display name; any other value is treated as a file path for
                        // LoadFrom.
                        resourceAssembly = System.Reflection.Assembly.Load(dll.Substring(4));
                    } else {
                        resourceAssembly = System.Reflection.Assembly.LoadFrom(dll);
                    }
                    
                    if (loadResources && resourceAssembly != null) {
                        //evaluate resources in assembly
                        string[] resources = resourceAssembly.GetManifestResourceNames();
                        // Removes the ".resources" suffix to get the base name ResourceManager
                        // expects, for example "App.Strings.resources" becomes "App.Strings".
                        const int resSuffix = 10; // ".resources".Length
                        foreach (string resource in resources) {
                            System.Resources.ResourceManager assemblyResourceManager =
                                new System.Resources.ResourceManager(
                                resource.Substring(0, (resource.Length - resSuffix)),
                                resourceAssembly);
                            // Force a load of the resource set
                            assemblyResourceManager.GetResourceSet(
                                Thread.CurrentThread.CurrentCulture,
                                true, false);
                        }
                    }
                    Tracer.Information(TraceCategories.Default,
                        "PreloadWorkItem preloading(load) managed dll " + dll);
                    return;
                }
                // Otherwise try to load it as an unmanaged dll
                IntPtr handle = NativeMethods.LoadLibraryEx(dll, IntPtr.Zero, loadExFlag);

                if (handle != IntPtr.Zero) {
                    if (traceScope != null) {
                        traceScope.Value.ExtraTrace("DllUnmanaged " + dll +
                            " flag:" + loadExFlag);
                    }
                    Tracer.Information(TraceCategories.Default,
                        "PreloadWorkItem preloading(load) unmanaged dll " + dll + " flag:" + loadExFlag);
                } else {
                    // Read right after the call; NativeMethods stores the error per thread, so
                    // this is the error of the load just made on the worker thread.
                    uint errorcode = NativeMethods.GetLastError();
                    if (traceScope != null) {
                        traceScope.Value.ExtraTrace("ErrorDllUnmanaged " + dll +
                            " flag:" + loadExFlag + " " + errorcode);
                    }
                    Tracer.Information(TraceCategories.Default,
                        "PreloadWorkItem failed to preload(load) unmanaged dll " + dll +
                        " flag:" + loadExFlag + " lastError:" + errorcode);
                }
            }
        }

        /// <summary>
        /// "Read" means getting the file into memory without using its content: managed files go
        /// through LoadFile, and unmanaged files are read to the end and the bytes discarded.
        /// </summary>
        private void ReadDll(string dll, bool managed) {
            if (!string.IsNullOrEmpty(dll)) {
                if (managed) {
                    if (traceScope != null)
                        traceScope.Value.ExtraTrace("Read managed dll " + dll);
                    Tracer.Information(TraceCategories.Default,
                        "PreloadWorkItem preloading(read) managed dll " + dll);
                    //! HINWEIS: LoadFile wird hier verwendet, da es eine abhaengige als
                    //           SourceCode verfuegung gestellte browserbasierte Hilfeloesung
                    //           mitliefert welche die GAC verschmutzt
                    System.Reflection.Assembly.LoadFile(dll);
                }
                else {
                    if (traceScope != null)
                        traceScope.Value.ExtraTrace("Read unmanaged dll " + dll);
                    Tracer.Information(TraceCategories.Default,
                        "PreloadWorkItem preloading(read) unmanaged dll " + dll);
                    // Read the first DefaultBufferSize Bytes
                    int readSize = DefaultBufferSize;
                    // A configured size replaces the 32 KiB default; 0, which is also what a
                    // missing attribute becomes, keeps the default.
                    if (setup.ReadBufferSize != 0) {
                        readSize = setup.ReadBufferSize;
                    }
                    byte[] buffer = new Byte[readSize];
                    var br = File.OpenRead(dll);
                    try {
                        //! HINWEIS: FileStream.Read arbeitet nicht dann das komplette File eingelesen
                        //           wird, welches fuer das vorladen von Dll´s aber noetig ist!
                        int counter;
                        BinaryReader br2 = new BinaryReader(br);
                        // Reads repeat while each read fills the whole buffer and stop at the
                        // first short read. Example: an 81920-byte file with a 32768-byte buffer
                        // reads 32768, 32768, then 16384 and stops.
                        do {
                            counter = br2.Read(buffer, 0, readSize);
                        } while (readSize <= counter);
                    }
                    finally {
                        // Closing the file stream here also releases the BinaryReader's underlying
                        // stream.
                        br.Dispose();
                    }
                }
            }
        }


        /// <summary>
        /// Decides only whether to start the worker: true if any package matches the profile and
        /// the derivat, without looking at Enabled or at whether the package lists anything.
        /// </summary>
        private bool CheckPreload() {
            if (setup != null) {
                foreach (PreloadPackageSetup package in setup.Packages) {
                    if (package.ApplicationProfile.Equals(ApplicationInstance.Profile) &&
                        IsDerivatRelevant(package.Derivate)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// An empty attribute, or an unknown current derivat, counts as relevant to every derivat.
        /// Otherwise the attribute is a semicolon list matched case-insensitively: "AB;CD" with
        /// current "cd" is relevant, "AB" is not. Tokens are not trimmed, so " CD" does not match
        /// "CD".
        /// </summary>
        private bool IsDerivatRelevant(string derivateAttribute) {
            if (!string.IsNullOrEmpty(derivateAttribute) &&
                !string.IsNullOrEmpty(currentDerivat)) {
                string[] derivatTokens = derivateAttribute.Split(';');
                foreach (string derivCode in derivatTokens) {
                    if (derivCode.Equals(currentDerivat, StringComparison.OrdinalIgnoreCase)) {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The loader calls of the unmanaged preload. Off Windows (Mono) a library is loaded with
        /// dlopen, which fails for a Windows DLL; the failure is then reported as ERROR_MOD_NOT_FOUND.
        /// </summary>
        private static class NativeMethods {
            /// <summary>
            /// Mapped from any dlopen failure, because dlopen reports no Windows error code.
            /// </summary>
            private const uint ErrorModNotFound = 126;
            /// <summary>
            /// The value passed to dlopen for immediate symbol resolution.
            /// </summary>
            private const int RtldNow = 2;
            private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

            /// <summary>
            /// Kept per thread so that a load on one thread cannot overwrite the error another
            /// thread is about to read.
            /// </summary>
            [ThreadStatic]
            private static uint lastError;

            /// <summary>
            /// Loads the library; returns its handle, or zero when it cannot be loaded (the cause is
            /// then given by <see cref="GetLastError"/>).
            /// </summary>
            internal static IntPtr LoadLibraryEx(string fileName, IntPtr file, uint flags) {
                IntPtr handle;
                if (IsWindows) {
                    handle = Win32LoadLibraryEx(fileName, file, flags);
                    // Captured immediately, because SetLastError on the import stores the Win32
                    // error only until another marshalled call overwrites it.
                    lastError = (uint)System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    return handle;
                }
                try {
                    handle = DlOpen(fileName, RtldNow);
                }
                catch (DllNotFoundException) {
                    // Thrown when libdl.so.2 itself cannot be found; it is then treated like a
                    // failed library load.
                    handle = IntPtr.Zero;
                }
                // 0 on success, so an earlier failure on this thread is not reported again.
                lastError = handle == IntPtr.Zero ? ErrorModNotFound : 0;
                return handle;
            }

            /// <summary>The error of the last <see cref="LoadLibraryEx"/> on this thread.</summary>
            internal static uint GetLastError() {
                return lastError;
            }

            [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "LoadLibraryEx", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
            private static extern IntPtr Win32LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);

            [System.Runtime.InteropServices.DllImport("libdl.so.2", EntryPoint = "dlopen")]
            private static extern IntPtr DlOpen(string fileName, int flags);
        }
    }

    //
    // PreloadDllSetup.cs
    //

    
    [ConfigurationSerializable(typeof(PreloadDllSetupXml), UseTokenReplacer = true)]
    public sealed class PreloadDllSetup {
        #region ctor

        /// <summary>
        /// Defaults: read but do not load, unmanaged, no resource preload, and loader flag 8.
        /// </summary>
        public PreloadDllSetup() {
            Dll = string.Empty;
            Derivate = string.Empty;
            Read = true;
            Load = false;
            LoadExFlag = 8;
            Managed = false;
            Resources = false;
        }

        public PreloadDllSetup(object data) : this(data, null, null) {
        }
        /// <summary>
        /// Applies the same defaults, then overrides them from a PreloadDllSetupXml; any other type
        /// of data leaves the defaults. A null data argument is rejected by the guard.
        /// </summary>
        public PreloadDllSetup(object data, ITokenReplacer tokenReplacer,
            object tokenProviderContext) {
            Guard.ArgumentNotNull(data, "data");
            // defaults
            Dll = string.Empty;
            Derivate = string.Empty;
            Read = true;
            Load = false;
            LoadExFlag = 8;
            Managed = false;
            Resources = false;

            PreloadDllSetupXml dataXml = data as PreloadDllSetupXml;
            if (dataXml != null) {
                // Only the DLL path goes through token replacement; the attribute values are used
                // as read.
                Dll = tokenReplacer != null ? 
                    tokenReplacer.ReplaceTokens(dataXml.Dll, tokenProviderContext) :
                    dataXml.Dll;
                Derivate = dataXml.Derivate;
                // A null string converts to false, and text other than "true" or "false" (in any
                // case) throws FormatException.
                Read = Convert.ToBoolean(dataXml.Read,
                    CultureInfo.InvariantCulture);
                Load = Convert.ToBoolean(dataXml.Load,
                    CultureInfo.InvariantCulture);
                Managed = Convert.ToBoolean(dataXml.Managed,
                    CultureInfo.InvariantCulture);
                Resources = Convert.ToBoolean(dataXml.Resources,
                    CultureInfo.InvariantCulture);
                // A missing or empty attribute keeps the default flag 8, while a non-numeric value
                // throws.
                if (!string.IsNullOrEmpty(dataXml.LoadExFlag)) {
                    LoadExFlag = Convert.ToUInt32(dataXml.LoadExFlag,
                        CultureInfo.InvariantCulture);
                }

            }
        }

        #endregion

        #region Properties
        public string Dll { get; set; }
        public bool Read { get; set; }
        public bool Load { get; set; }
        public uint LoadExFlag { get; set; }
        public bool Managed { get; set; }
        public bool Resources { get; set; }
        public string Derivate { get; set; }
        #endregion
    }

    //
    // PreloadDllSetupXml.cs
    //

    

    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("dll")]
    [XmlSerializerAssembly]
    public sealed class PreloadDllSetupXml {
        /// <summary>
        /// Preset strings make a missing read attribute mean "true" and a missing load attribute
        /// mean "false"; managed and loadExFlag stay null, which the typed class turns into false
        /// and flag 8.
        /// </summary>
        public PreloadDllSetupXml() {
            Dll = string.Empty;
            Read = true.ToString().ToLower(CultureInfo.InvariantCulture);
            Load = false.ToString().ToLower(CultureInfo.InvariantCulture);
            Derivate = string.Empty;
            Resources = false.ToString().ToLower(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The element's text content is the DLL path or "GAC:" display name, and the settings are
        /// attributes.
        /// </summary>
        [System.Xml.Serialization.XmlText()]
        public string /* xs:string */ Dll {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("read")]
        public string Read /* xs:boolean */  {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("load")]
        public string Load /* xs:boolean */  {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("loadExFlag")]
        public string LoadExFlag /* xs:unsignedInt */  {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("managed")]
        public string Managed /* xs:boolean */  {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("resources")]
        public string Resources /* xs:boolean */  {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("derivate")]
        public string Derivate /* xs:string */  {
            get;
            set;
        }
    }

    //
    // PreloadPackageSetup.cs
    //

    
    [ConfigurationSerializable(typeof(PreloadPackageSetupXml), UseTokenReplacer = true)]
    public sealed class PreloadPackageSetup {
        /// <summary>
        /// Filled only by the XML constructor and exposed through read-only properties; callers can
        /// still change the list contents.
        /// </summary>
        private readonly List<PreloadPlugInSetup> plugIns = new List<PreloadPlugInSetup>();
        private readonly List<PreloadDllSetup> dlls = new List<PreloadDllSetup>();

        #region ctor

        /// <summary>
        /// A package with no settings applies to the empty profile and is enabled.
        /// </summary>
        public PreloadPackageSetup() {
            ApplicationProfile = string.Empty;
            Derivate = string.Empty;
            Enabled = true;
        }

        public PreloadPackageSetup(object data) : this(data, null, null) {}
 
        public PreloadPackageSetup(object data, ITokenReplacer tokenReplacer, object tokenProviderContext) {
            Guard.ArgumentNotNull(data, "data");
            // defaults
            ApplicationProfile = string.Empty;
            Derivate = string.Empty;
            Enabled = true;

            PreloadPackageSetupXml dataXml = data as PreloadPackageSetupXml;
            // Dlls, profile, derivate and enabled are read whether or not a plugIns array is
            // present.
            if (dataXml != null) {
                // PlugIns
                if (dataXml.PlugIns != null) {
                    // Each entry is converted with the same token replacer, so plug-in and DLL
                    // setups resolve tokens in the same context.
                    foreach (var plugIn in dataXml.PlugIns) {
                        plugIns.Add(new PreloadPlugInSetup(plugIn, tokenReplacer, tokenProviderContext));
                    }
                }
                // Dlls
                if (dataXml.Dlls != null) {
                    foreach (var dll in dataXml.Dlls) {
                        dlls.Add(new PreloadDllSetup(dll, tokenReplacer, tokenProviderContext));
                    }
                }

                // Taken as read, so a missing attribute leaves null here rather than the empty
                // default.
                ApplicationProfile = dataXml.ApplicationProfile;
                Derivate = dataXml.Derivate;
                // Only a non-empty value changes Enabled; an absent attribute leaves packages
                // enabled.
                if (!string.IsNullOrEmpty(dataXml.Enabled)) {
                    Enabled = Convert.ToBoolean(dataXml.Enabled, CultureInfo.InvariantCulture);
                }
            }
        }

        #endregion

        #region Properties

        public List<PreloadPlugInSetup> PlugIns {
            get { return plugIns; }
        }

        public List<PreloadDllSetup> Dlls {
            get { return dlls; }
        }

        public string ApplicationProfile { get; set; }
        public string Derivate { get; set; }
        public bool Enabled { get; set; }

        #endregion
    }

    //
    // PreloadPackageSetupXml.cs
    //


    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("preloadPackage")]
    [XmlSerializerAssembly]
    public sealed class PreloadPackageSetupXml {

        /// <summary>
        /// Serialized as a plugIns element wrapping plugInRef elements; if the wrapper is missing,
        /// the array stays null, which the typed constructor accepts.
        /// </summary>
        [XmlArray("plugIns")]
        [XmlArrayItem("plugInRef")]
        public PreloadPlugInSetupXml[] PlugIns /* pluginRefColl */  {
            get;
            set;
        }

        [XmlArray("dlls")]
        [XmlArrayItem("dll")]
        public PreloadDllSetupXml[] Dlls /* dllColl */  {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("applicationProfile")]
        public string /* xs:string */ ApplicationProfile {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("derivate")]
        public string Derivate /* xs:string */  {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("enabled")]
        public string Enabled /* xs:boolean */  {
            get;
            set;
        }

        public PreloadPackageSetupXml() {}
    }

    //
    // PreloadPlugInSetupXml.cs
    //

    [Serializable()]
    [XmlSerializerAssembly]
    [System.Xml.Serialization.XmlRootAttribute("plugInRef")]
    public sealed class PreloadPlugInSetupXml {

        /// <summary>
        /// Empty defaults mean a plugInRef element with no text gives an empty reference, which the
        /// loaders skip.
        /// </summary>
        public PreloadPlugInSetupXml() {
            PlugInRef = string.Empty;
            Derivate = string.Empty;
        }

        /// <summary>
        /// The element's text content is the plug-in name, and derivate is an attribute.
        /// </summary>
        [System.Xml.Serialization.XmlText()]
        public string /* xs:string */ PlugInRef {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("derivate")]
        public string Derivate /* xs:string */  {
            get;
            set;
        }
    }

    //
    // PreloadWorkItemSetup.cs
    //
    
    [ConfigurationSerializable(typeof(PreloadWorkItemSetupXml), UseTokenReplacer = true)]
    public sealed class PreloadWorkItemSetup {
        /// <summary>
        /// Holds the packages despite its name; the Packages property returns this list.
        /// </summary>
        private readonly List<PreloadPackageSetup> plugIns = new List<PreloadPackageSetup>();

        #region ctor

        /// <summary>
        /// Here LoadPlugInsOnShellInitCompleted is left at false, so idle loading is not held back
        /// until shell init.
        /// </summary>
        public PreloadWorkItemSetup() {
            OnShellInitCompleted = false;
            ReadBufferSize = 0;
            OnIdlePreloadPlugInCount = 0;
        }

        public PreloadWorkItemSetup(object data) : this(data, null, null) {}

        /// <summary>
        /// Unlike the other setup classes, null data is allowed and yields the defaults. All
        /// attributes are read only when a packages array exists; without one, every setting keeps
        /// its default.
        /// </summary>
        public PreloadWorkItemSetup(object data, ITokenReplacer tokenReplacer, object tokenProviderContext) {
            // defaults
            OnShellInitCompleted = false;
            ReadBufferSize = 0;
            OnIdlePreloadPlugInCount = 0;
            // By default, idle-time plug-in loading waits for the shell-init event.
            LoadPlugInsOnShellInitCompleted = true;
            if (data != null) {
                PreloadWorkItemSetupXml dataXml = data as PreloadWorkItemSetupXml;
                if (dataXml != null && dataXml.Packages != null) {
                    foreach (var plugIn in dataXml.Packages) {
                        plugIns.Add(new PreloadPackageSetup(plugIn, tokenReplacer, tokenProviderContext));
                    }
                    if (!string.IsNullOrEmpty(dataXml.OnShellInitCompleted)) {
                        OnShellInitCompleted = Convert.ToBoolean(dataXml.OnShellInitCompleted,
                            CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(dataXml.LoadPlugInsOnShellInitCompleted)) {
                        LoadPlugInsOnShellInitCompleted = Convert.ToBoolean(dataXml.LoadPlugInsOnShellInitCompleted,
                            CultureInfo.InvariantCulture);
                    }
                    // Convert.ToInt32 turns a missing attribute (null) into 0, which selects the
                    // 32 KiB default read size; text that is not a number throws.
                    ReadBufferSize = Convert.ToInt32(dataXml.ReadBufferSize,
                        CultureInfo.InvariantCulture);
                    // A positive count moves every plug-in to idle-time loading in batches of that
                    // size; 0 keeps loading on the worker thread.
                    if (!string.IsNullOrEmpty(dataXml.OnIdlePreloadPlugInCount)) {
                        OnIdlePreloadPlugInCount = Convert.ToInt32(dataXml.OnIdlePreloadPlugInCount,
                            CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        #endregion

        #region Properties

        public List<PreloadPackageSetup> Packages {
            get { return plugIns; }
        }

        public bool OnShellInitCompleted { get; set; }

        public bool LoadPlugInsOnShellInitCompleted { get; set; }

        public int ReadBufferSize { get; set; }

        public int OnIdlePreloadPlugInCount { get; set; }

        #endregion
    }
    
    
    //
    // PreloadWorkItemSetupXml.cs
    //

    [Serializable()]
    [XmlSerializerAssembly]
    [System.Xml.Serialization.XmlRootAttribute("preloadWorkItemSetup", Namespace="http://xml.torderel.de/Irw/Application/WorkItems/v01")]
    public sealed class PreloadWorkItemSetupXml {
        /// <summary>
        /// Serialized as a preloadPackages element wrapping preloadPackage elements.
        /// </summary>
        [XmlArray("preloadPackages")]
        [XmlArrayItem("preloadPackage")]
        public PreloadPackageSetupXml[] /* tns:preloadPackageColl */ Packages {
            get;
            set;
        }

        /// <summary>
        /// All attributes are kept as strings and converted by PreloadWorkItemSetup, which treats
        /// null or empty values as "use the default".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("onShellInitCompleted")]
        public string OnShellInitCompleted /* xs:boolean */ {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("loadPlugInsOnShellInitCompleted")]
        public string LoadPlugInsOnShellInitCompleted /* xs:boolean */ {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("readBufferSize")]
        public string /* xs:int */ ReadBufferSize {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("onIdlePreloadPlugInCount")]
        public string OnIdlePreloadPlugInCount /* xs:int */  {
            get;
            set;
        }
    }
    
    
    //
    // PreloadPlugInSetup.cs
    //
    
    [ConfigurationSerializable(typeof(PreloadPlugInSetupXml), UseTokenReplacer = true)]
    public sealed class PreloadPlugInSetup {

        #region ctor

        public PreloadPlugInSetup() {
            PlugInRef = string.Empty;
            Derivate = string.Empty;
        }

        public PreloadPlugInSetup(object data) : this(data, null, null) {}
        
        /// <summary>
        /// Takes PlugInRef and Derivate from a PreloadPlugInSetupXml as they are; data of any other
        /// type leaves the empty defaults, and null is rejected by the guard.
        /// </summary>
        public PreloadPlugInSetup(object data, ITokenReplacer tokenReplacer,
            object tokenProviderContext) {
            Guard.ArgumentNotNull(data, "data");
            // defaults
            PlugInRef = string.Empty;
            Derivate = string.Empty;

            PreloadPlugInSetupXml dataXml = data as PreloadPlugInSetupXml;
            if (dataXml != null) {
                PlugInRef = dataXml.PlugInRef;
                Derivate = dataXml.Derivate;
            }
        }

        #endregion

        #region Properties
        public string PlugInRef { get; set; }
        public string Derivate { get; set; }
        #endregion
    }

}
