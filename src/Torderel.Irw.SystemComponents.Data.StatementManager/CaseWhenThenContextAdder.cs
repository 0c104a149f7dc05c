/*
 * Walks every part of a CASE expression (the tested field, each WHEN and THEN value, and the ELSE
 * value). Any sub-select found there goes to the statement context adder, and nested CASE
 * expressions are walked by recursion with the same info dictionary.
 */
namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    using System.Collections.Generic;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Irw.SystemComponents.Data.Interface;

    internal class CaseWhenThenContextAdder
    {
        public static void AddInternInfo(
            IExtendedSqlStatementService statementService,
            ISelectStatement statement,
            IExtendedCaseWhenThen caseWhenThen,
            Dictionary<ContextAdderInfoType, object> infos)
        {
            AddInternInfo(statementService, statement, infos, caseWhenThen.Field);

            foreach (IWhenThen whenThen in caseWhenThen.WhenThen)
            {
                AddInternInfo(statementService, statement, infos, whenThen.When);
                AddInternInfo(statementService, statement, infos, whenThen.Then);
            }

            AddInternInfo(statementService, statement, infos, caseWhenThen.Otherwise);
        }

        /// <summary>
        /// This overload takes the part last and the public one takes the case element before the
        /// dictionary, which is how the call below reaches the public overload again. Parts that
        /// are neither a select nor a CASE, including null ones, are ignored. Both checks run, so a
        /// part implementing both interfaces is handled both ways.
        /// </summary>
        private static void AddInternInfo(
            IExtendedSqlStatementService statementService,
            ISelectStatement statement,
            Dictionary<ContextAdderInfoType, object> infos,
            object objectToCheck)
        {
            ISelectStatement selectStatement = objectToCheck as ISelectStatement;
            if (selectStatement != null)
            {
                StatementContextAdder.AddInternInfo(statementService, selectStatement, infos);
            }

            IExtendedCaseWhenThen extendedCaseWhenThen = objectToCheck as IExtendedCaseWhenThen;
            if (extendedCaseWhenThen != null)
            {
                AddInternInfo(statementService, statement, extendedCaseWhenThen, infos);
            }
        }
    }
}
