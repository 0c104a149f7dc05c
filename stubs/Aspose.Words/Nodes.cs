// Stands in for Aspose.Words (the Aspose document library; served only under a paid licence): the node tree of a
// document (document, section, body, header/footer, paragraph, run, table, row, cell, shape, field characters,
// bookmarks, markup) with the tree operations the project's print converters call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Aspose.Words
{
    /// <summary>The kinds of nodes.</summary>
    public enum NodeType
    {
        Any = 0,
        Document = 1,
        Section = 2,
        Body = 3,
        HeaderFooter = 4,
        Table = 5,
        Row = 6,
        Cell = 7,
        Paragraph = 8,
        BookmarkStart = 9,
        BookmarkEnd = 10,
        EditableRangeStart = 11,
        EditableRangeEnd = 12,
        GroupShape = 13,
        Shape = 14,
        Comment = 15,
        Footnote = 16,
        Run = 17,
        FieldStart = 18,
        FieldSeparator = 19,
        FieldEnd = 20,
        FormField = 21,
        SpecialChar = 22,
        SmartTag = 23,
        StructuredDocumentTag = 24,
        GlossaryDocument = 25,
        BuildingBlock = 26,
        CommentRangeStart = 27,
        CommentRangeEnd = 28,
        OfficeMath = 29,
        SubDocument = 30,
        System = 31,
        Null = 32
    }

    /// <summary>A node of a document tree.</summary>
    public abstract class Node
    {
        /// <summary>The kind of the node.</summary>
        public abstract NodeType NodeType { get; }

        /// <summary>The parent, null for a document or a node not yet inserted.</summary>
        public CompositeNode ParentNode { get; internal set; }

        /// <summary>The document the node belongs to.</summary>
        public DocumentBase Document
        {
            get
            {
                Node node = this;
                while (node.ParentNode != null)
                {
                    node = node.ParentNode;
                }

                return node as DocumentBase ?? this.ownerDocument;
            }
        }

        internal DocumentBase ownerDocument;

        /// <summary>The next node with the same parent.</summary>
        public Node NextSibling
        {
            get
            {
                if (this.ParentNode == null)
                {
                    return null;
                }

                List<Node> siblings = this.ParentNode.Children;
                int index = siblings.IndexOf(this);
                return index + 1 < siblings.Count ? siblings[index + 1] : null;
            }
        }

        /// <summary>The previous node with the same parent.</summary>
        public Node PreviousSibling
        {
            get
            {
                if (this.ParentNode == null)
                {
                    return null;
                }

                List<Node> siblings = this.ParentNode.Children;
                int index = siblings.IndexOf(this);
                return index > 0 ? siblings[index - 1] : null;
            }
        }

        /// <summary>The paragraph the node is in, if any.</summary>
        public Paragraph ParentParagraph
        {
            get { return this.GetAncestor(NodeType.Paragraph) as Paragraph; }
        }

        /// <summary>The nearest ancestor of the given kind.</summary>
        public CompositeNode GetAncestor(NodeType nodeType)
        {
            CompositeNode node = this.ParentNode;
            while (node != null && node.NodeType != nodeType)
            {
                node = node.ParentNode;
            }

            return node;
        }

        /// <summary>Takes the node out of its parent.</summary>
        public void Remove()
        {
            if (this.ParentNode != null)
            {
                this.ParentNode.RemoveChild(this);
            }
        }

        /// <summary>A copy of the node, with its children when <paramref name="isCloneChildren" /> is set.</summary>
        public Node Clone(bool isCloneChildren)
        {
            var copy = (Node)this.MemberwiseClone();
            copy.ParentNode = null;
            copy.ownerDocument = this.Document;
            copy.CopyOwnedParts();
            var composite = copy as CompositeNode;
            if (composite != null)
            {
                composite.ResetChildren();
                if (isCloneChildren)
                {
                    foreach (Node child in ((CompositeNode)this).Children)
                    {
                        composite.AppendChild(child.Clone(true));
                    }
                }
            }

            return copy;
        }

        /// <summary>Copies the formatting objects a clone must not share.</summary>
        internal virtual void CopyOwnedParts()
        {
        }

        /// <summary>The text of the node and its children, with the control characters that end paragraphs, cells and rows.</summary>
        public virtual string GetText()
        {
            return string.Empty;
        }

        /// <summary>The node as text in the given format; only the text formats are given here.</summary>
        public string ToString(SaveFormat saveFormat)
        {
            string text = this.GetText();
            return saveFormat == SaveFormat.Text ? TextFormat.ToPlainText(text) : text;
        }
    }

    /// <summary>A node that has children.</summary>
    public abstract class CompositeNode : Node, IEnumerable
    {
        private List<Node> children = new List<Node>();

        internal List<Node> Children
        {
            get { return this.children; }
        }

        internal void ResetChildren()
        {
            this.children = new List<Node>();
        }

        /// <summary>The direct children.</summary>
        public NodeCollection ChildNodes
        {
            get { return new NodeCollection(this, NodeType.Any, false); }
        }

        /// <summary>The number of direct children.</summary>
        public int Count
        {
            get { return this.children.Count; }
        }

        /// <summary>Whether there are children.</summary>
        public bool HasChildNodes
        {
            get { return this.children.Count > 0; }
        }

        /// <summary>The first child.</summary>
        public Node FirstChild
        {
            get { return this.children.Count > 0 ? this.children[0] : null; }
        }

        /// <summary>The last child.</summary>
        public Node LastChild
        {
            get { return this.children.Count > 0 ? this.children[this.children.Count - 1] : null; }
        }

        /// <summary>Adds the node as last child; a node elsewhere in a tree is moved.</summary>
        public Node AppendChild(Node newChild)
        {
            return this.InsertAt(this.children.Count, newChild);
        }

        /// <summary>Adds the node as first child.</summary>
        public Node PrependChild(Node newChild)
        {
            return this.InsertAt(0, newChild);
        }

        /// <summary>Inserts the node after <paramref name="refChild" />, or first when it is null.</summary>
        public Node InsertAfter(Node newChild, Node refChild)
        {
            return this.InsertAt(refChild == null ? 0 : this.IndexOfChecked(refChild) + 1, newChild);
        }

        /// <summary>Inserts the node before <paramref name="refChild" />, or last when it is null.</summary>
        public Node InsertBefore(Node newChild, Node refChild)
        {
            return this.InsertAt(refChild == null ? this.children.Count : this.IndexOfChecked(refChild), newChild);
        }

        /// <summary>Removes the child.</summary>
        public Node RemoveChild(Node oldChild)
        {
            if (this.children.Remove(oldChild))
            {
                oldChild.ownerDocument = this.Document;
                oldChild.ParentNode = null;
            }

            return oldChild;
        }

        /// <summary>Removes all children.</summary>
        public void RemoveAllChildren()
        {
            foreach (Node child in this.children.ToList())
            {
                this.RemoveChild(child);
            }
        }

        /// <summary>The index of the child, -1 if it is none.</summary>
        public int IndexOf(Node child)
        {
            return this.children.IndexOf(child);
        }

        /// <summary>The children (or, deep, all descendants) of the given kind, in document order.</summary>
        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            return new NodeCollection(this, nodeType, isDeep);
        }

        /// <summary>The child (or descendant) of the given kind at the index; a negative index counts from the end.</summary>
        public Node GetChild(NodeType nodeType, int index, bool isDeep)
        {
            List<Node> nodes = this.GetChildNodes(nodeType, isDeep).Snapshot();
            if (index < 0)
            {
                index += nodes.Count;
            }

            return index >= 0 && index < nodes.Count ? nodes[index] : null;
        }

        /// <summary>The descendants a path "//NodeTypeName" names.</summary>
        public NodeCollection SelectNodes(string xpath)
        {
            return new NodeCollection(this, ParsePath(xpath), true);
        }

        /// <summary>The first descendant a path "//NodeTypeName" names.</summary>
        public Node SelectSingleNode(string xpath)
        {
            return this.SelectNodes(xpath).Snapshot().FirstOrDefault();
        }

        /// <inheritdoc />
        public override string GetText()
        {
            var text = new StringBuilder();
            foreach (Node child in this.children)
            {
                text.Append(child.GetText());
            }

            return text.ToString();
        }

        /// <summary>Enumerates the direct children.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.children.ToList().GetEnumerator();
        }

        internal IEnumerable<Node> Descendants()
        {
            foreach (Node child in this.children)
            {
                yield return child;
                var composite = child as CompositeNode;
                if (composite != null)
                {
                    foreach (Node descendant in composite.Descendants())
                    {
                        yield return descendant;
                    }
                }
            }
        }

        private static NodeType ParsePath(string xpath)
        {
            string name = xpath.TrimStart('/', '.');
            NodeType nodeType;
            if (!Enum.TryParse(name, out nodeType))
            {
                throw new ArgumentException("Only paths of the form //NodeType are understood: " + xpath, "xpath");
            }

            return nodeType;
        }

        private int IndexOfChecked(Node refChild)
        {
            int index = this.children.IndexOf(refChild);
            if (index < 0)
            {
                throw new ArgumentException("The reference node is not a child of this node.", "refChild");
            }

            return index;
        }

        private Node InsertAt(int index, Node newChild)
        {
            if (newChild.ParentNode != null)
            {
                if (newChild.ParentNode == this && this.children.IndexOf(newChild) < index)
                {
                    index--;
                }

                newChild.ParentNode.RemoveChild(newChild);
            }

            this.children.Insert(index, newChild);
            newChild.ParentNode = this;
            return newChild;
        }
    }

    /// <summary>A live list of the children or descendants of a node that are of one kind.</summary>
    public class NodeCollection : IEnumerable<Node>
    {
        private readonly CompositeNode container;
        private readonly NodeType nodeType;
        private readonly bool isDeep;

        internal NodeCollection(CompositeNode container, NodeType nodeType, bool isDeep)
        {
            this.container = container;
            this.nodeType = nodeType;
            this.isDeep = isDeep;
        }

        /// <summary>The number of nodes.</summary>
        public int Count
        {
            get { return this.Snapshot().Count; }
        }

        /// <summary>The node at the index; a negative index counts from the end.</summary>
        public Node this[int index]
        {
            get
            {
                List<Node> nodes = this.Snapshot();
                if (index < 0)
                {
                    index += nodes.Count;
                }

                return index >= 0 && index < nodes.Count ? nodes[index] : null;
            }
        }

        /// <summary>The index of the node, -1 if it is not in the list.</summary>
        public int IndexOf(Node node)
        {
            return this.Snapshot().IndexOf(node);
        }

        /// <summary>Adds the node to the container.</summary>
        public void Add(Node node)
        {
            this.container.AppendChild(node);
        }

        /// <summary>The nodes as an array.</summary>
        public Node[] ToArray()
        {
            return this.Snapshot().ToArray();
        }

        /// <summary>Removes the node at the index from its parent; a negative index counts from the end.</summary>
        public void RemoveAt(int index)
        {
            Node node = this[index];
            if (node == null)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            node.Remove();
        }

        /// <summary>Removes all nodes of the list from their parents.</summary>
        public void Clear()
        {
            foreach (Node node in this.Snapshot())
            {
                node.Remove();
            }
        }

        internal List<Node> Snapshot()
        {
            IEnumerable<Node> nodes = this.isDeep ? this.container.Descendants() : this.container.Children;
            return nodes.Where(n => this.nodeType == NodeType.Any || n.NodeType == this.nodeType).ToList();
        }

        /// <summary>Enumerates a snapshot of the nodes.</summary>
        public IEnumerator<Node> GetEnumerator()
        {
            return this.Snapshot().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>A typed live list of nodes of one kind.</summary>
    public class NodeCollection<T> : NodeCollection
        where T : Node
    {
        internal NodeCollection(CompositeNode container, NodeType nodeType, bool isDeep)
            : base(container, nodeType, isDeep)
        {
        }

        /// <summary>The node at the index; a negative index counts from the end.</summary>
        public new T this[int index]
        {
            get { return (T)base[index]; }
        }

        /// <summary>The nodes as an array.</summary>
        public new T[] ToArray()
        {
            return this.Snapshot().Cast<T>().ToArray();
        }

    }

    /// <summary>Plain text helpers.</summary>
    internal static class TextFormat
    {
        /// <summary>Paragraph, cell and row marks become line breaks; field characters are dropped.</summary>
        internal static string ToPlainText(string text)
        {
            var result = new StringBuilder();
            foreach (char c in text)
            {
                switch (c)
                {
                    case ControlChar.ParagraphBreakChar:
                    case ControlChar.PageBreakChar:
                        result.Append("\r\n");
                        break;
                    case ControlChar.CellChar:
                        result.Append('\t');
                        break;
                    case ControlChar.FieldStartChar:
                    case ControlChar.FieldSeparatorChar:
                    case ControlChar.FieldEndChar:
                        break;
                    default:
                        result.Append(c);
                        break;
                }
            }

            return result.ToString();
        }
    }

    /// <summary>The control characters of document text.</summary>
    public static class ControlChar
    {
        /// <summary>Ends a paragraph.</summary>
        public const char ParagraphBreakChar = '\r';

        /// <summary>Ends a cell; also ends a row.</summary>
        public const char CellChar = '\a';

        /// <summary>A page break.</summary>
        public const char PageBreakChar = '\f';

        /// <summary>A section break.</summary>
        public const char SectionBreakChar = '\f';

        /// <summary>A line break.</summary>
        public const char LineBreakChar = '\v';

        /// <summary>A tab.</summary>
        public const char TabChar = '\t';

        /// <summary>Starts a field.</summary>
        public const char FieldStartChar = '\u0013';

        /// <summary>Separates a field's code from its result.</summary>
        public const char FieldSeparatorChar = '\u0014';

        /// <summary>Ends a field.</summary>
        public const char FieldEndChar = '\u0015';
    }
}
