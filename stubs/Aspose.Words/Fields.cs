// Stands in for Aspose.Words.Fields (the Aspose document library's fields): the field start, separator and end
// characters and the field they delimit, with its code and result.
using System.Linq;
using System.Text;

namespace Aspose.Words.Fields
{
    /// <summary>The kinds of fields, told by the first word of the field code.</summary>
    public enum FieldType
    {
        FieldNone = 0,
        FieldCreateDate = 21,
        FieldDate = 31,
        FieldEditTime = 25,
        FieldPrintDate = 23,
        FieldSaveDate = 22,
        FieldTime = 32,
        FieldPage = 33,
        FieldNumPages = 26,
        FieldMergeField = 59,
        FieldUnknown = 1000
    }

    /// <summary>A field character: start, separator or end.</summary>
    public abstract class FieldChar : Node
    {
        /// <summary>Makes the character.</summary>
        protected FieldChar(DocumentBase doc, FieldType fieldType)
        {
            this.ownerDocument = doc;
            this.FieldType = fieldType;
        }

        /// <summary>The kind of field.</summary>
        public FieldType FieldType { get; internal set; }

        /// <summary>The character formatting of the field character.</summary>
        public Font Font
        {
            get { return this.font; }
        }

        private Font font = new Font();

        internal override void CopyOwnedParts()
        {
            this.font = this.font.Copy();
        }

        /// <summary>The field this character belongs to.</summary>
        public Field GetField()
        {
            FieldChar node = this;
            while (node != null && !(node is FieldStart))
            {
                node = PreviousFieldChar(node);
            }

            return node == null ? null : new Field((FieldStart)node);
        }

        private static FieldChar PreviousFieldChar(Node node)
        {
            Paragraph paragraph = node.ParentParagraph;
            CompositeNode root = (CompositeNode)node.Document ?? paragraph;
            var all = root.Descendants().OfType<FieldChar>().ToList();
            int index = all.IndexOf((FieldChar)node);
            return index > 0 ? all[index - 1] : null;
        }
    }

    /// <summary>Starts a field.</summary>
    public class FieldStart : FieldChar
    {
        /// <summary>Makes the character.</summary>
        public FieldStart(DocumentBase doc, FieldType fieldType)
            : base(doc, fieldType)
        {
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.FieldStart; }
        }

        /// <inheritdoc />
        public override string GetText()
        {
            return ControlChar.FieldStartChar.ToString();
        }
    }

    /// <summary>Separates a field's code from its result.</summary>
    public class FieldSeparator : FieldChar
    {
        /// <summary>Makes the character.</summary>
        public FieldSeparator(DocumentBase doc, FieldType fieldType)
            : base(doc, fieldType)
        {
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.FieldSeparator; }
        }

        /// <inheritdoc />
        public override string GetText()
        {
            return ControlChar.FieldSeparatorChar.ToString();
        }
    }

    /// <summary>Ends a field.</summary>
    public class FieldEnd : FieldChar
    {
        /// <summary>Makes the character.</summary>
        public FieldEnd(DocumentBase doc, FieldType fieldType)
            : base(doc, fieldType)
        {
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.FieldEnd; }
        }

        /// <inheritdoc />
        public override string GetText()
        {
            return ControlChar.FieldEndChar.ToString();
        }
    }

    /// <summary>A field: the nodes from its start to its end character.</summary>
    public class Field
    {
        internal Field(FieldStart start)
        {
            this.Start = start;
        }

        /// <summary>The start character.</summary>
        public FieldStart Start { get; private set; }

        /// <summary>The separator, null if the field has no result.</summary>
        public FieldSeparator Separator
        {
            get { return this.Between().OfType<FieldSeparator>().FirstOrDefault(); }
        }

        /// <summary>The end character.</summary>
        public FieldEnd End
        {
            get { return this.Following().OfType<FieldEnd>().FirstOrDefault(); }
        }

        /// <summary>The kind of field.</summary>
        public FieldType Type
        {
            get { return this.Start.FieldType; }
        }

        /// <summary>The field code: the text between start and separator (or end).</summary>
        public string GetFieldCode()
        {
            var code = new StringBuilder();
            foreach (Node node in this.Between().TakeWhile(n => !(n is FieldSeparator)))
            {
                var run = node as Run;
                if (run != null)
                {
                    code.Append(run.Text);
                }
            }

            return code.ToString();
        }

        /// <summary>The field result: the text between separator and end.</summary>
        public string Result
        {
            get
            {
                var result = new StringBuilder();
                foreach (Node node in this.Between().SkipWhile(n => !(n is FieldSeparator)))
                {
                    var run = node as Run;
                    if (run != null)
                    {
                        result.Append(run.Text);
                    }
                }

                return result.ToString();
            }
        }

        private System.Collections.Generic.IEnumerable<Node> Following()
        {
            CompositeNode root = (CompositeNode)this.Start.Document ?? this.Start.ParentParagraph;
            return root.Descendants().SkipWhile(n => n != this.Start).Skip(1);
        }

        private System.Collections.Generic.IEnumerable<Node> Between()
        {
            int depth = 0;
            foreach (Node node in this.Following())
            {
                if (node is FieldStart)
                {
                    depth++;
                }
                else if (node is FieldEnd)
                {
                    if (depth == 0)
                    {
                        yield break;
                    }

                    depth--;
                }

                if (depth == 0)
                {
                    yield return node;
                }
            }
        }
    }
}
