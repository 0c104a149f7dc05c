using System;

namespace Torderel.Framework.FilterModel
{
    /// <summary>
    /// An operator of a filter expression: a comparison (equal, greater, like, ...) or a logical
    /// operator (and, or).
    /// </summary>
    public interface IOperator
    {
        /// <summary>The name that identifies the operator ("Equal", "And", ...).</summary>
        string Name { get; }

        /// <summary>The name shown to the user.</summary>
        string DisplaySearchKey { get; }

        /// <summary>The name stored in saved filters.</summary>
        string InternalSearchKey { get; }

        /// <summary>Whether the operator compares a field with a value.</summary>
        bool IsCompareOperator { get; }
    }

    /// <summary>
    /// The comparison operators; the evaluator tells them apart by name.
    /// </summary>
    [Serializable]
    public class CompareOperator : IOperator
    {
        /// <summary>= value</summary>
        public static readonly CompareOperator Equal = new CompareOperator("Equal", "gleich", true);

        /// <summary>&lt;&gt; value</summary>
        public static readonly CompareOperator NotEqual = new CompareOperator("NotEqual", "ungleich", true);

        /// <summary>&gt; value</summary>
        public static readonly CompareOperator Greater = new CompareOperator("Greater", "größer", true);

        /// <summary>&gt;= value</summary>
        public static readonly CompareOperator GreaterEqual = new CompareOperator("GreaterEqual", "größer gleich", true);

        /// <summary>&lt; value</summary>
        public static readonly CompareOperator Less = new CompareOperator("Smaller", "kleiner", true);

        /// <summary>&lt;= value</summary>
        public static readonly CompareOperator LessEqual = new CompareOperator("SmallerEqual", "kleiner gleich", true);

        /// <summary>matches a pattern with * and ?</summary>
        public static readonly CompareOperator Like = new CompareOperator("Like", "wie", true);

        /// <summary>starts with value</summary>
        public static readonly CompareOperator BeginsWith = new CompareOperator("BeginsWith", "beginnt mit", true);

        /// <summary>ends with value</summary>
        public static readonly CompareOperator EndsWith = new CompareOperator("EndsWith", "endet mit", true);

        /// <summary>has no value</summary>
        public static readonly CompareOperator Empty = new CompareOperator("Empty", "leer", true);

        /// <summary>has a value</summary>
        public static readonly CompareOperator NotEmpty = new CompareOperator("NotEmpty", "nicht leer", true);

        /// <summary>The operator used when none is chosen (equal).</summary>
        public static readonly CompareOperator Default = Equal;

        /// <summary>= value</summary>
        public static new readonly CompareOperator Equals = Equal;

        /// <summary>&lt;&gt; value</summary>
        public static readonly CompareOperator NotEquals = NotEqual;

        /// <summary>&gt;= value</summary>
        public static readonly CompareOperator GreaterEquals = GreaterEqual;

        /// <summary>&lt;= value</summary>
        public static readonly CompareOperator LessEquals = LessEqual;

        /// <summary>&lt; value</summary>
        public static readonly CompareOperator Smaller = Less;

        /// <summary>&lt;= value</summary>
        public static readonly CompareOperator SmallerEqual = LessEqual;

        /// <summary>Initializes an operator.</summary>
        public CompareOperator(string name, string displaySearchKey, bool isCompareOperator)
        {
            Name = name;
            DisplaySearchKey = displaySearchKey;
            IsCompareOperator = isCompareOperator;
        }

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        public string DisplaySearchKey { get; private set; }

        /// <inheritdoc/>
        public string InternalSearchKey
        {
            get { return Name; }
        }

        /// <inheritdoc/>
        public bool IsCompareOperator { get; private set; }

        /// <summary>The operator seen through its interface.</summary>
        public IOperator AsOperator
        {
            get { return this; }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return DisplaySearchKey;
        }
    }

    /// <summary>
    /// The logical operators joining the parts of a filter expression.
    /// </summary>
    [Serializable]
    public class LogicalOperator : IOperator
    {
        /// <summary>both parts hold</summary>
        public static readonly LogicalOperator And = new LogicalOperator("And", "und");

        /// <summary>one of the parts holds</summary>
        public static readonly LogicalOperator Or = new LogicalOperator("Or", "oder");

        /// <summary>the left part holds or the right part does not</summary>
        public static readonly LogicalOperator OrNot = new LogicalOperator("OrNot", "oder nicht");

        private LogicalOperator(string name, string displaySearchKey)
        {
            Name = name;
            DisplaySearchKey = displaySearchKey;
        }

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        public string DisplaySearchKey { get; private set; }

        /// <inheritdoc/>
        public string InternalSearchKey
        {
            get { return Name; }
        }

        /// <inheritdoc/>
        public bool IsCompareOperator
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return DisplaySearchKey;
        }
    }
}
