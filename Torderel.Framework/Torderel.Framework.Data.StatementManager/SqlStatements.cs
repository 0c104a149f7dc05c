/*
 * Holds the complete statements and the clauses that end them; each writes its SQL text by
 * appending to a shared statement builder in a fixed clause order, and copies itself through a
 * clone helper that clones its child parts. The base class turns any statement into a SqlCommand
 * by running its own build with a command builder bound to the command's parameter collection.
 * Select writes its WHERE clause while its table is recorded in the static SqlField.SingleTable,
 * and it puts the previous value back afterwards. Update, insert and delete refuse to build
 * without the parts they need and write their table and columns without an alias.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// Base of the complete statements.
    /// </summary>
    [Serializable]
    public abstract class SqlStatementBase : SqlPart, IStatement
    {
        /// <summary>
        /// Only Dispose sets this flag, and only IsDisposed reads it here.
        /// </summary>
        private bool disposed;

        /// <inheritdoc/>
        public SqlCommand BuildSqlCommand()
        {
            return BuildSqlCommand(false);
        }

        /// <inheritdoc/>
        public SqlCommand BuildSqlCommand(bool beautify)
        {
            // A new command is made on each call, and the builder is created in command mode
            // around this command's own Parameters, so values written during the build can go into
            // that collection; CommandText is read only after the whole statement has been built.
            SqlCommand command = new SqlCommand();
            IStatementBuilder builder = SqlText.CreateBuilder(WhatToBuild.Command, command.Parameters, beautify);
            // Table aliases are not suppressed at the top level; update, insert and delete pass
            // true to their own parts instead.
            BuildSqlStatement(builder, false);
            command.CommandText = builder.ToString();
            command.CommandType = CommandType.Text;
            return command;
        }

        /// <inheritdoc/>
        public IStatement Clone()
        {
            // The copy goes through the CopyAs helper of the base part; derived statements hide
            // this with Clone methods that return their own type.
            return CopyAs<IStatement>();
        }

        /// <summary>Whether the statement was disposed.</summary>
        public bool IsDisposed
        {
            get { return disposed; }
        }

        /// <summary>A statement holds no resources; disposing only marks it.</summary>
        public void Dispose()
        {
            // Calling Dispose twice does no harm: the flag just stays true.
            disposed = true;
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// SELECT [DISTINCT] [TOP n] columns FROM source [WHERE ...] [GROUP BY ...] [ORDER BY ...]
    /// [EXCEPT ...] [OPTION (...)].
    /// </summary>
    [Serializable]
    public class SqlSelectStatement : SqlStatementBase, ISelectStatement
    {
        /// <summary>
        /// Kept so that a copy is constructed with the same service, and so gets its field
        /// collection from the same factory.
        /// </summary>
        private readonly ISqlStatementService service;

        /// <summary>Initializes an empty statement.</summary>
        public SqlSelectStatement(ISqlStatementService service)
        {
            // All four collections exist from the start, so the build can read their Count without
            // null checks; of these, only Where can later be replaced with null through its public
            // setter.
            this.service = service;
            SelectFields = service.CreateFieldCollection();
            Where = new SqlConditionCollection();
            SortFields = new SqlSortFieldCollection();
            GroupFields = new SqlGroupFieldCollection();
        }

        /// <inheritdoc/>
        public IFieldCollection SelectFields { get; private set; }

        /// <inheritdoc/>
        public IDataSource From { get; set; }

        /// <inheritdoc/>
        public IConditionCollection Where { get; set; }

        /// <inheritdoc/>
        public ISortFieldCollection SortFields { get; private set; }

        /// <inheritdoc/>
        public IGroupFieldCollection GroupFields { get; private set; }

        /// <inheritdoc/>
        public bool Distinct { get; set; }

        /// <inheritdoc/>
        public int Top { get; set; }

        /// <inheritdoc/>
        public ITop TopValue { get; set; }

        /// <inheritdoc/>
        public IOptionClause OptionClause { get; set; }

        /// <inheritdoc/>
        public IExceptClause Except { get; set; }

        /// <inheritdoc/>
        public ISubSelectAsTable AsTable(string alias)
        {
            return new SqlSubSelectAsTable(this, string.Empty, alias);
        }

        /// <inheritdoc/>
        public IForSelect ForSelect(string alias)
        {
            return new SqlSelectColumn(this, alias);
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            builder.Append("SELECT ");
            if (Distinct)
            {
                builder.Append("DISTINCT ");
            }

            // TopValue takes precedence over Top; a Top of 0 or below writes no TOP at all, and
            // Top 5 writes TOP 5 followed by a space. TopValue writes no trailing space, so one is
            // added here.
            if (TopValue != null)
            {
                builder.Append(TopValue);
                builder.Append(" ");
            }
            else if (Top > 0)
            {
                builder.Append("TOP " + Top.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ");
            }

            // An empty field list selects every column with *.
            if (SelectFields.Count == 0)
            {
                builder.Append("*");
            }
            else
            {
                SelectFields.BuildSqlStatement(builder);
            }

            // Without a From source, no FROM clause is written at all.
            if (From != null)
            {
                builder.Append(" FROM ");
                builder.Append(From);
            }

            // Where has a public setter, so it is checked for null as well as for being empty.
            if (Where != null && Where.Count > 0)
            {
                // Over a single table, a column of another table (a filter built on another type's
                // fields, the same key columns) is named without its table.
                builder.Append(" WHERE ");
                // The static slot is saved and restored in finally, so a subselect inside the
                // conditions that sets its own table hands the outer value back, and an exception
                // during the build does not leave this statement's table behind. From as ITable
                // yields null when From is a join or another kind of source, which clears the slot
                // while these conditions are written.
                ITable outer = SqlField.SingleTable;
                SqlField.SingleTable = From as ITable;
                try
                {
                    Where.BuildSqlStatement(builder, false);
                }
                finally
                {
                    SqlField.SingleTable = outer;
                }
            }

            if (GroupFields.Count > 0)
            {
                builder.Append(" GROUP BY ");
                GroupFields.BuildSqlStatement(builder);
            }

            if (SortFields.Count > 0)
            {
                builder.Append(" ORDER BY ");
                SortFields.BuildSqlStatement(builder);
            }

            // The EXCEPT and OPTION parts write their own leading space and keyword, so nothing is
            // appended before them here.
            if (Except != null)
            {
                builder.Append(Except);
            }

            if (OptionClause != null)
            {
                builder.Append(OptionClause);
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // The copy starts with the same service and gets fresh collections from its
            // constructor; these are then replaced below by clones of this statement's
            // collections.
            SqlSelectStatement copy = new SqlSelectStatement(service)
            {
                From = cloneHelper.Clone(From),
                Where = cloneHelper.Clone(Where),
                Distinct = Distinct,
                Top = Top,
                TopValue = cloneHelper.Clone(TopValue),
                OptionClause = OptionClause,
                Except = cloneHelper.Clone(Except)
            };
            copy.SelectFields = cloneHelper.Clone(SelectFields);
            copy.SortFields = cloneHelper.Clone(SortFields);
            copy.GroupFields = cloneHelper.Clone(GroupFields);
            return copy;
        }

        /// <inheritdoc/>
        public new ISelectStatement Clone()
        {
            // Hides the base Clone to return the select type; the copy goes through the same
            // CopyAs path.
            return CopyAs<ISelectStatement>();
        }
    }

    /// <summary>
    /// select UNION [ALL] select ...
    /// </summary>
    [Serializable]
    public class SqlUnion : SqlStatementBase, IUnion
    {
        /// <summary>Initializes an empty union.</summary>
        public SqlUnion()
        {
            Statements = new List<ISelectStatement>();
        }

        /// <inheritdoc/>
        public bool All { get; set; }

        /// <inheritdoc/>
        public IList<ISelectStatement> Statements { get; private set; }

        /// <inheritdoc/>
        public IUnionAsTable AsTable(string owner, string alias)
        {
            return new SqlUnionAsTable(this, owner, alias);
        }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // UNION goes only between statements, so an empty list writes nothing and a single
            // statement is written alone. All applies to every separator, so three statements give
            // A UNION ALL B UNION ALL C, or the plain UNION form when All is false.
            for (int i = 0; i < Statements.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(All ? " UNION ALL " : " UNION ");
                }

                Statements[i].BuildSqlStatement(builder);
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // The copy keeps All and clones each statement, adding them in the original order.
            SqlUnion copy = new SqlUnion { All = All };
            foreach (ISelectStatement statement in Statements)
            {
                copy.Statements.Add(cloneHelper.Clone(statement));
            }

            return copy;
        }

        /// <inheritdoc/>
        public new IUnion Clone()
        {
            return CopyAs<IUnion>();
        }
    }

    /// <summary>
    /// A column and its new value.
    /// </summary>
    [Serializable]
    public class SqlFieldValue : IFieldValue
    {
        /// <summary>Initializes the pair.</summary>
        public SqlFieldValue(IField field, object value)
        {
            Field = field;
            Value = value;
        }

        /// <inheritdoc/>
        public IField Field { get; private set; }

        /// <inheritdoc/>
        public object Value { get; set; }

        /// <inheritdoc/>
        public object Clone()
        {
            // The new pair refers to the same field and value objects; nothing is copied more
            // deeply here, unlike the statements' CloneWith, which clones both through the helper.
            return new SqlFieldValue(Field, Value);
        }
    }

    /// <summary>
    /// UPDATE [owner.]table SET col = value, ... [WHERE ...]; columns and conditions are written
    /// without table alias, values as parameters in a command build.
    /// </summary>
    [Serializable]
    public class SqlUpdateStatement : SqlStatementBase, IUpdateStatement
    {
        /// <summary>Initializes an empty update.</summary>
        public SqlUpdateStatement()
        {
            Values = new List<IFieldValue>();
            Where = new SqlConditionCollection();
        }

        /// <inheritdoc/>
        public ITable Table { get; set; }

        /// <inheritdoc/>
        public IList<IFieldValue> Values { get; private set; }

        /// <inheritdoc/>
        public IConditionCollection Where { get; private set; }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // The check runs before anything is appended, so a build that fails leaves the builder
            // untouched.
            if (Table == null || Values.Count == 0)
            {
                throw new InvalidOperationException("An update needs a table and at least one value.");
            }

            builder.Append("UPDATE ");
            // The table, each column and the conditions are all written with suppressTableAlias
            // true, so the names carry no alias.
            Table.BuildSqlStatement(builder, true);
            builder.Append(" SET ");
            for (int i = 0; i < Values.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(", ");
                }

                Values[i].Field.ForCompare(builder, true);
                builder.Append(" = ");
                // Each value goes through the shared operand writer with true, the same call the
                // insert uses for its values.
                SqlText.AppendOperand(builder, Values[i].Value, true);
            }

            // Without conditions no WHERE clause is written, so the update applies to every row of
            // the table.
            if (Where.Count > 0)
            {
                builder.Append(" WHERE ");
                Where.BuildSqlStatement(builder, true);
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            // Table and Where are cloned, and each pair is rebuilt from a cloned field and a
            // cloned value rather than through SqlFieldValue.Clone.
            SqlUpdateStatement copy = new SqlUpdateStatement { Table = cloneHelper.Clone(Table), Where = cloneHelper.Clone(Where) };
            foreach (IFieldValue value in Values)
            {
                copy.Values.Add(new SqlFieldValue(cloneHelper.Clone(value.Field), cloneHelper.Clone(value.Value)));
            }

            return copy;
        }
    }

    /// <summary>
    /// INSERT INTO [owner.]table (col, ...) VALUES (value, ...) or INSERT INTO ... SELECT ...
    /// </summary>
    [Serializable]
    public class SqlInsertStatement : SqlStatementBase, IInsertStatement
    {
        /// <summary>Initializes an empty insert.</summary>
        public SqlInsertStatement()
        {
            Values = new List<IFieldValue>();
        }

        /// <inheritdoc/>
        public ITable Table { get; set; }

        /// <inheritdoc/>
        public IList<IFieldValue> Values { get; private set; }

        /// <inheritdoc/>
        public ISelectStatement Select { get; set; }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Either Values or Select is enough; when both are set, the column list comes from
            // Values and the rows come from Select.
            if (Table == null || (Values.Count == 0 && Select == null))
            {
                throw new InvalidOperationException("An insert needs a table and values or a select.");
            }

            builder.Append("INSERT INTO ");
            Table.BuildSqlStatement(builder, true);
            // The column list appears only when values exist, so a Select on its own inserts in
            // the table's own column order.
            if (Values.Count > 0)
            {
                builder.Append(" (");
                for (int i = 0; i < Values.Count; i++)
                {
                    builder.Append(i > 0 ? ", " : string.Empty);
                    Values[i].Field.ForCompare(builder, true);
                }

                builder.Append(")");
            }

            // When Select is set, the method returns right after it, so the values in Values are
            // never written; for example, columns a and b with a select give INSERT INTO t (a, b)
            // SELECT ....
            if (Select != null)
            {
                builder.Append(" ");
                Select.BuildSqlStatement(builder);
                return;
            }

            // This is reached only with at least one value, so the VALUES list is never empty.
            builder.Append(" VALUES (");
            for (int i = 0; i < Values.Count; i++)
            {
                builder.Append(i > 0 ? ", " : string.Empty);
                SqlText.AppendOperand(builder, Values[i].Value, true);
            }

            builder.Append(")");
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            SqlInsertStatement copy = new SqlInsertStatement { Table = cloneHelper.Clone(Table), Select = cloneHelper.Clone(Select) };
            foreach (IFieldValue value in Values)
            {
                copy.Values.Add(new SqlFieldValue(cloneHelper.Clone(value.Field), cloneHelper.Clone(value.Value)));
            }

            return copy;
        }
    }

    /// <summary>
    /// DELETE FROM [owner.]table [WHERE ...].
    /// </summary>
    [Serializable]
    public class SqlDeleteStatement : SqlStatementBase, IDeleteStatement
    {
        /// <summary>Initializes an empty delete.</summary>
        public SqlDeleteStatement()
        {
            Where = new SqlConditionCollection();
        }

        /// <inheritdoc/>
        public ITable Table { get; set; }

        /// <inheritdoc/>
        public IConditionCollection Where { get; private set; }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // Only the table is required; without conditions the statement is just DELETE FROM
            // table, which removes every row.
            if (Table == null)
            {
                throw new InvalidOperationException("A delete needs a table.");
            }

            builder.Append("DELETE FROM ");
            Table.BuildSqlStatement(builder, true);
            if (Where.Count > 0)
            {
                builder.Append(" WHERE ");
                Where.BuildSqlStatement(builder, true);
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return new SqlDeleteStatement { Table = cloneHelper.Clone(Table), Where = cloneHelper.Clone(Where) };
        }
    }

    /// <summary>
    /// TOP n.
    /// </summary>
    [Serializable]
    public class SqlTop : SqlPart, ITop
    {
        /// <inheritdoc/>
        public int Value { get; set; }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // No trailing space is written; the select adds it after TopValue.
            builder.Append("TOP " + Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return new SqlTop { Value = Value };
        }
    }

    /// <summary>
    /// EXCEPT select.
    /// </summary>
    [Serializable]
    public class SqlExceptClause : SqlPart, IExceptClause
    {
        /// <summary>Initializes the clause.</summary>
        public SqlExceptClause(ISelectStatement exceptedStatement)
        {
            ExceptedStatement = exceptedStatement;
        }

        /// <inheritdoc/>
        public ISelectStatement ExceptedStatement { get; private set; }

        /// <inheritdoc/>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // The leading space lets the select append this clause straight after its last part.
            builder.Append(" EXCEPT ");
            ExceptedStatement.BuildSqlStatement(builder);
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return new SqlExceptClause(cloneHelper.Clone(ExceptedStatement));
        }
    }

    /// <summary>
    /// OPTION (FAST n).
    /// </summary>
    [Serializable]
    public class SqlOptionClause : SqlPart, IOptionClause
    {
        /// <inheritdoc/>
        public int? Fast { get; set; }

        /// <summary>Writes nothing while no option is set.</summary>
        public override void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // With Fast null the clause writes nothing, so an option object with no settings
            // changes no text; Fast 100 writes OPTION (FAST 100) with a leading space.
            if (Fast.HasValue)
            {
                builder.Append(" OPTION (FAST " + Fast.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
            }
        }

        /// <inheritdoc/>
        protected override object CloneWith(IDataSourceCloneHelper cloneHelper)
        {
            return new SqlOptionClause { Fast = Fast };
        }
    }
}
