using System;

namespace Torderel.Framework.FilterModel
{
    /// <summary>
    /// A node of a filter expression tree.
    /// </summary>
    public interface IExpressionNode : ICloneable
    {
        /// <summary>The filter context the node belongs to.</summary>
        IFilterContext Context { get; set; }

        /// <summary>The text shown for the node.</summary>
        string DisplayName { get; set; }
    }

    /// <summary>
    /// Left operator right: a comparison (identifier = constant) or a logical join of two nodes.
    /// </summary>
    public interface IOperatorNode : IExpressionNode
    {
        /// <summary>The left operand.</summary>
        IExpressionNode Left { get; set; }

        /// <summary>The right operand.</summary>
        IExpressionNode Right { get; set; }

        /// <summary>The operator; null when the node only holds its left operand.</summary>
        IOperator Operator { get; set; }
    }

    /// <summary>
    /// A field of the filter context, by name.
    /// </summary>
    public interface IIdentifierNode : IExpressionNode
    {
        /// <summary>The field name.</summary>
        string Name { get; set; }
    }

    /// <summary>
    /// A constant value.
    /// </summary>
    public interface IConstantNode : IExpressionNode
    {
        /// <summary>The value.</summary>
        object Value { get; set; }

        /// <summary>The value as shown.</summary>
        string DisplayValue { get; set; }
    }

    /// <summary>
    /// An expression in parentheses.
    /// </summary>
    public interface IBracketedNode : IExpressionNode
    {
        /// <summary>The inner expression.</summary>
        IExpressionNode Expression { get; set; }
    }

    /// <summary>
    /// Creates expression nodes by the name of their interface.
    /// </summary>
    public interface IExpressionNodeFactory
    {
        /// <summary>Creates a node: "IOperatorNode", "IIdentifierNode", "IConstantNode", "IBracketedNode" or "IExpressionNode".</summary>
        IExpressionNode Create(string nodeType);
    }

    /// <summary>
    /// Base of the standard nodes.
    /// </summary>
    [Serializable]
    public abstract class ExpressionNode : IExpressionNode
    {
        /// <inheritdoc/>
        [NonSerialized]
        private IFilterContext context;

        /// <inheritdoc/>
        public IFilterContext Context
        {
            get { return context; }
            set { context = value; }
        }

        /// <inheritdoc/>
        public string DisplayName { get; set; }

        /// <summary>A copy of the node and its child nodes.</summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// A node without content; it stands for "no condition" and holds for every row.
    /// </summary>
    [Serializable]
    public class EmptyNode : ExpressionNode
    {
    }

    /// <summary>
    /// The standard operator node.
    /// </summary>
    [Serializable]
    public class OperatorNode : ExpressionNode, IOperatorNode
    {
        /// <inheritdoc/>
        public IExpressionNode Left { get; set; }

        /// <inheritdoc/>
        public IExpressionNode Right { get; set; }

        /// <inheritdoc/>
        public IOperator Operator { get; set; }

        /// <inheritdoc/>
        public override object Clone()
        {
            OperatorNode copy = (OperatorNode)base.Clone();
            copy.Left = Left == null ? null : (IExpressionNode)Left.Clone();
            copy.Right = Right == null ? null : (IExpressionNode)Right.Clone();
            return copy;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return "(" + Left + " " + (Operator == null ? string.Empty : Operator.Name) + " " + Right + ")";
        }
    }

    /// <summary>
    /// The standard identifier node.
    /// </summary>
    [Serializable]
    public class IdentifierNode : ExpressionNode, IIdentifierNode
    {
        /// <inheritdoc/>
        public string Name { get; set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The standard constant node.
    /// </summary>
    [Serializable]
    public class ConstantNode : ExpressionNode, IConstantNode
    {
        /// <inheritdoc/>
        public object Value { get; set; }

        /// <inheritdoc/>
        public string DisplayValue { get; set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return DisplayValue ?? Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The standard bracketed node.
    /// </summary>
    [Serializable]
    public class BracketedNode : ExpressionNode, IBracketedNode
    {
        /// <inheritdoc/>
        public IExpressionNode Expression { get; set; }

        /// <inheritdoc/>
        public override object Clone()
        {
            BracketedNode copy = (BracketedNode)base.Clone();
            copy.Expression = Expression == null ? null : (IExpressionNode)Expression.Clone();
            return copy;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return "(" + Expression + ")";
        }
    }

    /// <summary>
    /// Creates the standard nodes.
    /// </summary>
    public class ExpressionNodeFactory : IExpressionNodeFactory
    {
        /// <inheritdoc/>
        public IExpressionNode Create(string nodeType)
        {
            switch (nodeType)
            {
                case "IOperatorNode":
                    return new OperatorNode();
                case "IIdentifierNode":
                    return new IdentifierNode();
                case "IConstantNode":
                    return new ConstantNode();
                case "IBracketedNode":
                    return new BracketedNode();
                case "IExpressionNode":
                    return new EmptyNode();
                default:
                    throw new ArgumentException("Unknown expression node type: " + nodeType, "nodeType");
            }
        }
    }
}
