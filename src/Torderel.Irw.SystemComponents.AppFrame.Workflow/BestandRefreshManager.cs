using System;
using System.Collections.Generic;
using System.Globalization;

using System.Windows.Forms;

using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	/// <summary>
	/// Verwaltung eines Arbeitselementes, welches die Durchführung eines Bestandsupdates regelt.
	/// </summary>
	[Service(typeof(IBestandRefreshManager), AddOnDemand = true)]
	public class BestandRefreshManager : ServiceBase, IBestandRefreshManager
	{
		#region Events and Event Handlers

		/// <summary>
		/// This event is fired when the Bestand has changed.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.Kernel.BestandChanged", PublicationScope.Global)]
		public event EventHandler<BestandChangedEventArgs> BestandChanged;

		/// <summary>
		/// This event is fired when the Bestand is going to be changed by another event.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.Kernel.BestandChangedInAdvance", PublicationScope.Global)]
		public event EventHandler<BestandChangedEventArgs> BestandChangedInAdvance;

		/// <summary>
		/// This event is fired when the Bestand is going to be changed by the BestandRefreshManager.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.Kernel.BeforePublishBestandChanged", PublicationScope.Global)]
		public event EventHandler<BestandChangedEventArgs> BeforePublishBestandChanged;

		#endregion

		#region Private Member

		/// <summary>
		/// Reference to the current workitem instance
		/// </summary>
		private readonly WorkItem workItem;

		/// <summary>
		/// Top-level work items that were neither use-case active nor visible when a notice came,
		/// each with the notice it still has to receive; entries leave on refresh or termination.
		/// </summary>
		private readonly Dictionary<WorkItemBase, RefreshInfo> workItemRefreshList = new Dictionary<WorkItemBase, RefreshInfo>();

		/// <summary>
		/// Nesting depth of SuspendRefresh calls; notices are held while it is above zero.
		/// </summary>
		private int refCounterSuspendRefresh = 0;

		/// <summary>
		/// Set while a modal dialog other than the shell is active, so that refresh waits until the
		/// shell form is activated again.
		/// </summary>
		private bool refreshOnNextShellFormActivated = false;

		private Form shellForm = null;

		private IShellManager shellManager = null;
		#endregion

		#region Constructors
		[InjectionConstructor]
		public BestandRefreshManager([ServiceDependency]WorkItem workItem)
		{
			this.workItem = workItem;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Sends the notice at once, or, while suspended, merges it into SuspendRefreshInfo for
		/// ResumeRefresh to send later.
		/// </summary>
		public void PublishRefreshInfo(object sender, RefreshInfo refreshInfo)
		{
			Guard.ArgumentNotNull(sender, "sender");
			Guard.ArgumentNotNull(refreshInfo, "refreshInfo");

			var message = string.Format(CultureInfo.InvariantCulture, "BestandRefreshManager: SuspendRefreshActive {0} PublishRefreshInfo was called by {1}.", this.IsSuspendRefreshActive, sender.GetType());
			Tracer.Information(TraceCategories.Default, message);

			if (this.IsSuspendRefreshActive == false)
			{
				using (var traceScope = new TraceScope(TracingOpcodes.BestandRefreshPublish, ObjectId.None, message))
				{
					// Emptiness is checked again before each step because a handler of an earlier
					// event may have emptied the same instance.
					if (refreshInfo.IsEmpty() == false)
					{
						this.PublishGlobalBestandChangedInAdvanceEvent(sender, refreshInfo);
					}

					if (refreshInfo.IsEmpty() == false)
					{
						this.PublishGlobalBeforePublishBestandChangedEvent(sender, refreshInfo);
					}

					if (refreshInfo.IsEmpty() == false)
					{
						this.PublishRefreshInfoToAllTopLevelWorkItems(refreshInfo);
					}

					if (refreshInfo.IsEmpty() == false)
					{
						this.PublishGlobalBestandChangedEvent(sender, refreshInfo);
					}

					traceScope.Done();
				}
			}
			else
			{
				this.CollectSuspendRefreshInfo(refreshInfo);
			}
		}

		/// <summary>
		/// Each call must be matched by one ResumeRefresh; held notices go out only when the count
		/// returns to zero.
		/// </summary>
		public void SuspendRefresh()
		{
			this.refCounterSuspendRefresh++;
			TraceEvent.Trace(TracingOpcodes.BestandRefreshSuspend, ObjectId.None, ObjectId.None, string.Empty, this.refCounterSuspendRefresh);
		}

		public void ResumeRefresh(object sender)
		{
			// The count never drops below zero, so surplus resumes do nothing.
			if (this.refCounterSuspendRefresh > 0)
			{
				this.refCounterSuspendRefresh--;
			}
			string senderName = String.Empty;
			if (sender != null)
			{
				senderName = sender.GetType().ToString();
			}
			// Held notices go out only at the outermost resume, and only when any were collected.
			if (this.refCounterSuspendRefresh == 0 && this.SuspendRefreshInfo != null && this.SuspendRefreshInfo.IsEmpty() == false)
			{
				TraceEvent.Trace(TracingOpcodes.BestandRefreshResume, ObjectId.None, ObjectId.None, senderName, this.refCounterSuspendRefresh);
				try
				{
					// The stored instance is passed on, so the clone step in
					// PublishRefreshInfoToAllTopLevelWorkItems recognises it and hands a copy to
					// work items before it is cleared.
					this.PublishRefreshInfo(sender, this.SuspendRefreshInfo);
				}
				finally
				{
					// Cleared even when publishing throws, so a failing handler cannot leave stale
					// notices for the next resume.
					this.SuspendRefreshInfo.Clear();
					this.SuspendRefreshInfo = null;
				}
			}
			else
			{
				TraceEvent.Trace(TracingOpcodes.BestandRefreshResume, ObjectId.None, ObjectId.None, "SuspendRefreshInfo null or empty, Sender: " + senderName, new int[] { this.refCounterSuspendRefresh });
			}
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// Gets if the refresh is suspended
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [is suspend refresh active]; otherwise, <c>false</c>.
		/// </value>
		public bool IsSuspendRefreshActive
		{
			get
			{
				return this.refCounterSuspendRefresh > 0;
			}
		}

		/// <summary>
		/// Gets or sets the suspend refresh info.
		/// </summary>
		/// <value>The suspend refresh info.</value>
		public RefreshInfo SuspendRefreshInfo
		{
			get;
			set;
		}
		#endregion
		
		#region Private Methods

		/// <summary>
		/// Publishes the global bestand changed in advance event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="refreshInfo">The refresh info.</param>
		private void PublishGlobalBestandChangedInAdvanceEvent(object sender, RefreshInfo refreshInfo)
		{
			if (this.BestandChangedInAdvance != null)
			{
				this.BestandChangedInAdvance(this, new BestandChangedEventArgs(sender, refreshInfo));
			}
		}

		private void PublishGlobalBeforePublishBestandChangedEvent(object sender, RefreshInfo refreshInfo)
		{
			if (this.BeforePublishBestandChanged != null)
			{
				this.BeforePublishBestandChanged(this, new BestandChangedEventArgs(sender, refreshInfo));
			}
		}

		/// <summary>
		/// Publishes the global bestand changed event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="refreshInfo">The refresh info.</param>
		private void PublishGlobalBestandChangedEvent(object sender, RefreshInfo refreshInfo)
		{
			if (this.BestandChanged != null)
			{
				this.BestandChanged(this, new BestandChangedEventArgs(sender, refreshInfo));
			}
		}

		/// <summary>
		/// Publishes the refresh info to all top level work items.
		/// </summary>
		/// <param name="refreshInfo">The refresh info.</param>
		private void PublishRefreshInfoToAllTopLevelWorkItems(RefreshInfo refreshInfo)
		{
			// Ausführungszeitpunkt des Refresh festlegen:
			// Ist ein anderes modales Formular als die Shell aktiv, wird der Refresh bis zur nächsten Aktivierung der Shell verschoben.

			if (this.shellManager == null)
			{
				// Fetched lazily on first use; the true argument asks for the service to be
				// present.
				this.shellManager = workItem.Services.Get<IShellManager>(true);
			}

			// The Activated handler is attached only once, when the shell form is first captured;
			// until a standard workspace exists nothing is attached.
			if (this.shellForm == null && this.shellManager.StandardShellWorkspace != null)
			{
				this.shellForm = (Form)this.shellManager.StandardShellWorkspace.MainWindow.PlatformObject;
				this.shellForm.Activated += OnShellFormActivated;
			}

			// A modal form other than the shell being active puts the refresh off until the shell
			// is activated again; once that flag is set it stays set until then.
			if (!this.refreshOnNextShellFormActivated && Form.ActiveForm != null && !ReferenceEquals(Form.ActiveForm, this.shellForm) && Form.ActiveForm.Modal)
			{
				this.refreshOnNextShellFormActivated = true;
				TraceEvent.Trace(TracingOpcodes.BestandRefreshNextShellActivate, ObjectId.None, ObjectId.None, string.Empty);
			}

			// Abfrage liefert für den Fall der aktiven Ausführung noch Arbeitselemente des Typs WorkItemBase
			this.visibleMdiWorkItemList = null;
			// While deferred the visible list is empty, so every eligible work item that is not
			// use-case active goes into workItemRefreshList.
			if (this.refreshOnNextShellFormActivated)
			{
				this.visibleMdiWorkItemList = new List<WorkItemBase>();
			}
			else
			{
				this.visibleMdiWorkItemList = this.shellManager.GetVisibleMdiShellWorkspaceTopLevelWorkItems();
			}

			// Taken before the work items refresh so the active tab can be activated again
			// afterwards.
			Form activeMdiTabForm = this.shellManager.GetActiveMdiTabForm();

			// Clone der Daten für den Fall, daß der Teilbestandsindikator nach der Serialisierung der anfänglichen
			// RefreshInfo verändert wird. Das Clonen nur bei Suspend nötig. 
			RefreshInfo cloned = refreshInfo;
			// Only the held suspend instance is cloned, because ResumeRefresh clears it once
			// publishing ends and deferred work items keep a reference to it.
			if (refreshInfo.Equals(this.SuspendRefreshInfo))
			{
				cloned = refreshInfo.Clone() as RefreshInfo;
			}

			PublishRefreshInfoTopLevelWorkItemsRecursive(this.workItem.RootWorkItem, cloned);
			this.visibleMdiWorkItemList.Clear();


			// Focus is restored only when no modal dialog deferred the refresh, so the dialog
			// keeps focus.
			if (activeMdiTabForm != null && this.refreshOnNextShellFormActivated == false)
			{
				activeMdiTabForm.Activate();
			}
		}

		/// <summary>
		/// Holds the work items which are currently visible in the shell.
		/// </summary>
		/// <remarks>Only valid and not null while actual refreshing - else null.</remarks>
		private List<WorkItemBase> visibleMdiWorkItemList;

		/// <summary>
		/// Recursive helper method that publishes refresh info to top level work items. 
		/// </summary>
		/// <param name="startWorkItem">The start work item.</param>
		/// <param name="refreshInfo">The refresh info.</param>
		private void PublishRefreshInfoTopLevelWorkItemsRecursive(WorkItem startWorkItem, RefreshInfo refreshInfo)
		{
			// Walks down from the root; a match stops the descent, so work items nested under a
			// refreshed top-level item are not visited.
			WorkItemBase bestandRefreshWI = startWorkItem as WorkItemBase;
			ISupportBestandRefresh iface = startWorkItem as ISupportBestandRefresh;

			// Hat das WorkItem das Kriterium ISupportBestandRefresh erfüllt, die 
			// Nachricht ist für das WorkItem nicht nur interessant, sondern aktualisiert auch den Bestand
			if (bestandRefreshWI != null && iface != null && bestandRefreshWI.IsTopLevelWorkItem && bestandRefreshWI.Status != WorkItemStatus.Terminated)
			{
				Tracer.Information(TraceCategories.Default, "BestandRefreshManager asks WorkItem {0} ID {1} to refresh", bestandRefreshWI.GetType().ToString(), bestandRefreshWI.ID);

				// Work items that are use-case active or visible refresh at once; all others are
				// deferred.
				if (bestandRefreshWI.IsUseCaseActive || this.visibleMdiWorkItemList.Contains(bestandRefreshWI))
				{
					Tracer.Information(TraceCategories.Default, 
						"BestandRefreshManager calls refresh method of WorkItem {0} ID {1}.", 
						bestandRefreshWI.GetType().ToString(), bestandRefreshWI.ID);

					using (var trace = new TraceScope(TracingOpcodes.BestandRefresh, ObjectId.None, string.Concat(bestandRefreshWI.WorkItemAttributeKey, " Action:", bestandRefreshWI.ActionKey)))
					{
						if (bestandRefreshWI.Context != null && !bestandRefreshWI.IgnoreTemporalDataVersionRefresh)
						{
							// The temporal data version is updated before the refresh call so the
							// refresh sees the new version.
							bestandRefreshWI.Context.UpdateTemporalDataVersion(refreshInfo);
						}
						
						iface.RefreshBecauseOfBestandChanged(refreshInfo);
						trace.Done();
					}
				}
				else
				{
					// A work item is subscribed once; later notices merge into its pending one
					// instead of adding handlers twice.
					if (workItemRefreshList.ContainsKey(bestandRefreshWI) == false)
					{
						this.workItemRefreshList.Add(bestandRefreshWI, refreshInfo);
						bestandRefreshWI.UseCaseActivated += this.OnRefreshWorkItemUseCaseActivated;
						bestandRefreshWI.Terminated += this.OnRefreshWorkItemTerminated;
					}
					else
					{
						this.workItemRefreshList[bestandRefreshWI] = CreateNewRefreshInfo(this.workItemRefreshList[bestandRefreshWI], refreshInfo);
					}

					return;
				}
			}
			else
			{
				// Nur Arbeitselemente, denen noch nicht gekündigt wurde
				if (startWorkItem.Status != WorkItemStatus.Terminated)
				{
					// Children are copied first so that a refresh which adds or removes child work
					// items does not change the collection while it is being walked.
					IList<WorkItem> workItems = new List<WorkItem>();
					foreach (KeyValuePair<string, WorkItem> pair in startWorkItem.WorkItems)
					{
						workItems.Add(pair.Value);
					}
					foreach (WorkItem item in workItems)
					{
						PublishRefreshInfoTopLevelWorkItemsRecursive(item, refreshInfo);
					}
				}
			}
		}

		/// <summary>
		/// Handles the Terminated event for the refresh work item in case the work item is
		/// removed from the worklist.
		/// </summary>
		/// <param name="sender">The workitem that terminated.</param>
		/// <param name="args">The system event args.</param>
		private void OnRefreshWorkItemTerminated(object sender, EventArgs args)
		{
			// Drops the pending notice and both subscriptions, so a terminated work item is
			// neither refreshed nor kept referenced.
			WorkItemBase workItemToRefresh = sender as WorkItemBase;
			if (workItemToRefresh != null && this.workItemRefreshList.ContainsKey(workItemToRefresh))
			{
				Tracer.Information(TraceCategories.Default, "BestandRefreshManager WorkItem {0} ID {1} was terminated.", workItemToRefresh.GetType().ToString(), workItemToRefresh.ID);
				workItemToRefresh.UseCaseActivated -= this.OnRefreshWorkItemUseCaseActivated;
				workItemToRefresh.Terminated -= this.OnRefreshWorkItemTerminated;
				this.workItemRefreshList.Remove(workItemToRefresh);
			}
		}

		/// <summary>
		/// Handles the UseCaseActivated event for the refresh workitem.
		/// </summary>
		/// <param name="sender">The workitem that is refreshed.</param>
		/// <param name="args">The system event args.</param>
		private void OnRefreshWorkItemUseCaseActivated(object sender, EventArgs args)
		{
			this.RefreshWorkItem(sender as WorkItemBase);
		}

		/// <summary>
		/// Refreshs the work item and deregisters it from the usecaseactivated and Terminated events.
		/// </summary>
		/// <param name="workItemToRefresh">The work item to refresh.</param>
		private void RefreshWorkItem(WorkItemBase workItemToRefresh)
		{
			// Runs only for work items still pending, so a second activation or shell activation
			// does nothing.
			if (workItemToRefresh != null && this.workItemRefreshList.ContainsKey(workItemToRefresh))
			{
				if (workItemToRefresh is ISupportContextRefresh)
				{
					var service = this.workItem.Services.Get<IContextRefreshManager>();
					if (service != null)
					{
						service.RefreshWorkItemContainedInRefreshList(workItemToRefresh);
					}
				}

				// Unsubscribed before the refresh call, so an activation raised during the refresh
				// cannot enter again.
				workItemToRefresh.UseCaseActivated -= this.OnRefreshWorkItemUseCaseActivated;
				workItemToRefresh.Terminated -= this.OnRefreshWorkItemTerminated;
				
				Tracer.Information(TraceCategories.Default, "BestandRefreshManager UseCaseActivated, Refresh method was called WorkItem {0} ID {1}.", workItemToRefresh.GetType().ToString(), workItemToRefresh.ID);


				ISupportBestandRefresh bestandRefreshWI = workItemToRefresh as ISupportBestandRefresh;
				if (bestandRefreshWI != null)
				{
					using (var trace = new TraceScope(TracingOpcodes.BestandRefreshActivated, ObjectId.None, string.Concat(workItemToRefresh.WorkItemAttributeKey, " Action:", workItemToRefresh.ActionKey)))
					{
						if (workItemToRefresh.Context != null && !workItemToRefresh.IgnoreTemporalDataVersionRefresh)
						{
							workItemToRefresh.Context.UpdateTemporalDataVersion(this.workItemRefreshList[workItemToRefresh]);
						}

						bestandRefreshWI.RefreshBecauseOfBestandChanged(this.workItemRefreshList[workItemToRefresh]);
						trace.Done();
					}
				}

				// Removed only after the refresh; if the refresh throws, the entry stays while its
				// handlers are already gone.
				this.workItemRefreshList.Remove(workItemToRefresh);
			}
		}

		/// <summary>
		/// Creates the new refresh info. Based on the current refresh info and a <see cref="RefreshInfo"/> argument. 
		/// </summary>
		/// <param name="currentRefreshInfo">The current refresh info.</param>
		/// <param name="newRefreshInfo">The new refresh info argument.</param>
		private static RefreshInfo CreateNewRefreshInfo(RefreshInfo currentRefreshInfo, RefreshInfo newRefreshInfo)
		{
			if (newRefreshInfo != null && !newRefreshInfo.IsEmpty())
			{
				Type type = newRefreshInfo.GetType();
				// Needs a public parameterless constructor on the runtime type; otherwise a plain
				// RefreshInfo is used.
				var newRefreshInfoResult = type.Assembly.CreateInstance(type.FullName) as RefreshInfo ?? new RefreshInfo();

				if (currentRefreshInfo != null)
				{
					newRefreshInfoResult.Add(currentRefreshInfo);
				}

				newRefreshInfoResult.Add(newRefreshInfo);

				return newRefreshInfoResult;
			}

			return new RefreshInfo();
		}

		/// <summary>
		/// Called when shell's MainForm is activated. Used as notification for refreshing.
		/// </summary>
		/// <param name="sender">Sender for this Event.</param>
		/// <param name="e">EventArgs for this Event.</param>
		private void OnShellFormActivated(object sender, EventArgs e)
		{
			// Only visible work items are refreshed here; pending ones that are hidden wait for
			// their own UseCaseActivated event.
			if (this.refreshOnNextShellFormActivated)
			{
				TraceEvent.Trace(TracingOpcodes.BestandRefreshNextShellActivate, ObjectId.None, ObjectId.None, "ShellActivate-Refresh");
				this.refreshOnNextShellFormActivated = false;

				if (this.workItemRefreshList != null && this.workItemRefreshList.Count > 0)
				{
					IList<WorkItemBase> visibleMdiWorkItemList = this.shellManager.GetVisibleMdiShellWorkspaceTopLevelWorkItems();

					foreach (WorkItemBase workItemToRefresh in visibleMdiWorkItemList)
					{
						if (this.workItemRefreshList.ContainsKey(workItemToRefresh))
						{
							this.RefreshWorkItem(workItemToRefresh);
						}
					}
				}
			}
		}

		/// <summary>
		/// Empty or null notices are ignored so that a resume does not publish nothing.
		/// </summary>
		private void CollectSuspendRefreshInfo(RefreshInfo refreshInfoToCollect)
		{
			if (refreshInfoToCollect != null && !refreshInfoToCollect.IsEmpty())
			{
				this.SuspendRefreshInfo = CreateNewRefreshInfo(this.SuspendRefreshInfo, refreshInfoToCollect);
			}
		}
		#endregion
	}
}
