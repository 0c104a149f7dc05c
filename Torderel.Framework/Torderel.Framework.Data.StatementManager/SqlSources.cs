/*
 * Builds the FROM-clause sources of a SQL statement: tables, sub-selects and unions used as
 * tables, joins, table valued functions, APPLY and PIVOT. Each source writes itself through
 * BuildSqlStatement, and composite sources append their inner sources as parts, so a join of joins
 * is written depth first. InnerSources flattens that tree into the underlying sources. CloneWith
 * rebuilds each source with its parts copied through an IDataSourceCloneHelper. Aliases are
 * DataSourceAlias values converted from strings on construction and back to strings when copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// A table: [owner.]name [alias].
    /// </summary>
    [Serializable]
    public class SqlTable : SqlPart, ITable
    {
        /// <summary>Initializes the table.</summary>
        public SqlTable(string owner, string name, string alias, bool useBrackets)
        {
            Owner = owner;
            Name = name;
            // The string alias is converted to DataSourceAlias here and converted back to a string
            // when cloned.
            Alias = (DataSourceAlias)alias;
            UseBrackets = useBrackets;
        }

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        public string Owner { get; private set; }

        /// <inheritdoc/>
        public bool UseBrackets { get; private set; }

        /// <inheritdoc/>
        public DataSourceAlias Alias { get; set; }

        /// <inheritdoc/>
        public IEnumerable<IDataSource> InnerSources
        {
            // A table is a leaf, so it is its only inner source.
            get { return new IDataSource[] { this }; }
        }

        /// <inheritdoc/>
        public IField CreateField(string fieldName, string fieldAlias)
        {
            // Fields made here inherit the table's bracket setting and carry this table as their
            // source.
            return new SqlField(this, fieldName, fieldAlias, UseBrackets);
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // The owner prefix appears only when one is set.
            if (!string.IsNullOrEmpty(Owner))
            {
                builder.Append(SqlText.Name(Owner, UseBrackets));
                builder.Append(".");
            }

            builder.Append(SqlText.Name(Name, UseBrackets));
            // The alias follows after a space unless suppressed or empty; for owner s, name Orders
            // and alias o, the text is s.Orders o, with brackets if UseBrackets is set.
            if (!suppressTableAlias && Alias.Length > 0)
            {
                builder.Append(" ");
                builder.Append(Alias);
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // The table holds no child parts, so the helper is not needed.
            return new SqlTable(Owner, Name, (string)Alias, UseBrackets);
        }

        /// <inheritdoc/>
        public ITable Clone()
        {
            return CopyAs<ITable>();
        }

        IDataSource IDataSource.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// A sub-select in FROM: (SELECT ...) alias.
    /// </summary>
    [Serializable]
    public class SqlSubSelectAsTable : SqlPart, ISubSelectAsTable
    {
        /// <summary>Initializes the sub-select.</summary>
        public SqlSubSelectAsTable(IStatement statement, string owner, string alias)
        {
            Statement = statement;
            Owner = owner;
            Alias = (DataSourceAlias)alias;
        }

        /// <summary>The inner statement.</summary>
        public IStatement Statement { get; private set; }

        /// <inheritdoc/>
        public string Name
        {
            // A sub-select has no name of its own, so its alias serves as the name.
            get { return (string)Alias; }
        }

        /// <inheritdoc/>
        public string Owner { get; private set; }

        /// <inheritdoc/>
        public bool UseBrackets
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public DataSourceAlias Alias { get; set; }

        /// <inheritdoc/>
        public IEnumerable<IDataSource> InnerSources
        {
            get { return new IDataSource[] { this }; }
        }

        /// <inheritdoc/>
        public IList<ISelectStatement> Statements
        {
            get
            {
                IUnion union = Statement as IUnion;
                // A union yields its member statements. Any other statement is cast to
                // ISelectStatement and wrapped in a one-item list, and the cast throws
                // InvalidCastException when it is neither.
                return union != null ? union.Statements : new List<ISelectStatement> { (ISelectStatement)Statement };
            }
        }

        /// <inheritdoc/>
        public IField CreateField(string fieldName, string fieldAlias)
        {
            // Fields of a sub-select are never bracketed.
            return new SqlField(this, fieldName, fieldAlias, false);
        }

        /// <inheritdoc/>
        public IFieldCollection CreateFieldCollection()
        {
            // A new service is made for each collection, so aggregates added to it use their own
            // service.
            SqlFieldCollection fields = new SqlFieldCollection(new SqlStatementService());
            if (Statements.Count > 0)
            {
                // Only the first statement's select list is read. Each column becomes a field
                // named by its output name with the same alias, which SqlField then leaves out of
                // AS; a column with an empty output name gives a field with an empty name.
                foreach (IForSelect item in Statements[0].SelectFields)
                {
                    fields.Add(CreateField(item.OutputName, item.OutputName));
                }
            }

            return fields;
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            builder.Append("(");
            Statement.BuildSqlStatement(builder);
            builder.Append(")");
            // Unlike in SqlTable, the alias is written even when suppressTableAlias is set.
            if (Alias.Length > 0)
            {
                builder.Append(" ");
                builder.Append(Alias);
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // The inner statement is cloned through the helper together with its sources.
            return new SqlSubSelectAsTable(cloneHelper.Clone(Statement), Owner, (string)Alias);
        }

        /// <inheritdoc/>
        public ISubSelectAsTable Clone()
        {
            return CopyAs<ISubSelectAsTable>();
        }

        ITable ITable.Clone()
        {
            return Clone();
        }

        IDataSource IDataSource.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// A union in FROM: (SELECT ... UNION SELECT ...) alias.
    /// </summary>
    [Serializable]
    public class SqlUnionAsTable : SqlSubSelectAsTable, IUnionAsTable
    {
        /// <summary>Initializes the union table.</summary>
        public SqlUnionAsTable(IUnion union, string owner, string alias)
            : base(union, owner, alias)
        {
        }

        /// <inheritdoc/>
        public IUnion Union
        {
            // The cast holds for instances built by this class's constructor, which takes an
            // IUnion.
            get { return (IUnion)Statement; }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // Overrides the base copy so the result stays a SqlUnionAsTable.
            return new SqlUnionAsTable(cloneHelper.Clone(Union), Owner, (string)Alias);
        }

        /// <inheritdoc/>
        public new IUnionAsTable Clone()
        {
            // new hides the base Clone so callers of this type get an IUnionAsTable.
            return CopyAs<IUnionAsTable>();
        }
    }

    /// <summary>
    /// A join: source1 [INNER|LEFT OUTER|...] [hint] JOIN source2 ON conditions.
    /// </summary>
    [Serializable]
    public class SqlJoin : SqlPart, IJoin
    {
        /// <summary>
        /// Always two entries: index 0 is the left source, index 1 the right one.
        /// </summary>
        private readonly IDataSource[] sources;

        /// <summary>Initializes the join.</summary>
        public SqlJoin(JoinType joinType, IDataSource source1, IDataSource source2, IConditionCollection on)
        {
            JoinType = joinType;
            sources = new[] { source1, source2 };
            On = on;
        }

        /// <inheritdoc/>
        public IDataSource this[int index]
        {
            get { return sources[index]; }
        }

        /// <inheritdoc/>
        public JoinType JoinType { get; private set; }

        /// <inheritdoc/>
        public JoinHint JoinHint { get; set; }

        /// <inheritdoc/>
        public IConditionCollection On { get; set; }

        /// <summary>A join has no alias of its own; the value is only kept.</summary>
        public DataSourceAlias Alias { get; set; }

        /// <inheritdoc/>
        public IEnumerable<IDataSource> InnerSources
        {
            // Null sources are skipped and nested joins are flattened recursively; joining A to a
            // join of B and C yields A, B, C.
            get { return sources.Where(s => s != null).SelectMany(s => s is IJoin ? s.InnerSources : new[] { s }); }
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // The left source is appended as a part and is never parenthesized, even when it is
            // itself a join.
            builder.Append(sources[0]);
            switch (JoinType)
            {
                case JoinType.LeftOuter:
                    builder.Append(" LEFT OUTER");
                    break;
                case JoinType.RightOuter:
                    builder.Append(" RIGHT OUTER");
                    break;
                case JoinType.FullOuter:
                    builder.Append(" FULL OUTER");
                    break;
                case JoinType.Cross:
                    builder.Append(" CROSS");
                    break;
                // Inner and any other join type not listed above are written as INNER.
                default:
                    builder.Append(" INNER");
                    break;
            }

            // The hint is written as its enum name in upper case, and cross joins never take a
            // hint.
            if (JoinHint != JoinHint.None && JoinType != JoinType.Cross)
            {
                builder.Append(" " + JoinHint.ToString().ToUpperInvariant());
            }

            builder.Append(" JOIN ");
            // A join on the right is wrapped in parentheses so its own ON stays bound to it, as in
            // A INNER JOIN (B INNER JOIN C ON x) ON y.
            bool nested = sources[1] is IJoin;
            if (nested)
            {
                builder.Append("(");
            }

            builder.Append(sources[1]);
            if (nested)
            {
                builder.Append(")");
            }

            // ON is written only for non-cross joins with at least one condition, and table
            // aliases are kept in it.
            if (JoinType != JoinType.Cross && On != null && On.Count > 0)
            {
                builder.Append(" ON ");
                On.BuildSqlStatement(builder, false);
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // Both sources and the conditions are cloned through the helper; hint and alias are
            // copied as they are.
            SqlJoin copy = new SqlJoin(JoinType, cloneHelper.Clone(sources[0]), cloneHelper.Clone(sources[1]), cloneHelper.Clone(On));
            copy.JoinHint = JoinHint;
            copy.Alias = Alias;
            return copy;
        }

        /// <inheritdoc/>
        public IJoin Clone()
        {
            return CopyAs<IJoin>();
        }

        IDataSource IDataSource.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// A table valued function: [owner.]name(@param, ...) alias.
    /// </summary>
    [Serializable]
    public class SqlFunctionSource : SqlPart, IFunctionSource
    {
        /// <summary>Initializes the function source.</summary>
        public SqlFunctionSource(string owner, string functionName, string alias)
        {
            Owner = owner;
            Name = functionName;
            Alias = (DataSourceAlias)alias;
            // Parameters start empty and are filled through the dictionary.
            FunctionParameters = new Dictionary<string, object>();
        }

        /// <inheritdoc/>
        public IDictionary<string, object> FunctionParameters { get; private set; }

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        public string Owner { get; private set; }

        /// <inheritdoc/>
        public bool UseBrackets
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public DataSourceAlias Alias { get; set; }

        /// <summary>
        /// Gives the select-list side of this source the alias as a string.
        /// </summary>
        string IForSelect.Alias
        {
            get { return (string)Alias; }
        }

        /// <inheritdoc/>
        public string OutputName
        {
            get { return (string)Alias; }
        }

        /// <inheritdoc/>
        public IEnumerable<IDataSource> InnerSources
        {
            get { return new IDataSource[] { this }; }
        }

        /// <inheritdoc/>
        public IField CreateField(string fieldName, string fieldAlias)
        {
            return new SqlField(this, fieldName, fieldAlias, false);
        }

        /// <inheritdoc/>
        public ISortField AsSortField(SortOrder sortOrder)
        {
            return new SqlSortField(this, sortOrder);
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            if (!string.IsNullOrEmpty(Owner))
            {
                // Owner and function name are written as given, without brackets.
                builder.Append(Owner + ".");
            }

            builder.Append(Name + "(");
            bool first = true;
            // Values are written in the dictionary's enumeration order and keys are never written,
            // so that order alone decides the argument positions.
            foreach (object value in FunctionParameters.Values)
            {
                if (!first)
                {
                    builder.Append(", ");
                }

                // Each value is written as an operand with table aliases kept.
                SqlText.AppendOperand(builder, value, false);
                first = false;
            }

            builder.Append(")");
            // The alias follows after a space unless suppressed or empty.
            if (!suppressTableAlias && Alias.Length > 0)
            {
                builder.Append(" ");
                builder.Append(Alias);
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            SqlFunctionSource copy = new SqlFunctionSource(Owner, Name, (string)Alias);
            foreach (KeyValuePair<string, object> pair in FunctionParameters)
            {
                // Each parameter value goes through the helper, so values that are parts are
                // cloned with their sources.
                copy.FunctionParameters.Add(pair.Key, cloneHelper.Clone(pair.Value));
            }

            return copy;
        }

        /// <inheritdoc/>
        public IFunctionSource Clone()
        {
            return CopyAs<IFunctionSource>();
        }

        ITable ITable.Clone()
        {
            return Clone();
        }

        IDataSource IDataSource.Clone()
        {
            return Clone();
        }

        IForSelect IForSelect.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// source CROSS APPLY / OUTER APPLY source.
    /// </summary>
    [Serializable]
    public class SqlApply : SqlPart, IApply
    {
        private readonly string applyType;
        private readonly IDataSource mainSource;
        private readonly IDataSource applySource;

        /// <summary>Initializes the apply ("CROSS" or "OUTER").</summary>
        public SqlApply(string applyType, IDataSource mainSource, IDataSource applySource)
        {
            this.applyType = applyType;
            this.mainSource = mainSource;
            this.applySource = applySource;
        }

        /// <inheritdoc/>
        public DataSourceAlias Alias { get; set; }

        /// <inheritdoc/>
        public IEnumerable<IDataSource> InnerSources
        {
            // Both sides are returned as they are, without flattening nested joins.
            get { return new[] { mainSource, applySource }; }
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            builder.Append(mainSource);
            // The type is uppercased, so cross writes CROSS APPLY; the alias is never written and
            // the flag is ignored.
            builder.Append(" " + applyType.ToUpperInvariant() + " APPLY ");
            builder.Append(applySource);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // The alias is not carried over to the copy.
            return new SqlApply(applyType, cloneHelper.Clone(mainSource), cloneHelper.Clone(applySource));
        }

        /// <inheritdoc/>
        public IDataSource Clone()
        {
            return CopyAs<IDataSource>();
        }
    }

    /// <summary>
    /// source PIVOT (aggregate FOR field IN ([v1], [v2], ...)) alias.
    /// </summary>
    [Serializable]
    public class SqlPivot : SqlPart, IPivot
    {
        /// <summary>Initializes an empty pivot; set its parts before building.</summary>
        public SqlPivot()
        {
            // Values starts empty, and Source, Aggregate and PivotField must be set before
            // building.
            Values = new List<string>();
        }

        /// <summary>The pivoted source.</summary>
        public IDataSource Source { get; set; }

        /// <summary>The aggregate of the pivot.</summary>
        public IAggregat Aggregate { get; set; }

        /// <summary>The field whose values become columns.</summary>
        public IField PivotField { get; set; }

        /// <summary>The values that become columns.</summary>
        public IList<string> Values { get; private set; }

        /// <inheritdoc/>
        public DataSourceAlias Alias { get; set; }

        /// <inheritdoc/>
        public IEnumerable<IDataSource> InnerSources
        {
            // The pivot reports its source's inner sources, or none when no source is set.
            get { return Source != null ? Source.InnerSources : Enumerable.Empty<IDataSource>(); }
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Building fails early with InvalidOperationException when any required part is
            // missing; an empty Values list is allowed and writes IN ().
            if (Source == null || Aggregate == null || PivotField == null)
            {
                throw new InvalidOperationException("A pivot needs a source, an aggregate and a field.");
            }

            builder.Append(Source);
            builder.Append(" PIVOT (");
            builder.Append(Aggregate);
            builder.Append(" FOR ");
            // The pivot column is written without any table prefix.
            PivotField.ForCompare(builder, true);
            // Each value is bracketed through SqlText.Name regardless of other settings, so values
            // a and b become a comma-separated bracketed list inside IN.
            builder.Append(" IN (" + string.Join(", ", Values.Select(v => SqlText.Name(v, true))) + "))");
            // The alias is written whenever it is non-empty, ignoring suppressTableAlias.
            if (Alias.Length > 0)
            {
                builder.Append(" ");
                builder.Append(Alias);
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // Source, aggregate and field are cloned through the helper, and the alias is copied
            // as it is.
            SqlPivot copy = new SqlPivot
            {
                Source = cloneHelper.Clone(Source),
                Aggregate = cloneHelper.Clone(Aggregate),
                PivotField = cloneHelper.Clone(PivotField),
                Alias = Alias
            };
            // Values are strings, so they are copied directly.
            foreach (string value in Values)
            {
                copy.Values.Add(value);
            }

            return copy;
        }

        /// <inheritdoc/>
        public IDataSource Clone()
        {
            return CopyAs<IDataSource>();
        }
    }
}
