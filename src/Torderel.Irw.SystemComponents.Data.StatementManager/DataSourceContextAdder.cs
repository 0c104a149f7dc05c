using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Adds the context information to the datasource.
    /// </summary>
    internal class DataSourceContextAdder
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceContextAdder"/> class
        /// </summary>
        private DataSourceContextAdder()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the context information to the condition.
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="statement">The statement.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="infos">The info type and information.</param>
        public static void AddInternInfo(
            IExtendedSqlStatementService statementService,
            ISelectStatement statement,
            IDataSource dataSource,
            Dictionary<ContextAdderInfoType, object> infos)
        {
            // Only statement and dataSource are checked here; statementService and infos are
            // passed on unchecked, so a null infos fails further down.
            Guard.ArgumentNotNull(statement, "statement");
            Guard.ArgumentNotNull(dataSource, "dataSource");

            // A subselect's statements are processed on their own, each against its own Where,
            // rather than through the outer statement.
            if (dataSource is ISubSelectAsTable)
            {
                ISubSelectAsTable selectFromSubSelect = (ISubSelectAsTable)dataSource;
                foreach (ISelectStatement subSelect in selectFromSubSelect.Statements)
                {
                    // A subselect without a From has no sources to walk, so it gets no context
                    // information.
                    if (subSelect.From != null)
                    {
                        StatementContextAdder.AddInternInfo(statementService, subSelect, infos);
                    }
                }
            }
            else if (dataSource is IExtendedJoin)
            {
                // A join handles its own inner sources, so it is not walked again in the else
                // branch below.
                ExtendedJoinContextAdder.AddInternInfo(statementService, statement, (IExtendedJoin)dataSource, infos);
            }
            else
            {
                // Plain sources such as nested groupings are walked recursively with the same
                // statement and infos. A table or function names itself as its inner source, so
                // it is not walked again.
                foreach (IDataSource innerDataSource in dataSource.InnerSources)
                {
                    if (!ReferenceEquals(innerDataSource, dataSource))
                    {
                        AddInternInfo(statementService, statement, innerDataSource, infos);
                    }
                }
            }

            // This check runs after the branches above, so a table that also exposes inner sources
            // gets its conditions after those of its inner sources.
            if (dataSource is IExtendedTable)
            {
                // Table conditions go into the outer statement's Where, unlike join tables, which
                // receive them in the join's On.
                ExtendedTableContextAdder.AddInternInfo(
                    statementService, statement.Where.And, (IExtendedTable)dataSource, infos);
            }

            if (dataSource is IExtendedFunctionSource)
            {
                FunctionSourceContextAdder.AddInternInfo(
                    statement, (IExtendedFunctionSource)dataSource, infos);
            }
        }

        #endregion
    }
}
