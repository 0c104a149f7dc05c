/*
 * Base for workflow steps: it reads the current BaseWorkflowOperation from the step's repository
 * and resolves the storyboard, work-queue and logger services lazily from the step's services.
 * Fail marks every topic of the workflow as errored, stops the current request and sets the
 * storyboard to Faulted. Wait enqueues the current operation again with a delay or an observable.
 */
using System;
using System.Linq;
using System.Threading;
using Torderel.Framework.Collections;
using Torderel.Framework.ServiceBus;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow
{
  /// <summary>
  /// Representation of a step in an workflow process. This step will be instanciated multiple times.
  /// </summary>
  public abstract class BaseWorkflowStep : BaseProcessStep
  {
    private readonly Lazy<IStoryboardLogger> lazyLogger;

    private readonly Lazy<IStoryboardService> lazyStoryboard;

    private readonly Lazy<IWorkQueueService> lazyWorkQueue;

    protected BaseWorkflowStep()
    {
      // The logger's concrete type comes from the ITypeCatalog registration for IStoryboardLogger
      // and is created through Items.AddNew, at most once per step instance.
      this.lazyLogger = new Lazy<IStoryboardLogger>(
        () =>
          {
            var creator = this.Services.Get<ITypeCatalog>(true);

            var loggerType = creator.GetRegisteredType(typeof(IStoryboardLogger));
            return (IStoryboardLogger)this.Items.AddNew(loggerType);
          });

      this.lazyWorkQueue = new Lazy<IWorkQueueService>(() => this.Services.Get<IWorkQueueService>(true));
      this.lazyStoryboard = new Lazy<IStoryboardService>(() => this.Services.Get<IStoryboardService>(true));
    }

    public virtual BaseWorkflowOperation Operation
    {
      get
      {
        // Fetched from the repository on every access rather than cached.
        return this.Repository.GetSingularContent<BaseWorkflowOperation>();
      }
    }

    protected CancellationToken CancellationToken
    {
      get
      {
        return this.Operation.CancellationToken;
      }
    }

    protected IStoryboardLogger Logger
    {
      get
      {
        return this.lazyLogger.Value;
      }
    }

    protected Activity GetWorkflow()
    {
      return this.lazyStoryboard.Value.GetWorkflow(this.Operation.Activity.Workflow);
    }

    protected sealed override void ExecuteInternal(Acknowledgement ticket)
    {
      // The lease-less overload forwards with a null lease, so subclasses implement only the
      // two-argument form.
      this.ExecuteInternal(ticket, null);
    }

    protected abstract void ExecuteInternal(Acknowledgement ticket, Lease? lease);

    protected virtual void Fail(string message)
    {
      var workflow = this.GetWorkflow();
      // Topics of the workflow root come first, then those of each descendant; each one is fetched
      // or created by key before the error is written to it.
      workflow.Topics
        .Concat(workflow.Decendants.SelectMany(a => a.Topics))
        .ForEach(a =>
          {
            var topic = this.Logger.CreateOrGetTopic(a.Key);
            topic.AddMessage(Torderel.Irw.Workflow.Status.Error, message);
            topic.State = StoryboardState.Error;
          });

      this.CurrentRequest.SetStopped(message);
      this.lazyStoryboard.Value.UpdateStoryboard(
        workflow.Workflow,
        workflow.Token,
        StoryboardState.Faulted);
    }

    protected void Wait(TimeSpan time)
    {
      this.lazyWorkQueue.Value.EnqueueActivity(this.Operation, time);
    }

    protected void Wait(IObservable<bool> observable)
    {
      this.lazyWorkQueue.Value.EnqueueActivity(this.Operation, observable);
    }
  }
}
