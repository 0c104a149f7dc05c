/*
 * Models a SQL CASE expression made of an optional input field, an ordered list of WHEN/THEN pairs
 * and an optional ELSE value. BuildSqlStatement writes these parts into a statement builder in
 * that order. The string-returning builders ask the service for a standard builder, in SQL-text
 * mode or in command mode with a parameter collection, and then run the same writing routine.
 * Sorting by the expression builds its SQL text and wraps it as a field of an unnamed table.
 * Selecting wraps this object in a ForSelectTemporary under an alias. Clone copies each part, and
 * InnerFields gathers the fields that the parts expose.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using SortOrder = Torderel.Framework.Data.StatementManager.SortOrder;
using System.Xml;
using System.Xml.Schema;

using Torderel.Framework.Data.StatementManager;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Implements the <see cref="IExtendedCaseWhenThen"/> a single aggregate definition for usage of this aggregate in the select, order by 
    /// and having part of an SQL statement.
    /// </summary>
    [IrwTypeCatalogEntry(typeof(IExtendedCaseWhenThen))]
    [Serializable]    
    public class ExtendedCaseWhenThen : IExtendedCaseWhenThen
    {
        #region Fields
        
        /// <summary>
        /// Shared with every WhenThen pair this object creates and with every clone. It also
        /// supplies builders, tables and fields.
        /// </summary>
        private readonly IExtendedSqlStatementService statementService;

        #endregion Fields
        
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedCaseWhenThen"/> class.
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        public ExtendedCaseWhenThen(IExtendedSqlStatementService statementService)
        {
            this.statementService = statementService;
            // The list starts empty and its setter is private, so pairs are only added to this
            // same collection.
            WhenThen              = new Collection<IWhenThen>();
        }

        #endregion Constructors
        
        #region Properties
        
        /// <summary>
        /// Gets or sets the field.
        /// </summary>
        /// <value>The field.</value>
        public object Field {get; set; }

        /// <summary>
        /// Gets the when then.
        /// </summary>
        /// <value>The when then.</value>
        public ICollection<IWhenThen> WhenThen
        {
            get;
            private set;
        }

        /// <summary>
        /// Adds the when then.
        /// </summary>
        /// <param name="when">The when.</param>
        /// <param name="then">The then.</param>
        /// <returns></returns>
        public IWhenThen AddWhenThen(object when, object then)
        {
            // Each pair receives the same service. Pairs are appended in call order, which is the
            // order their WHEN clauses are written.
            IWhenThen whenThen = new WhenThen(statementService)
                                 {
                                    When = when,
                                    Then = then

                                 };
            WhenThen.Add(whenThen);
            // The pair is returned so the caller can keep working with it after it has been added.
            return whenThen;
        }

        /// <summary>
        /// Gets or sets the otherwise.
        /// </summary>
        /// <value>The otherwise.</value>
        public object Otherwise {get; set; }

        #endregion Properties
        
        #region Methods

        /// <summary>
        /// Returns a sort field that sorts by this expression.
        /// </summary>
        /// <param name="sortOrder">The sort order.</param>
        /// <returns>The sort field</returns>
        public ISortField AsSortField(SortOrder sortOrder)
        {
            // An empty-named table is used only as a holder, so the CASE text can be treated as a
            // field. The text is built now, so changes made to this expression afterwards are not
            // reflected in the returned sort field.
            IDataSource table = statementService.CreateTable(string.Empty, string.Empty);
            IField field = statementService.CreateField(table, BuildSqlStatement(), string.Empty);
            return field.AsSortField(sortOrder);
        }
        
        /// <summary>
        /// Returns a clone of this object. Clones the fields and data sources as required.
        /// </summary>
        /// <returns>The clone</returns>
        public IExtendedCaseWhenThen Clone()
        {
            ExtendedCaseWhenThen result = new ExtendedCaseWhenThen(statementService);

            if(Field != null)
            {
                // Field and Otherwise are copied through the private Clone helper. Values
                // implementing ICloneable are cloned; any other value is reused as the same
                // reference.
                result.Field = Clone(Field);
            }

            foreach (IWhenThen whenThen in WhenThen)
            {
                // Each pair is cloned through its own Clone, and their order is kept.
                result.WhenThen.Add(whenThen.Clone());
            }

            if(Otherwise != null)
            {
                result.Otherwise = Clone(Otherwise);
            }
            return result;
        }

        private  object Clone(object o)
        {
            // Falls back to the original reference when the object can't clone itself.
            object clone = o;
            ICloneable cloneable = o as ICloneable;
            if(cloneable != null)
            {
                clone = cloneable.Clone();
            }
            return clone;
        }

        #endregion Methods

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region ICaseWhenThen Members

        ICaseWhenThen ICaseWhenThen.Clone()
        {
            return Clone();
        }

        #endregion

        #region IAggregat Members

        IAggregat IAggregat.Clone()
        {
            return Clone();
        }

        #endregion

        #region IForSelect Members

        public IForSelect ForSelect(string alias)
        {
            return new ForSelectTemporary<IExtendedCaseWhenThen>(statementService, this, alias);
        }

        #endregion

        #region ISqlStatementBuilder Members

        public string BuildSqlStatement()
        {
            // Uses SQL-statement mode with no parameter collection, then returns whatever text the
            // builder collected.
            IStatementBuilder builder = statementService.CreateStandardStatementBuilder(WhatToBuild.SqlStatement, null, false);
            BuildSqlStatement(builder);
            return builder.ToString();
        }

        #endregion

        #region ISqlStatementBuilding Members

        public void BuildSqlStatement(IStatementBuilder builder)
        {
            // For example, a Field of t.Status, one pair and an Otherwise of 0 are written as
            // "CASE t.Status", then the pair's text, then " ELSE 0 END ".
            builder.Append("CASE");
            // Without a Field the result is a searched CASE, in which each WHEN is a condition.
            // With a Field it is a simple CASE, in which each WHEN value is compared with that
            // Field.
            if (Field!=null)
            {
                builder.Append(" ");
                builder.Append(Field);
            }

            foreach (IWhenThen whenThen in WhenThen)
            {
                // No separator is added before a pair, so the builder and the pair itself
                // determine its text and spacing.
                builder.Append(whenThen);
            }

            if (Otherwise!=null)
            {
                builder.Append(" ELSE ");
                builder.Append(Otherwise);
            }

            // The trailing space lets any following text be appended directly.
            builder.Append(" END ");
        }

        #endregion

        #region ISqlStatementBuilder Members

        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            // Same routine as BuildSqlStatement, but in command mode. The caller's parameter
            // collection is passed to the builder.
            IStatementBuilder builder = statementService.CreateStandardStatementBuilder(WhatToBuild.Command, commandParameters, false);
            BuildSqlStatement(builder);
            return builder.ToString();
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotImplementedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IHasInnerFields Members

        /// <summary>
        /// Gets the inner fields.
        /// </summary>
        /// <value>The inner fields.</value>
        public IList<IField> InnerFields
        {
            get 
            {
                // A new list is built on every get, in the order Field, then each pair, then
                // Otherwise. Duplicate fields are not removed.
                List<IField> list = new List<IField>();
                AddInnerFieldsToTarget(Field, list);
                foreach (IWhenThen whenThen in WhenThen)
                {
                     AddInnerFieldsToTarget(whenThen, list);
                }
                AddInnerFieldsToTarget(Otherwise, list);

                return list;
            }
        }

        private static void AddInnerFieldsToTarget(object source, List<IField> target)
        {
            // A null part, or a part that does not implement IHasInnerFields, contributes no
            // fields.
            IHasInnerFields hasInnerFields = source as IHasInnerFields;
            if(hasInnerFields!=null)
            {
                foreach (IField field in hasInnerFields.InnerFields)
                {
                    target.Add(field);
                }
            }
        }

        #endregion
    }
}
