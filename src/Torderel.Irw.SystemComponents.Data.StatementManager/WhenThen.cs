/*
 * Models one WHEN ... THEN ... branch of a CASE expression, whose When and Then values may be
 * plain objects or statement elements. BuildSqlStatement writes the branch into a builder, and the
 * string-returning members create a Statement-mode or Command-mode builder from the service and
 * delegate to it. InnerFields gathers fields from both values, and Clone copies the values where
 * they are cloneable.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Implementation of Operation building blocks for different operations (e.g. CASE)
    /// </summary>
    [Serializable]
    public class WhenThen : IWhenThen
    {
        private readonly IExtendedSqlStatementService statementService;

        /// <summary>
        /// <paramref name="statementService"/> to create <see cref="IStatementBuilder"/>
        /// </summary>
        /// <param name="statementService"></param>
        public WhenThen(IExtendedSqlStatementService statementService)
        {
            this.statementService = statementService;
        }

        #region IExtendedCasePredicate Members

        public object When { get; set; }

        public object Then { get; set; }

        #region ISqlStatementBuilder Members

        public string BuildSqlStatement()
        {
            IStatementBuilder builder = statementService.CreateStandardStatementBuilder(WhatToBuild.Statement, null, false);
            BuildSqlStatement(builder);

            return builder.ToString();
        }

        /// <summary>
        /// Example: a When writing "x &gt; 1" and a Then writing 5 give " WHEN x &gt; 1 THEN (5)",
        /// and the leading space separates the branch from whatever precedes it. Values go through
        /// the builder's Append, so statement elements render themselves and other values are
        /// appended as text.
        /// </summary>
        public void BuildSqlStatement(IStatementBuilder builder)
        {
            builder.Append(" WHEN ");
            builder.Append(When);
            builder.Append(" THEN (");
            builder.Append(Then);
            builder.Append(")");
        }

        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            IStatementBuilder builder = statementService.CreateStandardStatementBuilder(WhatToBuild.Command, commandParameters, false);
            BuildSqlStatement(builder);

            return builder.ToString();
        }

        #endregion ISqlStatementBuilder Members

        #region IHasInnerFields Members

        /// <summary>
        /// Each call builds a new list, with When's fields first and then Then's.
        /// </summary>
        public IList<IField> InnerFields
        {
            get
            {
                IList<IField> innerFields = new List<IField>();

                AddInnerFieldsToTarget(When, innerFields);
                AddInnerFieldsToTarget(Then, innerFields);

                return innerFields;
            }
        }

        private void AddInnerFieldsToTarget(object o, IList<IField> target)
        {
            // Only values that implement IHasInnerFields contribute; anything else adds nothing.
            IHasInnerFields inner = o as IHasInnerFields;
            if (inner != null)
            {
                foreach (IField innerField in inner.InnerFields)
                {
                    target.Add(innerField);
                }
            }
        }

        #endregion IHasInnerFields Members

        #endregion IExtendedCasePredicate Members

        #region Clone-Method

        public IWhenThen Clone()
        {
            // The clone shares the statement service with the original.
            return new WhenThen(this.statementService) { When = Clone(When), Then = Clone(Then) };
        }

        private object Clone(object o)
        {
            object ret = o;

            // Cloneable values are copied through their own Clone; all others, including null, are
            // shared with the clone by reference.
            ICloneable clo = o as ICloneable;
            if (clo != null)
            {
                ret = clo.Clone();
            }

            return ret;
        }

        #endregion Clone-Method

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }

        #endregion IXmlSerializable Members
    }
}
