// Stands in for Microsoft.Office.Interop.Word (the Word automation library): the few calls the RDL print export
// makes to finish a Word file (open it, put background pictures into the first-page and primary headers, turn page
// breaks into next-page section breaks, save it, as RTF if asked), done on the Aspose.Words stand-in's document model.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Aw = Aspose.Words;

namespace Microsoft.Office.Interop.Word
{
    public enum WdViewType
    {
        wdNormalView = 1,
        wdPrintView = 3,
        wdMasterView = 5
    }

    public enum WdSaveFormat
    {
        wdFormatDocument = 0,
        wdFormatRTF = 6
    }

    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary = 1,
        wdHeaderFooterFirstPage = 2,
        wdHeaderFooterEvenPages = 3
    }

    public enum WdRelativeHorizontalPosition
    {
        wdRelativeHorizontalPositionMargin = 0,
        wdRelativeHorizontalPositionPage = 1
    }

    public enum WdRelativeVerticalPosition
    {
        wdRelativeVerticalPositionMargin = 0,
        wdRelativeVerticalPositionPage = 1
    }

    public enum WdUnits
    {
        wdLine = 5,
        wdStory = 6
    }

    public enum WdFindWrap
    {
        wdFindStop = 0,
        wdFindContinue = 1
    }

    public enum WdBreakType
    {
        wdPageBreak = 7,
        wdSectionBreakNextPage = 2
    }

    /// <summary>The Word application.</summary>
    public interface _Application
    {
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    /// <summary>The Word application: opens documents.</summary>
    public class Application : _Application
    {
        /// <summary>Makes the application.</summary>
        public Application()
        {
            this.Documents = new Documents(this);
        }

        /// <summary>The open documents.</summary>
        public Documents Documents { get; private set; }

        /// <summary>Whether the window is shown; there is none.</summary>
        public bool Visible { get; set; }

        /// <summary>Whether the screen is redrawn.</summary>
        public bool ScreenUpdating { get; set; }

        /// <summary>Centimetres to points.</summary>
        public float CentimetersToPoints(float Centimeters)
        {
            return Centimeters * 72f / 2.54f;
        }

        /// <inheritdoc />
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            this.Documents.Clear();
        }
    }

    /// <summary>The open documents.</summary>
    public class Documents
    {
        private readonly System.Collections.Generic.List<Document> items = new System.Collections.Generic.List<Document>();
        private readonly Application application;

        internal Documents(Application application)
        {
            this.application = application;
        }

        /// <summary>Opens the file.</summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog)
        {
            var document = new Document(this.application, (string)FileName);
            this.items.Add(document);
            return document;
        }

        internal void Clear()
        {
            this.items.Clear();
        }
    }

    /// <summary>A document.</summary>
    public interface _Document
    {
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    /// <summary>An open document.</summary>
    public class Document : _Document
    {
        internal Document(Application application, string fileName)
        {
            this.Application = application;
            this.FileName = fileName;
            this.Model = new Aw.Document(fileName);
            this.ActiveWindow = new Window(this);
        }

        internal Aw.Document Model { get; private set; }

        internal string FileName { get; private set; }

        /// <summary>The application.</summary>
        public Application Application { get; private set; }

        /// <summary>The document window.</summary>
        public Window ActiveWindow { get; private set; }

        /// <summary>The sections.</summary>
        public Sections Sections
        {
            get { return new Sections(this); }
        }

        /// <summary>Activates the document.</summary>
        public void Activate()
        {
        }

        /// <summary>Saves the document to its file.</summary>
        public void Save()
        {
            this.Model.Save(this.FileName);
        }

        /// <summary>Saves the document to the file in the format (RTF, or by the file's extension).</summary>
        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            string path = (string)FileName;
            if (FileFormat is WdSaveFormat && (WdSaveFormat)FileFormat == WdSaveFormat.wdFormatRTF)
            {
                this.Model.Save(path, Aw.SaveFormat.Rtf);
            }
            else
            {
                this.Model.Save(path);
            }

            this.FileName = path;
        }

        /// <inheritdoc />
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            this.Model = null;
        }
    }

    /// <summary>A document window.</summary>
    public class Window
    {
        internal Window(Document document)
        {
            this.ActivePane = new Pane();
            this.Selection = new Selection(document);
        }

        /// <summary>The active pane.</summary>
        public Pane ActivePane { get; private set; }

        /// <summary>The selection.</summary>
        public Selection Selection { get; private set; }
    }

    /// <summary>A window pane.</summary>
    public class Pane
    {
        /// <summary>The view.</summary>
        public View View { get; } = new View();
    }

    /// <summary>A view.</summary>
    public class View
    {
        /// <summary>The view type.</summary>
        public WdViewType Type { get; set; }
    }

    /// <summary>The sections of a document.</summary>
    public class Sections
    {
        private readonly Document document;

        internal Sections(Document document)
        {
            this.document = document;
        }

        /// <summary>The first section.</summary>
        public Section First
        {
            get { return new Section(this.document.Model.FirstSection); }
        }
    }

    /// <summary>A section.</summary>
    public class Section
    {
        internal Section(Aw.Section model)
        {
            this.Model = model;
        }

        internal Aw.Section Model { get; private set; }

        /// <summary>The page setup.</summary>
        public PageSetup PageSetup
        {
            get { return new PageSetup(this.Model.PageSetup); }
        }

        /// <summary>The headers.</summary>
        public HeadersFooters Headers
        {
            get { return new HeadersFooters(this.Model, true); }
        }

        /// <summary>The footers.</summary>
        public HeadersFooters Footers
        {
            get { return new HeadersFooters(this.Model, false); }
        }
    }

    /// <summary>The page setup of a section.</summary>
    public class PageSetup
    {
        private readonly Aw.PageSetup model;

        internal PageSetup(Aw.PageSetup model)
        {
            this.model = model;
        }

        /// <summary>Whether the first page has its own header and footer (-1 true, 0 false).</summary>
        public int DifferentFirstPageHeaderFooter
        {
            get { return this.model.DifferentFirstPageHeaderFooter ? -1 : 0; }
            set { this.model.DifferentFirstPageHeaderFooter = value != 0; }
        }
    }

    /// <summary>The headers or footers of a section.</summary>
    public class HeadersFooters
    {
        private readonly Aw.Section section;
        private readonly bool headers;

        internal HeadersFooters(Aw.Section section, bool headers)
        {
            this.section = section;
            this.headers = headers;
        }

        /// <summary>The header or footer of the kind; made when the section has none.</summary>
        public HeaderFooter this[WdHeaderFooterIndex Index]
        {
            get
            {
                Aw.HeaderFooterType type = Index == WdHeaderFooterIndex.wdHeaderFooterFirstPage ? (this.headers ? Aw.HeaderFooterType.HeaderFirst : Aw.HeaderFooterType.FooterFirst) : Index == WdHeaderFooterIndex.wdHeaderFooterEvenPages ? (this.headers ? Aw.HeaderFooterType.HeaderEven : Aw.HeaderFooterType.FooterEven) : (this.headers ? Aw.HeaderFooterType.HeaderPrimary : Aw.HeaderFooterType.FooterPrimary);
                Aw.HeaderFooter story = this.section.HeadersFooters[type];
                if (story == null)
                {
                    story = new Aw.HeaderFooter(this.section.Document, type);
                    story.AppendChild(new Aw.Paragraph(this.section.Document));
                    this.section.AppendChild(story);
                }

                return new HeaderFooter(story);
            }
        }
    }

    /// <summary>A header or footer.</summary>
    public class HeaderFooter
    {
        internal HeaderFooter(Aw.HeaderFooter model)
        {
            this.Model = model;
        }

        internal Aw.HeaderFooter Model { get; private set; }

        /// <summary>The whole text of the header or footer.</summary>
        public Range Range
        {
            get { return new Range(this.Model); }
        }

        /// <summary>The drawing objects.</summary>
        public Shapes Shapes
        {
            get { return new Shapes(this.Model); }
        }
    }

    /// <summary>A range: here always a whole header or footer.</summary>
    public class Range
    {
        private readonly Aw.HeaderFooter story;

        internal Range(Aw.HeaderFooter story)
        {
            this.story = story;
        }

        /// <summary>The formatted text; setting it replaces the content by a copy of the given range's.</summary>
        public Range FormattedText
        {
            get { return this; }
            set
            {
                this.story.RemoveAllChildren();
                foreach (Aw.Node node in value.story.Children)
                {
                    this.story.AppendChild(node.Clone(true));
                }
            }
        }
    }

    /// <summary>The drawing objects of a header or footer.</summary>
    public class Shapes
    {
        private readonly Aw.HeaderFooter story;

        internal Shapes(Aw.HeaderFooter story)
        {
            this.story = story;
        }

        /// <summary>Adds the picture file, at its own size, anchored in the first paragraph.</summary>
        public Shape AddPicture(string FileName, object LinkToFile, object SaveWithDocument, object Left, object Top, object Width, object Height, object Anchor)
        {
            var shape = new Aw.Drawing.Shape(this.story.Document, Aw.Drawing.ShapeType.Image) { WrapType = Aw.Drawing.WrapType.None };
            shape.ImageData.ImageBytes = File.ReadAllBytes(FileName);
            var result = new Shape(shape);
            result.ScaleWidth(1f, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromTopLeft);
            result.ScaleHeight(1f, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromTopLeft);
            Aw.Paragraph paragraph = this.story.FirstParagraph;
            if (paragraph == null)
            {
                paragraph = new Aw.Paragraph(this.story.Document);
                this.story.AppendChild(paragraph);
            }

            paragraph.AppendChild(shape);
            return result;
        }
    }

    /// <summary>How text wraps around a shape.</summary>
    public class WrapFormat
    {
        private readonly Aw.Drawing.Shape shape;

        internal WrapFormat(Aw.Drawing.Shape shape)
        {
            this.shape = shape;
        }

        /// <summary>Free space left of the shape in points.</summary>
        public float DistanceLeft
        {
            get { return (float)this.shape.DistanceLeft; }
            set { this.shape.DistanceLeft = value; }
        }

        /// <summary>Free space above the shape in points.</summary>
        public float DistanceTop
        {
            get { return (float)this.shape.DistanceTop; }
            set { this.shape.DistanceTop = value; }
        }

        /// <summary>Whether shapes may overlap (-1 true).</summary>
        public int AllowOverlap
        {
            get { return this.shape.AllowOverlap ? -1 : 0; }
            set { this.shape.AllowOverlap = value != 0; }
        }
    }

    /// <summary>A drawing object.</summary>
    public class Shape
    {
        private readonly Aw.Drawing.Shape model;

        internal Shape(Aw.Drawing.Shape model)
        {
            this.model = model;
        }

        /// <summary>How text wraps around the shape.</summary>
        public WrapFormat WrapFormat
        {
            get { return new WrapFormat(this.model); }
        }

        /// <summary>The left edge in points.</summary>
        public float Left
        {
            get { return (float)this.model.Left; }
            set { this.model.Left = value; }
        }

        /// <summary>The top edge in points.</summary>
        public float Top
        {
            get { return (float)this.model.Top; }
            set { this.model.Top = value; }
        }

        /// <summary>Whether the anchor is locked (-1 true).</summary>
        public int LockAnchor { get; set; }

        /// <summary>What the horizontal position is measured from.</summary>
        public WdRelativeHorizontalPosition RelativeHorizontalPosition
        {
            get { return this.model.RelativeHorizontalPosition == Aw.Drawing.RelativeHorizontalPosition.Page ? WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage : WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin; }
            set { this.model.RelativeHorizontalPosition = value == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage ? Aw.Drawing.RelativeHorizontalPosition.Page : Aw.Drawing.RelativeHorizontalPosition.Margin; }
        }

        /// <summary>What the vertical position is measured from.</summary>
        public WdRelativeVerticalPosition RelativeVerticalPosition
        {
            get { return this.model.RelativeVerticalPosition == Aw.Drawing.RelativeVerticalPosition.Page ? WdRelativeVerticalPosition.wdRelativeVerticalPositionPage : WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin; }
            set { this.model.RelativeVerticalPosition = value == WdRelativeVerticalPosition.wdRelativeVerticalPositionPage ? Aw.Drawing.RelativeVerticalPosition.Page : Aw.Drawing.RelativeVerticalPosition.Margin; }
        }

        /// <summary>Moves the shape in the drawing order; behind text puts it behind.</summary>
        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            this.model.BehindText = ZOrderCmd == MsoZOrderCmd.msoSendBehindText || ZOrderCmd == MsoZOrderCmd.msoSendToBack;
        }

        /// <summary>Scales the height, relative to the picture's own size when <paramref name="RelativeToOriginalSize" /> is true.</summary>
        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale)
        {
            SizeF original = this.OriginalSize();
            this.model.Height = (RelativeToOriginalSize == MsoTriState.msoTrue ? original.Height : this.model.Height) * Factor;
        }

        /// <summary>Scales the width, relative to the picture's own size when <paramref name="RelativeToOriginalSize" /> is true.</summary>
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale)
        {
            SizeF original = this.OriginalSize();
            this.model.Width = (RelativeToOriginalSize == MsoTriState.msoTrue ? original.Width : this.model.Width) * Factor;
        }

        private SizeF OriginalSize()
        {
            using (System.Drawing.Image image = this.model.ImageData.ToImage())
            {
                return image == null ? SizeF.Empty : new SizeF(image.Width * 72f / image.HorizontalResolution, image.Height * 72f / image.VerticalResolution);
            }
        }
    }

    /// <summary>Find settings and state of a selection.</summary>
    public class Find
    {
        private readonly Selection selection;

        internal Find(Selection selection)
        {
            this.selection = selection;
        }

        /// <summary>The text searched; "^012" is a page or section break.</summary>
        public object Text { get; set; }

        public bool Forward { get; set; }

        public WdFindWrap Wrap { get; set; }

        public bool Format { get; set; }

        public bool MatchCase { get; set; }

        public bool MatchWholeWord { get; set; }

        public bool MatchWildcards { get; set; }

        /// <summary>Whether the last search found the text.</summary>
        public bool Found { get; private set; }

        /// <summary>Resets the format conditions.</summary>
        public void ClearFormatting()
        {
            this.Format = false;
        }

        /// <summary>Searches forward from the selection; the found text becomes the selection.</summary>
        public bool Execute()
        {
            string text = Convert.ToString(this.Text, System.Globalization.CultureInfo.InvariantCulture).Replace("^012", "\f");
            this.Found = this.selection.FindNext(text, this.MatchCase);
            return this.Found;
        }
    }

    /// <summary>The selection: a run and a character position in the body of the first section's document.</summary>
    public class Selection
    {
        private readonly Document document;
        private Aw.Run run;
        private int start;
        private int length;

        internal Selection(Document document)
        {
            this.document = document;
            this.Find = new Find(this);
        }

        /// <summary>The find settings.</summary>
        public Find Find { get; private set; }

        /// <summary>Moves to the start of the story.</summary>
        public int HomeKey(ref object Unit, ref object Extend)
        {
            this.run = null;
            this.start = 0;
            this.length = 0;
            return 0;
        }

        /// <summary>Deletes the selected text.</summary>
        public int Delete(ref object Unit, ref object Count)
        {
            if (this.run != null && this.length > 0)
            {
                this.run.Text = this.run.Text.Remove(this.start, this.length);
                this.length = 0;
            }

            return 1;
        }

        /// <summary>Inserts a break at the selection: a next-page section break splits the section there.</summary>
        public void InsertBreak(ref object Type)
        {
            if (this.run == null)
            {
                return;
            }

            Aw.Paragraph paragraph = this.run.ParentParagraph;
            var section = (Aw.Section)paragraph.GetAncestor(Aw.NodeType.Section);
            var next = (Aw.Section)section.Clone(false);
            var body = new Aw.Body(section.Document);
            next.AppendChild(body);
            foreach (Aw.HeaderFooter story in section.HeadersFooters)
            {
                next.AppendChild(story.Clone(true));
            }

            var tail = new Aw.Paragraph(section.Document);
            foreach (Aw.Node node in paragraph.Children.SkipWhile(n => n != this.run).Skip(1).ToList())
            {
                tail.AppendChild(node);
            }

            string rest = this.run.Text.Substring(this.start);
            this.run.Text = this.run.Text.Substring(0, this.start);
            if (rest.Length > 0)
            {
                tail.PrependChild(new Aw.Run(section.Document, rest));
            }

            body.AppendChild(tail);
            foreach (Aw.Node node in section.Body.Children.SkipWhile(n => n != paragraph).Skip(1).ToList())
            {
                body.AppendChild(node);
            }

            section.Document.InsertAfter(next, section);
            this.run = tail.FirstChild as Aw.Run;
            this.start = 0;
            this.length = 0;
        }

        /// <summary>Moves on past the selection.</summary>
        public int MoveDown(ref object Unit, ref object Count, ref object Extend)
        {
            this.start += this.length;
            this.length = 0;
            return 1;
        }

        internal bool FindNext(string text, bool matchCase)
        {
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            bool passed = this.run == null;
            foreach (Aw.Run candidate in this.document.Model.GetChildNodes(Aw.NodeType.Run, true).Cast<Aw.Run>())
            {
                int from = 0;
                if (!passed)
                {
                    if (candidate != this.run)
                    {
                        continue;
                    }

                    passed = true;
                    from = this.start + this.length;
                }

                int index = from <= candidate.Text.Length ? candidate.Text.IndexOf(text, from, comparison) : -1;
                if (index >= 0)
                {
                    this.run = candidate;
                    this.start = index;
                    this.length = text.Length;
                    return true;
                }
            }

            return false;
        }
    }
}
