/*
 * Wraps a framework AND condition and adds two Compare overloads that turn type and property names
 * into extended fields, through the statement service, before building the comparison. Almost
 * every other member forwards straight to the wrapped condition. Adding elements, building SQL
 * text or parameterized commands, listing inner tables and reading or writing XML therefore all
 * act on that inner object. Cloning goes through a clone helper: the helper clones the inner
 * condition, and a new wrapper is built around the copy with the same statement service. The
 * explicit interface Clone members route to the public Clone, so each interface view returns the
 * extended type.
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

using IAndCondition = Torderel.Framework.Data.StatementManager.IAndCondition;

#endregion

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Registered in the type catalog under IExtendedAndCondition. Instances come from the internal
    /// constructor, as ExtendedConditionCollection.And does.
    /// </summary>
    [IrwTypeCatalogEntry(typeof(IExtendedAndCondition))]
    [Serializable]
    public class ExtendedAndCondition : IExtendedAndCondition
    {
        /// <summary>
        /// Used to create extended fields and clone helpers. It is handed on unchanged to every
        /// clone.
        /// </summary>
        private readonly IExtendedSqlStatementService statementService;
        /// <summary>
        /// All condition state lives here; the wrapper adds no data of its own.
        /// </summary>
        private readonly IAndCondition                innerCondition;

        /// <summary>
        /// Neither argument is checked, so a null service or base condition only fails later, when
        /// a member uses it.
        /// </summary>
        internal ExtendedAndCondition(IExtendedSqlStatementService statementService, IAndCondition baseCondition)
        {
            this.statementService = statementService;
            innerCondition        = baseCondition;
        }

        public ICompareElement Compare(IDatabaseInfo dbInfo, string typeName1, string property1, string typeName2,
                                       string property2, CompareType compareType)
        {
            // dbInfo is not guarded; it is passed unchanged to CreateExtendedField.
            Guard.ArgumentNotNullOrEmptyString(typeName1, "typeName1");
            Guard.ArgumentNotNullOrEmptyString(property1, "property1");
            Guard.ArgumentNotNullOrEmptyString(typeName2, "typeName2");
            Guard.ArgumentNotNullOrEmptyString(property2, "property2");
            Guard.ArgumentNotNull(compareType, "compareType");

            // Each side becomes its own extended field. For example, ("Order", "Total", "Invoice",
            // "Amount") yields two fields that are then compared field to field.
            IExtendedField field1 = statementService.CreateExtendedField(dbInfo, typeName1, property1);
            IExtendedField field2 = statementService.CreateExtendedField(dbInfo, typeName2, property2);

            // Goes through the object-typed overload, so the inner condition builds the compare
            // element.
            return Compare(field1, field2, compareType);
        }

        public ICompareElement Compare(IDatabaseInfo dbInfo, string typeName, string property, object value,
                                       CompareType compareType)
        {
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
            Guard.ArgumentNotNullOrEmptyString(property, "property");
            // A null value is rejected, so this overload can't produce a comparison against null.
            Guard.ArgumentNotNull(value, "value");
            Guard.ArgumentNotNull(compareType, "compareType");

            IExtendedField field = statementService.CreateExtendedField(dbInfo, typeName, property);

            return Compare(field, value, compareType);
        }

        #region ICloneable Members

        public IExtendedAndCondition Clone()
        {
            // The service is cast to ISqlStatementService to reach CreateDataSourceCloneHelper,
            // and the result is cast to ICloneHelper. Either cast throws InvalidCastException if
            // the runtime object lacks that interface.
            return Clone((ICloneHelper)((ISqlStatementService)statementService).CreateDataSourceCloneHelper());
        }

        public IExtendedAndCondition Clone(ICloneHelper cloneHelper)
        {
            // The helper is not null-checked here. Only the inner condition is cloned; the
            // statement service is shared with the original.
            return new ExtendedAndCondition(statementService, cloneHelper.Clone(innerCondition));
        }

        #endregion

        #region IDataSourceCloneHelpable Members

        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            // Passes the caller's helper on instead of creating a new one, so this object is
            // cloned with the same helper as the rest of the graph being cloned.
            return Clone((ICloneHelper)cloneHelper);
        }

        #endregion

        #region IAndCondition Members

        IAndCondition IAndCondition.Clone()
        {
            return Clone();
        }

        #endregion

        #region ICondition Members

        ICondition ICondition.Clone()
        {
            return Clone();
        }

        #endregion

        #region ICloneable Members
        
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
        
        #region IConditionCollection Members

        public void Add(ICompareElement compareElement)
        {
            // Items go into the wrapped condition, so they appear in every SQL build made after
            // this call.
            innerCondition.Add(compareElement);
        }

        public void Add(ICondition condition)
        {
            innerCondition.Add(condition);
        }

        #endregion

        #region IForCondition Members

        public ICompareElement Compare(object field1, object field2, CompareType compareType)
        {
            return innerCondition.Compare(field1, field2, compareType);
        }

        #endregion

        #region ISqlStatementBuilder Members

        public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
        {
            return innerCondition.BuildSqlCommand(commandParameters, suppressTableAlias);
        }

        public string BuildSqlStatement(bool suppressTableAlias)
        {
            return innerCondition.BuildSqlStatement(suppressTableAlias);
        }

        #endregion

        #region IHasInnerTables Members

        public IList<ITable> InnerTables
        {
            get { return innerCondition.InnerTables; }
        }

        #endregion

        #region ICondition Members

        public int Count
        {
            get { return innerCondition.Count; }
        }

        public ICondition this[int index]
        {
            get { return innerCondition[index]; }
        }

        public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            innerCondition.BuildSqlStatement(builder, suppressTableAlias);
        }

        #endregion

        #region ISqlStatementBuilding Members

        public void BuildSqlStatement(IStatementBuilder builder)
        {
            innerCondition.BuildSqlStatement(builder);
        }

        #endregion

        #region ISqlStatementBuilder Members

        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            return innerCondition.BuildSqlCommand(commandParameters);
        }

        public string BuildSqlStatement()
        {
            return innerCondition.BuildSqlStatement();
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Fills the inner condition in place rather than creating a new one.
            innerCondition.ReadXml(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            innerCondition.WriteXml(writer);
        }

        #endregion
    }
}
