using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// How a window workspace shows a smart part: the window's title, icon, size, border, buttons and whether it
    /// is modal.
    /// </summary>
    public class WindowSmartPartInfo : SmartPartInfo
    {
        /// <summary>
        /// Initializes a new instance: a sizable window with minimize and maximize boxes, not modal (a dialog sets
        /// <see cref="Modal"/>).
        /// </summary>
        public WindowSmartPartInfo()
        {
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.ControlBox = true;
            this.ShowIcon = true;
            this.AllowClose = true;
            this.BorderStyle = FormBorderStyle.Sizable;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>Gets or sets the icon.</summary>
        public Icon Icon { get; set; }

        /// <summary>Gets or sets whether the window is a modal dialog.</summary>
        public bool Modal { get; set; }

        /// <summary>Gets or sets whether the window has a maximize box.</summary>
        public bool MaximizeBox { get; set; }

        /// <summary>Gets or sets whether the window has a minimize box.</summary>
        public bool MinimizeBox { get; set; }

        /// <summary>Gets or sets whether the window has a control box.</summary>
        public bool ControlBox { get; set; }

        /// <summary>Gets or sets whether the window shows its icon.</summary>
        public bool ShowIcon { get; set; }

        /// <summary>Gets or sets whether the window has a task bar button.</summary>
        public bool ShowInTaskbar { get; set; }

        /// <summary>Gets or sets whether the window has a help button.</summary>
        public bool HelpButton { get; set; }

        /// <summary>Gets or sets whether the user may close the window.</summary>
        public bool AllowClose { get; set; }

        /// <summary>Gets or sets whether the window stays on top of the program's windows.</summary>
        public bool ApplicationTopMost { get; set; }

        /// <summary>Gets or sets where the window opens.</summary>
        public FormStartPosition StartPosition { get; set; }

        /// <summary>Gets or sets the border.</summary>
        public FormBorderStyle BorderStyle { get; set; }

        /// <summary>Gets or sets the size (null or empty: the smart part's size).</summary>
        public Size? Size { get; set; }

        /// <summary>Gets or sets the minimum size.</summary>
        public Size MinimumSize { get; set; }

        /// <summary>Gets or sets the maximum size.</summary>
        public Size MaximumSize { get; set; }

        /// <summary>Gets or sets the button Enter presses.</summary>
        public IButtonControl AcceptButton { get; set; }

        /// <summary>Gets or sets the button Escape presses.</summary>
        public IButtonControl CancelButton { get; set; }

        /// <summary>
        /// Applies the info to a window.
        /// </summary>
        public void ApplyTo(Form form)
        {
            if (!string.IsNullOrEmpty(this.Title))
            {
                form.Text = this.Title;
            }

            if (this.Icon != null)
            {
                form.Icon = this.Icon;
            }

            form.MaximizeBox = this.MaximizeBox;
            form.MinimizeBox = this.MinimizeBox;
            form.ControlBox = this.ControlBox;
            form.ShowIcon = this.ShowIcon;
            form.ShowInTaskbar = this.ShowInTaskbar;
            form.HelpButton = this.HelpButton;
            form.StartPosition = this.StartPosition;
            form.FormBorderStyle = this.BorderStyle;
            if (this.Size.HasValue && !this.Size.Value.IsEmpty)
            {
                form.Size = this.Size.Value;
            }

            // Set after the size, which they bound (Mono does not bound a size set later).
            form.MinimumSize = this.MinimumSize;
            form.MaximumSize = this.MaximumSize;
            form.AcceptButton = this.AcceptButton;
            form.CancelButton = this.CancelButton;
        }
    }
}
