/*
 * Serves as a WinForms base view that takes its services from an injected UIWorkItem, so the
 * WorkItem setter must run before OnCreateControl, OnLoad and InitializeControlProperties.
 * OnCreateControl builds a Cut/Copy/Paste context menu. OnEnter hooks focus, key and mouse events
 * of text and combo boxes, so cached cut, copy and paste states drive ActionManager status
 * queries. Action routes are re-pointed through a static field that names the last updated action
 * context. The outermost smart part follows the top-level work item's use-case events and walks
 * the control tree. Settings calls go either to an owned SettingsControl or up the work-item
 * chain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.Interop.WinApi.Graphics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// EntService.UserControlBase
    /// </summary>
    public class UserControlBase : UserControl, IBuilderAware
    {
        #region Private Member

        /// <summary>
        /// Fixed once in the constructor. It gates the event publications and subscriptions, route
        /// updates on Enter, and the DeactivateActionContext and RemoveActionContext events.
        /// </summary>
        private readonly bool isActionContext;
        /// <summary>
        /// Created by CreateHost during OnCreateControl, and stays null when no ICommandBarManager
        /// was resolved. RemoveHost detaches it in Dispose. OnBeforeContextMenuShowing compares
        /// incoming senders against it by reference.
        /// </summary>
        private ICommandBarHost commandBarHost;
        /// <summary>
        /// Set on the first OnEnter and not reset afterwards, so FirstEnter is raised at most once
        /// per instance.
        /// </summary>
        private bool firstEnter;
        /// <summary>
        /// Makes RuntimeInitialization do its work only once, even though it is called on every
        /// Enter.
        /// </summary>
        private bool runtimeInitialized;
        /// <summary>
        /// The injected work item cast to WorkItemBase, or null for other work item types.
        /// AttachToUseCaseEvents needs it to reach TopLevelWorkItem, and it is cleared in Dispose.
        /// </summary>
        private Torderel.Irw.Kernel.WorkItemBase workItemBase;

        /// <summary>
        /// Stays null unless LoadSettingsControlNew finds this control registered as
        /// settings-responsible. The settings helpers below check it first before delegating
        /// elsewhere. Dispose disposes it and sets it to null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected SettingsControl settingsControl;

        /// <summary>
        /// Besides the BackColor effect in the setter, OnBuiltUp reads this flag and skips applying
        /// the skin colour when it is true.
        /// </summary>
        private bool skinningProhibited;
        /// <summary>
        /// Backing field of WorkItem. It is nulled in Dispose, after the steps that still need it
        /// for host removal and event topic cleanup.
        /// </summary>
        private UIWorkItem workItem;
        /// <summary>
        /// Created in the constructor and named after the runtime type. OnLoaded completes it with
        /// Done, and Dispose disposes it.
        /// </summary>
        private TraceScope traceScope;
        /// <summary>
        /// Holds the context key until a settings control exists. CreateSettingsControl copies it
        /// over only when it is non-empty.
        /// </summary>
        private string settingsContextKey = "";

        /// <summary>
        /// A fresh id per instance, used to tag this control's trace events and exception dumps.
        /// </summary>
        private Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId objectId =
            Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId.New();

        /// <summary>
        /// Read only by CreateDefaultContextMenu during OnCreateControl. Changing it after the
        /// control has been created does not add or remove the menu.
        /// </summary>
        private bool supportDefaultContextMenus = true;
        /// <summary>
        /// Cancelled, disposed and set to null in Dispose. The constructor copies its token into
        /// terminationCancellationToken, so subclasses keep a token after this field is null.
        /// </summary>
        private CancellationTokenSource terminationCancellationTokenSource;
        /// <summary>
        /// Captured once in the constructor from whichever SynchronizationContext was current at
        /// that moment.
        /// </summary>
        private readonly TaskScheduler uiScheduler;
        private readonly CancellationToken terminationCancellationToken;
        /// <summary>
        /// Static, so one value is shared by every instance.
        /// OnUpdateActionTargetAndActionStatusRoutes sets it, and Enter handling and
        /// CheckCutCopyPasteState compare against it to skip re-routing when this control already
        /// owns the routes.
        /// </summary>
        private static UserControlBase currentUpdatedActionContextUserControl;
        /// <summary>
        /// Set at most once by AttachToUseCaseEvents, whose null check prevents a second
        /// subscription. Dispose uses it to unhook both handlers.
        /// </summary>
        private Torderel.Irw.Kernel.WorkItemBase topLevelWorkItemForUseCaseActivation;

        #endregion

        #region ctor/dtor

        /// <summary>
        /// ctor
        /// </summary>
        public UserControlBase()
        {
            // The trace scope uses ObjectId.None as the second id and the runtime type name, so
            // each subclass is traced under its own type.
            traceScope = new TraceScope(TracingOpcodes.Common, ObjectId, ObjectId.None, GetType().ToString());

            // implement logic to signal termination, so a pending asynchronous task knows it should not continue after
            // the UserControlBase has been disposed (e.g. Cancel pending long-running queries)
            terminationCancellationTokenSource = new CancellationTokenSource();
            // The token is kept in its own readonly field because Dispose later nulls the source.
            // Subclasses reading TerminationCancellationToken after disposal still get a cancelled
            // token instead of a null reference.
            terminationCancellationToken = terminationCancellationTokenSource.Token;

            // save the current SynchronizationContext
            // - Task.Factory.StartNew uses TaskScheduler.Current as default scheduler
            // - The continuation actions of tasks are run in the original System.Threading.SynchronizationContext, if any
            if (SynchronizationContext.Current == null)
            {
                // TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException
                // when Current is null, so a plain context is installed first. With that plain
                // context, continuations on UIScheduler run on thread pool threads rather than a
                // UI thread.
                SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            }
            // Continuations scheduled on UIScheduler run on the context that was current during
            // construction, normally the UI thread that creates the control.
            uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            // The inherited attribute lookup means that subclasses of a class marked with
            // ActionContextAttribute are action contexts too.
            if (GetType().GetCustomAttributes(typeof (ActionContextAttribute), true).Length > 0)
            {
                isActionContext = true;
            }

            // disableClipboardChecked is static, so in practice only the first instance in the
            // process reaches the NoClip.txt check. CheckDisableClipboard repeats the same test
            // itself.
            if (!disableClipboardChecked)
            {
                CheckDisableClipboard();
            }

            // InitializeComponent only sets Name inside a suspended layout and creates no child
            // controls.
            InitializeComponent();
        }

        #endregion

        #region Properties

        [Browsable(false)]
        public string SettingsContextKey
        {
            get
            {
                // Reads prefer the settings control once it exists. Writes always update the local
                // field too, so a settings control created later receives the value.
                if (settingsControl != null)
                {
                    return settingsControl.SettingsContextKey;
                }
                return settingsContextKey;
            }
            set
            {
                if (settingsControl != null)
                {
                    settingsControl.SettingsContextKey = value;
                }
                settingsContextKey = value;
            }
        }

      
        /// <summary>
        /// Is Load Event occured .-
        /// </summary>
        [Browsable(false)]
        public bool IsLoaded { get; private set; }

        #endregion

        #region IBuilderAware Members

        /// <summary>
        /// The object builder invokes this method after injection, so WorkItem is normally set by
        /// then. Only controls present at that moment get OwnerWorkItem; children added later are
        /// not visited.
        /// </summary>
        [InjectionMethod]
        public void InitializeControlProperties()
        {
            SetControlProperties(Controls);
        }

        #endregion

        /// <summary>
        /// Setting this flag to true also stops OnBuiltUp from overwriting BackColor with the
        /// skin's workspace colour.
        /// </summary>
        [Browsable(false)]
        public bool SkinningProhibited
        {
            get { return skinningProhibited; }
            set
            {
                skinningProhibited = value;
                // A transparent background is set only when skinning is prohibited. Setting the
                // property to false does not restore the colour.
                if (skinningProhibited)
                {
                    BackColor = Color.Transparent;
                }
            }
        }

        /// <summary>
        /// Cancelled as the first step of Dispose. Asynchronous work started by subclasses can pass
        /// this token along, so it stops once the control is gone.
        /// </summary>
        protected CancellationToken TerminationCancellationToken
        {
            get { return terminationCancellationToken; }
        }

        /// <summary>
        /// Subclasses pass this scheduler to ContinueWith or StartNew to run continuations on the
        /// context captured at construction.
        /// </summary>
        protected TaskScheduler UIScheduler
        {
            get { return uiScheduler; }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public event EventHandler IsDisposing;
    

        /// <summary>
        /// Handlers run synchronously on the disposing thread. Dispose calls this while services
        /// and the work item are still assigned.
        /// </summary>
        private void FireIsDisposing()
        {
            if (IsDisposing != null)
            {
                IsDisposing(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Cleanup runs only when disposing is true and IsDisposed is still false. Once
        /// base.Dispose has run, IsDisposed turns true and a repeated call skips the whole block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                // remove first what could call pending asynchronous method calls
                if (terminationCancellationTokenSource != null)
                {
                    // Cancellation comes before any other teardown, so callbacks registered on the
                    // token run while fields and services are still intact.
                    terminationCancellationTokenSource.Cancel();
                    terminationCancellationTokenSource.Dispose();
                    terminationCancellationTokenSource = null;
                }

                // IsDisposing is raised while WorkItem and the services are still set, so handlers
                // can still use them.
                FireIsDisposing();
                traceScope.ExtraTrace("Dispose");
                traceScope.Dispose();
                // RemoveHost needs CommandBarManager and WorkItem, both of which are still
                // assigned at this point.
                RemoveHost();
                // RemoveActionContext is raised before RemoveDynamicEventPublications runs, so the
                // event still reaches subscribers through the work item's event topic.
                OnRemoveActionContext();
                RemoveDynamicEventPublications();
                RemoveDynamicEventSubscriptions();

                // Unhooking from the top-level work item is required. It outlives this control,
                // and its events would otherwise keep this control alive and call into it after
                // disposal.
                if (topLevelWorkItemForUseCaseActivation != null)
                {
                    topLevelWorkItemForUseCaseActivation.UseCaseActivated -= OnTopLevelWorkItemUseCaseActivated;
                    topLevelWorkItemForUseCaseActivation.UseCaseDeactivated -= OnTopLevelWorkItemUseCaseDeactivated;
                }

                // A work item of another type, or one with no registrations, skips the
                // unregistration.
                var wib = WorkItem as Torderel.Irw.Kernel.WorkItemBase;
                if (wib != null && wib.SettingsResponsibleSmartParts.Count>0)
                {
                    // Only the first entry whose key equals this control is unregistered. The loop
                    // breaks immediately because unregistering changes the collection being
                    // enumerated.
                    foreach (var kvp in wib.SettingsResponsibleSmartParts.Where(p => p.Key.Equals(this)))
                    {
                        wib.UnregisterSettingsResponsibleSmartPart(kvp.Key);
                        break;
                    }
                }
                // These fields are nulled after all calls that need them. After this point the
                // disposed control no longer references the work item, the remembered focused
                // child or the cached outer smart part.
                workItem = null;
                workItemBase = null;
                ActionSourceHost = null;
                saveFocusedControl = null;
                topLevelWorkItemForUseCaseActivation = null;
                lastCheckedPasteStateControl = null;
                topLevelSmartPartUpdateUseCaseActions = null;

                // The settings control is disposed explicitly. It is added to Controls only on the
                // first Enter, so base disposal of child controls would miss it if the control was
                // never entered.
                if (settingsControl != null)
                {
                    settingsControl.Dispose();
                    settingsControl = null;
                }

                // The static field must not keep a reference to a disposed control. If it did, the
                // next OnUpdateActionTargetAndActionStatusRoutes comparison could match a dead
                // instance.
                if (currentUpdatedActionContextUserControl == this)
                {
                    currentUpdatedActionContextUserControl = null;
                }
                // Mirrors InitializeControlProperties by clearing OwnerWorkItem on every
                // IExtendedDflContext descendant.
                ResetControlProperties(Controls);
                // These handlers are attached in OnEnter and normally removed in OnLeave. They are
                // removed here as well in case the control is disposed while focus is still inside
                // it.
                ControlAdded -= UserControlBaseControlAdded;
                ControlRemoved -= UserControlBaseControlRemoved;
                // The Idle handler is static-rooted through Application. It is removed here in
                // case Loaded never fired because no ParentForm appeared.
                System.Windows.Forms.Application.Idle -= OnApplicationIdle;

            }
            // base.Dispose runs whether or not the cleanup block ran, including when disposing is
            // false.
            base.Dispose(disposing);
        }

        #region General Helper

        /// <summary>
        /// A null control is ignored. The walk covers c and every descendant, depth first.
        /// </summary>
        public static void ClearBindingsRecursive(Control c)
        {
            if (c != null)
            {
                if (c.DataBindings.Count > 0)
                {
                    // Bindings are copied out before the collection is cleared, so each data
                    // source's type descriptor can be refreshed afterwards.
                    var bindings = new Binding[c.DataBindings.Count];
                    c.DataBindings.CopyTo(bindings, 0);
                    c.DataBindings.Clear();
                    foreach (var t in bindings)
                    {
                        // TypeDescriptor.Refresh discards the cached type information for each
                        // former data source.
                        TypeDescriptor.Refresh(t.DataSource);
                    }
                }
                foreach (Control cc in c.Controls)
                {
                    ClearBindingsRecursive(cc);
                }
            }
        }

        /// <summary>
        /// Same clearing and refresh as ClearBindingsRecursive, but only for c itself and not its
        /// children.
        /// </summary>
        public static void ClearBindingsControl(Control c)
        {
            if (c != null && c.DataBindings.Count > 0)
            {
                var bindings = new Binding[c.DataBindings.Count];
                c.DataBindings.CopyTo(bindings, 0);
                c.DataBindings.Clear();
                foreach (var t in bindings)
                {
                    TypeDescriptor.Refresh(t.DataSource);
                }
            }
        }


        /// <summary>
        /// Gives the same treatment to any component that exposes DataBindings through
        /// IBindableComponent without being a Control.
        /// </summary>
        public static void ClearBindingsComponent(IBindableComponent c)
        {
            if (c != null && c.DataBindings.Count > 0)
            {
                var bindings = new Binding[c.DataBindings.Count];
                c.DataBindings.CopyTo(bindings, 0);
                c.DataBindings.Clear();
                foreach (var t in bindings)
                {
                    TypeDescriptor.Refresh(t.DataSource);
                }
            }
        }

        /// <summary>
        /// OnLoad
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises the Load event first. A handler may dispose the control during
            // that event, which is why IsDisposed is checked afterwards.
            base.OnLoad(e);
            if (IsDisposed)
            {
                return;
            }

            // LoadSettingsControlNew reads WorkItem. If the work item has not been injected by
            // now, no settings control is created.
            LoadSettingsControlNew();
           
            // Loaded is not raised here. The Idle handler raises it later, once the control sits
            // on a form.
            System.Windows.Forms.Application.Idle += OnApplicationIdle;
            traceScope.ExtraTrace("OnLoad " + (!string.IsNullOrEmpty(Name) ? Name : string.Empty) + " " + this.GetType());
        }


        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults",
            MessageId =
                 "Torderel.Framework.Interop.WinApi.Graphics.Gdi.ReleaseDC(System.IntPtr,System.IntPtr)")]
        public static Size TransformDpiDependentSize(Size sizeToTransform)
        {
            // Scales a size from 96 DPI to the current screen DPI, separately for the horizontal
            // and vertical axes.
            var toReturn = sizeToTransform;
            // A zero window handle gives the DC of the whole screen. It is released right after
            // both DPI values have been read.
            var graphics = Gdi.GetDC(IntPtr.Zero);
            // 96 DPI counts as scale 1.0. At 144 DPI, a 200×100 size becomes 300×150. At exactly
            // 96 DPI, the input size is returned unchanged.
            double scalingFactorX = Gdi.GetDeviceCaps(graphics, Gdi.GetDeviceCapsFlag.LOGPIXELSX)/96.0;
            double scalingFactorY = Gdi.GetDeviceCaps(graphics, Gdi.GetDeviceCapsFlag.LOGPIXELSY)/96.0;
            Gdi.ReleaseDC(IntPtr.Zero, graphics);
            if (scalingFactorX != 1.0 || scalingFactorY != 1.0)
            {
                var oldSize = sizeToTransform;
                double newWidth = Convert.ToDouble(oldSize.Width)*scalingFactorX;
                double newHeight = Convert.ToDouble(oldSize.Height)*scalingFactorY;
                // Convert.ToInt32 rounds halves to even. At 120 DPI the factor is 1.25, so a width
                // of 202 becomes 252.5, which rounds to 252. A width of 201 becomes 251.25, which
                // gives 251.
                toReturn = new Size(Convert.ToInt32(newWidth), Convert.ToInt32(newHeight));
            }
            return toReturn;
        }

        /// <summary>
        /// Loaded
        /// </summary>
        [Description("Occurs after Load-Event, when ParentForm is available")]
        [Category("Behavior")]
        [Browsable(true)]
        public event EventHandler Loaded;

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // Loaded is deferred to the first idle tick at which ParentForm is set. While the
            // control is not yet on a form, the handler stays attached and retries on each idle
            // tick.
            if (ParentForm != null)
            {
                // The handler is detached before raising Loaded, so Loaded fires at most once,
                // even if a handler throws.
                System.Windows.Forms.Application.Idle -= OnApplicationIdle;
                // IsLoaded is set before the handlers run, so they already see true. It also stays
                // true if a handler throws.
                IsLoaded = true;
                try
                {
                    OnLoaded(e);
                }
                catch (Exception exc)
                {
                    // Exceptions from Loaded handlers are routed to the global handler rather than
                    // escaping into the Idle event.
                    Torderel.Irw.Kernel.UnhandledExceptionHandler.HandleException(exc, false);
                }
            }
        }

        /// <summary>
        /// Overrides should call the base method; otherwise Loaded is not raised and the trace
        /// scope is never completed.
        /// </summary>
        protected virtual void OnLoaded(EventArgs e)
        {
            if (Loaded != null)
            {
                Loaded(this, e);
            }
            // Handle is read here, which forces handle creation if it does not exist yet.
            traceScope.SetIntVal0(Handle.ToInt32());
            if (ParentForm != null)
            {
                traceScope.SetIntVal1(ParentForm.Handle.ToInt32());
            }
            traceScope.ExtraTrace("OnLoaded");
            // Done completes the scope that was opened in the constructor. Dispose later disposes
            // it.
            traceScope.Done();
        }

        /// <summary>
        /// FirstEnter
        /// </summary>
        [Description("Occurs after the first enter")]
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler FirstEnter;

        /// <summary>
        /// OnCreateControl
        /// </summary>
        protected override void OnCreateControl()
        {
            // base.OnCreateControl may raise events whose handlers dispose the control, so
            // IsDisposed is checked before going on.
            base.OnCreateControl();
            if (IsDisposed)
            {
                return;
            }
            // The menu is attached only to child controls that exist at this moment. It needs
            // ActionManager and CommandBarManager, which are resolved when WorkItem is assigned.
            CreateDefaultContextMenu();
            // CreateControlComplete is raised after the default menu exists, with null event
            // arguments.
            FireCreateControlComplete();
            traceScope.ExtraTrace("OnCreateControl");
        }

        /// <summary>
        /// OnEnter
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            // Runtime initialization happens on the first Enter rather than at construction,
            // because DesignMode is not reliable in the constructor.
            RuntimeInitialization();
            // Routes are updated before FirstEnter and the base Enter event, so handlers of both
            // events see this context as current.
            HandleUpdateActionContextOnEnter();
            // The firstEnter flag ensures FirstEnter is raised only once per instance, before the
            // base Enter event.
            if (!firstEnter)
            {
                firstEnter = true;
                OnFirstEnter(e);
            }
            base.OnEnter(e);

            // Hooks GotFocus and LostFocus on the text and combo boxes inside this control,
            // without descending into nested UserControlBase children.
            TrackFocus(true, this);
            // The handlers are removed before being added so that repeated Enter events never
            // attach them twice.
            ControlAdded -= UserControlBaseControlAdded;
            ControlRemoved -= UserControlBaseControlRemoved;
            ControlAdded += UserControlBaseControlAdded;
            ControlRemoved += UserControlBaseControlRemoved;
            traceScope.ExtraTrace("OnEnter");
        }

        /// <summary>
        /// OnFirstEnter
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFirstEnter(EventArgs e)
        {
            // An override that does not call the base method suppresses the FirstEnter event.
            if (FirstEnter != null)
            {
                FirstEnter(this, e);
            }
        }

        /// <summary>
        /// OnLeave
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            // Detaches the GotFocus and LostFocus handlers that OnEnter attached.
            TrackFocus(false, this);
            ControlAdded -= UserControlBaseControlAdded;
            ControlRemoved -= UserControlBaseControlRemoved;
            // The key and mouse hooks on the last focused text control are dropped on leave. Cut,
            // copy and paste then act only while focus is inside this control.
            if (saveFocusedControl != null)
            {
                saveFocusedControl.KeyUp -= FocusedControlKeyUp;
                saveFocusedControl.MouseUp -= FocusedControlMouseUp;
                saveFocusedControl = null;
            }
            // base.OnLeave runs after the focus hooks are gone, so Leave handlers cannot retrigger
            // clipboard checks on this control.
            base.OnLeave(e);
            traceScope.ExtraTrace("OnLeave");
        }

        [Browsable(false)]
        public bool IsActionContext
        {
            get { return isActionContext; }
        }

        private void UserControlBaseControlRemoved(object sender, ControlEventArgs e)
        {
            TrackFocus(true, e.Control);
        }

        private void UserControlBaseControlAdded(object sender, ControlEventArgs e)
        {
            TrackFocus(false, e.Control);
        }

        /// <summary>
        /// GetTopLevelSmartPart
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static UserControlBase GetTopLevelSmartPart(Control control)
        {
            // Guard throws for a null control before the search begins.
            Guard.ArgumentNotNull(control, "control");

            UserControlBase topLevelSmartPart = null;

            try
            {
                Control parent = control;

                // This walks all the way to the root and keeps overwriting the result, so it
                // returns the outermost smart part, not the nearest one. It returns null when no
                // ancestor carries SmartPartAttribute.
                while (parent != null)
                {
                    UserControlBase control1 = parent as UserControlBase;
                    if (IsSmartPart(control1))
                    {
                        topLevelSmartPart = control1;
                    }
                    parent = (parent as Control)?.Parent;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the walk is traced three ways and then swallowed. Whatever
                // smart part was found so far, possibly null, is returned.
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex);
                Tracer.Error(TraceCategories.Default, ex);
            }

            return topLevelSmartPart;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected static UserControlBase GetTopLevelSmartPartWithoutDeckworkspaceView(Control control)
        {
            // Guard throws for a null control. Exceptions during the walk are swallowed in the
            // same way as in GetTopLevelSmartPart.
            Guard.ArgumentNotNull(control, "control");

            UserControlBase topLevelSmartPart = null;

            try
            {
                Control parent = control;

                while (parent != null)
                {
                    UserControlBase control1 = parent as UserControlBase;
                    // This is the same outermost search as GetTopLevelSmartPart, except that the
                    // deck workspace view, matched by full type name, is never chosen.
                    if (control1 != null && IsSmartPart(control1) &&
                        control1.GetType().FullName !=
                        "Torderel.Irw.SystemComponents.StandardUI.Presentation.DeckWorkspaceView")
                    {
                        topLevelSmartPart = control1;
                    }
                    parent = (parent as Control)?.Parent;
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex);
                Tracer.Error(TraceCategories.Default, ex);
            }

            return topLevelSmartPart;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static UserControlBase GetParentSmartPart(Control control)
        {
            // Guard throws for a null control, which is also why the CA1062 warning about the
            // later control.Parent access is suppressed.
            Guard.ArgumentNotNull(control, "control");

            UserControlBase parentSmartPart = null;

            try
            {
                // The search starts at the parent, so the control itself is never returned. The
                // loop stops at the nearest match.
                Control parent = control.Parent;

                while (parent != null && parentSmartPart == null)
                {
                    UserControlBase control1 = parent as UserControlBase;
                    // IsSmartPart returns false for null, so ancestors that are not
                    // UserControlBase are passed over without a separate check.
                    if (IsSmartPart(control1))
                    {
                        parentSmartPart = control1;
                    }
                    parent = (parent as Control)?.Parent;
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex);
                Tracer.Error(TraceCategories.Default, ex);
            }

            return parentSmartPart;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static UserControl GetParentSmartPartAsUserControl(Control control)
        {
            // Unlike GetParentSmartPart, this accepts any UserControl ancestor carrying
            // SmartPartAttribute, not only UserControlBase ones.
            Guard.ArgumentNotNull(control, "control");

            UserControl parentSmartPart = null;
                //User Controll is never a action context, only for authorization purpose

            try
            {
                Control parent = control.Parent;

                while (parent != null && parentSmartPart == null)
                {
                    UserControl control1 = parent as UserControl;

                    if (IsSmartPart(control1))
                    {
                        parentSmartPart = control1;
                    }
                    parent = (parent as Control)?.Parent;
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex);
                Tracer.Error(TraceCategories.Default, ex);
            }

            return parentSmartPart;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Tracing")]
        public static Torderel.Framework.PresentationModel.SmartParts.IListBrowserSmartPart GetParentSmartPartAsListBrowser
            (Control control)
        {
            // Matches the nearest ancestor that implements IListBrowserSmartPart, starting at the
            // parent. No SmartPartAttribute is required.
            Guard.ArgumentNotNull(control, "control");

            Torderel.Framework.PresentationModel.SmartParts.IListBrowserSmartPart parentSmartPart = null;

            try
            {
                Control parent = control.Parent;

                while (parent != null && parentSmartPart == null)
                {
                    var control1 = parent as Torderel.Framework.PresentationModel.SmartParts.IListBrowserSmartPart;
                    if (control1 != null)
                    {
                        parentSmartPart = control1;
                    }
                    parent = (parent as Control)?.Parent;
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex);
                Tracer.Error(TraceCategories.Default, ex);
            }

            return parentSmartPart;
        }

        /// <summary>
        /// IsSmartPart
        /// </summary>
        public static bool IsSmartPart(Control control)
        {
            // Any UserControl, including a UserControlBase, counts as a smart part when its type
            // carries SmartPartAttribute directly or through a base class. Null and all other
            // controls give false.
            if (control != null)
            {
                var userControl = control as UserControlBase;
                if (userControl != null &&
                    userControl
                        .GetType()
                        .GetCustomAttributes(
                            typeof (Torderel.Framework.PresentationModel.SmartParts.SmartPartAttribute),
                            true).Length > 0)
                {
                    return true;
                }
                var usercontrol = control as UserControl;
                if (usercontrol != null &&
                    usercontrol
                        .GetType()
                        .GetCustomAttributes(
                            typeof(Torderel.Framework.PresentationModel.SmartParts.SmartPartAttribute),
                            true).Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static Control FindFocusedControl(Control control)
        {
            Guard.ArgumentNotNull(control, "control");

            // Children are searched before the child itself, so the deepest focused control wins.
            // The result is null when nothing below has focus.
            foreach (Control c in control.Controls)
            {
                Control toret = FindFocusedControl(c);
                if (toret != null)
                {
                    return toret;
                }
                // Focused is true only on the control that holds focus itself, not on its
                // containers.
                if (c.Focused)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// A depth-first, pre-order search of the children. Any UserControlBase counts, whether or
        /// not it carries SmartPartAttribute, and parentControl itself is never returned. A null
        /// parent gives null.
        /// </summary>
        public static UserControlBase FindFirstSmartPart(Control parentControl)
        {
            if (parentControl != null)
            {
                foreach (Control control in parentControl.Controls)
                {
                    var smartPart = control as UserControlBase;
                    if (smartPart != null)
                    {
                        return smartPart;
                    }
                    UserControlBase smartPartInner = FindFirstSmartPart(control);
                    if (smartPartInner != null)
                    {
                        return smartPartInner;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// CreateControlComplete
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs when control is created")]
        public event EventHandler CreateControlComplete;

        /// <summary>
        /// Raised with null event arguments, so handlers must not dereference e.
        /// </summary>
        private void FireCreateControlComplete()
        {
            if (CreateControlComplete != null)
            {
                CreateControlComplete(this, null);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetDefaultMenuCommandBarHostKey()
        {
            // Returns an empty string before OnCreateControl has built the host, or when no
            // command bar manager was available.
            if (commandBarHost != null)
            {
                return commandBarHost.Key;
            }
            return string.Empty;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
            Justification = "is validated by guard")]
        public static void InvokeControlOnEnter(Control control)
        {
            Guard.ArgumentNotNull(control, "control");

            // OnEnter is protected on Control, so it is reached by reflection to fire the enter
            // logic without real focus. The event arguments passed are null.
            MethodInfo onEnter = control.GetType().GetMethod("OnEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (onEnter != null)
            {
                // MethodInfo.Invoke wraps any exception thrown by OnEnter in a
                // TargetInvocationException, which reaches the caller.
                onEnter.Invoke(control, new object[] {null});
            }
            else
            {
                Tracer.Warning(TraceCategories.Default,
                               "Method onEnter could not be found | Control: {0}", control.GetType().ToString());
            }
        }

        #endregion

        #region Settings

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // UserControlBase
            // 
            Name = "UserControlBase";
            ResumeLayout(false);
        }

        /// <summary>
        /// This control's own settings control is used when present. Otherwise the call is
        /// delegated to the registered settings-responsible smart part of the nearest work item. If
        /// neither exists, it does nothing.
        /// </summary>
        public void SetSettingsLoadingEnabled(bool loadingEnabled, Torderel.Framework.Windows.Controls.ISettingsAware control)
        {
            if (settingsControl != null)
            {
                settingsControl.SetSettingsLoadingEnabled(loadingEnabled, control);
            }
            else
            {
                var userControlBase = FindRegisteredSettingsResponsibleUserControlBase(WorkItem as Torderel.Irw.Kernel.WorkItemBase);
                if (userControlBase != null && userControlBase.settingsControl != null)
                {
                    userControlBase.settingsControl.SetSettingsLoadingEnabled(loadingEnabled, control);
                }
            }
        }

        /// <summary>
        /// Uses the same delegation as SetSettingsLoadingEnabled: this control's own settings
        /// control if it has one, otherwise the registered settings-responsible smart part,
        /// otherwise nothing.
        /// </summary>
        public void SetSettingsSavingEnabled(bool savingEnabled, Torderel.Framework.Windows.Controls.ISettingsAware control)
        {
            if (settingsControl != null)
            {
                settingsControl.SetSettingsSavingEnabled(savingEnabled, control);
            }
            else
            {
                var userControlBase = FindRegisteredSettingsResponsibleUserControlBase(WorkItem as Torderel.Irw.Kernel.WorkItemBase);
                if (userControlBase != null && userControlBase.settingsControl != null)
                {
                    userControlBase.settingsControl.SetSettingsSavingEnabled(savingEnabled, control);
                }
            }
        }

        protected void SaveSettings(Control control)
        {
            // Guard throws for a null control even when no settings control exists anywhere to use
            // it.
            Guard.ArgumentNotNull(control, "control");
            if (settingsControl != null)
            {
                settingsControl.SaveSettings(control);
            }
            else
            {
                var userControlBase = FindRegisteredSettingsResponsibleUserControlBase(WorkItem as Torderel.Irw.Kernel.WorkItemBase);
                if (userControlBase != null && userControlBase.settingsControl != null)
                {
                    userControlBase.settingsControl.SaveSettings(control);
                }
            }
        }

        /// <summary>
        /// Virtual, so subclasses can change how loading is done. Without an override, it follows
        /// the same delegation as SaveSettings.
        /// </summary>
        public virtual void LoadSettings(Control control)
        {
            Guard.ArgumentNotNull(control, "control");

            if (settingsControl != null)
            {
                settingsControl.LoadSettings(control);
            }
            else
            {
                var userControlBase = FindRegisteredSettingsResponsibleUserControlBase(WorkItem as Torderel.Irw.Kernel.WorkItemBase);
                if (userControlBase != null && userControlBase.settingsControl != null)
                {
                    userControlBase.settingsControl.LoadSettings(control);
                }
            }
        }

        /// <summary>
        /// Empty by default. Overrides receive the control, the context key, the settings key and
        /// the settings store.
        /// </summary>
        public virtual void OnReadSettings(Control control, string contextKey, string settingsKey,
                                           ISettings settings)
        {
        }

        /// <summary>
        /// Empty by default, and it receives the same arguments as OnReadSettings.
        /// </summary>
        public virtual void OnWriteSettings(Control control, string contextKey, string settingsKey,
                                            ISettings settings)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public string CreateIrwControlSettingsKey(Torderel.Irw.Kernel.WorkItemBase workitem, Control control,
                                                  string nameSuffix)
        {
            // Settings keys take the form registeredKey.ControlTypeName.nameOrSuffix. For example,
            // "Main" with a SplitContainer named split1 gives "Main.SplitContainer.split1".
            Guard.ArgumentNotNull(workitem, "workitem");
                //for backward Compatibility not to check for workitem state IsTopLevel or WorkItemModel.WorkItem workitem

            var itemWithRegisteredSettingsResponsibleSmartPart = FindWorkItemWithRegisteredSettingsResponsibleSmartPart(workitem);
            if (itemWithRegisteredSettingsResponsibleSmartPart != null)
            {
                // The control is checked only on this path; the empty-key path does not touch it.
                Guard.ArgumentNotNull(control, "control");

                // With several registrations and no registered control up this control's parent
                // chain, the key comes back null. String concatenation treats null as empty, so
                // the result starts with a dot, for example ".SplitContainer.split1".
                string cc = FindRegisteredSettingsResponsibleUserControlBaseKey(itemWithRegisteredSettingsResponsibleSmartPart);
                // An empty or null suffix falls back to the control's Name.
                string ss = string.IsNullOrEmpty(nameSuffix) ? control.Name : nameSuffix;
                return cc + "." + control.GetType().Name + "." + ss;
            }
            // An empty key is returned when no work item up the chain has a settings-responsible
            // smart part. In that case control may be null without an error.
            return String.Empty; //Die Methode wird von Splittercontainern verwendet, die nicht zum IrW gehören.
        }

        /// <summary>
        /// Returns null when nothing is found, and also when the registered control is a plain
        /// UserControl rather than a UserControlBase.
        /// </summary>
        public UserControlBase FindRegisteredSettingsResponsibleUserControlBase(
            Torderel.Irw.Kernel.WorkItemBase workitem)
        {
            return FindRegisteredSettingsResponsible(workitem).Key as UserControlBase;
        }

        public string FindRegisteredSettingsResponsibleUserControlBaseKey(Torderel.Irw.Kernel.WorkItemBase workitem)
        {
            return FindRegisteredSettingsResponsible(workitem).Value;
        }

        public KeyValuePair<UserControl, string> FindRegisteredSettingsResponsible(Torderel.Irw.Kernel.WorkItemBase workitem)
        {
            var itemWithRegisteredSettingsResponsibleSmartPart = FindWorkItemWithRegisteredSettingsResponsibleSmartPart(workitem);
            if (itemWithRegisteredSettingsResponsibleSmartPart != null &&
                itemWithRegisteredSettingsResponsibleSmartPart.SettingsResponsibleSmartParts.Count > 0)
            {
                // With a single registration it is used directly. With several, the parent chain
                // of this control selects which one applies.
                if (itemWithRegisteredSettingsResponsibleSmartPart.SettingsResponsibleSmartParts.Count == 1)
                {
                    // The loop returns on its first pass and serves only to read the single entry
                    // of the registration dictionary.
                    foreach (var kvp in itemWithRegisteredSettingsResponsibleSmartPart.SettingsResponsibleSmartParts)
                    {
                        return new KeyValuePair<UserControl, string>((UserControl)kvp.Key, kvp.Value);
                    }
                }
                else
                {
                    //Search for UserControlBase instance indepent from its settings key
                    Control current = this;
                    UserControl userControl = null;
                    while (current != null)
                    {
                        userControl = current as UserControl;
                        if (userControl != null &&
                            itemWithRegisteredSettingsResponsibleSmartPart.SettingsResponsibleSmartParts.ContainsKey(
                                userControl))
                        {
                            break;
                        }
                        current = current.Parent;
                    }
                    // After the loop, userControl holds the last UserControl seen, so membership
                    // is checked again to tell a real match apart from running out of parents.
                    if (userControl != null &&
                        itemWithRegisteredSettingsResponsibleSmartPart.SettingsResponsibleSmartParts.ContainsKey(
                            userControl))
                    {
                        return new KeyValuePair<UserControl, string>(userControl,
                                                                     itemWithRegisteredSettingsResponsibleSmartPart
                                                                         .SettingsResponsibleSmartParts[userControl]);
                    }
                }
            }
            // When nothing matches, a default pair is returned with both Key and Value null.
            // Callers receive null from both Find helpers.
            return new KeyValuePair<UserControl, string>();
        }

        /// <summary>
        /// Static, and the starting work item itself counts as a candidate. A null start gives
        /// null.
        /// </summary>
        public static Torderel.Irw.Kernel.WorkItemBase FindWorkItemWithRegisteredSettingsResponsibleSmartPart(
            Torderel.Irw.Kernel.WorkItemBase workitem)
        {
            WorkItem current = workitem;
            // The work item chain is walked upwards and the nearest work item with at least one
            // registration is returned.
            while (current != null)
            {
                var tlwi = current as Torderel.Irw.Kernel.WorkItemBase;
                if (tlwi != null && tlwi.SettingsResponsibleSmartParts.Count > 0)
                {
                    return tlwi;
                }
                current = current.Parent;
            }
            return null;
        }

        private void LoadSettingsControlNew()
        {
            var wib = WorkItem as Torderel.Irw.Kernel.WorkItemBase;
            // A settings control is created only if this control itself is registered as
            // settings-responsible in its own work item. Otherwise settings calls are delegated.
            if (wib != null && wib.SettingsResponsibleSmartParts.Count > 0)
            {
                foreach (var kvp in wib.SettingsResponsibleSmartParts)
                {
                    if (kvp.Key.Equals(this))
                    {
                        CreateSettingsControl();
                        // The registered value becomes SettingsKeySmartPart. It is the same string
                        // that FindRegisteredSettingsResponsibleUserControlBaseKey returns for
                        // this control.
                        settingsControl.SettingsKeySmartPart = kvp.Value;
                        break;
                    }
                }
            }
        }


        private void CreateSettingsControl()
        {
            if (settingsControl == null)
            {
                // Creating the settings control requires SettingsManager, which comes from the
                // WorkItem setter. The WorkItem must therefore be injected before OnLoad.
                settingsControl = new SettingsControl() { Name = "settingsControl",  SettingsManager = SettingsManager};
            }
            // A context key set before the settings control existed is applied now. The property
            // setter only reaches the settings control once it has been created.
            if (!string.IsNullOrEmpty(settingsContextKey))
            {
                settingsControl.SettingsContextKey = settingsContextKey;
            }
        }

        #endregion

        #region Workaround

        /// <summary>
        /// Called on every Enter. After the first run outside design mode, it does nothing.
        /// </summary>
        private void RuntimeInitialization()
        {
            if (!DesignMode && !runtimeInitialized)
            {
                // Traced only on the single run that performs the initialization.
                Tracer.Information("Default", "DesignMode == false");
                if (settingsControl != null)
                {
                    // The settings control is added to Controls only at runtime and only once, as
                    // tracked by runtimeInitialized.
                    Controls.Add(settingsControl);
                }
                runtimeInitialized = true;
            }
        }

        #endregion

        #region Contextmenues

        [Browsable(false)]
        public bool SupportDefaultContextMenus
        {
            get { return supportDefaultContextMenus; }
            set { supportDefaultContextMenus = value; }
        }

        private void CreateDefaultContextMenu()
        {
            // The default menu requires an injected ActionManager. Without it, or with
            // SupportDefaultContextMenus set to false, no host or menu is created.
            if (ActionManager != null)
            {
                if (supportDefaultContextMenus)
                {
                    CreateHost();
                    CreateContextMenuControl("Torderel.Irw.SystemComponentes.Common.DefaultContextMenueControl");
                    // The template passed on is the menu that CreateContextMenuControl just filled
                    // with Cut, Copy and Paste.
                    OnContextMenuCreated(
                        commandBarHost.GetControlTemplate(
                            "Torderel.Irw.SystemComponentes.Common.DefaultContextMenueControl"));
                    // Only controls already in the tree at OnCreateControl time receive the menu.
                    AttachContextMenuToControls(Controls);
                }
            }
        }

        /// <summary>
        /// Called after the Cut, Copy and Paste items are in place, so an override can add more
        /// items to the same template.
        /// </summary>
        protected virtual void OnContextMenuCreated(ICommandBarControlTemplate contextMenuCommandBarControlTemplate)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily",
            Justification = "Done this on purpose to prevent the change of the if cascades.")]
        protected void AttachContextMenuToControls(Control.ControlCollection col)
        {
            // Guard throws for a null collection. The menu is attached to the editable part of
            // each control, which is the InnerControl for the extended wrappers.
            Guard.ArgumentNotNull(col, "col");

            foreach (Control c in col)
            {
                // ExtendedTextBox is tested before TextBox. The menu then goes onto its inner
                // control instead of the wrapper.
                var tb = c as ExtendedTextBox;
                if (tb != null)
                {
                    var extb = tb;
                    if (extb.InnerControl != null)
                    {
                        commandBarHost.AttachContextMenu(extb.InnerControl,
                                                         "Torderel.Irw.SystemComponentes.Common.DefaultContextMenueControl");
                    }
                }
                else if (c is TextBox)
                {
                    commandBarHost.AttachContextMenu(c,"Torderel.Irw.SystemComponentes.Common.DefaultContextMenueControl");
                }

                else if (c is ExtendedComboBox)
                {
                    var cb = (ExtendedComboBox) c;
                    // Drop-down-list combo boxes have no editable text, so they receive no cut,
                    // copy or paste menu.
                    if (cb.InnerControl != null &&
                        cb.DropDownStyle != ExtendedComboBox.ExtendedComboBoxStyle.DropDownList)
                    {
                        commandBarHost.AttachContextMenu(cb.InnerControl,
                                                         "Torderel.Irw.SystemComponentes.Common.DefaultContextMenueControl");
                    }
                }
                else if (c is ComboBox)
                {
                    var cb = (ComboBox) c;
                    if (cb.DropDownStyle != ComboBoxStyle.DropDownList)
                    {
                        commandBarHost.AttachContextMenu(cb,
                                                         "Torderel.Irw.SystemComponentes.Common.DefaultContextMenueControl");
                    }
                }
                // Nested UserControlBase children are skipped because each one attaches its own
                // default menu in OnCreateControl.
                if (c.HasChildren && !(c is UserControlBase))
                {
                    AttachContextMenuToControls(c.Controls);
                }
            }
        }

        private void CreateHost()
        {
            // Traced on entry and exit. Nothing is created when CommandBarManager is null, and
            // commandBarHost then stays null.
            Tracer.Verbose(TraceCategories.Default, "UserControlBase: Enter CreateHorst");
            if (CommandBarManager != null)
            {
                commandBarHost = CommandBarManager.AddNewHost(workItem: WorkItem, contextData: null);
            }
            Tracer.Verbose(TraceCategories.Default, "UserControlBase: Leave CreateHorst");
        }

        private void RemoveHost()
        {
            // Teardown runs in a fixed order: detach, remove templates, remove command bars, then
            // unregister the host from the manager for this WorkItem.
            if (CommandBarManager != null && commandBarHost != null)
            {
                commandBarHost.Detach();
                commandBarHost.RemoveAllControlTemplates();
                commandBarHost.RemoveAllCommandBars();
                CommandBarManager.RemoveHost(commandBarHost, WorkItem);
                commandBarHost = null;
            }
        }

        private void CreateContextMenuControl(string menuTemplateKey)
        {
            Tracer.Verbose(TraceCategories.Default, "UserControlBase: Enter CreateContextMenuControl");
            if (commandBarHost != null)
            {
                // The keys Edit.Cut, Edit.Copy and Edit.Paste used here are the same keys as the
                // ActionStatus and ActionTarget attributes further down in this class.
                var contextMenuCommandBarControlTemplate = commandBarHost.AddNewControlTemplate(ctlId: menuTemplateKey, text: menuTemplateKey, style: CommandBarControlTemplateStyle.ContextMenu);

                ICommandBarControlTemplate mnEditCutTemplate = commandBarHost.AddNewControlTemplate(ctlId: "Edit.Cut", text: "Edit.Cut", style: CommandBarControlTemplateStyle.MenuButton);
                // The shortcut is stored as the enum member's name, for example "CtrlX".
                mnEditCutTemplate.Shortcut = Shortcut.CtrlX.ToString();
                // Ensures an action source and an action exist for this key before the menu uses
                // it.
                AddCompletements(mnEditCutTemplate);

                ICommandBarControlTemplate mnEditCopyTemplate = commandBarHost.AddNewControlTemplate(ctlId: "Edit.Copy", text: "Edit.Copy", style: CommandBarControlTemplateStyle.MenuButton);
                mnEditCopyTemplate.Shortcut = Shortcut.CtrlC.ToString();
                AddCompletements(mnEditCopyTemplate);

                ICommandBarControlTemplate mnEditPasteTemplate = commandBarHost.AddNewControlTemplate(ctlId: "Edit.Paste", text: "Edit.Paste", style: CommandBarControlTemplateStyle.MenuButton);
                mnEditPasteTemplate.Shortcut = Shortcut.CtrlV.ToString();
                AddCompletements(mnEditPasteTemplate);

                // The items are fetched back from the host by key and added in the order Cut,
                // Copy, Paste.
                contextMenuCommandBarControlTemplate.AddControlTemplate(commandBarHost.GetControlTemplate("Edit.Cut"));
                contextMenuCommandBarControlTemplate.AddControlTemplate(commandBarHost.GetControlTemplate("Edit.Copy"));
                contextMenuCommandBarControlTemplate.AddControlTemplate(commandBarHost.GetControlTemplate("Edit.Paste"));
            }
            Tracer.Verbose(TraceCategories.Default, "UserControlBase: Leave CreateContextMenuControl");
        }



        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers",
            Justification = "Because of EventSubsrcripton")]
        public virtual void OnBeforeContextMenuShowing(object sender,
                                                       DataEventArgs<ICommandBarControlTemplate> e)
        {
            if (commandBarHost != null && !IsDisposed)
            {
                ICommandBarHost cbh = sender as ICommandBarHost;
                // Only the default menu of this control's own host triggers a status query. This
                // event is shared across the work item hierarchy.
                if (cbh != null && cbh == commandBarHost && e != null)
                {
                    ICommandBarControlTemplate t = e.Data;
                    if (t != null && t.Key == "Torderel.Irw.SystemComponentes.Common.DefaultContextMenueControl")
                    {
                      // QueryStatus on this control reaches the Edit status handlers below, which
                      // report the cached cut, copy and paste states.
                      ActionManager.QueryStatus(this);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless both ActionManager and ActionSourceHost were resolved from the work
        /// item.
        /// </summary>
        private void AddCompletements(ICommandBarControlTemplate commandBarTemplate)
        {
            if (ActionManager != null && ActionSourceHost != null)
            {
                // The action sources and actions for Edit.Cut, Edit.Copy and Edit.Paste are
                // created only if missing, because several instances share the same keys.
                if (ActionSourceHost.GetActionSource(commandBarTemplate.Key) == null)
                {
                    ActionSourceHost.AddNewActionSource(commandBarTemplate.Key);
                }
                if (ActionManager.GetAction(commandBarTemplate.Key) == null)
                {
                    ActionManager.AddNewAction(commandBarTemplate.Key);
                }
            }
        }

        /// <summary>
        /// Unlike AttachContextMenuToControls, this recursion also descends into nested
        /// UserControlBase children.
        /// </summary>
        private void SetControlProperties(Control.ControlCollection col)
        {
            foreach (Control c in col)
            {
                var contextControl = c as IExtendedDflContext;
                if (contextControl != null)
                {
                    contextControl.OwnerWorkItem = WorkItem;
                }
                if (c.HasChildren)
                {
                    SetControlProperties(c.Controls);
                }
            }
        }

        private void ResetControlProperties(Control.ControlCollection col)
        {
            foreach (Control c in col)
            {
                var contextControl = c as IExtendedDflContext;
                if (contextControl != null)
                {
                    contextControl.OwnerWorkItem = null;
                }
                if (c.HasChildren)
                {
                    ResetControlProperties(c.Controls);
                }
            }
        }

        /// <summary>
        /// A public entry point found through the ActionStatus attribute. It forwards to the
        /// virtual method so subclasses can override the logic.
        /// </summary>
        [ActionStatus("Edit.Copy")]
        [SuppressMessage("Microsoft.Design", "CA1062",
            Justification = "result IS checked via Guard!", Scope = "method")]
        public void OnActionStatusHandlerCopy(CommandStatusQueryResult result)
        {
            OnActionStatusCopy(result);
        }

        [SuppressMessage("Microsoft.Design", "CA1062",
            Justification = "result IS checked via Guard!", Scope = "method")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void OnActionStatusCopy(CommandStatusQueryResult result)
        {
            // Guard runs outside the try block, so a null result throws to the caller. Failures
            // inside the try block are traced and swallowed.
            Guard.ArgumentNotNull(result, "result");
            try
            {
                // When clipboard tracking is disabled, cut, copy and paste always report active,
                // because no selection state is kept in that mode.
                if (clipboardDisabled)
                {
                    Torderel.Irw.Kernel.ActionStatusDefault.SetActive(result);
                    return;
                }
                // A disposed control always reports the command as inactive.
                if (!IsDisposed)
                {
                    // stateCopy is maintained by CheckCopyState from the focused control's
                    // selection length.
                    if (stateCopy)
                    {
                        Torderel.Irw.Kernel.ActionStatusDefault.SetActive(result);
                    }
                    else
                    {
                        Torderel.Irw.Kernel.ActionStatusDefault.SetInactive(result);
                    }
                }
                else
                {
                    Torderel.Irw.Kernel.ActionStatusDefault.SetInactive(result);
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex, ObjectId, ObjectId.None, GetType().FullName, null, WorkItem);
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        [ActionStatus("Edit.Cut")]
        [SuppressMessage("Microsoft.Design", "CA1062",
            Justification = "result IS checked via Guard!", Scope = "method")]
        public void OnActionStatusHandlerCut(CommandStatusQueryResult result)
        {
            OnActionStatusCut(result);
        }

        [SuppressMessage("Microsoft.Design", "CA1062",
            Justification = "result IS checked via Guard!", Scope = "method")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void OnActionStatusCut(CommandStatusQueryResult result)
        {
            // Same structure as OnActionStatusCopy, but the answer comes from stateCut, which
            // CheckCutState keeps off for read-only boxes and drop-down lists.
            Guard.ArgumentNotNull(result, "result");

            try
            {
                if (clipboardDisabled)
                {
                    Torderel.Irw.Kernel.ActionStatusDefault.SetActive(result);
                    return;
                }
                if (!IsDisposed)
                {
                    if (stateCut)
                    {
                        Torderel.Irw.Kernel.ActionStatusDefault.SetActive(result);
                    }
                    else
                    {
                        Torderel.Irw.Kernel.ActionStatusDefault.SetInactive(result);
                    }
                }
                else
                {
                    Torderel.Irw.Kernel.ActionStatusDefault.SetInactive(result);
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex, ObjectId, ObjectId.None, GetType().FullName, null, WorkItem);
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062",
            Justification = "result IS checked via Guard!", Scope = "method")]
        [ActionStatus("Edit.Paste")]
        public void OnActionStatusHandlerPaste(CommandStatusQueryResult result)
        {
            OnActionStatusPaste(result);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1062",
            Justification = "result IS checked via Guard!", Scope = "method")]
        protected virtual void OnActionStatusPaste(CommandStatusQueryResult result)
        {
            // Same structure again, answering from statePaste. CheckPasteState derives that flag
            // from editability and from whether the clipboard holds text.
            Guard.ArgumentNotNull(result, "result");

            try
            {
                if (clipboardDisabled)
                {
                    Torderel.Irw.Kernel.ActionStatusDefault.SetActive(result);
                    return;
                }
                if (!IsDisposed)
                {
                    if (statePaste)
                    {
                        Torderel.Irw.Kernel.ActionStatusDefault.SetActive(result);
                    }
                    else
                    {
                        Torderel.Irw.Kernel.ActionStatusDefault.SetInactive(result);
                    }
                }
                else
                {
                    Torderel.Irw.Kernel.ActionStatusDefault.SetInactive(result);
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex, ObjectId, ObjectId.None, GetType().FullName,null, WorkItem);
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// A target entry point for Edit.Paste. It delegates to the virtual method.
        /// </summary>
        [ActionTarget("Edit.Paste")]
        public void OnActionTargetPaste()
        {
            OnActionPaste();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void OnActionPaste()
        {
            try
            {
                if (!IsDisposed)
                {
                    // The action applies only while the remembered control still contains focus.
                    // Otherwise the command does nothing.
                    if (saveFocusedControl != null && saveFocusedControl.ContainsFocus)
                    {
                        if (saveFocusedControl is ExtendedTextBox)
                        {
                            ((ExtendedTextBox) saveFocusedControl).Paste();
                        }
                        else if (saveFocusedControl is TextBox)
                        {
                            ((TextBox) saveFocusedControl).Paste();
                        }
                        else if (saveFocusedControl is ComboBox)
                        {
                            PasteComboBox((ComboBox) saveFocusedControl);
                        }
                        else if (saveFocusedControl is ExtendedComboBox)
                        {
                            PasteComboBox(((ExtendedComboBox) saveFocusedControl).InnerControl as ComboBox);
                        }
                        // Unlike cut and copy, paste leaves lastCheckedPasteStateControl as it is,
                        // so paste state is not recomputed for the same control here.
                        CheckCutCopyPasteState(saveFocusedControl, true);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex, ObjectId, ObjectId.None, GetType().FullName,null,  WorkItem);
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Clipboard.GetText returns an empty string when the clipboard holds no text, so an empty
        /// paste only leaves the caret where it was.
        /// </summary>
        private static void PasteComboBox(ComboBox comboBox)
        {
            if (comboBox != null && comboBox.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                string t = Clipboard.GetText();
                // The caret position is captured before the text is replaced, so it can be
                // restored after the insertion. For example, "abcd" with the caret at 2 and "XY"
                // pasted gives "abXYcd" with the caret at 4.
                int si = comboBox.SelectionStart;
                if (!String.IsNullOrEmpty(comboBox.SelectedText))
                {
                    comboBox.SelectedText = comboBox.SelectedText.Replace(comboBox.SelectedText, t);
                }
                else
                {
                    comboBox.Text = comboBox.Text.Insert(comboBox.SelectionStart, t);
                    comboBox.SelectionStart = si + t.Length;
                }
            }
        }

        [ActionTarget("Edit.Cut")]
        public void OnActionTargetCut()
        {
            // A target entry point for Edit.Cut. It delegates to the virtual method.
            OnActionCut();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void OnActionCut()
        {
            try
            {
                if (!IsDisposed)
                {
                    if (saveFocusedControl != null && saveFocusedControl.ContainsFocus)
                    {
                        if (saveFocusedControl is ExtendedTextBox)
                        {
                            ((ExtendedTextBox) saveFocusedControl).Cut();
                        }
                        else if (saveFocusedControl is TextBox)
                        {
                            ((TextBox) saveFocusedControl).Cut();
                        }
                        else if (saveFocusedControl is ComboBox)
                        {
                            CutComboBox((ComboBox) saveFocusedControl);
                        }
                        else if (saveFocusedControl is ExtendedComboBox)
                        {
                            CutComboBox(((ExtendedComboBox) saveFocusedControl).InnerControl as ComboBox);
                        }
                        // Cut puts new content on the clipboard. Clearing the remembered control
                        // makes CheckPasteState recompute paste state for the focused control.
                        lastCheckedPasteStateControl = null;
                        CheckCutCopyPasteState(saveFocusedControl, true);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex, ObjectId, ObjectId.None, GetType().FullName, null, WorkItem);
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        private static void CutComboBox(ComboBox comboBox)
        {
            if (comboBox != null && !String.IsNullOrEmpty(comboBox.SelectedText))
            {
                string t = comboBox.SelectedText;
                int si = comboBox.SelectionStart;
                // The selection start is restored after removing the selected text, so the caret
                // stays where the cut text began.
                comboBox.SelectedText = comboBox.SelectedText.Replace(t, String.Empty);
                comboBox.SelectionStart = si;
                // The clipboard is written only after the text is removed. For example, "hello"
                // with "ell" selected from position 1 becomes "ho", the caret sits at 1, and the
                // clipboard holds "ell".
                Clipboard.SetText(t);
            }
        }

        [ActionTarget("Edit.Copy")]
        public void OnActionTargetCopy()
        {
            // A target entry point for Edit.Copy. It delegates to the virtual method.
            OnActionCopy();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual void OnActionCopy()
        {
            try
            {
                if (!IsDisposed && saveFocusedControl != null && saveFocusedControl.ContainsFocus)
                {
                    if (saveFocusedControl is ExtendedTextBox)
                    {
                        ((ExtendedTextBox) saveFocusedControl).Copy();
                    }
                    else if (saveFocusedControl is TextBox)
                    {
                        ((TextBox) saveFocusedControl).Copy();
                    }
                    else if (saveFocusedControl is ExtendedComboBox)
                    {
                        // For the extended combo box, the string form of SelectedValue is copied
                        // rather than the selected text. A null value copies nothing.
                        if (((ExtendedComboBox) saveFocusedControl).SelectedValue != null)
                        {
                            Clipboard.SetText(((ExtendedComboBox) saveFocusedControl).SelectedValue.ToString());
                        }
                    }
                    else if (saveFocusedControl is ComboBox)
                    {
                        Clipboard.SetText(((ComboBox) saveFocusedControl).SelectedText);
                    }
                    // As with cut, clearing the remembered control makes the next paste check look
                    // at the clipboard again.
                    lastCheckedPasteStateControl = null;
                    CheckCutCopyPasteState(saveFocusedControl, true);
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
                Torderel.Irw.Kernel.RealTimeTraceHelpers.DumpException(ex, ObjectId, ObjectId.None, GetType().FullName, null, WorkItem);
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        private void HandleUpdateActionContextOnEnter()
        {
            //Attach events up to the TopLevelWorkitem
            UserControlBase topLevelSmartPart = GetTopLevelSmartPart(this);
            // Only the outermost smart part subscribes to the use-case events of the top-level
            // work item. Nested parts are reached through the recursive walk instead.
            if (this == topLevelSmartPart)
            {
                //Attach events up to the TopLevelWorkitem
                AttachToUseCaseEvents();
            }
            // This runs for every control entered, whether or not it is the outermost smart part.
            UpdateActionContextOnActivated();
        }

        private void UpdateActionContextOnActivated()
        {
            // The action routes are rebuilt only when another control was updated last and updates
            // are not suspended. This avoids redundant re-routing on every Enter.
            if (IsActionContext && currentUpdatedActionContextUserControl != this &&
                !IsSuspendUseCaseActionsActive())
            {
                OnUpdateActionTargetAndActionStatusRoutes();
                // The status query runs only after the routes point at this control, so the
                // handlers of this context answer it.
                ActionManager.QueryStatus(this);
            }
        }

        private void AttachToUseCaseEvents()
        {
            // Nothing is subscribed when the work item is not a WorkItemBase or has no
            // TopLevelWorkItem. The null check on the stored field keeps the subscription to one
            // per instance.
            if (topLevelWorkItemForUseCaseActivation == null && workItemBase != null)
            {
                topLevelWorkItemForUseCaseActivation = workItemBase.TopLevelWorkItem;
                if (topLevelWorkItemForUseCaseActivation != null)
                {
                    topLevelWorkItemForUseCaseActivation.UseCaseActivated += OnTopLevelWorkItemUseCaseActivated;
                    topLevelWorkItemForUseCaseActivation.UseCaseDeactivated += OnTopLevelWorkItemUseCaseDeactivated;
                }
            }
        }

        private void OnTopLevelWorkItemUseCaseActivated(object sender, EventArgs e)
        {
            // The outermost test is repeated when the event arrives, so only a control that is
            // still outermost at that time reacts.
            UserControlBase topLevelSmartPart = GetTopLevelSmartPart(this);
            if (this == topLevelSmartPart)
            {
                // The same message goes to both System.Diagnostics.Trace and the framework Tracer.
                Trace.WriteLine(string.Format(CultureInfo.CurrentCulture,
                                              "UserControlBase: **OnTopLevelWorkItemUseCaseActivated({0})",
                                              GetType()));
                Tracer.Information(TraceCategories.Default, string.Format(CultureInfo.CurrentCulture,
                                                                          "UserControlBase: **OnTopLevelWorkItemUseCaseActivated({0})",
                                                                          GetType()));
                // Rebuilds routes for the whole tree under this control, then hands them to the
                // smart part that holds focus.
                ActivateActionContextHierarchy();
            }
        }

        private void OnTopLevelWorkItemUseCaseDeactivated(object sender, EventArgs e)
        {
            UserControlBase topLevelSmartPart = GetTopLevelSmartPart(this);
            if (this == topLevelSmartPart)
            {
                // Logged to both trace outputs, like the activation message.
                Trace.WriteLine(string.Format(CultureInfo.CurrentCulture,
                                              "UserControlBase: **OnTopLevelWorkItemUseCaseDeactivated({0})",
                                              GetType()));
                Tracer.Information(TraceCategories.Default, string.Format(CultureInfo.CurrentCulture,
                                                                          "UserControlBase: **OnTopLevelWorkItemUseCaseDeactivated({0})",
                                                                          GetType()));
                // Raises DeactivateActionContext on every action context found in the tree under
                // this control.
                DeactivateActionContextHierarchy();
            }
        }

        public void ActivateActionContextHierarchy()
        {
            // Nothing happens while suspension is active. ResumeUpdateUseCaseActions calls this
            // method again once the counter reaches zero.
            if (!IsSuspendUseCaseActionsActive())
            {
                // Every context in the tree updates its routes in turn, so the static
                // current-context field ends at the last one updated.
                UpdateActionTargetAndStatusRoutesRecursive(this);
                // Re-routes to the focused smart part last, so that part ends up owning the
                // routes.
                UpdateActionTargetAndActionStatusRoutesOfFocusedSmartPart();
            }
        }

        private void UpdateActionTargetAndActionStatusRoutesOfFocusedSmartPart()
        {
            UserControlBase topLevelSmartPart = GetTopLevelSmartPart(this);
            if (topLevelSmartPart != null)
            {
                // No focused descendant means no re-routing. The routes then stay with the last
                // context updated in the recursive pass.
                Control focusedControl = FindFocusedControl(topLevelSmartPart);
                if (focusedControl != null)
                {
                    UserControlBase smartPart = GetParentSmartPart(focusedControl);
                    if (smartPart != null)
                    {
                        Torderel.Framework.PresentationModel.SmartParts.IListBrowserSmartPart listbrowserPart =
                            GetParentSmartPartAsListBrowser(focusedControl);
                        // A list browser is updated only when it lies inside the same smart part
                        // as the focused control.
                        if (listbrowserPart != null && smartPart.Contains(listbrowserPart as Control))
                        {
                            listbrowserPart.UpdateActionTargetAndStatusRoutes();
                        }
                        smartPart.OnUpdateActionTargetAndActionStatusRoutes();
                        // Focus inside an ExtendedTextBox sits on its inner control. The wrapper
                        // is passed instead so that the cut, copy and paste checks recognise it.
                        if (focusedControl.Parent is ExtendedTextBox)
                        {
                            focusedControl = focusedControl.Parent;
                        }
                        // false is passed so no extra status query happens inside the check. A
                        // single QueryStatus follows directly.
                        smartPart.CheckCutCopyPasteState(focusedControl, false);
                        ActionManager.QueryStatus(smartPart);
                    }
                }
            }
        }

        private void DeactivateActionContextHierarchy()
        {
            DeactivateAllActionContextsRecursive(this);
        }

        private void UpdateActionTargetAndStatusRoutesRecursive(Control parentControl)
        {
            // Children are processed before their parent, so the outermost context updates last
            // and ends up as currentUpdatedActionContextUserControl.
            foreach (Control cChild in parentControl.Controls)
            {
                // Only children that have controls of their own are recursed into. A child without
                // any controls is never visited, even if it is an action context.
                if (cChild.Controls.Count > 0)
                {
                    UpdateActionTargetAndStatusRoutesRecursive(cChild);
                }
            }
            {
                // The bare braces only scope the variables. The parent is handled after all of its
                // children.
                var newCurrentAc = parentControl as UserControlBase;
                if (newCurrentAc != null && newCurrentAc.IsActionContext)
                {
                    newCurrentAc.OnUpdateActionTargetAndActionStatusRoutes();
                }
                else
                {
                    // A list browser that is not an action context refreshes its own routes
                    // through its interface.
                    var sp =
                        parentControl as Torderel.Framework.PresentationModel.SmartParts.IListBrowserSmartPart;
                    if (sp != null)
                    {
                        sp.UpdateActionTargetAndStatusRoutes();
                    }
                }
            }
        }

        private void DeactivateAllActionContextsRecursive(Control parentControl)
        {
            // Uses the same traversal shape as the route update, children first. Action contexts
            // without child controls are likewise not reached.
            foreach (Control cChild in parentControl.Controls)
            {
                if (cChild.Controls.Count > 0)
                {
                    DeactivateAllActionContextsRecursive(cChild);
                }
            }
            {
                var newCurrentAc = parentControl as UserControlBase;
                if (newCurrentAc != null && newCurrentAc.IsActionContext)
                {
                    newCurrentAc.OnDeactivateActionContext();
                }
            }
        }

        protected virtual void OnUpdateActionTargetAndActionStatusRoutes()
        {
            // No route changes happen without an ActionManager or while use-case action updates
            // are suspended.
            if (ActionManager != null && !IsSuspendUseCaseActionsActive())
            {
                Trace.WriteLine(string.Format(CultureInfo.CurrentCulture,
                                              "UserControlBase: OnUpdateActionTargetAndActionStatusRoutes({0})",
                                              objectId.ToInt32()));
                Tracer.Information(TraceCategories.Default, string.Format(CultureInfo.CurrentCulture,
                                                                          "UserControlBase: OnUpdateActionTargetAndActionStatusRoutes({0})",
                                                                          objectId.ToInt32()));
                // Subscribers are notified before either route is changed.
                FireUpdatingActionStatusAndActionTargetRoutes();
                // Status routes are updated before target routes, and both point at this control.
                ActionManager.UpdateActionStatusRoutes(this);
                ActionManager.UpdateActionTargetRoutes(this);
                // This static field records the single context whose routes are currently active,
                // shared across all instances.
                currentUpdatedActionContextUserControl = this;
            }
        }

        /// <summary>
        /// Sent from workspace so views can detach action targets & action status (command targets and command status).
        /// </summary>
        public event EventHandler DeactivateActionContext;

        /// <summary>
        /// Sent from workspace so views can destroy action targets & action status (command targets and command status).
        /// </summary>
        public event EventHandler RemoveActionContext;


        /// <summary>
        /// Torderel.Irw.Windows.Forms.ViewBinding.UserControlBase; UpdatingActionStatusAndActionTargetRoutes
        /// </summary>
        public event EventHandler UpdatingActionStatusAndActionTargetRoutes;

        private void FireUpdatingActionStatusAndActionTargetRoutes()
        {
            if (UpdatingActionStatusAndActionTargetRoutes != null)
            {
                UpdatingActionStatusAndActionTargetRoutes(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Registers this control's DeactivateActionContext and RemoveActionContext events as
        /// publications on the work item's topics, scoped to the work item hierarchy.
        /// </summary>
        private void AddDynamicEventPublications()
        {
            if (isActionContext && WorkItem != null)
            {
                // The Contains checks make publication and subscription idempotent, because the
                // WorkItem setter can run more than once.
                if (
                    !WorkItem.EventTopics["topic://IActionManager/DeactivateActionContext"]
                         .ContainsPublication(this, "DeactivateActionContext"))
                {
                    WorkItem.EventTopics["topic://IActionManager/DeactivateActionContext"]
                             .AddPublication(this, "DeactivateActionContext", WorkItem,
                                             PublicationScope.WorkItemHierarchy);
                }
                if (
                    !WorkItem.EventTopics["topic://IActionManager/RemoveActionContext"]
                         .ContainsPublication(this, "RemoveActionContext"))
                {
                    WorkItem.EventTopics["topic://IActionManager/RemoveActionContext"]
                             .AddPublication(this, "RemoveActionContext", WorkItem,
                                             PublicationScope.WorkItemHierarchy);
                }
            }
        }

        /// <summary>
        /// Called from Dispose. Each publication is removed only if present, so a control that
        /// never published does nothing here.
        /// </summary>
        private void RemoveDynamicEventPublications()
        {
            if (isActionContext && WorkItem != null)
            {
                if (
                    WorkItem.EventTopics["topic://IActionManager/DeactivateActionContext"].ContainsPublication(
                        this, "DeactivateActionContext"))
                {
                    WorkItem.EventTopics["topic://IActionManager/DeactivateActionContext"].RemovePublication(this,
                                                                                                             "DeactivateActionContext");
                }
                if (
                    WorkItem.EventTopics["topic://IActionManager/RemoveActionContext"].ContainsPublication(
                        this, "RemoveActionContext"))
                {
                    WorkItem.EventTopics["topic://IActionManager/RemoveActionContext"].RemovePublication(this,
                                                                                                         "RemoveActionContext");
                }
            }
        }

        /// <summary>
        /// Subscribes OnBeforeContextMenuShowing by method name, which is why that handler must
        /// stay public with a matching signature.
        /// </summary>
        private void AddDynamicEventSubscriptions()
        {
            if (isActionContext && WorkItem != null)
            {
                if (
                    !WorkItem.EventTopics["topic://Torderel.Framework.PresentationModel/CommandBars/BeforeContextMenuShowing"]
                         .ContainsSubscription(this, "OnBeforeContextMenuShowing") )
                {
                    WorkItem.EventTopics["topic://Torderel.Framework.PresentationModel/CommandBars/BeforeContextMenuShowing"]
                        .AddSubscription(this, "OnBeforeContextMenuShowing", WorkItem, ThreadOption.BackgroundThreadIfAvailable);
                }
            }
        }

        /// <summary>
        /// Called from Dispose. It removes the subscription only if it is present.
        /// </summary>
        private void RemoveDynamicEventSubscriptions()
        {
            if (isActionContext && WorkItem != null)
            {
                if (
                    WorkItem.EventTopics[
                        "topic://Torderel.Framework.PresentationModel/CommandBars/BeforeContextMenuShowing"].
                        ContainsSubscription(this, "OnBeforeContextMenuShowing"))
                {
                    WorkItem.EventTopics["topic://Torderel.Framework.PresentationModel/CommandBars/BeforeContextMenuShowing"].RemoveSubscription(this,
                                                                                                              "OnBeforeContextMenuShowing");
                }
            }
        }

        /// <summary>
        /// Raised with ActionContextEventArgs built from this control. Its publication was
        /// registered with the work item in AddDynamicEventPublications.
        /// </summary>
        protected virtual void OnDeactivateActionContext()
        {
            if (isActionContext)
            {
                if (DeactivateActionContext != null)
                {
                    DeactivateActionContext(this, new ActionContextEventArgs(this, false, false));
                }
            }
        }


        /// <summary>
        /// Dispose calls this while the publication is still registered, so subscribers in the work
        /// item hierarchy receive it.
        /// </summary>
        protected virtual void OnRemoveActionContext()
        {
            if (isActionContext)
            {
                if (RemoveActionContext != null)
                {
                    RemoveActionContext(this, new ActionContextEventArgs(this, false, false));
                }
            }
        }

        #endregion

        #region Clipboard

        /// <summary>
        /// This check runs once per process, guarded by a static flag. If a file named NoClip.txt
        /// exists next to the entry assembly, all clipboard state tracking is switched off.
        /// </summary>
        private static void CheckDisableClipboard()
        {
            if (!disableClipboardChecked)
            {
                disableClipboardChecked = true;
                // The file is looked up next to the entry assembly's location on disk.
                Assembly ea = Assembly.GetEntryAssembly();
                // GetEntryAssembly can return null, for example when hosted from unmanaged code.
                // In that case the clipboard stays enabled.
                if (ea != null)
                {
                    string path = Path.GetDirectoryName(ea.Location);
                    if (!string.IsNullOrEmpty(path))
                    {
                        if (File.Exists(Path.Combine(path, "NoClip.txt")))
                        {
                            clipboardDisabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handlers are always removed first and re-added only when track is true, so each control
        /// has at most one subscription of each handler. Ordinary containers are searched
        /// recursively, but nested UserControlBase children are left to track their own focus.
        /// </summary>
        private void TrackFocus(bool track, Control trackContainer)
        {
            if (trackContainer == null)
            {
                return;
            }
            foreach (Control c in trackContainer.Controls)
            {
                if (c is TextBox || c is ExtendedTextBox || c is ComboBox)
                {
                    c.GotFocus -= GotFocusHandler;
                    c.LostFocus -= LostFocusHandler;
                    if (track)
                    {
                        c.GotFocus += GotFocusHandler;
                        c.LostFocus += LostFocusHandler;
                    }
                }
                else if (!(c is UserControlBase))
                {
                    TrackFocus(track, c);
                }
            }
        }

        /// <summary>
        /// Moves the KeyUp and MouseUp hooks from the previously remembered control to the newly
        /// focused one.
        /// </summary>
        private void GotFocusHandler(object sender, EventArgs e)
        {
            var c = sender as Control;
            if (c != null)
            {
                if (saveFocusedControl != c)
                {
                    if (saveFocusedControl != null)
                    {
                        saveFocusedControl.KeyUp -= FocusedControlKeyUp;
                        saveFocusedControl.MouseUp -= FocusedControlMouseUp;
                    }
                    saveFocusedControl = c;
                    saveFocusedControl.KeyUp -= FocusedControlKeyUp;
                    saveFocusedControl.MouseUp -= FocusedControlMouseUp;
                    saveFocusedControl.KeyUp += FocusedControlKeyUp;
                    saveFocusedControl.MouseUp += FocusedControlMouseUp;
                    // The new control's states are evaluated right away, and a status query
                    // follows if any state flipped.
                    CheckCutCopyPasteState(saveFocusedControl, true);
                }
            }
        }

        /// <summary>
        /// Passing null resets the states. For example, with a 3-character selection, cut and copy
        /// drop to off, and a status query follows.
        /// </summary>
        private void LostFocusHandler(object sender, EventArgs e)
        {
            CheckCutCopyPasteState(null, true);
            var c = sender as Control;
            if (c != null)
            {
                c.KeyUp -= FocusedControlKeyUp;
                c.MouseUp -= FocusedControlMouseUp;
                if (c == saveFocusedControl)
                {
                    saveFocusedControl = null;
                }
            }
        }

        /// <summary>
        /// A mouse selection can change the selection length, so cut and copy states are
        /// re-evaluated on mouse release.
        /// </summary>
        private void FocusedControlMouseUp(object sender, MouseEventArgs e)
        {
            if (clipboardDisabled)
            {
                return;
            }
            var c = sender as Control;
            if (c != null)
            {
                CheckCutCopyPasteState(c, true);
            }
        }

        /// <summary>
        /// Keyboard selection and typing can change both the selection and the text, so the states
        /// are re-evaluated on every key release.
        /// </summary>
        private void FocusedControlKeyUp(object sender, KeyEventArgs e)
        {
            if (clipboardDisabled)
            {
                return;
            }
            var c = sender as Control;
            if (c != null)
            {
                CheckCutCopyPasteState(c, true);
            }
        }

        private void CheckCutCopyPasteState(Control c, bool queryStatusOnStateChanged)
        {
            if (clipboardDisabled)
            {
                return;
            }
            bool bCut = CheckCutState(c);
            bool bCopy = CheckCopyState(c);
            bool bPaste = CheckPasteState(c);
            // The action manager is re-queried only if at least one of cut, copy or paste changed
            // state. This avoids a status query on every key or mouse event.
            if (bCut || bCopy || bPaste)
            {
                if (queryStatusOnStateChanged)
                {
                    // Routes are first pointed at this control if another action context was
                    // updated last. Without this, the status query would reach the wrong handlers.
                    if (currentUpdatedActionContextUserControl != this)
                    {
                        OnUpdateActionTargetAndActionStatusRoutes();
                    }
                    // A change to any of the three states triggers exactly one status query for
                    // this control.
                    ActionManager.QueryStatus(this);
                }
            }
        }

        //cut and paste enabled for TextBox/eTextBox, if not readonly
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily",
            Justification = "Done this on purpose to prevent the change of the if cascades.")]
        private bool CheckCutState(Control c)
        {
            if (clipboardDisabled)
            {
                return false;
            }
            // A null control, or any type not listed below, leaves selLen at 0, which turns cut
            // off if it was on.
            int selLen = 0;
            bool hasChanged = false;
            //TextBox
            var tb = c as TextBox;
            if (tb != null)
            {
                // A read-only box returns early without updating saveSelectionLengthCut, so the
                // cached length keeps its previous value.
                if (tb.ReadOnly)
                {
                    if (stateCut)
                    {
                        hasChanged = true;
                    }
                    stateCut = false;
                    return hasChanged;
                }
                selLen = tb.SelectionLength;
            }
            else
            {
                //eTextBox
                var etb = c as ExtendedTextBox;
                if (etb != null)
                {
                    if (etb.ReadOnly)
                    {
                        if (stateCut)
                        {
                            hasChanged = true;
                        }
                        stateCut = false;
                        return hasChanged;
                    }
                    selLen = etb.SelectionLength;
                }
                else
                {
                    ComboBox cb = c as ComboBox;
                    if (cb != null)
                    {
                        // A drop-down list has no editable text, so cut is forced off, just as for
                        // read-only text boxes.
                        if (cb.DropDownStyle == ComboBoxStyle.DropDownList)
                        {
                            if (stateCut)
                            {
                                hasChanged = true;
                            }
                            stateCut = false;
                            return hasChanged;
                        }
                        selLen = cb.SelectionLength;
                    }
                    else
                    {
                        var ecb = c as ExtendedComboBox;
                        if (ecb != null)
                        {
                            if (ecb.DropDownStyle == ExtendedComboBox.ExtendedComboBoxStyle.DropDownList)
                            {
                                if (stateCut)
                                {
                                    hasChanged = true;
                                }
                                stateCut = false;
                                return hasChanged;
                            }
                            selLen = ecb.SelectionLength;
                        }
                    }
                }
            }
            // The cached selection length suppresses work when nothing changed. The return value
            // is true only when stateCut actually flips, for example when the selection goes from
            // 0 to 3 characters.
            if (saveSelectionLengthCut != selLen)
            {
                saveSelectionLengthCut = selLen;
                bool newStateCut = selLen > 0;
                if (stateCut != newStateCut)
                {
                    hasChanged = true;
                }
                stateCut = newStateCut;
            }
            return hasChanged;
        }

        //copy enabled always for TextBox and eTextBox, regardless of readonly
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily",
            Justification = "Done this on purpose to prevent the change of the if cascades.")]
        private bool CheckCopyState(Control c)
        {
            if (clipboardDisabled)
            {
                return false;
            }
            // A null control or an unlisted type yields length 0. If a selection was cached
            // before, copy then turns off.
            int selLen = 0;
            bool hasChanged = false;
            //TextBox
            var tb = c as TextBox;
            if (tb != null)
            {
                selLen = tb.SelectionLength;
            }
            else
            {
                //eTextBox
                var etb = c as ExtendedTextBox;
                if (etb != null)
                {
                    selLen = etb.SelectionLength;
                }
                else
                {
                    ComboBox cb = c as ComboBox;
                    if (cb != null)
                    {
                        selLen = cb.SelectionLength;
                    }
                    else
                    {
                        var ecb = c as ExtendedComboBox;
                        if (ecb != null)
                        {
                            selLen = ecb.SelectionLength;
                        }
                    }
                }
            }
            // Copy ignores ReadOnly, so a read-only text box with a selection still enables copy.
            // Cut, by contrast, is forced off for read-only boxes.
            if (saveSelectionLengthCopy != selLen)
            {
                saveSelectionLengthCopy = selLen;
                bool newStateCopy = selLen > 0;
                if (newStateCopy != stateCopy)
                {
                    hasChanged = true;
                }
                stateCopy = newStateCopy;
            }
            return hasChanged;
        }

        //paste enabled for TextBox and eTextBox, if not readonly && clipboard contains text
        //Zeitersparnis durch lastcheckedPasteControl, clipboardsequenznumber
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily",
            Justification = "Done this on purpose to prevent the change of the if cascades.")]
        private bool CheckPasteState(Control c)
        {
            if (clipboardDisabled)
            {
                return false;
            }
            bool hasChanged = false;
            // Paste state is recomputed only when the control differs from the last one checked.
            // Cut and copy reset lastCheckedPasteStateControl to null so the next check runs again
            // after the clipboard may have changed.
            if (c != lastCheckedPasteStateControl)
            {
                // The control is recorded before the early returns, so a read-only or disabled
                // control is not rechecked until a different control is checked.
                lastCheckedPasteStateControl = c;
                var tb = c as TextBox;
                if (tb != null)
                {
                    // Paste is off for read-only or disabled text boxes, whatever the clipboard
                    // holds.
                    if (tb.ReadOnly || !tb.Enabled)
                    {
                        if (statePaste)
                        {
                            hasChanged = true;
                        }
                        statePaste = false;
                        return hasChanged;
                    }
                }
                else
                {
                    var etb = c as ExtendedTextBox;
                    if (etb != null)
                    {
                        if (etb.ReadOnly || !etb.Enabled)
                        {
                            if (statePaste)
                            {
                                hasChanged = true;
                            }
                            statePaste = false;
                            return hasChanged;
                        }
                    }
                    else
                    {
                        var cb = c as ComboBox;
                        if (cb != null)
                        {
                            if (cb.DropDownStyle == ComboBoxStyle.DropDownList || !cb.Enabled)
                            {
                                if (statePaste)
                                {
                                    hasChanged = true;
                                }
                                statePaste = false;
                                return hasChanged;
                            }
                        }
                        else
                        {
                            var ecb = c as ExtendedComboBox;
                            if (ecb != null)
                            {
                                if (ecb.DropDownStyle == ExtendedComboBox.ExtendedComboBoxStyle.DropDownList ||
                                    !ecb.Enabled)
                                {
                                    if (statePaste)
                                    {
                                        hasChanged = true;
                                    }
                                    statePaste = false;
                                    return hasChanged;
                                }
                            }
                        }
                    }
                }
                bool newStatePaste = false;
                // Only TextBox, ExtendedTextBox and ComboBox instances consult the clipboard.
                // Anything else, including null, yields false.
                if (c is TextBox || c is ExtendedTextBox || c is ComboBox)
                {
                    newStatePaste = GetClipboardContainsText();
                }
                // statePaste only moves when the clipboard text flag itself changes. If the flag
                // is unchanged, the current paste state is kept even for a newly focused control.
                if (newStatePaste != saveClipBoardContainsText)
                {
                    saveClipBoardContainsText = newStatePaste;
                    if (newStatePaste != statePaste)
                    {
                        hasChanged = true;
                    }
                       
                    statePaste = newStatePaste;
                }
            }
            return hasChanged;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId =
                 "Torderel.Framework.Diagnostics.RealTimeTracing.TraceEvent.Trace(Torderel.Framework.Diagnostics.RealTimeTracing.OPCode,Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId,Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId,System.String,System.Int32[])"
            )]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Fehler während Clipboard-Zugriff alle abfangen!")]
        private bool GetClipboardContainsText()
        {
            // The clipboard sequence number changes whenever the clipboard content changes.
            // ContainsText is only queried again when it differs from the value cached in the
            // static field, so repeated focus, key and mouse checks stay cheap.
            uint newSNC = Torderel.Irw.Kernel.Misc.NativeMethods.GetClipboardSequenceNumber();
            if (newSNC != sequenceNumberClipboard)
            {
                // The number is stored before ContainsText is called, so a failing call is not
                // retried until the clipboard content changes again.
                sequenceNumberClipboard = newSNC;
                try
                {
                    clipboardContainsText = Clipboard.ContainsText();
                    TraceEvent.Trace(TracingOpcodes.Clipboard, ObjectId, ObjectId.None, "SeqNum changed, contains Text: " + clipboardContainsText, (int) sequenceNumberClipboard, (int) newSNC);
                }
                catch (Exception ex)
                {
                    // Any clipboard access failure switches clipboard tracking off for the whole
                    // process. Text is then reported as present, so paste is not blocked. Because
                    // clipboardDisabled is static, this affects every instance.
                    clipboardDisabled = true;
                    clipboardContainsText = true;
                    TraceEvent.TraceError(TracingOpcodes.Clipboard, ex);
                }
            }
            return clipboardContainsText;
        }

        #endregion

        /// <summary>
        /// Called by the builder after the control has been built up. It applies the skin colour
        /// only when a skinning manager exists and skinning is not prohibited.
        /// </summary>
        public virtual void OnBuiltUp(string id)
        {
            if (SkinningManager != null && !skinningProhibited)
            {
                // The workspace back colour is taken from the active skin's ShellWorkspace style.
                // If the style or its parameter is missing, the colour falls back to Color.Empty,
                // which means inherited.
                ISkinStyle style = SkinningManager.ActiveSkin.FindStyle(elem => "ShellWorkspace".Equals(elem.TargetType));

                if (style != null)
                {
                    if (style.CustomParameters.ContainsKey("Workspace.BackColor"))
                    {
                        // ColorTranslator.FromHtml accepts HTML colour strings such as "#F0F0F0"
                        // or named colours like "White", and throws for text it cannot parse.
                        BackColor =
                   ColorTranslator.FromHtml(style.CustomParameters["Workspace.BackColor"].ToString());
                    }
                    else
                    {
                        BackColor = Color.Empty;
                    }
                }
                else
                {
                    BackColor = Color.Empty;
                }
            }
        }


        /// <summary>
        /// The empty counterpart of OnBuiltUp. Teardown in this class happens in Dispose instead.
        /// </summary>
        public virtual void OnTearingDown()
        {
        }

        /// <summary>
        /// These service properties are filled only by the WorkItem setter and stay null until a
        /// work item is assigned.
        /// </summary>
        [Browsable(false)]
        public ISettingsManager SettingsManager { get; private set; }

        [Browsable(false)]
        public ICommandBarManager CommandBarManager { get; private set; }

        [Browsable(false)]
        public ISkinningManager SkinningManager { get; private set; }

        [Browsable(false)]
        public IPresentationManager PresentationManager { get; private set; }

        [Browsable(false)]
        public IActionManager ActionManager { get; private set; }

        [Browsable(false)]
        public IActionSourceHost ActionSourceHost { get; private set; }

        /// <summary>
        /// Injected through ServiceDependency as the UIWorkItem.
        /// </summary>
        [Browsable(false)]
        [ServiceDependency(Type = typeof (UIWorkItem))]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public UIWorkItem WorkItem
        {
            get { return workItem; }
            set
            {
                // Assigning the WorkItem resolves all services from it and registers the event
                // publications. A null value is rejected.
                Guard.ArgumentNotNull(value, "value");
                workItem = value;
                workItemBase = workItem as Torderel.Irw.Kernel.WorkItemBase;
                // Each service is resolved once, when the work item is assigned. Later changes to
                // the work item's services are not picked up.
                SkinningManager = workItem.Services.Get<ISkinningManager>();
                SettingsManager = workItem.Services.Get<ISettingsManager>();
                CommandBarManager = workItem.Services.Get<ICommandBarManager>();
                PresentationManager = workItem.Services.Get<IPresentationManager>();
                ActionManager = workItem.Services.Get<IActionManager>();
                ActionSourceHost = workItem.Services.Get<IActionSourceHost>();

                // Both registration methods do nothing unless this control is an action context.
                AddDynamicEventPublications();
                AddDynamicEventSubscriptions();
            }
        }

        /// <summary>
        /// Exposes the per-instance trace id used in this control's trace and exception dumps.
        /// </summary>
        [Browsable(false)]
        public ObjectId ObjectId
        {
            get { return objectId; }
        }


        /// <summary>
        /// Suspension state lives only on the outermost smart part. Nested controls forward to it,
        /// and the lookup is cached after the first call.
        /// </summary>
        public bool IsSuspendUseCaseActionsActive()
        {
            if (topLevelSmartPartUpdateUseCaseActions == null)
            {
                // When no smart part ancestor exists, the cache stays null. The walk then repeats
                // on every call, and the result is false.
                topLevelSmartPartUpdateUseCaseActions = GetTopLevelSmartPart(this);
            }
            // A control that is itself the outermost smart part answers from its own flag. Every
            // other control asks the cached outermost part.
            if (Equals(topLevelSmartPartUpdateUseCaseActions))
            {
                return isSuspendUseCaseActionsActive;
            }
            return topLevelSmartPartUpdateUseCaseActions != null &&
                   topLevelSmartPartUpdateUseCaseActions.IsSuspendUseCaseActionsActive();
        }

        /// <summary>
        /// Nested calls stack up. For example, two suspends raise the counter to 2; the first
        /// resume lowers it to 1 and suspension stays on, and the second resume reaches 0 and ends
        /// it.
        /// </summary>
        public void SuspendUpdateUseCaseActions()
        {
            if (topLevelSmartPartUpdateUseCaseActions == null)
            {
                topLevelSmartPartUpdateUseCaseActions = GetTopLevelSmartPart(this);
            }
            if (Equals(topLevelSmartPartUpdateUseCaseActions))
            {
                // Suspension is switched on only when the counter is at zero; every call counts, so
                // nested calls end it only with their last resume.
                if (refCounterSuspendCaseActions == 0)
                {
                    isSuspendUseCaseActionsActive = true;
                }
                refCounterSuspendCaseActions++;
            }
            else
            {
                // A control without any smart part ancestor ignores the call.
                if (topLevelSmartPartUpdateUseCaseActions != null)
                    topLevelSmartPartUpdateUseCaseActions.SuspendUpdateUseCaseActions();
            }
        }

        /// <summary>
        /// Only the resume that brings the counter to zero can trigger the re-routing. Earlier
        /// resumes just count down.
        /// </summary>
        public void ResumeUpdateUseCaseActions(bool performUpdate)
        {
            if (topLevelSmartPartUpdateUseCaseActions == null)
            {
                topLevelSmartPartUpdateUseCaseActions = GetTopLevelSmartPart(this);
            }
            if (Equals(topLevelSmartPartUpdateUseCaseActions))
            {
                // When the counter reaches zero, suspension ends. With performUpdate set, the
                // whole hierarchy is re-routed once inside a global UI update.
                refCounterSuspendCaseActions--;
                if (refCounterSuspendCaseActions == 0)
                {
                    isSuspendUseCaseActionsActive = false;
                        //DFLGStart und wieder Beenden müssen balanced sein (+-0)
                    if (performUpdate)
                    {
                        bool beginEndUpdate = false;
                        try
                        {
                            // A global UI update is begun only if none is already running, and it
                            // is always ended in the finally block, so Begin and End stay
                            // balanced.
                            if (!IsUpdatingGlobalUI())
                            {
                                BeginUpdateGlobalUI();
                                beginEndUpdate = true;
                            }
                            ActivateActionContextHierarchy();
                        }
                        finally
                        {
                            if (beginEndUpdate)
                            {
                                EndUpdateGlobalUI();
                            }
                        }
                    }
                }
            }
            else
            {
                // As with suspend, a control without a smart part ancestor ignores the call.
                if (topLevelSmartPartUpdateUseCaseActions != null)
                    topLevelSmartPartUpdateUseCaseActions.ResumeUpdateUseCaseActions(performUpdate);
            }
        }

        #region Private Member

        private void EnsureShellManager()
        {
            // The shell manager service is looked up lazily and cached. The lookup is skipped once
            // the control is disposed.
            if (shellManagerUpdate == null && !IsDisposed)
            {
                // Requires WorkItem to be set. The service may be absent, and then the global UI
                // update calls below do nothing.
                shellManagerUpdate = WorkItem.Services.Get<Torderel.Irw.Kernel.IShellManagerUpdate>();
            }
        }

        /// <summary>
        /// Does nothing when no IShellManagerUpdate service is available.
        /// </summary>
        private void BeginUpdateGlobalUI()
        {
            EnsureShellManager();
            if (shellManagerUpdate != null)
            {
                shellManagerUpdate.BeginUpdateGlobalUI();
            }
        }

        /// <summary>
        /// Called only from the finally block in ResumeUpdateUseCaseActions, so it runs even when
        /// the re-routing throws.
        /// </summary>
        private void EndUpdateGlobalUI()
        {
            EnsureShellManager();
            if (shellManagerUpdate != null)
            {
                shellManagerUpdate.EndUpdateGlobalUI();
            }
        }

        /// <summary>
        /// Returns false when no shell manager service is available, so the caller then starts its
        /// own update through the same missing service, which does nothing.
        /// </summary>
        private bool IsUpdatingGlobalUI()
        {
            EnsureShellManager();
            return shellManagerUpdate != null && shellManagerUpdate.IsUpdatingGlobalUI;
        }

        #endregion

        #region for clipboard Memory

        /// <summary>
        /// The last clipboard text flag this instance acted on. CheckPasteState changes statePaste
        /// only when the fresh flag differs from it.
        /// </summary>
        private bool saveClipBoardContainsText;
        /// <summary>
        /// The text or combo box whose KeyUp and MouseUp handlers are hooked. Cut, copy and paste
        /// act on it.
        /// </summary>
        private Control saveFocusedControl;
        /// <summary>
        /// Last selection length seen by CheckCutState. Only a different length can flip stateCut.
        /// </summary>
        private int saveSelectionLengthCut;
        /// <summary>
        /// Last selection length seen by CheckCopyState. It is cached separately from the cut
        /// length because read-only boxes update only this one.
        /// </summary>
        private int saveSelectionLengthCopy;
        /// <summary>
        /// The cut, copy and paste flags reported by the Edit status handlers.
        /// </summary>
        private bool stateCut;
        private bool stateCopy;
        private bool statePaste;
        /// <summary>
        /// Static: set by the first CheckDisableClipboard call in the process.
        /// </summary>
        private static bool disableClipboardChecked;
        /// <summary>
        /// Static: set to true by NoClip.txt or by a clipboard access failure. Nothing here sets it
        /// back to false.
        /// </summary>
        private static bool clipboardDisabled;
        /// <summary>
        /// The control CheckPasteState evaluated last. Cut and copy reset it to null so the next
        /// check looks at the clipboard again.
        /// </summary>
        private Control lastCheckedPasteStateControl;
        /// <summary>
        /// Static: the clipboard sequence number seen last by any instance. It starts at 0.
        /// </summary>
        private static uint sequenceNumberClipboard;
        /// <summary>
        /// Static: the cached ContainsText answer for that sequence number, shared by all
        /// instances.
        /// </summary>
        private static bool clipboardContainsText;
        /// <summary>
        /// Meaningful only on the outermost smart part. Other controls forward suspension queries
        /// to it.
        /// </summary>
        private bool isSuspendUseCaseActionsActive;
        /// <summary>
        /// The suspension nesting depth on the outermost smart part.
        /// </summary>
        private int refCounterSuspendCaseActions;
        /// <summary>
        /// The outermost smart part, cached on first use and cleared in Dispose.
        /// </summary>
        private UserControlBase topLevelSmartPartUpdateUseCaseActions;
        /// <summary>
        /// The shell manager service, cached by EnsureShellManager after its first successful
        /// lookup.
        /// </summary>
        private Torderel.Irw.Kernel.IShellManagerUpdate shellManagerUpdate;

        #endregion
    }
}
