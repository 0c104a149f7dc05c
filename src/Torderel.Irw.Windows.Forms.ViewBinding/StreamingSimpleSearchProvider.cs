/*
 * Turns simple-search text into a filter on a streamed list. For each column key it builds a call
 * to a helper compare method with the item's property value, the prepared search text and the
 * grid's alphanumeric comparison mode. These calls are joined with OrElse into one lambda, which
 * is passed to the list's Where. Empty text or no column keys resets the list's filter instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Streaming;

using Expr = System.Linq.Expressions.Expression;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
	public class StreamingSimpleSearchProvider<TList, TListObject> : ISimpleSearchProvider where TList : IStreamedList<TListObject> where TListObject : IBaseObject
	{
		/// <summary>
		/// The same parameter instance must appear both in the property accesses and in the lambda,
		/// because expression trees bind parameters by instance.
		/// </summary>
		private static readonly ParameterExpression ParameterExpression = Expr.Parameter(typeof(TListObject), "item");
		public StreamingSimpleSearchProvider(ExtendedGrid grid, TList list)
		{
			Grid = grid;
			List = list;
		}

		public ExtendedGrid Grid { get; private set; }

		public TList List { get; private set; }

		public void SimpleSearch(string filterText, string[] columnKeys)
		{
			if (columnKeys == null || columnKeys.Length == 0 || String.IsNullOrEmpty(filterText))
			{
				ResetFilter();
				return;
			}

			// The text is uppercased once with the current culture, passed through the character
			// substitution, and shared as one constant by every column's call.
			var filterTextExpression = Expr.Constant(GotoStrategyHelper.SubstituteUppercaseCharacters(filterText.ToUpper(CultureInfo.CurrentCulture)));

			var comparisonModeExpression = Expr.Constant(Grid.AlphaNumericComparisonMode);

			// Expr.Property throws if a key is not a property of TListObject; the conversion to
			// object boxes value types so one helper signature fits all columns.
			List<MethodCallExpression> expressions = columnKeys.Select(key => Expr.Call(StreamingSimpleSearchProviderHelper.CompareMethod
				, Expr.Convert(Expr.Property(ParameterExpression, key), typeof(object))
				, filterTextExpression
				, comparisonModeExpression)).ToList();


			// Keys A, B, C give (A OrElse B) OrElse C, so an item matches when any column matches,
			// and later columns are skipped after a match.
			if (expressions.Count > 1)
			{
				BinaryExpression searchExpression = Expr.OrElse(expressions[0], expressions[1]);

				for (var i = 2; i < expressions.Count; i++)
					searchExpression = Expr.OrElse(searchExpression, expressions[i]);

				List.Where(Expr.Lambda<Func<TListObject, bool>>(searchExpression, ParameterExpression));
				return;
			}

			List.Where(Expr.Lambda<Func<TListObject, bool>>(expressions[0], ParameterExpression));
		}

		public void ResetFilter()
		{
			List.ResetFilter();
		}
	}
}
