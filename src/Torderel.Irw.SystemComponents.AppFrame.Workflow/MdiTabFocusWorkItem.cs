namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;

    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.Windows.Forms.ViewBinding;

    using Infragistics.Win.UltraWinTabbedMdi;

    /// <summary>
    ///     Beim Wechsel zwischen Tabs wird der zuletzt aktive Fokus im neuen Tab
    ///     wiederhergestellt
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.MdiTabFocusWorkItem", GlobalSingleton = true)]
    public sealed class MdiTabFocusWorkItem : ApplicationWorkItemBase
    {
        /// <summary>
        /// Shellmanager.
        /// </summary>
        private readonly IShellManager shellManager;

        /// <summary>
        /// Tab des aktiven Fokus.
        /// </summary>
        private MdiTab currentActiveMdiTab;

        /// <summary>
        /// Tab des zuletzt aktiven Fokus.
        /// </summary>
        private MdiTab lastActiveMdiTab;

        /// <summary>
        /// Kontrolle für Tab in UltraMdiManager.
        /// </summary>
        private UltraTabbedMdiManager shellUltraTabbedMdiManager;

        /// <summary>
        /// Mapping von MdiTab (Key) auf aktiv eingestelltes Control (Value).
        /// </summary>
        private readonly Dictionary<MdiTab, Control> mdiDictionary = new Dictionary<MdiTab, Control>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MdiTabFocusWorkItem"/> class.
        /// </summary>
        /// <param name="shellManager">
        /// Shellmanager.
        /// </param>
        [InjectionConstructor]
        public MdiTabFocusWorkItem([ServiceDependency] IShellManager shellManager)
        {
            this.shellManager = shellManager;
        }

        /// <summary>
        ///     Event des WorkItems bei Beenden des WorkItems
        /// </summary>
        protected override void OnTerminated()
        {
            if (this.shellUltraTabbedMdiManager != null)
            {
                this.shellUltraTabbedMdiManager.TabSelecting -= this.OnMdiTabSelecting;
                this.shellUltraTabbedMdiManager.TabSelected -= this.OnMdiTabSelected;
                this.shellUltraTabbedMdiManager = null;
            }

            this.lastActiveMdiTab = null;
            this.currentActiveMdiTab = null;
            this.mdiDictionary.Clear();

            base.OnTerminated();
        }

        /// <summary>
        ///     Benachrichtigung, dass die Shell vollständig initialisiert ist
        /// </summary>
        /// <param name="sender">
        ///     Der Sender des Events
        /// </param>
        /// <param name="e">
        ///     Die Event-Parameter
        /// </param>
        [EventSubscription("topic://Torderel.Irw.Kernel.ShellInitCompleted", ThreadOption.UserInterface)]
        public void OnShellInitCompleted(object sender, EventArgs e)
        {
            // Event wiring is skipped if the work item was terminated or has not started running,
            // so no handlers are attached to a dead instance.
            if (this.Status != WorkItemStatus.Terminated && this.IsRunStarted)
            {
                // The manager is read from the non-public "ultraTabbedMdiManager" field of the
                // workspace. If that field is missing, tab focus tracking stays off.
                this.shellUltraTabbedMdiManager = GetUltraTabbedMdiManagerFromMdiWorkspace(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
                if (this.shellUltraTabbedMdiManager != null)
                {
                    this.shellUltraTabbedMdiManager.TabSelecting += this.OnMdiTabSelecting;
                    this.shellUltraTabbedMdiManager.TabSelected += this.OnMdiTabSelected;
                    // TabClosed is subscribed here but not removed in OnTerminated, unlike the
                    // other two handlers.
                    this.shellUltraTabbedMdiManager.TabClosed += this.OnMdiTabClosed;
                }
            }
        }

        /// <summary>
        /// Handler für OnMdiTabSelected.
        /// </summary>
        /// <param name="sender">
        /// Quelle des Events.
        /// </param>
        /// <param name="e">
        /// Event-Parameter.
        /// </param>
        private void OnMdiTabSelected(object sender, MdiTabEventArgs e)
        {
            // Records the new tab so that the next TabSelecting can capture its focus as the last
            // tab.
            this.currentActiveMdiTab = e.Tab;
            this.EnsureFocusOfMdiTab(this.currentActiveMdiTab);
        }

        /// <summary>
        /// Handler für OnMdiTabSelecting.
        /// </summary>
        /// <param name="sender">
        /// Quelle des Events.
        /// </param>
        /// <param name="e">
        /// Event-Parameter.
        /// </param>
        private void OnMdiTabSelecting(object sender, CancelableMdiTabEventArgs e)
        {
            // Focus is captured only for selections that have not already been cancelled. The tab
            // being left is the one recorded by the previous TabSelected.
            if (!e.Cancel)
            {
                this.lastActiveMdiTab = this.currentActiveMdiTab;
                this.CaptureLastActiveMdiTabToDictionary(this.lastActiveMdiTab);
            }
        }

        /// <summary>
        /// Handler für OnMdiTabClosed.
        /// </summary>
        /// <param name="sender">
        /// Quelle des Events.
        /// </param>
        /// <param name="e">
        /// Event-Parameter.
        /// </param>
        private void OnMdiTabClosed(object sender, MdiTabEventArgs e)
        {
            // Dropping closed tabs keeps the dictionary from holding their forms and controls.
            if (this.mdiDictionary.ContainsKey(e.Tab))
            {
                this.mdiDictionary.Remove(e.Tab);
            }
        }

        /// <summary>
        /// Aktiv eingestelltes Control aktuell gewohltem MdiTab zuordnen.
        /// </summary>
        /// <param name="mdiTab">
        /// Gewählter MdiTab.
        /// </param>
        private void CaptureLastActiveMdiTabToDictionary(MdiTab mdiTab)
        {
            if (mdiTab != null && mdiTab.Form != null)
            {
                // Nothing is stored when no control has focus, so an earlier entry for this tab
                // stays in effect.
                Control control = UserControlBase.FindFocusedControl(mdiTab.Form);
                if (control != null)
                {
                    if (this.mdiDictionary.ContainsKey(mdiTab))
                    {
                        this.mdiDictionary[mdiTab] = control;
                    }
                    else
                    {
                        this.mdiDictionary.Add(mdiTab, control);
                    }
                }
            }
        }

        /// <summary>
        /// Dem MdiTab zugeordnetes Control wieder aktiv einstellen.
        /// </summary>
        /// <param name="mdiTab">
        /// Gewählter MdiTab.
        /// </param>
        private void EnsureFocusOfMdiTab(MdiTab mdiTab)
        {
            if (mdiTab != null && mdiTab.Form != null && this.mdiDictionary.ContainsKey(mdiTab))
            {
                Control control = this.mdiDictionary[mdiTab];
                // Controls without a parent, for example removed or disposed ones, are skipped.
                // Focus is set through the container's ActiveControl, not through Focus().
                if (control != null && control.Parent != null)
                {
                    IContainerControl containerControl = control.Parent.GetContainerControl();
                    if (containerControl != null && containerControl.ActiveControl != control)
                    {
                        containerControl.ActiveControl = control;
                    }
                }
            }
        }

        /// <summary>
        /// Tabcontrol holen.
        /// </summary>
        /// <param name="mdiWorkspace">
        /// Workspace.
        /// </param>
        /// <returns>
        /// TabControl des MdiWorkspace.
        /// </returns>
        private static UltraTabbedMdiManager GetUltraTabbedMdiManagerFromMdiWorkspace(IMdiWorkspace mdiWorkspace)
        {
            UltraTabbedMdiManager ultraTabbedMdiManager = null;

            if (mdiWorkspace != null)
            {
                FieldInfo fieldInfo = mdiWorkspace.GetType().GetField("ultraTabbedMdiManager", BindingFlags.Instance | BindingFlags.NonPublic);
                if (fieldInfo != null)
                {
                    ultraTabbedMdiManager = fieldInfo.GetValue(mdiWorkspace) as UltraTabbedMdiManager;
                }
            }

            return ultraTabbedMdiManager;
        }
    }
}
