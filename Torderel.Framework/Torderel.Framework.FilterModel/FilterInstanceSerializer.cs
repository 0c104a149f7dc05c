/*
 * Turns a filter into an XML document and back. Serialize writes a Filter root with the name,
 * comment, editable flag and context name, and Write renders the expression tree recursively, with
 * AppendChild wrapping each child in a holder element named Left, Right or Inner. Deserialize
 * finds or creates the context by name through the FilterManager, gets a new filter from that
 * context's factory, and rebuilds the nodes with Read through the context's node factory.
 * OperatorOf maps stored operator names back to the shared operator instances, and constant values
 * are written and read with the invariant culture.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Torderel.Framework.FilterModel
{
    /// <summary>
    /// Writes filters to XML and reads them back.
    /// </summary>
    public interface IFilterInstanceSerializer
    {
        /// <summary>The filter as an XML document.</summary>
        XmlNode Serialize(IFilter filter);

        /// <summary>The filter read from XML written by <see cref="Serialize"/>.</summary>
        IFilter Deserialize(XmlNode xml);
    }

    /// <summary>
    /// The standard serializer: name, comment, editable flag, context name and the expression tree;
    /// constant values are stored with their type, invariant.
    /// </summary>
    public class FilterInstanceSerializer : IFilterInstanceSerializer
    {
        /// <summary>
        /// Supplies the contexts that read filters are bound to; only Deserialize uses it.
        /// </summary>
        private readonly FilterManager manager;

        /// <summary>Initializes the serializer; read filters get the manager's context of their name.</summary>
        public FilterInstanceSerializer(FilterManager manager)
        {
            this.manager = manager;
        }

        /// <inheritdoc/>
        public XmlNode Serialize(IFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("Filter");
            // A null name or comment is written as an empty string and comes back as an empty
            // string, not null.
            root.SetAttribute("Name", filter.Name ?? string.Empty);
            root.SetAttribute("Comment", filter.Comment ?? string.Empty);
            root.SetAttribute("Editable", filter.Editable ? "true" : "false");
            // A filter without a context is written with an empty context name, which Deserialize
            // then looks up like any other name.
            root.SetAttribute("Context", filter.Context == null ? string.Empty : filter.Context.Name);
            document.AppendChild(root);
            // An empty filter leaves the root element without children, and Deserialize reads that
            // back as a null root.
            if (filter.Expression.Root != null)
            {
                root.AppendChild(Write(document, filter.Expression.Root));
            }

            return document;
        }

        /// <inheritdoc/>
        public IFilter Deserialize(XmlNode xml)
        {
            // Accepts either the document that Serialize returns or its root element; any other
            // node, or an element of another name, is rejected.
            XmlElement root = (xml is XmlDocument ? ((XmlDocument)xml).DocumentElement : xml) as XmlElement;
            if (root == null || root.Name != "Filter")
            {
                throw new FormatException("The XML holds no filter.");
            }

            string contextName = root.GetAttribute("Context");
            // An unknown context name is not an error: the manager creates a context with that
            // name as both of its name arguments, and the manager is passed as well.
            IFilterContext context = manager.GetContext(contextName) ?? manager.Create(contextName, contextName, manager);
            IFilter filter = context.FilterFactory.Create(context);
            filter.Name = root.GetAttribute("Name");
            filter.Comment = root.GetAttribute("Comment");
            filter.Editable = root.GetAttribute("Editable") == "true";
            // Only the first child node is read, and only if it is an element; otherwise the
            // filter's root is set to null.
            XmlElement node = root.FirstChild as XmlElement;
            filter.Expression.Root = node == null ? null : Read(node, context);
            return filter;
        }

        /// <summary>
        /// Tests the node kinds in the order operator, identifier, constant, bracket, so a node
        /// implementing several of these interfaces is written as the first one. A node of none of
        /// them becomes an Empty element, and every element carries the node's DisplayName.
        /// </summary>
        private static XmlElement Write(XmlDocument document, IExpressionNode node)
        {
            XmlElement element;
            IOperatorNode operatorNode = node as IOperatorNode;
            IIdentifierNode identifier = node as IIdentifierNode;
            IConstantNode constant = node as IConstantNode;
            IBracketedNode bracketed = node as IBracketedNode;
            if (operatorNode != null)
            {
                element = document.CreateElement("Operator");
                // An operator node without an operator gets no Name, and OperatorOf reads that
                // back as a null operator. Logical records whether the operator is a
                // LogicalOperator, because the name is looked up in a separate list for each kind.
                if (operatorNode.Operator != null)
                {
                    element.SetAttribute("Name", operatorNode.Operator.Name);
                    element.SetAttribute("Logical", operatorNode.Operator is LogicalOperator ? "true" : "false");
                }

                AppendChild(document, element, "Left", operatorNode.Left);
                AppendChild(document, element, "Right", operatorNode.Right);
            }
            else if (identifier != null)
            {
                element = document.CreateElement("Identifier");
                element.SetAttribute("Name", identifier.Name ?? string.Empty);
            }
            else if (constant != null)
            {
                element = document.CreateElement("Constant");
                // A null value writes neither Type nor Value, so it reads back as null. Otherwise
                // the type's full name and the invariant text let Read rebuild the value; for
                // example, a decimal 1.5 is stored as "1.5" whatever the current culture.
                if (constant.Value != null)
                {
                    element.SetAttribute("Type", constant.Value.GetType().FullName);
                    element.SetAttribute("Value", Convert.ToString(constant.Value, CultureInfo.InvariantCulture));
                }

                element.SetAttribute("DisplayValue", constant.DisplayValue ?? string.Empty);
            }
            else if (bracketed != null)
            {
                element = document.CreateElement("Bracket");
                AppendChild(document, element, "Inner", bracketed.Expression);
            }
            else
            {
                element = document.CreateElement("Empty");
            }

            element.SetAttribute("DisplayName", node.DisplayName ?? string.Empty);
            return element;
        }

        private static void AppendChild(XmlDocument document, XmlElement parent, string name, IExpressionNode child)
        {
            // Missing children are left out entirely, and ReadChild turns an absent holder back
            // into null.
            if (child != null)
            {
                XmlElement holder = document.CreateElement(name);
                holder.AppendChild(Write(document, child));
                parent.AppendChild(holder);
            }
        }

        private static IExpressionNode ReadChild(XmlElement parent, string name, IFilterContext context)
        {
            // parent[name] is the first child element of that name. A missing holder, or a holder
            // whose first child is not an element, gives null.
            XmlElement holder = parent[name];
            return holder == null || !(holder.FirstChild is XmlElement) ? null : Read((XmlElement)holder.FirstChild, context);
        }

        private static IExpressionNode Read(XmlElement element, IFilterContext context)
        {
            IExpressionNode node;
            switch (element.Name)
            {
                case "Operator":
                    // Nodes are created by interface name through the context's factory, so the
                    // factory decides the concrete types. The cast expects it to return a node of
                    // the requested interface.
                    IOperatorNode operatorNode = (IOperatorNode)context.ExpressionNodeFactory.Create("IOperatorNode");
                    operatorNode.Operator = OperatorOf(element.GetAttribute("Name"), element.GetAttribute("Logical") == "true");
                    operatorNode.Left = ReadChild(element, "Left", context);
                    operatorNode.Right = ReadChild(element, "Right", context);
                    node = operatorNode;
                    break;
                case "Identifier":
                    IIdentifierNode identifier = (IIdentifierNode)context.ExpressionNodeFactory.Create("IIdentifierNode");
                    identifier.Name = element.GetAttribute("Name");
                    node = identifier;
                    break;
                case "Constant":
                    IConstantNode constant = (IConstantNode)context.ExpressionNodeFactory.Create("IConstantNode");
                    string typeName = element.GetAttribute("Type");
                    if (typeName.Length > 0)
                    {
                        // Type.GetType resolves a name without an assembly only in the calling
                        // assembly and the core library. Because throwOnError is true, an
                        // unresolved name makes the whole read throw.
                        Type type = Type.GetType(typeName, true);
                        string text = element.GetAttribute("Value");
                        // Enums are parsed case-sensitively from the text Convert.ToString wrote;
                        // other types are converted from the invariant text.
                        constant.Value = type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                    }

                    constant.DisplayValue = element.GetAttribute("DisplayValue");
                    node = constant;
                    break;
                case "Bracket":
                    IBracketedNode bracketed = (IBracketedNode)context.ExpressionNodeFactory.Create("IBracketedNode");
                    bracketed.Expression = ReadChild(element, "Inner", context);
                    node = bracketed;
                    break;
                default:
                    // Unknown element names, including Empty, become a plain node, and Evaluate
                    // treats such a node as a match.
                    node = context.ExpressionNodeFactory.Create("IExpressionNode");
                    break;
            }

            // Every read node is bound to the deserializing context. Evaluate uses that context to
            // resolve data names when the filter itself has none.
            node.Context = context;
            node.DisplayName = element.GetAttribute("DisplayName");
            return node;
        }

        private static IOperator OperatorOf(string name, bool logical)
        {
            // An empty or missing name means no operator.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // The Logical flag chooses which list of shared instances is searched, so a name is
            // matched only against operators of its own kind.
            IOperator[] known = logical
                ? new IOperator[] { LogicalOperator.And, LogicalOperator.Or, LogicalOperator.OrNot }
                : new IOperator[]
                {
                    CompareOperator.Equal, CompareOperator.NotEqual, CompareOperator.Greater, CompareOperator.GreaterEqual,
                    CompareOperator.Less, CompareOperator.LessEqual, CompareOperator.Like, CompareOperator.BeginsWith,
                    CompareOperator.EndsWith, CompareOperator.Empty, CompareOperator.NotEmpty
                };
            foreach (IOperator op in known)
            {
                if (op.Name == name)
                {
                    return op;
                }
            }

            // An unknown name becomes a new CompareOperator with the name as both of its first
            // arguments and the negated logical flag as its third. Evaluate sends such an operator
            // down the comparison path, where Compare throws for a name it does not know.
            return new CompareOperator(name, name, !logical);
        }
    }
}
