/*
 * Builds SQL text for computed expressions: function calls over a list of operands, named
 * single-argument functions, CASE expressions and ROW_NUMBER windows. Each type writes itself into
 * an IStatementBuilder in BuildSqlStatement and passes every operand to SqlText.AppendOperand, so
 * nested parts and plain values go through one path. InnerFields reports the fields an expression
 * reads. ForSelect wraps the expression as a select column under an alias. CloneWith rebuilds the
 * part with each operand passed through the clone helper, and the public Clone methods reach it
 * through CopyAs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// A function over operands: start operand separator operand ... end, e.g. "SUM(" f ")",
    /// "CAST(" f " AS int)", "(" a " + " b ")". Operands that are no statement parts become
    /// parameters in a command build.
    /// </summary>
    [Serializable]
    public class SqlAggregat : SqlPart, IAvg, IMin, IMax, ICount, IIsNull, IConvert, ICast, ICalculate, IBitwise, IRound, ISum
    {
        /// <summary>
        /// Text written before the first operand, e.g. "SUM(" or "CAST("; it is written even when
        /// there are no operands.
        /// </summary>
        private readonly string start;
        /// <summary>
        /// Written only between two operands, so a single operand gets none; with operands a, b, c
        /// and " + " the text is a + b + c.
        /// </summary>
        private readonly string separator;
        private readonly string end;
        private readonly object[] operands;

        /// <summary>Initializes the function.</summary>
        public SqlAggregat(string start, string separator, string end, params object[] operands)
        {
            this.start = start;
            this.separator = separator;
            this.end = end;
            // A null operand array becomes an empty one, so the loops need no null check and an
            // empty function is written as start followed by end, e.g. "COUNT(" and ")" give
            // COUNT().
            this.operands = operands ?? new object[0];
        }

        /// <inheritdoc/>
        public IList<IField> InnerFields
        {
            get
            {
                // Direct IField operands come first, then the fields reported by each
                // IHasInnerFields operand. An operand that is neither, such as a constant, adds
                // nothing, and a field used twice is listed twice.
                return operands.OfType<IField>()
                    .Concat(operands.OfType<IHasInnerFields>().SelectMany(o => o.InnerFields))
                    .ToList();
            }
        }

        /// <inheritdoc/>
        public IForSelect ForSelect(string alias)
        {
            return new SqlSelectColumn(this, alias);
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Trace for start "(", separator " + ", end ")" and operands a, b: "(" then a, then "
            // + " and b, then ")", giving (a + b).
            builder.Append(start);
            for (int i = 0; i < operands.Length; i++)
            {
                if (i > 0)
                {
                    builder.Append(separator);
                }

                SqlText.AppendOperand(builder, operands[i], suppressTableAlias);
            }

            builder.Append(end);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // Every operand, constants included, goes through the helper. The start, separator and
            // end strings are reused, and the copy keeps the operand order that BuildSqlStatement
            // relies on.
            return new SqlAggregat(start, separator, end, operands.Select(o => cloneHelper.Clone(o)).ToArray());
        }

        /// <inheritdoc/>
        public IAggregat Clone()
        {
            return CopyAs<IAggregat>();
        }

        /// <summary>
        /// Explicit ISum implementation, so a copy reached through ISum comes back typed as ISum;
        /// the public Clone serves IAggregat.
        /// </summary>
        ISum ISum.Clone()
        {
            return CopyAs<ISum>();
        }
    }

    /// <summary>
    /// FUNCTION(field).
    /// </summary>
    [Serializable]
    public class SqlCustomFunctionSingleField : SqlPart, ICustomFunctionSingleField
    {
        /// <inheritdoc/>
        public string FunctionName { get; set; }

        /// <inheritdoc/>
        public object Field { get; set; }

        /// <inheritdoc/>
        public IList<IField> InnerFields
        {
            // Only a Field that is itself an IField is reported. Fields nested inside an
            // expression operand are not reported, and a null Field gives an empty list.
            get { return Field is IField ? new List<IField> { (IField)Field } : new List<IField>(); }
        }

        /// <inheritdoc/>
        public IForSelect ForSelect(string alias)
        {
            return new SqlSelectColumn(this, alias);
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // A null or empty name throws before anything is written, so the builder never
            // receives a bare "(".
            if (string.IsNullOrEmpty(FunctionName))
            {
                throw new InvalidOperationException("The function has no name.");
            }

            // With FunctionName "UPPER" and field f this writes UPPER(f); the name is appended as
            // it stands, without quoting.
            builder.Append(FunctionName + "(");
            SqlText.AppendOperand(builder, Field, suppressTableAlias);
            builder.Append(")");
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // FunctionName is a string and is reused; only Field goes through the helper.
            return new SqlCustomFunctionSingleField { FunctionName = FunctionName, Field = cloneHelper.Clone(Field) };
        }

        /// <inheritdoc/>
        public IAggregat Clone()
        {
            return CopyAs<IAggregat>();
        }
    }

    /// <summary>
    /// CASE [field] WHEN when THEN then ... [ELSE otherwise] END.
    /// </summary>
    [Serializable]
    public class SqlCaseWhenThen : SqlPart, ICaseWhenThen
    {
        /// <summary>
        /// WHEN/THEN pairs in the order they are written: key is the WHEN operand, value the THEN
        /// operand.
        /// </summary>
        private readonly List<KeyValuePair<object, object>> whenThen = new List<KeyValuePair<object, object>>();

        /// <summary>Initializes the CASE with one WHEN.</summary>
        public SqlCaseWhenThen(object field, object when, object then, object otherwise)
        {
            Field = field;
            Otherwise = otherwise;
            // A pair is added only when when or then is set, so passing both as null gives a CASE
            // with no WHEN yet. CloneWith relies on this to copy the pairs itself without an empty
            // first pair.
            if (when != null || then != null)
            {
                whenThen.Add(new KeyValuePair<object, object>(when, then));
            }
        }

        /// <summary>The tested operand (null: searched CASE with conditions).</summary>
        public object Field { get; set; }

        /// <summary>The ELSE operand (null: none).</summary>
        public object Otherwise { get; set; }

        /// <summary>Adds a WHEN ... THEN ...</summary>
        public void AddWhenThen(object when, object then)
        {
            whenThen.Add(new KeyValuePair<object, object>(when, then));
        }

        /// <inheritdoc/>
        public IList<IField> InnerFields
        {
            get
            {
                // Field, Otherwise and every key and value are scanned. OfType drops nulls and
                // non-field operands, so only fields used directly are listed.
                return new[] { Field, Otherwise }.Concat(whenThen.SelectMany(p => new[] { p.Key, p.Value }))
                    .OfType<IField>().ToList();
            }
        }

        /// <inheritdoc/>
        public IForSelect ForSelect(string alias)
        {
            return new SqlSelectColumn(this, alias);
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // For Field s, one pair (x, y) and Otherwise z the text is CASE s WHEN x THEN y ELSE z
            // END; with Field null it is CASE WHEN x THEN y ELSE z END.
            builder.Append("CASE");
            if (Field != null)
            {
                builder.Append(" ");
                SqlText.AppendOperand(builder, Field, suppressTableAlias);
            }

            foreach (KeyValuePair<object, object> pair in whenThen)
            {
                builder.Append(" WHEN ");
                SqlText.AppendOperand(builder, pair.Key, suppressTableAlias);
                builder.Append(" THEN ");
                SqlText.AppendOperand(builder, pair.Value, suppressTableAlias);
            }

            // A null Otherwise writes no ELSE, so in SQL the CASE yields NULL when no WHEN
            // matches.
            if (Otherwise != null)
            {
                builder.Append(" ELSE ");
                SqlText.AppendOperand(builder, Otherwise, suppressTableAlias);
            }

            builder.Append(" END");
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // The copy starts with no pair and then receives each cloned pair in the original
            // order.
            SqlCaseWhenThen copy = new SqlCaseWhenThen(cloneHelper.Clone(Field), null, null, cloneHelper.Clone(Otherwise));
            foreach (KeyValuePair<object, object> pair in whenThen)
            {
                copy.AddWhenThen(cloneHelper.Clone(pair.Key), cloneHelper.Clone(pair.Value));
            }

            return copy;
        }

        /// <inheritdoc/>
        public ICaseWhenThen Clone()
        {
            return CopyAs<ICaseWhenThen>();
        }

        IAggregat IAggregat.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// ROW_NUMBER() OVER ([PARTITION BY ...] ORDER BY ...) [AS alias].
    /// </summary>
    [Serializable]
    public class SqlRowNumber : SqlPart, IRowNumber
    {
        /// <summary>Initializes the row number.</summary>
        public SqlRowNumber(IFieldCollection partitionBy, ISortFieldCollection orderBy, string alias)
        {
            PartitionBy = partitionBy;
            OverOrderBy = orderBy;
            // A null alias becomes empty, so Alias.Length in BuildSqlStatement never sees null;
            // empty means no AS clause.
            Alias = alias ?? string.Empty;
        }

        /// <summary>The PARTITION BY columns (null: none).</summary>
        public IFieldCollection PartitionBy { get; private set; }

        /// <inheritdoc/>
        public ISortFieldCollection OverOrderBy { get; private set; }

        /// <inheritdoc/>
        public string Alias { get; private set; }

        /// <inheritdoc/>
        public string OutputName
        {
            // Empty when the row number has no alias.
            get { return Alias; }
        }

        /// <inheritdoc/>
        public void ForCompare(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Writes only the window expression, and BuildSqlStatement adds the alias after it.
            // PartitionBy a, b with OverOrderBy x gives ROW_NUMBER() OVER (PARTITION BY a, b ORDER
            // BY x).
            builder.Append("ROW_NUMBER() OVER (");
            // A null or empty PartitionBy writes no PARTITION BY clause. ORDER BY is always
            // written, so OverOrderBy must be set.
            if (PartitionBy != null && PartitionBy.Count > 0)
            {
                builder.Append("PARTITION BY ");
                for (int i = 0; i < PartitionBy.Count; i++)
                {
                    builder.Append(i > 0 ? ", " : string.Empty);
                    SqlText.AppendOperand(builder, PartitionBy[i], suppressTableAlias);
                }

                // Separates the partition list from the ORDER BY that follows.
                builder.Append(" ");
            }

            builder.Append("ORDER BY ");
            OverOrderBy.BuildSqlStatement(builder);
            builder.Append(")");
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            ForCompare(builder, suppressTableAlias);
            if (Alias.Length > 0)
            {
                builder.Append(" AS " + Alias);
            }
        }

        /// <inheritdoc/>
        public ISortField AsSortField(SortOrder sortOrder)
        {
            // Uses the window expression itself as a sort key with the given order.
            return new SqlSortField(this, sortOrder);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // Alias is a string and is reused; the partition and order collections go through the
            // helper.
            return new SqlRowNumber(cloneHelper.Clone(PartitionBy), cloneHelper.Clone(OverOrderBy), Alias);
        }

        /// <inheritdoc/>
        public IRowNumber Clone()
        {
            return CopyAs<IRowNumber>();
        }

        IForSelect IForSelect.Clone()
        {
            return Clone();
        }
    }
}
