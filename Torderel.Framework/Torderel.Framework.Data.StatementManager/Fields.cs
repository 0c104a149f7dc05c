using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// Sort direction of a sort field.
    /// </summary>
    public enum SortOrder
    {
        /// <summary>Not sorted.</summary>
        None,

        /// <summary>ASC</summary>
        Ascending,

        /// <summary>DESC</summary>
        Descending,

        /// <summary>ASC</summary>
        Asc = Ascending,

        /// <summary>DESC</summary>
        Desc = Descending
    }

    /// <summary>
    /// Something that can be compared in a condition.
    /// </summary>
    public interface IForConditions
    {
        /// <summary>Compares this with a value or another field (equality when no comparison is given).</summary>
        ICompareElement Compare(object field, CompareType compareType = CompareType.Equal);

        /// <summary>BETWEEN from AND to.</summary>
        IBetweenCondition Between(object from, object to);

        /// <summary>[NOT] BETWEEN from AND to.</summary>
        IBetweenCondition Between(bool not, object from, object to);
    }

    /// <summary>
    /// A column of a data source.
    /// </summary>
    public interface IField : IForSelect, IForCompare, IForConditions, IDataSourceCloneHelpable
    {
        /// <summary>The column name in the database.</summary>
        string NameInDatabase { get; }

        /// <summary>The source the column belongs to.</summary>
        IDataSource DataSource { get; }

        /// <summary>Whether the name is written in brackets.</summary>
        bool UseBrackets { get; }

        /// <summary>Returns a copy.</summary>
        new IField Clone();
    }

    /// <summary>
    /// The select list of a statement.
    /// </summary>
    public interface IFieldCollection : ICollection<IForSelect>, ICollection, ISqlStatementBuilder, ICloneable, IXmlSerializable
    {
        /// <summary>The number of elements.</summary>
        new int Count { get; }

        /// <summary>The element at the position.</summary>
        IForSelect this[int index] { get; }

        /// <summary>Removes all elements.</summary>
        new void Clear();

        /// <summary>The tables of the fields.</summary>
        IEnumerable<ITable> UsedTables { get; }

        /// <summary>Adds all elements of another collection.</summary>
        void Add(IFieldCollection collection);

        /// <summary>Adds a field of the source.</summary>
        void AddField(IDataSource dataSource, string fieldName, string alias);

        /// <summary>Adds a field of the main source.</summary>
        void AddField(string fieldName, string alias);

        /// <summary>Adds a field of the main source.</summary>
        void AddField(string fieldName);

        /// <summary>Adds a field.</summary>
        void AddField(IField field);

        /// <summary>Adds AVG(field).</summary>
        IForSelect AddAvgAggregat(IField selField, string alias);

        /// <summary>Adds CASE WHEN.</summary>
        IForSelect AddCaseWhenThenAggregat(object field, object when, object then, object otherwise, string alias);

        /// <summary>Adds COUNT(*).</summary>
        IForSelect AddCountAllAggregat(string alias);

        /// <summary>Adds COUNT(field).</summary>
        IForSelect AddCountAggregat(IField selField, string alias);

        /// <summary>Adds ISNULL(field, replacement).</summary>
        IForSelect AddIsNullAggregat(IField selField, string replacement, string alias);

        /// <summary>Adds MAX(field).</summary>
        IForSelect AddMaxAggregat(IField selField, string alias);

        /// <summary>Adds MIN(field).</summary>
        IForSelect AddMinAggregat(IField selField, string alias);

        /// <summary>Adds SUM(field).</summary>
        IForSelect AddSumAggregat(IField selField, string alias);

        /// <summary>Adds field1 op field2.</summary>
        IForSelect AddCalculateAggregat(object field1, CalculateOperator op, object field2, string alias);

        /// <summary>The field with this alias.</summary>
        IField GetFieldByAlias(string alias);

        /// <summary>The field with this database name.</summary>
        IField GetFieldByName(string name);

        /// <summary>The field with this output name.</summary>
        IField GetFieldByOutputName(string outputName);

        /// <summary>The element with this alias.</summary>
        IForSelect GetItemByAlias(string alias);

        /// <summary>The element with this database name.</summary>
        IForSelect GetItemByName(string name);

        /// <summary>The element with this output name.</summary>
        IForSelect GetItemByOutputName(string outputName);

        /// <summary>The elements of a type.</summary>
        IList<T> GetItems<T>() where T : class, ISqlStatementBuilder, ICloneable;

        /// <summary>Removes the element with this output name.</summary>
        bool RemoveByOutputName(string outputName);

        /// <summary>Returns a copy.</summary>
        new IFieldCollection Clone();
    }

    /// <summary>
    /// An element of ORDER BY.
    /// </summary>
    public interface ISortField : ISqlStatementBuilder, ICloneable, IDataSourceCloneHelpable
    {
        /// <summary>The sorted element.</summary>
        IForSelect Field { get; }

        /// <summary>The direction.</summary>
        SortOrder SortOrder { get; set; }
    }

    /// <summary>
    /// The ORDER BY list of a statement.
    /// </summary>
    public interface ISortFieldCollection : IList<ISortField>, ISqlStatementBuilder, ICloneable, IDataSourceCloneHelpable
    {
        /// <summary>Adds a sort field for the element.</summary>
        ISortField Add(IForSelect field, SortOrder sortOrder);

        /// <summary>Adds all sort fields of another collection.</summary>
        void Add(ISortFieldCollection sortFields);

        /// <summary>Whether a column with this output name or database name is sorted.</summary>
        bool Contains(string fieldName);

        /// <summary>Returns a copy.</summary>
        new ISortFieldCollection Clone();
    }

    /// <summary>
    /// The GROUP BY list of a statement.
    /// </summary>
    public interface IGroupFieldCollection : IList<ISqlStatementBuilder>, ISqlStatementBuilder, ICloneable, IDataSourceCloneHelpable
    {
    }
}
