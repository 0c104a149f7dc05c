/*
 * Before each use case launches, tests whether a configurable amount of memory could still be
 * obtained and warns or cancels. The launch check first asks for MemoryLimit and, only if that
 * fails, for MemoryLimitCritical: failing only the first shows the normal message, failing both
 * shows the critical one and cancels unless the setup allows the start. CheckMemory asks
 * MemoryFailPoint and, where that is not implemented, compares against MemAvailable from
 * /proc/meminfo. The setup comes from configuration or defaults, and the message and shell
 * managers are fetched lazily from the services.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Runtime;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.Messages;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    /// <summary>
    /// MemoryWatchWorkItem checks memory resource consumption before use case launching and logs it.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.MemoryWatchWorkItem", GlobalSingleton = true)]
    public sealed class MemoryWatchWorkItem : ApplicationWorkItemBase
    {
        #region Fields

        private IMessageManager messageManagerFld;

        private MemoryWatchWorkItemSetup setup;

        private ShellManager shellManagerFld;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets the shell setup.
        /// </summary>
        [ConfigurationDependency(typeof(MemoryWatchWorkItemSetup), NotPresentBehavior = NotPresentBehavior.CreateObject)]
        public MemoryWatchWorkItemSetup Setup
        {
            // Falls back to a default setup (100 MB limit, 50 MB critical limit, critical start
            // not allowed) if configuration injection left it unset.
            get
            {
                if (this.setup == null)
                {
                    this.setup = new MemoryWatchWorkItemSetup();
                }

                return this.setup;
            }

            set
            {
                this.setup = value;
            }
        }

        #endregion Public Properties

        #region Properties

        private IMessageManager MessageManager
        {
            get
            {
                if (this.messageManagerFld == null)
                {
                    // Fetched on first use and cached for later calls.
                    this.messageManagerFld = this.Services.Get<IMessageManager>();
                }

                return this.messageManagerFld;
            }
        }

        private ShellManager ShellManager
        {
            get
            {
                if (this.shellManagerFld == null)
                {
                    // Cast to the concrete ShellManager to read the running top-level work item
                    // count for tracing; another implementation would throw InvalidCastException.
                    this.shellManagerFld = (ShellManager)this.Services.Get<IShellManager>();
                }

                return this.shellManagerFld;
            }
        }

        #endregion Properties

        #region Public Methods and Operators

        /// <summary>
        /// Called when a use case is launching. Checks the available memory and warns or cancels the start.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">Data associated with this event.</param>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.AppFrame.UseCaseLaunching", ThreadOption.UserInterface)]
        public void OnWorkItemLaunching(object sender, DataEventArgs<UseCaseLaunchingEventArgs> e)
        {
            // A launch already cancelled by another subscriber is not checked again.
            if (e == null || e.Data == null || e.Data.Cancel)
            {
                return;
            }

            // With the defaults, if 100 MB cannot be obtained but 50 MB can, only the normal
            // message appears; if even 50 MB fails, the critical message is shown and the launch
            // is cancelled.
            if (!CheckMemory(this.Setup.MemoryLimit))
            {
                if (!CheckMemory(this.Setup.MemoryLimitCritical))
                {
                    TraceEvent.Trace(TracingOpcodes.CheckMem, this.ObjectId, ObjectId.None, "Critical memory limit reached", this.ShellManager.NumberOfRunningTopLevelWorkItems, this.Setup.MemoryLimit, this.Setup.MemoryLimitCritical);
                    this.MessageManager.Show(this, this.Setup.MessageIdCritical);

                    // Without AllowCriticalUseCaseStart the launch is cancelled after the message.
                    if (!this.Setup.AllowCriticalUseCaseStart)
                    {
                        TraceEvent.Trace(TracingOpcodes.CheckMem, this.ObjectId, ObjectId.None, "UseCaseStart canceled!");
                        e.Data.Cancel = true;
                    }
                }
                else
                {
                    TraceEvent.Trace(TracingOpcodes.CheckMem, this.ObjectId, ObjectId.None, "Memory limit reached", this.ShellManager.NumberOfRunningTopLevelWorkItems, this.Setup.MemoryLimit, this.Setup.MemoryLimitCritical);
                    this.MessageManager.Show(this, this.Setup.MessageId);
                }
            }
        }

        #endregion Public Methods and Operators

        #region Methods

        private static bool CheckMemory(int sizeInMegabytes)
        {
            MemoryFailPoint fpm = null;

            try
            {
                // Asks to reserve sizeInMegabytes and throws InsufficientMemoryException when that
                // much cannot be guaranteed; a successful reservation is released at once in
                // finally, since only the answer is needed.
                fpm = new MemoryFailPoint(sizeInMegabytes);
            }
            catch (InsufficientMemoryException exception)
            {
                TraceEvent.TraceException(exception);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.TraceExpensivePerformanceSnapshot("MemoryWatch");
                return false;
            }
            catch (NotImplementedException)
            {
                // Mono has no MemoryFailPoint: the memory the system still has available is asked instead.
                return AvailableMegabytes() >= sizeInMegabytes;
            }
            finally
            {
                if (fpm != null)
                {
                    fpm.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// The memory available to new allocations in megabytes, from /proc/meminfo (MemAvailable, in kB).
        /// </summary>
        private static long AvailableMegabytes()
        {
            foreach (string line in System.IO.File.ReadAllLines("/proc/meminfo"))
            {
                if (line.StartsWith("MemAvailable:", StringComparison.Ordinal))
                {
                    // The 13 characters of the label are cut off, then the first number is taken
                    // in kB; for example "MemAvailable:    2048000 kB" gives 2048000, which is
                    // 2000 MB.
                    return long.Parse(line.Substring(13).Trim().Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture) / 1024;
                }
            }

            return 0;
        }
        #endregion Methods
    }
}
