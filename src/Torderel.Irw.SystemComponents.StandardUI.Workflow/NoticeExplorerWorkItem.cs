/*
 * Hosts a notes panel as a dockable tool window that opens on the right, unpinned, and switches
 * its content between a notice smart part and an empty placeholder smart part. Each smart part is
 * created on first use, cached in a field and reused until termination clears it. Two actions
 * route to this work item: one shows or activates the window, the other toggles it; their status
 * handlers enable them only while the use case is active. When ReactToVisibleAction is false, both
 * action handlers do nothing, and if it is already false when the run starts, the work item also
 * unregisters itself as target and status provider for both actions. The empty view's text is
 * written to shared State under a fixed key before the placeholder is shown.
 */
using System;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    [TypeOptimizer]
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.NoticeExplorerWorkItem")]
    [ActionContext("WorkItem")]
    public sealed class NoticeExplorerWorkItem : ToolWindowExplorerWorkItemBase, INoticeExplorerWorkItem
    {
        #region PrivateVariables

        /// <summary>
        /// Used only in RunNoticeExplorer to unregister this work item from its two actions.
        /// </summary>
        private readonly IExtendedActionManager extendedActionManager;
        /// <summary>
        /// Resolves a resource key into a presentation whose Text becomes the empty view's text.
        /// </summary>
        private readonly IExtendedPresentationManager extendedPresentationManager;
        /// <summary>
        /// Created by ShowEmptyView on first use and reused afterwards; cleared on termination.
        /// </summary>
        private ISmartPart emptySmartPart;
        /// <summary>
        /// Created by ShowNoticeSmartPart on first call and reused; while set, RunNoticeExplorer
        /// and the visibility handler reapply its button settings.
        /// </summary>
        private INoticeSmartPart noticeSmartPart;

        #endregion

        #region Constructors

        [InjectionConstructor]
        public NoticeExplorerWorkItem([ServiceDependency] IExtendedActionManager extendedActionManager, [ServiceDependency] IExtendedPresentationManager extendedPresentationManager)
        {
            this.DefaultPresentationKey = "View.NotePanel";
            this.DefaultPresentationKeyResourceDataHandler = "Torderel.Framework.Resources.CommonResources";
            this.DefaultPresentationKeyIconResourceDataHandler = "Torderel.Irw.Basis.SystemComponents.StandardUI";
            //Standort der ToolWindow festlegen
            this.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Right;

            this.extendedActionManager = extendedActionManager;
            this.extendedPresentationManager = extendedPresentationManager;

            //ToolWindow soll am Anfang nicht fixiert sein!
            this.IsToolWindowInitialPinned = false;
        }

        #endregion

        //......................................................PUBLIC SECTION.........................................................
        #region PublicProperties

        private bool reactToVisibleAction = true;
        /// <summary>
        /// Checked by both action handlers before they act, and by RunNoticeExplorer when the run
        /// starts; setting it to false after the run starts silences the handlers but leaves the
        /// action registrations in place.
        /// </summary>
        public bool ReactToVisibleAction
        {
            get { return reactToVisibleAction; }
            set { reactToVisibleAction = value; }
        }

        #endregion

        #region PublicMethods

        #region Overrides

        #region WorkItemBase

        /// <summary>
        /// OnRunStarted
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // Runs after the base start-up, so ReactToVisibleAction must be set before the run for
            // the action registrations to be removed.
            RunNoticeExplorer();
        }

        #endregion

        #region IdleWorkItemBase

        /// <summary>
        /// OnTerminated
        /// </summary>
        protected override void OnTerminated()
        {
            // The handler is attached only when the notice smart part is first created and a
            // window exists, and it removes itself after one visibility change; removing it here
            // covers the case where it is still attached.
            if (this.ToolWindow != null)
            {
                this.ToolWindow.VisibleChanged -= ToolWindowOnVisibleChanged;
            }
            // Dropping both cached smart parts means later Show calls create new instances instead
            // of reusing these.
            emptySmartPart = null;
            noticeSmartPart = null;
            
            base.OnTerminated();
        }

        #endregion

        #endregion

        #region ServiceMethods

        /// <summary>
        /// Setzt alle Werte für den NoticeExplorer am WorkItems und setzt die SmartPart
        /// </summary>
        private void RunNoticeExplorer()
        {
            Tracer.Information(TraceCategories.Default, "NoticeExplorerWorkItem: RunNoticeExplorer");

            // Removing both target and status for both action names stops the action manager from
            // routing the show and toggle commands, or their status queries, to this instance.
            if (!ReactToVisibleAction)
            {
                extendedActionManager.RemoveActionTarget("WorkItem", "View.NotePanel", this);
                extendedActionManager.RemoveActionStatus("WorkItem", "View.NotePanel", this);

                extendedActionManager.RemoveActionTarget("WorkItem", "Torderel.Irw.View.ShowOrHideNotePanel", this);
                extendedActionManager.RemoveActionStatus("WorkItem", "Torderel.Irw.View.ShowOrHideNotePanel", this);
            }

            // Set only if ShowNoticeSmartPart ran before the run started; otherwise nothing is
            // shown here.
            if (noticeSmartPart != null)
            {
                noticeSmartPart.PrintButtonVisible = true;
                noticeSmartPart.SaveAndCloseButtonVisible = false;
                ToolWindowWorkspace.Show(noticeSmartPart);
            }
        }

        /// <summary>
        /// Zeigt die Notiz-ToolWindow an bzw. aktiviert sie, wenn sie bereits sichtbar ist.
        /// </summary>
        [ActionTarget("View.NotePanel")]
        public void OnShowNote()
        {
            // Does nothing when reacting is switched off, when the work item is inactive or when
            // no tool window exists.
            if (reactToVisibleAction && Status != WorkItemStatus.Inactive && ToolWindow != null)
            {
                FireRequestUntoggleTheaterMode(ToolWindowHost);

                // An already visible pane is brought to the front through its underlying dockable
                // pane instead of being shown again.
                if (ToolWindow.Visible)
                {
                    (((IWindow)ToolWindow).PlatformObject as Infragistics.Win.UltraWinDock.DockableControlPane).Activate();
                }
                else
                {
                    this.ToolWindow.Show();
                }

                // Re-queries status so the toggle command's checked state, taken from
                // IsToolWindowVisible, follows the new visibility.
                ActionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// Zeigt das NotePanel im layoutfreien Sonderfall an.
        /// </summary>
        [ActionTarget("Torderel.Irw.View.ShowOrHideNotePanel")]
        public void OnShowOrHideNotePanel()
        {
            // Uses the same guards as OnShowNote, but flips visibility: a hidden window is shown,
            // a visible one is hidden.
            if (!reactToVisibleAction)
            {
                return;
            }

            if (Status != WorkItemStatus.Inactive && ToolWindow != null)
            {
                FireRequestUntoggleTheaterMode(ToolWindowHost);

                if (!ToolWindow.Visible)
                {
                    this.ToolWindow.Show();
                }
                else
                {
                    // Hiding only clears Visible; the cached smart parts are kept and shown again
                    // on the next Show.
                    ToolWindow.Visible = false;
                }

                ActionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// A method called when the system is determining the availability and checked state of a command. 
        /// </summary>
        /// <param name="status">A CommandStatusQueryResult object containing the availability and checked state of the desired command.</param>
        [ActionStatus("View.NotePanel")]
        public void OnActionStatusNote(CommandStatusQueryResult status)
        {
            if (status != null)
            {
                // The show command depends only on IsUseCaseActive, while the toggle also requires
                // the parent smart part to be active.
                if (IsUseCaseActive)
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }

        /// <summary>
        /// A method called when the system is determining the availability and checked state of a command. 
        /// </summary>
        /// <param name="status">A CommandStatusQueryResult object containing the availability and checked state of the desired command.</param>
        [ActionStatus("Torderel.Irw.View.ShowOrHideNotePanel")]
        public void OnActionStatusShowOrHideNotePanel(CommandStatusQueryResult status)
        {
            if (status == null)
            {
                return;
            }

            if (IsUseCaseActive && IsParentSmartPartActive)
            {
                ActionStatusDefault.SetActive(status);
                // Checked mirrors the window's visibility, so a visible window shows the toggle as
                // checked.
                status.IsChecked = this.IsToolWindowVisible;
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
            }
        }

        /// <summary>
        /// Erzeugt ein SmartPart vom Typ INotice und zeigt diese auch gleich in der ToolWindow an. Wenn es die 
        /// SmartPart schon gibt, dann wird diese nur in den Vordergrund geholt.
        /// </summary>
        public INoticeSmartPart ShowNoticeSmartPart()
        {
            // Reuse path: an existing smart part is only shown again in the workspace.
            if (noticeSmartPart != null)
            {
                this.ToolWindowWorkspace.Show(noticeSmartPart);
            }
            else
            {
                // A new GUID string gives each created smart part a unique id.
                noticeSmartPart = (INoticeSmartPart)SmartPartManager.AddNewSmartPart<INoticeSmartPart>(Guid.NewGuid().ToString(), this);
                this.ToolWindowWorkspace.Show(noticeSmartPart);
                // Subscribes only on first creation; the handler unsubscribes itself after the
                // first visibility change.
                if (ToolWindow != null)
                {
                    ToolWindow.VisibleChanged += this.ToolWindowOnVisibleChanged;
                }
            }
            // Button settings are applied on every call, for new and reused parts alike: print
            // shown, save-and-close hidden.
            if (noticeSmartPart != null)
            {
                noticeSmartPart.PrintButtonVisible = true;
                noticeSmartPart.SaveAndCloseButtonVisible = false;
            }
            return noticeSmartPart;
        }

        private void ToolWindowOnVisibleChanged(object sender, EventArgs eventArgs)
        {
            if (noticeSmartPart != null)
            {
                noticeSmartPart.PrintButtonVisible = true;
                noticeSmartPart.SaveAndCloseButtonVisible = false;
                // Unsubscribing here makes the settings reapply only once, on the first visibility
                // change after creation.
                ToolWindow.VisibleChanged -= this.ToolWindowOnVisibleChanged;
            }
        }

        /// <summary>
        /// Erzeugt ein SmartPart vom Typ EmptySmartPart und zeigt diese auch gleich in der ToolWindow an, mit dem 
        /// Text den es in der State gefunden hat, oder mit einem Leertext.
        /// </summary>
        public void ShowEmptySmartPart()
        {
            // Every overload writes the shared State key before calling ShowEmptyView, replacing
            // any earlier text; this one writes an empty string.
            State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText"] = string.Empty;
            ShowEmptyView();
        }

        /// <summary>
        /// Zeigt eine leere SmartPart an und speichert im State den DisplayText
        /// </summary>
        /// <param name="displayText"></param>
        public void ShowEmptySmartPart(string displayText)
        {
            State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText"] = displayText;
            ShowEmptyView();
        }

        public void ShowEmptySmartPart(string resourceKey, string resourceDataHandlerKey, UIWorkItem uiWorkItem)
        {
            // Null or empty keys and a null work item are rejected before any lookup.
            Guard.ArgumentNotNullOrEmptyString(resourceKey, "resourceKey");
            Guard.ArgumentNotNullOrEmptyString(resourceDataHandlerKey, "resourceDataHandlerKey");
            Guard.ArgumentNotNull(uiWorkItem, "uiWorkItem");

            var presentation = extendedPresentationManager.GetPresentation(resourceKey, resourceDataHandlerKey, uiWorkItem);
            // Only the presentation's Text is kept in State.
            State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText"] = presentation.Text;
            ShowEmptyView();
        }

        public void ShowEmptySmartPart(string resourceKey, UIWorkItem uiWorkItem)
        {
            // Supplies a fixed resource data handler key and delegates to the three-argument
            // overload.
            ShowEmptySmartPart(resourceKey, "Torderel.Irw.Basis", uiWorkItem);
        }

        private void ShowEmptyView()
        {
            // Created once per lifetime of the field; later calls show the same instance.
            if (emptySmartPart == null)
            {
                emptySmartPart = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPart", this);
            }

            this.ToolWindowWorkspace.Show(emptySmartPart);
        }

        #endregion

        #endregion
    }
}
