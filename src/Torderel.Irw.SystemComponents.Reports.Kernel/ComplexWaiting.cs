/*
 * Shows a wait indication for the lifetime of a using block, driven by the WaitType flags. The
 * constructor registers the status-bar event as a global publication on the work item's topic,
 * then StartWait raises that event, sets the wait cursor, and creates or reuses a wait dialog.
 * UpdateStatus pushes text and step into the dialog. Dispose calls EndWait, which undoes each
 * step, closes the dialog and, once its form is disposed, posts reactivation of the main window it
 * was shown over. The static g_IWaitDialog exposes a dialog created here so that
 * ComplexWaitingHider can find it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	/// <summary>
	/// WaitSymbol auf dem Pointer und Info-Dialogue
	/// </summary>
	/// <remarks>Wird als using-Statement verwendet</remarks>
	public class ComplexWaiting : IDisposable
	{
		[Flags]
		public enum WaitType
		{
			None = 0,
			Sanduhrzeiger = 1,
			Sanduhr = 2,
			Statusanzeige = 4,
			Fortschrittsbalken = 8,

			/// <summary>
			/// Presets combine the single flags: Mini equals None and shows nothing, while Longer,
			/// Slow and CalcTime carry identical bits; Long = 2|1|4 = 7 gives status-bar symbol,
			/// wait cursor and dialog.
			/// </summary>
			Mini = 0,
			Midi = Sanduhr,
			Long = Sanduhr | Sanduhrzeiger | Statusanzeige,
			Longer = Sanduhr | Statusanzeige | Fortschrittsbalken,
			Slow = Sanduhr | Statusanzeige | Fortschrittsbalken,
			/// <summary>
			/// Waiting for a calculation of several steps: hourglass, status and progress bar (the
			/// print work item passes the number of steps and its wait dialog).
			/// </summary>
			CalcTime = Sanduhr | Statusanzeige | Fortschrittsbalken
		}

		public event EventHandler<DataEventArgs<WaitSymbolEventArgs>> ChangeShellStatusBarWaitSymbol;


		/// <summary>
		/// Captured at construction and restored by EndWait only when Sanduhrzeiger is set.
		/// </summary>
		private Cursor m_SaveCursor;
		private WorkItemBase m_WIBase;
		private WaitType m_Waittype;
		private IWaitDialogManager m_WaitDialogManager;
		/// <summary>
		/// Either supplied by the caller, in which case no manager is fetched and nothing is
		/// created, or created in StartWait; cleared by ReactivateParent.
		/// </summary>
		private IWaitDialog m_WaitDialogThread;
		/// <summary>
		/// Static and shared by every instance, so the last writer wins; it holds only dialogs this
		/// class created.
		/// </summary>
		public static object g_IWaitDialog;
		/// <summary>
		/// Set only when a newly created dialog was actually shown over a shell workspace; EndWait
		/// and ReactivateParent use it to bring that window back.
		/// </summary>
		private IShellWorkspace m_ActivatingWorkspace;

		#region Constructor, Destructor

		/// <summary>
		/// Zeigt Form und koppelt WaitSymbol
		/// </summary>
		/// <param name="wib"></param>
		public ComplexWaiting(WorkItemBase wib, WaitType waittype)
			: this(wib, waittype, -1)
		{
		}

		/// <summary>
		/// With -1 steps, StartWait chooses the Waitcursor style and sets MaximumSteps to 1.
		/// </summary>
		public ComplexWaiting(WorkItemBase wib, WaitType waittype, int MaximumSteps)
			: this(
				wib, waittype,
				MaximumSteps, null)
		{
		}

		public ComplexWaiting(WorkItemBase wib, WaitType waittype, int MaximumSteps, IWaitDialog waitdialog)
		{
			Guard.ArgumentNotNull(wib, "Workitem");
			m_SaveCursor = Cursor.Current;
			m_Waittype = waittype;
			m_WIBase = wib;
			m_WaitDialogThread = waitdialog;

			// Sonderfall: Wenn ein WaitDialog (anderer Thread) angeliefert wird, dann darf KEIN anderer erstellt werden
			if (waitdialog == null)
			{
				// ein neuen Progress anzeigen
				m_WaitDialogManager = m_WIBase.Services.Get<IWaitDialogManager>();
			}
			// Registered before StartWait so the publication exists when the start event is
			// raised.
			AddEvent("topic://Torderel.Irw.Kernel.ChangeShellStatusBarWaitSymbol", "ChangeShellStatusBarWaitSymbol");

			StartWait(MaximumSteps);
		}

		/// <summary>
		/// MaximumSteps of zero or less means no real progress: the style becomes Waitcursor and
		/// the maximum is forced to 1.
		/// </summary>
		public void StartWait(int MaximumSteps)
		{
			// Workspace zurücksetzen
			this.m_ActivatingWorkspace = null;

			// Sanduhr und Sanduhrzeiger von Status getrennt einstellbar
			if ((this.m_Waittype & WaitType.Sanduhr) == WaitType.Sanduhr)
			{
				// Datenübergabe um WaitSymbol starten
				if (ChangeShellStatusBarWaitSymbol != null)
				{
					ChangeShellStatusBarWaitSymbol(
						this,
						new DataEventArgs<WaitSymbolEventArgs>(
							new WaitSymbolEventArgs(true, "Bitte warten...")));
				}
			}

			if ((this.m_Waittype & WaitType.Sanduhrzeiger) == WaitType.Sanduhrzeiger)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			// Either Statusanzeige or Fortschrittsbalken alone is enough to bring up the dialog.
			if ((this.m_Waittype & (WaitType.Statusanzeige | WaitType.Fortschrittsbalken)) != WaitType.None)
			{
				bool newprogress = false;
				// Ein neuen Waitdialog auf anderem Thread erstellen
				if (this.m_WaitDialogThread == null)
				{
					// For example, 10 steps give the Progress style with maximum 10, while -1
					// gives Waitcursor with maximum 1.
					m_WaitDialogThread = this.m_WaitDialogManager.CreateWaitDialogInOwnThread(
						m_WIBase,
						MaximumSteps > 0 ? ProgressStyle.Progress : ProgressStyle.Waitcursor,
						false, false, false);
					g_IWaitDialog = this.m_WaitDialogThread;
					newprogress = true;
				}
				else
				{
					// A supplied dialog is not published, so ComplexWaitingHider leaves it alone.
					g_IWaitDialog = null;
				}
				this.m_WaitDialogThread.MinimumSteps = 0;
				this.m_WaitDialogThread.MaximumSteps = MaximumSteps > 0 ? MaximumSteps : 1;

				this.m_WaitDialogThread.ShowWaitSymbol = true;
				// Doubles whatever height the dialog currently reports, so every call of StartWait
				// on the same dialog doubles it again.
				this.m_WaitDialogThread.InitialStatusTextSize = new Size(
					this.m_WaitDialogThread.InitialStatusTextSize.Width,
					this.m_WaitDialogThread.InitialStatusTextSize.Height*2);
				if (newprogress)
				{
					try
					{
						if (this.m_WIBase != null)
						{
							// Falls back to the workspace registered under the shell name when no
							// IShellWorkspace service is present.
							var ws = this.m_WIBase.Services.Get<IShellWorkspace>(false) ??
							         this.m_WIBase.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;
							// If either platform object is missing, a new dialog stays hidden and
							// no workspace is remembered; any exception is swallowed so the wait
							// continues without the dialog.
							if (ws != null && ws.MainWindow != null && ws.MainWindow.PlatformObject != null &&
							    this.m_WaitDialogThread.PlatformObject != null)
							{
								var ml = (ws.MainWindow.PlatformObject as Form).DesktopBounds;
								var ms = (this.m_WaitDialogThread.PlatformObject as Control).Size;
								this.m_WaitDialogThread.Show(ws);
								this.m_ActivatingWorkspace = ws;
							}
						}
					}
					catch
					{
					}
				}
				else
				{
					m_WaitDialogThread.Show();
				}
			}
			else if (this.m_WaitDialogThread != null)
			{
				this.m_WaitDialogThread.Show();
			}

			// Resets the dialog to step 0; this has no effect when no dialog exists.
			UpdateStatus("Bitte warten ...", 0);
		}

		public void UpdateStatus(string output, int pos)
		{
			if (this.m_WaitDialogThread != null)
			{
				this.m_WaitDialogThread.StatusText = output;
				this.m_WaitDialogThread.CurrentStep = pos;
			}
		}

		public void EndWait()
		{
			g_IWaitDialog = null;

			// Datenübergabe um WaitSymbol zu schliessen
			if ((m_Waittype & WaitType.Sanduhr) == WaitType.Sanduhr)
			{
				if (ChangeShellStatusBarWaitSymbol != null)
				{
					ChangeShellStatusBarWaitSymbol(
						this,
						new DataEventArgs<WaitSymbolEventArgs>(new WaitSymbolEventArgs(false)));
				}
			}

			if ((m_Waittype & WaitType.Sanduhrzeiger) == WaitType.Sanduhrzeiger)
			{
				Cursor.Current = m_SaveCursor;
			}

			if (this.m_WaitDialogThread != null)
			{
				// A dialog whose platform object is not a Form is left open.
				var form = this.m_WaitDialogThread.PlatformObject as Form;
				if (form == null)
				{
					return;
				}
				Form activatingworkspaceform = null;
				if (this.m_ActivatingWorkspace != null && this.m_ActivatingWorkspace.MainWindow != null)
				{
					activatingworkspaceform = this.m_ActivatingWorkspace.MainWindow.PlatformObject as Form;
				}
				// Subscribed before Close so that reactivation runs only once the form is really
				// disposed; the lambda captures the window resolved above.
				form.Disposed += (sender, eventargs) => { ReactivateParent(activatingworkspaceform); };
				this.m_WaitDialogThread.Close();

				// Immediate activation, which ReactivateParent repeats after disposal.
				if (activatingworkspaceform != null)
				{
					activatingworkspaceform.Activate();
					activatingworkspaceform.BringToFront();
				}
			}
		}

		/// <summary>
		/// BeginInvoke runs the work on the main window's thread after the current message
		/// finishes.
		/// </summary>
		private void ReactivateParent(Form activatingworkspaceform)
		{

			if (activatingworkspaceform == null)
			{
				return;
			}

			activatingworkspaceform.BeginInvoke(
				new System.Threading.ThreadStart(
					() =>
					{
						try
						{
							if (m_ActivatingWorkspace != null)
							{
								// In an SDI workspace, every open form whose type name starts with
								// "SdiForm" is activated, and clearing m_ActivatingWorkspace skips
								// the main-window activation below.
								if (m_ActivatingWorkspace is ISdiWorkspace && m_WIBase != null)
								{
									for (int i = 0; i < System.Windows.Forms.Application.OpenForms.Count; i++)
									{
										var form = System.Windows.Forms.Application.OpenForms[i];
										if (form != null && form.GetType().Name.StartsWith("SdiForm"))
										{
											m_ActivatingWorkspace = null;
											form.Activate();
										}
									}
								}
								// Not over a modal dialog opened since (disabled under it): Windows keeps the dialog
								// above its raised owner, Mono without a window manager covers it.
								if (m_ActivatingWorkspace != null && activatingworkspaceform.Enabled)
								{
									activatingworkspaceform.Activate();
									activatingworkspaceform.BringToFront();
								}
							}
						}
						catch
						{
						}
						// Cleared whatever the outcome, so the instance holds no references
						// afterwards.
						m_ActivatingWorkspace = null;
						m_WIBase = null;
						m_WaitDialogThread = null;
					}));
		}


		/// <summary>
		/// Unregisters the publication added in the constructor and clears the shared dialog
		/// reference.
		/// </summary>
		public void Dispose()
		{
			EndWait();
			RemoveEvent("topic://Torderel.Irw.Kernel.ChangeShellStatusBarWaitSymbol", "ChangeShellStatusBarWaitSymbol");
			m_SaveCursor = null;
			g_IWaitDialog = null;
		}

		#endregion

		#region Event-Management

		/// <summary>
		/// Adds the publication only when the topic exists and does not already list it, so
		/// repeated calls add no duplicates.
		/// </summary>
		private void AddEvent(string key, string eventname)
		{
			if (this.m_WIBase != null && this.m_WIBase.EventTopics != null && this.m_WIBase.EventTopics[key] != null)
			{
				if (!this.m_WIBase.EventTopics[key].ContainsPublication(this, eventname))
				{
					this.m_WIBase.EventTopics[key].AddPublication(this, eventname, this.m_WIBase, PublicationScope.Global);
				}
			}
		}

		/// <summary>
		/// Mirrors AddEvent and does nothing when the topic or the publication is absent.
		/// </summary>
		private void RemoveEvent(string key, string eventname)
		{
			if (this.m_WIBase != null && this.m_WIBase.EventTopics != null && this.m_WIBase.EventTopics[key] != null)
			{
				if (this.m_WIBase.EventTopics[key].ContainsPublication(this, eventname))
				{
					this.m_WIBase.EventTopics[key].RemovePublication(this, eventname);
				}
			}
		}

		#endregion
	}
}
