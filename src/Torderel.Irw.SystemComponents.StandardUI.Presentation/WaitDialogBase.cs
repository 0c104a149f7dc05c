/*
 * Wraps a WaitForm so that worker code on any thread can set its title, status texts and two
 * levels of progress while the form runs on its own dialog thread. The constructor builds the form
 * and hooks its Shown and Canceled events. Until Shown fires, the runtime setters fall back to
 * Control.Invoke or direct assignment, and Close only records a request. OnWaitFormShown captures
 * the dialog thread's SynchronizationContext; after that the runtime setters, RefreshUI and Close
 * go through it with Send. Layout options such as the wait symbol, the title bar and the initial
 * text sizes take effect only while the form is not yet shown, and Close ends in Dispose on the
 * dialog thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
	#region Class WaitDialogBase

	/// <summary>
	/// Basisklasse für Wartedialoge, die eine WaitForm steuern.
	/// <para>
	/// Die Werte werden über den Synchronisationskontext des Dialog-Threads
	/// an die WaitForm übergeben, sobald diese angezeigt wurde.
	/// </para>
	/// </summary>
	internal class WaitDialogBase : IDisposable
	{
		#region Fields

		/// <summary>
		/// Set only by Close while the dialog thread's context is not yet captured; OnWaitFormShown
		/// reads it to carry out the deferred close.
		/// </summary>
		private bool closeRequested = false;
		/// <summary>
		/// Guards Dispose(bool), so a second call, for example from Close after an earlier Dispose,
		/// releases nothing twice.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Becomes true when the form raises Canceled and is never reset, so IsCanceled stays true
		/// for the rest of this object's life.
		/// </summary>
		private bool isCanceled = false;
		/// <summary>
		/// Private copy of the sub progress style that SubCurrentStep checks. Only the
		/// SubProgressStyle setter writes it, before the form is shown; otherwise it keeps the
		/// enum's default value.
		/// </summary>
		private ProgressStyle subProgressStyle;

		/// <summary>
		/// Created in OnWaitFormShown when SuspendEnergySaveMode is true and disposed in
		/// Dispose(bool), so the suspension lasts from the showing of the form until disposal.
		/// </summary>
		private SuspendEnergySaveModeHelper suspendEnergySaveModeHelper = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Standardkonstruktor
		/// </summary>
		public WaitDialogBase(UIWorkItem parentWorkItem, bool showCancelButton, ProgressStyle progressStyle)
		{
			// The new id is passed to the TraceScope below, so the trace entries of this dialog
			// can be told apart.
			ObjectId = ObjectId.New();

			// Defaults to true. A caller must change it before the form is shown, because
			// OnWaitFormShown reads it only at that moment.
			SuspendEnergySaveMode = true;

			TraceScope =
				new TraceScope(TracingOpcodes.WaitDialogBase, ObjectId, ObjectId.None, "Ctor");

			ActivateParentFormOnClose = false;

			ParentWorkItem = parentWorkItem;

			ProgressStyle = progressStyle;

			// The form is created on the constructing thread, which is not necessarily the thread
			// that later shows it.
			WaitForm = new WaitForm(
				parentWorkItem,
				showCancelButton,
				progressStyle);

			// The title bar follows the cancel button flag unless ShowTitleBar is changed before
			// the form is shown.
			WaitForm.ShowTitleBar = showCancelButton;
			// Shown triggers the capture of the dialog thread's context, and Canceled sets
			// isCanceled.
			WaitForm.Shown += OnWaitFormShown;
			WaitForm.Canceled += OnWaitFormCanceled;

			// The parent is cast to WorkItem to reach its Terminated event; Dispose(bool) removes
			// the same handler again.
			if (ParentWorkItem != null)
			{
				((WorkItem)ParentWorkItem).Terminated += OnParentWorkItemTerminated;
			}

			// Captured on the constructing thread; this is null if that thread has no
			// synchronization context.
			SyncContextClient = SynchronizationContext.Current;
		}

		#endregion

		#region Public Interface

		#region Properties

		/// <summary>
		/// Gets/sets the unique id of the progress
		/// </summary>
		public ObjectId ObjectId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets/ sets a value indicating whether the parent form should 
		/// activated after progress
		/// </summary>
		public bool ActivateParentFormOnClose
		{
			get;
			set;
		}

		/// <summary>
		/// Gets/ sets a value indicating whether the wait scope should
		/// suspend the energy save mode
		/// </summary>
		public bool SuspendEnergySaveMode
		{
			get;
			set;
		}

		/// <summary>
		/// Exposes the wrapped form as an untyped object; after Dispose this returns null.
		/// </summary>
		public virtual object PlatformObject => WaitForm;

		private Point startLocation = Point.Empty;
		public virtual Point StartLocation
		{
			get { return startLocation; }
			set { startLocation = value; }
		}

		/// <summary>
		/// Centers WaitForm on screen
		/// </summary>
		public bool CenterScreen { get; set; }

		/// <summary>
		/// Layout option. The setter takes effect only before the form is shown, later assignments
		/// are dropped without a trace entry, and the getter returns false once the form is
		/// disposed.
		/// </summary>
		public virtual bool ShowWaitSymbol
		{
			get
			{
				return WaitForm == null ? false : WaitForm.ShowWaitSymbol;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsShown)
				{
					TraceScope.ExtraTrace("ShowWaitSymbol " + value);
					WaitForm.ShowWaitSymbol = value;
				}
			}
		}

		/// <summary>
		/// Follows the same pre-show rule as ShowWaitSymbol and overrides the value the constructor
		/// derived from showCancelButton.
		/// </summary>
		public virtual bool ShowTitleBar
		{
			get
			{
				return WaitForm == null ? false : WaitForm.ShowTitleBar;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsShown)
				{
					TraceScope.ExtraTrace("ShowTitleBar " + value);
					WaitForm.ShowTitleBar = value;
				}
			}
		}

		public virtual string Title
		{
			// The getter reads the form directly on the calling thread and returns an empty string
			// once Dispose has set WaitForm to null.
			get
			{
				if (WaitForm == null)
				{
					return string.Empty;
				}

				return WaitForm.Title;
			}
			set
			{
				// Updates are dropped once the form is closed or canceled, so a worker can keep
				// reporting after the user cancels without causing an error.
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("Title " + value);
					// After Shown, Send runs the assignment synchronously on the dialog thread, so
					// the setter returns only when the form holds the new title.
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.Title = obj as string; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							// Send raises this exception when the dialog thread no longer exists;
							// the update is then lost and only traced as a warning.
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						// Before Shown there is no captured context, so the setter falls back to
						// the form's own handle: it uses Invoke when called from another thread
						// and assigns directly otherwise.
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.Title = (string)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.Title = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the same routing as Title: Send after Shown, Invoke or direct assignment before it,
		/// and nothing once the form is closed or canceled.
		/// </summary>
		public virtual string StatusText
		{
			get
			{
				if (WaitForm == null)
				{
					return string.Empty;
				}

				return WaitForm.StatusText;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					if (SyncContextWaitForm != null)
					{
						TraceScope.ExtraTrace("StatusText " + value);
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.StatusText = obj as string; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.StatusText = (string)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.StatusText = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns Center after disposal; the value is boxed for Send or Invoke and unboxed back to
		/// HorizontalAlignment on the dialog thread.
		/// </summary>
		public virtual HorizontalAlignment StatusTextAlignment
		{
			get
			{
				if (WaitForm == null)
				{
					return HorizontalAlignment.Center;
				}

				return WaitForm.StatusTextAlignment;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("StatusTextAlignment " + value);
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.StatusTextAlignment = (HorizontalAlignment)obj; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.StatusTextAlignment = (HorizontalAlignment)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.StatusTextAlignment = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Routed like Title; the getter returns false after disposal.
		/// </summary>
		public virtual bool StatusTextBold
		{
			get
			{
				return WaitForm == null ? false : WaitForm.StatusTextBold;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("StatusTextBold " + value);
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.StatusTextBold = (bool)obj; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.StatusTextBold = (bool)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.StatusTextBold = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets only the initial size. The value reaches the form before it is shown, and the trace
		/// entry is written even when a later assignment is dropped.
		/// </summary>
		public virtual Size InitialStatusTextSize
		{
			get
			{
				if (WaitForm == null)
				{
					return Size.Empty;
				}

				return WaitForm.StatusTextSize;
			}
			set
			{
				TraceScope.ExtraTrace("InitialStatusTextSize " + value);
				if (WaitForm != null && !WaitForm.IsShown)
				{
					WaitForm.StatusTextSize = value;
				}
			}
		}

		/// <summary>
		/// Same pre-show rule as InitialStatusTextSize, applied to the sub status text.
		/// </summary>
		public virtual Size InitialSubStatusTextSize
		{
			get
			{
				if (WaitForm == null)
				{
					return Size.Empty;
				}

				return WaitForm.SubStatusTextSize;
			}
			set
			{
				TraceScope.ExtraTrace("InitialSubStatusTextSize " + value);
				if (WaitForm != null && !WaitForm.IsShown)
				{
					WaitForm.SubStatusTextSize = value;
				}
			}
		}

		/// <summary>
		/// The bounds are passed through as given; this class does not compare MinimumSteps,
		/// MaximumSteps and CurrentStep with each other.
		/// </summary>
		public virtual int MaximumSteps
		{
			get
			{
				if (WaitForm == null)
				{
					return 0;
				}

				return WaitForm.MaximumSteps;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("MaximumSteps " + value);
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.MaximumSteps = (int)obj; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.MaximumSteps = (int)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.MaximumSteps = value;
						}
					}
				}
			}
		}

		public virtual int MinimumSteps
		{
			get
			{
				if (WaitForm == null)
				{
					return 0;
				}

				return WaitForm.MinimumSteps;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("MinimumSteps " + value);
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.MinimumSteps = (int)obj; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.MinimumSteps = (int)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.MinimumSteps = value;
						}
					}
				}
			}
		}

		public virtual int CurrentStep
		{
			get
			{
				if (WaitForm == null)
				{
					return 0;
				}

				return WaitForm.CurrentStep;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					// Steps reach the form only for the two linear styles. With any other
					// ProgressStyle passed to the constructor the value is ignored, and the getter
					// keeps returning the form's current value.
					if (ProgressStyle == ProgressStyle.LinearProgress ||
						ProgressStyle == ProgressStyle.LinearProgressWithMarquee)
					{
						if (SyncContextWaitForm != null)
						{
							try
							{
								SyncContextWaitForm.Send(obj => { WaitForm.CurrentStep = (int)obj; }, value);
							}
							catch (InvalidAsynchronousStateException e)
							{
								Tracer.Warning(TraceCategories.Default, e);
							}
						}
						else
						{
							if (WaitForm.InvokeRequired)
							{
								// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
								// (von dem dieser Dialog erzeugt wurde) aus 
								ObjectDel objDel =
									param => { WaitForm.CurrentStep = (int)param; };
								WaitForm.Invoke(objDel, value);
							}
							else
							{
								WaitForm.CurrentStep = value;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reports the flag set by OnWaitFormCanceled rather than WaitForm.IsCanceled, so it can
		/// still be read after Dispose has released the form.
		/// </summary>
		public virtual bool IsCanceled
		{
			get { return isCanceled; }
		}

		/// <summary>
		/// Layout option that is taken only before the form is shown; the getter returns false
		/// after disposal.
		/// </summary>
		public virtual bool ShowSubProgressText
		{
			get
			{
				return WaitForm == null ? false : WaitForm.ShowSubProgressText;
			}
			set
			{
				TraceScope.ExtraTrace("ShowSubProgressText " + value);
				if (WaitForm != null && !WaitForm.IsShown)
				{
					WaitForm.ShowSubProgressText = value;
				}
			}
		}

		public virtual ProgressStyle SubProgressStyle
		{
			get
			{
				if (WaitForm == null)
				{
					// Label is the value reported once the form has been disposed.
					return ProgressStyle.Label;
				}

				return WaitForm.SubProgressStyle;
			}
			set
			{
				TraceScope.ExtraTrace("SubProgressStyle " + value);
				if (WaitForm != null && !WaitForm.IsShown)
				{
					WaitForm.SubProgressStyle = value;
					// The private copy changes only together with the form, so the two agree;
					// SubCurrentStep relies on this.
					subProgressStyle = value;
				}
			}
		}

		public virtual string SubStatusText
		{
			get
			{
				if (WaitForm == null)
				{
					return string.Empty;
				}

				return WaitForm.SubStatusText;
			}
			set
			{
				// Routed like Title; the sub status line is updated only while the form is neither
				// closed nor canceled.
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("SubStatusText " + value);
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.SubStatusText = obj as string; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
							MessageBox.Show(e.ToString());
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.SubStatusText = (string)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.SubStatusText = value;
						}
					}
				}
			}
		}

		public virtual HorizontalAlignment SubStatusTextAlignment
		{
			get
			{
				if (WaitForm == null)
				{
					return HorizontalAlignment.Center;
				}

				return WaitForm.SubStatusTextAlignment;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("SubStatusTextAlignment " + value);
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.SubStatusTextAlignment = (HorizontalAlignment)obj; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.SubStatusTextAlignment = (HorizontalAlignment)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.SubStatusTextAlignment = value;
						}
					}
				}
			}
		}

		public virtual bool SubStatusTextBold
		{
			get
			{
				return WaitForm == null ? false : WaitForm.SubStatusTextBold;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("SubStatusTextBold " + value);
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.SubStatusTextBold = (bool)obj; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.SubStatusTextBold = (bool)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.SubStatusTextBold = value;
						}
					}
				}
			}
		}

		public virtual int SubMaximumSteps
		{
			get
			{
				if (WaitForm == null)
				{
					return 0;
				}

				return WaitForm.SubMaximumSteps;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("SubMaximumSteps " + value);
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.SubMaximumSteps = (int)obj; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.SubMaximumSteps = (int)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.SubMaximumSteps = value;
						}
					}
				}
			}
		}

		public virtual int SubMinimumSteps
		{
			get
			{
				if (WaitForm == null)
				{
					return 0;
				}

				return WaitForm.SubMinimumSteps;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					TraceScope.ExtraTrace("SubMinimumSteps " + value);
					if (SyncContextWaitForm != null)
					{
						try
						{
							SyncContextWaitForm.Send(obj => { WaitForm.SubMinimumSteps = (int)obj; }, value);
						}
						catch (InvalidAsynchronousStateException e)
						{
							Tracer.Warning(TraceCategories.Default, e);
						}
					}
					else
					{
						if (WaitForm.InvokeRequired)
						{
							// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
							// (von dem dieser Dialog erzeugt wurde) aus 
							ObjectDel objDel =
								param => { WaitForm.SubMinimumSteps = (int)param; };
							WaitForm.Invoke(objDel, value);
						}
						else
						{
							WaitForm.SubMinimumSteps = value;
						}
					}
				}
			}
		}

		public virtual int SubCurrentStep
		{
			get
			{
				if (WaitForm == null)
				{
					return 0;
				}

				return WaitForm.SubCurrentStep;
			}
			set
			{
				if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
				{
					// Checks the private copy, so sub steps are forwarded only if SubProgressStyle
					// was set to a linear style before the form was shown.
					if (subProgressStyle == ProgressStyle.LinearProgress ||
						subProgressStyle == ProgressStyle.LinearProgressWithMarquee)
					{
						if (SyncContextWaitForm != null)
						{
							try
							{
								SyncContextWaitForm.Send(obj => { WaitForm.SubCurrentStep = (int)obj; }, value);
							}
							catch (InvalidAsynchronousStateException e)
							{
								Tracer.Warning(TraceCategories.Default, e);
							}
						}
						else
						{
							if (WaitForm.InvokeRequired)
							{
								// Aufruf der Methode vom (Bootstrapper-) Startup-Thread
								// (von dem dieser Dialog erzeugt wurde) aus 
								ObjectDel objDel =
									param => { WaitForm.SubCurrentStep = (int)param; };
								WaitForm.Invoke(objDel, value);
							}
							else
							{
								WaitForm.SubCurrentStep = value;
							}
						}
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Reached both from callers and from Close on the dialog thread; repeated calls do nothing
		/// further because of the disposed flag.
		/// </summary>
		public virtual void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Does not check IsCanceled, so a canceled form is still closed. With the context
		/// captured, CloseForm and Dispose run inside one Send on the dialog thread, and the caller
		/// returns after the form is gone. Before Shown, only closeRequested is set. Once the form
		/// is disposed, WaitForm is null and further calls do nothing.
		/// </summary>
		public virtual void Close()
		{
			if (WaitForm != null && !WaitForm.IsClosed)
			{
				TraceScope.ExtraTrace("Close");
				if (SyncContextWaitForm != null)
				{
					try
					{
						SyncContextWaitForm.Send(obj =>
						{
							WaitForm.CloseForm();
							Dispose();
						},
						null);
					}
					catch (InvalidAsynchronousStateException e)
					{
						Tracer.Warning(TraceCategories.Default, e);
					}
				}
				else
				{
					closeRequested = true;
				}
			}
		}

		/// <summary>
		/// Has effect only after Shown. There is no Invoke fallback, so a call made before the
		/// context is captured does nothing.
		/// </summary>
		public virtual void RefreshUI()
		{
			if (WaitForm != null && !WaitForm.IsClosed && !WaitForm.IsCanceled)
			{
				if (SyncContextWaitForm != null)
				{
					try
					{
						SyncContextWaitForm.Send(obj => { WaitForm.RefreshUI(); }, null);
					}
					catch (InvalidAsynchronousStateException e)
					{
						Tracer.Warning(TraceCategories.Default, e);
					}
				}
			}
		}
		#endregion

		#endregion

		#region Protected Interface

		#region Properties

		/// <summary>
		/// Lets derived classes see a close that is still deferred until Shown.
		/// </summary>
		protected bool CloseRequested
		{
			get { return closeRequested; }
		}

		/// <summary>
		/// Fixed by the constructor; CurrentStep reads it to decide whether steps are forwarded.
		/// </summary>
		protected ProgressStyle ProgressStyle { get; private set; }

		/// <summary>
		/// Null until OnWaitFormShown runs on the dialog thread; once it is non-null, the setters
		/// switch to Send.
		/// </summary>
		protected SynchronizationContext SyncContextWaitForm { get; set; }

		/// <summary>
		/// Not assigned in this class. When a derived class assigns it, OnWaitFormShown signals it
		/// after the context is captured, and Dispose(bool) disposes it.
		/// </summary>
		protected EventWaitHandle WaitFormShownWaitHandle { get; set; }

		/// <summary>
		/// Holds the constructing thread's context, as captured at the end of the constructor.
		/// </summary>
		protected SynchronizationContext SyncContextClient { get; private set; }

		protected UIWorkItem ParentWorkItem { get; set; }

		protected TraceScope TraceScope { get; set; }

		protected WaitForm WaitForm { get; set; }

		#endregion

		#region Delegates

		/// <summary>
		/// Concrete delegate type for Control.Invoke, which takes a Delegate; a lambda has no type
		/// of its own to pass there.
		/// </summary>
		private delegate void ObjectDel(object value);

		#endregion

		#region Methods

		/// <summary>
		/// Virtual hook that here only traces the termination; Dispose(bool) removes the
		/// subscription.
		/// </summary>
		protected virtual void OnParentWorkItemTerminated(object sender, EventArgs e)
		{
			TraceScope.ExtraTrace("OnParentWorkItemTerminated");
		}

		/// <summary>
		/// Runs on the dialog thread, because the form raises Shown there; this is why the context
		/// read below belongs to that thread.
		/// </summary>
		protected virtual void OnWaitFormShown(object sender, EventArgs e)
		{
			TraceScope.ExtraTrace("OnWaitFormShown");

			// The suspension starts here rather than in the constructor, so it covers only the
			// time from showing the form until disposal.
			if (SuspendEnergySaveMode)
			{
				suspendEnergySaveModeHelper = new SuspendEnergySaveModeHelper();
			}

			// Unsubscribing makes the capture and the helper creation happen once, even if the
			// form raises Shown again.
			WaitForm.Shown -= OnWaitFormShown;

			//
			// Wichtig! Synchronisationskontext muss hier von diesem Kontext
			// (Thread des Dialogs) ausgelesen werden!
			//
			SyncContextWaitForm = SynchronizationContext.Current;

			// Each pass sleeps 100 ms; for example, three null reads delay the capture by about
			// 300 ms, and setters called meanwhile still take the Invoke path.
			while (SyncContextWaitForm == null)
			{
				// Hier nochmal sleepen, da der SynchronizationContext noch unverändert/null sein kann,
				// wenn er nach dem Auslösen dieses Events abgefragt wird.
				Thread.Sleep(100);
				SyncContextWaitForm = SynchronizationContext.Current;
			}

			TraceScope.ExtraTrace("SynContextWaitForm captured");

			// A Close() that arrived before Shown could not marshal to the dialog thread and only
			// set closeRequested. Now that the context exists, the deferred close runs here.
			// Waiters are released just before it, since the close disposes the handle.
			if (closeRequested)
			{
				TraceScope.ExtraTrace("closeRequested");
				if (WaitFormShownWaitHandle != null)
				{
					WaitFormShownWaitHandle.Set();
				}
				// Close now finds the captured context and runs CloseForm and Dispose through Send
				// on this same dialog thread.
				Close();
			}

			TraceScope.ExtraTrace("waitFormShownWaitHandle.Set");

			// Otherwise the handle is released last, so a thread blocked on it sees
			// SyncContextWaitForm already captured.
			if (WaitFormShownWaitHandle != null)
			{
				WaitFormShownWaitHandle.Set();
			}
		}

		/// <summary>
		/// Only records the cancel. The form tracks its own IsCanceled state, which the setters
		/// check to stop forwarding updates.
		/// </summary>
		protected virtual void OnWaitFormCanceled(object sender, EventArgs e)
		{
			TraceScope.ExtraTrace("OnWaitFormCanceled");
			isCanceled = true;
		}

		#endregion

		#endregion

		#region Private Implementation

		#region Methods

		/// <summary>
		/// Releases resources in this order: the helper first, so the energy-save suspension ends;
		/// then the form, the parent subscription and the wait handle; and the trace scope last,
		/// after the Dispose entry has been written.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				// With disposing false nothing is released; the object is only marked as disposed.
				if (disposing)
				{
					TraceScope.ExtraTrace("Dispose");

					if (suspendEnergySaveModeHelper != null)
					{
						suspendEnergySaveModeHelper.Dispose();
						suspendEnergySaveModeHelper = null;
					}

					if (WaitForm != null)
					{
						WaitForm.Dispose();
						// Setting WaitForm to null makes later setters and Close do nothing and
						// makes the getters return their defaults, such as an empty string or 0.
						WaitForm = null;
					}

					if (ParentWorkItem != null)
					{
						((WorkItem)ParentWorkItem).Terminated -= OnParentWorkItemTerminated;
						ParentWorkItem = null;
					}

					if (WaitFormShownWaitHandle != null)
					{
						((IDisposable)WaitFormShownWaitHandle).Dispose();
						WaitFormShownWaitHandle = null;
					}

					// Done is called before Dispose so the scope is completed before it is
					// released.
					TraceScope.Done();
					TraceScope.Dispose();
				}

				disposed = true;
			}
		}

		#endregion

		#endregion
	}

	#endregion
}
