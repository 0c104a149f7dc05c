/*
 * Checks both operands of a comparison. Where an operand is a temporary CASE wrapper, the wrapped
 * CASE expression is walked for sub-selects; other operands are left alone.
 */
namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    using System.Collections.Generic;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Irw.SystemComponents.Data.Interface;

    internal class CompareContextAdder
    {
        public static void AddInternInfo(
            IExtendedSqlStatementService statementService,
            ISelectStatement statement,
            ICompareElement compareElement,
            Dictionary<ContextAdderInfoType, object> infos)
        {
            AddInternInfoToField(statementService, statement, compareElement.Field1, infos);
            AddInternInfoToField(statementService, statement, compareElement.Field2, infos);
        }

        private static void AddInternInfoToField(IExtendedSqlStatementService statementService, ISelectStatement statement, object field, Dictionary<ContextAdderInfoType, object> infos)
        {
            // Only operands of this wrapper type match; an IExtendedCaseWhenThen operand without
            // the wrapper is not walked.
            ForSelectTemporary<IExtendedCaseWhenThen> caseWhenThen = field as ForSelectTemporary<IExtendedCaseWhenThen>;
            if (caseWhenThen != null)
            {
                CaseWhenThenContextAdder.AddInternInfo(statementService, statement, caseWhenThen.InnerElement, infos);
            }
        }
    }
}
