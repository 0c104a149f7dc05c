/*
 * Listens for key releases on the shell main window and turns Ctrl+Alt+Shift combinations into
 * diagnostics features. F12 runs the diagnostics cockpit action and F10 runs the control explorer
 * work item, but only while diagnostics are unlocked. Other keys pressed with the three modifiers
 * feed two typed-sequence buffers: one opens the mini-dump form, and the other forces a
 * system-information exception. Diagnostics are unlocked in the test container, or when an unlock
 * file beside the entry assembly names the current user; the same check drives the cockpit
 * action's status and target. Key handlers are attached at run start and for each new shell, and
 * detached when a shell closes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// CI-WorkItem for diagnostics addon.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.DiagnosticsWorkItem", GlobalSingleton = true)]
    [ActionContext("Application")]
    public sealed class DiagnosticsWorkItem : ApplicationWorkItemBase
    {
        /// <summary>
        /// Name of unlock file to unlock the diagnostics cockpit
        /// </summary>
        private const string DiagnosticsUnlockFile = "Diagnostics.unlock";

        /// <summary>
        /// The action that calls the diagnostics cockpit
        /// </summary>
        private const string DiagnosicsCockpitAction = @"Torderel.Irw.Application.DiagnosticsCockpit";

        private readonly IWorkItemManager workItemManager;
        private IShellWorkspace shellWorkspace;

        /// <summary>
        /// Cached result of the last unlock-file parse. It is valid only together with
        /// unlockFileLastWriteTime, which decides when the file is read again.
        /// </summary>
        private bool diagnosticsUnlocked;
        /// <summary>
        /// Saving the PressedKey so that MiniDump form called only after the all keys are pressed
        /// </summary>
        private string savedKeysMiniDump = String.Empty;

        /// <summary>
        /// Saving the PressedKey so that SysInfo form called only after the all keys are pressed
        /// </summary>
        private string savedKeysSysInfo = String.Empty;

        /// <summary>
        /// Lastdate of unlock file last write time
        /// </summary>
        private DateTime unlockFileLastWriteTime = DateTime.MinValue;

        [global::Torderel.Framework.ObjectBuilder.InjectionConstructor]
        public DiagnosticsWorkItem([global::Torderel.Framework.ServiceModel.ServiceDependency] IWorkItemManager workItemManager)
        {
            this.workItemManager = workItemManager;
        }

        #region Overrides of WorkItemBase

        /// <summary>
        /// Called when the item is running for the first time
        /// </summary>
        protected override void OnRunStarted()
        {
            // Hooks the shell that already exists when the work item runs; shells created
            // afterwards are hooked through OnShellWorkspaceCreated.
            shellWorkspace = Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;
            if (shellWorkspace != null)
            {
                var form = shellWorkspace.MainWindow.PlatformObject as Form;
                if (form != null)
                {
                    AttachToKeyUpEvent(shellWorkspace);
                }
            }
            else
            {
                Tracer.Critical(TraceCategories.Default, "Shell workspace is null!");
            }
            base.OnRunStarted();
        }
        #endregion Overrides of WorkItemBase

        private void AttachToKeyUpEvent(IShellWorkspace workspace)
        {
            var form = workspace.MainWindow.PlatformObject as Form;
            if (form != null)
            {
                // KeyPreview lets the form receive key events before the focused child control
                // does, so the shortcuts work wherever the focus is.
                form.KeyPreview = true;
                form.KeyUp += OnFormKeyUp;
            }
        }

        private void DetachFromKeyUpEvent(IShellWorkspace workspace)
        {
            var form = workspace.MainWindow.PlatformObject as Form;
            if (form != null)
            {
                form.KeyPreview = true;
                // Removing a handler that was never attached has no effect, so closing a shell
                // this item did not hook changes nothing.
                form.KeyUp -= OnFormKeyUp;
            }
        }

        private void OnFormKeyUp(object sender, KeyEventArgs e)
        {
            // The unlock check runs after the key test, so the unlock file is consulted only for
            // these exact combinations. While locked, F12 and F10 fall through to the sequence
            // buffers below.
            if (e.Shift && e.Alt && e.Control && e.KeyCode == Keys.F12 && IsDiagnosticsUnlocked())
            {
                IAction action = ActionManager.GetAction(DiagnosicsCockpitAction);
                if (action != null)
                {
                    action.Execute();
                }
            }
            else if (e.Shift && e.Alt && e.Control && e.KeyCode == Keys.F10 && IsDiagnosticsUnlocked())
            {
                WorkItem item = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsControlExplorerWorkItem");
                if (item != null)
                {
                    item.Run();
                }
            }
            else if (!CheckMiniDump(e))
            {
                // Both buffers see every modified key unless the mini-dump sequence has just
                // completed, so the two sequences are tracked in parallel.
                CheckSysInfo(e);
            }
        }

        private bool CheckMiniDump(KeyEventArgs e)
        {
            if (e.Shift && e.Alt && e.Control)
            {
                // KeyValue is cast to a character, so the top-row digit keys add '1', '0' and '6',
                // and letter keys add their upper-case letter. Numeric-keypad digits produce other
                // characters and break the sequence.
                savedKeysMiniDump += (char)e.KeyValue;
                var formShouldBeLaunched = false;
                // The buffer is compared with the expected prefix for its length. A wrong key
                // clears the buffer without keeping that key, so the sequence must restart from
                // its first key. Example: 1, 0, 0, 6 builds "1", "10", "100", "1006" and opens the
                // form, while 1, 1 gives "11", which clears the buffer.
                switch (savedKeysMiniDump.Length)
                {
                    case 1:
                        if (!savedKeysMiniDump.Equals("1", StringComparison.OrdinalIgnoreCase))
                            savedKeysMiniDump = String.Empty;
                        break;
                    case 2:
                        if (!savedKeysMiniDump.Equals("10", StringComparison.OrdinalIgnoreCase))
                            savedKeysMiniDump = String.Empty;
                        break;
                    case 3:
                        if (!savedKeysMiniDump.Equals("100", StringComparison.OrdinalIgnoreCase))
                            savedKeysMiniDump = String.Empty;
                        break;
                    // The buffer is cleared in both branches at length four, so it never grows
                    // past four characters.
                    case 4:
                        if (savedKeysMiniDump.Equals("1006", StringComparison.OrdinalIgnoreCase))
                        {
                            formShouldBeLaunched = true;
                            savedKeysMiniDump = String.Empty;
                        }
                        else
                            savedKeysMiniDump = String.Empty;
                        break;
                }
                if (!formShouldBeLaunched)
                    return false;

                var miniDumpForm = new MiniDumpForm();
                // ShowDialog blocks the key handler until the form closes, and the finally block
                // disposes the form even if showing it throws.
                try
                {
                    miniDumpForm.ShowDialog();
                }
                finally
                {
                    miniDumpForm.Dispose();
                }
                return true;
            }
            return false;
        }

        private bool CheckSysInfo(KeyEventArgs e)
        {
            if (e.Shift && e.Alt && e.Control)
            {
                savedKeysSysInfo += (char)e.KeyValue;
                var generateException = false;
                // Same prefix scheme in three steps, compared ignoring case: S, Y, S builds "S",
                // "SY", "SYS", which matches "Sys"; any other key at any step clears the buffer.
                switch (savedKeysSysInfo.Length)
                {
                    case 1:
                        if (!savedKeysSysInfo.Equals("S", StringComparison.OrdinalIgnoreCase))
                            savedKeysSysInfo = String.Empty;
                        break;
                    case 2:
                        if (!savedKeysSysInfo.Equals("Sy", StringComparison.OrdinalIgnoreCase))
                            savedKeysSysInfo = String.Empty;
                        break;
                    case 3:
                        if (savedKeysSysInfo.Equals("Sys", StringComparison.OrdinalIgnoreCase))
                        {
                            generateException = true;
                            savedKeysSysInfo = String.Empty;
                        }
                        else
                            savedKeysSysInfo = String.Empty;
                        break;
                }
                if (generateException)
                {
                    // Nothing is thrown here; the exception object is passed straight to
                    // UnhandledExceptionHandler.
                    UnhandledExceptionHandler.HandleException(new SysInfoException("Manuell erzeugte Exception um das Speichern der System-Informationen zu erzwingen."), false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prüft, ob die Diagnose-Funktionen freigeschaltet sind.
        /// </summary>
        /// <returns></returns>
        private bool IsDiagnosticsUnlocked()
        {
            // The test container bypasses the unlock file entirely.
            return (ApplicationInstance.IsTestContainer || CheckDiagnosticsCockpitUnlocked());
        }

        /// <summary>
        /// Event subscription, which is executed when the new shell workspace is created.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Created", ThreadOption.UserInterface)]
        public void OnShellWorkspaceCreated(object sender, WorkspaceEventArgs e)
        {
            // The sender carries the workspace; a sender of any other type is ignored.
            var workspace = sender as IShellWorkspace;
            if (workspace != null)
            {
                AttachToKeyUpEvent(workspace);
            }
        }

        /// <summary>
        /// Event subscription, which is executed when a shell workspace instance is closed.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closed", ThreadOption.UserInterface)]
        public void OnShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            var workspace = sender as IShellWorkspace;
            if (workspace != null)
            {
                DetachFromKeyUpEvent(workspace);

                Tracer.Verbose(TraceCategories.Default, String.Format(CultureInfo.InvariantCulture, "ShellWorkspace closed Key:{0}", workspace.Key));
            }
        }

        /// <summary>
        /// Executed when the action is invoked.
        /// </summary>
        [ActionTarget(DiagnosicsCockpitAction)]
        public void OnActionTargetDiagnosticsCockpit()
        {
            // The target repeats the status check, so executing the action directly does nothing
            // while diagnostics are locked.
            if (!ApplicationInstance.IsTestContainer && !CheckDiagnosticsCockpitUnlocked())
            {
                return;
            }

            var workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsCockpitWorkItem") as WorkItemBase;
            if (workItem != null)
            {
                workItem.Run();
            }
        }

        /// <summary>
        /// Action status route for the action.
        /// </summary>
        /// <param name="result">Structure containing action status information.</param>
        [ActionStatus(DiagnosicsCockpitAction)]
        public void OnActionStatusDiagnosticsCockpit(CommandStatusQueryResult result)
        {
            if (result != null)
            {
                // While locked the action is hidden as well as disabled, so it is not offered at
                // all.
                if (ApplicationInstance.IsTestContainer || CheckDiagnosticsCockpitUnlocked())
                {
                    result.Executable = true;
                    result.Visible = true;
                }
                else
                {
                    result.Executable = false;
                    result.Visible = false;
                }
            }
        }

        /// <summary>
        /// Überprüft, ob der Diagnose-Cockpit freigeschaltet ist.
        /// Die Freischaltung erfolgt über eine Unlock Datei.
        /// </summary>
        /// <returns>True, wenn der Diagnose-Cockpit freigeschaltet ist.</returns>
        private bool CheckDiagnosticsCockpitUnlocked()
        {
            #region Datei Abfrage prüfen
            // Any failure in path handling or file access is logged and reported as locked.
            var ok = false;
            try
            {
                var entryAssembly = Assembly.GetEntryAssembly();
                // GetEntryAssembly can return null when the process was not started from a managed
                // executable; the cockpit then stays locked.
                if (entryAssembly != null)
                {
                    var path = Path.Combine(Path.GetDirectoryName(entryAssembly.Location), DiagnosticsUnlockFile);
                    if (File.Exists(path))
                    {
                        var writeTime = File.GetLastWriteTime(path);
                        // The file is parsed only when its last write time differs from the cached
                        // one, and the MinValue starting value forces the first read. If the file
                        // disappears, false is returned but the cached flag and time are kept, so
                        // a file restored with the same write time is not parsed again.
                        if (!unlockFileLastWriteTime.Equals(writeTime))
                        {
                            diagnosticsUnlocked = CheckDiagnosticsUnlockUserId(File.ReadAllText(path));
                            unlockFileLastWriteTime = writeTime;
                        }
                        ok = diagnosticsUnlocked;
                    }
                }
            }
            catch (Exception ex)
            {
                RealTimeTraceHelpers.DumpException(ex, this);
            }

            return ok;
            #endregion Datei Abfrage prüfen
        }

        /// <summary>
        /// Überprüft den in der Unlock Datei angegebenen Benutzer ID
        /// </summary>
        /// <param name="unlockFileContent">Inhalt der Datei</param>
        /// <returns>True, wenn der aktuelle User den Diagnose-Cockpit nutzen kann.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Vergleich lässt sich nicht mit ToUpper bewerkstelligen")]
        private static bool CheckDiagnosticsUnlockUserId(String unlockFileContent)
        {
            if (!String.IsNullOrEmpty(unlockFileContent))
            {
                // Entries are compared whole and ignoring case, with no trimming. "UserA;UserB"
                // unlocks UserB, but a trailing line break or a space after the semicolon makes
                // that entry fail to match. UnlockAllUsers in any position unlocks every user.
                var userIDs = unlockFileContent.Split(';');
                foreach (var userID in userIDs)
                    if (userID.Equals("UnlockAllUsers", StringComparison.OrdinalIgnoreCase) || userID.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase))
                        return true;
            }
            return false;
        }
    }
}
