using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// The alias of a data source in a statement (the "t0" in "FROM dbo.Tab t0").
    /// </summary>
    [Serializable]
    public struct DataSourceAlias : IEquatable<DataSourceAlias>
    {
        private readonly string value;

        /// <summary>Initializes the alias.</summary>
        public DataSourceAlias(string value)
        {
            this.value = value ?? string.Empty;
        }

        /// <summary>The length of the alias text.</summary>
        public int Length
        {
            get { return (value ?? string.Empty).Length; }
        }

        /// <summary>Converts a text into an alias.</summary>
        public static explicit operator DataSourceAlias(string value)
        {
            return new DataSourceAlias(value);
        }

        /// <summary>Converts an alias into its text.</summary>
        public static explicit operator string(DataSourceAlias alias)
        {
            return alias.value ?? string.Empty;
        }

        /// <summary>Compares two aliases.</summary>
        public static bool operator ==(DataSourceAlias a, DataSourceAlias b)
        {
            return a.Equals(b);
        }

        /// <summary>Compares two aliases.</summary>
        public static bool operator !=(DataSourceAlias a, DataSourceAlias b)
        {
            return !a.Equals(b);
        }

        /// <inheritdoc/>
        public bool Equals(DataSourceAlias other)
        {
            return string.Equals(value ?? string.Empty, other.value ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return obj is DataSourceAlias && Equals((DataSourceAlias)obj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return (value ?? string.Empty).ToUpperInvariant().GetHashCode();
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return value ?? string.Empty;
        }
    }

    /// <summary>
    /// Something a statement selects from: a table, a join, a sub-select, a function.
    /// </summary>
    public interface IDataSource : ISqlStatementBuilder, ICloneable, IXmlSerializable
    {
        /// <summary>The alias.</summary>
        DataSourceAlias Alias { get; set; }

        /// <summary>The sources this source is made of (itself for a table).</summary>
        IEnumerable<IDataSource> InnerSources { get; }

        /// <summary>Returns a copy.</summary>
        new IDataSource Clone();
    }

    /// <summary>
    /// A table (or view) of the database.
    /// </summary>
    public interface ITable : IDataSource, ISqlStatementBuilderWithSuppression, IDataSourceCloneHelpable
    {
        /// <summary>The table name.</summary>
        string Name { get; }

        /// <summary>The owner (schema).</summary>
        string Owner { get; }

        /// <summary>Whether names are written in brackets.</summary>
        bool UseBrackets { get; }

        /// <summary>Creates a field of this table.</summary>
        IField CreateField(string fieldName, string fieldAlias);

        /// <summary>Returns a copy.</summary>
        new ITable Clone();
    }

    /// <summary>
    /// A sub-select used as a table.
    /// </summary>
    public interface ISubSelectAsTable : ITable
    {
        /// <summary>A collection with a field for every output column of the sub-select.</summary>
        IFieldCollection CreateFieldCollection();

        /// <summary>The statements of the sub-select (one, or those of a union).</summary>
        IList<ISelectStatement> Statements { get; }

        /// <summary>Returns a copy.</summary>
        new ISubSelectAsTable Clone();
    }

    /// <summary>
    /// A union used as a table.
    /// </summary>
    public interface IUnionAsTable : ISubSelectAsTable
    {
        /// <summary>The union.</summary>
        IUnion Union { get; }

        /// <summary>Returns a copy.</summary>
        new IUnionAsTable Clone();
    }

    /// <summary>
    /// A table valued function used as a source.
    /// </summary>
    public interface IFunctionSource : ITable, IForSelect
    {
        /// <summary>The function parameters by name, in call order.</summary>
        IDictionary<string, object> FunctionParameters { get; }

        /// <summary>Returns a copy.</summary>
        new IFunctionSource Clone();
    }

    /// <summary>
    /// Kind of a join.
    /// </summary>
    public enum JoinType
    {
        /// <summary>INNER JOIN</summary>
        Inner,

        /// <summary>LEFT OUTER JOIN</summary>
        LeftOuter,

        /// <summary>RIGHT OUTER JOIN</summary>
        RightOuter,

        /// <summary>FULL OUTER JOIN</summary>
        FullOuter,

        /// <summary>CROSS JOIN</summary>
        Cross,

        /// <summary>INNER JOIN</summary>
        InnerJoin = Inner,

        /// <summary>LEFT OUTER JOIN</summary>
        LeftJoin = LeftOuter,

        /// <summary>RIGHT OUTER JOIN</summary>
        RightJoin = RightOuter,

        /// <summary>FULL OUTER JOIN</summary>
        FullJoin = FullOuter
    }

    /// <summary>
    /// Join hint of SQL Server.
    /// </summary>
    public enum JoinHint
    {
        /// <summary>No hint.</summary>
        None,

        /// <summary>LOOP</summary>
        Loop,

        /// <summary>HASH</summary>
        Hash,

        /// <summary>MERGE</summary>
        Merge,

        /// <summary>REMOTE</summary>
        Remote
    }

    /// <summary>
    /// Two sources joined on conditions.
    /// </summary>
    public interface IJoin : IDataSource, IDataSourceCloneHelpable
    {
        /// <summary>The first (index 0) or second (index 1) source.</summary>
        IDataSource this[int index] { get; }

        /// <summary>The kind of the join.</summary>
        JoinType JoinType { get; }

        /// <summary>The join hint.</summary>
        JoinHint JoinHint { get; set; }

        /// <summary>The join conditions.</summary>
        IConditionCollection On { get; set; }

        /// <summary>Returns a copy.</summary>
        new IJoin Clone();
    }

    /// <summary>
    /// CROSS APPLY / OUTER APPLY of a source.
    /// </summary>
    public interface IApply : IDataSource
    {
    }

    /// <summary>
    /// PIVOT of a source.
    /// </summary>
    public interface IPivot : IDataSource
    {
    }
}
