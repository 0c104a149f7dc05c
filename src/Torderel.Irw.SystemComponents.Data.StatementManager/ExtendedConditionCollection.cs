/*
 * Wraps a framework condition collection, which is either newly created by the statement service
 * or supplied by the caller. Collection operations, SQL building, XML and enumeration are all
 * forwarded to it. The And and Or properties wrap the inner collection's And and Or results in new
 * extended wrappers on each read, so callers stay inside the extended types. Cloning hands the
 * inner collection to a clone helper and wraps the copy with the same service. Equality and
 * hashing are based on the inner collection. A static helper, used on table lists, drops tables
 * whose name has already appeared.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;

using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    [IrwTypeCatalogEntry(typeof(IExtendedConditionCollection))]
    [Serializable]
    public class ExtendedConditionCollection : IExtendedConditionCollection
    {
        /// <summary>
        /// Keeps the first table of each name and preserves order. For example, names A, B, A, C
        /// give A, B, C. Names are compared with string ==, which is ordinal and case-sensitive.
        /// Each table is checked against every table already kept, so the cost grows with the
        /// square of the list length.
        /// </summary>
        internal static IList<ITable> RemoveDoubleTablesFromList(IList<ITable> orgList)
        {
            IList<ITable> newList = new List<ITable>();
            foreach (ITable orgTable in orgList)
            {
                bool tableFound = false;
                // The inner loop stops as soon as a kept table with the same name is found.
                for (int i = 0; (i < newList.Count) && (!tableFound); i++)
                {
                    tableFound = (newList[i].Name == orgTable.Name);
                }
                if (!tableFound)
                {
                    newList.Add(orgTable);
                }
            }
            return newList;
        }

        #region Fields

        /// <summary>
        /// Backing field for StatementService; only that property reads or writes it.
        /// </summary>
        private IExtendedSqlStatementService useOnlyInStatementServiceProperty;

        /// <summary>
        /// Holds all conditions; every collection and SQL member forwards to it.
        /// </summary>
        private readonly IConditionCollection innerCollection;
        
        #region ExtendedConditionCollection

        internal ExtendedConditionCollection(IExtendedSqlStatementService statementService)
        {
            // Must be set before the next line, which uses the property to create the inner
            // collection. A null service makes that next line throw.
            StatementService = statementService;
            innerCollection  = StatementService.CreateConditionCollection();
        }

        internal ExtendedConditionCollection(IExtendedSqlStatementService statementService, IConditionCollection baseConditions)
        {
            StatementService = statementService;
            // The caller's collection is adopted as is, so changes made through this wrapper also
            // show in that collection.
            innerCollection  = baseConditions;
        }

        #endregion ExtendedConditionCollection

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets the AndCondition. Result = this ICondition And ICondition
        /// If the AndCondition already has this Condition the Condition is not added again.
        /// </summary>
        public IExtendedAndCondition And
        {
            get 
            {
                // Each read builds a new wrapper around whatever innerCollection.And returns, so
                // two reads give two distinct wrapper objects.
                return new ExtendedAndCondition(StatementService, innerCollection.And);
            }
        }

        /// <summary>
        /// Gets the OrCondition. Result = this ICondition Or ICondition
        /// If the OrCondition has another OrCondition the OrCondition is expanded.
        /// </summary>
        public IExtendedOrCondition Or
        {
            get 
            {
                // Same pattern as And, using the inner collection's Or result.
                return new ExtendedOrCondition(StatementService, innerCollection.Or);
            }
        }

        /// <summary>
        /// Gets or sets the statement service.
        /// </summary>
        /// <value>The statement service.</value>
        protected IExtendedSqlStatementService StatementService
        {
            get
            {
                return useOnlyInStatementServiceProperty;
            }
            private set
            {
                useOnlyInStatementServiceProperty = value;
            }
        }

        #endregion

        #region IDataSourceContainer Members

        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion
        
        #region IDataSourceContainer Members

        ICondition ICondition.Clone()
        {
            return Clone();
        }
        #endregion

        #region IDataSourceContainer Members

        IConditionCollection IConditionCollection.Clone()
        {
            return Clone();
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Returns a nearly deep clone of this object. Clones the fields and data sources as required.
        /// </summary>
        /// <returns>The clone</returns>
        public IExtendedConditionCollection Clone()
        {
            // Same casts as the other extended types: the service must implement
            // ISqlStatementService, and its helper must be an ICloneHelper.
            return Clone((ICloneHelper)((ISqlStatementService)StatementService).CreateDataSourceCloneHelper());
        }

        /// <summary>
        /// Clones this <see cref="ExtendedConditionCollection" /> using the specified clone helper.
        /// </summary>
        /// <param name="cloneHelper">The clone helper.</param>
        /// <returns></returns>
        public IExtendedConditionCollection Clone(ICloneHelper cloneHelper)
        {
            Guard.ArgumentNotNull(cloneHelper, "cloneHelper");

            // Only the inner collection is cloned; the statement service is shared with the
            // original.
            IExtendedConditionCollection result = new ExtendedConditionCollection(StatementService, cloneHelper.Clone(innerCollection));

            return result;
        }

        /// <summary>
        /// Clones the specified clone helper.
        /// </summary>
        /// <param name="cloneHelper">The clone helper.</param>
        /// <returns></returns>
        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            // Reuses the caller's helper, so this collection is cloned together with the rest of
            // the graph.
            return Clone((ICloneHelper)cloneHelper);
        }
        #endregion

        #region IConditionCollection Members

        IAndCondition IConditionCollection.And
        {
            // The explicit interface members return the extended wrappers, not the raw inner
            // conditions.
            get { return And; }
        }

        public int Count
        {
            get { return innerCollection.Count; }
        }

        IOrCondition IConditionCollection.Or
        {
            get { return Or; }
        }

        public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
        {
            return innerCollection.BuildSqlCommand(commandParameters, suppressTableAlias);
        }

        public string BuildSqlStatement(bool suppressTableAlias)
        {
            return innerCollection.BuildSqlStatement(suppressTableAlias);
        }

        #endregion

        #region IHasInnerTables Members

        public IList<ITable> InnerTables
        {
            get { return innerCollection.InnerTables; }
        }

        #endregion

        #region ICondition Members

        public ICondition this[int index]
        {
            get { return innerCollection[index]; }
        }

        public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            innerCollection.BuildSqlStatement(builder, suppressTableAlias);
        }

        #endregion

        #region ISqlStatementBuilding Members

        public void BuildSqlStatement(IStatementBuilder builder)
        {
            innerCollection.BuildSqlStatement(builder);
        }

        #endregion

        #region ISqlStatementBuilder Members

        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            return innerCollection.BuildSqlCommand(commandParameters);
        }

        public string BuildSqlStatement()
        {
            return innerCollection.BuildSqlStatement();
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            innerCollection.ReadXml(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            innerCollection.WriteXml(writer);
        }

        #endregion

        #region ICollection<ExtendedConditionCollection> Members

        public void CopyTo(ExtendedConditionCollection[] array, int index)
        {
            innerCollection.CopyTo(array, index);
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            innerCollection.CopyTo(array, index);
        }

        public bool IsSynchronized
        {
            get { return innerCollection.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return innerCollection.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates the inner collection directly, yielding its own elements without wrapping
            // them.
            return innerCollection.GetEnumerator();
        }

        #endregion

        #region ICollection<ICondition> Members

        public void Add(ICondition item)
        {
            innerCollection.Add(item);
        }

        public void Clear()
        {
            innerCollection.Clear();
        }

        public bool Contains(ICondition item)
        {
            return innerCollection.Contains(item);
        }

        public void CopyTo(ICondition[] array, int arrayIndex)
        {
            innerCollection.CopyTo(array, arrayIndex);
        }

        public bool IsReadOnly
        {
            get { return innerCollection.IsReadOnly; }
        }

        public bool Remove(ICondition item)
        {
            return innerCollection.Remove(item);
        }

        #endregion

        #region IEnumerable<ICondition> Members

        IEnumerator<ICondition> IEnumerable<ICondition>.GetEnumerator()
        {
            return innerCollection.GetEnumerator();
        }

        #endregion

        #region object Members

        public override bool Equals(object obj)
        {
            bool result                      = false;
            // Only an ExtendedConditionCollection, or a subclass, can be equal. Even the bare
            // inner collection itself is not equal to this wrapper.
            ExtendedConditionCollection other = obj as ExtendedConditionCollection;
            if (other != null)
            {
                // Whether two wrappers are equal depends entirely on the inner collection's
                // Equals.
                result = innerCollection.Equals(other.innerCollection);
            }
            return result;
        }

        public override int GetHashCode()
        {
            // The hash combines the inner collection with the runtime type of this object.
            return EqualsHelper.GetHashCodeWithNullTest(innerCollection, GetType());
        }

        #endregion

    }
}
