/*
 * Base for workflow steps that run one activity: the sealed ExecuteInternal wraps the subclass's
 * ExecuteStep in a trace scope, marking the scope done on success or recording the exception
 * before rethrowing it. A termination token source, linked to the operation's cancellation token,
 * is cancelled when the step terminates. Static helpers write messages and errors to an
 * ActivityTopic or watch a task for failure.
 */
using System.Threading;
using Torderel.Framework.Messages;
using Torderel.Framework.ServiceBus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow.Step
{
  /// <summary>
  /// Base class for an activity step.
  /// </summary>
  public abstract class ActivityStepBase : BaseWorkflowStep
  {
    private readonly Lazy<CancellationTokenSource> terminationCancellationTokenSource;

    protected ActivityStepBase()
    {
      // The source is built on first use, so the operation's token is read then rather than in the
      // constructor; it cancels when that token does or when OnTerminated cancels it.
      this.terminationCancellationTokenSource = new Lazy<CancellationTokenSource>(() => this.CancellationToken.CreateLinkedSource());
    }

    /// <summary>
    /// Gets the termination cancellation token. This token will be signaled when the bus wants to terminate itself.
    /// </summary>
    protected CancellationToken TerminationCancellationToken
    {
      get
      {
        return this.terminationCancellationTokenSource.Value.Token;
      }
    }

    protected sealed override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
    {
      using (var traceScope = new TraceScope(
        IrwWorkflowEngineTracingOpcodes.ActivityStepExecute,
        this.GetType().Name))
      {
        try
        {
          this.ExecuteStep(ticket);
          traceScope.Done();
        }
        catch (Exception e)
        {
          traceScope.Error(e);
          throw;
        }
      }
    }

    protected abstract void ExecuteStep(Acknowledgement ticket);

    /// <summary>
    /// Translates a message manager object into messages and writes it to topic.
    /// </summary>
    /// <param name="topic">
    /// The topic.
    /// </param>
    /// <param name="messages">
    /// The list of messages.
    /// </param>
    protected static void LogMessages(ActivityTopic topic, IEnumerable<IMessageObject> messages)
    {
      if (messages == null)
      {
        throw new ArgumentNullException("messages");
      }

      // Each message object is converted with FromMessageObject and handed, through Helper.Do, to
      // topic.AddMessage.
      Helper.Do(messages.Select<IMessageObject, MessageBusinessObject>(MessageBusinessObject.FromMessageObject), topic.AddMessage);
    }

    protected static void ReportError(ActivityTopic topic, string message)
    {
      if (topic == null)
      {
        throw new ArgumentNullException("topic");
      }
      if (message == null)
      {
        throw new ArgumentNullException("message");
      }

      topic.AddMessage(Torderel.Irw.Workflow.Status.Error, message);
    }

    protected override void OnTerminated()
    {
      // Reading Value creates the linked source here if nothing has asked for it yet, so Cancel
      // always has a source to act on.
      var source = this.terminationCancellationTokenSource.Value;
      source.Cancel();
      base.OnTerminated();
    }

    protected override void RollbackInternal(Acknowledgement ticket)
    {
    }

    protected static void CancelAndReportErrorOnFaulted(ActivityTopic topic, Task task, CancellationTokenSource cancellationTokenSource)
    {
      if (topic == null)
      {
        throw new ArgumentNullException("topic");
      }

      if (task == null)
      {
        throw new ArgumentNullException("task");
      }

      // NotOnRanToCompletion runs this only for faulted or cancelled tasks, and both cases end by
      // cancelling the source. Only a fault reports errors, one per flattened inner exception, so
      // an AggregateException nesting two failures writes two messages.
      task.ContinueWith(
      t =>
      {
        if (t.IsFaulted && t.Exception != null)
        {
          t.Exception.Flatten().InnerExceptions.ForEach(
            exc =>
            {
              ReportError(topic, exc.Message);
            });
        }

        cancellationTokenSource.Cancel();
      }, 
      TaskContinuationOptions.NotOnRanToCompletion);
    }
  }
}
