/*
 * Reads a page of rows positioned around a given starting row, using its sort and primary-key
 * values rather than an offset. ReadWithStartingRow checks the parameters and takes its base
 * statement from the filter or the given statement. It takes key fields from the parameters, or
 * from table metadata when none are given, and copies all of this into a new parameter object.
 * ReadWithStartingRowIntern passes that object to CreateStatementWithStartingRow, which clones the
 * statement, sets Top, adds a nested OR/AND condition that compares each ordering field with the
 * starting row, and appends missing key sort fields. The data access service then runs the built
 * statement. The metadata service is found through a manager that is fetched lazily from the work
 * item's services.
 */
using System;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business {
    /// <summary>
    /// Class to read a list containing the surrounding rows of the given starting row
    /// </summary>
    internal class StartingRowReader {
        /// <summary>
        /// Creates the conditions, compare elements and filter statements; it is also handed to the
        /// static CreateStatementFromFilter.
        /// </summary>
        readonly IExtendedSqlStatementService statementService;
        readonly IDataAccessService dataAccess;
        readonly WorkItem workItem;
    
        /// <summary>
        ///   Creates a new starting row reader.
        /// </summary>
        /// <param name="statementService">The statement service to create specific statements.</param>
        /// <param name="dataAccess">The data access to read database values.</param>
        /// <param name="workItem">The current workItem.</param>
        public StartingRowReader(IExtendedSqlStatementService statementService, IDataAccessService dataAccess, WorkItem workItem) {
            // All three dependencies are required, and a null one fails the guard before any field
            // is assigned.
            Guard.ArgumentNotNull(statementService, "statementService");
            Guard.ArgumentNotNull(dataAccess, "dataAccess");
            Guard.ArgumentNotNull(workItem, "workItem");
            this.statementService = statementService;
            this.dataAccess = dataAccess;
            this.workItem = workItem;
        }
    
        /// <summary>
        ///   Gets the specific implementation manager <see cref="ISpecificImplementationManager"/>, which implements a Property
        /// </summary>
        /// <value>The SpecificImplementationManager</value>
        ISpecificImplementationManager SpecificImplementationManager {
            // Looked up once on first access and cached; if the lookup yields null, the next
            // access tries again because the ?? sees null again.
            get { return useOnlyInSpecificImplementationManagerProperty ?? (useOnlyInSpecificImplementationManagerProperty = workItem.Services.Get<ISpecificImplementationManager>()); }
        }
        ISpecificImplementationManager useOnlyInSpecificImplementationManagerProperty;
    
        /// <summary>
        ///   Gets the specific service <see cref="IMetaDataSpecificService"/> using implementation manager
        /// </summary>
        /// <param name="dbInfo">The Database Info.</param>
        /// <returns>IMetaDataSpecificService</returns>
        public IMetaDataSpecificService MetadataSpecificService(IDatabaseInfo dbInfo) {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            // The implementation is chosen by the database info's component name together with the
            // interface type; the as cast gives null when the instance is of another type, and
            // IsDatabaseNullableField then falls back to treating the column as nullable.
            return SpecificImplementationManager.GetInstance(new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService))) as IMetaDataSpecificService;
        }
    
        /// <summary>
        /// Reads a list containing the surrounding rows plus the starting row itself.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <typeparam name="T">the list type</typeparam>
        /// <param name="param">The parameters of the statement</param>
        /// <param name="cancelManager">The optional cancelManager</param>
        /// <returns>a list with the data</returns>
        public T ReadWithStartingRow<T>(Context context, StartingRowParams param, ICancelManager cancelManager) where T : IBaseList {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");
            // Only the forward and backward directions are mapped to compare types; an
            // undefined direction is rejected here.
            Guard.ArgumentMatchesCondition((param.Direction != Direction.Undefined), "param.Direction");
            // At least one source is needed; when both are set, the filter is used and
            // param.Statement is ignored.
            Guard.ArgumentMatchesCondition((param.Filter != null || param.Statement != null), "param.Filter or param.Statement must be set!");
            IExtendedSelectStatement baseStatement = param.Statement;
            if (param.Filter != null) {
                baseStatement = CreateStatementFromFilter<T>(context.DatabaseInfo, statementService, param.Filter);
            }
            StringSortInfoCollection primKeyFields = param.PrimKeyFields;
            // An empty key list falls back to the table's metadata keys; ReadPrimKeysFromMetadata
            // fails its guard if only technical key fields exist.
            if (param.PrimKeyFields.Count == 0) {
                primKeyFields = ReadPrimKeysFromMetadata<T>(context.DatabaseInfo);
            }
            // A fresh parameter object carries the derived statement and keys, so the caller's
            // param keeps its own Statement and PrimKeyFields.
            StartingRowParams tmpParam = new StartingRowParams {
                Statement = baseStatement,
                StartingRow = param.StartingRow,
                CountRowsToRead = param.CountRowsToRead,
                ListInfo = param.ListInfo
            };
            // The keys are copied one by one into the new object's own collection.
            foreach (StringSortInfo si in primKeyFields) {
                tmpParam.PrimKeyFields.Add(si);
            }
            tmpParam.Direction = param.Direction;
            tmpParam.IncludeStartingRow = param.IncludeStartingRow;
            return ReadWithStartingRowIntern<T>(context, tmpParam, cancelManager);
        }
    
        /// <summary>
        /// Creates the statement to read a list containing the surrounding rows plus the starting row itself.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <typeparam name="T">the list type</typeparam>
        /// <param name="param">The parameters of the statement</param>
        /// <returns>the CreateStatementWithStartingRow</returns>
        public IExtendedSelectStatement CreateStatementWithStartingRow<T>(Context context, StartingRowParams param) where T : IBaseList {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");
            Guard.ArgumentNotNull(param.Statement, "param.Statement");
            // Top is later overwritten with the row count, so the incoming statement must not
            // already set it; zero or negative counts fail the guard.
            if (param.CountRowsToRead != null) {
                Guard.ArgumentMatchesCondition(param.Statement.Top == 0, "Top must not be set");
                Guard.ArgumentMatchesCondition((param.CountRowsToRead.Value > 0), "CountRowsToRead - Negative values are not supported");
            }
            // build statement with primary keys and select fields
            IExtendedSelectStatement readStatement = param.Statement.Clone();
            if (param.CountRowsToRead != null) {
                readStatement.Top = param.CountRowsToRead.Value;
            }
            // where clause for starting row
            if (param.StartingRow != null) {
                // The comparison key is the statement's sort fields followed by any primary key
                // not already among them, so rows are ordered uniquely and every row lies on one
                // side of the starting row.
                StringSortInfoCollection newSortFields = new StringSortInfoCollection();
                // Add existing sort fields
                foreach (ISortField sortField in param.Statement.SortFields) {
                    newSortFields.Add(new StringSortInfo(sortField.Field.OutputName, sortField.SortOrder, true));
                }
                // ... and missing primary key fields
                foreach (StringSortInfo sortField in param.PrimKeyFields) {
                    if (!newSortFields.ContainsValue(sortField.Value)) {
                        newSortFields.Add(sortField);
                    }
                }
                // last sort field
                int i = newSortFields.Count - 1;
                StringSortInfo currentSortField = newSortFields[i];
                IForSelect field = readStatement.SelectFields.GetItemByOutputName(currentSortField.Value);
                // Only the innermost comparison honours IncludeStartingRow, because only a row
                // equal on every earlier field can be the starting row itself.
                ICondition cond = CreateSortFieldComparison<T>(context, param, currentSortField, field, param.IncludeStartingRow);
                i--;
                for (; i >= 0; i--) {
                    currentSortField = newSortFields[i];
                    IAndCondition andCondition = statementService.CreateAndCondition();
                    field = readStatement.SelectFields.GetItemByOutputName(currentSortField.Value);
                    // and "pk = starting row pk" condition
                    if (param.StartingRow[currentSortField.Value] != null) {
                        andCondition.Add(statementService.CreateCompareElement(field, param.StartingRow[currentSortField.Value], CompareType.Equal));
                    } else {
                        andCondition.Add(statementService.CreateIsNullCondition(field, false));
                    }
                    if (cond != null) {
                        andCondition.Add(cond);
                    }
                    // do the or stuff:
                    IOrCondition orCondition = statementService.CreateOrCondition();
                    orCondition.Add(andCondition);
                    // The outer fields always use the strict comparison, so a row beyond the
                    // starting row on this field qualifies whatever its later fields hold.
                    orCondition.Add(CreateSortFieldComparison<T>(context, param, currentSortField, field, false));
                    cond = orCondition;
                }
                // add the condition to the where clause
                readStatement.Where.And.Add(cond);
            }
            // add missing primary keys
            foreach (StringSortInfo si in param.PrimKeyFields) {
                bool found = false;
                foreach (ISortField sortField in readStatement.SortFields) {
                    // found is reassigned on every iteration, and break keeps it true once a match
                    // is seen.
                    found = sortField.Field.OutputName == si.Value;
                    if (found) {
                        break;
                    }
                }
                if (!found) {
                    IField primaryKeyField = readStatement.SelectFields.GetFieldByOutputName(si.Value);
                    if (primaryKeyField != null) {
                        readStatement.SortFields.Add(primaryKeyField.AsSortField(si.SortOrder));
                    }
                }
            }
    
            return readStatement;
        }
    
        ICondition CreateSortFieldComparison<T>(Context context, StartingRowParams param, StringSortInfo currentSortField, IForSelect field, bool includeStartingRow) where T : IBaseList {
            // With a null starting value no comparison operator applies, and the null condition
            // with flag true is returned instead.
            CompareType ct = CreateStartingRowCompareType(currentSortField.SortOrder, param.Direction, includeStartingRow);
            var value = param.StartingRow[currentSortField.Value];
            if (value != null) {
                ICondition startingRowCond = statementService.CreateCompareElement(field, value, ct);
                // A nullable column gets an extra null branch beside a Less or LessEqual compare,
                // so rows that hold null in that column also fall on that side of the starting
                // row.
                if ((ct == CompareType.Less || ct == CompareType.LessEqual) && IsDatabaseNullableField<T>(context, currentSortField.Value)) {
                    var orcond = statementService.CreateOrCondition();
                    orcond.Add(startingRowCond);
                    orcond.Add(statementService.CreateIsNullCondition(field, false));
                    startingRowCond = orcond;
                }
                return startingRowCond;
            }
            return statementService.CreateIsNullCondition(field, true);
        }
    
        /// <summary>
        /// Returns true when the metadata service, the table or the column is missing, so the null
        /// branch is added rather than left out.
        /// </summary>
        bool IsDatabaseNullableField<T>(Context context, string column) where T : IBaseList {
            bool isNullable = true;
            IMetaDataSpecificService svcMeta = MetadataSpecificService(context.DatabaseInfo);
            if (svcMeta != null) {
                ITableData table = svcMeta.Table<T>();
                if (table != null) {
                    IFieldData fld = table[column];
                    if (fld != null) {
                        isNullable = fld.IsNullable;
                    }
                }
            }
            return isNullable;
        }
        /// <summary>
        /// Ascending maps to Greater or GreaterEqual and Descending to Less or LessEqual; the Equal
        /// form applies when the starting row should be included. Backwards mirrors the result:
        /// Descending, backwards, included gives LessEqual, which turns into GreaterEqual. Any
        /// other sort order throws.
        /// </summary>
        static CompareType CreateStartingRowCompareType(SortOrder sortOrder, Direction direction, bool startingRowDependend) {
            CompareType retval;
            switch (sortOrder) {
                case SortOrder.Ascending:
                    retval = startingRowDependend ? CompareType.GreaterEqual : CompareType.Greater;
                    break;
                case SortOrder.Descending:
                    retval = startingRowDependend ? CompareType.LessEqual : CompareType.Less;
                    break;
                default:
                    throw new InvalidOperationException("Unknown SortOrder " + sortOrder);
            }
            if (direction == Direction.Backwards) {
                retval = TurnRoundCompareType(retval);
            }
            return retval;
        }
        /// <summary>
        /// Mirrors a comparison for reading in the opposite direction; Equal and NotEqual are
        /// swapped, Like throws NotSupportedException, and unknown values throw
        /// InvalidOperationException.
        /// </summary>
        static CompareType TurnRoundCompareType(CompareType orgType) {
            switch (orgType) {
                case CompareType.Equal:
                    return CompareType.NotEqual;
                case CompareType.GreaterEqual:
                    return CompareType.LessEqual;
                case CompareType.Greater:
                    return CompareType.Less;
                case CompareType.LessEqual:
                    return CompareType.GreaterEqual;
                case CompareType.Less:
                    return CompareType.Greater;
                case CompareType.Like:
                    throw new NotSupportedException("CompareType Like is not supported");
                case CompareType.NotEqual:
                    return CompareType.Equal;
                default:
                    throw new InvalidOperationException("Unknown CompareType " + orgType);
            }
        }
    
        /// <summary>
        /// Creates the select statement for the user defined filter.
        /// </summary>
        /// <typeparam name="T">the list type</typeparam>
        /// <param name="dbInfo">The database info.</param>
        /// <param name="statementService">The statement service.</param>
        /// <param name="filter">the user defined filter</param>
        /// <returns>The statement depending on the filter.</returns>
        static public IExtendedSelectStatement CreateStatementFromFilter<T>(IDatabaseInfo dbInfo, IExtendedSqlStatementService statementService, IFilter filter) where T : IBaseList {
            // The statement is made for the object that T is mapped to; the filter is added only
            // when it has entries, so an empty filter reads the whole object.
            string mappedObjectName = BaseListHelper.GetMappedObjectName<T>();
            IExtendedSelectStatement statement = statementService.CreateCompleteExtendedSelectStatement(dbInfo, mappedObjectName);
            if (filter.Count > 0) {
                statement.Where.And.Add(filter);
            }
            return statement;
        }
    
        /// <summary>
        /// Key fields come from the metadata table of T's mapped object, without technical database
        /// fields, and the guard fails when none remain.
        /// </summary>
        StringSortInfoCollection ReadPrimKeysFromMetadata<T>(IDatabaseInfo dbInfo) where T : IBaseList {
            var mappedObject = BaseListHelper.GetMappedObjectName<T>();
            var tableData = MetadataSpecificService(dbInfo).Table(mappedObject);
            StringSortInfoCollection primkeys = new StringSortInfoCollection();
            foreach (IFieldData pk in tableData.PrimaryKeyFields) {
                if (!DataAccessConstants.IsTechnicalDatabaseField(pk.Name)) {
                    primkeys.Add(new StringSortInfo(pk));
                }
            }
            Guard.ArgumentMatchesCondition((primkeys.Count > 0), "T-type contains no primary-key-fields!");
            return primkeys;
        }
    
        /// <summary>
        /// Builds the positioned statement from param and reads it into a list of type T through
        /// the data access service.
        /// </summary>
        T ReadWithStartingRowIntern<T>(Context context, StartingRowParams param, ICancelManager cancelManager) where T : IBaseList {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");
            ReadParam readParam = new ReadParam();
            readParam.SqlInfo.Statement = CreateStatementWithStartingRow<T>(context, param);
            // The statement is a clone built only for this read, so it is marked as one that may
            // be changed.
            readParam.SqlInfo.OriginalStatementMustnotbeChanged = false;
            readParam.ListInfo = param.ListInfo;
            // Without a cancel manager, the overload that takes no cancel manager is used.
            if (cancelManager == null) {
                return dataAccess.Read<T>(context, readParam); 
            } else {
                return dataAccess.Read<T>(context, readParam, cancelManager);
            }
        }
    }
}
