/*
 * Mirrors an action's status (executable, checked, visible, access denied) onto a command-bar
 * control template, either at once or by staging the values for a shared delayed updater. Update
 * resolves the action lazily from the action manager by key. When there is no action or no status,
 * Update uses the default status instead, except for label and radio-button entries. When the
 * updater is enabled, Update only records the wanted values in the delayedStatus fields and
 * registers the adapter; UpdateDelayed later writes them to the template, and
 * CanExecuteAfterDelayUpdate reports the staged executable flag. UpdateIcon swaps the tool's small
 * and large images for a lock image when access is denied and puts back copies of the presentation
 * image when access returns.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.CommandBars;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.Windows.Forms;

    using System;
    using System.Drawing;
    using Infragistics.Win.UltraWinToolbars;

    /// <summary>
    /// Adapter, der Torderel.Framework.PresentationModel.CommandBars.ICommandBarControlTemplate in ein
    /// Torderel.Framework.ActionModel.IActionStatusAdapter wrapped.
    /// </summary>
    public sealed class CommandBarStatusAdapter : IActionStatusAdapter, IKeyedObject, IDisposable
    {
        /// <summary>
        /// Lock bitmaps at 16x16 and 32x32 are static, so every adapter shares them. They are built
        /// once from the nukoLockImage of the first adapter that locks, and later adapters reuse
        /// them even if they were given a different lock image.
        /// </summary>
        private static Image largeImageAccessDenied;

        private static Image smallImageAccessDenied;

        private readonly string actionKey;

        private readonly WorkItem workItem;

        private readonly IActionManager actionManager;

        /// <summary>
        /// Used in place of the action's status while the action or its status is null.
        /// </summary>
        private readonly CommandStatusQueryResultDefaults defaultStatus;

        /// <summary>
        /// The key is unique per instance because it joins the type name and a fresh GUID, for
        /// example "CommandBarStatusAdapter_" followed by a new GUID each time.
        /// </summary>
        private readonly string key;

        /// <summary>
        /// When this is null, UpdateIcon takes the release branch even for a denied status, so
        /// accessDenied stays false and no lock is shown.
        /// </summary>
        private readonly Image nukoLockImage;

        /// <summary>
        /// Holds the template's ShowImage value from before any lock, so the release branch can
        /// hide the image again if the tool originally showed none.
        /// </summary>
        private bool showImage;

        /// <summary>
        /// True while the lock icon is applied. Update and UpdateDelayed call UpdateIcon only when
        /// this differs from the wanted AccessDenied value.
        /// </summary>
        private bool accessDenied;

        private ICommandBarControlTemplate controlTemplate;

        /// <summary>
        /// Lock-over-original images are cached per instance on the first lock and reused on later
        /// locks.
        /// </summary>
        private Image largeImageAccessDeniedWatermarked;

        /// <summary>
        /// These are 16 and 32 pixel copies of the presentation image, taken before the first lock.
        /// The release branch puts them back.
        /// </summary>
        private Image largeOriginalImage;

        private IPresentation presentation;

        private Image smallImageAccessDeniedWatermarked;

        private Image smallOriginalImage;

        /// <summary>
        /// Filled lazily by the CommandBarStatusAdapterUpdater property.
        /// </summary>
        private DelayedCommandBarStatusAdapterUpdater commandBarStatusAdapterUpdater;

        /// <summary>
        /// Staged values are written by Update on the delayed path and applied by UpdateDelayed.
        /// </summary>
        private bool delayedStatusExecutable;

        private bool delayedStatusIsChecked;

        /// <summary>
        /// Starts as true, so an adapter applied before anything was staged stays visible.
        /// </summary>
        private bool delayedStatusVisible = true;

        private bool delayedStatusAccessDenied;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandBarStatusAdapter"/> class.
        /// </summary>
        /// <param name="workItem">
        /// The work item.
        /// </param>
        /// <param name="actionManager">
        /// The action manager.
        /// </param>
        /// <param name="actionSourceHost">
        /// The action source host.
        /// </param>
        /// <param name="controlTemplate">
        /// The control template.
        /// </param>
        /// <param name="actionKey">
        /// The action key.
        /// </param>
        /// <param name="presentation">
        /// The presentation.
        /// </param>
        /// <param name="defaultStatus">
        /// The default status.
        /// </param>
        /// <param name="nukoLockImage">
        /// The nuko Lock Image.
        /// </param>
        public CommandBarStatusAdapter(
                                        WorkItem workItem, 
                                        IActionManager actionManager, 
                                        IActionSourceHost actionSourceHost, 
                                        ICommandBarControlTemplate controlTemplate, 
                                        string actionKey, 
                                        IPresentation presentation, 
                                        CommandStatusQueryResultDefaults defaultStatus,
                                        Image nukoLockImage)
        {
            // Only controlTemplate is guarded. actionManager, ActionSourceHost and presentation
            // are null-checked before use, but workItem is dereferenced without a check once the
            // updater is needed.
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(controlTemplate, "controlTemplate");
            this.workItem = workItem;
            this.actionManager = actionManager;
            this.ActionSourceHost = actionSourceHost;
            this.controlTemplate = controlTemplate;
            // Read before any lock, because UpdateIcon may later force ShowImage to true.
            this.showImage = controlTemplate.ShowImage;
            this.actionKey = actionKey;
            this.presentation = presentation;
            this.defaultStatus = defaultStatus;
            this.nukoLockImage = nukoLockImage;
            this.key = this.GetType().Name + "_" + Guid.NewGuid();
        }

        /// <summary>
        /// The IAction that this object adapts.
        /// </summary>
        /// <value>The IAction that this object adapts.</value>
        public IAction Action { get; private set; }
        
        /// <summary>
        /// The IActionSourceHost this adapter is registered with.
        /// </summary>
        /// <value>The IActionSourceHost this adapter is registered with.</value>
        public IActionSourceHost ActionSourceHost { get; private set; }
        
        /// <summary>
        /// The adapted visual element.
        /// </summary>
        /// <value>The adapted visual element.</value>
        public object Adaptee
        {
            get
            {
                return this.controlTemplate;
            }
        }

        /// <summary>
        /// Looks up the updater in the root work item's services without creating it, adds a new
        /// one only if none exists, and caches it in the field. As a result, all adapters under the
        /// same root work item share one updater instance.
        /// </summary>
        private DelayedCommandBarStatusAdapterUpdater CommandBarStatusAdapterUpdater
        {
            get
            {
                var updater = this.commandBarStatusAdapterUpdater;

                if (updater == null)
                {
                    this.commandBarStatusAdapterUpdater = updater =
                        this.workItem.RootWorkItem.Services.Get<DelayedCommandBarStatusAdapterUpdater>(false);

                    if (updater == null)
                    {
                        this.commandBarStatusAdapterUpdater =
                            updater = this.workItem.RootWorkItem.Services.AddNew<DelayedCommandBarStatusAdapterUpdater>();
                    }
                }

                return updater;
            }
        }

#region IActionStatusAdpater Members

        /// <summary>
        /// Update.
        /// </summary>
        public void Update() 
        {
            if (this.ActionSourceHost != null && !this.ActionSourceHost.IsActive)
            {
                // SL#15313 - If a main window is closing, don't update the icon before the CommandBar is removed.
                // Otherwise the other main windows won't receive the updated status, because they are not active.
                return;
            }

            // The lookup is retried on every Update until the manager returns an action; after
            // that the action is kept and not looked up again.
            if (this.Action == null && this.actionManager != null)
            {
                this.Action = this.actionManager.GetAction(this.actionKey);
            }
            
            if (this.Action != null && this.Action.Status != null)
            {
                // On the delayed path, the adapter is staged and registered only when some control
                // value differs from the wanted status. When nothing differs it is removed, so
                // older staged values are not applied later. For example, if Enabled is true and
                // Executable is false, the four values are staged and the adapter is added.
                if (this.CommandBarStatusAdapterUpdater.Enabled)
                {
                    // Ist das Item ein StateButonTool, so muss auch die Checked-Eigenschaft 
                    // entsprechend gesetzt werden ohne das der IsChecked-Wert der ValueProperty
                    // im HierarchicalItemInfo beachtet wird (somit ist der IsChecked-Wert des Controltemplates
                    // ausschlaggebend)
                    StateButtonTool stateButtonTool = this.controlTemplate.PlatformObject as StateButtonTool;
                    
                    // Checked state takes part in the comparison only when the platform object is
                    // a StateButtonTool. For other tools a change in IsChecked alone does not
                    // stage an update.
                    if (this.controlTemplate.Enabled != this.Action.Status.Executable 
                        || ((stateButtonTool != null && stateButtonTool.Checked != this.Action.Status.IsChecked) 
                        || this.controlTemplate.Visible != this.Action.Status.Visible
                        || this.accessDenied != this.Action.Status.AccessDenied))
                    {
                        this.delayedStatusExecutable = this.Action.Status.Executable;
                        this.delayedStatusIsChecked = this.Action.Status.IsChecked;
                        this.delayedStatusVisible = this.Action.Status.Visible;
                        this.delayedStatusAccessDenied = this.Action.Status.AccessDenied;
                        this.CommandBarStatusAdapterUpdater.Add(this);
                    }
                    else
                    {
                        this.CommandBarStatusAdapterUpdater.Remove(this);
                    }
                }
                else
                {
                    // The direct path writes all three properties on every call but touches the
                    // icon only when the access flag changes.
                    this.controlTemplate.Enabled = this.Action.Status.Executable;
                    this.controlTemplate.IsChecked = this.Action.Status.IsChecked;
                    this.controlTemplate.Visible = this.Action.Status.Visible;
                    if (this.accessDenied != this.Action.Status.AccessDenied)
                    {
                        this.UpdateIcon(this.Action.Status.AccessDenied);
                    }
                    else
                    {
                        // Deregisters here as well, dropping any registration left from a time the
                        // updater was enabled.
                        this.CommandBarStatusAdapterUpdater.Remove(this);
                    }
                }
            }
            else
            {
                // Label and radio-button entries keep their current state when no action status
                // exists.
                if (this.controlTemplate.Style != CommandBarControlTemplateStyle.Label
                    && this.controlTemplate.Style != CommandBarControlTemplateStyle.RadioButtonEntry)
                {
                    if (this.CommandBarStatusAdapterUpdater.Enabled)
                    {
                        // Unlike the action branch, this compares the template's IsChecked for
                        // every style. When nothing differs, the adapter's registration is left
                        // unchanged.
                        if (this.controlTemplate.Enabled != this.defaultStatus.Executable || 
                            this.controlTemplate.IsChecked != this.defaultStatus.IsChecked ||
                            this.controlTemplate.Visible != this.defaultStatus.Visible ||
                            this.accessDenied != this.defaultStatus.AccessDenied)
                        {
                            this.delayedStatusExecutable = this.defaultStatus.Executable;
                            this.delayedStatusIsChecked = this.defaultStatus.IsChecked;
                            this.delayedStatusVisible = this.defaultStatus.Visible;
                            this.delayedStatusAccessDenied = this.defaultStatus.AccessDenied;
                            this.CommandBarStatusAdapterUpdater.Add(this);
                        }
                    }
                    else
                    {
                        // This is the same direct write as in the action branch, using the default
                        // status values.
                        this.controlTemplate.Enabled = this.defaultStatus.Executable;
                        this.controlTemplate.IsChecked = this.defaultStatus.IsChecked;
                        this.controlTemplate.Visible = this.defaultStatus.Visible;
                        if (this.accessDenied != this.defaultStatus.AccessDenied)
                        {
                            this.UpdateIcon(this.defaultStatus.AccessDenied);
                        }
                    }
                }
            }
        }

#endregion IActionStatus Members

#region IKeyedObject Members

        /// <summary>
        /// Key.
        /// </summary>
        /// <value>Key.</value>
        public string Key
        {
            get
            {
                return this.key;
            }
        }

#endregion IKeyedObject Members

        /// <summary>
        /// Gibt die vom Adapter gehaltenen Verweise frei.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Freigegebene Icons setzen oder entfernen
        /// </summary>
        /// <param name="accDenied">AccessDenied-Flag</param>
        private void UpdateIcon(bool accDenied)
        {
            // The lock is applied only when access is denied and a lock image exists. Every other
            // case runs the release branch, which clears accessDenied.
            if (accDenied && this.nukoLockImage != null)
            {
                // SL#15838 - You can't add something to a Windows Forms icon.
                // The icon will be replaced by an image of the same size later anyway.
                if (this.presentation != null && this.presentation.Image != null
                    && this.smallOriginalImage == null && this.largeOriginalImage == null)
                {
                    // Copies are taken only when neither exists yet, so later locks reuse the same
                    // pre-lock images. A missing presentation or presentation image leaves both
                    // null.
                    this.smallOriginalImage = new Bitmap(this.presentation.Image, 16, 16);
                    this.largeOriginalImage = new Bitmap(this.presentation.Image, 32, 32);
                }

                // accessDenied is set whenever the lock is applied, so a later release restores the icon.
                this.accessDenied = true;

                // The shared lock bitmaps are created the first time any adapter needs them.
                if (smallImageAccessDenied == null)
                {
                    smallImageAccessDenied = new Bitmap(this.nukoLockImage, 16, 16);
                }

                if (largeImageAccessDenied == null)
                {
                    largeImageAccessDenied = new Bitmap(this.nukoLockImage, 32, 32);
                }

                // Images change only when the platform object is a ToolBase. For any other object
                // only the accessDenied flag is set.
                var tool = this.controlTemplate.PlatformObject as ToolBase;

                if (tool != null)
                {
                    var smallDeniedImage = this.smallImageAccessDeniedWatermarked;
                    var largeDeniedImage = this.largeImageAccessDeniedWatermarked;

                    // The lock is drawn over the original copy when one exists. Without a copy,
                    // the plain lock bitmap of the same size is used instead.
                    if (smallDeniedImage == null && this.smallOriginalImage != null)
                    {
                        this.smallImageAccessDeniedWatermarked = Watermark.CreateImageWithWatermark(this.smallOriginalImage, smallImageAccessDenied);
                        smallDeniedImage = this.smallImageAccessDeniedWatermarked;
                    }

                    if (smallDeniedImage == null)
                    {
                        smallDeniedImage = smallImageAccessDenied;
                    }

                    if (largeDeniedImage == null && this.largeOriginalImage != null)
                    {
                        this.largeImageAccessDeniedWatermarked = Watermark.CreateImageWithWatermark(this.largeOriginalImage, largeImageAccessDenied);
                        largeDeniedImage = this.largeImageAccessDeniedWatermarked;
                    }

                    if (largeDeniedImage == null)
                    {
                        largeDeniedImage = largeImageAccessDenied;
                    }

                    // The pressed appearances are set too, so the lock also shows while the tool
                    // is pressed.
                    tool.SharedProps.AppearancesSmall.Appearance.Image = smallDeniedImage;
                    tool.SharedProps.AppearancesSmall.PressedAppearance.Image = smallDeniedImage;
                    tool.SharedProps.AppearancesLarge.Appearance.Image = largeDeniedImage;
                    tool.SharedProps.AppearancesLarge.PressedAppearance.Image = largeDeniedImage;

                    // If the template hid its image, it is forced on so the lock becomes visible,
                    // and showImage keeps false so release hides it again. Otherwise showImage is
                    // set true so release restores the originals.
                    if (!this.controlTemplate.ShowImage)
                    {
                        this.controlTemplate.ShowImage = true;
                    }
                    else
                    {
                       this.showImage = true;
                    }
                }
            }
            else
            {
                // This is the release path. It also runs when a denied status has no lock image.
                this.accessDenied = false;

                var tool = this.controlTemplate.PlatformObject as ToolBase;

                if (tool != null)
                {
                    // A tool that had no image before the lock is hidden again. Otherwise the
                    // copies are restored, but only when both the small and large copies exist.
                    if (!this.showImage)
                    {
                        this.controlTemplate.ShowImage = false;
                    }
                    else if (this.smallOriginalImage != null && this.largeOriginalImage != null)
                    {
                        tool.SharedProps.AppearancesSmall.Appearance.Image = this.smallOriginalImage;
                        tool.SharedProps.AppearancesSmall.PressedAppearance.Image = this.smallOriginalImage;
                        tool.SharedProps.AppearancesLarge.Appearance.Image = this.largeOriginalImage;
                        tool.SharedProps.AppearancesLarge.PressedAppearance.Image = this.largeOriginalImage;
                    }
                }
            }
        }

        /// <summary>
        /// Only clears references; the images are not disposed. Because controlTemplate becomes
        /// null, UpdateDelayed then does nothing and CanExecuteAfterDelayUpdate returns false.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.smallOriginalImage = null;
                this.largeOriginalImage = null;
                this.smallImageAccessDeniedWatermarked = null;
                this.largeImageAccessDeniedWatermarked = null;
                this.Action = null;
                this.ActionSourceHost = null;
                this.presentation = null;
                this.controlTemplate = null;
            }
        }

        /// <summary>
        /// Setzt den letzten gespeicherten Status am ControlTemplate
        /// </summary>
        internal void UpdateDelayed()
        {
            // Staged values are applied only if the adapter is not disposed and its host is absent
            // or active. Otherwise the staged values stay as they are.
            if (this.controlTemplate != null
                && (this.ActionSourceHost == null || this.ActionSourceHost.IsActive))
            {
                this.controlTemplate.Enabled = this.delayedStatusExecutable;
                this.controlTemplate.IsChecked = this.delayedStatusIsChecked;
                this.controlTemplate.Visible = this.delayedStatusVisible;
                if (this.accessDenied != this.delayedStatusAccessDenied)
                {
                    this.UpdateIcon(this.delayedStatusAccessDenied);
                }
            }
        }

        /// <summary>
        /// Returns the staged Executable value rather than the template's current Enabled, so a
        /// pending change to disabled already reports false.
        /// </summary>
        internal bool CanExecuteAfterDelayUpdate()
        {
            if (this.controlTemplate != null && this.delayedStatusExecutable)
            {
                return true;
            }

            return false;
        }
    }
}
