/*
 * Runs workflow operations one at a time, in queue order, on a dedicated background thread.
 * EnqueueActivity adds operations to a blocking queue, which the thread started in the constructor
 * consumes. For each operation the thread checks the activity's storyboard state, marks it
 * Executing and runs the operation through the crosscut service. If execution throws or reports
 * error results, it logs a failure and marks the activity Faulted. Dispose cancels the token,
 * completes and disposes the queue, then joins the thread.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow
{
    [WorkItem("SingleThreadWorker")]
    public class SingleThreadWorker : WorkItem, IWorker
    {
        private const string ThreadNamePrefix = "Torderel.Irw.Workflow.SingleThreadWorker";
        /// <summary>
        /// Cancelled in Dispose. Its token is passed to the consuming enumeration, so a worker
        /// blocked waiting for an item wakes with OperationCanceledException.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private Thread thread;
        /// <summary>
        /// Unbounded queue shared by callers of EnqueueActivity and the worker thread; Dispose
        /// completes it, disposes it and sets the field to null.
        /// </summary>
        private BlockingCollection<BaseWorkflowOperation> ops;

        public SingleThreadWorker()
        {
            ops = new BlockingCollection<BaseWorkflowOperation>();

            // The thread starts before the service dependencies are injected, but it only touches
            // Storyboard and XCut once an item has been taken from the queue.
            thread = new Thread(InternalWorker);
            // A background thread does not keep the process alive if Dispose is never called.
            thread.IsBackground = true;
            thread.Name = ThreadNamePrefix;
            thread.Start();
        }

        [ServiceDependency]
        public IStoryboardService Storyboard { get; set; }

        [ServiceDependency]
        public ICrosscutService XCut { get; set; }

        /// <summary>
        /// Must not be called after Dispose, because the queue is then completed and released and
        /// cannot accept the operation.
        /// </summary>
        public void EnqueueActivity(BaseWorkflowOperation op)
        {
            using (var tracingScope = new TraceScope(IrwWorkflowEngineTracingOpcodes.WqEnqueue, "EnqueueActivity"))
            {
                ops.Add(op);
                tracingScope.Done();
            }
        }

        private void InternalWorker()
        {
            // The field is copied to a local so that Dispose setting it to null does not change
            // the reference the loop is enumerating.
            var queue = ops;
            if (queue == null)
            {
                return;
            }

            var token = cancellationTokenSource.Token;
            // This check runs once. The foreach below is the real loop and keeps going until the
            // queue is completed and empty or the token is cancelled.
            if (!token.IsCancellationRequested && !queue.IsCompleted)
            {
                try
                {
                    foreach (var item in queue.GetConsumingEnumerable(token))
                    {
                        using (var tracingScope = new TraceScope(IrwWorkflowEngineTracingOpcodes.WorkerExecute, string.Format(CultureInfo.InvariantCulture, "InternalWorker: executing {0}", item.Activity.Key)))
                        {
                            try
                            {
                                // The state is read fresh from the storyboard rather than taken
                                // from the queued operation, since it may have changed while the
                                // item waited.
                                var currentActivity = Storyboard.GetActivity(item.Activity.Workflow, item.Activity.Token);

                                // An activity already marked Finished or Canceled is skipped, so
                                // re-enqueueing it has no effect (a Canceled one may not change state).
                                if (currentActivity.State == StoryboardState.Finished || currentActivity.State == StoryboardState.Canceled)
                                {
                                    continue;
                                }

                                Storyboard.UpdateStoryboard(item.Activity.Workflow, item.Activity.Token, StoryboardState.Executing);

                                // Any exception thrown while executing lands in the catch below,
                                // the same as reported error results.
                                var op = XCut.Execute(item);

                                // Error, Exception (a step threw) and Fatal results fail the activity;
                                // warnings and other result types let it pass.
                                var errors = op.Results.Where(r => r.ResultType == ResultType.Error || r.ResultType == ResultType.Exception || r.ResultType == ResultType.Fatal);

                                // Example: two Error results with messages A and B produce an
                                // exception whose message is A and B on separate lines, and the
                                // catch logs that text as the failure.
                                if (errors.Any()) // there are errors
                                {
                                    var error = errors.Select(r => r.ResultMessage);
                                    var sb = new StringBuilder();
                                    error.Do(s => sb.AppendLine(s));

                                    throw new InvalidOperationException(sb.ToString());
                                }

                                // Reached only on success; on failure the catch reports the scope
                                // as an error instead.
                                tracingScope.Done();
                            }
                            catch (Exception ex)
                            {
                                // Every failure, including the one thrown above, is logged as Fail
                                // and swallowed, so the worker moves on to the next item instead
                                // of dying.
                                tracingScope.Error(ex);
                                Storyboard.Log(item.Activity.Workflow, item.Activity.Token, Torderel.Irw.Workflow.Status.Fail, ex.Message);
                                // A cancellation recorded while the item ran is kept rather than
                                // overwritten by Faulted.
                                if (Storyboard.GetActivity(item.Activity.Workflow, item.Activity.Token).State != StoryboardState.Canceled)
                                {
                                    Storyboard.UpdateStoryboard(item.Activity.Workflow, item.Activity.Token, StoryboardState.Faulted);
                                }
                            }

                            // Checked after each item, so a cancellation requested during
                            // execution stops the loop before the next operation is taken.
                            if (token.IsCancellationRequested)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (OperationCanceledException) { }
                catch (ObjectDisposedException) { }
                catch (ArgumentNullException) { }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Cancel comes first so that a thread blocked waiting for an item wakes up. The
                // queue is then completed and disposed.
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Cancel();
                    cancellationTokenSource.Dispose();
                    cancellationTokenSource = null;
                }

                if (ops != null)
                {
                    ops.CompleteAdding();
                    ops.Dispose();
                    ops = null;
                }

                if (thread != null)
                {
                    // Blocks the disposing caller until the worker returns, which includes
                    // finishing any operation still executing.
                    thread.Join();
                    thread = null;
                }
            }
        }
    }
}
