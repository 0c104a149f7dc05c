// Stands in for Aspose.Words.Tables (the Aspose document library's tables): table, row and cell nodes with the
// row and cell formatting the project's converters read and set.
using System.Drawing;
using System.Linq;

namespace Aspose.Words.Tables
{
    /// <summary>How a cell is merged vertically.</summary>
    public enum CellMerge
    {
        None = 0,
        First = 1,
        Previous = 2
    }

    /// <summary>How a row's height is fixed.</summary>
    public enum HeightRule
    {
        AtLeast = 0,
        Exactly = 1,
        Auto = 2
    }

    /// <summary>A preferred width in points; 0 means automatic.</summary>
    public sealed class PreferredWidth
    {
        private PreferredWidth(double value)
        {
            this.Value = value;
        }

        /// <summary>The automatic width.</summary>
        public static readonly PreferredWidth Auto = new PreferredWidth(0);

        /// <summary>The width in points.</summary>
        public double Value { get; private set; }

        /// <summary>A width in points.</summary>
        public static PreferredWidth FromPoints(double points)
        {
            return new PreferredWidth(points);
        }
    }

    /// <summary>Cell formatting.</summary>
    public class CellFormat
    {
        private BorderCollection borders = new BorderCollection();
        private Shading shading = new Shading();

        /// <summary>Makes the default format: automatic width.</summary>
        public CellFormat()
        {
            this.PreferredWidth = PreferredWidth.Auto;
        }

        /// <summary>The width in points.</summary>
        public double Width { get; set; }

        /// <summary>The preferred width.</summary>
        public PreferredWidth PreferredWidth { get; set; }

        /// <summary>The vertical merge of the cell.</summary>
        public CellMerge VerticalMerge { get; set; }

        /// <summary>The borders.</summary>
        public BorderCollection Borders
        {
            get { return this.borders; }
        }

        /// <summary>The shading.</summary>
        public Shading Shading
        {
            get { return this.shading; }
        }

        internal CellFormat Copy()
        {
            var copy = (CellFormat)this.MemberwiseClone();
            copy.borders = this.borders.Copy();
            copy.shading = new Shading { BackgroundPatternColor = this.shading.BackgroundPatternColor };
            return copy;
        }
    }

    /// <summary>Row formatting.</summary>
    public class RowFormat
    {
        /// <summary>Makes the default format: automatic height.</summary>
        public RowFormat()
        {
            this.HeightRule = HeightRule.Auto;
        }

        /// <summary>The height in points.</summary>
        public double Height { get; set; }

        /// <summary>How the height is fixed.</summary>
        public HeightRule HeightRule { get; set; }

        internal RowFormat Copy()
        {
            return (RowFormat)this.MemberwiseClone();
        }
    }

    /// <summary>A table: a list of rows.</summary>
    public class Table : CompositeNode
    {
        /// <summary>Makes an empty table.</summary>
        public Table(DocumentBase doc)
        {
            this.ownerDocument = doc;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.Table; }
        }

        /// <summary>The table style.</summary>
        public Style Style
        {
            get { return this.style; }
        }

        private readonly Style style = new Style { Name = "Table Normal" };

        /// <summary>The rows.</summary>
        public NodeCollection<Row> Rows
        {
            get { return new NodeCollection<Row>(this, NodeType.Row, false); }
        }

        /// <summary>The first row.</summary>
        public Row FirstRow
        {
            get { return (Row)this.GetChild(NodeType.Row, 0, false); }
        }

        /// <summary>The last row.</summary>
        public Row LastRow
        {
            get { return (Row)this.GetChild(NodeType.Row, -1, false); }
        }
    }

    /// <summary>A row of a table: a list of cells.</summary>
    public class Row : CompositeNode
    {
        private RowFormat rowFormat = new RowFormat();

        /// <summary>Makes an empty row.</summary>
        public Row(DocumentBase doc)
        {
            this.ownerDocument = doc;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.Row; }
        }

        /// <summary>The cells.</summary>
        public NodeCollection<Cell> Cells
        {
            get { return new NodeCollection<Cell>(this, NodeType.Cell, false); }
        }

        /// <summary>The first cell.</summary>
        public Cell FirstCell
        {
            get { return (Cell)this.GetChild(NodeType.Cell, 0, false); }
        }

        /// <summary>Whether the row is the first of its table.</summary>
        public bool IsFirstRow
        {
            get { return this.ParentTable != null && this.ParentTable.FirstRow == this; }
        }

        /// <summary>Whether the row is the last of its table.</summary>
        public bool IsLastRow
        {
            get { return this.ParentTable != null && this.ParentTable.LastRow == this; }
        }

        /// <summary>The table of the row.</summary>
        public Table ParentTable
        {
            get { return this.ParentNode as Table; }
        }

        /// <summary>The row formatting.</summary>
        public RowFormat RowFormat
        {
            get { return this.rowFormat; }
        }

        /// <inheritdoc />
        public override string GetText()
        {
            return base.GetText() + ControlChar.CellChar;
        }

        internal override void CopyOwnedParts()
        {
            this.rowFormat = this.rowFormat.Copy();
        }
    }

    /// <summary>A cell of a row: paragraphs and nested tables.</summary>
    public class Cell : CompositeNode
    {
        private CellFormat cellFormat = new CellFormat();

        /// <summary>Makes an empty cell.</summary>
        public Cell(DocumentBase doc)
        {
            this.ownerDocument = doc;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.Cell; }
        }

        /// <summary>The row of the cell.</summary>
        public Row ParentRow
        {
            get { return this.ParentNode as Row; }
        }

        /// <summary>The paragraphs directly in the cell.</summary>
        public NodeCollection<Paragraph> Paragraphs
        {
            get { return new NodeCollection<Paragraph>(this, NodeType.Paragraph, false); }
        }

        /// <summary>The first paragraph.</summary>
        public Paragraph FirstParagraph
        {
            get { return (Paragraph)this.GetChild(NodeType.Paragraph, 0, false); }
        }

        /// <summary>The cell formatting.</summary>
        public CellFormat CellFormat
        {
            get { return this.cellFormat; }
        }

        internal override void CopyOwnedParts()
        {
            this.cellFormat = this.cellFormat.Copy();
        }
    }
}
