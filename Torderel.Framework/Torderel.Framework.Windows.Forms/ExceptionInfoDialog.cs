using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    ///     Shows an error to the user: a message and the exception's message, with the full details (exception
    ///     chain, stack and an appendix) to be opened below.
    /// </summary>
    public static class ExceptionInfoDialog
    {
        /// <summary>Shows the error without an owner window.</summary>
        /// <param name="caption">The window title.</param>
        /// <param name="text">The message, or null for the exception's message only.</param>
        /// <param name="exception">The exception.</param>
        public static void Show(string caption, string text, Exception exception)
        {
            Show(null, caption, text, null, null, exception);
        }

        /// <summary>Shows the error over the owner window.</summary>
        /// <param name="owner">The owner window, or null.</param>
        /// <param name="caption">The window title.</param>
        /// <param name="text">The message, or null for the exception's message only.</param>
        /// <param name="exception">The exception.</param>
        public static void Show(IWin32Window owner, string caption, string text, Exception exception)
        {
            Show(owner, caption, text, null, null, exception);
        }

        /// <summary>Shows the error over the owner window, with the source in the details.</summary>
        /// <param name="owner">The owner window, or null.</param>
        /// <param name="caption">The window title.</param>
        /// <param name="text">The message, or null for the exception's message only.</param>
        /// <param name="source">The object that reports the error, named in the details.</param>
        /// <param name="exception">The exception.</param>
        public static void Show(IWin32Window owner, string caption, string text, object source, Exception exception)
        {
            Show(owner, caption, text, source, null, exception);
        }

        /// <summary>Shows the error over the owner window, with the source and an appendix in the details.</summary>
        /// <param name="owner">The owner window, or null.</param>
        /// <param name="caption">The window title.</param>
        /// <param name="text">The message, or null for the exception's message only.</param>
        /// <param name="source">The object that reports the error, named in the details.</param>
        /// <param name="appendix">Further text for the details, or null.</param>
        /// <param name="exception">The exception.</param>
        public static void Show(IWin32Window owner, string caption, string text, object source, string appendix, Exception exception)
        {
            string message = exception == null ? text : (string.IsNullOrEmpty(text) ? exception.Message : text + System.Environment.NewLine + exception.Message);
            string details = (source == null ? string.Empty : "Quelle: " + source.GetType().FullName + System.Environment.NewLine)
                + (exception == null ? string.Empty : exception.ToString())
                + (string.IsNullOrEmpty(appendix) ? string.Empty : System.Environment.NewLine + System.Environment.NewLine + appendix);

            using (var form = new Form
            {
                Text = caption,
                FormBorderStyle = FormBorderStyle.Sizable,
                StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = owner == null,
                ClientSize = new Size(480, 140)
            })
            {
                var icon = new PictureBox { Image = SystemIcons.Error.ToBitmap(), Bounds = new Rectangle(12, 12, 32, 32) };
                var label = new Label { Text = message, Bounds = new Rectangle(56, 12, 412, 72), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
                var detailsBox = new TextBox
                {
                    Multiline = true,
                    ReadOnly = true,
                    ScrollBars = ScrollBars.Both,
                    WordWrap = false,
                    Text = details,
                    Bounds = new Rectangle(12, 140, 456, 200),
                    Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                    Visible = false
                };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(388, 100, 80, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
                var more = new Button { Text = "Details >>", Bounds = new Rectangle(300, 100, 80, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right, Enabled = details.Length > 0 };
                more.Click += (sender, e) =>
                {
                    detailsBox.Visible = !detailsBox.Visible;
                    form.ClientSize = new Size(form.ClientSize.Width, detailsBox.Visible ? 352 : 140);
                    more.Text = detailsBox.Visible ? "Details <<" : "Details >>";
                };
                form.Controls.AddRange(new Control[] { icon, label, ok, more, detailsBox });
                form.AcceptButton = ok;
                form.CancelButton = ok;
                form.ShowDialog(owner);
            }
        }
    }
}
