using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation.Wizard.TemplateWizard
{
    /// <summary>
    /// Represents <see cref="PictureBox"/> control visually used to expand controls.
    /// </summary>
    public class ExpandControl : PictureBox, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Both images are loaded once and shared by every instance, so they are only cloned before
        /// drawing and never disposed here.
        /// </summary>
        private static readonly Image collapsedImg = Presentation.Properties.Resources.ArrowCollapsed;
        private static readonly Image expandedImg = Presentation.Properties.Resources.ArrowExpanded;

        private bool expanded;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpandControl"/> class.
        /// </summary>
        public ExpandControl()
        {
            InitializeComponent();
            // Sets the collapsed arrow at construction, because the setter only refreshes the
            // image when the value actually changes.
            UpdateImage();
        }

        /// <summary>
        /// Gets the image representing the collapsed state.
        /// </summary>
        protected static Image CollapsedImg
        {
            get
            {
                return collapsedImg;
            }
        }

        /// <summary>
        /// Gets the image representing the expanded state.
        /// </summary>
        protected static Image ExpandedImg
        {
            get
            {
                return expandedImg;
            }
        }

        /// <summary>
        /// Gets the currently used image.
        /// </summary>
        protected virtual Image CurrentImage
        {
            get
            {
                return Expanded
                    ? ExpandedImg
                    : CollapsedImg;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ExpandControl"/> is expanded.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return expanded;
            }

            set
            {
                // Assigning the current value does nothing, so no image refresh and no
                // PropertyChanged event happen.
                if (expanded == value)
                {
                    return;
                }

                expanded = value;
                OnExpandedChanged();
            }
        }

        /// <summary>
        /// Notifies the data binding mechanism of a change of a property's value.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a subscriber that detaches between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null)
            {
                return;
            }

            // When called off the UI thread, the event is marshalled to the control's thread and
            // raised asynchronously, so listeners run later than the state change.
            if (InvokeRequired)
            {
                // BeginInvoke needs a window handle; it is created first so that marshalling can
                // work.
                if (!IsHandleCreated)
                {
                    CreateControl();
                }

                BeginInvoke(new Action(() => handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName))));
            }
            else
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #region State changed handling

        private void OnExpandedChanged()
        {
            UpdateImage();

            NotifyPropertyChanged("Expanded");
        }

        private void UpdateImage()
        {
            Image img = CurrentImage;
            if (img != null)
            {
                // The focus rectangle is drawn on a copy, because drawing on the shared static
                // image would mark the arrow as focused in every instance.
                img = (Image)img.Clone();
                if (Focused)
                {
                    using (Graphics graphics = Graphics.FromImage(img))
                    {
                        ControlPaint.DrawFocusRectangle(graphics, new Rectangle(0, 0, img.Width, img.Height));
                    }
                }
            }

            // A null image is still assigned, which clears the picture.
            Image = img;
        }

        #endregion

        #region Member events

        /// <summary>
        /// Raises the <see cref="Control.Click"/> event.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            // Toggles before raising Click, so Click handlers already see the new state.
            Expanded = !Expanded;

            base.OnClick(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.GotFocus"/> event.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            // The base handler runs first so that Focused is already true when the image is
            // redrawn with the focus rectangle.
            base.OnGotFocus(e);

            UpdateImage();
        }

        /// <summary>
        /// Raises the <see cref="E:KeyDown"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // KeyData includes modifiers, so Shift+Space or Ctrl+Right, for example, fall through
            // unhandled.
            switch (e.KeyData)
            {
                case Keys.Return:
                case Keys.Space:
                    Expanded = !Expanded;
                    e.Handled = true;
                    break;

                case Keys.Right:
                case Keys.Add:
                    // Right or plus on an expanded arrow stays unhandled, so the key can still
                    // reach other handlers.
                    if (!Expanded)
                    {
                        Expanded = true;
                        e.Handled = true;
                    }

                    break;

                case Keys.Left:
                case Keys.Subtract:
                    if (Expanded)
                    {
                        Expanded = false;
                        e.Handled = true;
                    }

                    break;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.LostFocus"/> event.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            // The base handler runs first so that Focused is already false and the focus rectangle
            // is left out of the redrawn image.
            base.OnLostFocus(e);

            UpdateImage();
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseDown"/> event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Clicking gives the control keyboard focus so that the arrow and space keys work
            // right after a mouse click, and the focus rectangle shows.
            Select();

            base.OnMouseDown(e);
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Designer handling

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        ///  the content of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Autogenerated.")]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
            MinimumSize = new Size(16, 16);
            MaximumSize = MinimumSize;
        }

        #endregion

        #endregion
    }
}
