/*
 * Tracks the settings-aware controls inside whatever control it is placed in and reads and writes
 * their settings through an ISettingsManager. When its parent changes, it unregisters the old
 * parent's tree, which saves the settings of each registered control. It then registers the new
 * parent's tree recursively, which loads settings for each qualifying control, and hooks
 * ControlAdded and ControlRemoved so that controls added or removed later go through the same
 * path. The myControls dictionary is the shared state: it records which controls are registered
 * and whether loading or saving is enabled for each. Form closing, form closed, the shell
 * workspace closed event and Dispose all end by unregistering the current parent, and that is when
 * settings are written. Grid settings can be redirected to another context key by a static flag,
 * which is refreshed whenever a different settings manager is assigned.
 */
using System.Collections.Generic;
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Controls;
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Control that loads and saves the settings of the controls of its parent.
    /// </summary>
    public class SettingsControl : UserControl
    {
        /// <summary>
        /// Registered controls and their load/save flags. A control enters on registration or on a
        /// SetSettingsLoadingEnabled/SetSettingsSavingEnabled call. It leaves in UnregisterControl,
        /// which saves its settings first.
        /// </summary>
        private IDictionary<Control, SettingsActions> myControls = new Dictionary<Control, SettingsActions>();

        /// <summary>
        /// Dieser Schlüssel kann vom SettingsProvider der die Einstellungen speichert aus geschrieben werden
        /// </summary>
        private string settingsContextKey = string.Empty;

        /// <summary>
        /// Prefix used by ControlKeyNew when building settings keys; while it is empty, the
        /// parent's Name is used instead.
        /// </summary>
        private string settingsKeySmartPart = string.Empty;
        /// <summary>
        /// Key under the "User" context where the grid layout shared by all grids is stored and
        /// read.
        /// </summary>
        private const string UniversalLayoutGridSettingsKey = "Torderel.Irw.UniversalLayoutGridSettings";
        /// <summary>
        /// The parent whose control tree is currently registered. It is set on ParentChanged and
        /// cleared once that tree is unregistered on form closing, form closed, workspace closed or
        /// Dispose.
        /// </summary>
        private Control recentParent;
        private ISettingsManager settingsManager;
        /// <summary>
        /// Static, so it is shared by every instance. When true, GetGridSettingsContextKey
        /// redirects the "UserBeraterMandant" key to "UserOptional". It is set only by
        /// RefreshGridContextInfo.
        /// </summary>
        private static bool userSpecificGridSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsControl"/> class.
        /// </summary>
        public SettingsControl()
        {
            InitializeComponent();

            // DesignMode depends on Site, which is not yet assigned during construction, so this
            // check is normally true here and the handler is attached in the designer as well.
            if (!DesignMode)
            {
                ParentChanged += this.SettingsControlParentChanged;
                // The control draws nothing itself; it stays invisible while it works on its
                // parent's controls.
                Visible = false;
            }
        }

        /// <summary>
        /// Gets or sets the settings manager.
        /// </summary>
        /// <value>
        /// The settings manager.
        /// </value>
        public ISettingsManager SettingsManager
        {
            get
            {
                return settingsManager;
            }
            set
            {
                // Assigning null or the same manager is ignored, so the static grid context flag
                // is re-read only when a different manager is set.
                if (settingsManager == value || value == null)
                {
                    return;
                }
                settingsManager = value;
                RefreshGridContextInfo(value);
            }
        }

        /// <summary>
        ///   Gets or sets the settings context key.
        /// </summary>
        /// <value>The settings context key.</value>
        public string SettingsContextKey
        {
            get
            {
                // An explicitly set key wins. Otherwise the manager's active context key is used,
                // or an empty string while no manager is set.
                if (!string.IsNullOrEmpty(settingsContextKey))
                {
                    return settingsContextKey;
                }
                return settingsManager != null ? settingsManager.ActiveSettingsContextKey : string.Empty;
            }
            set { settingsContextKey = value; }
        }

        /// <summary>
        /// Gets or sets the settings key smart part.
        /// </summary>
        /// <value>
        /// The settings key smart part.
        /// </value>
        public string SettingsKeySmartPart
        {
            get
            {
                return settingsKeySmartPart;
            }
            set
            {
                settingsKeySmartPart = value;
            }
        }

        /// <summary>
        /// Controls the key new.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        private string ControlKeyNew(Control parent, Control control)
        {
            // Key precedence is a non-empty ISettingsAware.Key, then the SettingsKeySmartPart
            // prefix, then the parent's Name. Example: a control named "grid1" of type
            // ExtendedGrid in parent "Orders", with no prefix, gets "Orders.ExtendedGrid.grid1".
            var isSettingsAware = control as ISettingsAware;
            if (isSettingsAware != null)
            {
                if (!string.IsNullOrEmpty(isSettingsAware.Key))
                {
                    return isSettingsAware.Key;
                }
            }

            if (!string.IsNullOrEmpty(SettingsKeySmartPart))
            {
                return SettingsKeySmartPart + "." + control.GetType().Name + "." + control.Name;
            }

            return parent.Name + "." + control.GetType().Name + "." + control.Name;
        }

        /// <summary>
        /// Method which builds a settings key for a control.
        /// </summary>
        /// <param name="parent">the child's parent control</param>
        /// <param name="control">the control whose key is returned</param>
        /// <returns>a settings key which has already a separator between each key member</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public static SettingsKey SettingsKey(Control parent, Control control)
        {
            // Unlike ControlKeyNew, this uses the full type names of parent and control rather
            // than instance names, so all instances of one control type within one parent type
            // share a key.
            Guard.ArgumentNotNull(parent, "parent");
            Guard.ArgumentNotNull(control, "control");

            var settingsKey = new SettingsKey { Auswertungsname = parent.GetType().FullName, ControlName = control.GetType().FullName };

            return settingsKey;
        }

        private void InitializeComponent()
        {
            Name = "SettingsControl";
        }

        /// <summary>
        /// Zum Testen wird ein Control hier direkt registriert => verfolgung der methode für new resourses
        /// </summary>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Parameters are validated by the Guard")]
        public void RegisterControl(Control control)
        {
            // Removing before adding leaves exactly one subscription when the same control is
            // registered more than once, for example through both ParentChanged and ControlAdded.
            control.ControlAdded -= this.ControlControlAdded;
            control.ControlAdded += this.ControlControlAdded;

            control.ControlRemoved -= this.ControlControlRemoved;
            control.ControlRemoved += this.ControlControlRemoved;

            // A UserControlBase other than the current parent is skipped entirely when its work
            // item lists it as a key in SettingsResponsibleSmartParts: no recursion and no
            // loading. Its ControlAdded/ControlRemoved handlers are already attached at this
            // point.
            var userControl = control as UserControlBase;
            if (userControl != null && !control.Equals(recentParent))
            {
                var smartPart = userControl.WorkItem as WorkItemBase;
                if (smartPart != null && smartPart.SettingsResponsibleSmartParts.Count > 0)
                {
                    foreach (var item in smartPart.SettingsResponsibleSmartParts)
                    {
                        if (item.Key.Equals(userControl)) return;
                    }
                }
            }

            // Recursion
            foreach (Control childControl in control.Controls)
            {
                // Children are registered before the control itself, so their settings are loaded
                // first.
                RegisterControl(childControl);
            }

            // Es wird sowohl das Attribut "SettingSupportAttribute" als auch IAdditionalSettingsProvider unterstützt
            var attribute = TypeDescriptor.GetAttributes(control)[typeof(SettingSupportAttribute)] as SettingSupportAttribute;
            // && binds tighter than ||, so a control qualifies if its SettingSupportAttribute is
            // true, or if it implements ISettingsAware whatever the attribute says. A control with
            // only the attribute is tracked, but LoadSettings and SaveSettings do nothing for it.
            if (attribute != null && attribute.SupportSettings || control is ISettingsAware)
            {
                // Re-registering keeps the existing entry, so flags set earlier through
                // SetSettingsLoadingEnabled or SetSettingsSavingEnabled survive registration.
                if (!myControls.ContainsKey(control))
                {
                    myControls.Add(control, new SettingsActions());
                }

                // With loading disabled the control stays registered, and its settings are still
                // saved on unregister as long as saving is enabled.
                if (!myControls[control].SettingsLoading) return;

                //Wenn ein User Control zur Laufzeit hinzugefügt wird...
                if (recentParent is UserControlBase)
                    ((UserControlBase)recentParent).LoadSettings(control);
                else
                    LoadSettings(control);
            }
        }

        /// <summary>
        ///   Unregisters the control.
        /// </summary>
        /// <param name="control">The control.</param>
        public void UnregisterControl(Control control)
        {
            // Null is a no-op, as on the first ParentChanged while recentParent is still null.
            if (control == null) return;

            control.ControlAdded -= this.ControlControlAdded;
            control.ControlRemoved -= this.ControlControlRemoved;

            // Children are unregistered, and therefore saved, before their parent.
            foreach (Control childControl in control.Controls)
            {
                UnregisterControl(childControl);
            }

            // Only tracked controls are saved. SaveSettings must run before Remove, because it
            // returns early for controls that are not in myControls.
            if (myControls.ContainsKey(control))
            {
                SaveSettings(control);
                myControls.Remove(control);
            }
        }

        private void ControlControlAdded(object sender, ControlEventArgs e)
        {
            // During or after disposal the new control is not registered. Instead the handlers are
            // detached so that it no longer calls back into this instance.
            if (!Disposing && !IsDisposed)
                RegisterControl(e.Control);
            else if (e.Control != null)
            {
                e.Control.ControlRemoved -= this.ControlControlRemoved;
                e.Control.ControlAdded -= this.ControlControlAdded;
            }
        }

        private void ControlControlRemoved(object sender, ControlEventArgs e)
        {
            // Same guard as for added controls: while this instance is alive the removed subtree
            // is unregistered and saved; otherwise only the handlers are detached.
            if (!Disposing && !IsDisposed)
            {
                UnregisterControl(e.Control);
                Trace.TraceInformation("Control unregistered: " + e.Control.Name);
            }
            else if (e.Control != null)
            {
                e.Control.ControlRemoved -= this.ControlControlRemoved;
                e.Control.ControlAdded -= this.ControlControlAdded;
            }
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        /// <param name="control">The control.</param>
        public void LoadSettings(Control control)
        {
            Guard.ArgumentNotNull(control, "control");

            // The key uses the current Parent, while SaveSettings prefers recentParent. During
            // registration from ParentChanged both refer to the same control, so load and save
            // keys match.
            var key = ControlKeyNew(Parent, control);

            var settingsAware = control as ISettingsAware;
            if (settingsAware != null)
            {
                var settingsType = settingsAware.GetSettingsType();

                ISettings settings = null;

                if (settingsType != null)
                {
                    // Settings are read only when a manager exists with at least one context and a
                    // non-empty active context key. Otherwise settings stays null and only the
                    // grid defaults below are applied.
                    if (settingsManager != null && settingsManager.SettingsContexts != null && settingsManager.SettingsContexts.Count > 0 && !String.IsNullOrEmpty(settingsManager.ActiveSettingsContextKey))
                    {
                        // Grid settings use the possibly redirected key from
                        // GetGridSettingsContextKey; all other settings types use
                        // SettingsContextKey unchanged.
                        string activeSettingsContextKey = settingsType == typeof(GridSettings) ? GetGridSettingsContextKey(SettingsContextKey) : SettingsContextKey;

                        settings = settingsManager.ReadSettings(activeSettingsContextKey, key, settingsType, true, NotPresentBehavior.LeaveUnhandled);
                        var parent = Parent as UserControlBase;
                        if (parent != null)
                        {
                            // The parent UserControlBase receives whatever was read, before the
                            // control applies it.
                            parent.OnReadSettings(control, activeSettingsContextKey, key, settings);
                        }
                    }
                }

                // For grids the default context key and the shared layout are set before stored
                // settings are applied. They are set even when nothing was read.
                var grid = settingsAware as ExtendedGrid;
                if (grid != null && settingsManager != null && settingsAware.Key != null)
                {
                    SetGridDefaultSettingsContextKey(settingsManager, grid, settingsAware.Key);
                }

                if (grid != null && settingsManager != null)
                    grid.UniversalLayoutGridSettings = LoadUniversalLayoutGridSettings(settingsManager);

                // When nothing was read, the control keeps its current state.
                if (settings != null)
                {
                    settingsAware.LoadSettings(control, settings);
                }
            }
        }

        /// <summary>
        /// Method which saves settings for a SettingsAware Control.
        /// </summary>
        /// <param name="control">control for which the settings are saved</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SaveSettings(Control control)
        {
            Guard.ArgumentNotNull(control, "control");

            // Untracked controls and controls with saving disabled are skipped.
            if (!myControls.ContainsKey(control))
            {
                return;
            }

            if (myControls.ContainsKey(control) && !myControls[control].SettingsSaving)
            {
                return;
            }

            try
            {
                var settingsAware = control as ISettingsAware;
                if (settingsAware != null)
                {
                    var settings = settingsAware.SaveSettings(control);
                    // recentParent comes first because, after a parent change, Parent already
                    // points to the new parent while the old tree is being unregistered. This
                    // keeps the key equal to the one used when loading.
                    var key = ControlKeyNew(recentParent ?? Parent, control);

                    // Writing needs a manager with contexts, a non-empty active context key and a
                    // result that implements ISettings. Any exception is traced and swallowed, so
                    // the recursive unregister still saves the remaining controls.
                    if (settings != null && settingsManager != null && settingsManager.SettingsContexts != null && settingsManager.SettingsContexts.Count > 0)
                    {
                        var iSettings = settings as ISettings;

                        if (iSettings != null && !String.IsNullOrEmpty(settingsManager.ActiveSettingsContextKey))
                        {
                            string activeSettingsContextKey = iSettings is GridSettings ? GetGridSettingsContextKey(SettingsContextKey) : SettingsContextKey;

                            var parent = Parent as UserControlBase;
                            if (parent != null)
                            {
                                // The parent is notified before the write, with the same context
                                // key, control key and settings.
                                parent.OnWriteSettings(control, activeSettingsContextKey, key, iSettings);
                            }

                            settingsManager.WriteSettings(activeSettingsContextKey, iSettings, key);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Tracer.Error(TraceCategories.Default, e, "Error while saving settings");
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SettingsControlParentChanged(object sender, EventArgs e)
        {
            // The order matters. Detach from the old form, then unregister and save the old tree
            // while recentParent still names it. Only then switch to the new parent, register and
            // load its tree, and attach to its form.
            try
            {
                Form recentForm = null;
                if (recentParent is UserControlBase) recentForm = (recentParent as UserControlBase).ParentForm;
                if (recentForm != null)
                {
                    recentForm.FormClosing -= ParentFormFormClosing;
                    recentForm.FormClosed -= ParentFormFormClosed;
                }

                // Exceptions from unregistering or registering are traced and not rethrown.
                UnregisterControl(recentParent);
                recentParent = Parent;
                RegisterControl(Parent);

                if (recentParent is UserControlBase) recentForm = (recentParent as UserControlBase).ParentForm;
                if (recentForm != null)
                {
                    // Removing before adding avoids a second subscription when the new parent sits
                    // in the same form.
                    recentForm.FormClosing -= ParentFormFormClosing;
                    recentForm.FormClosing += ParentFormFormClosing;

                    recentForm.FormClosed -= ParentFormFormClosed;
                    recentForm.FormClosed += ParentFormFormClosed;
                }
            }
            catch (Exception exception)
            {
                Tracer.Error(TraceCategories.Default, exception);
            }
        }

        private void ParentFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // A cancelled close keeps everything registered. Otherwise the tree is saved and
            // recentParent is cleared, so FormClosed and Dispose find nothing left to do.
            if (recentParent != null && !e.Cancel)
            {
                Form recentForm = null;
                if (recentParent is UserControlBase) recentForm = (recentParent as UserControlBase).ParentForm;
                if (recentForm != null)
                {
                    recentForm.FormClosing -= ParentFormFormClosing;
                    recentForm.FormClosed -= ParentFormFormClosed;
                }
                UnregisterControl(recentParent);
                recentParent = null;
            }
        }

        private void ParentFormFormClosed(object sender, FormClosedEventArgs e)
        {
            // Acts only when FormClosing has not already unregistered the parent.
            if (recentParent != null)
            {
                Form recentForm = null;
                if (recentParent is UserControlBase) recentForm = (recentParent as UserControlBase).ParentForm;
                if (recentForm != null)
                {
                    recentForm.FormClosing -= ParentFormFormClosing;
                    recentForm.FormClosed -= ParentFormFormClosed;
                }
                UnregisterControl(recentParent);
                recentParent = null;
            }
        }

        /// <summary>
        /// Called when [shell workspace closed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs"/> instance containing the event data.</param>
        [Torderel.Framework.EventModel.EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closed", ThreadOption = ThreadOption.UserInterface)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Because of the DFL-EventBroker")]
        public void OnShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            Guard.ArgumentNotNull(sender, "sender");
            // Reacts only when the closed workspace object is the current parent itself; closes of
            // other workspaces are ignored.
            if (recentParent != null && sender.Equals(recentParent))
            {
                UnregisterControl(recentParent);
                recentParent = null;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs once. Unregistering the remaining parent here is the last point
            // at which its settings are saved.
            if (disposing && !IsDisposed)
            {
                try
                {
                    if (recentParent != null)
                    {
                        var userControl = recentParent as UserControlBase;
                        if (userControl != null && userControl.ParentForm != null)
                        {
                            userControl.ParentForm.FormClosing -= ParentFormFormClosing;
                            userControl.ParentForm.FormClosed -= ParentFormFormClosed;
                        }
                        UnregisterControl(recentParent);
                        recentParent = null;
                    }
                    if (myControls != null)
                    {
                        if (myControls.Count > 0)
                        {
                            Tracer.Verbose(TraceCategories.Default, "myControls still contains %i elements", myControls.Count);
                        }
                        // myControls is null afterwards, so registering or flagging controls must
                        // not happen after disposal.
                        myControls.Clear();
                        myControls = null;
                    }
                    ParentChanged -= this.SettingsControlParentChanged;
                }
                catch (Exception e)
                {
                    // On failure the base is disposed, the tracked entries are cleared, and the
                    // exception is traced and rethrown.
                    base.Dispose(true);
                    if (myControls != null && myControls.Count > 0)
                    {
                        myControls.Clear();
                    }
                    Tracer.Critical(TraceCategories.Default, e);
                    throw;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Enables or disables the loading of settings for a control.
        /// </summary>
        /// <param name="loadingEnabled">if set to <c>true</c> settings are loaded.</param>
        /// <param name="settingsAware">The settings aware control.</param>
        public void SetSettingsLoadingEnabled(bool loadingEnabled, ISettingsAware settingsAware)
        {
            // Only controls can carry flags, so other ISettingsAware implementations are ignored.
            // The entry may be created before registration, and RegisterControl keeps it, so
            // disabling loading first suppresses the initial load.
            var control = settingsAware as Control;
            if (control == null)
            {
                return;
            }

            if (!myControls.ContainsKey(control))
            {
                myControls.Add(control, new SettingsActions());
            }
            myControls[control].SettingsLoading = loadingEnabled;
        }

        /// <summary>
        /// Enables or disables the saving of settings for a control.
        /// </summary>
        /// <param name="savingEnabled">if set to <c>true</c> settings are saved.</param>
        /// <param name="settingsAware">The settings aware control.</param>
        public void SetSettingsSavingEnabled(bool savingEnabled, ISettingsAware settingsAware)
        {
            // As with loading, the entry may exist before registration. A flagged control that is
            // later unregistered is saved only if this flag is still true.
            var control = settingsAware as Control;
            if (control == null)
            {
                return;
            }

            if (!myControls.ContainsKey(control))
            {
                myControls.Add(control, new SettingsActions());
            }
            myControls[control].SettingsSaving = savingEnabled;
        }

        /// <summary>
        /// Gets the settings context key used for grid settings.
        /// </summary>
        /// <param name="activeSettingsContextKey">The active settings context key.</param>
        /// <returns>the settings context key for grid settings</returns>
        public static string GetGridSettingsContextKey(string activeSettingsContextKey)
        {
            // Example: with the static flag true, "UserBeraterMandant" becomes "UserOptional". Any
            // other key, or the flag false, is returned unchanged.
            if (activeSettingsContextKey != "UserBeraterMandant" || !userSpecificGridSettings)
            {
                return activeSettingsContextKey;
            }
            return "UserOptional";
        }

        /// <summary>
        /// Refreshes whether grid settings are stored user specific.
        /// </summary>
        /// <param name="settingsManager">The settings manager.</param>
        public static void RefreshGridContextInfo(ISettingsManager settingsManager)
        {
            // In service mode grid settings are always treated as user specific, and the manager
            // is neither checked nor read.
            if (ApplicationInstance.IsServiceMode)
            {
                userSpecificGridSettings = true;
                return;
            }

            Guard.ArgumentNotNull(settingsManager, "settingsManager is null");
            // Without a "User" context the static flag keeps its previous value.
            if (SettingsContextExists(settingsManager, "User"))
            {
                var gridContextSettings = settingsManager.ReadSettings<GridContextSettings>("User", GridContextSettings.SettingsKey, false, NotPresentBehavior.LeaveUnhandled);
                // The flag becomes false when nothing is stored under the key.
                userSpecificGridSettings = gridContextSettings != null && gridContextSettings.UserSpecificGridSetting;
            }
        }

        /// <summary>
        /// Loads the universal layout grid settings.
        /// </summary>
        /// <param name="settingsManager">The settings manager.</param>
        /// <returns>the stored settings or the default settings</returns>
        public static UniversalLayoutGridSettings LoadUniversalLayoutGridSettings(ISettingsManager settingsManager)
        {
            Guard.ArgumentNotNull(settingsManager, "settingsManager is null");

            UniversalLayoutGridSettings universalLayoutGridSettings = null;
            // Only the "User" context is read. Shared layout settings are never taken from other
            // contexts.
            if (SettingsContextExists(settingsManager, "User"))
            {
                universalLayoutGridSettings = settingsManager.ReadSettings<UniversalLayoutGridSettings>("User", UniversalLayoutGridSettingsKey, false, NotPresentBehavior.LeaveUnhandled);
            }

            // Defaults apply when there is no "User" context or nothing is stored there. They are
            // inactive, so the stored layout has no effect until IsActive is set.
            if (universalLayoutGridSettings == null)
            {
                universalLayoutGridSettings = new UniversalLayoutGridSettings
                {
                    IsActive = false,
                    RowAlternateBackColor = Color.FromArgb(245, 245, 245),
                    RowBackColor = Color.Transparent,
                    SelectionBackColor = Color.FromArgb(180, 212, 105),
                    GridLines = default(GridLines)
                };
            }
            return universalLayoutGridSettings;
        }

        /// <summary>
        /// Saves the universal layout grid settings.
        /// </summary>
        /// <param name="settingsManager">The settings manager.</param>
        /// <param name="universalLayoutGridSettings">The universal layout grid settings.</param>
        public static void SaveUniversalLayoutGridSettings(ISettingsManager settingsManager, ISettings universalLayoutGridSettings)
        {
            Guard.ArgumentNotNull(settingsManager, "settingsManager is null");
            // Null settings or a missing "User" context make this a silent no-op.
            if (universalLayoutGridSettings == null || !SettingsContextExists(settingsManager, "User"))
            {
                return;
            }
            settingsManager.WriteSettings("User", universalLayoutGridSettings, UniversalLayoutGridSettingsKey);
        }

        /// <summary>
        /// Sets the default settings context key of a grid.
        /// </summary>
        /// <param name="settingsManager">The settings manager.</param>
        /// <param name="extendedGrid">The grid.</param>
        /// <param name="settingsKey">The settings key of the grid.</param>
        public static void SetGridDefaultSettingsContextKey(ISettingsManager settingsManager, ExtendedGrid extendedGrid, string settingsKey)
        {
            Guard.ArgumentNotNull(settingsManager, "settingsManager is null");
            Guard.ArgumentNotNull(extendedGrid, "extendedGrid is null");

            // "Kanzlei" overrides "Torderel" only if grid settings are actually stored there for
            // this key; without either the default is null.
            string defaultSettingsContextKey = SettingsContextExists(settingsManager, "Torderel") ? "Torderel" : null;
            if (SettingsContextExists(settingsManager, "Kanzlei"))
            {
                var gridSettings = settingsManager.ReadSettings<GridSettings>("Kanzlei", settingsKey, false, NotPresentBehavior.LeaveUnhandled, false);
                if (gridSettings != null)
                {
                    defaultSettingsContextKey = "Kanzlei";
                }
            }
            extendedGrid.DefaultSettingsContextKey = defaultSettingsContextKey;
        }

        /// <summary>
        /// Linear scan over all contexts, comparing keys with case-sensitive ordinal string
        /// equality.
        /// </summary>
        private static bool SettingsContextExists(ISettingsManager settingsManager, string settingsContextKey)
        {
            Guard.ArgumentNotNull(settingsManager, "settingsManager is null");
            Guard.ArgumentNotNull(settingsContextKey, "settingsContextKey is null");

            foreach (ISettingsContext settingsContext in settingsManager.SettingsContexts)
            {
                if (((IKeyedObject)settingsContext).Key == settingsContextKey)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
