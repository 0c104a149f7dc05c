/*
 * Shows the plug-ins that failed to load, taken from a dictionary the caller passes in that maps
 * each plug-in key to its info text. Each pair becomes one list row, and the header counts them.
 * The rows are filled once in the constructor, so later changes to the dictionary are not shown.
 * The form closes when its work item terminates and removes that handler in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Lists the plug-ins of the type catalog that could not be loaded, each with the text the
    /// catalog holds for it; the counterpart of <see cref="LoadedPlugInsForm"/>.
    /// </summary>
    internal class NotLoadedPlugInsForm : Form
    {
        private readonly WorkItem parentWorkItem;

        public NotLoadedPlugInsForm(WorkItem parentWorkItem, Dictionary<string, string> notLoadedPlugIns)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            Guard.ArgumentNotNull(notLoadedPlugIns, "notLoadedPlugIns");
            this.parentWorkItem = parentWorkItem;

            this.Text = "Not loaded plug ins";
            this.Size = new Size(700, 450);
            this.StartPosition = FormStartPosition.CenterParent;

            Label labelWelcome = new Label
            {
                Dock = DockStyle.Top,
                Height = 25,
                Text = string.Format(CultureInfo.InvariantCulture, "{0} not loaded plug ins found.", notLoadedPlugIns.Count)
            };
            ListView listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, Name = "listViewNotLoadedPlugIns" };
            listView.Columns.Add("Plug in", 300);
            listView.Columns.Add("Info", 360);
            // Rows appear in the dictionary's enumeration order, unsorted; an empty dictionary
            // gives an empty list under the header "0 not loaded plug ins found.".
            foreach (KeyValuePair<string, string> plugIn in notLoadedPlugIns)
            {
                listView.Items.Add(new ListViewItem(new[] { plugIn.Key, plugIn.Value }));
            }

            Button buttonClose = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            // The list is added first because WinForms docks the last added control first: the
            // button settles at the bottom, the label at the top, and the list fills what is left.
            this.Controls.Add(listView);
            this.Controls.Add(labelWelcome);
            this.Controls.Add(buttonClose);
            this.CancelButton = buttonClose;

            // The dialog closes together with its work item.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Without this, the work item would keep a reference to the disposed form and call
                // Close on it when it terminates.
                parentWorkItem.Terminated -= OnParentWorkItemTerminated;
            }

            base.Dispose(disposing);
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }
    }
}
