using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Provides a set of values for the call of the methods of the type ISmartListService
    /// </summary>
    [Serializable]
    public class ServiceBasedPortionsStatementParams : ServiceParametersBase
    {
        /// <summary>
        /// Gets or sets the service key.
        /// </summary>
        /// <value>The service key.</value>
        public string ServiceKey
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the working set.
        /// </summary>
        /// <value>The working set.</value>
        public ServiceParametersBase StatementParameters
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the parameter for the <see cref="P:Torderel.IRW.SystemComponents.Common.DataAccessDependent.Interface.PortionizerType.Topped"/>-portionizer.
        /// </summary>
        /// <value>The topped statement parameters.</value>
        public ServiceBasedPortionsToppedStatementParams ToppedStatementParameters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SortFieldStatementParams
        /// </summary>
        /// <value>The sort field statement parameters.</value>
        public ServiceBasedPortionsSortFieldStatementParams SortFieldStatementParameters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the FixedSizeStatementParams
        /// </summary>
        /// <value>The fixed size statement parameters.</value>
        public ServiceParametersBase FixedSizeStatementParameters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the StatementParams according to a PortionzerType.
        /// </summary>
        /// <param name="portionizerType">Type of the portionizer.</param>
        /// <returns></returns>
        public ServiceParametersBase GetParams(PortionizerType portionizerType)
        {
            // Maps each portionizer type to its own parameter object; the chosen property may
            // still be null if it was never set.
            ServiceParametersBase result;
            switch (portionizerType)
            {
                case PortionizerType.Statement:
                    result = this.StatementParameters;
                    break;
                case PortionizerType.FixedSizePortions:
                    result = this.FixedSizeStatementParameters;
                    break;
                case PortionizerType.Topped:
                    result = this.ToppedStatementParameters;
                    break;

                default:
                    // Any type not listed, including later additions to the enum, fails loudly
                    // rather than returning null.
                    throw new System.InvalidOperationException("Unknown/Unsupported PortionizerType" + portionizerType);
            }
            return result;
        }
    }
}
