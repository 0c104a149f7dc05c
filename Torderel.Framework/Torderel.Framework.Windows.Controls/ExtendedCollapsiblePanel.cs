using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A panel with a caption bar; a click on the caption collapses the panel to the bar (plus a remaining
    ///     height) or expands it to its panel height.
    /// </summary>
    public partial class ExtendedCollapsiblePanel : Panel
    {
        private const int CaptionHeight = 22;
        private ExtendedCollapsiblePanelState panelState = ExtendedCollapsiblePanelState.Expanded;
        private int panelHeight;
        private int collapsedRemainingPanelHeight;
        private string caption;
        private Font captionFont;

        /// <summary>
        ///     Creates an expanded panel.
        /// </summary>
        public ExtendedCollapsiblePanel()
        {
            this.CaptionGradient = new GradientColors(SystemColors.ControlLight, SystemColors.Control);
            this.PanelGradient = new GradientColors(SystemColors.Window, SystemColors.Window);
            this.TextColors = new TextColorPair(SystemColors.ControlText, SystemColors.ControlText);
            this.TextHighlightColors = new TextColorPair(SystemColors.HotTrack, SystemColors.HotTrack);
            this.ImageItems = new CollapsiblePanelImages();
            this.VertAlignment = StringAlignment.Center;
            this.Padding = new Padding(0, CaptionHeight, 0, 0);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        ///     Creates an expanded panel of the given height.
        /// </summary>
        /// <param name="expandedHeight">The height of the expanded panel, caption included.</param>
        public ExtendedCollapsiblePanel(int expandedHeight)
            : this()
        {
            this.PanelHeight = expandedHeight - CaptionHeight;
        }

        /// <summary>Raised after the panel collapsed.</summary>
        public event EventHandler Collapsed;

        /// <summary>Raised after the panel expanded.</summary>
        public event EventHandler Expanded;

        /// <summary>Raised when the panel's state changes.</summary>
        public event EventHandler PanelStateChange;

        /// <summary>Gets or sets the caption text.</summary>
        [DefaultValue(null)]
        public string Caption
        {
            get
            {
                return this.caption;
            }

            set
            {
                this.caption = value;
                this.Invalidate();
            }
        }

        /// <summary>Gets or sets the caption's font.</summary>
        public Font CaptionFont
        {
            get { return this.captionFont ?? this.Font; }
            set { this.captionFont = value; this.Invalidate(); }
        }

        /// <summary>Gets or sets the state; setting it collapses or expands the panel.</summary>
        public ExtendedCollapsiblePanelState PanelState
        {
            get
            {
                return this.panelState;
            }

            set
            {
                if (value == ExtendedCollapsiblePanelState.Stored || value == this.panelState)
                {
                    return;
                }

                if (this.panelState != ExtendedCollapsiblePanelState.Collapsed)
                {
                    this.panelHeight = this.Height - CaptionHeight;
                }

                this.panelState = value;
                this.ApplyState();
                EventHandler changed = this.PanelStateChange;
                if (changed != null)
                {
                    changed(this, EventArgs.Empty);
                }

                EventHandler handler = value == ExtendedCollapsiblePanelState.Collapsed ? this.Collapsed : this.Expanded;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets whether the panel is expanded.</summary>
        [Browsable(false)]
        public bool IsExpanded
        {
            get { return this.panelState != ExtendedCollapsiblePanelState.Collapsed; }
        }

        /// <summary>Gets or sets the height of the panel below the caption when expanded.</summary>
        public int PanelHeight
        {
            get
            {
                return this.panelState == ExtendedCollapsiblePanelState.Collapsed ? this.panelHeight : this.Height - CaptionHeight;
            }

            set
            {
                this.panelHeight = Math.Max(0, value);
                this.ApplyState();
            }
        }

        /// <summary>Gets the height of the whole panel when expanded.</summary>
        [Browsable(false)]
        public int ExpandedHeight
        {
            get { return CaptionHeight + this.PanelHeight; }
        }

        /// <summary>Gets or sets the height of the panel that stays visible when collapsed.</summary>
        public int CollapsedRemainingPanelHeight
        {
            get
            {
                return this.collapsedRemainingPanelHeight;
            }

            set
            {
                this.collapsedRemainingPanelHeight = value;
                this.ApplyState();
            }
        }

        /// <summary>Gets the area below the caption.</summary>
        [Browsable(false)]
        public Rectangle PanelRect
        {
            get { return new Rectangle(0, CaptionHeight, this.Width, Math.Max(0, this.Height - CaptionHeight)); }
        }

        /// <summary>Gets the colours of the caption's gradient.</summary>
        public GradientColors CaptionGradient { get; private set; }

        /// <summary>Gets the colours of the panel's gradient.</summary>
        public GradientColors PanelGradient { get; private set; }

        /// <summary>Gets the caption's text colours.</summary>
        public TextColorPair TextColors { get; private set; }

        /// <summary>Gets the caption's text colours under the mouse.</summary>
        public TextColorPair TextHighlightColors { get; private set; }

        /// <summary>Gets the images of the caption's expand and collapse button.</summary>
        public CollapsiblePanelImages ImageItems { get; private set; }

        /// <summary>Gets or sets the vertical alignment of the caption text.</summary>
        public StringAlignment VertAlignment { get; set; }

        /// <summary>Gets or sets the colour of the line under the caption.</summary>
        public Color CaptionUnderline { get; set; }

        /// <summary>Gets or sets the colour of the caption's outline.</summary>
        public Color CaptionOutlineColor { get; set; }

        /// <summary>Gets or sets the colour of the panel's outline.</summary>
        public Color OutlineColor { get; set; }

        /// <summary>Gets or sets the radius of the caption's corners.</summary>
        public int CurveRadius { get; set; }

        /// <summary>Gets or sets the look of the caption.</summary>
        public ExtendedCollapsiblePanelStyle PanelStyle { get; set; }

        /// <inheritdoc />
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < CaptionHeight)
            {
                this.PanelState = this.IsExpanded ? ExtendedCollapsiblePanelState.Collapsed : ExtendedCollapsiblePanelState.Expanded;
            }
        }

        /// <inheritdoc />
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var bar = new Rectangle(0, 0, this.Width, CaptionHeight);
            if (bar.Width <= 0)
            {
                return;
            }

            using (var brush = new LinearGradientBrush(bar, this.CaptionGradient.Start, this.CaptionGradient.End, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, bar);
            }

            using (var format = new StringFormat { LineAlignment = this.VertAlignment, Trimming = StringTrimming.EllipsisCharacter })
            using (var brush = new SolidBrush(this.TextColors.Foreground))
            {
                string sign = this.IsExpanded ? "\u25B4 " : "\u25BE ";
                e.Graphics.DrawString(sign + (this.caption ?? string.Empty), this.CaptionFont, brush, new RectangleF(4, 0, bar.Width - 8, CaptionHeight), format);
            }

            if (this.CaptionUnderline.A > 0)
            {
                using (var pen = new Pen(this.CaptionUnderline))
                {
                    e.Graphics.DrawLine(pen, 0, CaptionHeight - 1, bar.Width, CaptionHeight - 1);
                }
            }
        }

        private void ApplyState()
        {
            this.Height = this.panelState == ExtendedCollapsiblePanelState.Collapsed
                ? CaptionHeight + this.collapsedRemainingPanelHeight
                : CaptionHeight + this.panelHeight;
            this.Invalidate();
        }
    }

    /// <summary>
    ///     The start and end colour of a gradient.
    /// </summary>
    public class GradientColors
    {
        /// <summary>
        ///     Creates the colours.
        /// </summary>
        public GradientColors(Color start, Color end)
        {
            this.Start = start;
            this.End = end;
        }

        /// <summary>Gets or sets the start colour.</summary>
        public Color Start { get; set; }

        /// <summary>Gets or sets the end colour.</summary>
        public Color End { get; set; }
    }

    /// <summary>
    ///     The fore- and background colour of a text.
    /// </summary>
    public class TextColorPair
    {
        /// <summary>
        ///     Creates the colours.
        /// </summary>
        public TextColorPair(Color foreground, Color background)
        {
            this.Foreground = foreground;
            this.Background = background;
        }

        /// <summary>Gets or sets the text colour.</summary>
        public Color Foreground { get; set; }

        /// <summary>Gets or sets the background colour.</summary>
        public Color Background { get; set; }
    }

    /// <summary>
    ///     The images of a collapsible panel's button.
    /// </summary>
    public class CollapsiblePanelImages
    {
        /// <summary>Gets or sets the image set of the button (null: the panel draws an arrow).</summary>
        public object ExtendedImageSet { get; set; }
    }
}
