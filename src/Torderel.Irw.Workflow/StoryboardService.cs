/*
 * Keeps workflow activity trees, their states and their log messages in a workflow store. Business
 * objects for each workflow go to a key-value repository under keys built as the workflow token,
 * "::", then a type name or a caller key. Every read-modify-write of the workflow store happens
 * under a lock on this service instance, so another method of the same instance cannot come
 * between a Get and its Put. Creating a storyboard and updating a state publish messages after
 * that lock is released. Each topic handed out gets a callback that later re-reads and saves the
 * workflow by itself.
 */
namespace Torderel.Irw.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.RemoteServices.Messaging;
    using Torderel.Framework.ServiceBus;
    using Torderel.Framework.ServiceModel;
    using Irw.Workflow.ActivityModel;

    [Service(typeof(IStoryboardService))]
    public class StoryboardService : IStoryboardService
    {
        [ServiceDependency]
        public IMessagingService MessagingService { get; set; }

        [ServiceDependency]
        public IPersistentKeyValueStore Repository { get; set; }

        [ServiceDependency]
        public IWorkflowStore WorkflowStore { get; set; }

        /// <summary>
        /// Returns the root topic with this key, or a new one if none exists, after adding it to
        /// the workflow and saving. The Init callback runs later under the same lock. It fetches a
        /// fresh copy of the workflow, adds the item and saves, so it does not write back the copy
        /// read here.
        /// </summary>
        public ActivityTopic CreateOrGetTopic(string workflow, string key)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SdCreateOrGetTopic))
            {
                // Monitor locks are reentrant, so the callback's own lock cannot deadlock if it
                // runs on this thread while this lock is still held.
                lock (this)
                {
                    // since we do optimistic locking we have to get item within the lock!!
                    var wf = WorkflowStore.Get(workflow);

                    // keep in mind that we only create a topic here, we don't save it yet!
                    var ret = wf.Root.Topics.SingleOrDefault(t => t.Key == key) ?? new ActivityTopic(key);
                    ret.Init(item =>
                        {
                            lock (this)
                            {
                                var w = WorkflowStore.Get(workflow);
                                w.Root.AddTopic(item);
                                WorkflowStore.Put(w, workflow);
                            }
                        });

                    // now we can save the workflow (the topic will be saved, if it was created, othewise only findings appended
                    wf.Root.AddTopic(ret);
                    WorkflowStore.Put(wf, workflow);

                    trace.Done();

                    return ret;
                }
            }
        }

        /// <summary>
        /// Resets the root and every descendant to Created, and clears descendant messages before
        /// the first save. Any state or findings carried in the activity tree are discarded.
        /// </summary>
        public void CreateStoryboard(string workflowToken, Activity root, string user, string system)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SbCreate))
            {
                if (root == null)
                {
                    throw new ArgumentNullException("root");
                }

                lock (this)
                {
                    //set state for root and all childre to Created!
                    root.State = StoryboardState.Created;
                    root.Decendants.Do(a =>
                        {
                            a.State = StoryboardState.Created;
                            a.ClearMessages();
                        });

                    // ... and save activity
                    var item = new StoryboardItem(root, user, system);
                    WorkflowStore.Put(item, workflowToken);

                    trace.Done();
                }

                // inform other
                var e = MessageFactory.BuildWorkflowCreatedMessage(workflowToken);
                MessagingService.PublishMessage(e);
            }
        }

        /// <summary>
        /// Returns null if no activity has this token. SingleOrDefault throws if two descendants
        /// share it. Reads take the instance lock too, so they never meet a write of the same
        /// workflow (the XML store opens its files exclusively).
        /// </summary>
        public Activity GetActivity(string workflowToken, string activityToken)
        {
            StoryboardItem item;
            lock (this)
            {
                item = WorkflowStore.Get(workflowToken);
            }

            // If the root has this token, the root is returned and descendants are not searched.
            return FindCurrent(activityToken, item.Root);
        }

        /// <summary>
        /// For unfinished workflows, returns descendants whose stored state is Finished or Executing.
        /// The root itself is never included.
        /// </summary>
        public IEnumerable<Activity> GetAllActivitiesToRestart()
        {
            // Not taken under the instance lock. The state each activity is filtered on comes from
            // the stored item through GetState, not from the activity object.
            return WorkflowStore.Get(i => !i.IsFinished).SelectMany(i => i.Root.Decendants.Where(a => i.GetState(a.Token) == StoryboardState.Finished || i.GetState(a.Token) == StoryboardState.Executing));
        }

        public IEnumerable<Activity> GetAllWorkflowsToRestart()
        {
            lock (this)
            {
                // Select is deferred, so the projection to each root runs when the caller
                // enumerates, which is after the lock is released.
                return WorkflowStore.Get(s => !s.IsFinished).Select(s => s.Root);
            }
        }

        public BusinessObject GetFromRepository(string workflowToken, Type type)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SbGet))
            {
                // Type.ToString gives the full type name. For example, token "wf1" with type
                // Foo.Bar gives "wf1::Foo.Bar". StoreInRepository(token, data) builds its key from
                // data.GetType(), so an object is found here only when this type is its exact
                // runtime type.
                var key = workflowToken + "::" + type;
                var ret = (BusinessObject)Repository.Get(key, type);
                trace.Done();
                return ret;
            }
        }

        public BusinessObject GetFromRepository(string workflowToken, string key, Type type)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SbGet))
            {
                // Token "wf1" with key "cfg" gives "wf1::cfg". This is the same key
                // StoreInRepository(token, data, key) writes.
                key = workflowToken + "::" + key;
                var ret = (BusinessObject)Repository.Get(key, type);
                trace.Done();
                return ret;
            }
        }

        public T GetFromRepository<T>(string workflowToken) where T : BusinessObject
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SbGet))
            {
                var key = workflowToken + "::" + typeof(T);
                var ret = Repository.Get<T>(key);
                trace.Done();
                return ret;
            }
        }

        public T GetFromRepository<T>(string workflowToken, string key) where T : BusinessObject
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SbGet))
            {
                key = workflowToken + "::" + key;
                var ret = Repository.Get<T>(key);
                trace.Done();
                return ret;
            }
        }

        public Activity GetWorkflow(string workflowToken)
        {
            StoryboardItem item;
            lock (this)
            {
                item = WorkflowStore.Get(workflowToken);
            }

            // Returns null when the store has no item for this token.
            return item != null ? item.Root : null;
        }

        public void Log(string workflow, string activityToken, Status status, string msg)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SbLog))
            {
                lock (this)
                {
                    // The message is appended to a freshly fetched item and saved within the same
                    // lock, so concurrent Log calls through this instance do not overwrite each
                    // other's messages.
                    var item = WorkflowStore.Get(workflow);
                    item.AppendMessage(activityToken, status, msg);
                    WorkflowStore.Put(item, workflow);
                    trace.Done();
                }
            }
        }

        public void StoreInRepository(string workflowToken, BusinessObject data)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SbStore))
            {
                // The check is needed here because data.GetType() builds the key. The keyed
                // overload below calls no member on data.
                if (data == null)
                {
                    throw new ArgumentNullException("data");
                }
                var key = workflowToken + "::" + data.GetType();
                Repository.Put(key, data);
                trace.Done();
            }
        }

        public void StoreInRepository(string workflowToken, BusinessObject data, string key)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SbStore))
            {
                Repository.Put(workflowToken + "::" + key, data);
                trace.Done();
            }
        }

        /// <summary>
        /// Once an activity is Canceled, only Restarting may change it. Any other state
        /// throws OperationCanceledException, and nothing is saved or published.
        /// </summary>
        public void UpdateStoryboard(string workflowToken, string activityToken, StoryboardState state)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.SbUpdate))
            {
                StoryboardState newState;
                StoryboardItem item;

                lock (this)
                {
                    item = WorkflowStore.Get(workflowToken);

                    var oldState = item.GetState(activityToken);
                    if (oldState == StoryboardState.Canceled && state != StoryboardState.Restarting)
                    {
                        throw new OperationCanceledException("Operation is alread canceled");
                    }
                    item.SetState(activityToken, state);

                    // The shown code only ever sets IsFinished to true. Items with it set are
                    // skipped by both restart queries.
                    if (item.AreAllFinished())
                    {
                        item.IsFinished = true;
                    }
                    WorkflowStore.Put(item, workflowToken);
                    // After this swap, state holds the old state and newState holds the requested
                    // one. For example, Executing updated to Finished publishes (Executing,
                    // Finished).
                    newState = state;
                    state = oldState;
                }
                var e = MessageFactory.BuildStateUpdatedMessage(workflowToken, activityToken, state, newState);
                MessagingService.PublishMessage(e);
                trace.Done();
            }
        }

        /// <summary>
        /// A root whose token matches wins even if a descendant has the same token. Among
        /// descendants, SingleOrDefault gives null for no match and throws for more than one.
        /// </summary>
        private static Activity FindCurrent(string currentOpToken, Activity root)
        {
            return root.Token == currentOpToken ? root : root.Decendants.SingleOrDefault(i => i.Token == currentOpToken);
        }
    }
}
