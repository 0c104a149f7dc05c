/*
 * Walks a select statement and passes the context entries to every part that can take them. Nested
 * selects in the select list are handled recursively. Data sources in the select list,
 * case-when-then fields, the From source, the Where condition and any EXCEPT statement are each
 * passed on, the first three to their own adders.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    internal class StatementContextAdder
    {
        private StatementContextAdder() { }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification="Guard validates")]
        public static void AddInternInfo(IExtendedSqlStatementService statementService, ISelectStatement statement, Dictionary<ContextAdderInfoType, object> infos)
        {
            Guard.ArgumentNotNull(statement, "statement");

            // Nested select statements are processed with themselves as the statement, so their
            // own From and Where get filtered too.
            IList<ISelectStatement> selStatements = statement.SelectFields.GetItems<ISelectStatement>();

            foreach (ISelectStatement selStmt in selStatements)
            {
                StatementContextAdder.AddInternInfo(statementService, selStmt, infos);
            }

            IList<IDataSource> dataSources = statement.SelectFields.GetItems<IDataSource>();

            foreach (IDataSource dataSource in dataSources)
            {
                // Data sources found in the select list receive the enclosing statement, not a
                // nested one.
                DataSourceContextAdder.AddInternInfo(statementService, statement, dataSource, infos);
            }

            IList<ForSelectTemporary<IExtendedCaseWhenThen> > caseWhenThenFields = statement.SelectFields.GetItems<ForSelectTemporary<IExtendedCaseWhenThen>>();

            foreach (ForSelectTemporary<IExtendedCaseWhenThen> caseWhenThen in caseWhenThenFields)
            {
                CaseWhenThenContextAdder.AddInternInfo(statementService, statement, caseWhenThen.InnerElement, infos);
            }        
            
            if (statement.From != null)
            {
                DataSourceContextAdder.AddInternInfo(statementService, statement, statement.From, infos);
            }

            // Where is passed even when it is null; the condition adder receives it as it stands.
            ConditionContextAdder.AddInternInfo(statementService, statement, statement.Where, infos);

            IExtendedSelectStatement extendedSelectStatement = statement as IExtendedSelectStatement;

            if (extendedSelectStatement != null &&
                extendedSelectStatement.Except != null)
            {
                // The excepted statement gets the same entries, so both sides of the EXCEPT are
                // filtered the same way.
                AddInternInfo(statementService, extendedSelectStatement.Except.ExceptedStatement, infos);
            }
        }
    }
}
