using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// A complete SQL statement.
    /// </summary>
    public interface IStatement : ISqlStatementBuilder, ICloneable, IDataSourceCloneHelpable, IXmlSerializable, IDisposable
    {
        /// <summary>Builds a command with the text and the parameters.</summary>
        SqlCommand BuildSqlCommand();

        /// <summary>Builds a command with the text and the parameters, aliases shortened if asked.</summary>
        SqlCommand BuildSqlCommand(bool beautify);

        /// <summary>Returns a copy.</summary>
        new IStatement Clone();
    }

    /// <summary>
    /// SELECT.
    /// </summary>
    public interface ISelectStatement : IStatement
    {
        /// <summary>The select list.</summary>
        IFieldCollection SelectFields { get; }

        /// <summary>The FROM source.</summary>
        IDataSource From { get; set; }

        /// <summary>The WHERE conditions.</summary>
        IConditionCollection Where { get; set; }

        /// <summary>The ORDER BY list.</summary>
        ISortFieldCollection SortFields { get; }

        /// <summary>The GROUP BY list.</summary>
        IGroupFieldCollection GroupFields { get; }

        /// <summary>SELECT DISTINCT.</summary>
        bool Distinct { get; set; }

        /// <summary>TOP n (0: none).</summary>
        int Top { get; set; }

        /// <summary>The TOP clause.</summary>
        ITop TopValue { get; set; }

        /// <summary>The OPTION clause.</summary>
        IOptionClause OptionClause { get; set; }

        /// <summary>The EXCEPT clause.</summary>
        IExceptClause Except { get; set; }

        /// <summary>This statement as a sub-select in FROM.</summary>
        ISubSelectAsTable AsTable(string alias);

        /// <summary>This statement as a sub-select column.</summary>
        IForSelect ForSelect(string alias);

        /// <summary>Returns a copy.</summary>
        new ISelectStatement Clone();
    }

    /// <summary>
    /// UNION [ALL] of select statements.
    /// </summary>
    public interface IUnion : IStatement
    {
        /// <summary>UNION ALL when set.</summary>
        bool All { get; set; }

        /// <summary>The statements.</summary>
        IList<ISelectStatement> Statements { get; }

        /// <summary>This union as a table in FROM.</summary>
        IUnionAsTable AsTable(string owner, string alias);

        /// <summary>Returns a copy.</summary>
        new IUnion Clone();
    }

    /// <summary>
    /// UPDATE table SET ... WHERE ...
    /// </summary>
    public interface IUpdateStatement : IStatement
    {
        /// <summary>The updated table.</summary>
        ITable Table { get; set; }

        /// <summary>The SET list.</summary>
        IList<IFieldValue> Values { get; }

        /// <summary>The WHERE conditions.</summary>
        IConditionCollection Where { get; }
    }

    /// <summary>
    /// INSERT INTO table (columns) VALUES (...) or SELECT ...
    /// </summary>
    public interface IInsertStatement : IStatement
    {
        /// <summary>The table.</summary>
        ITable Table { get; set; }

        /// <summary>The columns and values.</summary>
        IList<IFieldValue> Values { get; }

        /// <summary>A select that gives the rows instead of VALUES.</summary>
        ISelectStatement Select { get; set; }
    }

    /// <summary>
    /// DELETE FROM table WHERE ...
    /// </summary>
    public interface IDeleteStatement : IStatement
    {
        /// <summary>The table.</summary>
        ITable Table { get; set; }

        /// <summary>The WHERE conditions.</summary>
        IConditionCollection Where { get; }
    }
}
