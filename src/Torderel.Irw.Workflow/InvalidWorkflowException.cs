/*
 * Derives from InvalidOperationException, so handlers for that type also catch it; the protected
 * constructor restores instances during Serializable runtime serialization.
 */
namespace Torderel.Irw.Workflow
{
  using System;
  using System.Runtime.Serialization;

  [Serializable]
  public class InvalidWorkflowException : InvalidOperationException
  {
    public InvalidWorkflowException()
    {
    }

    public InvalidWorkflowException(string message) : base(message)
    {
    }

    public InvalidWorkflowException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected InvalidWorkflowException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
