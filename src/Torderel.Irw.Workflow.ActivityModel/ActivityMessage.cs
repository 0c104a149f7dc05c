/*
 * An immutable pair of a status and a text, used as a workflow message and comparable by value
 * through its typed Equals and hash code.
 */
using System.Runtime.Serialization;
using Torderel.Framework.ServiceBus;

namespace Torderel.Irw.Workflow.ActivityModel
{
    [DataContract]
    public class ActivityMessage : BusinessObject
    {
        public ActivityMessage(Status state, string message)
        {
            Status = state;
            Description = message;
        }

        [DataMember]
        public string Description { get; private set; }

        [DataMember]
        public Status Status { get; private set; }

        /// <summary>
        /// Defers to the base class, so comparison by Description and Status happens only when the
        /// typed overload below is chosen at compile time.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public bool Equals(ActivityMessage other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(other.Description, Description) && Equals(other.Status, Status);
        }

        public override int GetHashCode()
        {
            // Combines both fields using the multiplier 397. A null Description counts as 0, and
            // unchecked lets the product wrap on overflow.
            unchecked
            {
                return ((Description != null ? Description.GetHashCode() : 0) * 397) ^ Status.GetHashCode();
            }
        }
    }
}
