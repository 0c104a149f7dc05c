/*
 * Schedules workflow operations. Each operation is marked Queued in the storyboard service and
 * handed to a worker that is shared by all operations of the same runtime type. An operation can
 * also be delayed, in which case it waits in a list that a one-minute timer scans. Or it can wait
 * for an observable to emit true, and it is marked Waiting until then. All of a workflow's
 * operations share one CancellationTokenSource keyed by the workflow token, so CancelWorkflow can
 * mark active activities Canceled and signal every pending operation at once. On construction,
 * workflows the storyboard reports for restart are enqueued before the timer is started.
 */
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Workflow.ActivityModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torderel.Irw.Workflow
{
    [Torderel.Framework.PlugInModel.Service(typeof(IWorkQueueService))]
    public class WorkQueueService : IWorkQueueService, IDisposable
    {
        /// <summary>
        /// Parent passed to the work item manager when a new SingleThreadWorker is created.
        /// </summary>
        private readonly WorkItem parentWorkItem;
        /// <summary>
        /// One-shot timer that is re-armed at the end of each callback, so callbacks never overlap.
        /// </summary>
        private readonly Timer timer;
        private readonly IWorkItemManager workItemManager;
        /// <summary>
        /// One source per workflow token, shared by every operation of that workflow;
        /// CancelWorkflow cancels it and removes it.
        /// </summary>
        private readonly ConcurrentDictionary<string, CancellationTokenSource> cancellationTokens
            = new ConcurrentDictionary<string, CancellationTokenSource>();

        /// <summary>
        /// Delayed operations paired with their UTC due time; guarded by locking the list itself,
        /// because both EnqueueActivity with a TimeSpan and TimerCallback change it.
        /// </summary>
        private readonly List<Tuple<DateTime, BaseWorkflowOperation>> futureOps
            = new List<Tuple<DateTime, BaseWorkflowOperation>>();

        /// <summary>
        /// Keyed by the operation's runtime type, so operations of one type run on the same worker
        /// in the order they were enqueued.
        /// </summary>
        private readonly ConcurrentDictionary<Type, IWorker> workersByType = new ConcurrentDictionary<Type, IWorker>();

        public WorkQueueService(
            [Torderel.Framework.ServiceModel.ServiceDependency]WorkItem parent,
            [Torderel.Framework.ServiceModel.ServiceDependency]IWorkItemManager manager,
            [Torderel.Framework.ServiceModel.ServiceDependency]IStoryboardService storyboard)
        {
            workItemManager = manager;
            parentWorkItem = parent;
            Storyboard = storyboard;
            // Storyboard must already be assigned here, because EnqueueActivity writes Queued
            // through it; the field initializers have already created the dictionaries it uses.
            RestartPendingWorkflows();
            timer = new Timer(TimerCallback);
            // Period -1 disables repeating; the first scan of delayed operations runs 60000 ms
            // after construction.
            timer.Change((int)TimeSpan.FromMinutes(1).TotalMilliseconds, -1);
        }

        public IStoryboardService Storyboard { get; private set; }

        public void CancelWorkflow(string workflowToken)
        {
            Activity workflow = Storyboard.GetWorkflow(workflowToken);
            
            // Only active activities (Executing, Waiting, Queued) are moved to Canceled; finished
            // ones keep their state.
            List<Activity> toCancel = workflow.Flatten()
                .Where(a => a.State == StoryboardState.Executing || a.State == StoryboardState.Waiting || a.State == StoryboardState.Queued)
                .ToList();
            toCancel.Do(a =>
            {
                Storyboard.UpdateStoryboard(workflowToken, a.Token, StoryboardState.Canceled);
            });

            CancellationTokenSource source;
            // The token is cancelled only after the storyboard is updated, so operations that
            // observe the cancellation find their activities already marked Canceled.
            if (cancellationTokens.TryGetValue(workflowToken, out source))
            {
                source.Cancel();

                cancellationTokens.TryRemove(workflowToken, out source);
            }
        }

        public void EnqueueActivity(BaseWorkflowOperation op)
        {
            using (var tracing = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.WqEnqueue, "EnqueueActivity"))
            {
                if (op == null)
                {
                    throw new ArgumentNullException("op");
                }

                // Workers are created lazily, on the first operation of each type.
                if (workersByType.ContainsKey(op.GetType()) == false)
                {
                    // Create a new worker
                    using (var trace = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(IrwWorkflowEngineTracingOpcodes.WqCreateWorker, "EnqueueActivity"))
                    {
                        IWorker subWorker = workItemManager.GetWorkItem<SingleThreadWorker>(parentWorkItem);
                        // If another thread won the race, its worker is kept, and the indexer
                        // below returns that one.
                        if (workersByType.TryAdd(op.GetType(), subWorker) == false)
                        {
                            // if TryAdd fails another thread won the race -> dispose already created worker
                            subWorker.Dispose();
                        }
                        trace.Done();
                    }
                }
                IWorker worker = workersByType[op.GetType()];

                // Add a cancellation token if there is a new workflow started
                if (cancellationTokens.ContainsKey(op.Activity.Workflow) == false)
                {
                    CancellationTokenSource source = new CancellationTokenSource();
                    // If another thread added a source for this workflow in the meantime, that
                    // source's token is used, so all operations still share one source.
                    if (cancellationTokens.TryAdd(op.Activity.Workflow, source) == false)
                    {
                        op.CancellationToken = cancellationTokens[op.Activity.Workflow].Token;
                    }
                    else
                    {
                        op.CancellationToken = source.Token;
                    }
                }
                else
                {
                    op.CancellationToken = cancellationTokens[op.Activity.Workflow].Token;
                }

                // The activity is marked Queued before the worker receives the operation.
                Storyboard.UpdateStoryboard(op.Activity.Workflow, op.Activity.Token, StoryboardState.Queued);

                worker.EnqueueActivity(op);
                tracing.Done();
            }
        }

        /// <summary>
        /// The due time is UtcNow plus the delay, and the timer only checks once a minute. For
        /// example, a 5-minute delay is enqueued at the first tick at or after now+5min, which can
        /// be up to about a minute late.
        /// </summary>
        public void EnqueueActivity(BaseWorkflowOperation op, TimeSpan time)
        {
            lock (futureOps)
            {
                // A step put back by Wait keeps the token it ran with; a new operation takes its
                // workflow's, so cancelling the workflow drops it too.
                if (!op.CancellationToken.CanBeCanceled)
                {
                    op.CancellationToken = cancellationTokens.GetOrAdd(op.Activity.Workflow, w => new CancellationTokenSource()).Token;
                }
                futureOps.Add(Tuple.Create(DateTime.UtcNow.Add(time), op));
            }
        }

        public void EnqueueActivity(BaseWorkflowOperation op, IObservable<bool> trigger)
        {
            if (op == null)
            {
                throw new ArgumentNullException("op");
            }
            if (trigger == null)
            {
                throw new ArgumentNullException("trigger");
            }

            // The activity stays Waiting until the trigger emits; this observer ignores
            // OnCompleted and OnError, so a trigger that ends without a value never enqueues the
            // operation.
            Storyboard.UpdateStoryboard(op.Activity.Workflow, op.Activity.Token, StoryboardState.Waiting);

            IDisposable subscribtion = null;
            subscribtion = trigger.Subscribe(
                new Observer<bool>(
                    b =>
                    {
                        // Only the first value counts: true enqueues the operation, false drops
                        // it, and either way the subscription is disposed.
                        if (b)
                        {
                            EnqueueActivity(op);
                        }
                        // subscribtion is still null if the trigger calls OnNext from inside
                        // Subscribe, before the assignment completes; the check avoids a
                        // NullReferenceException in that case.
                        if (subscribtion != null)
                        {
                            subscribtion.Dispose();
                        }
                    }));
        }

        public void PauseWorkflow(string workflowToken)
        {
            Activity workflow = Storyboard.GetWorkflow(workflowToken);
            // Pauses the Decendants of each active activity; Distinct prevents an activity reached
            // from several active ancestors from being updated more than once.
            List<Activity> toPause = workflow.Flatten()
                .Where(a => a.State == StoryboardState.Executing || a.State == StoryboardState.Waiting || a.State == StoryboardState.Queued)
                .SelectMany(a => a.Decendants)
                .Distinct()
                .ToList();

            toPause.Do(a =>
            {
                Storyboard.UpdateStoryboard(a.Workflow, a.Token, StoryboardState.Paused);
            });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            // The timer is disposed first so that no further scan enqueues work while the sources
            // are being cancelled and the workers disposed.
            timer.Dispose();
            foreach (CancellationTokenSource source in cancellationTokens.Values)
            {
                source.Cancel();
            }

            foreach (IWorker worker in workersByType.Values)
            {
                worker.Dispose();
            }
        }
        private void RestartPendingWorkflows()
        {
            // A cancelled workflow has ended; its root may not change state again.
            var restarted = Storyboard.GetAllWorkflowsToRestart().Where(item => item.State != StoryboardState.Canceled);
            // Each restartable root is wrapped in a new ActivityOperation and goes through the
            // normal EnqueueActivity path, which also creates its workflow's cancellation source.
            restarted.Do(item => EnqueueActivity(new ActivityOperation(item)));
        }

        private void TimerCallback(object state)
        {
            // now is captured once, so the enqueue pass and the RemoveAll pass use the same
            // cutoff. Otherwise an operation that fell due between the two passes would be removed
            // without ever being enqueued.
            DateTime now = DateTime.UtcNow;
            lock (futureOps)
            {
                futureOps.Where(t => t.Item1 <= now && t.Item2.CancellationToken.IsCancellationRequested == false)
                    .Do(t => EnqueueActivity(t.Item2));
                // Removes operations that were just enqueued and cancelled operations whatever
                // their due time; cancelled ones are never enqueued.
                futureOps.RemoveAll(t => t.Item1 <= now || t.Item2.CancellationToken.IsCancellationRequested);
            }
            timer.Change((int)TimeSpan.FromMinutes(1).TotalMilliseconds, -1);
        }

        /// <summary>
        /// Adapts a delegate to IObserver&lt;T&gt;; only OnNext does anything.
        /// </summary>
        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> toExecute;

            public Observer(Action<T> action)
            {
                toExecute = action;
            }
            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }

            public void OnNext(T value)
            {
                toExecute(value);
            }
        }
    }

    /// <summary>
    /// A worker takes operations through EnqueueActivity and is disposed by
    /// WorkQueueService.Dispose.
    /// </summary>
    public interface IWorker : IDisposable
    {
        void EnqueueActivity(BaseWorkflowOperation op);
    }
}
