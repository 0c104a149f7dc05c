using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using System.Collections.Generic;
using Kernel = Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Adds the context information to the extended join.
    /// </summary>
    internal class ExtendedJoinContextAdder
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedJoinContextAdder"/> class.
        /// </summary>
        private ExtendedJoinContextAdder()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the context information to the statement.
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="statement">The statement.</param>
        /// <param name="join">The join.</param>
        /// <param name="infos">The info type and information.</param>
        public static void AddInternInfo(
            IExtendedSqlStatementService statementService,
            ISelectStatement statement,
            IExtendedJoin join,
            Dictionary<ContextAdderInfoType, object> infos)
        {
            // fill temporal data version change information
            if (infos.ContainsKey(ContextAdderInfoType.InsertedVersion) || infos.ContainsKey(ContextAdderInfoType.DeletedVersion))
            {
                // the infos dictionary contains a key for temporal data
                // the key is either 'ContextAdderInfoType.InsertedVersion' or 'ContextAdderInfoType.DeletedVersion' 
                ContextAdderInfoType? deletedOrInsertedVersionType = null;
                // Holds every entry except the version key, so the normal join handling below runs
                // without any version filtering.
                Dictionary<ContextAdderInfoType, object> infoContainerWithoutVersions = new Dictionary<ContextAdderInfoType, object>();
                
                // A single InsertedVersion or DeletedVersion entry is allowed; the guard fails as
                // soon as a second one is found.
                foreach (KeyValuePair<ContextAdderInfoType, object> pair in infos)
                {
                    if (pair.Key == ContextAdderInfoType.InsertedVersion || pair.Key == ContextAdderInfoType.DeletedVersion)
                    {
                        // there must be just one of them - either 'ContextAdderInfoType.InsertedVersion' or 'ContextAdderInfoType.DeletedVersion'
                        Guard.ArgumentMatchesCondition(!deletedOrInsertedVersionType.HasValue, "There must be either InsertedVersion or DeletedVersion, but never both of them!");
                        // Either key is remembered here, and its value is read later from the
                        // original infos.
                        deletedOrInsertedVersionType = pair.Key;
                    }
                    else
                    {
                        // copy all other key/value pairs to our dict without the version infromation
                        infoContainerWithoutVersions.Add(pair.Key, pair.Value);
                    }
                }
                // process the other informations (the ones which are not version specific)
                AddInternInfo(statementService, statement, join, infoContainerWithoutVersions);
                                
                // add the version information
                if (deletedOrInsertedVersionType.HasValue)
                {
                    // Passes the full infos, not the copy, because the version range and
                    // VersionStatement are read from it.
                    AddDeltaVersionInfo(statementService, statement, join, infos, deletedOrInsertedVersionType.Value);
                }
            }
            else
            {
                // Without version info, each join type decides which side receives its table
                // conditions in On; unknown join types are rejected.
                switch (join.JoinType)
                {
                    case JoinType.FullJoin:
                        AddInfoToFullJoin(statementService, statement, join, infos);
                        break;
                    case JoinType.InnerJoin:
                        AddInfoToInnerJoin(statementService, statement, join, infos);
                        break;
                    case JoinType.LeftJoin:
                        AddInfoToLeftJoin(statementService, statement, join, infos);
                        break;
                    case JoinType.RightJoin:
                        AddInfoToRightJoin(statementService, statement, join, infos);
                        break;
                    default:
                        throw new NotSupportedException(join.JoinType + " is not supported");
                }
            }

            // Runs in both branches, with the full infos including any version key, so conditions
            // inside On get the same context.
            if (join.On != null)
            {
                ConditionContextAdder.AddInternInfo(statementService, statement, join.On, infos);
            }
        }

        /// <summary>
        /// Adds all temporal data versions specific for a temporal data join.
        /// </summary>
        /// <param name="statementService">statement service</param>
        /// <param name="statement">select statement that has to be modified/enriched</param> 
        /// <param name="join">join with temporal data</param>
        /// <param name="infos">contextAdderInfo dictionary</param>
        /// <param name="versionInfoKey">specifies version info key, must be either 'DeletedVersion' or 'InsertedVersion'</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private static void AddDeltaVersionInfo(IExtendedSqlStatementService statementService, ISelectStatement statement, IExtendedJoin join, Dictionary<ContextAdderInfoType, object> infos, ContextAdderInfoType versionInfoKey)
        {
            // The version conditions are built from join.On and added back into it, so a join
            // whose On cannot be refreshed is rejected before anything changes.
            Guard.ArgumentNotNull(join, "join");

            if (RefreshableChecker.IsConditionRefreshable(join.On) == false)
            {
                // indicates that the statement cannot filled with version informations because it is not refreshable
                throw new StatementNotRefreshableException();
            }

            // The cast assumes every On condition also implements IHasInnerTables; if it does not,
            // an InvalidCastException is thrown.
            IList<ITable> usedTables = ((IHasInnerTables)join.On).InnerTables;
            
            // two conditions on the same table would cause 
            // wrong version infos in our version analysis - so delete double tables in list
            usedTables = ExtendedConditionCollection.RemoveDoubleTablesFromList(usedTables);

            // each table is examined as main table once
            IOrCondition subTableVersionList = statementService.CreateOrCondition();
            // Each table acts as main table once, and its AND group joins the OR only if it is a
            // versioned table or a subselect and a subtable asks for it. With tables A, B and C
            // this gives up to three groups: (A, B, C), (B, A, C) and (C, A, B).
            for (int mainTableIndex = 0; mainTableIndex < usedTables.Count; mainTableIndex++)
            {
                // A new AND group for each main table keeps the condition sets of different main
                // tables apart.
                IAndCondition versionConditions = statementService.CreateAndCondition();

                // Passing true makes a subselect count as the main table, even though it adds no
                // condition itself.
                if (TryAddVersionInfoToTable(statementService, usedTables[mainTableIndex], infos, versionConditions, true))
                {
                    // the subtables contribute their version conditions, too
                    bool subtableMustPreventRefresh = TryAddOldVersionInfoToSubTables(statementService, usedTables, mainTableIndex, infos, versionConditions, versionInfoKey);

                    // A subselect main table can reach this point with an empty group; empty
                    // groups are not added.
                    if (versionConditions.Count > 0)
                    {
                        // This flag comes only from the last subtable that was examined, as the
                        // loop overwrites it each time.
                        if (subtableMustPreventRefresh)
                        {
                            subTableVersionList.Add(versionConditions);
                        }
                    }
                }                
            }
            // toplevel version conditions are just valid, when there is really a condition added
            if (subTableVersionList.Count > 0)
            {
                // add the OR-condition to the join condition
                ((IAndCondition)join.On.And).Add(subTableVersionList);
            }

            // forward the version statement and the version info to the remaining data sources
            Dictionary<ContextAdderInfoType, object> newInfos = new Dictionary<ContextAdderInfoType, object>() { { ContextAdderInfoType.VersionStatement, infos[ContextAdderInfoType.VersionStatement] }, { versionInfoKey, infos[versionInfoKey] } };

            // filter out all tables and subselects
            IEnumerable<IDataSource> nonTableDatasources = join.InnerSources.Where(innersrc => { return !(innersrc is IExtendedTable) && !(innersrc is ISubSelectAsTable); });
            // Tables and subselects were handled through the On analysis above; only other sources
            // such as nested joins get only the version info forwarded.
            foreach (IDataSource usedDataSource in nonTableDatasources)
            {
                DataSourceContextAdder.AddInternInfo(statementService, statement, usedDataSource, newInfos);
            }
        }

        /// <summary>
        /// Adds all old/closed temporal data versions specific for a temporal data join.
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="usedTables">table list</param>
        /// <param name="mainTableIndex">index of the main table of this analysis</param>
        /// <param name="infos">contextAdderInfo dictionary</param>
        /// <param name="versionConditions">the target condition for adding version infos</param>
        /// <param name="versionInfoKey">version info key, must be 'InsertedVersion' or 'DeletedVersion'</param>
        /// <returns>indicatior if subtables cannot be version analysised and the version conditions contained nonfinalized formula  </returns>
        private static bool TryAddOldVersionInfoToSubTables(IExtendedSqlStatementService statementService, IList<ITable> usedTables, int mainTableIndex, Dictionary<ContextAdderInfoType, object> infos, IAndCondition versionConditions, ContextAdderInfoType versionInfoKey)
        {
            // This is overwritten for every subtable, so the result only reflects the last
            // subtable in the list.
            bool subtableMustPreventRefresh = false;
            Kernel.TemporalDataVersion versionInfo = null;

            // infos must contain versionInfoKey; a value that is not a TemporalDataVersionRange
            // throws below, and a missing key throws KeyNotFoundException.
            TemporalDataVersionRange versionRangeInfo = infos[versionInfoKey] as TemporalDataVersionRange;
            // Subtables are filtered by one bound of the range, not by the whole range: From for
            // inserted versions and To for deleted versions.
            if (versionRangeInfo != null)
            {
                // Any other key leaves versionInfo null, and null is then stored as the
                // FilterDataVersion.
                switch (versionInfoKey)
                {
                    case ContextAdderInfoType.InsertedVersion:
                        versionInfo = versionRangeInfo.From;
                        break;
                    case ContextAdderInfoType.DeletedVersion:
                        versionInfo = versionRangeInfo.To;
                        break;
                }

                // Subtables get only the VersionStatement and a single FilterDataVersion, so their
                // conditions select the state at that version instead of the delta.
                Dictionary<ContextAdderInfoType, object> newInfoContainer = new Dictionary<ContextAdderInfoType, object>()
                    {
                        { ContextAdderInfoType.VersionStatement,
                        infos[ContextAdderInfoType.VersionStatement] },
                        { ContextAdderInfoType.FilterDataVersion,
                        versionInfo }
                    };

                // The main table is skipped here because it already added its delta condition in
                // the caller.
                for (int processedTableIndex = 0; processedTableIndex < usedTables.Count; processedTableIndex++)
                {
                    // skip the main table, because we are only interessted in subtables with their version informations
                    if (processedTableIndex != mainTableIndex)
                    {
                        // Passing false means a subselect subtable reports no version condition,
                        // which triggers the deleted-version case below.
                        subtableMustPreventRefresh = TryAddVersionInfoToTable(statementService, usedTables[processedTableIndex], newInfoContainer, versionConditions, false);
                        
                        // special case for deleted version joins
                        if (!subtableMustPreventRefresh)
                        {
                            // no condition added -> subtable could not be version analysised
                            switch (versionInfoKey)
                            {
                                // For deleted versions, a subtable without a version condition
                                // still marks the group as one that must prevent refresh.
                                case ContextAdderInfoType.DeletedVersion:
                                    subtableMustPreventRefresh = true;
                                    break;
                                case ContextAdderInfoType.InsertedVersion:
                                    // no further action needed
                                    break;
                            }
                        }
                    }
                }

            }
            else
            {
                // This is reached when the value for versionInfoKey is missing or is not a range.
                throw new InvalidOperationException("versionInfo is not a VersionRange");
            }

            return subtableMustPreventRefresh;
        }

        /// <summary>
        /// Tries to add version specific information to a given version table.
        /// </summary>
        /// <param name="statementService">statement service</param>
        /// <param name="tableToCheck">the table which is examined</param>
        /// <param name="infos">the version info to add</param>
        /// <param name="targetConditions">store the version specific condition</param>
        /// <param name="resultForSubQueries">result returned if table is a subquery</param>
        /// <returns>indicator if version specific</returns>
        private static bool TryAddVersionInfoToTable(IExtendedSqlStatementService statementService, ITable tableToCheck, Dictionary<ContextAdderInfoType, object> infos, IAndCondition targetConditions, bool resultForSubQueries)
        {
            // In spite of its name, true means a version condition was added, or that a subselect
            // returned resultForSubQueries.
            bool versionInfoIsMissing = false;

            // in case of an extended table, proceed as usual
            IExtendedTable tableToCheckAsExtendedTable = tableToCheck as IExtendedTable;
            // Extended tables without a version, and sources that are neither tables nor
            // subselects, add nothing and return false.
            if (tableToCheckAsExtendedTable != null)
            {
                // we also have to handle normal extended tables with no version infos - we dont contrib any conditions here 
                if (tableToCheckAsExtendedTable.HasVersion)
                {
                    // each version condition is a sub condition of exactly one version-table statement
                    IConditionCollection versionConditionOfAssociatedTable = new ExtendedConditionCollection(statementService);

                    // Each versioned table gets its own collection, so its conditions form one
                    // subtree inside the AND group.
                    ExtendedTableContextAdder.AddInternInfo(statementService, versionConditionOfAssociatedTable.And, tableToCheckAsExtendedTable, infos);

                    // add one versioncondition of associated version table
                    targetConditions.Add(versionConditionOfAssociatedTable);

                    // Set only after the condition has been added to targetConditions.
                    versionInfoIsMissing = true;
                }
            }
            else
            {
                ISubSelectAsTable tableToCheckAsSubselect = tableToCheck as ISubSelectAsTable;
                if (tableToCheckAsSubselect != null)
                {
                    // A subselect adds no condition here; the caller decides what it counts as
                    // through resultForSubQueries.
                    versionInfoIsMissing = resultForSubQueries;
                }
            }

            return versionInfoIsMissing;
        }

        /// <summary>
        /// Generates context information for a normal sql inner join with regard to the version restictions
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="statement">The statement.</param>
        /// <param name="join">The join.</param>
        /// <param name="infos">The info type and information.</param>
        private static void AddInfoToInnerJoin(
            IExtendedSqlStatementService statementService,
            ISelectStatement statement,
            IExtendedJoin join,
            Dictionary<ContextAdderInfoType, object> infos)
        {
            // join[0] and join[1] are read as the left and right sources; a join needs at least
            // two.
            Guard.ArgumentNotNull(join, "join");

            // In an inner join, table conditions for both sides go into On, which still filters
            // rows the same way as conditions in Where.
            if (join[0] is IExtendedTable)
            {
                IExtendedTable tableLeft = (IExtendedTable)join[0];
                ExtendedTableContextAdder.AddInternInfo(statementService, join.On.And, tableLeft, infos);
            }
            else
            {
                // Sources that are not tables are walked with the outer statement, so their own
                // table conditions go to its Where.
                DataSourceContextAdder.AddInternInfo(statementService, statement, join[0], infos);
            }

            if (join[1] is IExtendedTable)
            {
                IExtendedTable tableRight = (IExtendedTable)join[1];
                ExtendedTableContextAdder.AddInternInfo(statementService, join.On.And, tableRight, infos);
            }
            else
            {
                DataSourceContextAdder.AddInternInfo(statementService, statement, join[1], infos);
            }
        }

        /// <summary>
        /// Generates context information for a normal sql left join with regard to the version restictions
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="statement">The statement.</param>
        /// <param name="join">The join.</param>
        /// <param name="infos">The info type and information.</param>
        private static void AddInfoToLeftJoin(
            IExtendedSqlStatementService statementService,
            ISelectStatement statement,
            IExtendedJoin join,
            Dictionary<ContextAdderInfoType, object> infos)
        {
            // In a left join the left side is always sent through DataSourceContextAdder, so a
            // left table gets its conditions in the statement's Where instead of in On.
            Guard.ArgumentNotNull(join, "join");

            // Conditions on the preserved left side cannot go into On, because that would keep
            // unmatched left rows instead of removing them.
            DataSourceContextAdder.AddInternInfo(statementService, statement, join[0], infos);

            // The right side can be filtered in On, which keeps the left rows that have no match.
            if (join[1] is IExtendedTable)
            {
                IExtendedTable tableRight = (IExtendedTable)join[1];
                ExtendedTableContextAdder.AddInternInfo(statementService, join.On.And, tableRight, infos);
            }
            else
            {
                DataSourceContextAdder.AddInternInfo(statementService, statement, join[1], infos);
            }
        }

        /// <summary>
        /// Generates context information for a normal sql right join with regard to the version restictions
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="statement">The statement.</param>
        /// <param name="join">The join.</param>
        /// <param name="infos">The info type and information.</param>
        private static void AddInfoToRightJoin(
            IExtendedSqlStatementService statementService,
            ISelectStatement statement,
            IExtendedJoin join,
            Dictionary<ContextAdderInfoType, object> infos)
        {
            // This mirrors the left join: the right side is preserved and the left side is
            // filtered in On.
            Guard.ArgumentNotNull(join, "join");

            if (join[0] is IExtendedTable)
            {
                IExtendedTable tableLeft = (IExtendedTable)join[0];
                ExtendedTableContextAdder.AddInternInfo(statementService, join.On.And, tableLeft, infos);
            }
            else
            {
                DataSourceContextAdder.AddInternInfo(statementService, statement, join[0], infos);
            }

            // The preserved right side always gets its conditions through DataSourceContextAdder,
            // so a right table's conditions go into Where.
            DataSourceContextAdder.AddInternInfo(statementService, statement, join[1], infos);
        }

        /// <summary>
        /// Generates context information for a normal sql full join with regard to the version restictions
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="statement">The statement.</param>
        /// <param name="join">The join.</param>
        /// <param name="infos">The info type and information.</param>
        private static void AddInfoToFullJoin(
            IExtendedSqlStatementService statementService,
            ISelectStatement statement,
            IExtendedJoin join,
            Dictionary<ContextAdderInfoType, object> infos)
        {
            // Unlike the other join types, this one walks every inner source instead of only
            // join[0] and join[1].
            Guard.ArgumentNotNull(join, "join");

            foreach (IDataSource source in join.InnerSources)
            {
                IExtendedTable table = source as IExtendedTable;
                if (table != null)
                {
                    // Both sides of a full join are preserved: in On the table conditions keep rows
                    // outside the context from being joined, and in Where they drop those rows, unless
                    // the table's side of the row is missing (its context field NULL).
                    ExtendedTableContextAdder.AddInternInfo(statementService, join.On.And, table, infos);
                    IAndCondition tableConditions = statementService.CreateAndCondition();
                    ExtendedTableContextAdder.AddInternInfo(statementService, tableConditions, table, infos);
                    ICompareElement first = tableConditions.Count > 0 ? tableConditions[0] as ICompareElement : null;
                    if (first != null && first.Field1 is IField)
                    {
                        IOrCondition conditionsOrMissing = statementService.CreateOrCondition();
                        conditionsOrMissing.Add(tableConditions);
                        conditionsOrMissing.Add(statementService.CreateIsNullCondition((IField)first.Field1, false));
                        statement.Where.And.Add(conditionsOrMissing);
                    }
                }
                else
                {
                    DataSourceContextAdder.AddInternInfo(statementService, statement, source, infos);
                }
            }
        }

        #endregion
    }
}
