/*
 * Builds the SQL text for an APPLY join between two data sources. Each build path writes the main
 * source, then the apply type keyword and "APPLY", then the apply source into one shared statement
 * builder. The two string-returning methods differ only in how they create that builder. Clone
 * copies both inner sources but reuses the statement service, and the alias and XML members are
 * not supported.
 */
namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    using System;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.Diagnostics;
    using Torderel.Irw.SystemComponents.Data.Interface;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class Apply : IApply
    {
        private readonly IExtendedSqlStatementService statementService;

        /// <summary>
        /// Written verbatim between the two sources, so "CROSS" gives "&lt;main&gt; CROSS APPLY
        /// &lt;apply&gt;"; the value itself is not checked.
        /// </summary>
        private readonly string applyType;

        private readonly IDataSource mainSource;

        private readonly IDataSource applySource;

        public Apply(IExtendedSqlStatementService statementService, string applyType, IDataSource mainSource, IDataSource applySource)
        {
            this.statementService = statementService;
            this.applyType = applyType;
            this.mainSource = mainSource;
            this.applySource = applySource;
        }

        public DataSourceAlias Alias
        {
            get
            {
                throw new NotSupportedException("Alias is not supported");
            }

            set
            {
                throw new NotSupportedException("Alias is not supported");
            }
        }

        public IEnumerable<IDataSource> InnerSources
        {
            get
            {
                // A new collection is returned on every call, main source first, then apply
                // source; changing it does not change this object's fields.
                return new Collection<IDataSource> { this.mainSource, this.applySource };
            }
        }

        public void BuildSqlStatement(IStatementBuilder builder)
        {
            // The sources are checked when a statement is built, not in the constructor, so null
            // sources can be passed at construction.
            Guard.ArgumentNotNull(this.mainSource, "mainSource");
            Guard.ArgumentNotNull(this.applySource, "applySource");
            this.mainSource.BuildSqlStatement(builder);
            // The spaces around the keyword keep it apart from the text the two sources write.
            builder.Append(" ");
            builder.Append(this.applyType);
            builder.Append(" APPLY ");
            this.applySource.BuildSqlStatement(builder);
        }

        public string BuildSqlStatement()
        {
            Guard.ArgumentNotNull(this.statementService, "statementService");
            IStatementBuilder statementBuilder = this.statementService.CreateStandardStatementBuilder();
            this.BuildSqlStatement(statementBuilder);
            return statementBuilder.ToString();
        }

        public string BuildSqlCommand(System.Data.SqlClient.SqlParameterCollection commandParameters)
        {
            Guard.ArgumentNotNull(this.statementService, "statementService");
            // Unlike the overload above, the builder is created for a SQL command with the
            // caller's parameter collection; the build itself is the same.
            IStatementBuilder statementBuilder = this.statementService.CreateStandardStatementBuilder(WhatToBuild.SqlCommand, commandParameters);
            this.BuildSqlStatement(statementBuilder);
            return statementBuilder.ToString();
        }

        public IDataSource Clone()
        {
            // Both inner sources are copied through their own Clone, while the statement service
            // and apply type are reused as they are.
            return new Apply(this.statementService, this.applyType, this.mainSource.Clone(), this.applySource.Clone());
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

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
    }
}
