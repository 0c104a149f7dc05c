/*
 * Manages one docked tool window for a work item. CreateToolWindow does the setup in order. It
 * finds or creates a tool window host, then a zone and a group in that host, then a window and its
 * workspace, all under derived keys. It binds the window's text, hint and image from presentation
 * keys. A host that this instance creates is attached to the parent user control later, on the
 * control's Enter event or at application idle. Attach records the parent workspace in the
 * top-level work item's State, where the shared host key also lives, and then starts the theatre
 * and rotation mode work items. A host is removed on termination only if this instance created it.
 * Dock manager events are passed on as flyout events, and three action pairs expose floating,
 * auto-hide and hide through ToolWindowActionHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Security.Permissions;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Misc;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
	/// <summary>
	/// Basis-Klasse für Arbeitskomponenten, die Tool-Windows verwalten.
	/// </summary>
	/// <remarks>Mit CreateToolWindow wird das ToolWindow im ToolWindowHost angelegt und an den übergebenen SmartPart gebunden.
	/// Vor dem Aufruf müssen die Infos zum Window 'gesetzt' werden.</remarks>
	public class ToolWindowExplorerWorkItemBase : WorkItemBase, IToolWindowExplorerWorkItem
	{
		/// <summary>
		/// Key in the top-level work item's State. It is only ever written as false, so once any
		/// instance with AttachDelayed off runs CreateToolWindow, every instance under that
		/// top-level item attaches immediately on Enter.
		/// </summary>
		private const string AttachDelayedStateKey = "Torderel.Irw.Kernel.ToolWindowExplorerHostAttachDelayed";
		/// <summary>
		/// Besides the State flag, this decides whether Attach saves and restores focus, and it
		/// appears in the attach trace text.
		/// </summary>
		private bool attachDelayed = true;
		private bool activateFirstToolWindow;
		private string caption = string.Empty;
		private string defaultPresentationKey;
		private string defaultPresentationKeyIcon;
		private string defaultPresentationKeyIconResourceDataHandler = string.Empty;
		private string defaultPresentationKeyResourceDataHandler = string.Empty;
		private bool isDisposed;
		private bool isToolWindowInitialPinned;
		/// <summary>
		/// Part of the zone key, so each location gets its own explorer zone per host.
		/// </summary>
		private ToolWindowZoneLocation initialToolWindowZoneLocation = ToolWindowZoneLocation.Right;
		private ISmartPart parentSmartPart;
		private UserControl parentUserControl;
        private bool preventActivating = true;
		private IRotationModeWorkItem rotationModeWorkItem;
		private bool rotationMode = true;
		private bool showToolWindowOnNextUseCaseActivated;
		private ITheatreModeWorkItem theatreModeWorkItem;
		private bool theatreMode = true;
		private IToolWindow toolWindow;
		private ToolWindowActionHelper toolWindowActionHelper;
		/// <summary>
		/// Platform pane of this window. The dock manager handlers compare event panes against it,
		/// because one dock manager serves every window of a shared host.
		/// </summary>
		private DockableControlPane toolWindowAsDockControlPane;
		private IToolWindowGroup toolWindowGroup;
		protected ToolWindowGroupStyle toolWindowGroupStyle = ToolWindowGroupStyle.Maximum;
		private string toolWindowGroupKey;
		private IToolWindowHost toolWindowHost;
		/// <summary>
		/// True only when this instance added a host. It gates deferred attaching, host removal on
		/// termination and clearing the State entry, so a reused host is left to the instance that
		/// created it.
		/// </summary>
		private bool toolWindowHostCreated;
		private IToolWindowManager toolWindowManager;
		private string toolWindowWorkspaceKey = string.Empty;
		private IWorkspace toolWindowWorkspace;
		private IToolWindowZone toolWindowZone;
		private string toolWindowZoneKey;
		/// <summary>
		/// Focus snapshot taken before the window is added or attached and restored afterwards.
		/// RefocusSavedFocusedControl always clears it, so each snapshot is used once.
		/// </summary>
		private Control savedFocusedControl;
		private Control toolWindowControlContainer;
		/// <summary>
		/// Form whose Activated event is subscribed. It is tracked so the handler can move to
		/// another form when the window floats into it.
		/// </summary>
		private Form toolWindowControlContainerParentForm;
		
		#region Events

        /// <summary>
        /// </summary>
		public event CancelEventHandler BeforeToolWindowShowFlyout;

        /// <summary>
        /// </summary>
		public event EventHandler AfterToolWindowHideFlyout;

        /// <summary>
        /// </summary>
		[EventPublication("topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<IToolWindowHost>> ToolWindowHostAttached;

        /// <summary>
        /// </summary>
		[EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<RequestUntoggleTheaterModeEventArgs>> 
			RequestToggleTheaterMode;
		#endregion Events
		
		#region Properties
        /// <summary>
        /// </summary>
		[ServiceDependency(Type = typeof(IToolWindowManager))]
		public IToolWindowManager ToolWindowManager
		{
			get { return toolWindowManager; }
			set { toolWindowManager = value; }
		}

        /// <summary>
        /// </summary>
		[ServiceDependency(Type = typeof(IActionSourceHost))]
		public IActionSourceHost ActionSourceHost
		{
			get;
			set;
		}

        /// <summary>
        /// </summary>
		[ServiceDependency(Type = typeof(IShellManager))]
		public IShellManager ShellManager
		{
			get;
			set;
		}

        /// <summary>
        /// </summary>
		public bool CreateOwnToolWindowHost
		{
			get;
			set;
		}

        /// <summary>
        /// </summary>
		public bool CreateOwnToolWindowHostInParent
		{
			get;
			set;
		}

        /// <summary>
        /// </summary>
		protected ToolWindowZoneLocation ToolWindowZoneLocation
		{
			get;
			private set;
		}

        /// <summary>
        /// </summary>
		protected virtual bool IsParentSmartPartActive
		{
			get
			{
				// Any exception here, for example from an already torn-down workspace, yields
				// false.
				try
				{
					IWorkspace activeSmartPartWorkspace = GetParentWorkspace();

					Control c = activeSmartPartWorkspace as Control;
					if (c != null && c.IsDisposed)
					{
						return false;
					}

					// Adapters are unwrapped to their platform object, because that object is what
					// the workspace reports as its active smart part.
					if (activeSmartPartWorkspace?.ActiveSmartPart != null
						&& parentSmartPart != null
						&& activeSmartPartWorkspace.ActiveSmartPart.Equals(
							parentSmartPart.IsAdapter ? ((IWindow) parentSmartPart).PlatformObject : parentSmartPart))
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
				return false;
			}
		}

        /// <summary>
        /// </summary>
		public virtual void CreateToolWindow(ISmartPart parSmartPart)
		{
			// Order matters: host, then zone, group and window, then binding, workspace and attach
			// scheduling, then the action helper and dock events, and finally Run, whose
			// OnRunStarted updates the action routes.
			Guard.ArgumentNotNull(parSmartPart, "parSmartPart");

			parentSmartPart = parSmartPart;
			// Null when neither the smart part nor its platform object is a UserControl; attach
			// scheduling is then skipped.
			parentUserControl = parentSmartPart.IsAdapter
									? ((IWindow) parentSmartPart).PlatformObject as UserControl
									: parentSmartPart as UserControl;

			// A host assigned through the ToolWindowHost property beforehand is kept;
			// toolWindowHostCreated then stays false, so this instance never attaches or removes
			// it.
			if (toolWindowHost == null)
				toolWindowHost = GetToolWindowHost();

			// Zone key is the constant, then the location name, then the host key. For example,
			// Right with host key "H" gives the constant followed by "RightH". An existing zone is
			// reused, and the initial width and height apply only to a newly added zone, and only
			// when they are nonzero.
			this.toolWindowZoneKey = ToolWindowExplorerConstants.ExplorerToolWindowZone +
									 initialToolWindowZoneLocation + toolWindowHost.Key;
			toolWindowZone = toolWindowHost.GetZone(toolWindowZoneKey);

			if (toolWindowZone == null)
			{
				toolWindowZone = toolWindowHost.AddNewZone(toolWindowZoneKey, toolWindowZoneKey,
															initialToolWindowZoneLocation);

				if (InitialToolWindowZoneWidth != 0)
				{
					toolWindowZone.Width = InitialToolWindowZoneWidth;
				}

				if (InitialToolWindowZoneHeight != 0)
				{
					toolWindowZone.Height = InitialToolWindowZoneHeight;
				}
			}

			// Provisional value, replaced below by the location of the zone the window actually
			// ended up in.
			ToolWindowZoneLocation = initialToolWindowZoneLocation;

			// Group key follows the same pattern with the group style, for example the constant
			// followed by "Maximum" and the host key.
			this.toolWindowGroupKey = ToolWindowExplorerConstants.ExplorerToolWindowGroup +
									  toolWindowGroupStyle + toolWindowHost.Key;
			toolWindowGroup = toolWindowZone.GetGroup(toolWindowGroupKey) ??
							  toolWindowZone.AddNewGroup(toolWindowGroupKey, toolWindowGroupKey, toolWindowGroupStyle);


			// Built only once. A key set through ToolWindowWorkspaceKey beforehand is kept as it
			// is, extension and all.
			if (string.IsNullOrEmpty(toolWindowWorkspaceKey))
			{
				toolWindowWorkspaceKey = ToolWindowExplorerConstants.ToolWindowWorkspaceKey + 
												WorkItemAttributeKey + toolWindowHost.Key;
				
				if (!string.IsNullOrEmpty(ToolWindowWorkspaceKeyExtension))
					toolWindowWorkspaceKey += ToolWindowWorkspaceKeyExtension;
			}
			// Tells whether a window with this key already existed in the host. Only when it did
			// not does the initial pinned state get applied below.
			IToolWindow rememberToolWindow = toolWindowHost.FindToolWindow(tw => tw.Key == toolWindowWorkspaceKey);
			// Focus inside the parent control is saved around AddNewWindow and put back right
			// after it.
			if (toolWindowHost.PlatformObject != null)
				SaveFocusedControl();

			toolWindow = toolWindowGroup.AddNewWindow(toolWindowWorkspaceKey, "Tool-Window");

			RefocusSavedFocusedControl(); 

			if (rememberToolWindow == null)
				toolWindow.Pinned = isToolWindowInitialPinned;

			if (toolWindow.Group != null && toolWindow.Group.Zone != null)
			{
				ToolWindowZoneLocation = toolWindow.Group.Zone.Location;
			}
			else
			{
                ToolWindowZoneLocation = initialToolWindowZoneLocation;
			}

			// For flyouts this sets only the stored flag; the window's Pinned was already assigned
			// above. Other locations disallow floating.
			if (initialToolWindowZoneLocation == ToolWindowZoneLocation.Flyout)
			{
			    IsToolWindowInitialPinned = true;
			}
			else
			{
                toolWindow.AllowFloating = false; 
			}

			DoThePresentationBinding(toolWindow);

			// Looked up under the same key the window was added with.
			toolWindowWorkspace = Workspaces[toolWindowWorkspaceKey];

			// A control without a form yet waits for its first Enter; one already on a form
			// attaches at the next idle.
			if (toolWindowHostCreated && parentUserControl != null)
			{
				if (parentUserControl.ParentForm == null)
				{
					parentUserControl.Enter += ParentUserControlEnter;
				}
				else
				{
					System.Windows.Forms.Application.Idle += OnIdleToolWindowHostAttach;
				}
			}

			toolWindowActionHelper = new ToolWindowActionHelper(this, toolWindow, ActionManager);

			toolWindowAsDockControlPane = toolWindow.PlatformObject as DockableControlPane;

			AttachToDockManagerEvents();
            // Writes only false, which turns off deferred attaching for the whole top-level work
            // item.
            SetShouldAttachDelayed(attachDelayed);
			Run();
		}

        /// <summary>
        /// </summary>
		public virtual IToolWindowHost ToolWindowHost
		{
			get { return toolWindowHost; }
			set
			{
				// Rejects null; set it before CreateToolWindow to bypass GetToolWindowHost.
				Guard.ArgumentNotNull(value, "value");
				toolWindowHost = value;
			}
		}

        /// <summary>
        /// </summary>
        public string ToolWindowHostKeyExtension { get; set; }

        /// <summary>
        /// </summary>
		public virtual IToolWindow ToolWindow
		{
			get { return toolWindow; }
		}

        /// <summary>
        /// </summary>
		public bool IsToolWindowInitialPinned
		{
			get { return isToolWindowInitialPinned; }

			set { isToolWindowInitialPinned = value; }
		}

        /// <summary>
        /// </summary>
		public virtual string DefaultPresentationKey
		{
			get { return defaultPresentationKey; }
			set
			{
				// Empty is rejected. The window is rebound only when the value changes and the
				// window exists.
				Guard.ArgumentNotNullOrEmptyString(value, "value");
				if (defaultPresentationKey != value)
				{
					defaultPresentationKey = value;
					if (toolWindow != null)
					{
						DoThePresentationBinding(toolWindow);
					}
				}
			}
		}

        /// <summary>
        /// </summary>
		public virtual string DefaultPresentationKeyResourceDataHandler
		{
			get { return defaultPresentationKeyResourceDataHandler; }
			set
			{
				// Does not rebind; the handler takes effect at the next binding.
				Guard.ArgumentNotNullOrEmptyString(value, "value");
				defaultPresentationKeyResourceDataHandler = value;
			}
		}

        /// <summary>
        /// </summary>
		public virtual string DefaultPresentationKeyIcon
		{
			get { return defaultPresentationKeyIcon; }
			set
			{
				Guard.ArgumentNotNullOrEmptyString(value, "value");

				if (defaultPresentationKeyIcon != value)
				{
					defaultPresentationKeyIcon = value;
					if (toolWindow != null)
					{
						DoThePresentationBinding(toolWindow);
					}
				}
			}
		}

        /// <summary>
        /// </summary>
		public virtual string DefaultPresentationKeyIconResourceDataHandler
		{
			get { return defaultPresentationKeyIconResourceDataHandler; }
			set
			{
				Guard.ArgumentNotNullOrEmptyString(value, "value");
				defaultPresentationKeyIconResourceDataHandler = value;
			}
		}

        /// <summary>
        /// </summary>
		public virtual string Caption
		{
			get { return caption; }
			set
			{
				// Null is rejected but empty is allowed; an empty caption adds no suffix to the
				// window text.
				Guard.ArgumentNotNull(value, "value");
				if (caption != value)
				{
					caption = value;
					if (toolWindow != null)
					{
						DoThePresentationBinding(toolWindow);
					}
				}
			}
		}

        /// <summary>
        /// </summary>
		public virtual ToolWindowZoneLocation InitialToolWindowZoneLocation
		{
			get { return initialToolWindowZoneLocation; }
			set
			{
				Guard.ArgumentNotNull(value, "value");
				initialToolWindowZoneLocation = value;
			}
		}

        /// <summary>
        /// </summary>
		public int InitialToolWindowZoneWidth { get; set; }


        /// <summary>
        /// </summary>
		public int InitialToolWindowZoneHeight { get; set; }

        /// <summary>
        /// </summary>
		public virtual ToolWindowGroupStyle ToolWindowGroupStyle
		{
			get { return toolWindowGroupStyle; }
			set
			{
				Guard.ArgumentNotNull(value, "value");
				toolWindowGroupStyle = value;
			}
		}

        /// <summary>
        /// </summary>
		public virtual IWorkspace ToolWindowWorkspace
		{
			get { return toolWindowWorkspace; }
		}

        /// <summary>
        /// </summary>
		public virtual string ToolWindowWorkspaceKey
		{
			get { return toolWindowWorkspaceKey; }
			set { toolWindowWorkspaceKey = value; }
		}

        /// <summary>
        /// </summary>
		public string ToolWindowWorkspaceKeyExtension { get; set; }

        /// <summary>
        /// </summary>
		public void FireRequestUntoggleTheaterMode(IToolWindowHost twh)
		{
			// Raises RequestToggleTheaterMode carrying the host; a null host raises nothing.
			if (null != twh)
			{
				if (null != RequestToggleTheaterMode)
				{
					RequestToggleTheaterMode(this,
						new DataEventArgs<RequestUntoggleTheaterModeEventArgs>(
							new RequestUntoggleTheaterModeEventArgs(twh)));
				}
			}
		}

		#endregion
		

		private static void UltraDockManagerBeforeToggleDockState(object sender, CancelablePaneEventArgs e)
		{
			// Cancels the dock state toggle when any pane in the group has AllowFloating other
			// than True, which includes Default. This handler is static, so DisposeObjects can
			// remove it from any instance.
			e.Cancel =
				((DockableGroupPane)e.Pane.DockAreaPane).Panes.Cast<DockableControlPane>().Any(
					pane => pane.Settings.AllowFloating != DefaultableBoolean.True);
		}

		private IToolWindowHost GetToolWindowHost()
		{
			// Precedence: a host in the parent, then a host of our own, then the top-level work
			// item's shared host. The result is null when none of these applies.
			IToolWindowHost tempHost = null;
			
			if (CreateOwnToolWindowHostInParent)
			{
                tempHost = CreateMyOwnToolWindowHost((UIWorkItem)Parent);
            }
            else if (CreateOwnToolWindowHost)
			{
				tempHost = CreateMyOwnToolWindowHost(this);
			}
            else if (TopLevelWorkItem != null)
            {
                // Wenn bereits ein ToolWindowHost für den TopLevel WorkItem angelegt wurde, übergeben wir das erste gefundene.
                if(TopLevelWorkItem.State[ToolWindowExplorerConstants.ExplorerToolWindowHostStateKey] != null)
					tempHost = toolWindowManager.GetHost(TopLevelWorkItem.State[ToolWindowExplorerConstants.ExplorerToolWindowHostStateKey] as string, TopLevelWorkItem);

                // No shared host was found, so one is created under the top-level key and recorded
                // in State for later instances. Floating is off by default, and the host is
                // removed when the top-level item terminates.
                if (tempHost == null)
			    {
                    // Wenn kein ToolWindowHost für den TopLevel WorkItem angelegt wurde, then create...
				    string hostKey = ToolWindowExplorerConstants.ExplorerToolWindowHost + TopLevelWorkItem.WorkItemAttributeKey;
				    tempHost = toolWindowManager.AddNewHost(hostKey, TopLevelWorkItem);

				    TopLevelWorkItem.Terminated += OnTopLevelWorkItemTerminated;
				    TopLevelWorkItem.State[ToolWindowExplorerConstants.ExplorerToolWindowHostStateKey] = hostKey;

                    UltraDockManager tempDockManager = tempHost.PlatformObject as UltraDockManager;
                    if (tempDockManager != null)
                    {
                        tempDockManager.DefaultPaneSettings.AllowFloating = DefaultableBoolean.False;
                        tempDockManager.BeforeToggleDockState += UltraDockManagerBeforeToggleDockState;
                    }

				    toolWindowHostCreated = true;
			    }
            }

			return tempHost;
		}

		private IToolWindowHost CreateMyOwnToolWindowHost(UIWorkItem wi)
		{
			// The key always uses Parent's attribute key, whatever wi is. Two instances under the
			// same parent therefore get the same key unless ToolWindowHostKeyExtension differs.
			var tempKey = ToolWindowExplorerConstants.ExplorerToolWindowHost + ((WorkItemBase) Parent).WorkItemAttributeKey;

			if (!string.IsNullOrEmpty(ToolWindowHostKeyExtension))
				tempKey += ToolWindowHostKeyExtension;

			toolWindowHostCreated = true;

			return toolWindowManager.AddNewHost(tempKey, wi);
		}


		private void OnTopLevelWorkItemTerminated(object sender, EventArgs e)
		{
			// Acts only for a host this instance created, and unsubscribes so the handler runs
			// once.
			if (toolWindowHostCreated && toolWindowHost != null && sender == TopLevelWorkItem && TopLevelWorkItem != null)
			{
				TopLevelWorkItem.Terminated -= OnTopLevelWorkItemTerminated;

				if (toolWindowManager.Hosts.Contains(toolWindowHost))
					toolWindowManager.RemoveHost(toolWindowHost, TopLevelWorkItem);
				RemoveTopLevelWorkItemStateEntry();
			}
		}

		private void AttachToDockManagerEvents()
		{
			// Only an UltraDockManager platform object is hooked; other hosts raise no flyout or
			// pin events here.
			var dockManager = toolWindowHost.PlatformObject as UltraDockManager;
			if (dockManager != null)
			{
				dockManager.AfterHideFlyout += OnUltraDockManagerAfterHideFlyout;
				dockManager.BeforeShowFlyout += OnUltraDockManagerBeforeShowFlyout;
				dockManager.AfterPaneButtonClick += OnUltraDockManagerAfterPaneButtonClick;
			}
		}

		private void DetachFromDockManagerEvents()
		{
			var dockManager = toolWindowHost.PlatformObject as UltraDockManager;
			if (dockManager != null)
			{
				dockManager.AfterHideFlyout -= OnUltraDockManagerAfterHideFlyout;
				dockManager.BeforeShowFlyout -= OnUltraDockManagerBeforeShowFlyout;
				dockManager.AfterPaneButtonClick -= OnUltraDockManagerAfterPaneButtonClick;
			}
		}

		private void OnUltraDockManagerAfterPaneButtonClick(object sender, PaneButtonEventArgs e)
		{
            // if "Auto-Hide Tool Window" has clicked, update is needed to update Menu-Item
            if(e.Pane == toolWindowAsDockControlPane && e.Button == PaneButton.Pin)
                ActionManager.QueryStatus(this);
		}

		/// <summary>
		/// Passes the flyout event on as a CancelEventArgs that starts as false. The subscribers'
		/// Cancel decision is copied back to the dock manager.
		/// </summary>
		private void OnUltraDockManagerBeforeShowFlyout(object sender, CancelableControlPaneEventArgs e)
		{
			if (e.Pane == toolWindowAsDockControlPane)
			{
				var handler = BeforeToolWindowShowFlyout;
				if (handler != null)
				{
					var args = new CancelEventArgs(false);
					handler(this, args);
					e.Cancel = args.Cancel;
				}
			}
		}

		private void OnUltraDockManagerAfterHideFlyout(object sender, ControlPaneEventArgs e)
		{
			if (e.Pane == toolWindowAsDockControlPane)
			{
				var handler = AfterToolWindowHideFlyout;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// One-shot: the handler unsubscribes before attaching, so later Enter events do nothing.
		/// </summary>
		private void ParentUserControlEnter(object sender, EventArgs e)
		{
			if (toolWindowHostCreated && parentUserControl != null)
			{
				parentUserControl.Enter -= ParentUserControlEnter;
				if (ShouldAttachDelayed())
				{
					System.Windows.Forms.Application.Idle += OnIdleToolWindowHostAttach;
				}
				else
				{
					Attach();
				}
			}
		}

        private void SetShouldAttachDelayed(bool shouldAttachDelayed)
        {
            if (!shouldAttachDelayed && TopLevelWorkItem != null)
                TopLevelWorkItem.State[AttachDelayedStateKey] = false;
        }

		private bool ShouldAttachDelayed()
		{
			// Deferred unless the State holds false. A missing top-level item or missing entry
			// counts as deferred.
			return TopLevelWorkItem == null || TopLevelWorkItem.State[AttachDelayedStateKey] == null ||
				   (bool) TopLevelWorkItem.State[AttachDelayedStateKey];
		}

		private void OnIdleToolWindowHostAttach(object sender, EventArgs e)
		{
			// While the control is alive but disabled, the handler stays subscribed and retries at
			// every idle.
			if (parentUserControl != null && !parentUserControl.IsDisposed && !parentUserControl.Enabled)
			{
				return;
			}

			System.Windows.Forms.Application.Idle -= OnIdleToolWindowHostAttach;

			// A null or disposed control just ends the wait without attaching.
			if (parentUserControl != null && !parentUserControl.IsDisposed)
			{
				var oldCursor = Cursor.Current;
				Cursor.Current = Cursors.AppStarting;
				var updateStarted = false;

				try
				{
					// Begins a global UI update only if none is running, and ends only the one it
					// began.
					if (!ShellManager.IsUpdatingGlobalUI)
					{
						ShellManager.BeginUpdateGlobalUI();
						updateStarted = true;
					}
					Attach();
				}
				finally
				{
					if (updateStarted)
					{
						ShellManager.EndUpdateGlobalUI();
					}

					Cursor.Current = oldCursor;
				}
			}
		}

		private void Attach()
		{
			if (toolWindowHost == null)
			{
				return;
			}

			using (var trace = new TraceScope(TracingOpcodes.AttachHost, ObjectId, ObjectId.None, 
				toolWindowHost.Key + " / delayed: " + attachDelayed + " / activateFTW: " + activateFirstToolWindow))
			{
				try
				{
					// Recorded in State only for the shared host. Own hosts, including those in
					// the parent, leave the stored workspace key alone so GetParentWorkspace keeps
					// working for the other instances.
					IWorkspace parentWorkspace = DetermineParentWorkspace(parentSmartPart);
					if (parentWorkspace != null && TopLevelWorkItem != null
						&& TopLevelWorkItem.Status != WorkItemStatus.Terminated && !CreateOwnToolWindowHost && !CreateOwnToolWindowHostInParent)
					{
						// Ermittelten Workspace im TopLevelWorkItem vermerken.
						// Bei eigenem ToolWindowHost (auch im Parent) wird der vermerkte Workspace nicht überschrieben.
						TopLevelWorkItem.State[ToolWindowExplorerConstants.ExplorerToolWindowParentWorkspaceKey] =
							parentWorkspace.Key;
					}

					if (activateFirstToolWindow || attachDelayed)
					{
						SaveFocusedControl();
					}

					bool attached = false;

					if (parentUserControl != null && !parentUserControl.IsDisposed)
					{
						// Repainting of the parent control is locked during attach. Passing
						// IntPtr.Zero in the finally block releases the lock.
						NativeHelpers.LockWindowUpdate(parentUserControl.Handle);
						parentUserControl.SuspendLayout();
						if (toolWindowHost != null)
						{
							trace.ExtraTrace("Before Attach");
							toolWindowHost.Attach(parentUserControl, activateFirstToolWindow);
							attached = true;
							trace.ExtraTrace("After Attach");
						}
					}

					if (attached && ToolWindowHostAttached != null)
					{
						// Published at work item scope. OnToolWindowHostAttached in instances
						// using the same host then binds to the parent form.
						ToolWindowHostAttached(this, new DataEventArgs<IToolWindowHost>(toolWindowHost));
					}

					RefocusSavedFocusedControl();
				}
				finally
				{
					trace.ExtraTrace("Finally");
					if (parentUserControl != null && !parentUserControl.IsDisposed)
					{
						NativeHelpers.LockWindowUpdate(IntPtr.Zero);
						parentUserControl.ResumeLayout();
					}

					// Runs in finally, so theatre and rotation modes start even if attaching
					// throws.
					if (TheatreMode)
					{
						trace.ExtraTrace("Activate TheatreMode");
						ActivateTheatreMode();
					}

					if (RotationMode)
					{
						trace.ExtraTrace("Activate RotationMode");
						ActivateRotationMode();
					}
					trace.Done();
				}
			}
		}

		private void ActivateTheatreMode()
		{
			if (toolWindowHost != null)
			{
				// A missing manager or a missing named work item leaves the mode inactive and the
				// field unchanged.
				var workItemManager = Services.Get<IWorkItemManager>();

				if (workItemManager != null)
				{
					theatreModeWorkItem =
						workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.TheatreModeWorkItem")
						as ITheatreModeWorkItem;

					if (theatreModeWorkItem != null)
					{
						theatreModeWorkItem.Run(toolWindowHost);
					}
				}
			}
		}

		private void ActivateRotationMode()
		{
			if (toolWindowHost != null)
			{
				var workItemManager = Services.Get<IWorkItemManager>();

				if (workItemManager != null)
				{
					rotationModeWorkItem =
						workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.RotationModeWorkItem")
						as IRotationModeWorkItem;

					if (rotationModeWorkItem != null)
					{
						rotationModeWorkItem.Run(toolWindowHost);
					}
				}
			}
		}

		/// <summary>
		/// Ermittelt den Workspace, auf der der übergebene SmartPart existiert.
		/// </summary>
		/// <param name="smartPart"></param>
		/// <returns></returns>
		private IWorkspace DetermineParentWorkspace(ISmartPart smartPart)
		{
			Guard.ArgumentNotNull(smartPart, "smartPart");

			// The first workspace that contains the smart part wins, of this work item's workspaces and
			// then of its parents' (where the parent smart part is shown); disposed workspaces are
			// skipped because their lists can no longer be used.
			for (var workItem = (WorkItem)this; workItem != null; workItem = workItem.Parent)
			{
				// For a work item that is not a UIWorkItem, this item's own Workspaces are
				// searched in its place.
				foreach (KeyValuePair<string, IWorkspace> kvp in workItem is UIWorkItem ? ((UIWorkItem)workItem).Workspaces : Workspaces)
				{
					Control c = kvp.Value as Control;
					if (c != null && c.IsDisposed)
						continue;

					if (kvp.Value.SmartParts.Contains(smartPart.IsAdapter ? ((IWindow)smartPart).PlatformObject : smartPart))
					{
						return kvp.Value;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// <para>Ermittelt den (vorher von der ToolWindowExplorerWorkItemBase ermittelten)
		/// Workspace, auf der der übergebene SmartPart existiert.</para>
		/// <para>Der Workspace wird im topLevelWorkItem gespeichert. Bei <see cref="CreateOwnToolWindowHost"/>
		/// wird er direkt über den ParentSmartPart ermittelt.</para>
		/// </summary>
		/// <returns>Workspace</returns>
		private IWorkspace GetParentWorkspace()
		{
			IWorkspace parentWorkspace = null;

			// Returns null once the top-level item has terminated. CreateOwnToolWindowHostInParent
			// takes the State branch, not the direct search.
			if (TopLevelWorkItem != null && TopLevelWorkItem.State != null && TopLevelWorkItem.Status != WorkItemStatus.Terminated)
			{
				if (CreateOwnToolWindowHost && parentSmartPart != null)
				{
					parentWorkspace = DetermineParentWorkspace(parentSmartPart);
				}
				else
				{
					var workspaceKey = TopLevelWorkItem.State[ToolWindowExplorerConstants.ExplorerToolWindowParentWorkspaceKey] as string;
					if (!String.IsNullOrEmpty(workspaceKey))
					{
						// Resolved through this item's Workspaces, using the key that Attach
						// recorded.
						parentWorkspace =
							Workspaces[workspaceKey];
					}
				}
			}
			return parentWorkspace;
		}

		private static Control FindFocusedControl(Control control)
		{
			Guard.ArgumentNotNull(control, "control");

			// Depth-first, with descendants checked before the child itself, so the innermost
			// focused control wins. The control passed in is never returned, and the result is
			// null when nothing is focused.
			foreach (Control childControl in control.Controls)
			{
				Control tempControl = FindFocusedControl(childControl);
				if (tempControl != null)
				{
					return tempControl;
				}

				if (childControl.Focused)
				{
					return childControl;
				}
			}
			return null;
		}

		#region Event Subscriptions

		[EventSubscription("topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged", ThreadOption.Publisher)]
		public void OnToolWindowDockedLocationChangedEventSubscription(object sender, EventArgs e)
		{
			// Ignores events about other windows. The override hook runs only on a real location
			// change, but the parent form is rechecked every time, since floating can move the
			// window to another form.
			if (toolWindow != null && !IsDisposed && Status != WorkItemStatus.Terminated)
			{
				var toolWindowInstance = sender as IToolWindow;
				if (toolWindowInstance != null && toolWindowInstance.Equals(toolWindow))
				{
					if (ToolWindowZoneLocation != toolWindowInstance.Group.Zone.Location)
					{
						ToolWindowZoneLocation = toolWindowInstance.Group.Zone.Location;
						OnToolWindowDockedLocationChanged();
					}
					AttachToToolWindowControlContainerParentFormEvents();
				}
			}
		}

		protected virtual void OnToolWindowDockedLocationChanged()
		{
		}

		[EventSubscription("topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached", ThreadOption.Publisher)]
		public void OnToolWindowHostAttached(object sender, DataEventArgs<IToolWindowHost> e)
		{
			// Any host's attach refreshes action status, not only this instance's host.
			if (!IsDisposed && Status != WorkItemStatus.Terminated)
			{
				Guard.ArgumentNotNull(e, "e");

				var twh = e.Data;

				if (twh != null && twh == toolWindowHost)
				{
					AttachToToolWindowControlContainerParentFormEvents();
				}
				ActionManager.QueryStatus(this);
			}
		}

		#endregion

		private void SaveFocusedControl()
		{
			savedFocusedControl = FindFocusedControl(parentUserControl);
		}

		private void RefocusSavedFocusedControl()
		{
			// Skipped when the control has since been removed from its parent.
			if (savedFocusedControl != null && savedFocusedControl.Parent != null)
			{
				IContainerControl cc = savedFocusedControl.Parent.GetContainerControl();
				if (cc != null && cc.ActiveControl != savedFocusedControl)
				{
					cc.ActiveControl = savedFocusedControl;

					if (savedFocusedControl.CanFocus && !savedFocusedControl.Focused)
					{
						savedFocusedControl.Focus();
					}
				}
			}
			savedFocusedControl = null;
		}

		#region Overrides

		/// <summary>
		/// Überschrieben.
		/// </summary>
		protected override void OnRunStarted()
		{
			base.OnRunStarted();

			// Routes the ActionTarget and ActionStatus methods below to this work item.
			ActionManager.UpdateActionTargetRoutes(this);
			ActionManager.UpdateActionStatusRoutes(this);
		}

		protected override void OnTerminating(CancelEventArgs args)
		{
			Guard.ArgumentNotNull(args, "args");

			// A flyout hidden on deactivation is shown again before termination, unless
			// termination is cancelled.
			if (!args.Cancel && toolWindow != null && showToolWindowOnNextUseCaseActivated)
			{
				toolWindow.Visible = true;
			}

			if (!args.Cancel && toolWindowHost != null)
			{
				// Only the flyout and pane button events are detached here; BeforeToggleDockState
				// is removed in DisposeObjects.
				DetachFromDockManagerEvents();
			}

			base.OnTerminating(args);
		}

		protected override void OnUseCaseActivated()
		{
			// Restores a flyout that OnUseCaseDeactivated hid, and clears the flag so this happens
			// once.
			if (toolWindow != null && showToolWindowOnNextUseCaseActivated)
			{
				showToolWindowOnNextUseCaseActivated = false;
				toolWindow.Visible = true;
			}

			base.OnUseCaseActivated();
		}

		public override void OnUseCaseDeactivated()
		{
            // Only a visible flyout is hidden. Docked windows stay as they are.
            if (toolWindow != null && toolWindow.Group != null
				&& toolWindow.Group.Zone.Location == ToolWindowZoneLocation.Flyout && toolWindow.Visible)
			{
				showToolWindowOnNextUseCaseActivated = true;
				toolWindow.Visible = false;
			}

			base.OnUseCaseDeactivated();
		}

		protected override void OnTerminated()
		{
			// Mirrors the GetToolWindowHost precedence. A host in the parent is not removed once
			// the parent has terminated, and a shared host is not removed once the top-level item
			// has terminated, since OnTopLevelWorkItemTerminated handles that case.
			if (CreateOwnToolWindowHostInParent && toolWindowHostCreated
				&& Parent.Status != WorkItemStatus.Terminated)
			{
				toolWindowManager.RemoveHost(toolWindowHost, (UIWorkItem)Parent);
			}
            else if (CreateOwnToolWindowHost && toolWindowHostCreated)
			{
				toolWindowManager.RemoveHost(toolWindowHost, this);
			}
            else if (toolWindowHostCreated && toolWindowHost != null && TopLevelWorkItem != null 
				&& TopLevelWorkItem.Status != WorkItemStatus.Terminated)
			{
				if (toolWindowManager.Hosts.Contains(toolWindowHost))
					toolWindowManager.RemoveHost(toolWindowHost, TopLevelWorkItem);
				RemoveTopLevelWorkItemStateEntry();
			}

			base.OnTerminated();
		}

		private void RemoveTopLevelWorkItemStateEntry()
		{
			// remove only when the host was created by this work item
			if (toolWindowHostCreated &&TopLevelWorkItem != null && TopLevelWorkItem.State != null && TopLevelWorkItem.State[ToolWindowExplorerConstants.ExplorerToolWindowHostStateKey] != null)
				TopLevelWorkItem.State[ToolWindowExplorerConstants.ExplorerToolWindowHostStateKey] = null;
		}

		protected override void OnDisposed()
		{
			// isDisposed makes the release run only once.
			if(!isDisposed)
			{
				DisposeObjects();
				isDisposed = true;
			}

			base.OnDisposed();
		}

		private void DisposeObjects()
		{
			// Removing an Idle handler that was never added does nothing, so this is called
			// unconditionally.
			System.Windows.Forms.Application.Idle -= OnIdleToolWindowHostAttach;
        	if(toolWindowHost != null)
            {
                var tempDockManager = toolWindowHost.PlatformObject as UltraDockManager;
                if (tempDockManager != null)
                {
                    tempDockManager.BeforeToggleDockState -= UltraDockManagerBeforeToggleDockState;
                }

                toolWindowHost = null;
            }

            toolWindow = null;
            toolWindowManager = null;
            toolWindowZone = null;
			parentSmartPart = null;
			toolWindowGroup = null;
		    toolWindowControlContainer = null;
            toolWindowAsDockControlPane = null;

            theatreModeWorkItem = null;
            rotationModeWorkItem = null;
            if(toolWindowActionHelper != null)
            {
                toolWindowActionHelper.Dispose();
                toolWindowActionHelper = null;
            }

            if (parentUserControl != null)
            {
                parentUserControl.Enter -= ParentUserControlEnter;
            }
            parentUserControl = null;

            if (toolWindowControlContainerParentForm != null)
            {
                toolWindowControlContainerParentForm.Activated -= OnToolWindowControlContainerParentFormActivated;
                toolWindowControlContainerParentForm = null;
            }

			// Clearing the events drops the references this item holds to its subscribers.
			ToolWindowHostAttached = null;
			BeforeToolWindowShowFlyout = null;
			AfterToolWindowHideFlyout = null;
		}

		#endregion

		#region Some additional Properties

        /// <summary>
        /// </summary>
		public ISmartPart ParentSmartPart
		{
			get { return parentSmartPart; }
			set { parentSmartPart = value; }
		}


        /// <summary>
        /// </summary>
		protected bool PreventActivating
		{
			get { return preventActivating; }
			set { preventActivating = value; }
		}

        /// <summary>
        /// </summary>
		public bool TheatreMode
		{
			get { return theatreMode; }
			set { theatreMode = value; }
		}

        /// <summary>
        /// </summary>
		public bool RotationMode
		{
			get { return rotationMode; }
			set { rotationMode = value; }
		}

        /// <summary>
        /// </summary>
		public bool AttachDelayed
		{
			get { return attachDelayed; }
			set { attachDelayed = value; }
		}

        /// <summary>
        /// </summary>
		public bool ActivateFirstToolWindow
		{
			get { return activateFirstToolWindow; }
			set { activateFirstToolWindow = value; }
		}

        public bool ShowIcon { get; set; }

        /// <summary>
        /// </summary>
		protected bool IsToolWindowVisible
		{
			get { return ToolWindow != null && ToolWindow.Visible; }
		}

		#endregion

		private void DoThePresentationBinding(IToolWindow tw)
		{
			Guard.ArgumentNotNull(tw, "tw");

			// When presentation is null, the window is left untouched and only a warning is
			// traced.
			IPresentation presentation = GetPresentation(defaultPresentationKey,
														 defaultPresentationKeyResourceDataHandler);
			if (presentation != null)
			{
				if (!string.IsNullOrEmpty(presentation.Text))
				{
					// '&' is removed, so "&Explorer" with caption "Orders" becomes "Explorer -
					// Orders".
					tw.Text = presentation.Text.Replace("&", string.Empty);
				}

				if (!string.IsNullOrEmpty(caption))
				{
					tw.Text = tw.Text + " - " + caption;
				}

                if (ShowIcon)
				    tw.Image = presentation.Image;
				
                if (!string.IsNullOrEmpty(presentation.Hint))
				{
					tw.Description = presentation.Hint.Replace("&", string.Empty);
				}

                // With ShowIcon set, an image from the icon key replaces the default
                // presentation's image. If no icon key is set, a warning is traced.
                if(ShowIcon)
				    if (!string.IsNullOrEmpty(defaultPresentationKeyIcon))
				    {
					    IPresentation presentationIcon = GetPresentation(defaultPresentationKeyIcon,
						    defaultPresentationKeyIconResourceDataHandler);
					    if (presentationIcon != null)
					    {
						    tw.Image = presentationIcon.Image;
					    }
				    }
                    else
                        Tracer.Warning(TraceCategories.Default, "DefaultPresentationIcon for Key {0} not found", defaultPresentationKeyIcon);
            }
			else
			{
				Tracer.Warning(TraceCategories.Default, "DefaultPresentation for Key {0} not found", defaultPresentationKey);
			}
		}
       
        #region ToolWindowControlContainerParentForm

        private void AttachToToolWindowControlContainerParentFormEvents()
        {
            if (toolWindow != null && toolWindow.ControlContainer != null && toolWindow.ControlContainer.PlatformObject != null)
            {
                // The container is cached on the first successful lookup.
                if (toolWindowControlContainer == null)
                    toolWindowControlContainer = toolWindow.ControlContainer.PlatformObject as Control;

                if (toolWindowControlContainer != null)
                {
                    var parentForm = toolWindowControlContainer.FindForm();
                    // event must bind on new parent-form
                    if (parentForm != toolWindowControlContainerParentForm && parentForm != null)
                    {
                        Tracer.Information(TraceCategories.Default,
                            "ToolWindow: AttachToEvents {0} - ParentForm: {1}", GetType().ToString(),
                            parentForm.GetType().ToString());

                        if(toolWindowControlContainerParentForm != null)
                            toolWindowControlContainerParentForm.Activated -= OnToolWindowControlContainerParentFormActivated;

                        toolWindowControlContainerParentForm = parentForm;
                        toolWindowControlContainerParentForm.Activated += OnToolWindowControlContainerParentFormActivated;
                    }
                }
            }
        }

        private void OnToolWindowControlContainerParentFormActivated(object sender, EventArgs e)
        {
            if (toolWindowAsDockControlPane != null)
            {
                try
                {
                    // if ToolWindow Floating, set ActionSourceHost explicit
                    if (toolWindowAsDockControlPane.DockedState == DockedState.Floating && !ActionSourceHost.IsActive)
                    {
                        Tracer.Information(TraceCategories.Default, "ToolWindow is floating: {0} - ActionSourceHost activated: {1}", GetType().ToString(),
                                           ActionSourceHost.Key);
                        ActionSourceHost.IsActive = true;
                    }
                }
                catch (NotSupportedException ex)
                {
                    Tracer.Warning(TraceCategories.Default, ex);
                }
                
            }
        }

        #endregion

        #region Action methods

		[ActionTarget("Window.Floating")]
		public void OnActionTargetFloating()
		{
			// All action targets and status handlers delegate to the helper and do nothing before
			// CreateToolWindow or after disposal.
			if (toolWindowActionHelper != null)
			{
				toolWindowActionHelper.ExecuteFloatingAction();
			}
		}

		[ActionStatus("Window.Floating")]
		public void OnActionStatusFloating(CommandStatusQueryResult status)
		{
			if (toolWindowActionHelper != null)
			{
				toolWindowActionHelper.GetActionStatusFloating(status);
			}
		}

		[ActionTarget("Window.AutoHide")]
		public void OnActionTargetAutoHide()
		{
			if (toolWindowActionHelper != null)
			{
				toolWindowActionHelper.ExecuteAutoHideAction();
			}
		}

		[ActionStatus("Window.AutoHide")]
		public void OnActionStatusAutoHide(CommandStatusQueryResult status)
		{
			if (toolWindowActionHelper != null)
			{
				toolWindowActionHelper.GetActionStatusAutoHide(status);
			}
		}

		[ActionTarget("Window.Hide")]
		public void OnActionTargetHide()
		{
			if (toolWindowActionHelper != null)
			{
				toolWindowActionHelper.ExecuteHideAction();
			}
		}

		[ActionStatus("Window.Hide")]
		public void OnActionStatusHide(CommandStatusQueryResult status)
		{
			if (toolWindowActionHelper != null)
			{
				toolWindowActionHelper.GetActionStatusHide(status);
			}
		}

		#endregion
	}

}
