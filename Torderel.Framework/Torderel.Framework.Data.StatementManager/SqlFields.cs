/*
 * Builds the column-like parts of a SQL statement and the comma-separated lists that hold them:
 * plain table columns, literal or expression columns, wrapped sub-parts, ORDER BY entries, and the
 * select, sort and group lists. Every part writes itself into an IStatementBuilder through
 * BuildSqlStatement. ForCompare writes the same column without its output alias, for use in
 * conditions, sorting and grouping. The lists share SqlPartList, which joins elements with ", "
 * and copies them through an IDataSourceCloneHelper so that cloned columns point at cloned
 * sources. The thread-static SingleTable is read whenever a field writes itself, so it only takes
 * effect if it was set on the thread that writes the statement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// A column: alias.name [AS output alias].
    /// </summary>
    [Serializable]
    public class SqlField : SqlPart, IField
    {
        /// <summary>Initializes the field.</summary>
        public SqlField(IDataSource dataSource, string name, string alias, bool useBrackets)
        {
            // The source may be null; ForCompare and Equals both treat a null source as a column
            // written without any table prefix.
            DataSource = dataSource;
            NameInDatabase = name;
            // A null alias becomes empty, so OutputName and BuildSqlStatement can test
            // Alias.Length without a null check.
            Alias = alias ?? string.Empty;
            UseBrackets = useBrackets;
        }

        /// <inheritdoc/>
        public string NameInDatabase { get; private set; }

        /// <inheritdoc/>
        public IDataSource DataSource { get; private set; }

        /// <inheritdoc/>
        public bool UseBrackets { get; private set; }

        /// <inheritdoc/>
        public string Alias { get; private set; }

        /// <inheritdoc/>
        public string OutputName
        {
            // For example, a column Id with no alias reports Id, and with alias Key it reports
            // Key.
            get { return Alias.Length > 0 ? Alias : NameInDatabase; }
        }

        /// <summary>The only table of the statement whose conditions are being written, if it has one.</summary>
        [ThreadStatic]
        internal static ITable SingleTable;

        /// <summary>
        /// Writes the column without output alias: alias.name (name alone when suppressed, or when the
        /// statement reads a single other table).
        /// </summary>
        public void ForCompare(IStatementBuilder builder, bool suppressTableAlias)
        {
            // SingleTable is thread-static, so each thread sees only the value it set itself, and
            // it is null on a thread that never set it.
            ITable single = SingleTable;
            // The prefix is dropped when a single table is set and this field's source alias
            // differs from that table's alias, compared without case; for instance SingleTable
            // alias o with source alias c gives the bare column name.
            if (single != null && DataSource != null && !string.Equals((string)single.Alias, (string)DataSource.Alias, StringComparison.OrdinalIgnoreCase))
            {
                suppressTableAlias = true;
            }

            // A field without a source never gets a prefix, whatever the flag says.
            if (!suppressTableAlias && DataSource != null)
            {
                // The alias is written as it is, not passed through SqlText.Name.
                if (DataSource.Alias.Length > 0)
                {
                    builder.Append(DataSource.Alias);
                    builder.Append(".");
                }
                else
                {
                    // With no alias, only a source that is an ITable with a non-empty name gives a
                    // prefix, written through SqlText.Name with the table's own bracket setting;
                    // any other source leaves the column bare.
                    ITable table = DataSource as ITable;
                    if (table != null && !string.IsNullOrEmpty(table.Name))
                    {
                        builder.Append(SqlText.Name(table.Name, table.UseBrackets) + ".");
                    }
                }
            }

            // The column name is bracketed or not by the field's own UseBrackets, independent of
            // the table's setting.
            builder.Append(SqlText.Name(NameInDatabase, UseBrackets));
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            ForCompare(builder, suppressTableAlias);
            // AS is skipped when the alias repeats the column name in any letter case: name ID
            // with alias id writes only t.ID, while name ID with alias Key writes t.ID AS Key,
            // bracketed as the field says.
            if (Alias.Length > 0 && !string.Equals(Alias, NameInDatabase, StringComparison.OrdinalIgnoreCase))
            {
                builder.Append(" AS " + SqlText.Name(Alias, UseBrackets));
            }
        }

        /// <inheritdoc/>
        public ISortField AsSortField(SortOrder sortOrder)
        {
            // Each call makes a new sort part that keeps a reference to this field.
            return new SqlSortField(this, sortOrder);
        }

        /// <inheritdoc/>
        public ICompareElement Compare(object field, CompareType compareType)
        {
            return new SqlCompareElement(this, field, compareType);
        }

        /// <inheritdoc/>
        public IBetweenCondition Between(object from, object to)
        {
            // The non-negated form; the overload below takes the NOT flag first.
            return new SqlBetweenCondition(false, this, from, to);
        }

        /// <inheritdoc/>
        public IBetweenCondition Between(bool not, object from, object to)
        {
            return new SqlBetweenCondition(not, this, from, to);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // The source goes through the helper so the copy refers to the cloned source rather
            // than the original one; name, alias and bracket flag are copied as they are.
            return new SqlField(cloneHelper.Clone(DataSource), NameInDatabase, Alias, UseBrackets);
        }

        /// <inheritdoc/>
        public IField Clone()
        {
            return CopyAs<IField>();
        }

        /// <summary>
        /// The IForSelect copy is the same as the IField copy.
        /// </summary>
        IForSelect IForSelect.Clone()
        {
            return Clone();
        }

        /// <summary>Two fields are equal when they name the same column of equal sources with the same alias.</summary>
        public override bool Equals(object obj)
        {
            // Only another SqlField can be equal. Names and aliases compare without case, and
            // sources compare only by their Alias, so two different sources sharing an alias give
            // equal fields.
            SqlField other = obj as SqlField;
            return other != null
                && string.Equals(NameInDatabase, other.NameInDatabase, StringComparison.OrdinalIgnoreCase)
                && string.Equals(Alias, other.Alias, StringComparison.OrdinalIgnoreCase)
                && (DataSource == null ? other.DataSource == null : other.DataSource != null && DataSource.Alias == other.DataSource.Alias);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Only the name feeds the hash, case-insensitively, which keeps equal fields on equal
            // hashes because Equals also compares names without case.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(NameInDatabase ?? string.Empty);
        }
    }

    /// <summary>
    /// A constant or expression text as a column: text [AS alias].
    /// </summary>
    [Serializable]
    public class SqlValueField : SqlPart, IValueField, IForCompare
    {
        /// <summary>
        /// Written into the statement exactly as given, with no quoting or bracketing.
        /// </summary>
        private readonly string text;

        /// <summary>Initializes the value field.</summary>
        public SqlValueField(string text, string alias)
        {
            this.text = text;
            Alias = alias ?? string.Empty;
        }

        /// <inheritdoc/>
        public string Alias { get; private set; }

        /// <inheritdoc/>
        public string OutputName
        {
            // Without an alias the output name is empty, so lookups by output name cannot find
            // this column.
            get { return Alias; }
        }

        /// <inheritdoc/>
        public void ForCompare(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Only the raw text is written, so conditions and groupings repeat the expression
            // itself.
            builder.Append(text);
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            builder.Append(text);
            if (Alias.Length > 0)
            {
                // Unlike in SqlField, the alias here is written as given and not through
                // SqlText.Name, and the suppressTableAlias flag is ignored.
                builder.Append(" AS " + Alias);
            }
        }

        /// <inheritdoc/>
        public ISortField AsSortField(SortOrder sortOrder)
        {
            return new SqlSortField(this, sortOrder);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return new SqlValueField(text, Alias);
        }

        /// <inheritdoc/>
        public IForSelect Clone()
        {
            return CopyAs<IForSelect>();
        }
    }

    /// <summary>
    /// A statement part as a column: (part) AS alias; aggregates keep their own parentheses.
    /// </summary>
    [Serializable]
    public class SqlSelectColumn : SqlPart, IForSelect, IForCompare
    {
        /// <summary>
        /// The wrapped part builds its own text; this column only adds parentheses and the alias.
        /// </summary>
        private readonly ISqlStatementBuilder element;

        /// <summary>Initializes the column.</summary>
        public SqlSelectColumn(ISqlStatementBuilder element, string alias)
        {
            this.element = element;
            Alias = alias ?? string.Empty;
        }

        /// <summary>The wrapped part.</summary>
        public ISqlStatementBuilder InnerElement
        {
            get { return element; }
        }

        /// <inheritdoc/>
        public string Alias { get; private set; }

        /// <inheritdoc/>
        public string OutputName
        {
            get { return Alias; }
        }

        /// <inheritdoc/>
        public void ForCompare(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Aggregates are written bare because they bring their own parentheses; every other
            // part, for example a sub-select, is wrapped so it stays one operand.
            bool wrap = !(element is IAggregat);
            if (wrap)
            {
                builder.Append("(");
            }

            // The single-argument overload is used, so the suppressTableAlias flag does not reach
            // the inner part.
            element.BuildSqlStatement(builder);
            if (wrap)
            {
                builder.Append(")");
            }
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            ForCompare(builder, suppressTableAlias);
            // Suppressing table aliases here also drops the output alias.
            if (!suppressTableAlias && Alias.Length > 0)
            {
                builder.Append(" AS " + Alias);
            }
        }

        /// <inheritdoc/>
        public ISortField AsSortField(SortOrder sortOrder)
        {
            return new SqlSortField(this, sortOrder);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // The inner part is cloned through the helper so its sources follow the clone.
            return new SqlSelectColumn(cloneHelper.Clone(element), Alias);
        }

        /// <inheritdoc/>
        public IForSelect Clone()
        {
            return CopyAs<IForSelect>();
        }
    }

    /// <summary>
    /// An ORDER BY element: column ASC|DESC.
    /// </summary>
    [Serializable]
    public class SqlSortField : SqlPart, ISortField
    {
        /// <summary>Initializes the sort field.</summary>
        public SqlSortField(IForSelect field, SortOrder sortOrder)
        {
            // Field is kept by reference; SortOrder can be changed later, Field cannot.
            Field = field;
            SortOrder = sortOrder;
        }

        /// <inheritdoc/>
        public IForSelect Field { get; private set; }

        /// <inheritdoc/>
        public SortOrder SortOrder { get; set; }

        /// <summary>
        /// Fields are written as alias.name; other columns by their output name when they have one.
        /// </summary>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // A non-IField column with an output name is sorted by that name, which refers back to
            // the select list; an IField, or any column without an output name, is written as the
            // operand itself.
            if (!(Field is IField) && !string.IsNullOrEmpty(Field.OutputName))
            {
                builder.Append(Field.OutputName);
            }
            else
            {
                SqlText.AppendOperand(builder, Field, suppressTableAlias);
            }

            // Any SortOrder other than Ascending or Descending writes no direction, leaving it to
            // the database default.
            if (SortOrder == SortOrder.Ascending)
            {
                builder.Append(" ASC");
            }
            else if (SortOrder == SortOrder.Descending)
            {
                builder.Append(" DESC");
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return new SqlSortField(cloneHelper.Clone(Field), SortOrder);
        }
    }

    /// <summary>
    /// A list of statement parts written separated by commas.
    /// </summary>
    /// <typeparam name="T">The element type.</typeparam>
    [Serializable]
    public abstract class SqlPartList<T> : SqlPart, IList<T>
    {
        /// <summary>The elements.</summary>
        protected readonly List<T> Items = new List<T>();

        /// <inheritdoc/>
        public T this[int index]
        {
            get { return Items[index]; }
            // The setter replaces the element in place without going through Add, so a subclass
            // that overrides Add or Insert does not see it.
            set { Items[index] = value; }
        }

        /// <inheritdoc/>
        public int Count
        {
            get { return Items.Count; }
        }

        /// <inheritdoc/>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public virtual void Add(T item)
        {
            // Virtual so a subclass can refuse or check new elements; the collection-merging Add
            // methods of the subclasses route through it.
            Items.Add(item);
        }

        /// <inheritdoc/>
        public void Clear()
        {
            Items.Clear();
        }

        /// <inheritdoc/>
        public bool Contains(T item)
        {
            // Uses the element type's equality, which for SqlField is the case-insensitive Equals.
            return Items.Contains(item);
        }

        /// <inheritdoc/>
        public void CopyTo(T[] array, int arrayIndex)
        {
            Items.CopyTo(array, arrayIndex);
        }

        /// <inheritdoc/>
        public int IndexOf(T item)
        {
            return Items.IndexOf(item);
        }

        /// <inheritdoc/>
        public virtual void Insert(int index, T item)
        {
            Items.Insert(index, item);
        }

        /// <inheritdoc/>
        public bool Remove(T item)
        {
            return Items.Remove(item);
        }

        /// <inheritdoc/>
        public void RemoveAt(int index)
        {
            Items.RemoveAt(index);
        }

        /// <inheritdoc/>
        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        /// <summary>Writes one element.</summary>
        protected abstract void BuildItem(IStatementBuilder builder, T item, bool suppressTableAlias);

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Elements are joined with comma and space, nothing is written for an empty list, and
            // no keyword is written here.
            for (int i = 0; i < Items.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(", ");
                }

                BuildItem(builder, Items[i], suppressTableAlias);
            }
        }

        /// <summary>Copies the elements into the list through the helper.</summary>
        protected TList CopyItemsInto<TList>(TList copy, IDataSourceCloneHelper cloneHelper)
            where TList : SqlPartList<T>
        {
            // Items are added directly to the copy's backing list, bypassing its Add override.
            // Each element goes through the helper so that its sources are cloned together with
            // it.
            foreach (T item in Items)
            {
                copy.Items.Add(cloneHelper.Clone(item));
            }

            // The typed copy is returned so subclasses can pass it straight back from CloneWith.
            return copy;
        }
    }

    /// <summary>
    /// The ORDER BY list.
    /// </summary>
    [Serializable]
    public class SqlSortFieldCollection : SqlPartList<ISortField>, ISortFieldCollection
    {
        /// <inheritdoc/>
        public ISortField Add(IForSelect field, SortOrder sortOrder)
        {
            // The field decides which sort part it becomes; on an Unsorted collection the Add call
            // throws after that part has been made.
            ISortField sortField = field.AsSortField(sortOrder);
            Add(sortField);
            return sortField;
        }

        /// <inheritdoc/>
        public void Add(ISortFieldCollection sortFields)
        {
            // ToList takes a snapshot first, so adding a collection to itself doubles it instead
            // of failing while it is enumerated.
            foreach (ISortField sortField in sortFields.ToList())
            {
                Add(sortField);
            }
        }

        /// <inheritdoc/>
        public bool Contains(string fieldName)
        {
            // A name matches an entry's output name, or for plain fields also its database name,
            // ignoring case; entries whose Field is null never match.
            return Items.Any(s => s.Field != null
                && (string.Equals(s.Field.OutputName, fieldName, StringComparison.OrdinalIgnoreCase)
                    || (s.Field is IField && string.Equals(((IField)s.Field).NameInDatabase, fieldName, StringComparison.OrdinalIgnoreCase))));
        }

        /// <inheritdoc/>
        protected override void BuildItem(IStatementBuilder builder, ISortField item, bool suppressTableAlias)
        {
            // Each entry is written with the single-argument overload, so the collection's
            // suppressTableAlias flag is not passed on.
            item.BuildSqlStatement(builder);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // A fresh collection receives helper clones of every entry.
            return CopyItemsInto(new SqlSortFieldCollection(), cloneHelper);
        }

        /// <inheritdoc/>
        public ISortFieldCollection Clone()
        {
            return CopyAs<ISortFieldCollection>();
        }
    }

    /// <summary>
    /// Marks a select statement as deliberately unsorted: it takes no sort fields and writes no ORDER BY.
    /// </summary>
    [Serializable]
    public class Unsorted : SqlSortFieldCollection
    {
        /// <summary>Refused: an unsorted statement has no sort fields.</summary>
        public override void Add(ISortField item)
        {
            // Throwing here also blocks the other Add overloads and Insert, since they all end in
            // this method.
            throw new NotSupportedException("The statement is marked unsorted; switch Unsorted off before adding sort fields.");
        }

        /// <summary>Refused: an unsorted statement has no sort fields.</summary>
        public override void Insert(int index, ISortField item)
        {
            // Routed to Add so that it throws the same exception.
            Add(item);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // A new empty instance is the copy, since Add and Insert refuse every entry.
            return new Unsorted();
        }
    }

    /// <summary>
    /// The GROUP BY list; columns are written without their output alias.
    /// </summary>
    [Serializable]
    public class SqlGroupFieldCollection : SqlPartList<ISqlStatementBuilder>, IGroupFieldCollection
    {
        /// <inheritdoc/>
        protected override void BuildItem(IStatementBuilder builder, ISqlStatementBuilder item, bool suppressTableAlias)
        {
            // The table-alias flag is passed through to each operand.
            SqlText.AppendOperand(builder, item, suppressTableAlias);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return CopyItemsInto(new SqlGroupFieldCollection(), cloneHelper);
        }
    }

    /// <summary>
    /// The select list.
    /// </summary>
    [Serializable]
    public class SqlFieldCollection : SqlPartList<IForSelect>, IFieldCollection
    {
        /// <summary>
        /// Factory for the aggregates built by the Add…Aggregat methods; it is shared with copies
        /// of this list, not cloned.
        /// </summary>
        private readonly ISqlStatementService service;

        /// <summary>Initializes the list; aggregates are made by the service.</summary>
        public SqlFieldCollection(ISqlStatementService service)
        {
            this.service = service;
        }

        /// <inheritdoc/>
        public IEnumerable<ITable> UsedTables
        {
            // Only plain fields whose source is an ITable count. Expression columns and sourceless
            // fields are skipped, and duplicates are removed by the tables' own equality.
            get { return Items.OfType<IField>().Select(f => f.DataSource).OfType<ITable>().Distinct(); }
        }

        /// <inheritdoc/>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public object SyncRoot
        {
            // The backing list itself serves as the lock object.
            get { return Items; }
        }

        /// <inheritdoc/>
        public void CopyTo(Array array, int index)
        {
            ((ICollection)Items).CopyTo(array, index);
        }

        /// <inheritdoc/>
        public void Add(IFieldCollection collection)
        {
            // A snapshot is taken first, so adding a collection to itself works, and each item
            // goes through the virtual Add.
            foreach (IForSelect item in collection.ToList())
            {
                Add(item);
            }
        }

        /// <inheritdoc/>
        public void AddField(IDataSource dataSource, string fieldName, string alias)
        {
            // Fields added by name never use brackets; to get brackets, pass a ready IField
            // instead.
            Add(new SqlField(dataSource, fieldName, alias, false));
        }

        /// <inheritdoc/>
        public void AddField(string fieldName, string alias)
        {
            // No source, so the field is written without a table prefix.
            AddField(null, fieldName, alias);
        }

        /// <inheritdoc/>
        public void AddField(string fieldName)
        {
            AddField(null, fieldName, string.Empty);
        }

        /// <inheritdoc/>
        public void AddField(IField field)
        {
            Add(field);
        }

        /// <inheritdoc/>
        public IForSelect AddAvgAggregat(IField selField, string alias)
        {
            return AddAggregat(service.CreateAvgAggregat(selField), alias);
        }

        /// <inheritdoc/>
        public IForSelect AddCaseWhenThenAggregat(object field, object when, object then, object otherwise, string alias)
        {
            return AddAggregat(service.CreateCaseWhenThenAggregat(field, when, then, otherwise), alias);
        }

        /// <inheritdoc/>
        public IForSelect AddCountAllAggregat(string alias)
        {
            return AddAggregat(service.CreateCountAllAggregat(), alias);
        }

        /// <inheritdoc/>
        public IForSelect AddCountAggregat(IField selField, string alias)
        {
            return AddAggregat(service.CreateCountAggregat(selField), alias);
        }

        /// <inheritdoc/>
        public IForSelect AddIsNullAggregat(IField selField, string replacement, string alias)
        {
            return AddAggregat(service.CreateIsNullAggregat(selField, replacement), alias);
        }

        /// <inheritdoc/>
        public IForSelect AddMaxAggregat(IField selField, string alias)
        {
            return AddAggregat(service.CreateMaxAggregat(selField), alias);
        }

        /// <inheritdoc/>
        public IForSelect AddMinAggregat(IField selField, string alias)
        {
            return AddAggregat(service.CreateMinAggregat(selField), alias);
        }

        /// <inheritdoc/>
        public IForSelect AddSumAggregat(IField selField, string alias)
        {
            return AddAggregat(service.CreateSumAggregat(selField), alias);
        }

        /// <inheritdoc/>
        public IForSelect AddCalculateAggregat(object field1, CalculateOperator op, object field2, string alias)
        {
            return AddAggregat(service.CreateCalculateAggregat(field1, op, field2), alias);
        }

        private IForSelect AddAggregat(IAggregat aggregat, string alias)
        {
            // The aggregate turns itself into a select column under the alias, and that column,
            // not the aggregate, is stored and returned.
            IForSelect column = aggregat.ForSelect(alias);
            Add(column);
            return column;
        }

        /// <inheritdoc/>
        public IField GetFieldByAlias(string alias)
        {
            // Only plain fields are searched and the first case-insensitive match wins; the result
            // is null when none matches.
            return Items.OfType<IField>().FirstOrDefault(f => string.Equals(f.Alias, alias, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc/>
        public IField GetFieldByName(string name)
        {
            return Items.OfType<IField>().FirstOrDefault(f => string.Equals(f.NameInDatabase, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc/>
        public IField GetFieldByOutputName(string outputName)
        {
            return Items.OfType<IField>().FirstOrDefault(f => string.Equals(f.OutputName, outputName, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc/>
        public IForSelect GetItemByAlias(string alias)
        {
            // Searches every kind of column by its alias, not only plain fields.
            return Items.FirstOrDefault(f => string.Equals(f.Alias, alias, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc/>
        public IForSelect GetItemByName(string name)
        {
            // Plain fields match by database name, every other column by its output name.
            return Items.FirstOrDefault(f => f is IField
                ? string.Equals(((IField)f).NameInDatabase, name, StringComparison.OrdinalIgnoreCase)
                : string.Equals(f.OutputName, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc/>
        public IForSelect GetItemByOutputName(string outputName)
        {
            return Items.FirstOrDefault(f => string.Equals(f.OutputName, outputName, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc/>
        public IList<TItem> GetItems<TItem>() where TItem : class, ISqlStatementBuilder, ICloneable
        {
            // A new list is returned, so changing it does not change the collection.
            return Items.OfType<TItem>().ToList();
        }

        /// <inheritdoc/>
        public bool RemoveByOutputName(string outputName)
        {
            IForSelect item = GetItemByOutputName(outputName);
            // Only the first match is removed; the result is false when nothing matches.
            return item != null && Items.Remove(item);
        }

        /// <inheritdoc/>
        protected override void BuildItem(IStatementBuilder builder, IForSelect item, bool suppressTableAlias)
        {
            // As in the sort list, the flag is not passed on to the columns.
            item.BuildSqlStatement(builder);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // The copy shares the same service and receives helper clones of the columns.
            return CopyItemsInto(new SqlFieldCollection(service), cloneHelper);
        }

        /// <inheritdoc/>
        public IFieldCollection Clone()
        {
            return CopyAs<IFieldCollection>();
        }
    }
}
