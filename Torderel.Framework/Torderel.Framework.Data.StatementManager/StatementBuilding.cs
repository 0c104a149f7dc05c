using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// What a statement builder produces: plain statement text with the values written in, or
    /// command text whose values are passed as SQL parameters.
    /// </summary>
    public enum WhatToBuild
    {
        /// <summary>Values are written into the text.</summary>
        Statement,

        /// <summary>Values are added to the parameter collection and named in the text.</summary>
        Command,

        /// <summary>Values are written into the text, also inside a command build.</summary>
        None,

        /// <summary>Values are written into the text.</summary>
        SqlStatement = Statement,

        /// <summary>Values are written into the text.</summary>
        OnlyStatement = Statement,

        /// <summary>Values are passed as parameters.</summary>
        SqlCommand = Command,

        /// <summary>Values are passed as parameters.</summary>
        BuildParameterizedSql = Command,

        /// <summary>Values are written into the text.</summary>
        BuildSqlString = Statement
    }

    /// <summary>
    /// Collects the SQL text that the statement parts write into it.
    /// </summary>
    public interface IStatementBuilder
    {
        /// <summary>Appends a text, a value or a statement part (which builds itself).</summary>
        void Append(object value);

        /// <summary>Appends a value, optionally without table alias.</summary>
        void Append(object value, bool suppressTableAlias);

        /// <summary>Appends a value as a command parameter and writes the parameter's name.</summary>
        void AppendCommandParameter(object value);

        /// <summary>Opens a scratch buffer that receives all appends until committed or rolled back.</summary>
        void TemporaryStart();

        /// <summary>Drops the topmost scratch buffer.</summary>
        void TemporaryRollback();

        /// <summary>Writes the topmost scratch buffer into the next buffer down.</summary>
        void TemporaryCommit();

        /// <summary>The text of the topmost scratch buffer.</summary>
        string TemporaryString { get; }

        /// <summary>The parameter collection of a command build (null for a statement build).</summary>
        SqlParameterCollection CommandParameters { get; }

        /// <summary>What is built.</summary>
        WhatToBuild WhatToBuild { get; set; }

        /// <summary>Whether table aliases are shortened.</summary>
        bool BeautifyStatement { get; }
    }

    /// <summary>
    /// A statement part that writes itself as SQL.
    /// </summary>
    public interface ISqlStatementBuilder
    {
        /// <summary>Writes the part into the builder.</summary>
        void BuildSqlStatement(IStatementBuilder builder);

        /// <summary>Builds the command text and adds the values to the parameters.</summary>
        string BuildSqlCommand(SqlParameterCollection commandParameters);

        /// <summary>Builds the statement text with the values written in.</summary>
        string BuildSqlStatement();
    }

    /// <summary>
    /// A statement part that can be written without its table aliases.
    /// </summary>
    public interface ISqlStatementBuilderWithSuppression : ISqlStatementBuilder
    {
        /// <summary>Writes the part into the builder.</summary>
        void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias);

        /// <summary>Builds the command text.</summary>
        string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias);

        /// <summary>Builds the statement text.</summary>
        string BuildSqlStatement(bool suppressTableAlias);
    }

    /// <summary>
    /// A part that can stand in a comparison (written without its output alias).
    /// </summary>
    public interface IForCompare
    {
        /// <summary>Writes the part as an operand of a comparison.</summary>
        void ForCompare(IStatementBuilder builder, bool suppressTableAlias);
    }

    /// <summary>
    /// Copies statement parts so that shared data sources stay shared in the copy.
    /// </summary>
    public interface ICloneHelper
    {
        /// <summary>Returns a copy of the item.</summary>
        T Clone<T>(T itemToClone);
    }

    /// <summary>
    /// Clone helper that maps every data source to one copy.
    /// </summary>
    public interface IDataSourceCloneHelper : ICloneHelper
    {
    }

    /// <summary>
    /// A part that copies itself through a clone helper.
    /// </summary>
    public interface IDataSourceCloneHelpable
    {
        /// <summary>Returns a copy made through the helper.</summary>
        object Clone(IDataSourceCloneHelper cloneHelper);
    }

    /// <summary>
    /// A part that names the tables it uses.
    /// </summary>
    public interface IHasInnerTables
    {
        /// <summary>The tables used.</summary>
        IList<ITable> InnerTables { get; }
    }

    /// <summary>
    /// A part that names the fields it uses.
    /// </summary>
    public interface IHasInnerFields
    {
        /// <summary>The fields used.</summary>
        IList<IField> InnerFields { get; }
    }

    /// <summary>
    /// Anything that can stand in a select list.
    /// </summary>
    public interface IForSelect : ISqlStatementBuilder, ICloneable, IXmlSerializable
    {
        /// <summary>The output alias.</summary>
        string Alias { get; }

        /// <summary>The column name in the result.</summary>
        string OutputName { get; }

        /// <summary>This element as a sort field.</summary>
        ISortField AsSortField(SortOrder sortOrder);

        /// <summary>Returns a copy.</summary>
        new IForSelect Clone();
    }

    /// <summary>
    /// Marks a statement element class with the interface it implements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class StatementElementAttribute : Attribute
    {
        /// <summary>Initializes the attribute.</summary>
        public StatementElementAttribute(Type elementInterface)
        {
            ElementInterface = elementInterface;
        }

        /// <summary>The interface.</summary>
        public Type ElementInterface { get; private set; }
    }
}
