/*
 * Controls and queries workflows identified by a string token. Cancel, force restart and pause
 * each come in a blocking form and a Task-returning form, and Log attaches messages under a topic.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface;

using System.Collections.Generic;
using System.Threading.Tasks;

using Torderel.Framework.Messages;

public interface IWorkflowManager
{
    void CancelWorkflow( string workflowToken );

    Task CancelWorkflowAsync( string workflowToken );

    void ForceRestartWorkflow( string token );

    Task ForceRestartWorkflowAsync( string token );

    bool HasWorkflowEnded( string workflowToken );

    bool IsWorkflowCompleted( string workflowToken );

    void Log( string workflowToken, string topic, IMessageObject message );
    /// <summary>
    /// Batch logging takes IEnumerable&lt;IMessageObject&gt; here, but IMessageCollection in the
    /// async overload.
    /// </summary>
    void Log( string workflowToken, string topic, IEnumerable<IMessageObject> messages );
    Task LogAsync( string workflowToken, string topic, IMessageObject message );
    Task LogAsync( string workflowToken, string topic, IMessageCollection messages );

    void PauseWorkflow( string token );

    Task PauseWorkflowAsync( string token );
}
