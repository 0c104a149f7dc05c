/*
 * Compares a date field as text. The field is wrapped in a varchar conversion with style argument
 * "104". When the filter value contains no dot, that text is also passed through REPLACE to remove
 * its dots. The resulting select item and the value then go to a StandardStringComparison built
 * with the given collation.
 */
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.FilterModel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    ///   Represents comparison of Belegdatum. 
    ///   Handles Contins Dot and set contains setting
    /// </summary>
    internal class BelegdatumComparison
    {
        private readonly IExtendedSqlStatementService statementService;
        private readonly StandardStringComparison standardStringComparison;

        public BelegdatumComparison(
            IExtendedSqlStatementService statementService, string collation)
        {
            this.statementService = statementService;
            this.standardStringComparison = new StandardStringComparison(statementService, collation);
        }


      public ICondition CreateStringComparison(IForSelect fldToCompare, IOperator op, object nodeValueRight)
        {
            // Null becomes the empty string, which contains no dot and so takes the REPLACE path.
            string toCompare = nodeValueRight != null ? nodeValueRight.ToString() : string.Empty; 
            IConvert belegdatumAsYYMMDD = this.statementService.CreateConvertAggregat("varchar", fldToCompare, "104");
            IForSelect belegdatumWithoutDot;
            if (toCompare.Contains("."))
            {
                // A value that contains a dot is compared with the converted text unchanged,
                // selected under the field's output name.
                belegdatumWithoutDot = belegdatumAsYYMMDD.ForSelect(fldToCompare.OutputName);
            }
            else
            {
                belegdatumWithoutDot = this.statementService.CreateCustomFunction("REPLACE", string.Empty, belegdatumAsYYMMDD, ".", string.Empty);
            }

            return this.standardStringComparison.CreateStringComparison(belegdatumWithoutDot, op, toCompare);
        }    
   }
}
