/*
 * A borderless progress window, centered on the screen, with a main and a secondary status line,
 * two progress bars, an optional wait symbol and an optional cancel button. The constructor
 * records the form size before and after the font change, along with the text box sizes. From
 * those baselines, CalculateSize rebuilds the form height and width whenever a layout property
 * changes, and HideControlsAndCalculatePositions moves and shows or hides controls once at Load.
 * Text, title and step setters do nothing once the form has closed, and they force a repaint only
 * after Shown has fired. OnFormClosing cancels every close not started by CloseForm, turning it
 * into Canceling, Canceled and IsCanceled; CloseForm closes and disposes the form from any thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel.Misc;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using System.Reflection;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// Implements the waitform.
    /// </summary>
    internal sealed partial class WaitForm : Form
    {
        /// <summary>
        /// Horizontal gap in pixels between the wait symbol's right edge and the status text.
        /// CalculateSize also subtracts it when it narrows centered status text.
        /// </summary>
        private const int IdentStatusTextFromWaitSymbol = 3;

        /// <summary>
        /// Set only by CloseForm, right before it calls Close. OnFormClosing lets a close through
        /// only when this is true, so the cancel button, Alt+F4 or the control box all become a
        /// cancel request instead.
        /// </summary>
        private bool closeRequested;
        /// <summary>
        /// Form size after construction and font scaling. CalculateSize resets the form to this
        /// size first, so repeated calls never pile up height or width changes.
        /// </summary>
        private readonly Size initialSize;
        /// <summary>
        /// Designer location of the symbol, kept so that vertical centering in CalculateSize always
        /// offsets from the same origin.
        /// </summary>
        private readonly Point initialWaitSymbolLocation;

        /// <summary>
        /// Fixed at construction; the parameterless constructor leaves it true. It decides whether
        /// a close attempt becomes a cancel, and whether the button, its row and the control box
        /// appear.
        /// </summary>
        private readonly bool showCancelButton = true;
        private bool showWaitSymbol = true;
        /// <summary>
        /// Defaults to false, so the secondary text row is left out of the height until a caller
        /// turns it on.
        /// </summary>
        private bool showSubProgressText;
        /// <summary>
        /// Any value other than Blocks, Indeterminate or Continuous removes the main bar's row from
        /// the height, and Hidden also hides the bar at Load.
        /// </summary>
        private readonly ProgressStyle progressStyle;
        /// <summary>
        /// Set in OnFormClosed. After that, the text, title and step setters and RefreshUI do
        /// nothing.
        /// </summary>
        private bool isClosed;
        /// <summary>
        /// Set by the Shown handler. Setters call Update only after that point, while the form is
        /// actually on screen.
        /// </summary>
        private bool isShown;

        /// <summary>
        /// Text box sizes after font scaling. Growth beyond these sizes is added to the form and
        /// pushes the controls below downward.
        /// </summary>
        private Size statusTextInitialSize;
        private Size subStatusTextInitialSize;
        /// <summary>
        /// Form size before and after the constructor sets the font. CalculateScaleSize uses their
        /// ratio to convert sizes that callers give in unscaled pixels.
        /// </summary>
        private Size unscaledFormSize;
        private Size scaledFormSize;
        /// <summary>
        /// Work item whose Terminated event is detached in Dispose; null when the form is built
        /// without one.
        /// </summary>
        private UIWorkItem parentWorkItem;
        /// <summary>
        /// Starts at the enum's default value. Any value other than Blocks, Indeterminate or
        /// Continuous removes the secondary bar's row from the height, and Hidden also hides it at
        /// Load.
        /// </summary>
        private ProgressStyle subProgressStyle;

        #region Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="WaitForm"/> class.
        /// </summary>
        public WaitForm()
        {
            // Builds the controls and texts only. The size baselines keep their default values, no
            // symbol image is loaded and CalculateSize is not run.
            this.InitializeComponent();
            this.DisableContextMenus();
            this.InitResources();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitForm"/> class.
        /// </summary>
        /// <param name="parentWorkItem">The parent work item.</param>
        /// <param name="showCancelButton">if set to <c>true</c> [show cancel button].</param>
        /// <param name="progressStyle">The progress style.</param>
        public WaitForm(UIWorkItem parentWorkItem, bool showCancelButton, ProgressStyle progressStyle)
        {
            this.parentWorkItem = parentWorkItem;
            this.showCancelButton = showCancelButton;
            this.progressStyle = progressStyle;

            this.InitializeComponent();
            this.DisableContextMenus();
            this.InitResources();

            // Read before the font is changed, so the scale ratio compares the designer size with
            // the size after AutoScaleMode.Font has reacted to the new font.
            this.unscaledFormSize = this.Size;
            this.Font = FontScaling.DefaultFont;

            if (this.parentWorkItem != null)
            {
                // The symbol gets its image only when a parent work item is given; a null stream
                // leaves the picture box empty. The stream is not disposed, because
                // Image.FromStream needs its stream open for as long as the image is used.
                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Torderel.Irw.SystemComponents.StandardUI.Presentation.Resources.Feedback.ModalDialogWorking_Image.gif");
                if (stream != null)
                {
                    this.pictureBoxWaitSymbol.Image = Image.FromStream(stream);
                }
            }


            // If no scaling happened, this equals unscaledFormSize, and CalculateScaleSize then
            // returns sizes unchanged.
            this.scaledFormSize = this.Size;
            this.statusTextInitialSize = this.textBoxStatusText.Size;
            this.subStatusTextInitialSize = this.textBoxSubStatusText.Size;

            // All baselines are taken after scaling and before CalculateSize, so later calls
            // measure growth against the scaled designer layout.
            this.initialSize = this.Size;
            this.initialWaitSymbolLocation = this.pictureBoxWaitSymbol.Location;

            // Runs once so the size already reflects progressStyle, the cancel button and the
            // hidden sub text before any property is set.
            this.CalculateSize();
        }

        private void InitResources()
        {
            // Both status lines start with the same wait message until StatusText or SubStatusText
            // overwrites them.
            this.buttonCancel.Text = Properties.Resources.Cancel;
            this.textBoxSubStatusText.Text = Properties.Resources.WaitFormPleaseWait;
            this.textBoxStatusText.Text = Properties.Resources.WaitFormPleaseWait;
            this.Text = Properties.Resources.Progress;
        }

        private void DisableContextMenus()
        {
            // Both read-only text boxes share one empty ContextMenu in place of the default edit
            // menu, so right-clicking them shows nothing.
            var menu = new ContextMenu();
            this.textBoxStatusText.ContextMenu = menu;
            this.textBoxSubStatusText.ContextMenu = menu;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Detaching from the parent's Terminated event stops the work item from referencing
            // this form. Clearing the field makes a later Dispose call skip this block.
            if(disposing && !IsDisposed && parentWorkItem != null)
            {
                this.parentWorkItem.Terminated -= this.OnParentWorkItemTerminated;
                this.parentWorkItem = null;
            }

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Events for parent form

        /// <summary>
        /// Occurs before the form is closed.
        /// </summary>
        public event CancelEventHandler Canceling;

        /// <summary>
        /// Occurs after the form is closed.
        /// </summary>
        public event EventHandler Canceled;
        #endregion

        #region Protected Methods

        /// <summary>
        /// OnFormClosing
        /// </summary>
        /// <param name="e"><see cref="FormClosingEventArgs"/></param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The order of checks matters: a close from CloseForm must pass the first check, and a
            // user close after an accepted cancel must be swallowed before Canceling could be
            // raised again.
            Guard.ArgumentNotNull(e, "e");

            // After an accepted cancel, further user close attempts are blocked silently; only
            // CloseForm gets through.
            if (this.IsCanceled && !closeRequested)
            {
                e.Cancel = true;
                return;
            }

            if (!this.closeRequested)
            {
                // Without a cancel button, the user cannot close the form at all.
                if (!this.showCancelButton)
                {
                    e.Cancel = true;
                }
                else
                {
                    // Canceling handlers get their own argument, starting at false. Any handler
                    // can veto the cancel by setting Cancel to true.
                    var e1 = new CancelEventArgs(false);
                    // The finally block applies the outcome even if a Canceling handler throws. If
                    // it throws before setting Cancel, the cancel branch runs and raises Canceled,
                    // and then the exception propagates.
                    try
                    {
                        if (this.Canceling != null)
                        {
                            this.Canceling(this, e1);
                        }
                    }
                    finally
                    {
                        if (e1.Cancel)
                        {
                            // Vetoed: the form stays open, IsCanceled stays false and the cancel
                            // button stays enabled.
                            e.Cancel = true;
                        }
                        else
                        {
                            // The window still stays open. The cancel only sets IsCanceled, shows
                            // the cancel text and notifies listeners; the form goes away only
                            // through CloseForm.
                            e.Cancel = true;
                            this.IsCanceled = true;

                            // The cancel message goes on the upper visible line. When both lines
                            // are visible, the secondary line is cleared so only the message
                            // remains.
                            if (this.textBoxStatusText.Visible && this.textBoxSubStatusText.Visible)
                            {
                                this.textBoxStatusText.Text = Properties.Resources.WaitFormCancelText;
                                this.textBoxSubStatusText.Text = String.Empty;
                            }
                            else if (this.textBoxStatusText.Visible)
                            {
                                this.textBoxStatusText.Text = Properties.Resources.WaitFormCancelText;
                            }
                            else if (this.textBoxSubStatusText.Visible)
                            {
                                this.textBoxSubStatusText.Text = Properties.Resources.WaitFormCancelText;
                            }

                            RefreshUI();

                            // The disabled button blocks another click; any later close attempt is
                            // caught by the IsCanceled check above.
                            this.buttonCancel.Enabled = false;

                            if (this.Canceled != null)
                            {
                                this.Canceled(this, EventArgs.Empty);
                            }
                        }
                    }
                }
            }

            // A close started by CloseForm always proceeds and overrides any cancel flag already
            // set in e. base.OnFormClosing then raises FormClosing for outside handlers.
            if (this.closeRequested)
            {
                e.Cancel = false;
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// OnFormClosed
        /// </summary>
        /// <param name="e"><see cref="FormClosedEventArgs"/></param>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Marks the form closed before the base raises FormClosed, so handlers already see
            // IsClosed as true.
            this.isClosed = true;

            base.OnFormClosed(e);
        }

        /// <summary>
        /// OnActivated
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/></param>
        protected override void OnActivated(EventArgs e)
        {
            // Repaints the symbol each time the window is activated.
            if (this.showWaitSymbol)
            {
                this.pictureBoxWaitSymbol.Invalidate();
            }

            base.OnActivated(e);
        }

        /// <summary>
        /// Scales a size given for the unscaled layout by the ratio of scaled to unscaled form
        /// size, truncating the result. Example: unscaled 376×158 and scaled 564×237 give a factor
        /// of 1.5 both ways, so 353×20 becomes 529×30 (529.5 truncated). When the two sizes match,
        /// including both being empty after the parameterless constructor, the input is returned
        /// unchanged and no division happens.
        /// </summary>
        private Size CalculateScaleSize(Size currentSize)
        {
            if (this.unscaledFormSize.Height != this.scaledFormSize.Height ||
                this.unscaledFormSize.Width != this.scaledFormSize.Width)
            {
                double heightFactor = (double)this.scaledFormSize.Height / this.unscaledFormSize.Height;
                double widthFactor = (double)this.scaledFormSize.Width / this.unscaledFormSize.Width;

                return new Size((int)(currentSize.Width * widthFactor), (int)(currentSize.Height * heightFactor));
            }

            return currentSize;
        }

        /// <summary>
        /// Calculates the size.
        /// </summary>
        private void CalculateSize()
        {
            // Starting from initialSize every time makes the result depend only on the current
            // settings, not on earlier calls.
            this.Size = this.initialSize;

            int height = this.Size.Height;
            int width = this.Size.Width;

            // A taller status text adds its extra height; for example, raising it from 20 to 60
            // adds 40.
            if (this.textBoxStatusText.Size.Height != this.statusTextInitialSize.Height)
            {
                height -= this.statusTextInitialSize.Height;
                height += this.textBoxStatusText.Size.Height;
            }

            // The three known styles set the bar style and keep its row. Any other value, such as
            // Hidden, removes the bar height and the gap above it: with the designer coordinates,
            // 21 + (44 − 38) = 27 pixels.
            switch (this.progressStyle)
            {
                case ProgressStyle.Blocks:
                    {
                        this.progressBar.Style = ProgressBarStyle.Blocks;
                        break;
                    }
                case ProgressStyle.Indeterminate:
                    {
                        this.progressBar.Style = ProgressBarStyle.Marquee;
                        break;
                    }
                case ProgressStyle.Continuous:
                    {
                        this.progressBar.Style = ProgressBarStyle.Continuous;
                        break;
                    }
                default:
                    {
                        height -= this.panelProgressBar.Top - this.textBoxStatusText.Bottom;
                        height -= this.panelProgressBar.Height;
                        break;
                    }
            }

            // When the sub text is off, its height and the gap below it are removed. The gap above
            // it goes only when the sub bar is hidden too. With the designer coordinates that is
            // 20 + 3, plus 8 more when the sub bar is hidden.
            if (!this.showSubProgressText)
            {
                if (this.subProgressStyle == ProgressStyle.Hidden)
                {
                    height -= this.textBoxSubStatusText.Top - this.panelProgressBar.Bottom;
                }
                height -= this.textBoxSubStatusText.Height;
                height -= this.panelProgressBarSub.Top - this.textBoxSubStatusText.Bottom;
            }
            else
            {
                if (this.textBoxSubStatusText.Size.Height != this.subStatusTextInitialSize.Height)
                {
                    height -= this.subStatusTextInitialSize.Height;
                    height += this.textBoxSubStatusText.Size.Height;
                }
            }

            // Only widening counts. The form grows by the larger of the two text width gains, and
            // the sub text counts only while shown. A status text 453 wide against a 353 baseline
            // widens the form by 100; a narrower text leaves the width alone.
            int statusTextWidthDiff = this.textBoxStatusText.Width - this.statusTextInitialSize.Width;
            int subStatusTextWidthDiff = 0;

            if (this.showSubProgressText)
            {
                subStatusTextWidthDiff =
                    this.textBoxSubStatusText.Width - this.subStatusTextInitialSize.Width;
            }

            int widthDiff;

            if (statusTextWidthDiff > subStatusTextWidthDiff)
            {
                widthDiff = statusTextWidthDiff;
            }
            else
            {
                widthDiff = subStatusTextWidthDiff;
            }

            if (widthDiff > 0)
            {
                width += widthDiff;
            }

            // A status text taller than the symbol gets the symbol centered beside it. For a
            // 60-high text and a 32-high symbol, the offset is 30 − 16 = 14 below the designer Y.
            // The text then starts 3 pixels right of the symbol (6 + 32 + 3 = 41 with designer
            // values); without the symbol it takes the symbol's X.
            if (this.showWaitSymbol)
            {
                if (this.pictureBoxWaitSymbol.Height < this.textBoxStatusText.Height)
                {
                    int pictureBoxWaitSymbolTop = this.textBoxStatusText.Height / 2 - this.pictureBoxWaitSymbol.Height / 2;

                    this.pictureBoxWaitSymbol.Location = new Point(this.initialWaitSymbolLocation.X, this.initialWaitSymbolLocation.Y + pictureBoxWaitSymbolTop);
                }

                this.textBoxStatusText.Location = new Point(this.pictureBoxWaitSymbol.Location.X + this.pictureBoxWaitSymbol.Width + IdentStatusTextFromWaitSymbol, this.textBoxStatusText.Location.Y);
            }
            else
            {
                this.textBoxStatusText.Location = new Point(this.pictureBoxWaitSymbol.Location.X, this.textBoxStatusText.Location.Y);
            }

            // Same rule as the main bar: any other sub style removes the sub bar's height. Without
            // the cancel button, the distance between the sub bar's bottom and the button's top is
            // subtracted as well.
            switch (this.subProgressStyle)
            {
                case ProgressStyle.Blocks:
                    {
                        this.progressBarSub.Style = ProgressBarStyle.Blocks;
                        break;
                    }
                case ProgressStyle.Indeterminate:
                    {
                        this.progressBarSub.Style = ProgressBarStyle.Marquee;
                        break;
                    }
                case ProgressStyle.Continuous:
                    {
                        this.progressBarSub.Style = ProgressBarStyle.Continuous;
                        break;
                    }
                default:
                    {
                        height -= this.panelProgressBarSub.Height;
                        if (!this.showCancelButton)
                        {
                            height -= this.panelProgressBarSub.Bottom - this.buttonCancel.Top;
                        }
                        break;
                    }
            }

            if (!this.showCancelButton)
            {
                height -= this.buttonCancel.Height;
            }

            // A title bar needs room for the caption, so its height plus 4 pixels is added.
            if (this.ShowTitleBar)
            {
                height += SystemInformation.CaptionHeight + 4;
            }

            // Resizing the form resizes the docked table and panel. The progress bar panels
            // stretch with them through their Left and Right anchors, so panelProgressBar.Width
            // below already reflects the new width.
            this.Height = height;
            this.Width = width;

            // Next to the symbol, centered status text is narrowed by twice the symbol width plus
            // the gap. This leaves a symbol-wide margin on the right as well; for a 357 bar, 357 −
            // 64 − 3 = 290.
            if (this.showWaitSymbol && this.textBoxStatusText.TextAlign == HorizontalAlignment.Center)
            {
                this.textBoxStatusText.Width = this.panelProgressBar.Width - 2 * this.pictureBoxWaitSymbol.Width - IdentStatusTextFromWaitSymbol;
            }
            else
            {
                this.textBoxStatusText.Width = this.panelProgressBar.Width;
            }

            this.textBoxSubStatusText.Width = this.panelProgressBar.Width;
        }

        /// <summary>
        /// Hides the controls and calculate the positions.
        /// </summary>
        private void HideControlsAndCalculatePositions()
        {
            // Point.Empty means "leave in place": a control is moved only when its computed
            // location is not empty.
            Point newSubStatusTextLocation = Point.Empty,
                  newProgressBarSubLocation = Point.Empty,
                  newProgressBarLocation = Point.Empty;

            // How much each text box has grown past its baseline; only positive values move
            // anything.
            int statusTextDifference = this.textBoxStatusText.Height - this.statusTextInitialSize.Height;
            int subStatusTextDifference = this.textBoxSubStatusText.Height - this.subStatusTextInitialSize.Height;

            // A taller status text pushes the main bar down by the same amount; 40 extra pixels
            // move it from Y 44 to 84.
            if (statusTextDifference > 0)
            {
                newProgressBarLocation = new Point(this.panelProgressBar.Location.X, this.panelProgressBar.Location.Y + statusTextDifference);
            }

            // With the main bar hidden, the sub text moves into the main bar's row. This uses the
            // shifted main bar Y when the status text grew, and the designer Y otherwise.
            if (this.showSubProgressText && this.progressStyle == ProgressStyle.Hidden)
            {
                newSubStatusTextLocation = new Point(this.textBoxSubStatusText.Location.X,
                    newProgressBarLocation.IsEmpty ? this.panelProgressBar.Location.Y : newProgressBarLocation.Y);
            }
            else if (statusTextDifference > 0)
            {
                // Otherwise the sub text is pushed down by the status text growth, just like the
                // main bar.
                newSubStatusTextLocation = new Point(this.textBoxSubStatusText.Location.X,
                    this.textBoxSubStatusText.Location.Y + statusTextDifference);
            }

            // With both the main bar and the sub text hidden, the sub bar takes the main bar's row
            // at its unshifted Y.
            if (this.progressStyle == ProgressStyle.Hidden && !this.showSubProgressText)
            {
                newProgressBarSubLocation = new Point(this.panelProgressBarSub.Location.X,
                    this.panelProgressBar.Location.Y);

            }
            else if (this.progressStyle == ProgressStyle.Hidden || !this.showSubProgressText)
            {
                // With exactly one of them hidden, the sub bar moves up into the sub text's row,
                // or into its new row if the sub text was moved.
                if (!newSubStatusTextLocation.IsEmpty)
                {
                    newProgressBarSubLocation = new Point(this.panelProgressBarSub.Location.X,
                        newSubStatusTextLocation.Y);
                }
                else
                {
                    newProgressBarSubLocation = new Point(this.panelProgressBarSub.Location.X,
                        this.textBoxSubStatusText.Location.Y);
                }
            }
            else
            {
                // With both shown, the sub bar shifts down by the sum of both growths; growths of
                // 40 and 10 move it by 50.
                int totalDifference = 0;

                if (statusTextDifference > 0)
                {
                    totalDifference += statusTextDifference;
                }

                if (subStatusTextDifference > 0)
                {
                    totalDifference += subStatusTextDifference;
                }

                if (totalDifference > 0)
                {
                    newProgressBarSubLocation = new Point(this.panelProgressBarSub.Location.X,
                        this.panelProgressBarSub.Location.Y + totalDifference);
                }
            }

            if (!newProgressBarLocation.IsEmpty)
            {
                this.panelProgressBar.Location = newProgressBarLocation;
            }

            if (!newSubStatusTextLocation.IsEmpty)
            {
                this.textBoxSubStatusText.Location = newSubStatusTextLocation;
            }

            if (!newProgressBarSubLocation.IsEmpty)
            {
                this.panelProgressBarSub.Location = newProgressBarSubLocation;
            }

            // Visibility follows the flags as they stand now. This runs only from the Load
            // handler, so later flag changes resize the form through CalculateSize but don't show
            // or hide controls.
            if (!this.showWaitSymbol)
            {
                this.pictureBoxWaitSymbol.Hide();
            }
            else
            {
                this.pictureBoxWaitSymbol.Show();
            }

            if (this.progressStyle == ProgressStyle.Hidden)
            {
                this.panelProgressBar.Hide();
            }
            else
            {
                this.panelProgressBar.Show();
            }

            if (!this.showSubProgressText)
            {
                this.textBoxSubStatusText.Hide();
            }
            else
            {
                this.textBoxSubStatusText.Show();
            }

            if (this.subProgressStyle == ProgressStyle.Hidden)
            {
                this.panelProgressBarSub.Hide();
            }
            else
            {
                this.panelProgressBarSub.Show();
            }

            if (!this.showCancelButton)
            {
                this.buttonCancel.Hide();
            }
            else
            {
                this.buttonCancel.Show();
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Closes the form.
        /// </summary>
        public void CloseForm()
        {
            // closeRequested is set before Close so that OnFormClosing lets this close through.
            // From another thread, both Close and disposal run synchronously on the UI thread
            // through Invoke.
            try
            {
                if (this.InvokeRequired)
                {
                    this.closeRequested = true;
                    this.Invoke(new MethodInvoker(Close));
                    // base.Dispose reaches Component.Dispose, which calls the Dispose(bool)
                    // override with true.
                    this.Invoke(new MethodInvoker(base.Dispose));
                }
                else
                {
                    this.closeRequested = true;
                    Close();
                    base.Dispose();
                }
            }
            catch (InvalidOperationException e)
            {
                // Invoke can throw InvalidOperationException, for example when no window handle
                // exists. It is traced as a warning instead of reaching the caller.
                Tracer.Warning(TraceCategories.Default, e);
            }
        }

        /// <summary>
        /// Refreshs the UI.
        /// </summary>
        public void RefreshUI()
        {
            // Only queues repaints of visible controls with Invalidate, and does nothing once
            // disposed or closed. Painting waits for the message loop, unlike the immediate Update
            // calls in the setters.
            if (!this.IsDisposed )
            {
                if (!this.IsClosed)
                {
                    if (this.pictureBoxWaitSymbol.Visible)
                    {
                        this.pictureBoxWaitSymbol.Invalidate();
                    }

                    if (this.textBoxStatusText.Visible)
                    {
                        this.textBoxStatusText.Invalidate();
                    }

                    if (this.textBoxSubStatusText.Visible)
                    {
                        this.textBoxSubStatusText.Invalidate();
                    }

                    if (this.progressBar.Visible)
                    {
                        this.progressBar.Invalidate();
                    }

                    if (this.progressBarSub.Visible)
                    {
                        this.progressBarSub.Invalidate();
                    }
                }
            }
        }
        #endregion


        #region Properties
        /// <summary>
        /// Backed by the field the Shown handler sets. Setting it from outside turns the Update
        /// calls in the setters on or off.
        /// </summary>
        public bool IsShown
        {
            get
            {
                return this.isShown;
            }
            set
            {
                this.isShown = value;
            }
        }

        /// <summary>
        /// Setting it true from outside also makes the text, title and step setters ignore new
        /// values.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return this.isClosed;
            }
            set
            {
                this.isClosed = value;
            }
        }

        /// <summary>
        /// This setter and the next two re-run CalculateSize only when the value really changes;
        /// they don't touch the controls' visibility.
        /// </summary>
        public bool ShowWaitSymbol
        {
            get
            {
                return this.showWaitSymbol;
            }
            set
            {
                if(this.showWaitSymbol != value)
                {
                    this.showWaitSymbol = value;
                    this.CalculateSize();
                }
            }
        }

        public bool ShowSubProgressText
        {
            get
            {
                return this.showSubProgressText;
            }
            set
            {
                if (this.showSubProgressText != value)
                {
                    this.showSubProgressText = value;
                    this.CalculateSize();
                }
            }
        }

        public ProgressStyle SubProgressStyle
        {
            get
            {
                return this.subProgressStyle;
            }
            set
            {
                if (this.subProgressStyle != value)
                {
                    this.subProgressStyle = value;
                    this.CalculateSize();
                }
            }
        }

        /// <summary>
        /// The value is in unscaled pixels and is converted with CalculateScaleSize. The layout is
        /// recalculated only when the converted size differs from the current one.
        /// </summary>
        public Size StatusTextSize
        {
            get
            {
                return this.textBoxStatusText.Size;
            }
            set
            {
                Size currentSize = this.CalculateScaleSize(value);

                if (!currentSize.Equals(this.textBoxStatusText.Size))
                {
                    this.textBoxStatusText.Size = currentSize;
                    this.CalculateSize();
                }
            }
        }

        public HorizontalAlignment StatusTextAlignment
        {
            get
            {
                return this.textBoxStatusText.TextAlign;
            }
            set
            {
                if (!value.Equals(this.textBoxStatusText))
                {
                    // CalculateSize depends on the alignment, because only centered text next to
                    // the symbol is narrowed.
                    this.textBoxStatusText.TextAlign = value;
                    this.CalculateSize();
                }
            }
        }

        public bool StatusTextBold
        {
            get
            {
                return this.textBoxStatusText.Font.Bold;
            }
            set
            {
                if (this.textBoxStatusText.Font.Bold != value)
                {
                    // new Font(prototype, style) sets the style to exactly Bold or Regular,
                    // dropping flags such as Italic. The form size is not recalculated.
                    var font = new Font(this.textBoxStatusText.Font, value ? FontStyle.Bold : FontStyle.Regular);
                    this.textBoxStatusText.Font = font;
                }
            }
        }

        public Size SubStatusTextSize
        {
            get
            {
                return this.textBoxSubStatusText.Size;
            }
            set
            {
                // Same conversion and change check as StatusTextSize, applied to the secondary
                // line.
                Size currentSize = this.CalculateScaleSize(value);

                if (!currentSize.Equals(this.textBoxSubStatusText.Size))
                {
                    this.textBoxSubStatusText.Size = currentSize;
                    this.CalculateSize();
                }
            }
        }

        public HorizontalAlignment SubStatusTextAlignment
        {
            get
            {
                return this.textBoxSubStatusText.TextAlign;
            }
            set
            {
                if (!value.Equals(this.textBoxSubStatusText))
                {
                    this.textBoxSubStatusText.TextAlign = value;
                    this.CalculateSize();
                }
            }
        }

        public bool SubStatusTextBold
        {
            get
            {
                return this.textBoxSubStatusText.Font.Bold;
            }
            set
            {
                if (this.textBoxSubStatusText.Font.Bold != value)
                {
                    // Same style replacement as StatusTextBold, applied to the secondary line.
                    var font = new Font(this.textBoxSubStatusText.Font, value ? FontStyle.Bold : FontStyle.Regular);
                    this.textBoxSubStatusText.Font = font;
                }
            }
        }

        /// <summary>
        /// Set only in OnFormClosing, after a cancel no Canceling handler vetoed, and never reset.
        /// </summary>
        public bool IsCanceled { get; private set; }

        public bool ShowTitleBar
        {
            get
            {
                return this.FormBorderStyle != FormBorderStyle.None;
            }
            set
            {
                // A true value gives a FixedSingle border. The control box, and with it the close
                // button, appears only alongside a cancel button, so closing from the title bar
                // takes the same cancel path. CalculateSize then adds the caption height.
                this.FormBorderStyle = value ? FormBorderStyle.FixedSingle : FormBorderStyle.None;

                if (this.showCancelButton && this.FormBorderStyle != FormBorderStyle.None)
                {
                    this.ControlBox = true;
                }
                else
                {
                    this.ControlBox = false;
                }

                this.CalculateSize();
            }
        }

        public string Title
        {
            get
            {
                return this.Text;
            }
            set
            {
                // Null or empty titles are ignored, so the previous title stays.
                if (!this.IsClosed && !String.IsNullOrEmpty(value))
                {
                    this.Text = value;
                    if (this.isShown)
                    {
                        this.Update();
                    }
                }
            }
        }

        public string StatusText
        {
            get
            {
                return this.textBoxStatusText.Text;
            }
            set
            {
                if (!this.IsClosed)
                {
                    // Null is ignored. Bare \n breaks are turned into \r\n, because a multiline
                    // TextBox breaks lines only on CRLF.
                    if (value != null && this.textBoxStatusText.Text != value)
                    {
                        this.textBoxStatusText.Text = value.Replace("\n", "\r\n");
                        if (this.isShown)
                        {
                            this.Update();
                        }
                    }
                }
            }
        }

        public string SubStatusText
        {
            get
            {
                return this.textBoxSubStatusText.Text;
            }
            set
            {
                if (!this.IsClosed)
                {
                    if (value != null && this.textBoxSubStatusText.Text != value)
                    {
                        this.textBoxSubStatusText.Text = value.Replace("\n", "\r\n");
                        if (this.isShown)
                        {
                            this.Update();
                        }
                    }
                }
            }
        }

        public int MaximumSteps
        {
            get
            {
                return this.progressBar.Maximum;
            }
            // The step setters share one pattern: they are ignored after close, act only on a real
            // change, and repaint at once with Update once shown.
            set
            {
                if (!this.IsClosed)
                {
                    if (value != this.progressBar.Maximum)
                    {
                        this.progressBar.Maximum = value;
                        if (this.isShown)
                        {
                            this.Update();
                        }
                    }
                }
            }
        }

        public int MinimumSteps
        {
            get
            {
                return this.progressBar.Minimum;
            }
            set
            {
                if (!this.IsClosed)
                {
                    if (value != this.progressBar.Minimum)
                    {
                        this.progressBar.Minimum = value;
                        if (this.isShown)
                        {
                            this.Update();
                        }
                    }
                }
            }
        }

        public int CurrentStep
        {
            get
            {
                return this.progressBar.Value;
            }
            // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum to Maximum, so
            // set the range before the step.
            set
            {
                if (!this.IsClosed)
                {
                    if (value != this.progressBar.Value)
                    {
                        this.progressBar.Value = value;
                        if (this.isShown)
                        {
                            this.Update();
                        }
                    }
                }
            }
        }

        public int SubMaximumSteps
        {
            get
            {
                return this.progressBarSub.Maximum;
            }
            set
            {
                if (!this.IsClosed)
                {
                    if (value != this.progressBarSub.Maximum)
                    {
                        this.progressBarSub.Maximum = value;
                        if (this.isShown)
                        {
                            this.Update();
                        }
                    }
                }
            }
        }

        public int SubMinimumSteps
        {
            get
            {
                return this.progressBarSub.Minimum;
            }
            set
            {
                if (!this.IsClosed)
                {
                    if (value != this.progressBarSub.Minimum)
                    {
                        this.progressBarSub.Minimum = value;
                        if (this.isShown)
                        {
                            this.Update();
                        }
                    }
                }
            }
        }

        public int SubCurrentStep
        {
            get
            {
                return this.progressBarSub.Value;
            }
            set
            {
                if (!this.IsClosed)
                {
                    if (value != this.progressBarSub.Value)
                    {
                        // Same range rule as CurrentStep, checked against SubMinimumSteps and
                        // SubMaximumSteps.
                        this.progressBarSub.Value = value;
                        if (this.isShown)
                        {
                            this.Update();
                        }
                    }
                }
            }
        }
        #endregion

        #region Eventhandler

        private void SimpleWaitFormLoad(object sender, EventArgs e)
        {
            // The main bar's designer ForeColor is applied again after RemoveTheme.
            NativeHelpers.RemoveTheme(this.progressBar);
            this.progressBar.ForeColor = Color.FromArgb(221, 232, 176);

            NativeHelpers.RemoveTheme(this.progressBarSub);

            // Load runs before the form first appears, so properties set after construction are in
            // place when controls are positioned and shown or hidden.
            this.HideControlsAndCalculatePositions();
        }

        private void SimpleWaitFormShown(object sender, EventArgs e)
        {
            this.isShown = true;
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            // The button only asks for a close; OnFormClosing turns that into the cancel sequence.
            Close();
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            // When the parent work item terminates, the form is closed through CloseForm, which
            // also handles calls from other threads, and then disposed.
            CloseForm();

            this.Dispose();
        }
        #endregion

    }
}
