/*
 * Wraps an IN or NOT IN condition that the statement service builds, and forwards counting,
 * indexing, SQL building, XML serialization and inner tables to it. ActivateTempTables may swap
 * that inner condition: when its element list has more than 20 entries and every one is an int,
 * the values go into a temporary table and the condition is rebuilt against a subselect on that
 * table. The temporary table stays in a field until DisposeTempTables releases it, and
 * AreTempTablesActivated reports whether one is held. Clones wrap a clone of whichever inner
 * condition is current.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    [IrwTypeCatalogEntry(typeof(IExtendedInCondition))]
    [System.Serializable]
    public class ExtendedInCondition : IExtendedInCondition, IXmlSerializable, IDataSourceCloneHelpable
    {
        private IExtendedSqlStatementService statementService;
        /// <summary>
        /// Every delegating member goes through this condition; CreateInnerConditionWithTempTables
        /// replaces it, so its type changes from a list-based to a subselect-based condition.
        /// </summary>
        private ICondition innerCondition;
        /// <summary>
        /// Non-null only between a successful temp-table activation and DisposeTempTables.
        /// </summary>
        private ITempTable tempTable;

        /// <summary>
        /// Leaves innerCondition null; every caller sets it right after this constructor runs.
        /// </summary>
        private ExtendedInCondition(IExtendedSqlStatementService statementService)
        {
            this.statementService = statementService;
        }

        /// <summary>
        /// Used by Clone to wrap a condition that the clone helper has already copied.
        /// </summary>
        private ExtendedInCondition(IExtendedSqlStatementService statementService, ICondition baseCondition)
            : this(statementService)
        {
            innerCondition = baseCondition;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedInCondition"/> class.
        /// </summary>
        /// <param name="not">if set to <c>true</c> a NOT-IN condition will be created.</param>
        /// <param name="field">The field.</param>
        /// <param name="elements">The elements.</param>
        public ExtendedInCondition(IExtendedSqlStatementService statementService, bool not, IField field, IEnumerable<object> elements)
            : this(statementService)
        {
            // The not flag picks NOT IN over IN; the element list goes unchanged to the statement
            // service.
            if (not)
            {
                innerCondition = this.statementService.CreateNotInCondition(field, elements);
            }
            else
            {
                innerCondition = this.statementService.CreateInCondition(field, elements);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedInCondition"/> class.
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="not">if set to <c>true</c> a NOT-IN condition will be created.</param>
        /// <param name="field">The field.</param>
        /// <param name="statement">The statement.</param>
        public ExtendedInCondition(IExtendedSqlStatementService statementService, bool not, IField field, ISelectStatement statement)
            : this(statementService)
        {
            if (not)
            {
                innerCondition = this.statementService.CreateNotInCondition(field, statement);
            }
            else
            {
                innerCondition = this.statementService.CreateInCondition(field, statement);
            }
        }

        public int Count
        {
            get { return innerCondition.Count; }
        }

        public ICondition this[int index]
        {
            get { return innerCondition[index]; }
        }

        public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
        {
            return innerCondition.BuildSqlCommand(commandParameters, suppressTableAlias);
        }

        public string BuildSqlStatement(bool suppressTableAlias)
        {
            return innerCondition.BuildSqlStatement(suppressTableAlias);
        }

        public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            innerCondition.BuildSqlStatement(builder, suppressTableAlias);
        }

        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            return innerCondition.BuildSqlCommand(commandParameters);
        }

        public void BuildSqlStatement(IStatementBuilder builder)
        {
            innerCondition.BuildSqlStatement(builder);
        }

        public string BuildSqlStatement()
        {
            return innerCondition.BuildSqlStatement();
        }

        public XmlSchema GetSchema()
        {
            // No schema is supplied; ReadXml and WriteXml below cast the inner condition to
            // IXmlSerializable, so they throw InvalidCastException if it does not implement that
            // interface.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            ((IXmlSerializable)innerCondition).ReadXml(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            ((IXmlSerializable)innerCondition).WriteXml(writer);
        }

        public IList<ITable> InnerTables
        {
            get { return innerCondition.InnerTables; }
        }

        public void ActivateTempTables(Context context, IDataAccessService dataAccessService)
        {
            // Elements are read from either an IN or a NOT IN condition; any other inner condition
            // type ends in the InvalidOperationException below.
            IList<object> elements = null;
            IInCondition inCondition = innerCondition as IInCondition;
            if (inCondition != null)
            {
                elements = inCondition.Elements;
            }
            else
            {
                INotInCondition notInCondition = innerCondition as INotInCondition;
                if (notInCondition != null)
                {
                    elements = notInCondition.Elements;
                }
                else
                {
                    throw new System.InvalidOperationException("What is it?");
                }
            }

            // Integers are collected only when there are more than 20 elements. For example, 21
            // ints give 21 collected values; 20 ints leave the list empty; 21 elements with one
            // string give 20 collected values.
            IList<int> intElements = new List<int>();
            if (elements != null && elements.Count > 20)
            {
                foreach (var element in elements)
                {
                    if (element is int)
                    {
                        intElements.Add((int)element);
                    }
                }
            }

            // Both counts must match, so a single non-int element keeps the plain list. A nonzero
            // intElements count also means elements is not null here.
            if (intElements.Count > 0 && elements.Count == intElements.Count)
            {
                CreateInnerConditionWithTempTables(context, dataAccessService, intElements);
            }
        }

        /// <summary>
        /// Writes the integers into a temporary table and builds SELECT on that table's first field
        /// (chosen by its Ordinal) FROM the table. It then rebuilds a condition of the same kind
        /// (IN or NOT IN) on the original field with that select, so the SQL no longer carries the
        /// literal list.
        /// </summary>
        private void CreateInnerConditionWithTempTables(Context context, IDataAccessService dataAccessService, IList<int> source)
        {
            // The table is kept in a field so that DisposeTempTables can release it and
            // AreTempTablesActivated turns true.
            this.tempTable = dataAccessService.CreateTemporary(context, "tempInCond", source);
            IExtendedDataSource tempTableAlias = this.statementService.CreateExtendedDataSource(this.tempTable);
            IField idField = tempTableAlias.CreateFieldFromProperty(context.DatabaseInfo, this.tempTable.TableData.Fields.First().Ordinal);
            IExtendedSelectStatement selectStatement = this.statementService.CreateExtendedSelectStatement();
            selectStatement.SelectFields.Add(idField);
            selectStatement.From = tempTableAlias;
            IInCondition inCondition = innerCondition as IInCondition;
            if (inCondition != null)
            {
                innerCondition = this.statementService.CreateInCondition(inCondition.Field, selectStatement);
            }
            else
            {
                INotInCondition notInCondition = innerCondition as INotInCondition;
                if (notInCondition != null)
                {
                    innerCondition = this.statementService.CreateNotInCondition(notInCondition.Field, selectStatement);
                }
                else
                {
                    throw new System.InvalidOperationException("What is it?");
                }
            }
        }

        public bool AreTempTablesActivated
        {
            get { return this.tempTable != null; }
        }

        public void DisposeTempTables()
        {
            // Nulling the field after Dispose makes a second call do nothing and sets
            // AreTempTablesActivated back to false.
            if (this.tempTable != null)
            {
                this.tempTable.Dispose();
                this.tempTable = null;
            }
        }

        /// <summary>
        /// Only the inner condition is copied; the tempTable field is not, so a clone reports
        /// AreTempTablesActivated as false even if its inner condition selects from that temporary
        /// table.
        /// </summary>
        public IExtendedInCondition Clone(ICloneHelper cloneHelper)
        {
            return new ExtendedInCondition(this.statementService, cloneHelper.Clone(innerCondition));
        }

        public IExtendedInCondition Clone()
        {
            // A fresh clone helper is taken from the statement service for each parameterless
            // clone.
            return this.Clone(this.statementService.CreateDataSourceCloneHelper());
        }

        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            // This and the interface Clone overloads below all route to the public Clone methods,
            // so they share one copying path.
            return this.Clone(cloneHelper);
        }

        ICondition ICondition.Clone()
        {
            return this.Clone();
        }

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
