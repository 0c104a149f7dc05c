/*
 * Pushes the main context out to top-level work items that support context refresh, starting from
 * the root work item and walking down the tree. A matching work item whose use case is already
 * active gets its refresh straight away. Any other match is put in workItemRefreshList and waits
 * for its UseCaseActivated or Terminated event. Activation refreshes the item and removes it from
 * the list, while termination only removes it. Once removed, a later publish can queue the item
 * again.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow {

  #region using

  #endregion

  [Service(typeof(IContextRefreshManager), AddOnDemand = true)]
  public class ContextRefreshManager : ServiceBase, IContextRefreshManager {
    #region private

    private readonly IMainContextManager mainContextManager;

    /// <summary>
    /// Used when a work item has no context yet, so there is no earlier context to compare with the
    /// main context.
    /// </summary>
    private readonly ContextChangeInfo defaultContextChangeInfo =
      new ContextChangeInfo(true, false, false, false);

    private readonly WorkItem workItem;

    /// <summary>
    /// Top-level work items waiting for their use case to activate. Being in this list means both
    /// event handlers are attached, and the Contains check before adding keeps an item from being
    /// queued or subscribed twice.
    /// </summary>
    private readonly List<WorkItemBase> workItemRefreshList = new List<WorkItemBase>();

    #endregion

    [InjectionConstructor]
    public ContextRefreshManager([ServiceDependency] WorkItem workItem, [ServiceDependency] IMainContextManager mainContextManager) {
      this.workItem = workItem;
      this.mainContextManager = mainContextManager;
    }

    #region IContextRefreshManager Members

    public void PublishContextRefresh() {
      Tracer.Information(TraceCategories.Default, "ContextRefreshManager: PublishContextRefresh was called.");
      TraceEvent.Trace(TracingOpcodes.ContextRefresh, "Publish");
      PublishContextRefreshToAllTopLevelWorkItems();
    }

    /// <summary>
    /// Runs the deferred refresh for wi through the activation handler. Nothing happens unless wi
    /// is in the refresh list; otherwise wi is refreshed, its handlers are detached and it is
    /// removed from the list.
    /// </summary>
    public void RefreshWorkItemContainedInRefreshList(WorkItemBase wi) {
      Guard.ArgumentNotNull(wi, "wi");
      using (TraceScope currentScope = new TraceScope(TracingOpcodes.ContextRefreshActivated, ObjectId.None, wi.WorkItemAttributeKey + " Action:" + wi.ActionKey)) {
        this.OnRefreshWorkItemUseCaseActivated(wi, EventArgs.Empty);
        currentScope.Done();
      }
    }

    #endregion

    private void PublishContextRefreshToAllTopLevelWorkItems() {
      this.PublishContextRefreshTopLevelWorkItemsRecursive(workItem.RootWorkItem);
    }

    private void PublishContextRefreshTopLevelWorkItemsRecursive(WorkItem startWorkItem) {
      WorkItemBase workItemBase = startWorkItem as WorkItemBase;
      ISupportContextRefresh supportContextRefresh = startWorkItem as ISupportContextRefresh;

      // A matching work item stops the descent, so its children are never visited. Exclusive or
      // terminating items fall through to the else branch instead.
      if (workItemBase != null && supportContextRefresh != null && workItemBase.IsTopLevelWorkItem && workItemBase.Status != WorkItemStatus.Terminating && workItemBase.OpenMode == WorkItemOpenMode.NonExclusive) {
        if (workItemBase.IsUseCaseActive) {
          Tracer.Information(TraceCategories.Default, "ContextRefreshManager calls refresh method of WorkItem {0} ID {1}.", workItemBase.GetType().ToString(), workItemBase.ID);

          TraceScope currentScope = new TraceScope(TracingOpcodes.ContextRefresh, ObjectId.None, workItemBase.WorkItemAttributeKey + " Action:" + workItemBase.ActionKey);
          try {
            this.RefreshWorkItem(workItemBase);
            currentScope.Done();
          } finally {
            // The finally block closes the trace scope even when the refresh throws, while Done is
            // reached only on success.
            currentScope.Dispose();
          }
        } else if (!this.workItemRefreshList.Contains(workItemBase)) {
          this.workItemRefreshList.Add(workItemBase);
          workItemBase.UseCaseActivated += this.OnRefreshWorkItemUseCaseActivated;
          workItemBase.Terminated += this.OnRefreshWorkItemTerminated;
        }
      } else if (startWorkItem != null && startWorkItem.Status != WorkItemStatus.Terminating) {
        // The children are copied before recursing, so refreshes made further down don't run while
        // WorkItems is still being enumerated. Null entries are dropped.
        List<WorkItem> workItemList = new List<WorkItem>();
        foreach (KeyValuePair<string, WorkItem> workItemEntry in startWorkItem.WorkItems) {
          if (workItemEntry.Value != null)
            workItemList.Add(workItemEntry.Value);
        }

        foreach (WorkItem workItem in workItemList)
          this.PublishContextRefreshTopLevelWorkItemsRecursive(workItem);
      }
    }

    private void RefreshWorkItem(WorkItemBase workItemToRefresh) {
      ISupportContextRefresh supportContextRefresh = workItemToRefresh as ISupportContextRefresh;
      if (supportContextRefresh != null) {
        if (workItemToRefresh.Context != null) {
          // The change info is computed before the context is overwritten, because afterwards the
          // comparison would only be against a copy of the main context.
          ContextChangeInfo contextChangeInfo = workItemToRefresh.Context.GetContextChangeInfo(this.mainContextManager.MainContext);
          // Each work item gets its own clone, so later changes to the main context reach it only
          // through the next refresh.
          workItemToRefresh.Context = mainContextManager.MainContext.Clone() as Context;
          supportContextRefresh.RefreshBecauseOfContextChanged(contextChangeInfo);
        } else {
          workItemToRefresh.Context = mainContextManager.MainContext.Clone() as Context;
          supportContextRefresh.RefreshBecauseOfContextChanged(this.defaultContextChangeInfo);
        }
      }
    }

    /// <summary>
    /// Termination only dequeues the item and detaches its handlers; no refresh happens.
    /// </summary>
    private void OnRefreshWorkItemTerminated(object sender, System.EventArgs eventArgs) {
      WorkItemBase senderWorkItemBase = sender as WorkItemBase;
      if (senderWorkItemBase != null && this.workItemRefreshList.Contains(senderWorkItemBase)) {
        Tracer.Information(TraceCategories.Default, "ContextRefreshManager WorkItem {0} ID {1} was terminated.", senderWorkItemBase.GetType().ToString(), senderWorkItemBase.ID);
        senderWorkItemBase.UseCaseActivated -= this.OnRefreshWorkItemUseCaseActivated;
        senderWorkItemBase.Terminated -= this.OnRefreshWorkItemTerminated;
        this.workItemRefreshList.Remove(senderWorkItemBase);
      }
    }

    private void OnRefreshWorkItemUseCaseActivated(object sender, System.EventArgs eventArgs) {
      WorkItemBase senderWorkItemBase = sender as WorkItemBase;
      if (senderWorkItemBase != null && this.workItemRefreshList.Contains(senderWorkItemBase)) {
        // Unsubscribing before the refresh means a later activation won't trigger a second
        // refresh. The item leaves the list only after RefreshWorkItem returns.
        senderWorkItemBase.UseCaseActivated -= this.OnRefreshWorkItemUseCaseActivated;
        senderWorkItemBase.Terminated -= this.OnRefreshWorkItemTerminated;

        Tracer.Information(TraceCategories.Default, "ContextRefreshManager UseCaseActivated, Refresh method was called WorkItem {0} ID {1}.", senderWorkItemBase.GetType().ToString(), senderWorkItemBase.ID);
        this.RefreshWorkItem(senderWorkItemBase);

        this.workItemRefreshList.Remove(senderWorkItemBase);
      }
    }
  }
}
