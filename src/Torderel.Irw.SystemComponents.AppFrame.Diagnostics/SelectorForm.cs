using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Lists strings for the diagnostics forms. In view-only mode it just shows them (e.g. the
    /// excluded actions) with a Close button; otherwise the user picks one entry and confirms with OK.
    /// </summary>
    internal class SelectorForm : Form
    {
        private readonly ListBox listBoxItems;
        private readonly Button buttonOk;
        private readonly Button buttonCancel;
        private readonly List<string> selectedItems = new List<string>();

        /// <param name="items">The entries shown, in the given order.</param>
        /// <param name="viewOnly">True shows the entries without a selection to confirm.</param>
        public SelectorForm(IEnumerable<string> items, bool viewOnly)
        {
            this.Text = "Select";
            this.Size = new Size(400, 450);
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;

            listBoxItems = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, Name = "listBoxItems" };
            foreach (string item in items)
            {
                listBoxItems.Items.Add(item);
            }

            buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Name = "buttonOk", Visible = !viewOnly, Enabled = false };
            buttonCancel = new Button { Text = viewOnly ? "Close" : "Cancel", DialogResult = DialogResult.Cancel, Name = "buttonCancel" };

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);

            this.Controls.Add(listBoxItems);
            this.Controls.Add(buttons);
            this.AcceptButton = viewOnly ? buttonCancel : buttonOk;
            this.CancelButton = buttonCancel;

            if (!viewOnly)
            {
                listBoxItems.SelectedIndexChanged += (sender, e) => buttonOk.Enabled = listBoxItems.SelectedIndex >= 0;
                listBoxItems.DoubleClick += (sender, e) =>
                {
                    if (listBoxItems.SelectedIndex >= 0)
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                };
                this.FormClosing += (sender, e) =>
                {
                    selectedItems.Clear();
                    if (this.DialogResult == DialogResult.OK && listBoxItems.SelectedItem != null)
                    {
                        selectedItems.Add((string)listBoxItems.SelectedItem);
                    }
                };
            }
        }

        /// <summary>
        /// The entry chosen when the form was closed with OK; empty otherwise.
        /// </summary>
        public IList<string> SelectedItems
        {
            get { return selectedItems; }
        }
    }
}
