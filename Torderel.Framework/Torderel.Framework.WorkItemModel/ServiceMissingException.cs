using System;

namespace Torderel.Framework.WorkItemModel
{
    /// <summary>
    /// Thrown when a required service is found neither in a work item nor in its parents.
    /// </summary>
    [Serializable]
    public class ServiceMissingException : Exception
    {
        /// <summary>Creates the exception for the missing service type.</summary>
        public ServiceMissingException(Type serviceType)
            : base(string.Format("The service {0} is not registered.", serviceType))
        {
        }
    }
}
