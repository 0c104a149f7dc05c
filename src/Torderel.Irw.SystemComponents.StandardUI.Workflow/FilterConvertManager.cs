/*
 * Translates filter expression trees into flat lists of readable entries and back, and remaps a
 * tree's field names onto another filter context. Reading a tree walks it in order through
 * ConvertNode and its helpers. These share instance fields for the entry being built, the previous
 * identifier, an equal flag and an or flag, so a GreaterEqual and SmallerEqual pair on one field
 * joined by And folds back into one Equal entry. Building a tree does the reverse: each Equal
 * entry becomes that pair, entries are chained with And, and consecutive entries on the same key
 * are bracketed and joined by Or.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.FilterModel;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
	[Service(typeof(IFilterConvertManager))]
	public class FilterConvertManager : IFilterConvertManager
	{
		#region private

		/// <summary>
		/// Separator between the type prefix and the rest of an identifier name; FitFieldName only
		/// rewrites the part before the first occurrence.
		/// </summary>
		private const String TypeDelimiter = ".";

		/// <summary>
		/// Set when a SmallerEqual comparison was merged into the previous entry, so the next
		/// constant becomes SearchTo instead of completing a new entry; cleared once used.
		/// </summary>
		private bool equal;
		/// <summary>
		/// True while the latest logical connective read was Or, which stops a SmallerEqual from
		/// being folded into an Equal range.
		/// </summary>
		private bool isOr;
		/// <summary>
		/// Identifier of the comparison currently being read; copied to oldIdentNode each time an
		/// operator subtree finishes, so the next comparison can compare field names.
		/// </summary>
		private IIdentifierNode actIdentNode;
		private IList<ReadableFilterEntry> filterList;
		private IIdentifierNode oldIdentNode;
		/// <summary>
		/// Entry built for the current identifier and completed by the operator and constant that
		/// follow it in the in-order walk.
		/// </summary>
		private ReadableFilterEntry readFilterEntry;
		private IFilterContext _filterContext;
		private IFilter filterToConvert;
		/// <summary>
		/// Selects matching by the last dotted name segment in ConvertNodeContext; set only while
		/// FilterToFilterContextPerEndofName runs.
		/// </summary>
		private bool perName;
		/// <summary>
		/// Maps an obsolete first name segment to its replacement; read by FitFieldName.
		/// </summary>
		private readonly Dictionary<string, string> fieldTypeReplacements = new Dictionary<string, string>();
		
		#endregion

		/// <summary>
		/// Copies the metadata, with Editable mapped to Additional, and fills Entries by walking
		/// the tree.
		/// </summary>
		public ReadableFilter ConvertToReadableFilter(IFilter filter)
		{
			Guard.ArgumentNotNull(filter, "filter");

			var readableFilter = new ReadableFilter
			{
				Additional = filter.Editable,
				Comment = filter.Comment,
				Context = filter.Context,
				Name = filter.Name
			};
			readableFilter.Entries = Convert(filter);

			return readableFilter;
		}

		public IList<ReadableFilterEntry> Convert(IFilter filter)
		{
			Guard.ArgumentNotNull(filter, "filter");

			// All walk state lives in instance fields and persists between calls, so it is reset
			// here; each call starts a fresh list, so earlier results are not changed later.
			this.filterList = new List<ReadableFilterEntry>();
			equal = false;
			isOr = false;
			this._filterContext = filter.Context;
			// Example: And(x >= 3, x <= 7) yields one entry for x with operator Equal, SearchFrom
			// 3 and SearchTo 7, while Or between them yields two separate entries.
			ConvertNode(filter.Expression.Root);
			actIdentNode = null;
			oldIdentNode = null;

			return this.filterList;
		}

		/// <summary>
		/// Builds the tree from the entries, then copies the metadata back and sets the given
		/// context on the result.
		/// </summary>
		public IFilter ConvertFromReadableFilter(ReadableFilter readableFilter, IFilterContext filterContext)
		{
			Guard.ArgumentNotNull(readableFilter, "readableFilter");
			Guard.ArgumentNotNull(filterContext, "filterContext");

			var filter = this.Convert(readableFilter.Entries, filterContext);
			filter.Name = readableFilter.Name;
			filter.Comment = readableFilter.Comment;
			filter.Editable = readableFilter.Additional;
			filter.Context = filterContext;

			return filter;
		}

		/// <summary>
		/// Converts an IList of ReadableFilterEntry into an IFilter
		/// </summary>
		/// <remarks>The IFilter needs a valid filterContext because ExpressionNodes are created via ExpressionNodeFactory</remarks>
		public IFilter Convert(IList<ReadableFilterEntry> fList, IFilterContext filterContext)
		{
			Guard.ArgumentNotNull(fList, "fList");
			Guard.ArgumentNotNull(filterContext, "filterContext");

			//Put the filterentries of the list into an IFilter
			IFilter f = filterContext.FilterFactory.Create(filterContext);
			// An empty list yields the factory's filter with its expression left as created.
			if (fList.Count == 0)
				return f;
			filterContext.ExpressionNodeFactory.Create("IExpressionNode");
			// Root And node; once both sides are filled it becomes the left child of a new And, so
			// the chain grows left-deep.
			IOperatorNode p = GetOperatorNode(filterContext, LogicalOperator.And);

			// Remove duplicates from list, else it's possible to get a nonvalid filter
			// I.e. because of bug #2450 multiple entries can exist within a filter.
			// If a filter is saved this duplication is still present.
			IList<ReadableFilterEntry> fListNoDups = new List<ReadableFilterEntry>();
			// Each kept entry is followed directly by later entries with the same
			// InternalSearchKey, so same-key entries become adjacent, which the bracketing below
			// relies on. Example: A1, B1, A2 becomes A1, A2, B1.
			for (int i = 0; i < fList.Count; ++i)
			{
				// First check whether this entry is already there.
				if (fListNoDups.Contains(fList[i]))
					continue;
				fListNoDups.Add(fList[i]);
				for (int j = i + 1; j < fList.Count; ++j)
				{
					// Compare it only with the following entries, indexes before j have
					// already been compared, including all before j, so we only have to
					// check the last one added explicitly.
					if (fList[i].InternalSearchKey == fList[j].InternalSearchKey)
					{
						// An identical entry already present is skipped.
						if (fListNoDups.Contains(fList[j]))
							continue;
						fListNoDups.Add(fList[j]);
					}
				}
			}

			// The combining of several conditions in brackets is done via these 2 OperatorNodes. Assinged below and used for the next condition afterwards
			IOperatorNode oldOp = null;
			// oldOp is the node built for the previous entry and oldBrackOp is the node holding it
			// as a child, so that child can be swapped for a bracket.
			IOperatorNode oldBrackOp = null;
			// Storing the last used Key to decide if an OR connectes leads to braces.
			string oldKey = null;
			foreach (ReadableFilterEntry rfe in fListNoDups)
			{
				// Null entries are skipped and leave the previous key in place.
				if (rfe == null)
					continue;

				if (p.Left != null && p.Right != null)
				{
					IOperatorNode p2 = GetOperatorNode(filterContext, LogicalOperator.And);
					p2.Left = p;
					p = p2;
				}
					
				// GetConstantNode returns null for a null SearchFrom, leaving the comparison's
				// right side empty.
				IOperatorNode op = GetOperatorNode(filterContext, rfe.Operator);
				IIdentifierNode idNode = GetIdentifierNode(filterContext, rfe);
				IConstantNode cNode = GetConstantNode(filterContext, rfe.SearchFrom);
				op.Left = idNode;
				op.Right = cNode;
				// Equal is stored as a closed range. Example: Equal with SearchFrom 5 and no
				// SearchTo gives (key >= 5) And (key <= 5); the default SearchTo is written back
				// into the caller's entry.
				if (rfe.Operator == CompareOperator.Equal)
				{
					if (rfe.SearchTo == null)
					{
						rfe.SearchTo = rfe.SearchFrom;
					}
					op.Operator = CompareOperator.GreaterEqual;
					IOperatorNode op2 = (IOperatorNode)op.Clone();
					IIdentifierNode idNode2 = (IIdentifierNode)idNode.Clone();
					IConstantNode cNode2 = GetConstantNode(filterContext, rfe.SearchTo);
					op2.Left = idNode2;
					op2.Operator = CompareOperator.SmallerEqual;
					op2.Right = cNode2;
					IOperatorNode op3 = GetOperatorNode(filterContext, LogicalOperator.And);
					op3.Right = op2;
					op3.Left = op;
					op = op3;
				}

				//If the same identifier is used by consecutive conditions, braces have to be set
				if (oldOp != null && idNode.Name == oldKey )
				{
					// Example with A1, A2, A3 on one key: A2 replaces A1 in its parent with a
					// bracket of A1 Or A2, then A3 replaces A2 inside that Or, giving (A1 Or (A2
					// Or A3)).
					IBracketedNode bracNode = (IBracketedNode)filterContext.ExpressionNodeFactory.Create("IBracketedNode");
					IOperatorNode orNode = GetOperatorNode(filterContext, LogicalOperator.Or);
					orNode.Left = oldOp;
					orNode.Right = op;
					orNode.Operator = LogicalOperator.Or;
					bracNode.Expression = orNode;
					if (oldBrackOp.Left == oldOp)
						oldBrackOp.Left = bracNode;
					else if (oldBrackOp.Right == oldOp)
						oldBrackOp.Right = bracNode;
					// The new Or node is now the parent of op, so a following same-key entry nests
					// into it.
					oldBrackOp = orNode;
				}
				else
				{
					//Standard is to and the conditions together
					if (p.Left == null)
					{
						// The first condition on an empty And node leaves its operator null; the
						// second sets it to And.
						p.Left = op;
						p.Operator = null;
					}
					else
					{
						p.Right = op;
						p.Operator = LogicalOperator.And;
					}
					// p now holds op, so it is the parent a later same-key bracket must replace it
					// in.
					oldBrackOp = p;
				}
				oldOp = op;
				oldKey = idNode.Name;
			}
			// When only the left side of the root is filled, for example with a single entry, the
			// root becomes a bracket around that condition instead of a half-filled And.
			if (p.Right == null)
			{
				Torderel.Framework.FilterModel.IBracketedNode b = (IBracketedNode)filterContext.ExpressionNodeFactory.Create("IBracketedNode");
				b.Expression = p.Left;
				f.Expression.Root = b;
			}
			else
				f.Expression.Root = p;

			return f;
		}

        /// <summary>
        /// Adds or overwrites the replacement for an obsolete first segment; it affects later tree
        /// reads through FitFieldName.
        /// </summary>
        public void AddFieldTypeReplacement(string obsoleteFieldTypeName, string replacementFieldTypeName)
        {
            if (this.fieldTypeReplacements.ContainsKey(obsoleteFieldTypeName))
            {
                this.fieldTypeReplacements[obsoleteFieldTypeName] = replacementFieldTypeName;
                return;
            }

            this.fieldTypeReplacements.Add(obsoleteFieldTypeName, replacementFieldTypeName);
        }

        /// <summary>
        /// Removing a key that is not present does nothing.
        /// </summary>
        public void RemoveFieldTypeReplacement(string obsoleteFieldTypeName)
        {
            if (this.fieldTypeReplacements.ContainsKey(obsoleteFieldTypeName))
            {
                this.fieldTypeReplacements.Remove(obsoleteFieldTypeName);
            }
        }

        private void ConvertNode(IExpressionNode node)
		{
			// Null children, such as a missing constant, are ignored.
			if (node == null) return;

			var opNode = node as IOperatorNode;
			if (opNode != null)
			{
				ConvertOperatorNode(opNode);
				// Recorded after the whole operator subtree is read, so in And(x >= 3, x <= 7) the
				// second comparison sees x as the previous identifier.
				this.oldIdentNode = this.actIdentNode;
				return;
			}

			var brNode = node as IBracketedNode;
			if (brNode != null)
			{
				ConvertBracketedNode(brNode);
				return;
			}

			var idNode = node as IIdentifierNode;
			if (idNode != null)
			{
				ConvertIdentifierNode(idNode);
				return;
			}

			var cNode = node as IConstantNode;
			if (cNode != null)
			{
				ConvertConstantNode(cNode);
				return;
			}
		}

		private void ConvertConstantNode(IConstantNode node)
		{
			// Constants are stored in entries as text.
			string s = GetStringValueCheckingForDateTime(node.Value.ToString());

			//Normal case
			if (!equal)
			{
				// A constant that does not follow a merge completes the current entry, which is
				// appended only now that its value is known.
				readFilterEntry.SearchFrom = s;
				this.filterList.Add(this.readFilterEntry);
			}
			else
			{
				//Case of operator "="
				readFilterEntry.SearchTo = s;
				// Only the single constant right after a merge is taken as the upper bound.
				equal = false;
			}
		}

        private static string GetStringValueCheckingForDateTime(string valueString)
        {
            string formattedString = valueString;

            // Format date strings correctly, else we get issues with SQL Server performing implicit conversions
            // in jump tables for hits lists. The problem is, that if a filter starts with a bracket, the default
            // DateTime string format with seconds is used. The hit lists needs a short date format.
            if (DateTime.TryParse(valueString, out var date))
            {
                // Parsing uses the current culture; the value is cut to the short date only when
                // its text begins with that short date, ignoring case, so a date followed by a
                // time loses the time, while text in another layout or not a date comes back
                // unchanged.
                var shortDateString = date.ToShortDateString();
                if (shortDateString.Length <= valueString.Length
                    && string.Compare(valueString, 0, shortDateString, 0, shortDateString.Length,
                        StringComparison.OrdinalIgnoreCase) == 0)
                {
                    formattedString = shortDateString;
                }
            }

            return formattedString;
        }
        
        private void ConvertIdentifierNode( IIdentifierNode node )
		{
			// The rewritten key is used both as InternalSearchKey and to look up Field in the
			// context.
			string internalSearchKey = FitFieldName(node);
			readFilterEntry = new ReadableFilterEntry
			{
			    InternalSearchKey = internalSearchKey,
                DisplaySearchKey = node.DisplayName,
            };

            if (_filterContext != null)
            {
                readFilterEntry.Field = _filterContext.Fields[internalSearchKey];
            }
            // Kept so a following SmallerEqual can check that it is on the same field as the
            // previous comparison.
            actIdentNode = node;
		}

        private string FitFieldName(IIdentifierNode node)
        {
            // Names without a dot are returned unchanged.
            if (!node.Name.Contains(FilterConvertManager.TypeDelimiter))
            {
                return node.Name;
            }

            string[] nameParts = node.Name.Split(new[] { FilterConvertManager.TypeDelimiter }, StringSplitOptions.None);

            if (nameParts.Length < 1)
            {
                return node.Name;
            }

            // Example: with OldType mapped to NewType, OldType.Street becomes NewType.Street; only
            // the first segment is replaced and the others are rejoined with dots.
            if (this.fieldTypeReplacements.ContainsKey(nameParts[0]))
            {
                string finalName = this.fieldTypeReplacements[nameParts[0]];
                for (int i = 1; i < nameParts.Length; i++)
                {
                    finalName += FilterConvertManager.TypeDelimiter;
                    finalName += nameParts[i];
                }

                return finalName;
            }

            return node.Name;
        }

		private void ConvertBracketedNode( IBracketedNode node )
		{
			// Brackets carry no entry data; only their inner expression is read.
			ConvertNode(node.Expression);
		}

		private void ConvertOperatorNode( IOperatorNode node )
		{
			// Left first, so the identifier's entry exists before the operator is set on it.
			ConvertNode(node.Left);
			// Reset after the left side so a flag from the left subtree does not carry over into
			// this node.
			equal = false;

			//Standard case
			if (node.Operator != LogicalOperator.And && node.Operator != LogicalOperator.Or)
			{
				// A comparison with no right constant is appended here, because
				// ConvertConstantNode never runs for it.
				if (node.Operator == CompareOperator.GreaterEqual)
				{
					readFilterEntry.Operator = node.Operator;
					if (node.Right == null)
						this.filterList.Add(this.readFilterEntry);
				}
				else if (node.Operator == CompareOperator.SmallerEqual && this.oldIdentNode != null
                         && this.oldIdentNode.Name == this.actIdentNode.Name && !this.isOr)
				{
					//Special case having just one unit-filtercontrol there
					ReadableFilterEntry rfe = this.filterList[this.filterList.Count - 1];

					// The previous entry becomes an Equal range and is made current, so the
					// upcoming constant fills its SearchTo.
					if (rfe.InternalSearchKey.Equals(readFilterEntry.InternalSearchKey))
					{
						rfe.Operator = CompareOperator.Equal;
						readFilterEntry = rfe;
					}

					equal = true;
				}
				else
				{
					readFilterEntry.Operator = node.Operator;
					if (node.Right == null)
						this.filterList.Add(this.readFilterEntry);
				}
			}
			else
			{
				// Logical nodes only record whether the latest connective was Or; And clears it.
				if (node.Operator == LogicalOperator.Or)
					this.isOr = true;
				else if (node.Operator == LogicalOperator.And)
					this.isOr = false;
			}
			ConvertNode(node.Right);
		}

		private static IOperatorNode GetOperatorNode(IFilterContext filterContext, IOperator entry)
		{
			// Nodes are created by type name through the context's factory and tied to that
			// context.
			IOperatorNode op = (IOperatorNode)filterContext.ExpressionNodeFactory.Create("IOperatorNode");
			op.Context = filterContext;
			op.Operator = entry;
			return op;
		}

		private static IIdentifierNode GetIdentifierNode(IFilterContext filterContext, ReadableFilterEntry entry)
		{
			IIdentifierNode idNode = (IIdentifierNode)filterContext.ExpressionNodeFactory.Create("IIdentifierNode");
			idNode.Context = filterContext;
			idNode.DisplayName = entry.DisplaySearchKey;
			idNode.Name = entry.InternalSearchKey;
			return idNode;
		}

		private static IConstantNode GetConstantNode(IFilterContext filterContext, object value)
		{
			// A null value yields no node, so callers get a null right side.
			if (value == null)
				return null;
			IConstantNode cNode = (IConstantNode)filterContext.ExpressionNodeFactory.Create("IConstantNode");
			cNode.Context = filterContext;
			cNode.DisplayValue = value.ToString();
			cNode.Value = value;
			return cNode;
		}

		/// <summary>
		/// Rewrites identifier names in place in the given filter's tree to match fields of
		/// filterContext, then assigns that context; the same filter object is returned.
		/// </summary>
		public IFilter FilterToFilterContext(IFilter filter, IFilterContext filterContext)
		{
            filterToConvert = filter;
			_filterContext = filterContext;
			// The tree is walked while the filter still holds its old context, which
			// ConvertIdentifierNodeContext reads to find each identifier's current field; the
			// context is swapped only afterwards.
			ConvertContext(filterToConvert);
			filterToConvert.Context = _filterContext;
			IFilter ret = filterToConvert;
			filterToConvert = null;
			perName = false;
			return ret;
		}

        /// <summary>
        /// Like FilterToFilterContext, but identifiers are matched by the last dotted name segment.
        /// </summary>
        public IFilter FilterToFilterContextPerEndofName(IFilter filter, IFilterContext filterContext)
        {
            perName = true;
            IFilter ret = FilterToFilterContext(filter, filterContext);
            perName = false;
			return ret;
        }

        private void ConvertContext(IFilter filter)
		{
			ConvertNodeContext(filter.Expression.Root);
		}

		private void ConvertNodeContext(IExpressionNode node)
		{
			if (node == null) return;

			var opNode = node as IOperatorNode;
			if (opNode != null)
			{
				ConvertOperatorNodeContext(opNode);
				return;
			}

			var brNode = node as IBracketedNode;
			if (brNode != null)
			{
				ConvertBracketedNodeContext(brNode);
				return;
			}

			var idNode = node as IIdentifierNode;
			if (idNode != null)
			{
				// Constant nodes have no branch here and are left untouched.
				if (!perName)
					ConvertIdentifierNodeContext(idNode);
				else
					ConvertIdentifierNodePerName(idNode);
			}
		}

		private void ConvertIdentifierNodeContext(IIdentifierNode node)
		{
			IFilterField ff;
			// A target field matches when display names agree and both fields are
			// IExtendedFilterField with the same DeId; the first match in enumeration order wins,
			// and with no match the name stays.
			foreach (KeyValuePair<string, IFilterField> pair in this._filterContext.Fields)
			{
				this.filterToConvert.Context.Fields.TryGetValue(node.Name, out ff);

				var extendedField = ff as IExtendedFilterField;
				var extendedFilterField = pair.Value as IExtendedFilterField;
				
				if (node.DisplayName == pair.Value.DisplayName && extendedField != null && extendedFilterField != null && extendedField.DeId == extendedFilterField.DeId)
				{
					node.Name = pair.Value.Name;
					break;
				}
			}
		}

		private void ConvertIdentifierNodePerName(IIdentifierNode node)
		{
			foreach (KeyValuePair<string, IFilterField> pair in this._filterContext.Fields)
			{
				// Example: A.Street matches a target field named B.Street; a name without dots is
				// compared whole.
				var filterConvPart = node.Name.Split('.');
				var pairPart = pair.Value.Name.Split('.');
				if (filterConvPart[filterConvPart.Length - 1] == pairPart[pairPart.Length - 1])
				{
					node.Name = pair.Value.Name;
					break;
				}
			}
		}

		private void ConvertBracketedNodeContext(IBracketedNode node)
		{
			ConvertNodeContext(node.Expression);
		}

		/// <summary>
		/// Both sides are visited; operators are not changed.
		/// </summary>
		private void ConvertOperatorNodeContext(IOperatorNode node)
		{
			ConvertNodeContext(node.Left);
			ConvertNodeContext(node.Right);
		}
	}
}
