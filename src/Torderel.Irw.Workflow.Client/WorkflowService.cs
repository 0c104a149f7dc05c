namespace Torderel.Irw.Workflow.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;

    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.RemoteServiceModel;
    using Torderel.Framework.RemoteServices.Messaging;
    using Torderel.Framework.ServiceBus.Crosscut;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Workflow.ActivityModel;
    using Torderel.Irw.Workflow.Management;

    [Service(typeof(IWorkflowService))]
    public class WorkflowService : IWorkflowService
    {
        /// <summary>
        /// Both remote services are wrapped in Lazy, so constructing this service resolves neither.
        /// The crosscut proxy and the messaging service are resolved on first use.
        /// </summary>
        public WorkflowService([ServiceDependency]WorkItem rootWorkItem)
        {
            xCut = CreateXCut(rootWorkItem);
            this.messagingService = new Lazy<IMessagingService>(() => rootWorkItem.Services.Get<IMessagingService>(true));
            this.parent = rootWorkItem;
        }

        /// <summary>
        /// Each call yields a fresh, unresolved Lazy. Run relies on this to obtain a new proxy
        /// after the cached one is removed.
        /// </summary>
        private static Lazy<ICrosscutService> CreateXCut(WorkItem rootWorkItem)
        {
            // The dictionary key is the placeholder name wrapped in braces. It maps to the same
            // configuration name that Run uses to remove the cached proxy.
            return new Lazy<ICrosscutService>(() => (ICrosscutService)rootWorkItem.RemoteServices.Get(typeof(ICrosscutService), ServiceConfigurationName, ServiceConfigurationPlaceholder, new Dictionary<string, string> { { "{proxyPlaceholder}", ServiceConfigurationName } }, true));
        }

        private const string ServiceConfigurationName = "WorkflowLocal";
        private const string ServiceConfigurationPlaceholder = "proxyPlaceholder";

        private readonly Lazy<IMessagingService> messagingService;
        /// <summary>
        /// Not readonly because Run swaps in a new Lazy after a communication failure.
        /// </summary>
        private Lazy<ICrosscutService> xCut;
        private readonly WorkItem parent;

        /// <summary>
        /// Read on every call rather than held in a local, so an action retried by Run uses the
        /// replacement proxy.
        /// </summary>
        private ICrosscutService XCut => this.xCut.Value;

        /// <summary>
        /// Cancels the workflow.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        public void CancelWorkflow(string workflowToken)
        {
            this.Run(() => this.CancelWorkflowInternal(workflowToken));
        }

        private void CancelWorkflowInternal(string workflowToken)
        {
            var operation = new ControlWorkflowOperation
            {
                Command = Command.Cancel,
                WorkflowToken = workflowToken
            };

            Helper.Check(this.XCut.Execute(operation));
        }

        /// <summary>
        /// Cancels the workflow asynchronously.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        public Task CancelWorkflowAsync(string workflowToken)
        {
            return this.CancelWorkflowAsync(workflowToken, CancellationToken.None);
        }

        /// <summary>
        /// Cancels the workflow asynchronously.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Task CancelWorkflowAsync(string workflowToken, CancellationToken cancellationToken)
        {
            // TaskScheduler.Default runs the call on the thread pool even when the caller has its
            // own scheduler. AttachedToParent makes an enclosing task wait for this one. The
            // cancellation token only stops a task that has not started yet; a remote call already
            // running is not interrupted.
            return Task.Factory.StartNew(
                                         () => { this.CancelWorkflow(workflowToken); },
                                         cancellationToken,
                                         TaskCreationOptions.AttachedToParent,
                                         TaskScheduler.Default);
        }

        /// <summary>
        /// Enqueues the workflow.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <returns>The workflow token.</returns>
        public string EnqueueWorkflow(Activity root)
        {
            return this.Run(() => this.EnqueueWorkflowInternal(root, null, null));
        }

        /// <summary>
        /// Enqueues the workflow.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="user">The user.</param>
        /// <param name="system">The system.</param>
        /// <returns>The workflow token.</returns>
        public string EnqueueWorkflow(Activity root, string user, string system)
        {
            return this.Run(() => this.EnqueueWorkflowInternal(root, user, system));
        }

        private string EnqueueWorkflowInternal(Activity root, string user, string system)
        {
            var operation = new EnqueueWorkflowOperation
            {
                Workflow = new ActivityModel.Workflow(root),
                Username = user,
                System = system
            };

            var result = this.XCut.Execute(operation);
            // Any error or exception result fails the whole enqueue. All results are passed on,
            // and the exception keeps only the failing ones.
            if (result.Results.Any(r => r.ResultType == ResultType.Error || r.ResultType == ResultType.Exception))
            {
                throw new EnqueueWorkflowException(
                    "Failed to enqueue the workflow, see inner exception(s) for details",
                    result.Results);
            }

            // With no failures, the first EnqueueOperationResult carries the token. First throws
            // InvalidOperationException if the engine returned none.
            var enqueueResult = result.Results.OfType<EnqueueOperationResult>().First();
            return enqueueResult.Token;
        }

        /// <summary>
        /// Forces the restart workflow.
        /// </summary>
        /// <param name="token">The token.</param>
        public void ForceRestartWorkflow(string token)
        {
            this.Run(() => this.ForceRestartInternal(token));
        }

        private void ForceRestartInternal(string token)
        {
            var operation = new ControlWorkflowOperation
            {
                Command = Command.Restart,
                WorkflowToken = token
            };

            Helper.Check(this.XCut.Execute(operation));
        }

        /// <summary>
        /// Forces the restart workflow asynchronously.
        /// </summary>
        /// <param name="token">The token.</param>
        public Task ForceRestartWorkflowAsync(string token)
        {
            return this.ForceRestartWorkflowAsync(token, CancellationToken.None);
        }

        /// <summary>
        /// Forces the restart workflow asynchronously.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Task ForceRestartWorkflowAsync(string token, CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew(() => { this.ForceRestartWorkflow(token); }, cancellationToken, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
        }

        /// <summary>
        /// Gets the workflow.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <returns>The workflow.</returns>
        public Activity GetWorkflow(string workflowToken)
        {
            return this.Run(() => this.GetWorkflowInternal(workflowToken));
        }

        private Activity GetWorkflowInternal(string workflowToken)
        {
            var result = this.XCut.Execute(new GetWorkflowOperation { WorkflowToken = workflowToken });
            if (result.Results.Any(r => r.ResultType == ResultType.Error || r.ResultType == ResultType.Exception))
            {
                // Every error and exception message is joined into a single exception message, one
                // per line.
                var errorMessage = result.Results
                                         .Where(r => r.ResultType == ResultType.Error || r.ResultType == ResultType.Exception)
                                         .Aggregate(new StringBuilder(), (s, i) => s.AppendLine(i.ResultMessage));
                throw new InvalidOperationException(errorMessage.ToString());
            }

            // Returns null when the engine returned no GetWorkflowResult. SingleOrDefault throws
            // if it returned several.
            var workflowResult = result.Results.OfType<GetWorkflowResult>().SingleOrDefault();
            if (workflowResult == null)
            {
                return null;
            }

            return workflowResult.Activity;
        }

        /// <summary>
        /// Gets the workflow asynchronously.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        public Task<Activity> GetWorkflowAsync(string workflowToken)
        {
            return this.GetWorkflowAsync(workflowToken, CancellationToken.None);
        }

        /// <summary>
        /// Gets the workflow asynchronously.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Task<Activity> GetWorkflowAsync(string workflowToken, CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew(() => this.GetWorkflow(workflowToken), cancellationToken, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
        }

        /// <summary>
        /// Determines whether the workflow has ended, either because it was completed or because it has been cancelled.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <returns>
        ///   <c>true</c> if [has workflow ended] [the specified workflow token]; otherwise, <c>false</c>.
        /// </returns>
        public bool HasWorkflowEnded(string workflowToken)
        {
            // The workflow is fetched once, so the completed and cancelled checks both see the
            // same snapshot. Example: activities in states Finished, Finished, Canceled are not
            // completed, but the workflow has ended.
            var root = this.GetWorkflow(workflowToken);
            var status = IsWorkflowCompleted(root);
            if (!status)
            {
                return root.Flatten().Any(a => a.State == StoryboardState.Canceled);
            }

            return true;
        }

        /// <summary>
        /// Determines whether the workflow is completed.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <returns>
        ///   <c>true</c> if [is workflow completed] [the specified workflow token]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsWorkflowCompleted(string workflowToken)
        {
            return IsWorkflowCompleted(this.GetWorkflow(workflowToken));
        }

        /// <summary>
        /// Pauses the workflow.
        /// </summary>
        /// <param name="token">The token.</param>
        public void PauseWorkflow(string token)
        {
            // Like Log, this calls the proxy directly rather than through Run, so a lost
            // connection is not rebuilt and retried here.
            var operation = new ControlWorkflowOperation
            {
                Command = Command.Pause,
                WorkflowToken = token
            };

            Helper.Check(this.XCut.Execute(operation));
        }

        /// <summary>
        /// Pauses the workflow asynchronously.
        /// </summary>
        /// <param name="token">The token.</param>
        public Task PauseWorkflowAsync(string token)
        {
            return Task.Factory.StartNew(() => { this.PauseWorkflow(token); }, CancellationToken.None, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
        }

        /// <summary>
        /// Subscribes to the workflow.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        public IObservable<Activity> SubscribeToWorkflow(string workflowToken)
        {
            // The trailing wildcard covers every topic below this workflow's token.
            var observable = this.messagingService.Value.CreateObservable(
                                                                          string.Format(
                                                                                        "WST:/Torderel/Irw/Workflow/{0}/*",
                                                                                        workflowToken));
            // Each subscription gets its own observer. It consumes topic messages and republishes
            // them as Activity updates.
            var observer = new WorkflowObserver(this);
            observer.subscribe = () => observable.Subscribe(observer);

            return observer;
        }

        /// <summary>
        /// Subscribes to the workflow creation.
        /// </summary>
        /// <returns>
        /// The observable.
        /// </returns>
        public IObservable<Activity> SubscribeToWorkflowCreation()
        {
            var observable = this.messagingService.Value.CreateObservable(
                                                                          string.Format(
                                                                                        "WST:/Torderel/Irw/Workflow/{0}",
                                                                                        "*"));
            var observer = new WorkflowObserver(this);
            observer.subscribe = () => observable.Subscribe(observer);

            return observer;
        }

        /// <summary>
        /// Writes the log to the workflow.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <param name="topic">The topic.</param>
        /// <param name="message">The message.</param>
        public void Log(string workflowToken, string topic, ActivityMessage message)
        {
            this.Log(workflowToken, topic, new[] { message });
        }

        /// <summary>
        /// Writes the log to the workflow.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <param name="topic">The topic.</param>
        /// <param name="messages">The messages.</param>
        public void Log(string workflowToken, string topic, System.Collections.Generic.IEnumerable<ActivityMessage> messages)
        {
            var operation = new LogWorkflowOperation
            {
                WorkflowToken = workflowToken,
                Topic = topic,
                Messages = messages,
            };

            Helper.Check(this.XCut.Execute(operation));
        }

        /// <summary>
        /// Writes the log to the workflow.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <param name="topic">The topic.</param>
        /// <param name="message">The message.</param>
        public Task LogAsync(string workflowToken, string topic, ActivityMessage message)
        {
            return Task.Factory.StartNew(() => { this.Log(workflowToken, topic, message); }, CancellationToken.None, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
        }

        /// <summary>
        /// Logs the asynchronous.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <param name="topic">The topic.</param>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Task LogAsync(string workflowToken, string topic, ActivityMessage message, CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew(() => { this.Log(workflowToken, topic, message); }, cancellationToken, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
        }

        /// <summary>
        /// Writes the log to the workflow.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <param name="topic">The topic.</param>
        /// <param name="messages">The messages.</param>
        public Task LogAsync(string workflowToken, string topic, System.Collections.Generic.IEnumerable<ActivityMessage> messages)
        {
            return Task.Factory.StartNew(() => { this.Log(workflowToken, topic, messages); }, CancellationToken.None, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
        }

        /// <summary>
        /// Logs the asynchronous.
        /// </summary>
        /// <param name="workflowToken">The workflow token.</param>
        /// <param name="topic">The topic.</param>
        /// <param name="messages">The messages.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Task LogAsync(string workflowToken, string topic, System.Collections.Generic.IEnumerable<ActivityMessage> messages, CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew(() => { this.Log(workflowToken, topic, messages); }, cancellationToken, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
        }

        /// <summary>
        /// Completed only when every flattened activity is Completed. All returns true for an empty
        /// sequence.
        /// </summary>
        private static bool IsWorkflowCompleted(Activity root)
        {
            return root.Flatten().All(a => a.State == StoryboardState.Finished);
        }

        /// <summary>
        /// Retries exactly once, and only for RemoteServiceCommunicationException. The cached proxy
        /// is removed, a new Lazy is installed, and the whole action runs again. A second failure
        /// of any kind, or any other exception, reaches the caller.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (RemoteServiceCommunicationException)
            {
                // Clean up cache and retry
                parent.RemoteServices.Remove<ICrosscutService>(ServiceConfigurationName);
                xCut = CreateXCut(parent);
                action();
            }
        }

        /// <summary>
        /// Same once-only retry as the void overload. Returns the value from whichever attempt
        /// succeeds.
        /// </summary>
        private T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (RemoteServiceCommunicationException)
            {
                // Clean up cache and retry
                parent.RemoteServices.Remove<ICrosscutService>(ServiceConfigurationName);
                xCut = CreateXCut(parent);
                return action();
            }
        }

        /// <summary>
        /// Bridges topic messages to Activity subscribers. Each matching message triggers a fresh
        /// read of the workflow, and the resulting Activity goes to every registered observer.
        /// </summary>
        private sealed class WorkflowObserver : IObserver<ITopicMessage>, IObservable<Activity>
        {
            public WorkflowObserver(IWorkflowService parent)
            {
                this.parent = parent;
            }

            public void OnCompleted()
            {
                lock (this.observers)
                {
                    this.observers.Do(o => o.OnCompleted());
                }
            }

            public void OnError(Exception error)
            {
                lock (this.observers)
                {
                    this.observers.Do(o => o.OnError(error));
                }
            }

            public void OnNext(ITopicMessage value)
            {
                // Topics that don't match are dropped silently. This includes topics with any
                // segment containing characters other than letters, digits, hyphen and dot.
                var m = topicRegex.Match(value.TopicName);
                if (!m.Success)
                {
                    return;
                }

                // The token group holds the segment after the workflow prefix with its leading
                // slash; an activity's topic carries the activity token after it. Example:
                // "WST:/Torderel/Irw/Workflow/abc-1/def-2" gives scope "WST:", first
                // "/Torderel/Irw/Workflow" and token group "/abc-1", so "abc-1" is read.
                var workflowToken = m.Result("${workflowToken}").Substring(1);
                // Each message starts its own read, so subscribers get results in the order the
                // reads finish, not the order the messages arrived. The Activity passed on is null
                // when the engine returned no workflow.
                this.parent
                    .GetWorkflowAsync(workflowToken)
                    .ContinueWith(
                                  t =>
                                      {
                                          // Notifying while holding the lock serializes delivery.
                                          // A subscriber never receives overlapping calls from
                                          // this observer, and Subscribe or dispose on another
                                          // thread waits until delivery ends.
                                          lock (this.observers)
                                          {
                                              this.observers.Do(o => o.OnNext(t.Result));
                                          }
                                      });
            }

            public IDisposable Subscribe(IObserver<Activity> observer)
            {
                lock (this.observers)
                {
                    this.observers.Add(observer);
                    if (this.upstream == null)
                    {
                        this.upstream = this.subscribe();
                    }
                }

                // Disposing removes one occurrence of the observer. An observer subscribed twice
                // receives each update twice until both subscriptions are disposed.
                return Disposable.Create(() =>
                {
                    lock (this.observers)
                    {
                        this.observers.Remove(observer);
                        if (this.observers.Count == 0 && this.upstream != null)
                        {
                            this.upstream.Dispose();
                            this.upstream = null;
                        }
                    }
                });
            }

            private static readonly Regex topicRegex =
                new Regex(
                    @"^(?<scope>[a-zA-Z0-9]+:|)(?<first>/Torderel/Irw/Workflow)(?<workflowToken>(/[a-zA-Z0-9\-\.]+)|(/\*))(/[a-zA-Z0-9\-\.]+)?$",
                    RegexOptions.Compiled);

            private readonly IWorkflowService parent;

            internal Func<IDisposable> subscribe;

            private IDisposable upstream;

            private readonly System.Collections.Generic.List<IObserver<Activity>> observers = new System.Collections.Generic.List<IObserver<Activity>>();
        }
    }
}
