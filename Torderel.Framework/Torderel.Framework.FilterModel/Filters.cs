using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Collections;

namespace Torderel.Framework.FilterModel
{
    /// <summary>
    /// A named filter: an expression tree over the fields of a filter context.
    /// </summary>
    public interface IFilter : ICloneable
    {
        /// <summary>A copy with a copied expression tree.</summary>
        new IFilter Clone();

        /// <summary>The name.</summary>
        string Name { get; set; }

        /// <summary>A comment.</summary>
        string Comment { get; set; }

        /// <summary>Whether the user may change the filter.</summary>
        bool Editable { get; set; }

        /// <summary>The filter context.</summary>
        IFilterContext Context { get; set; }

        /// <summary>The expression of the filter.</summary>
        IExpression Expression { get; }
    }

    /// <summary>
    /// The expression of a filter: the root of its tree.
    /// </summary>
    public interface IExpression
    {
        /// <summary>The root node; null for an empty filter.</summary>
        IExpressionNode Root { get; set; }
    }

    /// <summary>
    /// The standard expression.
    /// </summary>
    [Serializable]
    public class Expression : IExpression
    {
        /// <inheritdoc/>
        public IExpressionNode Root { get; set; }
    }

    /// <summary>
    /// Creates empty filters.
    /// </summary>
    public interface IFilterFactory
    {
        /// <summary>Creates an empty filter of the context.</summary>
        IFilter Create(IFilterContext filterContext);
    }

    /// <summary>
    /// Creates filter fields.
    /// </summary>
    public interface IFilterFieldFactory
    {
        /// <summary>Creates an empty field of the context.</summary>
        IFilterField Create(IFilterContext filterContext);
    }

    /// <summary>
    /// Creates filter contexts.
    /// </summary>
    public interface IFilterContextFactory
    {
        /// <summary>Creates an empty context.</summary>
        IFilterContext Create(string name, string displayName, IFilterManager filterManager);
    }

    /// <summary>
    /// The fields a filter may use, and the factories of its parts.
    /// </summary>
    public interface IFilterContext
    {
        /// <summary>The name.</summary>
        string Name { get; }

        /// <summary>The name shown.</summary>
        string DisplayName { get; }

        /// <summary>The fields by name.</summary>
        ListBasedDictionary<string, IFilterField> Fields { get; }

        /// <summary>The predefined filters by name.</summary>
        IDictionary<string, IFilter> StandardFilters { get; }

        /// <summary>Creates expression nodes.</summary>
        IExpressionNodeFactory ExpressionNodeFactory { get; }

        /// <summary>Creates filters.</summary>
        IFilterFactory FilterFactory { get; }

        /// <summary>Creates filter fields.</summary>
        IFilterFieldFactory FilterFieldFactory { get; }
    }

    /// <summary>
    /// Knows the filter contexts of the application.
    /// </summary>
    public interface IFilterManager
    {
        /// <summary>Creates filter contexts.</summary>
        IFilterContextFactory FilterContextFactory { get; }

        /// <summary>Writes filters to XML and reads them back.</summary>
        IFilterInstanceSerializer FilterInstanceSerializer { get; }
    }

    /// <summary>
    /// How a field is computed over the rows of a group.
    /// </summary>
    public enum ComputationType
    {
        /// <summary>Not computed.</summary>
        None,

        /// <summary>Sum.</summary>
        Sum,

        /// <summary>Count.</summary>
        Count,

        /// <summary>Minimum.</summary>
        Min,

        /// <summary>Maximum.</summary>
        Max,

        /// <summary>Average.</summary>
        Average
    }

    /// <summary>
    /// The computation of a field.
    /// </summary>
    public interface IComputationInfo
    {
        /// <summary>The computation.</summary>
        ComputationType ComputationType { get; }
    }

    /// <summary>
    /// What values a field takes.
    /// </summary>
    public interface IExtendedFieldInfo
    {
        /// <summary>The value type.</summary>
        Type FieldType { get; set; }

        /// <summary>The least value, or null.</summary>
        object MinValue { get; set; }

        /// <summary>The greatest value, or null.</summary>
        object MaxValue { get; set; }

        /// <summary>The allowed values by their shown names (empty: any value).</summary>
        ListBasedDictionary<string, object> ValueList { get; set; }
    }

    /// <summary>
    /// A field a filter may compare.
    /// </summary>
    public interface IFilterField
    {
        /// <summary>The name that identifier nodes use.</summary>
        string Name { get; set; }

        /// <summary>The name of the column or property that holds the value.</summary>
        string DataName { get; set; }

        /// <summary>The name shown.</summary>
        string DisplayName { get; set; }

        /// <summary>The value type.</summary>
        Type PropertyType { get; set; }

        /// <summary>The context.</summary>
        IFilterContext Context { get; set; }

        /// <summary>What values the field takes.</summary>
        IExtendedFieldInfo FieldInfo { get; set; }

        /// <summary>The computation of the field.</summary>
        IComputationInfo ComputationInfo { get; set; }

        /// <summary>The operators the field allows, by name.</summary>
        ListBasedDictionary<string, IOperator> AllowedCompareOperators { get; }

        /// <summary>Whether the field stands for a macro value.</summary>
        bool IsMacro { get; set; }

        /// <summary>Whether the field may be used once in a filter only.</summary>
        bool IsUsableOnce { get; set; }

        /// <summary>Whether the field is always part of the filter.</summary>
        bool IsFixed { get; set; }

        /// <summary>Whether the pre-configuration mode is on.</summary>
        bool? EnablePreConfigMode { get; set; }

        /// <summary>Sets a new field info and returns it.</summary>
        IExtendedFieldInfo AddNewFieldInfo();

        /// <summary>Sets a new computation info and returns it.</summary>
        IComputationInfo AddNewComputationInfo(ComputationType computationType);

        /// <summary>Allows all compare operators again.</summary>
        void ResetAllowedCompareOperators();
    }

    /// <summary>
    /// The standard filter.
    /// </summary>
    [Serializable]
    public class Filter : IFilter
    {
        [NonSerialized]
        private IFilterContext context;

        /// <summary>Initializes an empty filter of the context.</summary>
        public Filter(IFilterContext context)
        {
            this.context = context;
            Editable = true;
            Expression = new Expression();
        }

        /// <inheritdoc/>
        public string Name { get; set; }

        /// <inheritdoc/>
        public string Comment { get; set; }

        /// <inheritdoc/>
        public bool Editable { get; set; }

        /// <inheritdoc/>
        public IFilterContext Context
        {
            get { return context; }
            set { context = value; }
        }

        /// <inheritdoc/>
        public IExpression Expression { get; private set; }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>A copy with a copied expression tree.</summary>
        public IFilter Clone()
        {
            Filter copy = new Filter(context) { Name = Name, Comment = Comment, Editable = Editable };
            copy.Expression.Root = Expression.Root == null ? null : (IExpressionNode)Expression.Root.Clone();
            return copy;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The standard field info.
    /// </summary>
    [Serializable]
    public class ExtendedFieldInfo : IExtendedFieldInfo
    {
        /// <summary>Initializes an info without limits.</summary>
        public ExtendedFieldInfo()
        {
            ValueList = new ListBasedDictionary<string, object>();
        }

        /// <inheritdoc/>
        public Type FieldType { get; set; }

        /// <inheritdoc/>
        public object MinValue { get; set; }

        /// <inheritdoc/>
        public object MaxValue { get; set; }

        /// <inheritdoc/>
        public ListBasedDictionary<string, object> ValueList { get; set; }
    }

    /// <summary>
    /// The standard computation info.
    /// </summary>
    [Serializable]
    public class ComputationInfo : IComputationInfo
    {
        /// <summary>Initializes the info.</summary>
        public ComputationInfo(ComputationType computationType)
        {
            ComputationType = computationType;
        }

        /// <inheritdoc/>
        public ComputationType ComputationType { get; private set; }
    }

    /// <summary>
    /// The standard filter field.
    /// </summary>
    [Serializable]
    public class FilterField : IFilterField
    {
        private static readonly IOperator[] AllCompareOperators =
        {
            CompareOperator.Equal, CompareOperator.NotEqual, CompareOperator.Greater, CompareOperator.GreaterEqual,
            CompareOperator.Less, CompareOperator.LessEqual, CompareOperator.Like, CompareOperator.BeginsWith,
            CompareOperator.EndsWith, CompareOperator.Empty, CompareOperator.NotEmpty
        };

        [NonSerialized]
        private IFilterContext context;

        /// <summary>Initializes a field of the context.</summary>
        public FilterField(IFilterContext context)
        {
            this.context = context;
            AllowedCompareOperators = new ListBasedDictionary<string, IOperator>();
            ResetAllowedCompareOperators();
        }

        /// <inheritdoc/>
        public string Name { get; set; }

        /// <inheritdoc/>
        public string DataName { get; set; }

        /// <inheritdoc/>
        public string DisplayName { get; set; }

        /// <inheritdoc/>
        public Type PropertyType { get; set; }

        /// <inheritdoc/>
        public IFilterContext Context
        {
            get { return context; }
            set { context = value; }
        }

        /// <inheritdoc/>
        public IExtendedFieldInfo FieldInfo { get; set; }

        /// <inheritdoc/>
        public IComputationInfo ComputationInfo { get; set; }

        /// <inheritdoc/>
        public ListBasedDictionary<string, IOperator> AllowedCompareOperators { get; private set; }

        /// <inheritdoc/>
        public bool IsMacro { get; set; }

        /// <inheritdoc/>
        public bool IsUsableOnce { get; set; }

        /// <inheritdoc/>
        public bool IsFixed { get; set; }

        /// <inheritdoc/>
        public bool? EnablePreConfigMode { get; set; }

        /// <inheritdoc/>
        public IExtendedFieldInfo AddNewFieldInfo()
        {
            FieldInfo = new ExtendedFieldInfo { FieldType = PropertyType };
            return FieldInfo;
        }

        /// <inheritdoc/>
        public IComputationInfo AddNewComputationInfo(ComputationType computationType)
        {
            ComputationInfo = new ComputationInfo(computationType);
            return ComputationInfo;
        }

        /// <inheritdoc/>
        public void ResetAllowedCompareOperators()
        {
            AllowedCompareOperators.Clear();
            foreach (IOperator op in AllCompareOperators)
            {
                AllowedCompareOperators.Add(op.Name, op);
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return DisplayName ?? Name;
        }
    }

    /// <summary>
    /// The standard filter context; it is its own factory of filters and fields.
    /// </summary>
    public class FilterContext : IFilterContext, IFilterFactory, IFilterFieldFactory
    {
        /// <summary>Initializes an empty context.</summary>
        public FilterContext(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
            Fields = new ListBasedDictionary<string, IFilterField>();
            StandardFilters = new Dictionary<string, IFilter>();
            ExpressionNodeFactory = new ExpressionNodeFactory();
        }

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        public string DisplayName { get; private set; }

        /// <inheritdoc/>
        public ListBasedDictionary<string, IFilterField> Fields { get; private set; }

        /// <inheritdoc/>
        public IDictionary<string, IFilter> StandardFilters { get; private set; }

        /// <inheritdoc/>
        public IExpressionNodeFactory ExpressionNodeFactory { get; private set; }

        /// <inheritdoc/>
        public IFilterFactory FilterFactory
        {
            get { return this; }
        }

        /// <inheritdoc/>
        public IFilterFieldFactory FilterFieldFactory
        {
            get { return this; }
        }

        IFilter IFilterFactory.Create(IFilterContext filterContext)
        {
            return new Filter(filterContext);
        }

        IFilterField IFilterFieldFactory.Create(IFilterContext filterContext)
        {
            return new FilterField(filterContext);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return DisplayName ?? Name;
        }
    }

    /// <summary>
    /// The filter manager: hands out filter contexts.
    /// </summary>
    [Torderel.Framework.PlugInModel.Service(typeof(IFilterManager))]
    public class FilterManager : IFilterManager, IFilterContextFactory
    {
        private readonly Dictionary<string, IFilterContext> contexts = new Dictionary<string, IFilterContext>();

        /// <summary>Initializes the manager.</summary>
        public FilterManager()
        {
            FilterInstanceSerializer = new FilterInstanceSerializer(this);
        }

        /// <inheritdoc/>
        public IFilterContextFactory FilterContextFactory
        {
            get { return this; }
        }

        /// <inheritdoc/>
        public IFilterInstanceSerializer FilterInstanceSerializer { get; private set; }

        /// <summary>
        /// Creates a context; the last context made under a name is the one that filters read back
        /// from XML belong to.
        /// </summary>
        public IFilterContext Create(string name, string displayName, IFilterManager filterManager)
        {
            FilterContext context = new FilterContext(name, displayName);
            lock (contexts)
            {
                contexts[name ?? string.Empty] = context;
            }

            return context;
        }

        /// <summary>The context last made under the name, or null.</summary>
        public IFilterContext GetContext(string name)
        {
            IFilterContext context;
            lock (contexts)
            {
                return contexts.TryGetValue(name ?? string.Empty, out context) ? context : null;
            }
        }
    }

    /// <summary>
    /// Parameters of the extended filter dialog.
    /// </summary>
    public class ExtendedFilterParams
    {
        /// <summary>Field types to replace: field name to the name of the replacing type.</summary>
        public IDictionary<string, string> FieldTypeReplacements { get; set; }

        /// <summary>Whether several values may be chosen for a field.</summary>
        public bool MultiChoice { get; set; }

        /// <summary>Whether a new empty line is added after the last one is filled.</summary>
        public bool AutoAddLine { get; set; }
    }
}
