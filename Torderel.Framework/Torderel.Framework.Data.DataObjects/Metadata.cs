using System.Collections.Generic;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Framework.Data.DataObjects
{
    /// <summary>
    /// The database metadata of a column.
    /// </summary>
    public interface IColumnMetadata
    {
        /// <summary>The column name.</summary>
        string ColumnName { get; }

        /// <summary>The property the column is mapped to (empty: the column name).</summary>
        string PropertyName { get; }

        /// <summary>The zero-based position in the table.</summary>
        int Ordinal { get; }

        /// <summary>The one-based position in the table.</summary>
        int FieldPosition { get; }

        /// <summary>The SQL Server type name ("int", "varchar", ...).</summary>
        string SqlType { get; }

        /// <summary>The length of a character column.</summary>
        int? CharLength { get; }

        /// <summary>The scale of a numeric column.</summary>
        int? NumericScale { get; }

        /// <summary>The position in the primary key (null or 0: not part of it).</summary>
        int? PKOrder { get; }

        /// <summary>Whether the column takes NULL.</summary>
        bool IsNullable { get; }

        /// <summary>Whether the column is not stored.</summary>
        bool IsTransient { get; }

        /// <summary>The default value as SQL text.</summary>
        string DefaultValue { get; }

        /// <summary>The data element of the column.</summary>
        int? DatenelementId { get; }

        /// <summary>Whether the column has the name (ignoring case).</summary>
        bool MatchesName(string name);
    }

    /// <summary>
    /// The columns of a table, in position order.
    /// </summary>
    public interface IColumnMetadataCollection : IEnumerable<IColumnMetadata>
    {
        /// <summary>The number of columns.</summary>
        int Count { get; }

        /// <summary>The column at the zero-based position.</summary>
        IColumnMetadata this[int ordinal] { get; }
    }

    /// <summary>
    /// The database metadata of a table, view or table valued function.
    /// </summary>
    public interface IDbObjectMetadata
    {
        /// <summary>The object's id.</summary>
        int Id { get; }

        /// <summary>The name in the database.</summary>
        string Name { get; }

        /// <summary>The alias (type name) the object is known by.</summary>
        string Alias { get; }

        /// <summary>The kind of object.</summary>
        TableTypes Type { get; }

        /// <summary>The id of the file that holds the object.</summary>
        int FileId { get; }

        /// <summary>The project prefix.</summary>
        string ProjectPrefix { get; }

        /// <summary>The columns in position order.</summary>
        IColumnMetadataCollection SortedColumns { get; }

        /// <summary>All fields, transient ones included.</summary>
        IEnumerable<IFieldData> AllFields { get; }

        /// <summary>The stored fields.</summary>
        IEnumerable<IFieldData> Fields { get; }

        /// <summary>The primary key fields.</summary>
        IEnumerable<IFieldData> PrimaryKeyFields { get; }

        /// <summary>The number of primary key fields.</summary>
        int AnzPrimaryKeySegm { get; }

        /// <summary>Whether the object is a table valued function.</summary>
        bool IsTableValuedFunction { get; }

        /// <summary>Whether writing goes through stored procedures.</summary>
        bool UseSTP4Writing { get; }

        /// <summary>Whether rows are written in bulk.</summary>
        bool WriteBulk { get; }

        /// <summary>Whether the object has validity columns.</summary>
        bool HasGueltigkeit { get; }

        /// <summary>Whether the object has a cost system column.</summary>
        bool HasKostSystemNr { get; }

        /// <summary>Whether the object has a client column.</summary>
        bool HasMdtId { get; }

        /// <summary>Whether the object has version columns.</summary>
        bool HasVersion { get; }

        /// <summary>Whether the object has a year column.</summary>
        bool HasWJ { get; }

        /// <summary>Whether the object has a year id column.</summary>
        bool HasWJId { get; }

        /// <summary>Whether the object takes part in consistency checks.</summary>
        bool IsKonsistenzRelevant { get; }

        /// <summary>Whether the object holds master data.</summary>
        bool IsStammdatum { get; }
    }

    /// <summary>
    /// The metadata of the database objects, by alias.
    /// </summary>
    public interface IDbObjectMetadataCollection : IEnumerable<IDbObjectMetadata>
    {
        /// <summary>The number of objects.</summary>
        int Count { get; }

        /// <summary>The metadata of the object with the alias.</summary>
        bool TryGetValue(string alias, out IDbObjectMetadata metadata);
    }
}
