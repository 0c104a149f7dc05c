using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Provides a set of values for the call of the method ISmartListService.CreateToppedStatement
    /// </summary>
    [Serializable]
    public class ServiceBasedPortionsToppedStatementParams : ServiceParametersBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceBasedPortionsToppedStatementParams"/> class.
        /// </summary>
        public ServiceBasedPortionsToppedStatementParams()
        {
            // Forwards is the default orientation until a caller sets another one.
            this.Direction = Direction.Forwards;
        }

        /// <summary>
        /// Gets or sets the count of elements, which should be contained in the new created Statement.
        /// </summary>
        /// <value>
        /// The count of elements, which should be contained in the new created Statement.
        /// </value>
        public int Top
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the orientation of the next portion, in which the <see cref="P:Torderel.IRW.SystemComponents.Common.DataAccessDependent.Interface.ServiceBasedPortionsStatementParams.StatementParameters"/> should be contained in the first portion.
        /// </summary>
        /// <value>
        /// The orientation of the next portion, in which the <see cref="P:Torderel.IRW.SystemComponents.Common.DataAccessDependent.Interface.ServiceBasedPortionsStatementParams.StatementParameters"/> should be contained in the first portion.
        /// </value>
        public Direction Direction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the working set.
        /// </summary>
        /// <value>The working set.</value>
        public ServiceParametersBase StatementParameters
        {
            get;
            set;
        }
    }
}
