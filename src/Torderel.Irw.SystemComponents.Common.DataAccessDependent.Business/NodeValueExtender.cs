namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.FilterModel;
    using Torderel.Irw.SystemComponents.Data.Interface;

    /// <summary>
    /// This class extends the nodevalues, if required and creates more sql-conditions.
    /// </summary>
    internal class NodeValueExtender
    {
        /// <summary>
        /// The _statement service.
        /// </summary>
        private readonly IExtendedSqlStatementService statementService;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeValueExtender"/> class.
        /// </summary>
        /// <param name="statementService">triager, for creation of <c>ICondition</c>s and <c>IForSelects</c>.</param>
        public NodeValueExtender(IExtendedSqlStatementService statementService)
        {
            this.statementService = statementService;
        }

        /// <summary>
        /// Retuns new ICondition based on existing compare, to handle texts with aditional conditions, to handle the emptyString as null, see please.
        /// </summary>
        /// <param name="leftAsForSelect">The _field, which is contained in the node.Left (as converted new field)</param>
        /// <param name="nodeValueRight">The _node value.</param>
        /// <param name="nullValuesAreValid">Are null-values valid as "" (e.g. sometimes null values are located for empty entries, if empty explicitly stored, and not necessary null, but given as "" it should be evaluted as "")</param>
        /// <param name="op">The _op.</param>
        /// <param name="standardComparisonResult">The _standard comparison result.</param>
        /// <returns>
        /// Combined Statement, with <paramref name="standardComparisonResult"/> and optionally concatenated conditions.
        /// </returns>
        public ICondition HandleTexts(IForSelect leftAsForSelect, object nodeValueRight, bool nullValuesAreValid, IOperator op, ICondition standardComparisonResult)
        {
            ICondition result;
            string resValue = null;
            if (nodeValueRight != null)
            {
                resValue = nodeValueRight.ToString();
            }

            // Only real fields get the extra null conditions; other select expressions return the
            // standard comparison unchanged.
            if (leftAsForSelect is IField)
            {
                var left = leftAsForSelect as IField;

                // A null or empty value makes an empty string and NULL count as the same thing.
                if (string.IsNullOrEmpty(resValue))
                {
                    bool addEmptyNotNullCondition = false;
                    // This switch uses op.ToString(), while the other converters use op.Name; the
                    // case texts must match what ToString returns.
                    switch (op.ToString())
                    {
                        case "NotEmpty":
                        case "NotEqual":
                            addEmptyNotNullCondition = true;
                            break;
                    }

                    if (addEmptyNotNullCondition)
                    {
                        // For the negative operators the row must differ from empty and also not
                        // be NULL, so both conditions are joined with AND.
                        var resultAnd = this.statementService.CreateAndCondition();

                        resultAnd.Add(standardComparisonResult);
                        resultAnd.Add(this.statementService.CreateIsNullCondition(left, true));

                        result = resultAnd;
                    }
                    else
                    {
                        // For every other operator with an empty value, NULL rows also match, so
                        // the standard comparison is joined with OR.
                        var resultOr = this.statementService.CreateOrCondition();

                        resultOr.Add(standardComparisonResult);
                        resultOr.Add(this.statementService.CreateIsNullCondition(left, false));

                        result = resultOr;
                    }
                }
                else if ((op.ToString() != "NotEqual") || (nullValuesAreValid == false))
                {
                    result = standardComparisonResult;
                }
                else
                {
                    // With NotEqual, SQL excludes NULL rows; the OR brings them back when nulls
                    // are valid values.
                    var resultOr = this.statementService.CreateOrCondition();

                    resultOr.Add(standardComparisonResult);
                    resultOr.Add(this.statementService.CreateIsNullCondition(left, false));

                    result = resultOr;
                }
            }
            else
            {
                result = standardComparisonResult;
            }

            return result;
        }
    }
}
