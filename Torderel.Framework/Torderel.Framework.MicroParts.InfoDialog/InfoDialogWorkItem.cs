using System;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.MicroParts.InfoDialog
{
    /// <summary>
    ///     The work item of the info dialog micro part: running it shows the dialog modally.
    /// </summary>
    [WorkItem("Torderel.Framework.MicroParts.InfoDialog.InfoDialogWorkItem")]
    public class InfoDialogWorkItem : WorkItem, IInfoDialogWorkItem
    {
        /// <summary>
        /// CreateForm reads this data once, when the run starts, so changes made after that do not
        /// reach a dialog that is already open.
        /// </summary>
        private readonly InfoDialogData infoData = new InfoDialogData();

        /// <inheritdoc />
        public IInfoDialogData InfoData
        {
            get { return this.infoData; }
        }

        /// <inheritdoc />
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // ShowDialog blocks until the dialog closes, after which the using disposes the form
            // and its controls. When no form is active, the dialog opens without an owner.
            using (Form form = CreateForm(this.infoData))
            {
                form.ShowDialog(Form.ActiveForm);
            }
        }

        private static Form CreateForm(IInfoDialogData data)
        {
            var form = new Form
            {
                Text = "Info",
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                ClientSize = new System.Drawing.Size(560, 380)
            };

            var header = new Panel { Dock = DockStyle.Top, Height = 88 };
            var image = new PictureBox { Image = data.ApplicationImage, Bounds = new System.Drawing.Rectangle(12, 12, 32, 32), SizeMode = PictureBoxSizeMode.Zoom };
            var name = new Label { Text = data.ApplicationName, Bounds = new System.Drawing.Rectangle(56, 12, 490, 20), Font = new System.Drawing.Font(form.Font, System.Drawing.FontStyle.Bold) };
            var info = new Label { Text = data.AdditionalApplicationInfo, Bounds = new System.Drawing.Rectangle(56, 34, 490, 20) };
            var copyright = new Label { Text = data.CopyrightText, Bounds = new System.Drawing.Rectangle(56, 56, 490, 28) };
            header.Controls.AddRange(new Control[] { image, name, info, copyright });

            var components = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            // Each header entry adds one column with its text and width.
            foreach (InfoDialogColumnHeaderData column in data.ComponentColumnHeader)
            {
                components.Columns.Add(column.Text, column.Width);
            }

            foreach (object[] row in data.ComponentInfo)
            {
                // The first value becomes the item text and the rest become subitems in order. An
                // empty row gives an item with empty text, because Convert.ToString of null is
                // empty.
                var item = new ListViewItem(Format(row.Length > 0 ? row[0] : null));
                for (int i = 1; i < row.Length; i++)
                {
                    item.SubItems.Add(Format(row[i]));
                }

                components.Items.Add(item);
            }

            if (components.Columns.Count > 0)
            {
                // Columns are sized to their content only after all rows are in, and only when
                // there are columns.
                components.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }

            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new System.Drawing.Rectangle(470, 8, 80, 24) };
            buttons.Controls.Add(ok);
            form.AcceptButton = ok;
            // OK serves as both accept and cancel button, so Enter and Escape both close the
            // dialog with DialogResult.OK.
            form.CancelButton = ok;

            // The fill list is added first because docking lays out the controls added later
            // first. The header and button panels take their strips, and the list fills the space
            // between them.
            form.Controls.Add(components);
            form.Controls.Add(buttons);
            form.Controls.Add(header);
            return form;
        }

        private static string Format(object value)
        {
            if (value is DateTime)
            {
                // Dates show in the culture's short date pattern without the time; all other
                // values go through Convert.ToString with the current culture.
                return ((DateTime)value).ToString("d", CultureInfo.CurrentCulture);
            }

            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
