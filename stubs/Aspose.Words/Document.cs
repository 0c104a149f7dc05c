// Stands in for Aspose.Words (the Aspose document library): the document, section, body, header/footer,
// paragraph and run nodes with their formatting (font, paragraph format, borders, page setup), and the enums of
// these.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Words.Fonts;
using Aspose.Words.Layout;
using Aspose.Words.Rendering;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    /// <summary>The file formats documents are loaded from.</summary>
    public enum LoadFormat
    {
        Auto = 0,
        Docx = 1,
        Text = 2
    }

    /// <summary>The file formats documents are saved in.</summary>
    public enum SaveFormat
    {
        Unknown = 0,
        Docx = 1,
        Rtf = 2,
        Html = 3,
        Text = 4,
        Png = 5,
        Jpeg = 6,
        Bmp = 7,
        Emf = 8,
        Gif = 9
    }

    /// <summary>The kinds of headers and footers.</summary>
    public enum HeaderFooterType
    {
        HeaderEven = 0,
        HeaderPrimary = 1,
        FooterEven = 2,
        FooterPrimary = 3,
        HeaderFirst = 4,
        FooterFirst = 5
    }

    /// <summary>Paragraph alignment.</summary>
    public enum ParagraphAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Justify = 3,
        Distributed = 4
    }

    /// <summary>How line spacing is measured.</summary>
    public enum LineSpacingRule
    {
        AtLeast = 3,
        Exactly = 4,
        Multiple = 5
    }

    /// <summary>Underline styles.</summary>
    public enum Underline
    {
        None = 0,
        Single = 1,
        Words = 2,
        Double = 3,
        Dotted = 4
    }

    /// <summary>Border line styles.</summary>
    public enum LineStyle
    {
        None = 0,
        Single = 1,
        Thick = 2,
        Double = 3,
        Hairline = 5,
        Dot = 6,
        DashLargeGap = 7,
        DotDash = 8,
        DotDotDash = 9,
        Triple = 10,
        ThinThickSmallGap = 11,
        ThickThinSmallGap = 12,
        ThinThickThinSmallGap = 13,
        ThinThickMediumGap = 14,
        ThickThinMediumGap = 15,
        ThinThickThinMediumGap = 16,
        ThinThickLargeGap = 17,
        ThickThinLargeGap = 18,
        ThinThickThinLargeGap = 19,
        Wave = 20,
        DoubleWave = 21,
        DashSmallGap = 22,
        DashDotStroker = 23,
        Emboss = 24,
        Engrave = 25,
        Outset = 26,
        Inset = 27,
        Emboss3D = 24,
        Engrave3D = 25
    }

    /// <summary>Tab alignment.</summary>
    public enum TabAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Decimal = 3
    }

    /// <summary>The characters a tab is filled with.</summary>
    public enum TabLeader
    {
        None = 0,
        Dots = 1,
        Dashes = 2,
        Line = 3
    }

    /// <summary>Kinds of breaks.</summary>
    public enum BreakType
    {
        ParagraphBreak = 0,
        PageBreak = 1,
        LineBreak = 3,
        SectionBreakNewPage = 5
    }

    /// <summary>Paper sizes.</summary>
    public enum PaperSize
    {
        A3 = 0,
        A4 = 1,
        A5 = 2,
        Letter = 6,
        Custom = 8
    }

    /// <summary>Page orientation.</summary>
    public enum Orientation
    {
        Portrait = 1,
        Landscape = 2
    }

    /// <summary>How imported nodes keep their formatting.</summary>
    public enum ImportFormatMode
    {
        UseDestinationStyles = 0,
        KeepSourceFormatting = 1
    }

    /// <summary>Kinds of warnings.</summary>
    [Flags]
    public enum WarningType
    {
        DataLoss = 1,
        MajorFormattingLoss = 2,
        MinorFormattingLoss = 4,
        FontSubstitution = 8,
        UnexpectedContent = 16
    }

    /// <summary>A warning met while loading, laying out or saving.</summary>
    public class WarningInfo
    {
        internal WarningInfo(WarningType warningType, string description)
        {
            this.WarningType = warningType;
            this.Description = description;
        }

        /// <summary>The kind of warning.</summary>
        public WarningType WarningType { get; private set; }

        /// <summary>What happened.</summary>
        public string Description { get; private set; }
    }

    /// <summary>Receives warnings.</summary>
    public interface IWarningCallback
    {
        /// <summary>Called for each warning.</summary>
        void Warning(WarningInfo info);
    }

    /// <summary>Unit conversions between points, inches and millimetres.</summary>
    public static class ConvertUtil
    {
        /// <summary>Inches to points.</summary>
        public static double InchToPoint(double inches)
        {
            return inches * 72.0;
        }

        /// <summary>Millimetres to points.</summary>
        public static double MillimeterToPoint(double millimeters)
        {
            return millimeters * 72.0 / 25.4;
        }

        /// <summary>Points to inches.</summary>
        public static double PointToInch(double points)
        {
            return points / 72.0;
        }

    }

    /// <summary>
    /// The licence of the library. No licence of the library exists here: the stand-in refuses every licence it is
    /// given, as the library does with one that is not valid for it.
    /// </summary>
    public class License
    {
        /// <summary>Refuses the licence; see the class remarks.</summary>
        public void SetLicense(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            throw new InvalidOperationException("The license is not valid for this product.");
        }
    }

    /// <summary>Options for loading a document.</summary>
    public class LoadOptions
    {
        /// <summary>The format to load, Auto to tell it from the content.</summary>
        public LoadFormat LoadFormat { get; set; }

        /// <summary>Receives warnings while loading.</summary>
        public IWarningCallback WarningCallback { get; set; }
    }

    /// <summary>A border of a paragraph or cell.</summary>
    public class Border
    {
        /// <summary>The line style.</summary>
        public LineStyle LineStyle { get; set; }

        /// <summary>The line width in points.</summary>
        public double LineWidth { get; set; }

        /// <summary>The line colour.</summary>
        public Color Color { get; set; }

        /// <summary>The distance from the text in points.</summary>
        public double DistanceFromText { get; set; }

        /// <summary>Whether a line is drawn.</summary>
        public bool IsVisible
        {
            get { return this.LineStyle != LineStyle.None; }
        }
    }

    /// <summary>The four borders of a paragraph or cell.</summary>
    public class BorderCollection
    {
        private readonly Border top = new Border();
        private readonly Border bottom = new Border();
        private readonly Border left = new Border();
        private readonly Border right = new Border();

        /// <summary>The top border.</summary>
        public Border Top
        {
            get { return this.top; }
        }

        /// <summary>The bottom border.</summary>
        public Border Bottom
        {
            get { return this.bottom; }
        }

        /// <summary>The left border.</summary>
        public Border Left
        {
            get { return this.left; }
        }

        /// <summary>The right border.</summary>
        public Border Right
        {
            get { return this.right; }
        }

        /// <summary>Sets all four borders to the style.</summary>
        public LineStyle LineStyle
        {
            get { return this.top.LineStyle; }
            set
            {
                this.top.LineStyle = value;
                this.bottom.LineStyle = value;
                this.left.LineStyle = value;
                this.right.LineStyle = value;
            }
        }

        internal BorderCollection Copy()
        {
            var copy = new BorderCollection();
            foreach (var pair in new[] { Tuple.Create(this.top, copy.top), Tuple.Create(this.bottom, copy.bottom), Tuple.Create(this.left, copy.left), Tuple.Create(this.right, copy.right) })
            {
                pair.Item2.LineStyle = pair.Item1.LineStyle;
                pair.Item2.LineWidth = pair.Item1.LineWidth;
                pair.Item2.Color = pair.Item1.Color;
                pair.Item2.DistanceFromText = pair.Item1.DistanceFromText;
            }

            return copy;
        }
    }

    /// <summary>Background shading.</summary>
    public class Shading
    {
        /// <summary>The background colour.</summary>
        public Color BackgroundPatternColor { get; set; }
    }

    /// <summary>Character formatting.</summary>
    public class Font
    {
        /// <summary>Makes the default font: Times New Roman, 12 points.</summary>
        public Font()
        {
            this.Name = FontSettings.DefaultFontName;
            this.Size = 12;
            this.Color = Color.Empty;
        }

        /// <summary>The font name.</summary>
        public string Name { get; set; }

        /// <summary>The size in points.</summary>
        public double Size { get; set; }

        /// <summary>Bold.</summary>
        public bool Bold { get; set; }

        /// <summary>Italic.</summary>
        public bool Italic { get; set; }

        /// <summary>Struck out.</summary>
        public bool StrikeThrough { get; set; }

        /// <summary>The underline style.</summary>
        public Underline Underline { get; set; }

        /// <summary>The text colour.</summary>
        public Color Color { get; set; }

        /// <summary>Subscript.</summary>
        public bool Subscript { get; set; }

        /// <summary>Superscript.</summary>
        public bool Superscript { get; set; }

        /// <summary>The shading behind the text.</summary>
        public Shading Shading
        {
            get { return this.shading ?? (this.shading = new Shading()); }
        }

        private Shading shading;

        /// <summary>The height of a line of this font in points.</summary>
        public double LineSpacing
        {
            get
            {
                using (System.Drawing.Font font = this.ToGdiFont())
                {
                    return font.FontFamily.GetLineSpacing(font.Style) * this.Size / font.FontFamily.GetEmHeight(font.Style);
                }
            }
        }

        /// <summary>The ascent of the font in points.</summary>
        public double Ascent
        {
            get
            {
                using (System.Drawing.Font font = this.ToGdiFont())
                {
                    return font.FontFamily.GetCellAscent(font.Style) * this.Size / font.FontFamily.GetEmHeight(font.Style);
                }
            }
        }

        internal System.Drawing.Font ToGdiFont()
        {
            return this.ToGdiFont(GraphicsUnit.Point);
        }

        internal System.Drawing.Font ToGdiFont(GraphicsUnit unit)
        {
            FontStyle style = FontStyle.Regular;
            if (this.Bold)
            {
                style |= FontStyle.Bold;
            }

            if (this.Italic)
            {
                style |= FontStyle.Italic;
            }

            if (this.Underline != Underline.None)
            {
                style |= FontStyle.Underline;
            }

            if (this.StrikeThrough)
            {
                style |= FontStyle.Strikeout;
            }

            return new System.Drawing.Font(string.IsNullOrEmpty(this.Name) ? FontSettings.DefaultFontName : this.Name, (float)Math.Max(1, this.Size), style, unit);
        }

        internal Font Copy()
        {
            var copy = (Font)this.MemberwiseClone();
            copy.shading = this.shading == null ? null : new Shading { BackgroundPatternColor = this.shading.BackgroundPatternColor };
            return copy;
        }
    }

    /// <summary>A named style.</summary>
    public class Style
    {
        private readonly Font font = new Font();

        /// <summary>The style name.</summary>
        public string Name { get; set; }

        /// <summary>The font of the style.</summary>
        public Font Font
        {
            get { return this.font; }
        }
    }

    /// <summary>A tab stop.</summary>
    public class TabStop
    {
        /// <summary>Makes a tab stop.</summary>
        public TabStop(double position, TabAlignment alignment, TabLeader leader)
        {
            this.Position = position;
            this.Alignment = alignment;
            this.Leader = leader;
        }

        /// <summary>The position in points.</summary>
        public double Position { get; private set; }

        /// <summary>The alignment.</summary>
        public TabAlignment Alignment { get; private set; }

        /// <summary>The leader.</summary>
        public TabLeader Leader { get; private set; }
    }

    /// <summary>The tab stops of a paragraph, ordered by position.</summary>
    public class TabStopCollection : IEnumerable<TabStop>
    {
        private readonly List<TabStop> items = new List<TabStop>();

        /// <summary>The number of tab stops.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>The tab stop at the index.</summary>
        public TabStop this[int index]
        {
            get { return this.items[index]; }
        }

        /// <summary>Adds a tab stop, replacing one at the same position.</summary>
        public void Add(double position, TabAlignment alignment, TabLeader leader)
        {
            this.items.RemoveAll(t => Math.Abs(t.Position - position) < 0.01);
            this.items.Add(new TabStop(position, alignment, leader));
            this.items.Sort((a, b) => a.Position.CompareTo(b.Position));
        }

        /// <summary>Removes all tab stops.</summary>
        public void Clear()
        {
            this.items.Clear();
        }

        internal TabStopCollection Copy()
        {
            var copy = new TabStopCollection();
            copy.items.AddRange(this.items);
            return copy;
        }

        /// <summary>Enumerates the tab stops.</summary>
        public IEnumerator<TabStop> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>Paragraph formatting.</summary>
    public class ParagraphFormat
    {
        private BorderCollection borders = new BorderCollection();
        private TabStopCollection tabStops = new TabStopCollection();

        /// <summary>Makes the default format: single line spacing.</summary>
        public ParagraphFormat()
        {
            this.LineSpacingRule = LineSpacingRule.Multiple;
            this.LineSpacing = 12;
            this.Style = new Style { Name = "Normal" };
        }

        /// <summary>The alignment.</summary>
        public ParagraphAlignment Alignment { get; set; }

        /// <summary>Space before in points.</summary>
        public double SpaceBefore { get; set; }

        /// <summary>Space after in points.</summary>
        public double SpaceAfter { get; set; }

        /// <summary>Whether the space before is chosen automatically.</summary>
        public bool SpaceBeforeAuto { get; set; }

        /// <summary>Whether the space after is chosen automatically.</summary>
        public bool SpaceAfterAuto { get; set; }

        /// <summary>The line spacing; with the Multiple rule 12 means single spacing.</summary>
        public double LineSpacing { get; set; }

        /// <summary>How the line spacing is measured.</summary>
        public LineSpacingRule LineSpacingRule { get; set; }

        /// <summary>Left indent in points.</summary>
        public double LeftIndent { get; set; }

        /// <summary>Right indent in points.</summary>
        public double RightIndent { get; set; }

        /// <summary>First line indent in points.</summary>
        public double FirstLineIndent { get; set; }

        /// <summary>Whether the paragraph is a list item.</summary>
        public bool IsListItem { get; set; }

        /// <summary>The paragraph style.</summary>
        public Style Style { get; set; }

        /// <summary>The borders.</summary>
        public BorderCollection Borders
        {
            get { return this.borders; }
        }

        /// <summary>The tab stops.</summary>
        public TabStopCollection TabStops
        {
            get { return this.tabStops; }
        }

        internal ParagraphFormat Copy()
        {
            var copy = (ParagraphFormat)this.MemberwiseClone();
            copy.borders = this.borders.Copy();
            copy.tabStops = this.tabStops.Copy();
            return copy;
        }
    }

    /// <summary>The page setup of a section; all lengths in points.</summary>
    public class PageSetup
    {
        /// <summary>Makes an A4 portrait page with 2.5 cm margins.</summary>
        public PageSetup()
        {
            this.PageWidth = ConvertUtil.MillimeterToPoint(210);
            this.PageHeight = ConvertUtil.MillimeterToPoint(297);
            this.LeftMargin = this.RightMargin = this.TopMargin = this.BottomMargin = ConvertUtil.MillimeterToPoint(25);
            this.HeaderDistance = this.FooterDistance = ConvertUtil.MillimeterToPoint(12.5);
            this.PaperSize = PaperSize.A4;
            this.Orientation = Orientation.Portrait;
        }

        /// <summary>The page width.</summary>
        public double PageWidth { get; set; }

        /// <summary>The page height.</summary>
        public double PageHeight { get; set; }

        /// <summary>The left margin.</summary>
        public double LeftMargin { get; set; }

        /// <summary>The right margin.</summary>
        public double RightMargin { get; set; }

        /// <summary>The top margin.</summary>
        public double TopMargin { get; set; }

        /// <summary>The bottom margin.</summary>
        public double BottomMargin { get; set; }

        /// <summary>The distance of the header from the page top.</summary>
        public double HeaderDistance { get; set; }

        /// <summary>The distance of the footer from the page bottom.</summary>
        public double FooterDistance { get; set; }

        /// <summary>The paper size.</summary>
        public PaperSize PaperSize { get; set; }

        /// <summary>The orientation; changing it swaps width and height.</summary>
        public Orientation Orientation
        {
            get { return this.orientation; }
            set
            {
                if (value != this.orientation && (value == Orientation.Landscape) == (this.PageHeight > this.PageWidth))
                {
                    double width = this.PageWidth;
                    this.PageWidth = this.PageHeight;
                    this.PageHeight = width;
                }

                this.orientation = value;
            }
        }

        private Orientation orientation = Orientation.Portrait;

        /// <summary>Whether the first page has its own header and footer.</summary>
        public bool DifferentFirstPageHeaderFooter { get; set; }

        /// <summary>Whether even pages have their own header and footer.</summary>
        public bool OddAndEvenPagesHeaderFooter { get; set; }

        internal PageSetup Copy()
        {
            return (PageSetup)this.MemberwiseClone();
        }
    }

    /// <summary>The common base of documents.</summary>
    public abstract class DocumentBase : CompositeNode
    {
        /// <summary>Receives warnings.</summary>
        public IWarningCallback WarningCallback { get; set; }

        internal void Warn(WarningType warningType, string description)
        {
            if (this.WarningCallback != null)
            {
                this.WarningCallback.Warning(new WarningInfo(warningType, description));
            }
        }
    }

    /// <summary>A document: a list of sections.</summary>
    public class Document : DocumentBase
    {
        private DocumentLayout layout;

        /// <summary>Makes a blank document of one section with one empty paragraph.</summary>
        public Document()
        {
            var section = new Section(this);
            section.AppendChild(new Body(this));
            section.Body.AppendChild(new Paragraph(this));
            this.AppendChild(section);
        }

        /// <summary>Loads the document from the file.</summary>
        public Document(string fileName)
            : this(fileName, null)
        {
        }

        /// <summary>Loads the document from the file.</summary>
        public Document(string fileName, LoadOptions loadOptions)
        {
            using (Stream stream = File.OpenRead(fileName))
            {
                this.Load(stream, loadOptions);
            }

            this.OriginalFileName = fileName;
        }

        /// <summary>Loads the document from the stream.</summary>
        public Document(Stream stream)
            : this(stream, null)
        {
        }

        /// <summary>Loads the document from the stream.</summary>
        public Document(Stream stream, LoadOptions loadOptions)
        {
            this.Load(stream, loadOptions);
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.Document; }
        }

        /// <summary>The page background colour, empty for none.</summary>
        public Color PageColor { get; set; }

        /// <summary>Accepts all tracked changes; the readers here keep inserted text and drop deleted text, so none is left.</summary>
        public void AcceptAllRevisions()
        {
            // Tracked changes are resolved while reading (see DocxFormat), so there is nothing to accept.
        }

        /// <summary>Turns table style formatting into direct formatting; tables here carry direct formatting only.</summary>
        public void ExpandTableStylesToDirectFormatting()
        {
            // Table styles are not kept by the readers here, so all table formatting is direct already.
        }

        /// <summary>The file the document was loaded from.</summary>
        public string OriginalFileName { get; private set; }

        /// <summary>The sections.</summary>
        public NodeCollection<Section> Sections
        {
            get { return new NodeCollection<Section>(this, NodeType.Section, false); }
        }

        /// <summary>The first section.</summary>
        public Section FirstSection
        {
            get { return (Section)this.GetChild(NodeType.Section, 0, false); }
        }

        /// <summary>The last section.</summary>
        public Section LastSection
        {
            get { return (Section)this.GetChild(NodeType.Section, -1, false); }
        }

        /// <summary>The number of pages of the current layout.</summary>
        public int PageCount
        {
            get { return this.Layout.Pages.Count; }
        }

        internal DocumentLayout Layout
        {
            get
            {
                if (this.layout == null)
                {
                    this.UpdatePageLayout();
                }

                return this.layout;
            }
        }

        /// <summary>Lays the document out again into pages.</summary>
        public void UpdatePageLayout()
        {
            this.layout = DocumentLayout.Build(this);
        }

        /// <summary>The size and orientation of the page at the index.</summary>
        public PageInfo GetPageInfo(int pageIndex)
        {
            return new PageInfo(this.Layout.Pages[pageIndex].PageSetup);
        }

        /// <summary>Saves the document to the file, in the format its extension names.</summary>
        public void Save(string fileName)
        {
            this.Save(fileName, FormatFromExtension(fileName));
        }

        /// <summary>Saves the document to the file in the format.</summary>
        public void Save(string fileName, SaveFormat saveFormat)
        {
            using (Stream stream = File.Create(fileName))
            {
                this.Save(stream, saveFormat);
            }
        }

        /// <summary>Saves the document to the stream in the format.</summary>
        public void Save(Stream stream, SaveFormat saveFormat)
        {
            this.Save(stream, saveFormat == SaveFormat.Png || saveFormat == SaveFormat.Jpeg || saveFormat == SaveFormat.Bmp || saveFormat == SaveFormat.Emf || saveFormat == SaveFormat.Gif ? new ImageSaveOptions(saveFormat) : new SaveOptions(saveFormat));
        }

        /// <summary>Saves the document to the stream with the options.</summary>
        public void Save(Stream stream, SaveOptions saveOptions)
        {
            switch (saveOptions.SaveFormat)
            {
                case SaveFormat.Text:
                    byte[] text = Encoding.UTF8.GetBytes(TextFormat.ToPlainText(this.GetText()));
                    stream.Write(text, 0, text.Length);
                    break;
                case SaveFormat.Html:
                    HtmlWriter.Write(this, stream);
                    break;
                case SaveFormat.Rtf:
                    RtfWriter.Write(this, stream);
                    break;
                case SaveFormat.Docx:
                    DocxFormat.Save(this, stream);
                    break;
                default:
                    PageRenderer.Save(this, stream, (ImageSaveOptions)saveOptions);
                    break;
            }
        }

        private static SaveFormat FormatFromExtension(string fileName)
        {
            switch ((Path.GetExtension(fileName) ?? string.Empty).ToLowerInvariant())
            {
                case ".rtf":
                    return SaveFormat.Rtf;
                case ".txt":
                    return SaveFormat.Text;
                case ".htm":
                case ".html":
                    return SaveFormat.Html;
                case ".png":
                    return SaveFormat.Png;
                case ".jpg":
                case ".jpeg":
                    return SaveFormat.Jpeg;
                case ".bmp":
                    return SaveFormat.Bmp;
                case ".emf":
                    return SaveFormat.Emf;
                default:
                    return SaveFormat.Docx;
            }
        }

        private void Load(Stream stream, LoadOptions loadOptions)
        {
            if (loadOptions != null)
            {
                this.WarningCallback = loadOptions.WarningCallback;
            }

            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            byte[] bytes = buffer.ToArray();
            LoadFormat format = loadOptions == null ? LoadFormat.Auto : loadOptions.LoadFormat;
            if (format == LoadFormat.Docx || (format == LoadFormat.Auto && bytes.Length > 4 && bytes[0] == 'P' && bytes[1] == 'K'))
            {
                DocxFormat.Load(this, bytes);
            }
            else if (format == LoadFormat.Text || (format == LoadFormat.Auto && TextFormatLoader.LooksLikeText(bytes)))
            {
                TextFormatLoader.Load(this, bytes);
            }
            else
            {
                throw new UnsupportedFileFormatException("The document is neither a Word 2007 (DOCX) file nor plain text.");
            }
        }
    }

    /// <summary>Thrown when a document's format cannot be read.</summary>
    public class UnsupportedFileFormatException : Exception
    {
        /// <summary>Makes the exception.</summary>
        public UnsupportedFileFormatException(string message)
            : base(message)
        {
        }
    }

    /// <summary>A section: a body and its headers and footers, with one page setup.</summary>
    public class Section : CompositeNode
    {
        private PageSetup pageSetup = new PageSetup();

        /// <summary>Makes an empty section.</summary>
        public Section(DocumentBase doc)
        {
            this.ownerDocument = doc;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.Section; }
        }

        /// <summary>The body.</summary>
        public Body Body
        {
            get { return (Body)this.GetChild(NodeType.Body, 0, false); }
        }

        /// <summary>The headers and footers.</summary>
        public HeaderFooterCollection HeadersFooters
        {
            get { return new HeaderFooterCollection(this); }
        }

        /// <summary>The page setup.</summary>
        public PageSetup PageSetup
        {
            get { return this.pageSetup; }
        }

        /// <inheritdoc />
        public override string GetText()
        {
            return this.Body == null ? string.Empty : this.Body.GetText();
        }

        internal override void CopyOwnedParts()
        {
            this.pageSetup = this.pageSetup.Copy();
        }
    }

    /// <summary>The headers and footers of a section.</summary>
    public class HeaderFooterCollection : NodeCollection<HeaderFooter>
    {
        private readonly Section section;

        internal HeaderFooterCollection(Section section)
            : base(section, NodeType.HeaderFooter, false)
        {
            this.section = section;
        }

        /// <summary>The header or footer of the kind, null if there is none.</summary>
        public HeaderFooter this[HeaderFooterType headerFooterType]
        {
            get { return this.Snapshot().Cast<HeaderFooter>().FirstOrDefault(h => h.HeaderFooterType == headerFooterType); }
        }

        /// <summary>Adds a header or footer to the section.</summary>
        public new void Add(Node node)
        {
            this.section.AppendChild(node);
        }
    }

    /// <summary>A story: the body or a header or footer, a list of paragraphs and tables.</summary>
    public abstract class Story : CompositeNode
    {
        /// <summary>The paragraphs directly in the story.</summary>
        public NodeCollection<Paragraph> Paragraphs
        {
            get { return new NodeCollection<Paragraph>(this, NodeType.Paragraph, false); }
        }

        /// <summary>The tables directly in the story.</summary>
        public NodeCollection<Tables.Table> Tables
        {
            get { return new NodeCollection<Tables.Table>(this, NodeType.Table, false); }
        }

        /// <summary>The first paragraph.</summary>
        public Paragraph FirstParagraph
        {
            get { return (Paragraph)this.GetChild(NodeType.Paragraph, 0, false); }
        }

        /// <summary>The last paragraph.</summary>
        public Paragraph LastParagraph
        {
            get { return (Paragraph)this.GetChild(NodeType.Paragraph, -1, false); }
        }

    }

    /// <summary>The main text of a section.</summary>
    public class Body : Story
    {
        /// <summary>Makes an empty body.</summary>
        public Body(DocumentBase doc)
        {
            this.ownerDocument = doc;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.Body; }
        }

    }

    /// <summary>A header or footer of a section.</summary>
    public class HeaderFooter : Story
    {
        /// <summary>Makes an empty header or footer.</summary>
        public HeaderFooter(DocumentBase doc, HeaderFooterType headerFooterType)
        {
            this.ownerDocument = doc;
            this.HeaderFooterType = headerFooterType;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.HeaderFooter; }
        }

        /// <summary>The kind.</summary>
        public HeaderFooterType HeaderFooterType { get; private set; }

        /// <summary>Whether it is a header.</summary>
        public bool IsHeader
        {
            get { return this.HeaderFooterType == HeaderFooterType.HeaderPrimary || this.HeaderFooterType == HeaderFooterType.HeaderFirst || this.HeaderFooterType == HeaderFooterType.HeaderEven; }
        }
    }

    /// <summary>A paragraph: runs, field characters, shapes, bookmarks.</summary>
    public class Paragraph : CompositeNode
    {
        private ParagraphFormat paragraphFormat = new ParagraphFormat();
        private Font paragraphBreakFont = new Font();

        /// <summary>Makes an empty paragraph.</summary>
        public Paragraph(DocumentBase doc)
        {
            this.ownerDocument = doc;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.Paragraph; }
        }

        /// <summary>The runs.</summary>
        public NodeCollection<Run> Runs
        {
            get { return new NodeCollection<Run>(this, NodeType.Run, false); }
        }

        /// <summary>The paragraph formatting.</summary>
        public ParagraphFormat ParagraphFormat
        {
            get { return this.paragraphFormat; }
        }

        /// <summary>The formatting of the paragraph mark.</summary>
        public Font ParagraphBreakFont
        {
            get { return this.paragraphBreakFont; }
        }

        /// <summary>Whether the paragraph is a list item.</summary>
        public bool IsListItem
        {
            get { return this.paragraphFormat.IsListItem; }
        }

        /// <summary>The list formatting of the paragraph.</summary>
        public Lists.ListFormat ListFormat
        {
            get { return this.listFormat ?? (this.listFormat = new Lists.ListFormat()); }
        }

        private Lists.ListFormat listFormat;

        /// <summary>Whether the paragraph is in a table cell.</summary>
        public bool IsInCell
        {
            get { return this.ParentNode is Tables.Cell; }
        }

        /// <inheritdoc />
        public override string GetText()
        {
            string text = base.GetText();
            return this.IsInCell && this.ParentNode.LastChild == this ? text + ControlChar.CellChar : text + ControlChar.ParagraphBreakChar;
        }

        internal override void CopyOwnedParts()
        {
            this.paragraphFormat = this.paragraphFormat.Copy();
            this.paragraphBreakFont = this.paragraphBreakFont.Copy();
        }
    }

    /// <summary>A run of text in one format.</summary>
    public class Run : Node
    {
        private Font font = new Font();

        /// <summary>Makes an empty run.</summary>
        public Run(DocumentBase doc)
            : this(doc, string.Empty)
        {
        }

        /// <summary>Makes a run with the text.</summary>
        public Run(DocumentBase doc, string text)
        {
            this.ownerDocument = doc;
            this.Text = text ?? string.Empty;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.Run; }
        }

        /// <summary>The text.</summary>
        public string Text { get; set; }

        /// <summary>The character formatting.</summary>
        public Font Font
        {
            get { return this.font; }
        }

        internal void SetFont(Font newFont)
        {
            this.font = newFont;
        }

        /// <inheritdoc />
        public override string GetText()
        {
            return this.Text;
        }

        internal override void CopyOwnedParts()
        {
            this.font = this.font.Copy();
        }
    }

    /// <summary>A special character (page break and the like) kept as a node.</summary>
    public class SpecialChar : Node
    {
        /// <summary>Makes the node.</summary>
        public SpecialChar(DocumentBase doc, char c)
        {
            this.ownerDocument = doc;
            this.Char = c;
        }

        /// <summary>The character.</summary>
        public char Char { get; private set; }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.SpecialChar; }
        }

        /// <inheritdoc />
        public override string GetText()
        {
            return this.Char.ToString();
        }
    }

    /// <summary>Marks where a bookmark starts.</summary>
    public class BookmarkStart : Node
    {
        /// <summary>Makes the mark.</summary>
        public BookmarkStart(DocumentBase doc, string name)
        {
            this.ownerDocument = doc;
            this.Name = name;
        }

        /// <summary>The bookmark name.</summary>
        public string Name { get; set; }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.BookmarkStart; }
        }

        /// <summary>The bookmark.</summary>
        public Bookmark Bookmark
        {
            get { return new Bookmark(this); }
        }
    }

    /// <summary>Marks where a bookmark ends.</summary>
    public class BookmarkEnd : Node
    {
        /// <summary>Makes the mark.</summary>
        public BookmarkEnd(DocumentBase doc, string name)
        {
            this.ownerDocument = doc;
            this.Name = name;
        }

        /// <summary>The bookmark name.</summary>
        public string Name { get; set; }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.BookmarkEnd; }
        }
    }

    /// <summary>A bookmark: a named range between its start and end marks.</summary>
    public class Bookmark
    {
        internal Bookmark(BookmarkStart start)
        {
            this.BookmarkStart = start;
        }

        /// <summary>The start mark.</summary>
        public BookmarkStart BookmarkStart { get; private set; }

        /// <summary>The end mark, null if the document lacks it.</summary>
        public BookmarkEnd BookmarkEnd
        {
            get
            {
                CompositeNode root = this.BookmarkStart.Document;
                return root == null ? null : root.Descendants().OfType<BookmarkEnd>().FirstOrDefault(e => e.Name == this.BookmarkStart.Name);
            }
        }

        /// <summary>The name.</summary>
        public string Name
        {
            get { return this.BookmarkStart.Name; }
        }
    }
}
