/*
 * Represents a SQL ROUND call over a numeric expression, a length and an optional function
 * argument. BuildSqlStatement writes the call into a builder; the string-returning members create
 * a Statement-mode or Command-mode builder from the service and delegate to it. ForSelect wraps
 * the instance in ForSelectTemporary, which writes it without extra parentheses because it is an
 * IAggregat. Cloning copies Length and Function and passes the expression through a clone helper.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// Aggregat for ROUND function
    /// </summary>
    [Serializable]
    [StatementElement(typeof(IRoundAggregat))]
    public class RoundAggregat : IRoundAggregat
    {
        /// <summary>
        /// Creates builders for the string-returning methods and the helper for the parameterless
        /// Clone, and is handed on to ForSelectTemporary and to clones.
        /// </summary>
        private readonly IExtendedSqlStatementService statementService;

        public RoundAggregat(IExtendedSqlStatementService statementService, IForSelect numericExpression, int length, int? function)
        {
            this.statementService = statementService;

            NumericExpression = numericExpression;
            Length = length;
            Function = function;
        }

        #region IRoundAggregat Members

        /// <summary>
        /// If omitted 0 is assumed.<p/>
        /// If omited function should not be appended to ROUND(expression, length[, function])
        /// </summary>
        public int? Function { get; set; }

        public int Length { get; set; }

        public IForSelect NumericExpression { get; set; }

        #endregion IRoundAggregat Members

        #region IAggregat Members

        /// <summary>
        /// The alias follows ForSelectTemporary's rules, so an empty alias means no AS clause.
        /// </summary>
        public IForSelect ForSelect(string alias)
        {
            return new ForSelectTemporary<IRoundAggregat>(this.statementService, this, alias);
        }

        /// <summary>
        /// BuildSqlStatement, InnerFields and Clone hold this lock; the auto-properties themselves
        /// are set without it.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Example: a NumericExpression writing Price, Length 2 and Function null give
        /// "ROUND(Price,2)", while Function 1 gives "ROUND(Price,2,1)". The expression renders
        /// itself through the builder.
        /// </summary>
        public void BuildSqlStatement(IStatementBuilder builder)
        {
            lock (lockObject)
            {
                builder.Append("ROUND(");
                builder.Append(NumericExpression);
                builder.Append(",");
                builder.Append(Length);
                // A null Function leaves out the third argument entirely rather than writing 0.
                if (Function != null)
                {
                    builder.Append(",");
                    builder.Append(Function.Value);
                }
                builder.Append(")");
            }
        }

        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            IStatementBuilder builder = statementService.CreateStandardStatementBuilder(WhatToBuild.Command, commandParameters, false);
            BuildSqlStatement(builder);

            return builder.ToString();
        }

        public string BuildSqlStatement()
        {
            IStatementBuilder builder = statementService.CreateStandardStatementBuilder(WhatToBuild.Statement, null, false);
            BuildSqlStatement(builder);

            return builder.ToString();
        }

        #endregion IAggregat Members

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            throw new NotSupportedException();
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

        #region IHasInnerFields Members

        /// <summary>
        /// Only a NumericExpression that is itself an IField is listed; any other expression yields
        /// an empty list, and each call returns a new list.
        /// </summary>
        public IList<IField> InnerFields
        {
            get
            {
                lock (lockObject)
                {
                    IList<IField> ret = new List<IField>();

                    IField f = NumericExpression as IField;
                    if (f != null)
                    {
                        ret.Add(f);
                    }
                    return ret;
                }
            }
        }

        #endregion IHasInnerFields Members

        #region Clone

        public IRoundAggregat Clone()
        {
            return Clone(statementService.CreateDataSourceCloneHelper());
        }

        /// <summary>
        /// The expression is cloned through the helper, so data sources it references follow the
        /// helper's sharing and alias rules; Length and Function are copied by value.
        /// </summary>
        public IRoundAggregat Clone(ICloneHelper cloneHelper)
        {
            Guard.ArgumentNotNull(cloneHelper, "cloneHelper");

            lock (lockObject)
            {
                return new RoundAggregat(statementService, cloneHelper.Clone(NumericExpression), Length, Function);
            }
        }

        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            return Clone(cloneHelper);
        }

        IAggregat IAggregat.Clone()
        {
            return Clone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion Clone
    }
}
