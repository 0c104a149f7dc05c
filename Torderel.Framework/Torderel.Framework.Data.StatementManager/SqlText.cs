using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using Torderel.Irw.SystemComponents.Data.StatementManager;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// Writes names, values and operands as SQL Server text.
    /// </summary>
    public static class SqlText
    {
        /// <summary>
        /// Doubles the single quotes of a text (null stays null).
        /// </summary>
        public static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// A name, in brackets when asked ("[Name]").
        /// </summary>
        public static string Name(string name, bool useBrackets)
        {
            if (!useBrackets || string.IsNullOrEmpty(name) || name == "*" || name.StartsWith("[", StringComparison.Ordinal))
            {
                return name;
            }

            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// A value as a SQL Server literal: NULL, 'text', 1/0 for booleans, 'yyyyMMdd HH:mm:ss.fff'
        /// for dates, invariant numbers, 0x.. for binary data.
        /// </summary>
        public static string Literal(object value)
        {
            if (value == null || value is DBNull)
            {
                return "NULL";
            }

            ISqlStatementBuilder part = value as ISqlStatementBuilder;
            if (part != null)
            {
                return part.BuildSqlStatement();
            }

            if (value is string || value is char || value is Guid)
            {
                return "'" + Escape(value.ToString()) + "'";
            }

            if (value is bool)
            {
                return (bool)value ? "1" : "0";
            }

            if (value is DateTime)
            {
                return "'" + ((DateTime)value).ToString("yyyyMMdd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            }

            if (value is Enum)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }

            byte[] bytes = value as byte[];
            if (bytes != null)
            {
                StringBuilder hex = new StringBuilder("0x", 2 + (bytes.Length * 2));
                foreach (byte b in bytes)
                {
                    hex.Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }

                return hex.ToString();
            }

            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : "'" + Escape(value.ToString()) + "'";
        }

        /// <summary>
        /// Writes an operand: statement parts write themselves (fields without their output alias,
        /// sub-selects in parentheses); any other value becomes a command parameter in a command
        /// build and a literal otherwise.
        /// </summary>
        public static void AppendOperand(IStatementBuilder builder, object value, bool suppressTableAlias)
        {
            if (value is ISelectStatement || value is IUnion)
            {
                builder.Append("(");
                ((ISqlStatementBuilder)value).BuildSqlStatement(builder);
                builder.Append(")");
                return;
            }

            IForCompare forCompare = value as IForCompare;
            if (forCompare != null)
            {
                forCompare.ForCompare(builder, suppressTableAlias);
                return;
            }

            ISqlStatementBuilderWithSuppression withSuppression = value as ISqlStatementBuilderWithSuppression;
            if (withSuppression != null)
            {
                withSuppression.BuildSqlStatement(builder, suppressTableAlias);
                return;
            }

            ISqlStatementBuilder part = value as ISqlStatementBuilder;
            if (part != null)
            {
                part.BuildSqlStatement(builder);
                return;
            }

            if (builder.WhatToBuild == WhatToBuild.Command && value != null && !(value is DBNull))
            {
                builder.AppendCommandParameter(value);
            }
            else
            {
                builder.Append(Literal(value));
            }
        }

        /// <summary>
        /// A new standard builder.
        /// </summary>
        public static IStatementBuilder CreateBuilder(WhatToBuild what, SqlParameterCollection commandParameters, bool beautify)
        {
            return new IrwStatementBuilder(what, commandParameters, beautify);
        }

        /// <summary>
        /// Builds the statement text of a part (values written in).
        /// </summary>
        public static string BuildStatement(Action<IStatementBuilder> build)
        {
            IStatementBuilder builder = CreateBuilder(WhatToBuild.Statement, null, false);
            build(builder);
            return builder.ToString();
        }

        /// <summary>
        /// Builds the command text of a part (values added to the parameters).
        /// </summary>
        public static string BuildCommand(Action<IStatementBuilder> build, SqlParameterCollection commandParameters)
        {
            IStatementBuilder builder = CreateBuilder(WhatToBuild.Command, commandParameters, false);
            build(builder);
            return builder.ToString();
        }
    }

    /// <summary>
    /// A piece of SQL text written as it is (a data type, a style, an expression).
    /// </summary>
    [Serializable]
    internal sealed class RawSql : ISqlStatementBuilder, ICloneable
    {
        private readonly string text;

        public RawSql(string text)
        {
            this.text = text;
        }

        public void BuildSqlStatement(IStatementBuilder builder)
        {
            builder.Append(text);
        }

        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            return text;
        }

        public string BuildSqlStatement()
        {
            return text;
        }

        public object Clone()
        {
            return this;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
