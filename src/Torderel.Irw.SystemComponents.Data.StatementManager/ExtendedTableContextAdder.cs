/*
 * Turns a set of context entries, keyed by ContextAdderInfoType, into comparison elements appended
 * to an AND condition for one extended table. The dictionary overload first attaches the Context
 * entry to the table, then hands each entry to the single-entry overload, which picks one private
 * helper per key. The helpers read flags on the table (HasMdtId, HasVersion, IsKonsistenzRelevant,
 * HasGueltigkeit and others) to decide which columns are compared, and they build each comparison
 * through the statement service. The two version-range helpers first require a PARM table and
 * throw StatementNotRefreshableException before they add anything.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Holds only static methods; the private constructor keeps it from being instantiated.
    /// </summary>
    internal class ExtendedTableContextAdder
    {
        private ExtendedTableContextAdder() { }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "The casts happen in different cases.")]
        public static void AddInternInfo(IExtendedSqlStatementService statementService, IAndCondition targetAndCondition,
            IExtendedTable table, Dictionary<ContextAdderInfoType, object> infos )
        {
            Guard.ArgumentNotNull(targetAndCondition, "targetAndCondition");
            Guard.ArgumentNotNull(table, "table");

            // Dictionary enumeration order is not defined, so the context is attached before the
            // loop. Entries such as Ordnungsbegriff or Kost can then read Context even if they are
            // enumerated before the Context entry. A context already on the table is kept.
            if (infos.ContainsKey(ContextAdderInfoType.Context) && ((IExtendedDataSource)table).Context == null)
            {
                ((IExtendedDataSource)table).Context = infos[ContextAdderInfoType.Context] as Torderel.Irw.Kernel.Context;
            }

            foreach (KeyValuePair<ContextAdderInfoType, object> pair in infos)
            {
                // The Context entry is dispatched again here, but the single-entry overload leaves
                // it alone because Context is no longer null.
                AddInternInfo(statementService, targetAndCondition, table, pair);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "The casts happen in different cases.")]
        public static void AddInternInfo(IExtendedSqlStatementService statementService, IAndCondition targetAndCondition,
            IExtendedTable table, KeyValuePair<ContextAdderInfoType, object> info)
        {
            Guard.ArgumentNotNull(targetAndCondition, "targetAndCondition");
            Guard.ArgumentNotNull(table, "table");

            switch (info.Key)
            {
                // Only fills an empty Context. A value that is not a Kernel Context becomes null
                // through the as-cast, which leaves the table without a context.
                case ContextAdderInfoType.Context:
                    if (((IExtendedDataSource)table).Context == null)
                    {
                        ((IExtendedDataSource) table).Context = info.Value as Torderel.Irw.Kernel.Context;
                    }
                    break;
                case ContextAdderInfoType.Ordnungsbegriff:
                    AddOrdnungsbegriffInfo(statementService, targetAndCondition, table);
                    break;

                case ContextAdderInfoType.Kost:
                    AddKostInfo(statementService, targetAndCondition, table);
                    break;

                case ContextAdderInfoType.CurrentVersion:
                    AddCurrentVersionInfo(statementService, targetAndCondition, table);
                    break;
                    //user registered for old version info
                case ContextAdderInfoType.OldVersion:
                    // A table that is not consistency-relevant gets the current-version filter
                    // instead of a point-in-time filter.
                    if (table.IsKonsistenzRelevant)
                    {
                        // A TemporalDataVersion passed with the entry takes precedence; any other
                        // value falls back to the version held by the table's context.
                        TemporalDataVersion versionInfo = (info.Value as TemporalDataVersion); 
                        if(versionInfo != null)
                            AddOldVersionInfo(statementService, targetAndCondition, table, versionInfo);
                        else
                            AddOldVersionInfo(statementService, targetAndCondition, table, ((IExtendedDataSource) table).Context.TemporalDataVersion);
                    }
                    else
                    {
                        AddCurrentVersionInfo(statementService, targetAndCondition, table);
                    }
                    break;
                    //user registered for joint information of a range from between old and the new. In this case
                    //we usually need to lookf for entries which are deleted in the of the ranges
                case ContextAdderInfoType.DeletedVersion:
                    AddDeletedVersionInfo(statementService, targetAndCondition, table, info.Value as TemporalDataVersionRange);
                    break;
                    //user registered for joint information of a range from between old and the new.
                    //In this case new entries are looked for
                case ContextAdderInfoType.JointVersion:
                    AddInsertedVersionInfo(statementService, targetAndCondition, table, info.Value as TemporalDataVersionRange);
                    break;

                case ContextAdderInfoType.Stichtag:
                    AddStichtagInfo(statementService,targetAndCondition,table, info.Value);
                    break;
                // Unknown keys fail loudly instead of silently adding no filter.
                default:
                    throw new System.NotSupportedException(info.Key + " is not supported");
            }
        }

        /// <summary>
        /// Restricts rows to the context's MdtId, WjBegin (column WJ) and WjId, each only if the
        /// table has that column. It adds nothing when the table has no context.
        /// </summary>
        private static void AddOrdnungsbegriffInfo(IExtendedSqlStatementService statementService, IAndCondition targetAndCondition, 
            IExtendedTable table)
        {
            Guard.ArgumentNotNull(targetAndCondition, "targetAndCondition");
            Guard.ArgumentNotNull(table, "table");

            if (((IExtendedDataSource) table).Context != null)
            {
                if (table.HasMdtId)
                {
                    IField mdtIdField = table.CreateField("MdtId", string.Empty);
                    // MdtId and WJ are built as CompareElementNoParam, while WjId below goes
                    // through statementService.CreateCompareElement.
                    ICompareElement compareElementMdt = new CompareElementNoParam(statementService, mdtIdField, 
                                                                    ((IExtendedDataSource) table).Context.MdtId, CompareType.Equal);
                    targetAndCondition.Add(compareElementMdt);
                }
                if (table.HasWjBegin)
                {
                    IField wJField = table.CreateField("WJ", string.Empty);
                    ICompareElement compareElementWj = new CompareElementNoParam(statementService, wJField, 
                                                                  ((IExtendedDataSource) table).Context.WjBegin, CompareType.Equal);
                    targetAndCondition.Add(compareElementWj);
                }
                if (table.HasWjId)
                {
                    IField wJIdField = table.CreateField("WjId", string.Empty);
                    ICompareElement compareElement = statementService.CreateCompareElement(wJIdField,
                                                                ((IExtendedDataSource) table).Context.WjId, CompareType.Equal);
                    targetAndCondition.Add(compareElement);
                }
            }
        }

        /// <summary>
        /// Adds KostSystemNr = Context.KostSystemId when the table has a cost system column and a
        /// context is attached; otherwise it adds nothing.
        /// </summary>
        private static void AddKostInfo(IExtendedSqlStatementService statementService, IAndCondition targetAndCondition, IExtendedTable table)
        {
            Guard.ArgumentNotNull(targetAndCondition, "targetAndCondition");
            Guard.ArgumentNotNull(table, "table");

            if (((IExtendedDataSource) table).Context != null)
            {
                if (table.HasKostSystem)
                {
                    IField kostSystemIdField = table.CreateField("KostSystemNr", string.Empty);
                    ICompareElement compareElementKostSys = statementService.CreateCompareElement(kostSystemIdField,
                                                                          ((IExtendedDataSource) table).Context.KostSystemId,
                                                                          CompareType.Equal);
                    targetAndCondition.Add(compareElementKostSys);
                }
            }
        }

        /// <summary>
        /// Keeps only rows whose DelVersion equals DataAccessConstants.MaxDelVersionValue. Tables
        /// without version columns get no filter.
        /// </summary>
        private static void AddCurrentVersionInfo(IExtendedSqlStatementService statementService, IAndCondition targetAndCondition, 
                                                  IExtendedTable table)
        {
            Guard.ArgumentNotNull(targetAndCondition, "targetAndCondition");
            Guard.ArgumentNotNull(table, "table");

            if (table.HasVersion == true)
            {
                    IField deleteVersion = table.CreateField("DelVersion", string.Empty);
                    ICompareElement compareElementDel = statementService.CreateCompareElementNoParam(deleteVersion, DataAccessConstants.MaxDelVersionValue, CompareType.Equal);

                    targetAndCondition.Add(compareElementDel);
            }
        }

        /// <summary>
        /// Filter for the JointVersion entry, which looks for rows inserted between
        /// versionInfo.From and versionInfo.To. The columns compared depend on whether From and To
        /// differ and on IsKonsistenzRelevant.
        /// </summary>
        private static void AddInsertedVersionInfo(IExtendedSqlStatementService statementService, IAndCondition targetAndCondition,
                                                  IExtendedTable table, TemporalDataVersionRange versionInfo)
        {
            Guard.ArgumentNotNull(targetAndCondition, "targetAndCondition");
            Guard.ArgumentNotNull(table, "table");
            Guard.ArgumentNotNull(versionInfo, "versionInfo");

            // Only PARM tables pass; any other table type throws before a field is created.
            if (!RefreshableChecker.IsTableRefreshable(table))
                throw new StatementNotRefreshableException();

            if (table.HasVersion == true)
            {
                IField deleteVersion = table.CreateField("DelVersion", string.Empty);
                IField insertVersion = table.CreateField("InsVersion", string.Empty);

                // Example with From=3, To=8 on a consistency-relevant table: InsVersion > 3,
                // InsVersion <= 8 and DelVersion > 8. A row inserted at 5 and deleted at 10
                // matches, and a row inserted at 5 and deleted at 7 does not.
                if (versionInfo.From.TransactionNumber != versionInfo.To.TransactionNumber)
                {
                    // Vorversion von Version-From ist aktuell
                    // ==> InsVersion Version-From bis Version-To neuer Eintrag
                    ICompareElement compareElementInsGe = statementService.CreateCompareElement(insertVersion, versionInfo.From.TransactionNumber, CompareType.Greater);
                    targetAndCondition.Add(compareElementInsGe);

                    if (table.IsKonsistenzRelevant)
                    {
                        // Bei Vergleichspunkt Vergangenheit muss auch vorher gelöschtes ausgegliedert werden
                        // werden
                        ICompareElement compareElementInsLt = statementService.CreateCompareElement(insertVersion, versionInfo.To.TransactionNumber, CompareType.LessEqual);
                        targetAndCondition.Add(compareElementInsLt);

                        // a) bei konsistenzrelevanten sind diese Verschwunden bzw. Änderung
                        ICompareElement compareElementDelLt = statementService.CreateCompareElement(deleteVersion, versionInfo.To.TransactionNumber, CompareType.Greater);
                        targetAndCondition.Add(compareElementDelLt);
                    }
                    else
                    {
                        // Non-consistency-relevant tables: InsVersion > From is still kept from
                        // above, and the range end is replaced by the MaxDelVersionValue bounds.
                        ICompareElement compareElementIns = statementService.CreateCompareElementNoParam(insertVersion, DataAccessConstants.MaxDelVersionValue, CompareType.LessEqual);
                        targetAndCondition.Add(compareElementIns);
                        ICompareElement compareElementDel = statementService.CreateCompareElementNoParam(deleteVersion, DataAccessConstants.MaxDelVersionValue, CompareType.Equal);
                        targetAndCondition.Add(compareElementDel);
                    }
                }
                else
                {
                    // Einträge der Version From und To unterscheiden sich nicht
                    if (table.IsKonsistenzRelevant)
                    {
                        // With an empty range (From equal to To), only rows inserted exactly at
                        // that transaction number match.
                        ICompareElement compareElementIns = statementService.CreateCompareElement(insertVersion, versionInfo.From.TransactionNumber, CompareType.Equal);
                        targetAndCondition.Add(compareElementIns);
                    }
                    else
                    {
                        ICompareElement compareElementIns = statementService.CreateCompareElementNoParam(insertVersion, 
                                                                                DataAccessConstants.MaxDelVersionValue, CompareType.LessEqual);
                        targetAndCondition.Add(compareElementIns);
                        // The Greater comparison against MaxDelVersionValue differs from the Equal
                        // comparison used in the From != To branch.
                        ICompareElement compareElementDel = statementService.CreateCompareElementNoParam(deleteVersion, 
                                                                                DataAccessConstants.MaxDelVersionValue, CompareType.Greater);
                        targetAndCondition.Add(compareElementDel);
                    }

                   
                }

            }
        }

        /// <summary>
        /// Filter for the DeletedVersion entry, which selects rows that existed at versionInfo.From
        /// and were deleted after it. It has the same PARM-only precondition as the
        /// inserted-version filter.
        /// </summary>
        private static void AddDeletedVersionInfo(IExtendedSqlStatementService statementService, IAndCondition targetAndCondition, 
                                                  IExtendedTable table, TemporalDataVersionRange versionInfo)
        {
            Guard.ArgumentNotNull(targetAndCondition, "targetAndCondition");
            Guard.ArgumentNotNull(table, "table");
            Guard.ArgumentNotNull(versionInfo, "versionInfo");

            if (!RefreshableChecker.IsTableRefreshable(table))
                throw new StatementNotRefreshableException();

            if (table.HasVersion == true)
            {
                IField deleteVersion = table.CreateField("DelVersion", string.Empty);
                
                if (versionInfo.From.TransactionNumber != versionInfo.To.TransactionNumber)
                {
                    // InsVersion is only needed when the range is non-empty, so it is created
                    // inside this branch.
                    IField insertVersion = table.CreateField("InsVersion", string.Empty);
                    // Vorversion von Version-From ist aktuell
                    // ==> Löschung Version-From bis Version-To vergleichen
                    ICompareElement compareElementInsLe = statementService.CreateCompareElement(insertVersion, versionInfo.From.TransactionNumber, CompareType.LessEqual);
                    targetAndCondition.Add(compareElementInsLe);

                    ICompareElement compareElementDelGe = statementService.CreateCompareElement(deleteVersion, versionInfo.From.TransactionNumber, CompareType.Greater);
                    targetAndCondition.Add(compareElementDelGe);

                    if (table.IsKonsistenzRelevant)
                    {
                        ICompareElement compareElementDelLe = statementService.CreateCompareElement(deleteVersion, versionInfo.To.TransactionNumber, CompareType.LessEqual);
                        targetAndCondition.Add(compareElementDelLe);
                    }
                    else
                    {
                        // Without consistency relevance, the upper bound is any DelVersion below
                        // MaxDelVersionValue, not To.
                        ICompareElement compareElementDel = statementService.CreateCompareElementNoParam(deleteVersion, DataAccessConstants.MaxDelVersionValue, CompareType.Less);
                        targetAndCondition.Add(compareElementDel);
                    }
                }
                else
                {
                    // Einträge der Version From und To unterscheiden sich nicht
                    if (table.IsKonsistenzRelevant)
                    {
                        // With From equal to To, consistency-relevant tables match rows deleted
                        // exactly at that transaction number.
                        ICompareElement compareElementDel = statementService.CreateCompareElement(deleteVersion, versionInfo.From.TransactionNumber, CompareType.Equal);
                        targetAndCondition.Add(compareElementDel);
                    }
                    else
                    {
                        ICompareElement compareElementDel = statementService.CreateCompareElementNoParam(deleteVersion, DataAccessConstants.MaxDelVersionValue, CompareType.Less);
                        targetAndCondition.Add(compareElementDel);
                    }
                }

            }
        }

        /// <summary>
        /// Selects the rows alive at infoValue's transaction number T: InsVersion &lt;= T and
        /// DelVersion &gt; T. For T=7, a row inserted at 5 and deleted at 9 matches, while a row
        /// deleted at 7 does not. infoValue is not checked for null here.
        /// </summary>
        private static void AddOldVersionInfo(IExtendedSqlStatementService statementService, IAndCondition targetAndCondition, 
                                              IExtendedTable table, TemporalDataVersion infoValue)
        {
            Guard.ArgumentNotNull(targetAndCondition, "targetAndCondition");
            Guard.ArgumentNotNull(table, "table");


            if (table.HasVersion == true)
            {
                IField insertVersion = table.CreateField("InsVersion", string.Empty);
                ICompareElement compareElementIns = statementService.CreateCompareElement(insertVersion, infoValue.TransactionNumber, CompareType.LessEqual);
                targetAndCondition.Add(compareElementIns);
                IField deleteVersion = table.CreateField("DelVersion", string.Empty);
                ICompareElement compareElementDel = statementService.CreateCompareElement(deleteVersion, infoValue.TransactionNumber, CompareType.Greater);
                targetAndCondition.Add(compareElementDel);
            }
        }

        /// <summary>
        /// Restricts rows whose DatumVon/DatumBis validity span overlaps the requested day or
        /// range. Tables without HasGueltigkeit get no filter.
        /// </summary>
        private static void AddStichtagInfo(IExtendedSqlStatementService statementService, IAndCondition targetAndCondition, 
                                            IExtendedTable table, object date)
        {
            Guard.ArgumentNotNull(targetAndCondition, "targetAndCondition");
            Guard.ArgumentNotNull(table, "table");
            Guard.ArgumentMatchesCondition(date != null, "date");

            if (table.HasGueltigkeit == true)
            {
                int dateFrom, dateTo;

                // An int[] gives a range: element 0 is the start and element 1 is the end. A
                // single int is treated as a one-day range. Any other type throws
                // InvalidOperationException.
                int[] dates = date as int[];
                if (dates != null)
                {
                    dateFrom = dates[0];
                    dateTo = dates[1];
                }
                else if (date is int)
                {
                    dateFrom = dateTo = (int)date;
                }
                else
                {
                    throw new System.InvalidOperationException("date is not int");   
                }

                IField fieldDatumVon = table.CreateField("DatumVon", string.Empty);
                IField fieldDatumBis = table.CreateField("DatumBis", string.Empty);

                // Overlap test: a row is kept when DatumVon <= dateTo and DatumBis >= dateFrom.
                // For dates {5, 9}, a row valid 3..6 matches and a row valid 10..12 does not.
                ICompareElement compareElementLe = statementService.CreateCompareElement(fieldDatumVon, dateTo, CompareType.LessEqual);
                targetAndCondition.Add(compareElementLe);

                ICompareElement compareElementGe = statementService.CreateCompareElement(fieldDatumBis, dateFrom, CompareType.GreaterEqual);
                targetAndCondition.Add(compareElementGe);
            }
        }
    }
}
