// Stands in for Aspose.Words.DocumentBuilder (the Aspose document library's builder): a cursor at the end of the
// document that the project's RDL converter uses to reach the current section and to insert page and section
// breaks.
namespace Aspose.Words
{
    /// <summary>Builds a document at a cursor that stands at the end of its last section.</summary>
    public class DocumentBuilder
    {
        /// <summary>Makes a builder for the document.</summary>
        public DocumentBuilder(Document doc)
        {
            this.Document = doc;
        }

        /// <summary>The document built.</summary>
        public Document Document { get; private set; }

        /// <summary>The section the cursor is in: the last one.</summary>
        public Section CurrentSection
        {
            get { return this.Document.LastSection; }
        }

        /// <summary>The page setup of the current section.</summary>
        public PageSetup PageSetup
        {
            get { return this.CurrentSection.PageSetup; }
        }

        /// <summary>
        /// Inserts a break: a page break ends the last paragraph's page; a section break starts a new section with
        /// a copy of the current page setup and an empty paragraph.
        /// </summary>
        public void InsertBreak(BreakType breakType)
        {
            Body body = this.CurrentSection.Body;
            switch (breakType)
            {
                case BreakType.SectionBreakNewPage:
                    var section = (Section)this.CurrentSection.Clone(false);
                    section.AppendChild(new Body(this.Document));
                    section.Body.AppendChild(new Paragraph(this.Document));
                    this.Document.AppendChild(section);
                    break;
                case BreakType.PageBreak:
                    body.LastParagraph.AppendChild(new Run(this.Document, ControlChar.PageBreakChar.ToString()));
                    body.AppendChild(new Paragraph(this.Document));
                    break;
                case BreakType.LineBreak:
                    body.LastParagraph.AppendChild(new Run(this.Document, ControlChar.LineBreakChar.ToString()));
                    break;
                default:
                    body.AppendChild(new Paragraph(this.Document));
                    break;
            }
        }
    }
}

namespace Aspose.Words
{
    /// <summary>Copies nodes from one document into another.</summary>
    public class NodeImporter
    {
        private readonly DocumentBase destination;

        /// <summary>Makes an importer from <paramref name="srcDoc" /> to <paramref name="dstDoc" />; formatting is kept as in the source.</summary>
        public NodeImporter(DocumentBase srcDoc, DocumentBase dstDoc, ImportFormatMode importFormatMode)
        {
            this.destination = dstDoc;
        }

        /// <summary>A copy of the node that belongs to the destination document, not yet inserted.</summary>
        public Node ImportNode(Node srcNode, bool isImportChildren)
        {
            Node copy = srcNode.Clone(isImportChildren);
            copy.ownerDocument = this.destination;
            return copy;
        }
    }
}
