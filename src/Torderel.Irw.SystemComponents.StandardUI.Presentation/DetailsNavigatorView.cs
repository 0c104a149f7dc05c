namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Skinning;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Torderel.Irw.Windows.Forms.ViewBinding;

    #endregion

    /// <summary>
    /// View for the DetailsNavigator smart part.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Clean up is done by own method CleanUp.")]
    [TypeOptimizer]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigatorSmartPart")]
    public partial class DetailsNavigatorView : UserControlBase
    {
        /// <summary>
        /// Extended presentation manager service.
        /// </summary>
        private readonly IExtendedPresentationManager extendedPresentationManager;

        /// <summary>
        /// Skinning manager used to Incorporate the correct skins.
        /// </summary>
        private readonly ISkinningManager skinningManager;

        /// <summary>
        /// Saves the previous selected LinkLabel.
        /// </summary>
        private ExtendedLinkLabel previousSelectedLinkLabel;

        /// <summary>
        /// Used to scale width dependent
        /// </summary>
        private SizeF myScaleFactor = new SizeF(1, 1);

        /// <summary>
        /// Controller for DetailsNavigatorView.
        /// </summary>
        private DetailsNavigatorController controller;

        /// <summary>
        /// The key of the link label marked, because it should be focused
        /// </summary>
        private string llSelected = string.Empty;

        /// <summary>
        /// Initializes a new instance of the DetailsNavigatorView class.
        /// </summary>
        /// <param name="extendedPresentationManager">
        /// The extended presentation manager.
        /// </param>
        /// <param name="skinningManager">
        /// The skinning Manager.
        /// </param>
        [InjectionConstructor]
        public DetailsNavigatorView([ServiceDependency] IExtendedPresentationManager extendedPresentationManager, [ServiceDependency] ISkinningManager skinningManager)
        {
            Tracer.Information(TraceCategories.Default, "DetailsNavigatorView: ctor");

            this.InitializeComponent();

            this.extendedPresentationManager = extendedPresentationManager;
            this.skinningManager = skinningManager;
            // The random suffix gives each view instance its own workspace name, so several
            // navigators in one work item do not collide when their details workspace is looked up
            // by key.
            this.deckWorkspace1.Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigator" + Guid.NewGuid();
        }

        /// <summary>
        /// Gets or sets the controller for the DetailsNavigatorView.
        /// </summary>
        [CreateNew]
        public DetailsNavigatorController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                this.controller = value;
                // The controller must not be null here; the page item learns which workspace will
                // host the detail views only through this assignment.
                this.controller.PageItem.DetailsWorkspaceKey = this.deckWorkspace1.Name;
            }
        }

        /// <summary>
        /// Select the link label corresponding to requested detail perspective
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="eventArgs">
        /// The event arguments.
        /// </param>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectDetail", ThreadOption.UserInterface)]
        public void OnSelectDetail(object sender, DetailsNavigatorSelectedDetailEventArgs eventArgs)
        {
            Guard.ArgumentNotNull(eventArgs, "eventArgs");
            this.SelectLinkItem(eventArgs.DetailPresentationKey);
        }

        /// <summary>Sets the bounds of the control to the specified location and size.</summary>
        /// <param name="x">The new <see cref="P:System.Windows.Forms.Control.Left"></see> property value for the control.</param>
        /// <param name="y">The new <see cref="P:System.Windows.Forms.Control.Top"></see> property value for the control.</param>
        /// <param name="width">The new <see cref="P:System.Windows.Forms.Control.Width"></see> property value for the control.</param>
        /// <param name="height">The new <see cref="P:System.Windows.Forms.Control.Height"></see> property value for the control.</param>
        /// <param name="specified">A bitwise combination of the <see cref="T:System.Windows.Forms.BoundsSpecified"></see> values.</param>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // 13 and 6 are the designer's AutoScaleDimensions, so the factor is 1 at design font
            // size; at a 7.5 by 15 font the width factor is 1.25 and ScaleWidth(25) gives 31.
            myScaleFactor.Height = AutoScaleDimensions.Height / 13F;
            myScaleFactor.Width = AutoScaleDimensions.Width / 6F;

            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>
        /// Build and fill TableLayoutPanel with Links
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void DetailsNavigatorViewLoad(object sender, EventArgs e)
        {
            // Removing before adding keeps a single subscription if Load runs more than once;
            // Dispose removes it again.
            this.Controller.PageItem.DisplayTypeChanged -= this.ControllerDisplayTypeChanged;
            this.Controller.PageItem.DisplayTypeChanged += this.ControllerDisplayTypeChanged;

            this.extendedSplitContainer1.Panel1.AutoScroll = true;

            // resize SplitContainer
            this.ResizeSplitContainer();

            // The table is rebuilt from scratch on every load, so styles and controls from a
            // previous load must be cleared first.
            int rowCount = 0;
            this.tableLayoutPanel1.RowStyles.Clear();
            this.tableLayoutPanel1.ColumnStyles.Clear();
            this.tableLayoutPanel1.Controls.Clear();

            // Measured after the clear, so the table has no labels yet and this yields the 70-unit
            // minimum plus 25 margin, e.g. 95 at scale 1.
            int width = this.RecalculateListViewWidth();
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, width));

            foreach (var item in this.controller.PresentationDictionary)
            {
                var workspacePresentation = this.extendedPresentationManager.GetPresentation(item.Value.PresentationKey, item.Value.ResourceDataHandlerKey, this.WorkItem);
                // A presentation without text falls back to its key, so every dictionary entry
                // normally produces a link.
                if (string.IsNullOrEmpty(workspacePresentation.Text))
                {
                    workspacePresentation.Text = item.Value.PresentationKey;
                }

                if (!string.IsNullOrEmpty(workspacePresentation.Text))
                {
                    var llView = new ExtendedLinkLabel();
                    llView.Height = 10;
                    llView.Margin = new Padding(0);
                    llView.Text = workspacePresentation.Text;
                    // The 25 units subtracted here match the margin RecalculateListViewWidth adds
                    // to the column width.
                    llView.Width = width - this.ScaleWidth(25);
                    llView.LinkClicked += this.LlLinkClicked;
                    // The tag carries the presentation key; SelectLinkItem(string) matches on it
                    // and the controller receives it on selection.
                    llView.Tag = workspacePresentation.Key;
                    llView.UseDefaultImageContent = true;

                    this.skinningManager.ApplySkin(llView);

                    this.tableLayoutPanel1.Controls.Add(llView, 0, rowCount);
                    this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                    rowCount++;
                }
            }

            // Measured again now that the labels exist, so the column fits the longest text.
            width = this.RecalculateListViewWidth();
            this.tableLayoutPanel1.ColumnStyles[0].Width = width;
            foreach (Control llCurrent in this.tableLayoutPanel1.Controls)
            {
                llCurrent.Width = width - this.ScaleWidth(25);
            }

            // A final 1-pixel row absorbs leftover space so the auto-sized link rows stay compact.
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            // Counts every dictionary entry plus the filler row, even entries that produced no
            // link; the height calculation subtracts one for the filler row.
            this.tableLayoutPanel1.RowCount = this.controller.PresentationDictionary.Count + 1;

            // The first link is selected by default, which also reports it to the controller; with
            // no links nothing is selected.
            if (this.tableLayoutPanel1.Controls.Count > 0)
            {
                this.SelectLinkItem(this.tableLayoutPanel1.Controls[0]);
            }

            // resize SplitContainer
            this.ResizeSplitContainer();
        }

        /// <summary>
        /// scales the width dependent on the size of the font
        /// </summary>
        /// <param name="width">width, that should be scaled</param>
        /// <returns>scaled width</returns>
        private int ScaleWidth(float width)
        {
            return (int)Math.Round(width * this.myScaleFactor.Width);
        }

        /// <summary>
        /// scales the height dependent on the size of the font
        /// </summary>
        /// <param name="height">height, that should be scaled</param>
        /// <returns>scaled height</returns>
        private int ScaleHeight(float height)
        {
            return (int)Math.Round(height * this.myScaleFactor.Height);
        }

        /// <summary>
        /// Get the ExtendedLinkLabel corresponding to the key and calls SelectLinkItem
        /// </summary>
        /// <param name="key">show key of control to select</param>
        private void SelectLinkItem(string key)
        {
            foreach (Control c in this.tableLayoutPanel1.Controls)
            {
                // Every control in the table must have a non-null tag; all matching labels are
                // selected in turn, so with duplicate keys the last one stays active.
                if (c.Tag.ToString() == key)
                {
                    this.SelectLinkItem(c);
                }
            }
        }

        /// <summary>
        /// Shows the ExtendedLinkLabel with a bold FontStyle.
        /// Reset the FontStyle of the previous selected link label.
        /// </summary>
        /// <param name="ctrl">link item to select</param>
        private void SelectLinkItem(Control ctrl)
        {
            // Non-link controls and null are ignored, so a click from any other sender does
            // nothing.
            var llSelectedLink = ctrl as ExtendedLinkLabel;
            if (llSelectedLink != null)
            {
                // Reset of the focus of the previousSelectedLinkLabel
                if (this.previousSelectedLinkLabel != null)
                {
                    this.previousSelectedLinkLabel.Activated = false;
                }

                // Set the focus to the selected ExtendedLinkLabel
                llSelectedLink.Activated = true;
                this.previousSelectedLinkLabel = llSelectedLink;
                this.llSelected = ctrl.Tag.ToString();
                // The controller is notified on every selection, including reselecting the already
                // active link.
                this.Controller.OnItemSelected(this.llSelected);

                // Set the choosen link label in bold font
                foreach (ExtendedLinkLabel llCurrent in this.tableLayoutPanel1.Controls)
                {
                    if (llCurrent == llSelectedLink)
                    {
                        llCurrent.TextContentFont = new Font(llCurrent.TextContentFont, llCurrent.TextContentFont.Style | FontStyle.Bold);
                    }
                    else
                    {
                        llCurrent.TextContentFont = new Font(llCurrent.TextContentFont, llCurrent.TextContentFont.Style & ~FontStyle.Bold);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for DisplayTypeChanged, resizes Splitcontainer
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="e">
        /// Empty event argument.
        /// </param>
        private void ControllerDisplayTypeChanged(object sender, EventArgs e)
        {
            this.ResizeSplitContainer();
        }

        /// <summary>
        /// Set focus to the ExtendedLinkLabel
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="e">
        /// Empty event arguments.
        /// </param>
        private void LlLinkClicked(object sender, EventArgs e)
        {
            this.SelectLinkItem(sender as Control);
        }

        /// <summary>
        /// Get the height of the link label list
        /// </summary>
        /// <returns>
        /// The height of the link label list.
        /// </returns>
        private int RecalculateListViewHeight()
        {
            var rowHeight = 0;
            if (this.tableLayoutPanel1.Controls.Count > 0)
            {
                // All rows are assumed to share the first label's height.
                rowHeight = this.tableLayoutPanel1.Controls[0].Bounds.Height;
            }

            // One is subtracted for the filler row; e.g. four rows of 13 pixels give 3 * 13 = 39,
            // but never less than 20 scaled units.
            var height = (this.tableLayoutPanel1.RowCount - 1) * rowHeight;
            if (height < this.ScaleHeight(20))
            {
                height = this.ScaleHeight(20);
            }

            return height;
        }

        /// <summary>
        /// Get the length of the longest label text
        /// </summary>
        /// <returns>
        /// The length of the longest label text.
        /// </returns>
        private int RecalculateListViewWidth()
        {
            int colWidth = 0;
            int currentWidth;

            foreach (ExtendedLinkLabel control in this.tableLayoutPanel1.Controls)
            {
                currentWidth = 0;

                if (control.Text.Length > 0)
                {
                    // Measured in bold because the selected link is drawn bold and must still fit.
                    using (var font = new Font(control.Font, FontStyle.Bold))
                    {
                        currentWidth = this.GetStringWidth(control.Text, font);
                    }
                }

                if (colWidth < currentWidth)
                {
                    colWidth = currentWidth;
                }
            }

            // With a scale of 1, a longest text of 40 gives max(40, 70) + 25 = 95.
            if (colWidth < this.ScaleWidth(70))
            {
                colWidth = this.ScaleWidth(70);
            }

            return colWidth + this.ScaleWidth(25);
        }

        /// <summary>
        /// Get the size of the string depending on its length according to the given font.
        /// </summary>
        /// <param name="s">String</param>
        /// <param name="f">Font</param>
        /// <returns>Size of string</returns>
        private int GetStringWidth(string s, Font f)
        {
            var g = this.tableLayoutPanel1.CreateGraphics();
            // The MeasureTrailingSpaces range measurement is used instead of plain MeasureString,
            // which pads the result.
            var sizeF = Convert.ToInt32(MeasureStringLength(s, f, g));
            g.Dispose();
            return sizeF;
        }

        /// <summary>
        /// Measure the width of the string - because if padding, leading or trailing blank, Font.Measure takes the Leading blank
        /// as first character
        /// </summary>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <param name="font">
        /// The font.
        /// </param>
        /// <param name="g">
        /// The Graphics object of the device, on which the text is being painted.
        /// </param>
        /// <returns>
        /// The string length.
        /// </returns>
        private static float MeasureStringLength(string text, Font font, Graphics g)
        {
            RectangleF rect = new RectangleF(new PointF(0, 0), g.MeasureString(text, font));
            float width;
            using (var format = new StringFormat())
            {
                format.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
                format.SetMeasurableCharacterRanges(new[] { new CharacterRange(0, text.Length) });

                // Calculating the bounds of the text by text length
                Region[] bounds = g.MeasureCharacterRanges(text, font, rect, format);

                // Get the length of the text
                rect = bounds[0].GetBounds(g);
                width = rect.Width;
            }

            return width;
        }

        /// <summary>
        /// Resizes SplitContainer.
        /// </summary>
        private void ResizeSplitContainer()
        {
            try
            {
                // Top places the links above the content, so the split distance is a height;
                // otherwise the links sit to the left and it is a width.
                if (this.Controller.PageItem.DisplayType == DisplayType.Top)
                {
                    this.extendedSplitContainer1.Orientation = Orientation.Horizontal;

                    // AOC if fixed panel is set to panel1
                    this.extendedSplitContainer1.IsSplitterFixed = false;

                    // avoid setting or showing the splitter for small forms
                    this.extendedSplitContainer1.SplitterDistance = this.RecalculateListViewHeight() + this.ScaleHeight(9);
                }
                else
                {
                    this.extendedSplitContainer1.Orientation = Orientation.Vertical;

                    // AOC if fixed panel is set to panel1
                    this.extendedSplitContainer1.IsSplitterFixed = false;

                    // avoid setting or showing the splitter for small forms
                    this.extendedSplitContainer1.SplitterDistance = this.RecalculateListViewWidth() + this.ScaleWidth(9);
                }

                // If recalculated width differs, previous call may have cut the length
                // => resize width again
                this.tableLayoutPanel1.Height = this.RecalculateListViewHeight();
                // Heights and widths are set after the splitter move, because that move may have
                // shrunk the table.
                this.tableLayoutPanel1.Width = this.RecalculateListViewWidth();
            }
            catch (InvalidOperationException ex)
            {
                // SplitterDistance throws InvalidOperationException when it does not fit the
                // current size, e.g. on small forms; the layout is left as it is and the error is
                // only traced.
                Torderel.Framework.Diagnostics.RealTimeTracing.TraceEvent.TraceError(ex);
            }
        }
    }
}
