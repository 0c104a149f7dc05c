using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torderel.Framework.ServiceBus.Crosscut
{
    /// <summary>
    /// How a result of an operation is to be taken.
    /// </summary>
    public enum ResultType
    {
        /// <summary>For information.</summary>
        Information,
        /// <summary>A warning.</summary>
        Warning,
        /// <summary>An error.</summary>
        Error,
        /// <summary>An exception was thrown.</summary>
        Exception,
        /// <summary>The service bus itself failed.</summary>
        Fatal
    }

    /// <summary>
    /// A request to the service bus. Derived classes carry the data of the request.
    /// </summary>
    [DataContract]
    public class Operation
    {
        /// <summary>Gets or sets the ticket the service bus gave the operation; null before it ran.</summary>
        [DataMember]
        public string Ticket { get; set; }

        /// <summary>
        /// Gets or sets the key of the process that executes the operation; null to execute it by
        /// the process of its type.
        /// </summary>
        [DataMember]
        public string OperationSelector { get; set; }
    }

    /// <summary>
    /// One result of an operation. Derived classes carry data.
    /// </summary>
    [DataContract]
    public class Result
    {
        /// <summary>Gets or sets how the result is to be taken.</summary>
        [DataMember]
        public ResultType ResultType { get; set; }

        /// <summary>Gets or sets the message.</summary>
        [DataMember]
        public string ResultMessage { get; set; }
    }

    /// <summary>
    /// What the execution of an operation produced.
    /// </summary>
    [DataContract]
    public class OperationResult
    {
        /// <summary>Initializes an instance without results.</summary>
        public OperationResult()
        {
            this.Results = new List<Result>();
        }

        /// <summary>Gets or sets the ticket of the operation.</summary>
        [DataMember]
        public string Ticket { get; set; }

        /// <summary>Gets the results.</summary>
        [DataMember]
        public List<Result> Results { get; private set; }
    }

    /// <summary>
    /// The service bus: executes operations.
    /// </summary>
    public interface ICrosscutService
    {
        /// <summary>Executes the operation and returns its results.</summary>
        OperationResult Execute(Operation toBeExecuted);

        /// <summary>Starts the operation; its results are fetched by <see cref="RequestAsyncResult"/>.</summary>
        void ExecuteAsync(Operation toBeExecuted);

        /// <summary>Returns the results of an operation started with <see cref="ExecuteAsync"/>.</summary>
        OperationResult RequestAsyncResult(Operation formerlyExecuted);
    }
}
