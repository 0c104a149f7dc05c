using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ServiceBus
{
    /// <summary>
    /// A data object the steps of a process hand on to each other.
    /// </summary>
    [DataContract]
    public class BusinessObject
    {
    }

    /// <summary>
    /// The receipt of a request: its ticket.
    /// </summary>
    public sealed class Acknowledgement
    {
        /// <summary>Initializes a new instance.</summary>
        public Acknowledgement(string ticket)
        {
            this.Ticket = ticket;
        }

        /// <summary>Gets the ticket of the request.</summary>
        public string Ticket { get; private set; }
    }

    /// <summary>
    /// The objects (operation and business objects) of a request, shared by its steps.
    /// </summary>
    public sealed class Repository
    {
        private readonly List<object> contents = new List<object>();

        /// <summary>Adds an object; null is ignored.</summary>
        public void Store(object content)
        {
            if (content != null)
            {
                lock (this.contents)
                {
                    this.contents.Add(content);
                }
            }
        }

        /// <summary>
        /// Returns the object of the type (the last stored when there are several); throws when there is none.
        /// </summary>
        public T GetSingularContent<T>()
        {
            lock (this.contents)
            {
                for (int i = this.contents.Count - 1; i >= 0; i--)
                {
                    if (this.contents[i] is T)
                    {
                        return (T)this.contents[i];
                    }
                }
            }

            throw new InvalidOperationException("The repository holds no " + typeof(T).FullName + ".");
        }

        /// <summary>
        /// Returns the business object of the type (the last stored when there are several); throws when there is none.
        /// </summary>
        public BusinessObject GetSingularContent(Type contentType)
        {
            Guard.ArgumentNotNull(contentType, "contentType");
            lock (this.contents)
            {
                for (int i = this.contents.Count - 1; i >= 0; i--)
                {
                    if (contentType.IsInstanceOfType(this.contents[i]) && this.contents[i] is BusinessObject)
                    {
                        return (BusinessObject)this.contents[i];
                    }
                }
            }

            throw new InvalidOperationException("The repository holds no " + contentType.FullName + ".");
        }

        /// <summary>Returns every object of the type.</summary>
        public IList<T> GetContents<T>()
        {
            lock (this.contents)
            {
                return this.contents.OfType<T>().ToList();
            }
        }
    }

    /// <summary>
    /// The request a step runs in: the results it collects and whether it was stopped.
    /// </summary>
    public sealed class Request
    {
        /// <summary>Initializes a new instance for the ticket.</summary>
        public Request(string ticket)
        {
            this.Ticket = ticket;
            this.Result = new List<Result>();
        }

        /// <summary>Gets the ticket.</summary>
        public string Ticket { get; private set; }

        /// <summary>Gets the results collected so far.</summary>
        public IList<Result> Result { get; private set; }

        /// <summary>Gets a value indicating whether a step stopped the request.</summary>
        public bool IsStopped { get; private set; }

        /// <summary>Stops the request: the following steps do not run; the reason is added as an error.</summary>
        public void SetStopped(string reason)
        {
            this.IsStopped = true;
            this.Result.Add(new Result { ResultType = ResultType.Error, ResultMessage = reason });
        }
    }

    /// <summary>
    /// A step of a service-bus process: a work item that works on the request's repository.
    /// <see cref="Execute"/> runs <see cref="ExecuteInternal"/>; when it throws,
    /// <see cref="RollbackInternal"/> runs and the exception is recorded as a result; the service bus
    /// then calls <see cref="Rollback"/> of the steps completed before it.
    /// </summary>
    public abstract class BaseProcessStep : WorkItem
    {
        /// <summary>Gets the objects of the request.</summary>
        public Repository Repository { get; private set; }

        /// <summary>Gets the request.</summary>
        public Request CurrentRequest { get; private set; }

        /// <summary>
        /// Runs the step for the request.
        /// </summary>
        /// <returns>False when the step failed or stopped the request.</returns>
        public bool Execute(Request request, Repository repository)
        {
            this.CurrentRequest = request;
            this.Repository = repository;
            var ticket = new Acknowledgement(request.Ticket);
            try
            {
                this.ExecuteInternal(ticket);
            }
            catch (Exception ex)
            {
                request.Result.Add(new Result { ResultType = ResultType.Exception, ResultMessage = ex.Message });
                this.RollbackInternal(ticket);
                return false;
            }

            return !request.IsStopped;
        }

        /// <summary>
        /// Undoes the work of the completed step after a later step of its request failed.
        /// </summary>
        public void Rollback()
        {
            this.RollbackInternal(new Acknowledgement(this.CurrentRequest.Ticket));
        }

        /// <summary>Does the work of the step.</summary>
        protected abstract void ExecuteInternal(Acknowledgement ticket);

        /// <summary>Undoes the work of the step after a failure.</summary>
        protected abstract void RollbackInternal(Acknowledgement ticket);
    }
}
