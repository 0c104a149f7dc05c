namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.Dataelements;
    using Torderel.Framework.FilterModel;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
    using Torderel.Irw.SystemComponents.Data.Interface;

    /// <summary>
    /// Handles text given in operator.
    /// </summary>
    internal class UmsatzComparison : ConverterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UmsatzComparison"/> class.
        /// </summary>
        /// <param name="statementService">The _statement Service.</param>
        /// <param name="deManager">Data element manager</param>
        /// <param name="fieldCreator">The _field Creator to be _used to create the fields.</param>
        /// <param name="collation">_collation</param>
        public UmsatzComparison(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
            : base(statementService, deManager, fieldCreator, collation)
        {
        }

        /// <summary>
        /// Handles the mentioned operators. If no operators is found nothing is created.
        /// </summary>
        /// <param name="fldToCompare">Field which gets compared.</param>
        /// <param name="op">Operator which determines what should be created.</param>
        /// <param name="nodeValueRight">Value which is compared to the field.</param>
        /// <returns>
        ///     Created IRWcondition depending on operator.
        /// </returns>
        public ICondition CreateStringComparison(IForSelect fldToCompare, IOperator op, object nodeValueRight)
        {
            ICondition result = null;

            // A null value becomes an empty string, so Like matches everything ("%%") and
            // BeginsWith becomes "%".
            string valStr = nodeValueRight != null ? nodeValueRight.ToString() : string.Empty;

            switch (op.Name)
            {
                case "Like":
                    // Dots are removed and commas turned into dots, so a typed "1.234,5" becomes
                    // "1234.5" before the pattern is built.
                    string valueRightLike = valStr.Replace(".", string.Empty).Replace(",", ".");
                    // Like wraps the text in wildcards for a contains match; for example "12,5"
                    // gives "%12.5%".
                    valueRightLike = "%" + valueRightLike + "%";
                    result = this.StatementService.CreateCompareElement(fldToCompare, valueRightLike, CompareType.Like);
                    break;
                case "BeginsWith":
                    string valueRightBeginsWith = valStr.Replace(".", string.Empty).Replace(",", ".");
                    // BeginsWith appends only a trailing wildcard; for example "1.000" gives
                    // "1000%".
                    valueRightBeginsWith += "%";
                    result = this.StatementService.CreateCompareElement(fldToCompare, valueRightBeginsWith, CompareType.Like);
                    break;
            }

            return result;
        }
    }
}
