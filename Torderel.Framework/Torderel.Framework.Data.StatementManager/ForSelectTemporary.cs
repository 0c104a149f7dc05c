/*
 * Wraps one statement element, such as an aggregate, as a selectable column or source with an
 * optional alias. Every text-building entry point funnels into Build, which writes the element
 * through the supplied builder or a newly created one, then appends " AS alias" unless that is
 * suppressed. ForCompare either hands off to the element or writes the element without an alias.
 * Cloning copies the element through a clone helper and keeps the alias text unchanged, and
 * building and cloning share one lock.
 */
using System;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.StatementManager;

namespace Torderel.Framework.Data.StatementManager
{
    [Serializable]
    class ForSelectTemporary<T>
        : IForSelect, IForCompare, IDataSourceCloneHelpable
        where T : ISqlStatementBuilder, ICloneable
    {
        #region ForSelectTemporary

        /// <summary>
        /// statementService supplies the builders for the string-returning overloads and the clone
        /// helper for the parameterless Clone.
        /// </summary>
        public ForSelectTemporary(IExtendedSqlStatementService statementService)
        {
            this.statementService = statementService;
        }

        public ForSelectTemporary(IExtendedSqlStatementService statementService, T statementElement, string alias)
            : this(statementService)
        {
            this.statementElement = statementElement;
            this.alias = alias;
        }

        #endregion ForSelectTemporary

        #region XmlName

        /// <summary>
        /// Element names for the ForSelect XML form; the private constructor keeps the class from
        /// being instantiated.
        /// </summary>
        private class XmlString
        {
            public const string Root = "ForSelect";
            public const string InnerElement = "InnerElement";
            public const string Alias = "Alias";

            private XmlString()
            {
            }
        }

        #endregion XmlName

        #region Members

        private readonly T statementElement;
        private readonly string alias;
        private readonly IExtendedSqlStatementService statementService;

        /// <summary>
        /// Build and Clone(ICloneHelper) both lock on this, so a clone never overlaps a build of
        /// the same instance.
        /// </summary>
        private readonly object lockObject = new object();

        #endregion Members

        #region methods

        private void Build(IStatementBuilder builder, bool suppressTableAlias)
        {
            lock (lockObject)
            {
                // Aggregates such as ROUND(...) bring their own parentheses, so only other
                // elements are wrapped. A RoundAggregat aliased "r" gives "ROUND(x,2) AS r", and
                // any other element aliased "s" gives "(...) AS s".
                bool exit = (statementElement is IAggregat);
                if (!exit)
                {
                    builder.Append("(");
                }

                // Handing the element to the builder lets it write itself into the same buffer;
                // IrwStatementBuilder does this by calling the element's BuildSqlStatement with
                // itself.
                builder.Append(statementElement);

                if (!exit)
                {
                    builder.Append(")");
                }

                // alias must be non-null whenever the alias is not suppressed, since its Length is
                // read; an empty alias writes no AS clause.
                if (!suppressTableAlias && alias.Length > 0)
                {
                    builder.Append(" AS ");
                    builder.Append(alias);
                }
            }
        }

        #region BuildSqlStatement()

        public void BuildSqlStatement(IStatementBuilder builder)
        {
            BuildSqlStatement(builder, false);
        }

        public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            Build(builder, suppressTableAlias);
        }

        public string BuildSqlStatement()
        {
            return BuildSqlStatement(false);
        }

        /// <summary>
        /// Uses a new builder in Statement mode with no parameter collection, so the result is
        /// plain SQL text rather than a parameterised command.
        /// </summary>
        public string BuildSqlStatement(bool suppressTableAlias)
        {
            IStatementBuilder builder = statementService.CreateStandardStatementBuilder(WhatToBuild.Statement, null, false);
            Build(builder, suppressTableAlias);

            return builder.ToString();
        }

        #endregion BuildSqlStatement()

        #region BuildSqlCommand()

        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            return BuildSqlCommand(commandParameters, false);
        }

        /// <summary>
        /// Command mode passes commandParameters to the builder, so values written during Build can
        /// be added to that collection as SqlParameters.
        /// </summary>
        public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
        {
            IStatementBuilder builder = statementService.CreateStandardStatementBuilder(WhatToBuild.Command, commandParameters, false);
            Build(builder, suppressTableAlias);

            return builder.ToString();
        }

        #endregion BuildSqlCommand()

        #region IForCompare Members

        /// <summary>
        /// An element with its own comparison form decides the output; otherwise the element is
        /// written without the alias, whatever suppressTableAlias says.
        /// </summary>
        public void ForCompare(IStatementBuilder builder, bool suppressTableAlias)
        {
            IForCompare fwoa = statementElement as IForCompare;
            if (fwoa != null)
            {
                fwoa.ForCompare(builder, suppressTableAlias);
            }
            else
            {
                BuildSqlStatement(builder, true);
            }
        }

        #endregion IForCompare Members

        #endregion methods

        #region Properties

        public string Alias
        {
            get
            {
                return alias;
            }
        }

        /// <remarks>
        /// Because some clients workes with empty string rather then exception, we have to keep this construction
        /// </remarks>
        #region OutputName

        public string OutputName
        {
            get
            {
                return alias;
            }
        }

        #endregion OutputName

        public T InnerElement
        {
            get
            {
                return statementElement;
            }
        }

        #endregion Properties

        #region XmlSerializer Members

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

        #endregion XmlSerializer Members

        #region IForSelect Members

        /// <summary>
        /// This wrapper cannot serve as a sort field; callers get NotSupportedException.
        /// </summary>
        public ISortField AsSortField(SortOrder sortOrder)
        {
            throw new NotSupportedException();
        }

        #endregion IForSelect Members

        #region C# Stuff

        public override bool Equals(object obj)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return EqualsHelper.GetHashCodeWithNullTest(alias, statementElement);
        }

        #endregion C# Stuff

        #region Clone

        public IForSelect Clone()
        {
            return Clone(statementService.CreateDataSourceCloneHelper());
        }

        /// <summary>
        /// The element goes through cloneHelper so that shared data sources and alias renaming are
        /// handled the same way as for the rest of the statement; the alias string and statement
        /// service are reused as they are.
        /// </summary>
        internal IForSelect Clone(ICloneHelper cloneHelper)
        {
            lock (lockObject)
            {
                return new ForSelectTemporary<T>(this.statementService, cloneHelper.Clone(this.statementElement), this.alias);
            }
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// IDataSourceCloneHelper converts to ICloneHelper here, so this interface route ends in
        /// the same internal Clone.
        /// </summary>
        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            return Clone(cloneHelper);
        }

        #endregion Clone
    }
}
