// Stand-in for Microsoft SQL Server (see Program.cs): turns one T-SQL statement, as ScriptDom parsed it,
// into PostgreSQL text. Only the forms that differ are rewritten: identifiers ([x], "x", x) become quoted
// lower-case names, variables become $n parameters, data types, CONVERT, ISNULL, DATEPART and friends,
// ROUND(x, n, 1), a computed number cast to an integer type (truncated), TOP, table hints, OPTION (...), COLLATE, three-part names, "SELECT alias = expr",
// "SELECT @v = expr", "DELETE t" and "INSERT t" without FROM/INTO, temporary tables (## global ones as plain
// tables) and ON [PRIMARY], PIVOT over a derived table, CROSS/OUTER APPLY (lateral joins), INFORMATION_SCHEMA
// (compat.sql's information_schema_tsql).
// Functions that PostgreSQL lacks live in compat.sql (schema tsql, first on the search path).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    /// <summary>
    /// Every rewrite below is recorded as a token replacement or an appended text, and Emit applies
    /// them when the statement is written out.
    /// </summary>
    internal sealed class Translator : TSqlFragmentVisitor
    {
        private readonly IList<TSqlParserToken> tokens;
        private readonly Dictionary<int, Tuple<int, Func<string>>> replacements = new Dictionary<int, Tuple<int, Func<string>>>();
        private readonly Dictionary<int, List<Func<string>>> appended = new Dictionary<int, List<Func<string>>>();
        private readonly HashSet<int> identifiers = new HashSet<int>();
        private readonly HashSet<int> functions = new HashSet<int>();

        private Translator(TSqlFragment fragment, List<string> variables, IDictionary<string, string> names)
        {
            tokens = fragment.ScriptTokenStream;
            Variables = variables;
            Names = names;
        }

        /// <summary>The variables the text refers to, in the order of their $n (lower case, with "@").</summary>
        public List<string> Variables { get; }

        /// <summary>The identifiers of the text: lower case to the spelling first seen.</summary>
        public IDictionary<string, string> Names { get; }

        /// <summary>The PostgreSQL text of the fragment; its variables are added to the list, its identifiers to the names.</summary>
        public static string Translate(TSqlFragment fragment, List<string> variables, IDictionary<string, string> names)
        {
            var translator = new Translator(fragment, variables, names);
            fragment.Accept(translator);
            return translator.Emit(fragment.FirstTokenIndex, fragment.LastTokenIndex).Trim();
        }

        /// <summary>The PostgreSQL name of a T-SQL data type.</summary>
        public static string TypeName(DataTypeReference type)
        {
            var sql = type as SqlDataTypeReference;
            string name = (sql == null ? type.Name.BaseIdentifier.Value : sql.SqlDataTypeOption.ToString()).ToLowerInvariant();
            string length = sql != null && sql.Parameters.Count > 0 ? sql.Parameters[0].Value : null;
            bool max = sql != null && sql.Parameters.Count > 0 && sql.Parameters[0] is MaxLiteral;
            switch (name)
            {
                case "int": return "integer";
                case "bigint": case "smallint": case "real": case "date": case "time": case "xml": return name;
                case "tinyint": case "bit": return "tsql." + name;
                // A length given with float is ignored here, so every float becomes double
                // precision, whereas SQL Server makes float(1) to float(24) a real.
                case "float": return "double precision";
                case "decimal": case "numeric":
                    return sql.Parameters.Count == 0 ? "numeric" : "numeric(" + string.Join(",", sql.Parameters.Select(p => p.Value)) + ")";
                case "money": case "smallmoney": return "numeric(19,4)";
                case "datetime": case "smalldatetime": case "datetime2": return "timestamp";
                case "datetimeoffset": return "timestamptz";
                case "char": case "nchar": return "char(" + (length ?? "1") + ")";
                // A varchar or nvarchar without a length becomes text here, whereas SQL Server
                // gives it length 1 in a declaration and 30 in CAST or CONVERT.
                case "varchar": case "nvarchar": return max || length == null ? "text" : "varchar(" + length + ")";
                case "text": case "ntext": case "sql_variant": return "text";
                case "sysname": return "varchar(128)";
                case "uniqueidentifier": return "uuid";
                case "binary": case "varbinary": case "image": case "timestamp": case "rowversion": return "bytea";
                default: return Quote(name);
            }
        }

        public static string Quote(string name)
        {
            return "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
        }

        public override void Visit(Identifier node)
        {
            identifiers.Add(node.FirstTokenIndex);
            if (!Names.ContainsKey(node.Value.ToLowerInvariant()))
            {
                Names[node.Value.ToLowerInvariant()] = node.Value;
            }
        }

        public override void Visit(FunctionCall node)
        {
            int name = node.FunctionName.FirstTokenIndex;
            functions.Add(name);
            switch (node.FunctionName.Value.ToUpperInvariant())
            {
                // SQL Server's ISNULL takes the type of its first argument, so a longer
                // replacement is cut to that length; coalesce here resolves one common type for
                // both arguments instead.
                case "ISNULL":
                    Replace(name, name, () => "coalesce");
                    break;
                case "COUNT":
                    // T-SQL counts in int, PostgreSQL in bigint.
                    Replace(name, name, () => "CAST(count");
                    Append(node.LastTokenIndex, () => " AS integer)");
                    break;
                case "DATEPART": case "DATEADD": case "DATEDIFF": case "DATENAME":
                    ScalarExpression part = node.Parameters[0];
                    Replace(part.FirstTokenIndex, part.LastTokenIndex, () => "'" + tokens[part.FirstTokenIndex].Text.Trim('[', ']').ToLowerInvariant() + "'");
                    break;
                case "ROUND":
                    // Any third argument, 0 included, turns the call into trunc here, while SQL
                    // Server truncates only when the third argument is not 0 and rounds when it
                    // is.
                    if (node.Parameters.Count == 3)
                    {
                        Replace(name, name, () => "trunc");
                        Replace(Previous(node.Parameters[2].FirstTokenIndex), node.Parameters[2].LastTokenIndex, () => string.Empty);
                    }

                    break;
            }
        }

        public override void Visit(ExistsPredicate node)
        {
            // ScriptDom's fragment of an IF's EXISTS may begin at the parenthesis.
            Replace(node.FirstTokenIndex, node.LastTokenIndex, () => "EXISTS (" + Text(node.Subquery.QueryExpression) + ")");
        }

        public override void Visit(ConvertCall node)
        {
            // The style argument of CONVERT is dropped, so a date or number converted to a string
            // takes PostgreSQL's default text form, not the form that SQL Server's style number
            // selects.
            Replace(node.FirstTokenIndex, node.LastTokenIndex, () => "CAST(" + Text(node.Parameter) + " AS " + Text(node.DataType) + ")");
        }

        public override void Visit(CastCall node)
        {
            // T-SQL truncates a computed number cast to an integer type; PostgreSQL rounds it.
            ScalarExpression value = node.Parameter is ParenthesisExpression p ? p.Expression : node.Parameter;
            string type = TypeName(node.DataType);
            // Only an arithmetic operand is truncated: a decimal literal or column cast straight
            // to an integer type is still rounded by PostgreSQL, so CAST(2.7 AS int) gives 3 here
            // and 2 in SQL Server.
            if (value is BinaryExpression && (type == "integer" || type == "bigint" || type == "smallint" || type == "tsql.tinyint"))
            {
                Replace(node.FirstTokenIndex, node.LastTokenIndex, () => "CAST(trunc(" + Text(node.Parameter) + ") AS " + type + ")");
            }
        }

        public override void Visit(DataTypeReference node)
        {
            Replace(node.FirstTokenIndex, node.LastTokenIndex, () => TypeName(node));
        }

        public override void Visit(QuerySpecification node)
        {
            if (node.TopRowFilter != null)
            {
                TopRowFilter top = node.TopRowFilter;
                Replace(top.FirstTokenIndex, top.LastTokenIndex, () => string.Empty);
                // Only the row count is kept, because the whole TOP clause is blanked out: TOP
                // (10) PERCENT takes 10 rows here instead of a tenth of them, and WITH TIES adds
                // no tied rows.
                Append(node.LastTokenIndex, () => " LIMIT " + Text(top.Expression));
            }
        }

        public override void Visit(StatementWithCtesAndXmlNamespaces node)
        {
            if (node.OptimizerHints.Count > 0)
            {
                int first = node.OptimizerHints[0].FirstTokenIndex;
                while (tokens[first].TokenType != TSqlTokenType.Option)
                {
                    first--;
                }

                Replace(first, Next(node.OptimizerHints[node.OptimizerHints.Count - 1].LastTokenIndex), () => string.Empty);
            }
        }

        public override void Visit(NamedTableReference node)
        {
            if (node.TableHints.Count > 0)
            {
                int first = Previous(node.TableHints[0].FirstTokenIndex);
                int before = Previous(first);
                if (tokens[before].TokenType == TSqlTokenType.With)
                {
                    first = before;
                }

                Replace(first, Next(node.TableHints[node.TableHints.Count - 1].LastTokenIndex), () => string.Empty);
            }
        }

        public override void Visit(SchemaObjectName node)
        {
            if (node.DatabaseIdentifier != null && node.SchemaIdentifier != null)
            {
                Replace(node.DatabaseIdentifier.FirstTokenIndex, node.SchemaIdentifier.FirstTokenIndex - 1, () => string.Empty);
            }

            if (node.SchemaIdentifier != null && node.SchemaIdentifier.Value.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                Replace(node.SchemaIdentifier.FirstTokenIndex, node.SchemaIdentifier.LastTokenIndex, () => "public");
            }

            // INFORMATION_SCHEMA's views in T-SQL's form are those of compat.sql's schema information_schema_tsql.
            if (node.SchemaIdentifier != null && node.SchemaIdentifier.Value.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
            {
                Replace(node.SchemaIdentifier.FirstTokenIndex, node.SchemaIdentifier.LastTokenIndex, () => "information_schema_tsql");
            }
        }

        public override void Visit(SelectScalarExpression node)
        {
            if (node.ColumnName == null)
            {
                // T-SQL leaves an expression without alias unnamed; PostgreSQL names it after its function.
                if (!(node.Expression is ColumnReferenceExpression))
                {
                    Append(node.LastTokenIndex, () => " AS \"?column?\"");
                }
                else if (((ColumnReferenceExpression)node.Expression).MultiPartIdentifier != null)
                {
                    // The result column is named as the select list spells it (not as ORDER BY or WHERE do).
                    Identifier column = ((ColumnReferenceExpression)node.Expression).MultiPartIdentifier.Identifiers.Last();
                    Names[column.Value.ToLowerInvariant()] = column.Value;
                }

                return;
            }

            string alias = node.ColumnName.Value;
            Names[alias.ToLowerInvariant()] = alias;
            if (node.ColumnName.FirstTokenIndex < node.Expression.FirstTokenIndex)
            {
                // "SELECT alias = expression"
                Replace(node.ColumnName.FirstTokenIndex, node.Expression.FirstTokenIndex - 1, () => string.Empty);
                Append(node.LastTokenIndex, () => " AS " + Quote(alias));
            }
            else
            {
                Replace(node.ColumnName.FirstTokenIndex, node.ColumnName.LastTokenIndex, () => Quote(alias));
            }
        }

        public override void Visit(SelectSetVariable node)
        {
            Replace(node.FirstTokenIndex, node.Expression.FirstTokenIndex - 1, () => string.Empty);
        }

        public override void Visit(DeleteSpecification node)
        {
            if (tokens[Next(node.FirstTokenIndex)].TokenType != TSqlTokenType.From)
            {
                Append(node.FirstTokenIndex, () => " FROM");
            }
        }

        public override void Visit(InsertSpecification node)
        {
            if (tokens[Next(node.FirstTokenIndex)].TokenType != TSqlTokenType.Into)
            {
                Append(node.FirstTokenIndex, () => " INTO");
            }
        }

        public override void Visit(AssignmentSetClause node)
        {
            // PostgreSQL takes no table name before the column that SET assigns.
            if (node.Column != null && node.Column.MultiPartIdentifier.Count > 1)
            {
                Identifier column = node.Column.MultiPartIdentifier.Identifiers.Last();
                Replace(node.Column.FirstTokenIndex, node.Column.LastTokenIndex, () => Quote(column.Value));
            }
        }

        public override void Visit(CreateTableStatement node)
        {
            // A global temporary table (##) is a table every session sees; it lasts until it is dropped.
            if (node.SchemaObjectName.BaseIdentifier.Value.StartsWith("#", StringComparison.Ordinal) && !node.SchemaObjectName.BaseIdentifier.Value.StartsWith("##", StringComparison.Ordinal))
            {
                // Only a local (#) table is made TEMP. SQL Server drops a ## table once the
                // session that made it ends and no other session refers to it.
                Append(node.FirstTokenIndex, () => " TEMP");
            }

            if (node.OnFileGroupOrPartitionScheme != null)
            {
                int on = node.OnFileGroupOrPartitionScheme.FirstTokenIndex;
                while (tokens[on].TokenType != TSqlTokenType.On)
                {
                    on--;
                }

                Replace(on, node.OnFileGroupOrPartitionScheme.LastTokenIndex, () => string.Empty);
            }
        }

        public override void Visit(UnqualifiedJoin node)
        {
            // CROSS/OUTER APPLY: a lateral join (the outer one keeps the rows the applied source has none for).
            bool outer = node.UnqualifiedJoinType == UnqualifiedJoinType.OuterApply;
            if (outer || node.UnqualifiedJoinType == UnqualifiedJoinType.CrossApply)
            {
                Replace(Next(node.FirstTableReference.LastTokenIndex), Previous(node.SecondTableReference.FirstTokenIndex), () => outer ? "LEFT JOIN LATERAL" : "CROSS JOIN LATERAL");
                if (outer)
                {
                    Append(node.SecondTableReference.LastTokenIndex, () => " ON true");
                }
            }
        }

        public override void Visit(IdentityOptions node)
        {
            Replace(node.FirstTokenIndex, node.LastTokenIndex, () => "GENERATED BY DEFAULT AS IDENTITY");
        }

        public override void Visit(PivotedTableReference node)
        {
            // PIVOT: the aggregate of the value per IN column, grouped by the other columns of the derived table.
            var source = (QuerySpecification)((QueryDerivedTable)node.TableReference).QueryExpression;
            string pivot = node.PivotColumn.MultiPartIdentifier.Identifiers.Last().Value;
            var values = node.ValueColumns.Select(v => v.MultiPartIdentifier.Identifiers.Last().Value).ToList();
            var groups = source.SelectElements.Cast<SelectScalarExpression>()
                .Select(e => e.ColumnName?.Value ?? ((ColumnReferenceExpression)e.Expression).MultiPartIdentifier.Identifiers.Last().Value)
                .Where(c => !c.Equals(pivot, StringComparison.OrdinalIgnoreCase) && !values.Contains(c, StringComparer.OrdinalIgnoreCase))
                .Select(Quote).ToList();
            string aggregate = node.AggregateFunctionIdentifier.Identifiers.Last().Value.ToLowerInvariant();
            Replace(node.FirstTokenIndex, node.FirstTokenIndex, () => "(SELECT " + string.Join(", ", groups) + string.Concat(node.InColumns.Select(c =>
                ", " + aggregate + "(CASE WHEN " + Quote(pivot) + " = '" + c.Value.Replace("'", "''") + "' THEN " + Quote(values[0]) + " END) AS " + Quote(c.Value))) + " FROM (");
            Replace(Next(node.TableReference.LastTokenIndex), node.LastTokenIndex, () => " GROUP BY " + string.Join(", ", groups) + ") AS " + Quote(node.Alias.Value));
        }

        private string Text(TSqlFragment fragment)
        {
            return Emit(fragment.FirstTokenIndex, fragment.LastTokenIndex);
        }

        private void Replace(int first, int last, Func<string> text)
        {
            replacements[first] = Tuple.Create(last, text);
        }

        private void Append(int index, Func<string> text)
        {
            if (!appended.TryGetValue(index, out List<Func<string>> texts))
            {
                appended[index] = texts = new List<Func<string>>();
            }

            texts.Add(text);
        }

        private string AppendedAfter(int index)
        {
            return appended.TryGetValue(index, out List<Func<string>> texts) ? string.Concat(texts.AsEnumerable().Reverse().Select(t => t())) : string.Empty;
        }

        private int Next(int index)
        {
            do
            {
                index++;
            }
            while (index < tokens.Count - 1 && IsSpace(tokens[index]));
            return index;
        }

        private int Previous(int index)
        {
            do
            {
                index--;
            }
            while (index > 0 && IsSpace(tokens[index]));
            return index;
        }

        private static bool IsSpace(TSqlParserToken token)
        {
            return token.TokenType == TSqlTokenType.WhiteSpace || token.TokenType == TSqlTokenType.SingleLineComment || token.TokenType == TSqlTokenType.MultilineComment;
        }

        private string Emit(int first, int last)
        {
            var sb = new StringBuilder();
            for (int i = first; i <= last; i++)
            {
                if (replacements.TryGetValue(i, out Tuple<int, Func<string>> replacement))
                {
                    sb.Append(replacement.Item2());
                    i = replacement.Item1;
                    sb.Append(AppendedAfter(i));
                    continue;
                }

                TSqlParserToken token = tokens[i];
                switch (token.TokenType)
                {
                    case TSqlTokenType.SingleLineComment:
                    case TSqlTokenType.MultilineComment:
                        sb.Append(' ');
                        break;
                    case TSqlTokenType.QuotedIdentifier:
                    case TSqlTokenType.Identifier:
                        string name = token.TokenType == TSqlTokenType.Identifier ? token.Text : token.Text.Substring(1, token.Text.Length - 2);
                        sb.Append(functions.Contains(i) ? name.ToLowerInvariant() : identifiers.Contains(i) ? Quote(name) : token.Text);
                        break;
                    case TSqlTokenType.Variable:
                        string variable = token.Text.ToLowerInvariant();
                        if (!Variables.Contains(variable))
                        {
                            Variables.Add(variable);
                        }

                        sb.Append('$').Append(Variables.IndexOf(variable) + 1);
                        break;
                    case TSqlTokenType.UnicodeStringLiteral:
                        sb.Append(token.Text.Substring(1));
                        break;
                    // ILIKE ignores case whatever the collation, whereas SQL Server's LIKE ignores
                    // case only under a case-insensitive collation. T-SQL's bracket classes such
                    // as [a-c] are not rewritten and match literally here.
                    case TSqlTokenType.Like:
                        sb.Append("ILIKE");
                        break;
                    case TSqlTokenType.Collate:
                        // The COLLATE keyword and the collation name after it are both skipped, so
                        // PostgreSQL compares with its own default collation rather than the one
                        // that was named.
                        i = Next(i);
                        break;
                    case TSqlTokenType.Semicolon:
                        break;
                    case TSqlTokenType.HexLiteral:
                        sb.Append("'\\x").Append(token.Text.Substring(2)).Append("'::bytea");
                        break;
                    default:
                        sb.Append(token.Text);
                        break;
                }

                sb.Append(AppendedAfter(i));
            }

            return sb.ToString();
        }
    }
}
