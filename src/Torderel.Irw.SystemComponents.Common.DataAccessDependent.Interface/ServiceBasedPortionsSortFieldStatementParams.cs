using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Provides a set of values for the call of the method ISmartListService.CreateSortFieldStatement
    /// </summary>
    [Serializable]
    public class ServiceBasedPortionsSortFieldStatementParams : ServiceParametersBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceBasedPortionsSortFieldStatementParams"/> class.
        /// </summary>
        /// <param name="serviceParams">The service params.</param>
        public ServiceBasedPortionsSortFieldStatementParams(ServiceParametersBase serviceParams)
        {
            // The passed parameters are stored by reference; null is accepted here.
            this.ServiceParameters = serviceParams;
        }

        /// <summary>
        /// Gets or sets the working set.
        /// </summary>
        /// <value>The working set.</value>
        public ServiceParametersBase ServiceParameters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current sort field.
        /// </summary>
        /// <value>The current sort field.</value>
        public string CurrentSortField
        {
            get;
            set;
        }
    }
}
