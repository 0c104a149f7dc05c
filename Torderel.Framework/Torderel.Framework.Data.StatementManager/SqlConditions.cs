/*
 * Models the conditions of a WHERE or ON clause as a tree of ICondition parts that write
 * themselves as SQL text. Simple conditions (comparison, BETWEEN, IS NULL, IN, EXISTS) count as
 * one condition. AND and OR groups hold child conditions and bracket a child that holds several
 * conditions and stands next to others. SqlConditionCollection keeps its conditions in parallel
 * lists with their connectors, and its And and Or views send every Add back to it, so an OR added
 * to a non-empty collection regroups what was there. InnerTables walks the operands for the tables
 * used, and CloneWith rebuilds each part through the clone helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// Base of the conditions: a simple condition counts as one and is its own element 0.
    /// </summary>
    [Serializable]
    public abstract class SqlCondition : SqlPart, ICondition
    {
        /// <inheritdoc/>
        public virtual int Count
        {
            // Groups override this with their number of children. The writers skip children whose
            // Count is 0 and bracket those whose Count is above 1.
            get { return 1; }
        }

        /// <inheritdoc/>
        public virtual ICondition this[int index]
        {
            get
            {
                // Only index 0 exists, and it is the condition itself, so any condition can be
                // walked like a list.
                if (index != 0)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                return this;
            }
        }

        /// <summary>The statement parts this condition compares.</summary>
        protected abstract IEnumerable<object> Operands { get; }

        /// <inheritdoc/>
        public virtual IList<ITable> InnerTables
        {
            // Each subclass chooses through Operands what is scanned; TablesOf does the scanning.
            get { return TablesOf(Operands); }
        }

        /// <summary>The tables used by the operands.</summary>
        internal static IList<ITable> TablesOf(IEnumerable<object> operands)
        {
            // Each operand is checked in a fixed order. An IField gives its data source. Otherwise
            // an IHasInnerTables gives its own tables. Otherwise an IHasInnerFields gives the data
            // sources of its fields. Anything else, null included, gives nothing.
            List<ITable> tables = new List<ITable>();
            foreach (object operand in operands)
            {
                IField field = operand as IField;
                IHasInnerTables inner = operand as IHasInnerTables;
                IHasInnerFields innerFields = operand as IHasInnerFields;
                // A data source that is not an ITable becomes null here and is dropped below.
                IEnumerable<ITable> found = field != null
                    ? new[] { field.DataSource as ITable }
                    : inner != null ? inner.InnerTables
                    : innerFields != null ? innerFields.InnerFields.Select(f => f.DataSource as ITable)
                    : Enumerable.Empty<ITable>();
                foreach (ITable table in found)
                {
                    // Skips nulls and keeps each table once, in order of first use; Contains
                    // decides by the table's Equals.
                    if (table != null && !tables.Contains(table))
                    {
                        tables.Add(table);
                    }
                }
            }

            return tables;
        }

        /// <inheritdoc/>
        public ICondition Clone()
        {
            return CopyAs<ICondition>();
        }
    }

    /// <summary>
    /// operand1 [COLLATE x] = | &lt;&gt; | &lt; | ... | LIKE operand2; a null operand2 gives IS [NOT] NULL.
    /// </summary>
    [Serializable]
    public class SqlCompareElement : SqlCondition, ICompareElement
    {
        /// <summary>Initializes the comparison.</summary>
        public SqlCompareElement(object field1, object field2, CompareType compareType)
        {
            Field1 = field1;
            Field2 = field2;
            CompareType = compareType;
        }

        /// <inheritdoc/>
        public object Field1 { get; private set; }

        /// <inheritdoc/>
        public object Field2 { get; private set; }

        /// <inheritdoc/>
        public CompareType CompareType { get; private set; }

        /// <inheritdoc/>
        public string Collate { get; set; }

        /// <inheritdoc/>
        protected override IEnumerable<object> Operands
        {
            // Both sides are scanned for tables; a constant Field2 adds none.
            get { return new[] { Field1, Field2 }; }
        }

        /// <summary>The SQL operator of a comparison.</summary>
        public static string OperatorText(CompareType compareType)
        {
            // Any value without its own case, CompareType.Equal included, writes " = ".
            switch (compareType)
            {
                case CompareType.NotEqual:
                    return " <> ";
                case CompareType.Greater:
                    return " > ";
                case CompareType.GreaterEqual:
                    return " >= ";
                case CompareType.Less:
                    return " < ";
                case CompareType.LessEqual:
                    return " <= ";
                case CompareType.Like:
                    return " LIKE ";
                case CompareType.NotLike:
                    return " NOT LIKE ";
                default:
                    return " = ";
            }
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            SqlText.AppendOperand(builder, Field1, suppressTableAlias);
            // The COLLATE clause belongs to Field1 and comes before the operator, e.g. a COLLATE x
            // = b.
            if (!string.IsNullOrEmpty(Collate))
            {
                builder.Append(" COLLATE " + Collate);
            }

            // In SQL a comparison with NULL by = or <> is unknown, never true. So a null or DBNull
            // Field2 with Equal or NotEqual becomes IS NULL or IS NOT NULL, and Field2 is not
            // written. With any other compare type the operator is written and the null goes to
            // AppendOperand.
            bool isNull = Field2 == null || Field2 is DBNull;
            if (isNull && (CompareType == CompareType.Equal || CompareType == CompareType.NotEqual))
            {
                builder.Append(CompareType == CompareType.Equal ? " IS NULL" : " IS NOT NULL");
                return;
            }

            builder.Append(OperatorText(CompareType));
            SqlText.AppendOperand(builder, Field2, suppressTableAlias);
        }

        /// <inheritdoc/>
        public IAndCondition And(ICondition condition)
        {
            // Returns a new AND group holding this element and condition. Neither of them is
            // changed, so this element can still be used elsewhere; Or below works the same way.
            SqlAndCondition and = new SqlAndCondition();
            and.Add(this);
            and.Add(condition);
            return and;
        }

        /// <inheritdoc/>
        public IOrCondition Or(ICondition condition)
        {
            SqlOrCondition or = new SqlOrCondition();
            or.Add(this);
            or.Add(condition);
            return or;
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // Collate is a string and is copied; both operands go through the helper.
            return new SqlCompareElement(cloneHelper.Clone(Field1), cloneHelper.Clone(Field2), CompareType) { Collate = Collate };
        }
    }

    /// <summary>
    /// Conditions joined by AND or OR; an element made of several conditions is put in parentheses.
    /// </summary>
    [Serializable]
    public abstract class SqlLogicalCondition : SqlCondition, ILogicalCondition
    {
        /// <summary>The joined conditions.</summary>
        protected readonly List<ICondition> Conditions = new List<ICondition>();

        /// <summary>" AND " or " OR ".</summary>
        protected abstract string Connector { get; }

        /// <inheritdoc/>
        public override int Count
        {
            // The number of child conditions, not of the simple conditions nested inside them.
            get { return Conditions.Count; }
        }

        /// <inheritdoc/>
        public override ICondition this[int index]
        {
            get { return Conditions[index]; }
        }

        /// <inheritdoc/>
        protected override IEnumerable<object> Operands
        {
            // The child conditions are the operands that TablesOf scans for InnerTables.
            get { return Conditions.Cast<object>(); }
        }

        /// <inheritdoc/>
        public void Add(ICompareElement compareElement)
        {
            // Goes through the virtual Add, so a subclass that redirects Add (the collection's
            // And/Or views) also receives compare elements.
            Add((ICondition)compareElement);
        }

        /// <inheritdoc/>
        public virtual void Add(ICondition condition)
        {
            Conditions.Add(condition);
        }

        /// <inheritdoc/>
        public ICompareElement Compare(object field1, object field2, CompareType compareType)
        {
            // Creates the comparison, adds it through Add and returns it, so the caller can still
            // set Collate on it.
            ICompareElement compare = new SqlCompareElement(field1, field2, compareType);
            Add(compare);
            return compare;
        }

        /// <summary>Writes the conditions joined by the connector.</summary>
        internal static void BuildJoined(IStatementBuilder builder, IList<ICondition> conditions, IList<string> connectors, bool suppressTableAlias)
        {
            // connectors[i] is written before element i, so connectors[0] is never used and the
            // list needs at least as many entries as conditions. A child is bracketed only if it
            // holds several conditions and is not alone: an AND of a and an OR of b, c gives a AND
            // (b OR c), while an OR standing alone gets no brackets.
            for (int i = 0; i < conditions.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(connectors[i]);
                }

                bool wrap = conditions[i].Count > 1 && conditions.Count > 1;
                if (wrap)
                {
                    builder.Append("(");
                }

                conditions[i].BuildSqlStatement(builder, suppressTableAlias);
                if (wrap)
                {
                    builder.Append(")");
                }
            }
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Children with Count 0, such as empty groups, are left out before joining, so no
            // connector is written for them. The connector list is as long as all children, which
            // covers the shorter filtered list.
            BuildJoined(builder, Conditions.Where(c => c.Count > 0).ToList(), Enumerable.Repeat(Connector, Conditions.Count).ToList(), suppressTableAlias);
        }

        /// <summary>Copies the conditions into the copy through the helper.</summary>
        protected T CopyInto<T>(T copy, IDataSourceCloneHelper cloneHelper) where T : SqlLogicalCondition
        {
            // Clones go straight into the copy's list rather than through Add, so an overridden
            // Add does not run during copying.
            foreach (ICondition condition in Conditions)
            {
                copy.Conditions.Add(cloneHelper.Clone(condition));
            }

            return copy;
        }
    }

    /// <summary>
    /// Conditions joined by AND.
    /// </summary>
    [Serializable]
    public class SqlAndCondition : SqlLogicalCondition, IAndCondition
    {
        /// <inheritdoc/>
        protected override string Connector
        {
            get { return " AND "; }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return CopyInto(new SqlAndCondition(), cloneHelper);
        }

        /// <inheritdoc/>
        public new IAndCondition Clone()
        {
            // Hides the base Clone so the copy comes back typed as IAndCondition; SqlOrCondition
            // does the same for IOrCondition.
            return CopyAs<IAndCondition>();
        }
    }

    /// <summary>
    /// Conditions joined by OR.
    /// </summary>
    [Serializable]
    public class SqlOrCondition : SqlLogicalCondition, IOrCondition
    {
        /// <inheritdoc/>
        protected override string Connector
        {
            get { return " OR "; }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return CopyInto(new SqlOrCondition(), cloneHelper);
        }

        /// <inheritdoc/>
        public new IOrCondition Clone()
        {
            return CopyAs<IOrCondition>();
        }
    }

    /// <summary>
    /// The conditions of a WHERE or ON clause. Each condition is joined to the ones before it by
    /// AND (Add, And.Add) or OR (Or.Add); when the operator changes, the conditions before are put
    /// in parentheses, so "a, Or b, And c" gives "(a OR b) AND c".
    /// </summary>
    [Serializable]
    public class SqlConditionCollection : SqlCondition, IConditionCollection
    {
        /// <summary>
        /// Parallel to conditions: connectors[i] is the operator that joined conditions[i]. Every
        /// change to one list is made to the other at the same index.
        /// </summary>
        private readonly List<ICondition> conditions = new List<ICondition>();
        private readonly List<string> connectors = new List<string>();

        /// <inheritdoc/>
        public override int Count
        {
            get { return conditions.Count; }
        }

        /// <inheritdoc/>
        public override ICondition this[int index]
        {
            get { return conditions[index]; }
        }

        /// <inheritdoc/>
        public IAndCondition And
        {
            // Each get returns a new view holding only this collection and " AND "; adding through
            // it adds here with that operator.
            get { return new ConnectorView(this, " AND "); }
        }

        /// <inheritdoc/>
        public IOrCondition Or
        {
            get { return new ConnectorView(this, " OR "); }
        }

        /// <inheritdoc/>
        protected override IEnumerable<object> Operands
        {
            get { return conditions.Cast<object>(); }
        }

        /// <inheritdoc/>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public object SyncRoot
        {
            // The inner condition list serves as the lock object.
            get { return conditions; }
        }

        /// <summary>Adds a condition joined by the connector.</summary>
        internal void Add(ICondition condition, string connector)
        {
            // A null condition throws before either list is touched.
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }

            if (connector == " OR " && conditions.Count > 0)
            {
                // What stands so far becomes one operand of the OR, so the conditions of the collection stay joined
                // by AND and keep their meaning when they are taken one by one (a filter's copy adds them so).
                SqlOrCondition or = new OrGroup();
                // A single earlier condition becomes the first OR operand itself, and several are
                // first put into one AND group. With a and b stored, Or.Add(c) leaves a single
                // element: an OrGroup of (a AND b) and c.
                if (conditions.Count == 1)
                {
                    or.Add(conditions[0]);
                }
                else
                {
                    SqlAndCondition and = new SqlAndCondition();
                    conditions.ForEach(and.Add);
                    or.Add(and);
                }

                or.Add(condition);
                // Both lists are emptied before the group is stored, so they stay aligned and the
                // collection ends up with exactly one element.
                Clear();
                condition = or;
                // The group is stored with " AND ", so " OR " is kept as a connector only for the
                // first condition of an empty collection.
                connector = " AND ";
            }

            conditions.Add(condition);
            connectors.Add(connector);
        }

        /// <inheritdoc/>
        public void Add(ICondition item)
        {
            // A plain Add joins the condition by AND and never regroups.
            Add(item, " AND ");
        }

        /// <inheritdoc/>
        public void Clear()
        {
            conditions.Clear();
            connectors.Clear();
        }

        /// <inheritdoc/>
        public bool Contains(ICondition item)
        {
            // Looks only at top-level conditions; one moved into an OR group by an earlier Or.Add
            // is not found.
            return conditions.Contains(item);
        }

        /// <inheritdoc/>
        public void CopyTo(ICondition[] array, int arrayIndex)
        {
            conditions.CopyTo(array, arrayIndex);
        }

        /// <inheritdoc/>
        public void CopyTo(Array array, int index)
        {
            ((ICollection)conditions).CopyTo(array, index);
        }

        /// <inheritdoc/>
        public bool Remove(ICondition item)
        {
            // Removes the first match and the connector at the same index, keeping the lists
            // aligned. Conditions inside an OR group are not reached.
            int index = conditions.IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            conditions.RemoveAt(index);
            connectors.RemoveAt(index);
            return true;
        }

        /// <inheritdoc/>
        public IEnumerator<ICondition> GetEnumerator()
        {
            return conditions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return conditions.GetEnumerator();
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Children with Count 0 are dropped together with their connectors, so the rest keep
            // their pairing.
            List<ICondition> used = new List<ICondition>();
            List<string> usedConnectors = new List<string>();
            for (int i = 0; i < conditions.Count; i++)
            {
                if (conditions[i].Count > 0)
                {
                    used.Add(conditions[i]);
                    usedConnectors.Add(connectors[i]);
                }
            }

            // Opening parentheses for every later change of the operator, so that the conditions
            // before a change form one operand.
            for (int i = 2; i < used.Count; i++)
            {
                // The connector of element 0 is never written, so the check starts at 2 and a
                // change between elements 0 and 1 opens nothing. For connectors AND, AND, OR, AND
                // on a, b, c, d two brackets open here, and the loop below closes them after b and
                // after c, giving ((a AND b) OR c) AND d.
                if (usedConnectors[i] != usedConnectors[i - 1])
                {
                    builder.Append("(");
                }
            }

            for (int i = 0; i < used.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(usedConnectors[i]);
                }

                // As in BuildJoined, a child is bracketed only when it holds several conditions
                // and is not alone.
                bool wrap = used[i].Count > 1 && used.Count > 1;
                builder.Append(wrap ? "(" : string.Empty);
                used[i].BuildSqlStatement(builder, suppressTableAlias);
                builder.Append(wrap ? ")" : string.Empty);
                // Closes the bracket opened for the next change of operator. The test i >= 1
                // matches the opening loop, which starts with the change before element 2.
                if (i + 1 < used.Count && i >= 1 && usedConnectors[i + 1] != usedConnectors[i])
                {
                    builder.Append(")");
                }
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            SqlConditionCollection copy = new SqlConditionCollection();
            for (int i = 0; i < conditions.Count; i++)
            {
                // Re-adding with the stored connectors rebuilds the same lists. A stored " OR "
                // can only sit at index 0, where the copy is still empty, so no regrouping
                // happens.
                copy.Add(cloneHelper.Clone(conditions[i]), connectors[i]);
            }

            return copy;
        }

        /// <inheritdoc/>
        public new IConditionCollection Clone()
        {
            return CopyAs<IConditionCollection>();
        }

        /// <summary>Conditions joined by OR in parentheses: the operand that an Or.Add makes of a collection.</summary>
        [Serializable]
        private sealed class OrGroup : SqlOrCondition
        {
            /// <summary>
            /// Writes its own brackets, so the OR stays bracketed even as the collection's only
            /// element, where the collection adds none.
            /// </summary>
            public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
            {
                builder.Append("(");
                base.BuildSqlStatement(builder, suppressTableAlias);
                builder.Append(")");
            }

            protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
            {
                // Copies into a new OrGroup rather than a plain SqlOrCondition, so the clone keeps
                // the brackets.
                return CopyInto(new OrGroup(), cloneHelper);
            }
        }

        /// <summary>
        /// The And / Or of a collection: what is added here goes into the collection with the operator.
        /// </summary>
        [Serializable]
        private sealed class ConnectorView : SqlLogicalCondition, IAndCondition, IOrCondition
        {
            /// <summary>
            /// The collection that every call goes to; the view's own Conditions list stays empty.
            /// </summary>
            private readonly SqlConditionCollection owner;
            private readonly string connector;

            public ConnectorView(SqlConditionCollection owner, string connector)
            {
                this.owner = owner;
                this.connector = connector;
            }

            protected override string Connector
            {
                get { return connector; }
            }

            /// <summary>
            /// Count, indexer, InnerTables and the written text are all those of the whole
            /// collection.
            /// </summary>
            public override int Count
            {
                get { return owner.Count; }
            }

            public override ICondition this[int index]
            {
                get { return owner[index]; }
            }

            public override IList<ITable> InnerTables
            {
                get { return owner.InnerTables; }
            }

            /// <summary>
            /// Every Add ends here and goes into the owner with this view's operator, including
            /// Add(ICompareElement) and Compare from the base class.
            /// </summary>
            public override void Add(ICondition condition)
            {
                owner.Add(condition, connector);
            }

            public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
            {
                owner.BuildSqlStatement(builder, suppressTableAlias);
            }

            protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
            {
                // Copies the owner and wraps the copy in a new view with the same operator, so the
                // cloned view adds to the copied collection, not to the original.
                return new ConnectorView((SqlConditionCollection)owner.CloneWith(cloneHelper), connector);
            }

            IAndCondition IAndCondition.Clone()
            {
                return CopyAs<IAndCondition>();
            }

            IOrCondition IOrCondition.Clone()
            {
                return CopyAs<IOrCondition>();
            }
        }
    }

    /// <summary>
    /// field [NOT] BETWEEN from AND to.
    /// </summary>
    [Serializable]
    public class SqlBetweenCondition : SqlCondition, IBetweenCondition
    {
        private readonly bool not;
        private readonly object tested;
        private readonly object from;
        private readonly object to;

        /// <summary>Initializes the condition.</summary>
        public SqlBetweenCondition(bool not, object field, object from, object to)
        {
            this.not = not;
            this.tested = field;
            this.from = from;
            this.to = to;
        }

        /// <inheritdoc/>
        protected override IEnumerable<object> Operands
        {
            // All three operands are scanned for tables.
            get { return new[] { tested, from, to }; }
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // With not set, field f and bounds x, y this writes f NOT BETWEEN x AND y; in SQL both
            // bounds are inclusive.
            SqlText.AppendOperand(builder, tested, suppressTableAlias);
            builder.Append(not ? " NOT BETWEEN " : " BETWEEN ");
            SqlText.AppendOperand(builder, from, suppressTableAlias);
            builder.Append(" AND ");
            SqlText.AppendOperand(builder, to, suppressTableAlias);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return new SqlBetweenCondition(not, cloneHelper.Clone(tested), cloneHelper.Clone(from), cloneHelper.Clone(to));
        }
    }

    /// <summary>
    /// expression IS [NOT] NULL.
    /// </summary>
    [Serializable]
    public class SqlIsNullCondition : SqlCondition, IIsNullCondition
    {
        private readonly IForSelect expression;

        /// <summary>Initializes the condition.</summary>
        public SqlIsNullCondition(IForSelect expression, bool not)
        {
            this.expression = expression;
            Not = not;
        }

        /// <inheritdoc/>
        public IField Field
        {
            // Null when the expression is not a plain field, e.g. a function call.
            get { return expression as IField; }
        }

        /// <inheritdoc/>
        public bool Not { get; private set; }

        /// <inheritdoc/>
        protected override IEnumerable<object> Operands
        {
            get { return new object[] { expression }; }
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            SqlText.AppendOperand(builder, expression, suppressTableAlias);
            builder.Append(Not ? " IS NOT NULL" : " IS NULL");
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return new SqlIsNullCondition(cloneHelper.Clone(expression), Not);
        }
    }

    /// <summary>
    /// field [NOT] IN (values) or field [NOT] IN (select).
    /// </summary>
    [Serializable]
    public class SqlInCondition : SqlCondition, IInCondition, INotInCondition
    {
        private readonly bool not;

        /// <summary>Initializes the condition on a value list.</summary>
        public SqlInCondition(bool not, IField field, IEnumerable<object> elements)
        {
            this.not = not;
            Field = field;
            // The values are copied into a new list, and a null sequence makes ToList throw
            // ArgumentNullException. Statement stays null in this form.
            Elements = elements.ToList();
        }

        /// <summary>Initializes the condition on a sub-select.</summary>
        public SqlInCondition(bool not, IField field, ISelectStatement statement)
        {
            this.not = not;
            Field = field;
            // Elements stays null in this form, which is how BuildSqlStatement and CloneWith tell
            // the two forms apart.
            Statement = statement;
        }

        /// <inheritdoc/>
        public IField Field { get; private set; }

        /// <inheritdoc/>
        public IList<object> Elements { get; private set; }

        /// <inheritdoc/>
        public ISelectStatement Statement { get; private set; }

        /// <inheritdoc/>
        protected override IEnumerable<object> Operands
        {
            // Only Field is scanned for tables; the values and a sub-select add none.
            get { return new object[] { Field }; }
        }

        /// <summary>An empty value list matches no row (NOT IN: every row).</summary>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Null Elements means the sub-select form, which skips this. Since IN () is not valid
            // SQL, an empty list becomes a constant condition, and Field is not written.
            if (Elements != null && Elements.Count == 0)
            {
                builder.Append(not ? "1 = 1" : "1 = 0");
                return;
            }

            SqlText.AppendOperand(builder, Field, suppressTableAlias);
            builder.Append(not ? " NOT IN (" : " IN (");
            // The sub-select is written when set; otherwise the values are written separated by ",
            // ".
            if (Statement != null)
            {
                Statement.BuildSqlStatement(builder);
            }
            else
            {
                for (int i = 0; i < Elements.Count; i++)
                {
                    if (i > 0)
                    {
                        builder.Append(", ");
                    }

                    SqlText.AppendOperand(builder, Elements[i], suppressTableAlias);
                }
            }

            builder.Append(")");
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // Values do not go through the helper; the constructor copies them into a new list
            // holding the same objects.
            return Statement != null
                ? new SqlInCondition(not, cloneHelper.Clone(Field), cloneHelper.Clone(Statement))
                : new SqlInCondition(not, cloneHelper.Clone(Field), Elements);
        }
    }

    /// <summary>
    /// [NOT] EXISTS (select).
    /// </summary>
    [Serializable]
    public class SqlExistsCondition : SqlCondition, IExistsCondition
    {
        private readonly bool not;

        /// <summary>Initializes the condition.</summary>
        public SqlExistsCondition(bool not, ISelectStatement statement)
        {
            this.not = not;
            Statement = statement;
        }

        /// <inheritdoc/>
        public ISelectStatement Statement { get; private set; }

        /// <inheritdoc/>
        protected override IEnumerable<object> Operands
        {
            // No operands, so InnerTables reports no tables, not even those of the sub-select.
            get { return Enumerable.Empty<object>(); }
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // With not set and sub-select s this writes NOT EXISTS (s).
            builder.Append(not ? "NOT EXISTS (" : "EXISTS (");
            Statement.BuildSqlStatement(builder);
            builder.Append(")");
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return new SqlExistsCondition(not, cloneHelper.Clone(Statement));
        }
    }
}
