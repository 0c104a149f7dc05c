namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.Dataelements;
    using Torderel.Framework.FilterModel;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
    using Torderel.Irw.SystemComponents.Data.Interface;

    /// <summary>
    /// Handles guid given in operator. Only defined operators are handled. (empty, notEmpty)
    /// </summary>
    internal class GuidComparison : ConverterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GuidComparison"/> class.
        /// </summary>
        /// <param name="statementService">The _statement Service.</param>
        /// <param name="deManager">Data element manager</param>
        /// <param name="fieldCreator">The _field Creator to be _used to create the fields.</param>
        /// <param name="collation">_collation</param>
        public GuidComparison(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
            : base(statementService, deManager, fieldCreator, collation)
        {
        }

        /// <summary>
        ///     Handles the mentioned operators. If no operators is used nothing is created. If something found it gets created.
        /// </summary>
        /// <param name="fldToCompare">Field which gets compared.</param>
        /// <param name="op">Operator which determines what should be created.</param>
        /// <returns>
        ///     IRWcondition which is created out of operator.
        /// </returns>
        public ICondition TryCreateStringComparison(IForSelect fldToCompare, IOperator op)
        {
            ICondition result = null;

            // Only the operator names "Empty" and "NotEmpty" are handled; any other name returns
            // null, and the caller has to treat that as no condition.
            switch (op.Name)
            {
                case "Empty":
                    // Emptiness is tested against Guid.Empty, not against SQL NULL, so a null
                    // column matches neither condition.
                    result = this.StatementService.CreateCompareElement(fldToCompare, System.Guid.Empty, CompareType.Equal);

                    break;
                case "NotEmpty":
                    result = this.StatementService.CreateCompareElement(fldToCompare, System.Guid.Empty, CompareType.NotEqual);

                    break;
            }

            return result;
        }
    }
}
