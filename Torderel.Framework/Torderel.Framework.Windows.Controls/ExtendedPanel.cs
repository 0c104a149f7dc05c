using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's panel: a <see cref="Panel"/> that knows the area of a view it forms and can defer the
    ///     resizing of deeply nested children, which WinForms otherwise leaves unfinished. Designer code
    ///     initializes it in one batch (<see cref="ISupportInitialize"/>), during which its layout waits.
    /// </summary>
    public class ExtendedPanel : Panel, ISupportInitialize
    {
        /// <summary>
        ///     The areas of a view a panel can form.
        /// </summary>
        public enum Areas
        {
            /// <summary>No particular area.</summary>
            None,

            /// <summary>The details area.</summary>
            DetailsPanel
        }

        /// <summary>
        ///     Creates the panel.
        /// </summary>
        public ExtendedPanel()
        {
        }

        /// <summary>
        ///     Creates the panel as a component of the container, which disposes it.
        /// </summary>
        /// <param name="container">The container.</param>
        public ExtendedPanel(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>Gets or sets the area of the view the panel forms.</summary>
        public Areas Area { get; set; }

        /// <summary>Gets or sets whether size changes reach the children after the current message.</summary>
        public bool FixNestedResizing { get; set; }

        /// <inheritdoc />
        public void BeginInit()
        {
            this.SuspendLayout();
        }

        /// <inheritdoc />
        public void EndInit()
        {
            this.ResumeLayout();
        }

        /// <inheritdoc />
        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.FixNestedResizing && this.IsHandleCreated)
            {
                // Deeply nested layouts miss size changes made while the parent is still laying out.
                this.BeginInvoke((MethodInvoker)(() => base.OnSizeChanged(e)));
            }
            else
            {
                base.OnSizeChanged(e);
            }
        }
    }
}
