using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Asks for the name of a trace category to add to the trace listener's category list.
    /// </summary>
    internal class AddTraceCategoryForm : Form
    {
        private readonly TextBox textBoxCategory;

        public AddTraceCategoryForm()
        {
            this.Text = "Add trace category";
            this.ClientSize = new Size(360, 75);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;

            Label label = new Label { Text = "Category:", Location = new Point(10, 12), AutoSize = true };
            textBoxCategory = new TextBox { Name = "textBoxCategory", Location = new Point(80, 9), Width = 270 };
            Button buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(194, 42), Enabled = false };
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 42) };

            // An empty or blank name cannot be added.
            textBoxCategory.TextChanged += (sender, e) => buttonOk.Enabled = Category.Length > 0;

            this.Controls.AddRange(new Control[] { label, textBoxCategory, buttonOk, buttonCancel });
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
        }

        /// <summary>
        /// The category entered, without surrounding blanks.
        /// </summary>
        public string Category
        {
            get { return textBoxCategory.Text.Trim(); }
        }
    }
}
