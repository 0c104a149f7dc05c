// Stands in for Aspose.Words.Drawing (the Aspose document library's drawing objects): shapes (images, lines,
// rectangles, text boxes) with their position, size, stroke and image data.
using System;
using System.Drawing;
using System.IO;

namespace Aspose.Words.Drawing
{
    /// <summary>The kinds of shapes.</summary>
    public enum ShapeType
    {
        Image = 75,
        Rectangle = 1,
        Line = 20,
        StraightConnector1 = 32,
        TextBox = 202
    }

    /// <summary>How text wraps around a shape.</summary>
    public enum WrapType
    {
        None = 0,
        Inline = 1,
        TopBottom = 2,
        Square = 3
    }

    /// <summary>What a shape's horizontal position is measured from.</summary>
    public enum RelativeHorizontalPosition
    {
        Margin = 0,
        Page = 1,
        Column = 2,
        Character = 3
    }

    /// <summary>What a shape's vertical position is measured from.</summary>
    public enum RelativeVerticalPosition
    {
        Margin = 0,
        Page = 1,
        Paragraph = 2,
        Line = 3
    }

    /// <summary>How a shape is flipped.</summary>
    [Flags]
    public enum FlipOrientation
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = 3
    }

    /// <summary>Horizontal alignment of a shape.</summary>
    public enum HorizontalAlignment
    {
        None = 0,
        Left = 1,
        Center = 2,
        Right = 3
    }

    /// <summary>Vertical alignment of a shape.</summary>
    public enum VerticalAlignment
    {
        None = 0,
        Top = 1,
        Center = 2,
        Bottom = 3
    }

    /// <summary>How text wraps in a text box.</summary>
    public enum TextBoxWrapMode
    {
        Square = 0,
        None = 1
    }

    /// <summary>Line dash styles.</summary>
    public enum DashStyle
    {
        Solid = 0,
        ShortDash = 1,
        ShortDot = 2,
        ShortDashDot = 3,
        ShortDashDotDot = 4,
        Dot = 5,
        Dash = 6,
        LongDash = 7,
        DashDot = 8,
        LongDashDot = 9,
        LongDashDotDot = 10,
        DashDotDot = 11,
        Custom = 12
    }

    /// <summary>The image of a picture shape.</summary>
    public class ImageData
    {
        /// <summary>The image file bytes, null when the shape has no image.</summary>
        public byte[] ImageBytes { get; set; }

        /// <summary>Whether there is an image.</summary>
        public bool HasImage
        {
            get { return this.ImageBytes != null && this.ImageBytes.Length > 0; }
        }

        /// <summary>The image file bytes.</summary>
        public byte[] ToByteArray()
        {
            return this.ImageBytes;
        }

        /// <summary>Sets the image.</summary>
        public void SetImage(Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                this.ImageBytes = stream.ToArray();
            }
        }

        /// <summary>Sets the image from a file or stream of image bytes.</summary>
        public void SetImage(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            this.ImageBytes = buffer.ToArray();
        }

        /// <summary>The image, null when there is none.</summary>
        public Image ToImage()
        {
            return this.HasImage ? Image.FromStream(new MemoryStream(this.ImageBytes)) : null;
        }
    }

    /// <summary>The outline of a shape.</summary>
    public class Stroke
    {
        /// <summary>Whether the outline is drawn.</summary>
        public bool On { get; set; }

        /// <summary>The dash style.</summary>
        public DashStyle DashStyle { get; set; }
    }

    /// <summary>The text frame of a text box shape.</summary>
    public class TextBox
    {
        /// <summary>How text wraps in the box.</summary>
        public TextBoxWrapMode TextBoxWrapMode { get; set; }

        /// <summary>The inner bottom margin in points.</summary>
        public double InternalMarginBottom { get; set; }

        /// <summary>The inner top margin in points.</summary>
        public double InternalMarginTop { get; set; }

        /// <summary>The inner left margin in points.</summary>
        public double InternalMarginLeft { get; set; }

        /// <summary>The inner right margin in points.</summary>
        public double InternalMarginRight { get; set; }
    }

    /// <summary>A shape: an image, line, rectangle or text box; a text box holds paragraphs.</summary>
    public class Shape : CompositeNode
    {
        private ImageData imageData = new ImageData();
        private Stroke stroke = new Stroke { On = true };
        private TextBox textBox = new TextBox();

        /// <summary>Makes a shape of the kind.</summary>
        public Shape(DocumentBase doc, ShapeType shapeType)
        {
            this.ownerDocument = doc;
            this.ShapeType = shapeType;
            this.StrokeColor = Color.Black;
            this.StrokeWeight = 0.75;
            this.Stroked = shapeType != ShapeType.Image;
            this.WrapType = WrapType.Inline;
        }

        /// <inheritdoc />
        public override NodeType NodeType
        {
            get { return NodeType.Shape; }
        }

        /// <summary>The kind of shape.</summary>
        public ShapeType ShapeType { get; private set; }

        /// <summary>The left edge in points.</summary>
        public double Left { get; set; }

        /// <summary>The top edge in points.</summary>
        public double Top { get; set; }

        /// <summary>The width in points.</summary>
        public double Width { get; set; }

        /// <summary>The height in points.</summary>
        public double Height { get; set; }

        /// <summary>The position and size in points.</summary>
        public RectangleF Bounds
        {
            get { return new RectangleF((float)this.Left, (float)this.Top, (float)this.Width, (float)this.Height); }
            set
            {
                this.Left = value.Left;
                this.Top = value.Top;
                this.Width = value.Width;
                this.Height = value.Height;
            }
        }

        /// <summary>The position and size on the page in points (the bounds of a shape placed relative to the page).</summary>
        public RectangleF BoundsInPoints
        {
            get { return this.Bounds; }
        }

        /// <summary>The first paragraph of a text box shape, null if it has none.</summary>
        public Paragraph FirstParagraph
        {
            get { return (Paragraph)this.GetChild(NodeType.Paragraph, 0, true); }
        }

        /// <summary>Space kept free below the shape, in points.</summary>
        public double DistanceBottom { get; set; }

        /// <summary>Space kept free above the shape, in points.</summary>
        public double DistanceTop { get; set; }

        /// <summary>Space kept free left of the shape, in points.</summary>
        public double DistanceLeft { get; set; }

        /// <summary>Space kept free right of the shape, in points.</summary>
        public double DistanceRight { get; set; }

        /// <summary>Whether other shapes may overlap this one.</summary>
        public bool AllowOverlap { get; set; }

        /// <summary>Whether the shape is filled.</summary>
        public bool Filled { get; set; }

        /// <summary>How text wraps around the shape.</summary>
        public WrapType WrapType { get; set; }

        /// <summary>What the horizontal position is measured from.</summary>
        public RelativeHorizontalPosition RelativeHorizontalPosition { get; set; }

        /// <summary>What the vertical position is measured from.</summary>
        public RelativeVerticalPosition RelativeVerticalPosition { get; set; }

        /// <summary>How the shape is flipped.</summary>
        public FlipOrientation FlipOrientation { get; set; }

        /// <summary>The horizontal alignment.</summary>
        public HorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>The vertical alignment.</summary>
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>The drawing order; higher is in front.</summary>
        public int ZOrder { get; set; }

        /// <summary>Whether the shape lies behind the text.</summary>
        public bool BehindText { get; set; }

        /// <summary>Whether the outline is drawn.</summary>
        public bool Stroked { get; set; }

        /// <summary>The outline colour.</summary>
        public Color StrokeColor { get; set; }

        /// <summary>The outline width in points.</summary>
        public double StrokeWeight { get; set; }

        /// <summary>The fill colour.</summary>
        public Color FillColor { get; set; }

        /// <summary>Whether the shape is an image.</summary>
        public bool IsImage
        {
            get { return this.ShapeType == ShapeType.Image; }
        }

        /// <summary>Whether the shape has an image.</summary>
        public bool HasImage
        {
            get { return this.imageData.HasImage; }
        }

        /// <summary>The image.</summary>
        public ImageData ImageData
        {
            get { return this.imageData; }
        }

        /// <summary>The outline.</summary>
        public Stroke Stroke
        {
            get { return this.stroke; }
        }

        /// <summary>The text frame.</summary>
        public TextBox TextBox
        {
            get { return this.textBox; }
        }

        internal override void CopyOwnedParts()
        {
            this.imageData = new ImageData { ImageBytes = this.imageData.ImageBytes };
            this.stroke = new Stroke { On = this.stroke.On, DashStyle = this.stroke.DashStyle };
            this.textBox = new TextBox { TextBoxWrapMode = this.textBox.TextBoxWrapMode };
        }
    }
}
