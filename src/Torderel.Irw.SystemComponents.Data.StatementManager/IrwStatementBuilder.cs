/*
 * Accumulates SQL text for statement elements that write themselves into it. Append renders data
 * source aliases, optionally renaming them to short t0, t1 names; it lets ISqlStatementBuilder
 * values write recursively into the same builder and appends anything else as text. In Command
 * mode, AppendCommandParameter turns values into @pN parameters in the supplied collection. A
 * stack of temporary buffers lets callers build a fragment and then either commit it into the
 * enclosing text or drop it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Torderel.Framework.Data.StatementManager;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	public class IrwStatementBuilder : IStatementBuilder
	{
		#region Members

		private StringBuilder useOnlyInBuilderStringBuilder;
		private readonly TemporaryBuilder temporaryBuilder = new TemporaryBuilder();
		/// <summary>
		/// Non-null only when beautifying; it maps each original alias to its replacement for the
		/// life of this builder.
		/// </summary>
		private readonly Dictionary<string, string> beautyReplacings;
		private readonly SqlParameterCollection sqlCommandParameters;

		#endregion Members

		#region Constructor

		public IrwStatementBuilder(WhatToBuild what, SqlParameterCollection sqlCommandParameters, bool beautify)
		{
			WhatToBuild = what;
			this.sqlCommandParameters = sqlCommandParameters;

			if (beautify)
			{
				beautyReplacings = new Dictionary<string, string>();
			}
		}

		#endregion Constructor

		#region TemporaryBuilder

		/// <summary>
		/// Stack of open temporary buffers; Count and the cached top avoid touching the lazily
		/// created stack until it is needed.
		/// </summary>
		private sealed class TemporaryBuilder
		{
			private StringBuilder peek;
			private Stack<StringBuilder> Stack
			{
				get
				{
					return useOnlyInStackProperty ?? (useOnlyInStackProperty = new Stack<StringBuilder>());
				}
			}
			private Stack<StringBuilder> useOnlyInStackProperty;

			public int Count
			{
				get; private set;
			}

			public StringBuilder Peek()
			{
				// Returns null when no fragment is open.
				if (peek == null && Count > 0)
				{
					peek = Stack.Peek();
				}

				return peek;
			}

			public void Push(StringBuilder builder)
			{
				Stack.Push(builder);
				Count++;
				peek = builder;
			}

			public void Pop()
			{
				Stack.Pop();
				Count--;
				// Clearing the cache makes the next Peek read the new top of the stack.
				peek = null;
			}
		}

		#endregion TemporaryBuilder

		#region methods

		#region Append

		public void Append(object value)
		{
			Append(value, false);
		}

		public void Append(object value, bool suppressTableAlias)
		{
			if (value is DataSourceAlias)
			{
				DataSourceAlias dataSourceAlias = (DataSourceAlias)value;
				string str = (string)dataSourceAlias;

				// Example: the first new alias "Customers" becomes "t0" and the next, "Orders",
				// becomes "t1". An alias "a" keeps its name because "t2" would be longer, yet it
				// still takes a slot, so the following new alias gets "t3". Repeated aliases reuse
				// their mapping.
				if (beautyReplacings != null && dataSourceAlias.Length > 0)
				{
					if (!beautyReplacings.ContainsKey((string)dataSourceAlias))
					{
						string beauty = "t" + beautyReplacings.Count.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
						if (beauty.Length > dataSourceAlias.Length)
						{
							// Don't increase the length of the alias
							beauty = (string)dataSourceAlias;
						}
						beautyReplacings.Add((string)dataSourceAlias, beauty);
						str = beauty;
					}
					else
					{
						str = beautyReplacings[str];
					}
				}

				Builder.Append(str);
				return;
			}

			ISqlStatementBuilder builderObject = value as ISqlStatementBuilder;
			if (builderObject != null)
			{
				builderObject.BuildSqlStatement(this);
			}
			else
			{
				// A null value appends nothing.
				Builder.Append(value);
			}
		}

		/// <summary>
		/// Needs a non-null parameter collection, which the Statement-mode factories supply as
		/// null.
		/// </summary>
		public void AppendCommandParameter(object value)
		{
			string addParameterName = AddParameter(sqlCommandParameters, value);

			Builder.Append(addParameterName);
		}

		private static string AddParameter(SqlParameterCollection commandParameters, object paramValue)
		{
			object valueToAdd = paramValue;
			if (paramValue == null)
			{
				valueToAdd = DBNull.Value;
			}

			// A parameter that already holds an equal value is reused, so appending 5 twice writes
			// "@p1" both times and adds only one parameter.
			SqlParameter newSqlParameter = commandParameters.Cast<SqlParameter>().FirstOrDefault(p => p.Value.Equals(valueToAdd));

			if (newSqlParameter == null)
			{
				// With two parameters already in the collection, the new name is "@p3".
				string currentParameterName = "@p" + (commandParameters.Count + 1);

				if (valueToAdd is string || valueToAdd is char)
				{
					newSqlParameter = new SqlParameter(currentParameterName
						, System.Data.SqlDbType.VarChar
						, GetParamSize4String(valueToAdd.ToString()))
					{
						Value = valueToAdd
					};
				}
				else
				{
					newSqlParameter = new SqlParameter(currentParameterName, valueToAdd);
				}

				commandParameters.Add(newSqlParameter);
			}
			return newSqlParameter.ParameterName;
		}

		/// <summary>
		/// Rounds the length up to a multiple of 100, with 100 as the minimum: lengths 0 to 100
		/// give 100, 101 gives 200 and 250 gives 300.
		/// </summary>
		private static int GetParamSize4String(string stringToAdd)
		{
			int calculatedParamSize = stringToAdd.Length;
			int paramSize = 100;
			for (; calculatedParamSize > paramSize; paramSize += 100)
			{

			}
			return paramSize;
		}

		#endregion Append

		#region Static methods

		public static string BuildSqlStatement(ISqlStatementBuilder stmtBuilder)
		{
			IStatementBuilder builder = new IrwStatementBuilder(WhatToBuild.Statement, null, false);
			builder.Append(stmtBuilder);

			return builder.ToString();
		}
		public static string BuildSqlCommand(ISqlStatementBuilder stmtBuilder, SqlParameterCollection commandParameters, bool beautify)
		{
			IStatementBuilder builder = new IrwStatementBuilder(WhatToBuild.Command, commandParameters, beautify);
			builder.Append(stmtBuilder);

			return builder.ToString();
		}

		/// <summary>
		/// These overloads call the element directly so that suppressTableAlias reaches it; the
		/// overloads above go through Append instead.
		/// </summary>
		public static string BuildSqlStatement(ISqlStatementBuilderWithSuppression stmtBuilder, bool suppressTableAlias)
		{
			IStatementBuilder builder = new IrwStatementBuilder(WhatToBuild.Statement, null, false);
			stmtBuilder.BuildSqlStatement(builder, suppressTableAlias);

			return builder.ToString();
		}
		public static string BuildSqlCommand(ISqlStatementBuilderWithSuppression stmtBuilder, SqlParameterCollection commandParameters, bool suppressTableAlias)
		{
			IStatementBuilder builder = new IrwStatementBuilder(WhatToBuild.Command, commandParameters, false);
			stmtBuilder.BuildSqlStatement(builder, suppressTableAlias);

			return builder.ToString();
		}

		#endregion Static methods

		#region TemporaryStrings

		public void TemporaryStart()
		{
			temporaryBuilder.Push(new StringBuilder());
		}

		/// <summary>
		/// Discards the top fragment; with nothing open, the underlying Stack throws
		/// InvalidOperationException.
		/// </summary>
		public void TemporaryRollback()
		{
			temporaryBuilder.Pop();
		}

		public void TemporaryCommit()
		{
			// The text is read before Pop, because afterwards Builder points at the enclosing
			// fragment or the main text, which then receives it. Nested example: Start, "a",
			// Start, "b", Commit leaves "ab" in the outer fragment.
			string tempString = TemporaryString;
			temporaryBuilder.Pop();
			Builder.Append(tempString);
		}

		public string TemporaryString
		{
			get
			{
				return temporaryBuilder.Peek().ToString();
			}
		}

		#endregion TemporaryStrings

		public override string ToString()
		{
			// Returns only committed text; fragments that are still open are left out.
			return InnerBuilder.ToString();
		}

		#endregion methods

		#region Properties

		/// <summary>
		/// Every write goes to the innermost open fragment, or to the main text when none is open.
		/// </summary>
		private StringBuilder Builder
		{
			get
			{
				return temporaryBuilder.Count > 0 ? temporaryBuilder.Peek() : InnerBuilder;
			}
		}

		private StringBuilder InnerBuilder
		{
			get
			{
				return useOnlyInBuilderStringBuilder ?? (useOnlyInBuilderStringBuilder = new StringBuilder());
			}
		}

		public SqlParameterCollection CommandParameters
		{
			get
			{
				return sqlCommandParameters;
			}
		}

		public WhatToBuild WhatToBuild
		{
			get;
			set;
		}

		public bool BeautifyStatement
		{
			get
			{
				return beautyReplacings != null;
			}
		}

		#endregion Properties
	}
}
