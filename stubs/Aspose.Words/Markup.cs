// Stands in for Aspose.Words.Markup (the Aspose document library's markup nodes): smart tags and structured
// document tags (content controls), kept as containers of the inline or block nodes they wrap.
namespace Aspose.Words.Markup
{
    /// <summary>A smart tag around inline nodes.</summary>
    public class SmartTag : CompositeNode
    {
        /// <summary>Makes an empty smart tag.</summary>
        public SmartTag(DocumentBase doc)
        {
            this.ownerDocument = doc;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.SmartTag; }
        }
    }

    /// <summary>A content control around inline or block nodes.</summary>
    public class StructuredDocumentTag : CompositeNode
    {
        /// <summary>Makes an empty content control.</summary>
        public StructuredDocumentTag(DocumentBase doc)
        {
            this.ownerDocument = doc;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.StructuredDocumentTag; }
        }
    }
}
