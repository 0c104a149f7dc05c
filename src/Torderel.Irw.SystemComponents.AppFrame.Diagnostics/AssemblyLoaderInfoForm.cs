/*
 * Shows a one-time list of the assemblies in the current application domain. They are read and
 * sorted once in the constructor, so assemblies loaded while the window is open do not appear.
 * Each row holds the short name, the version and the file location, or "(dynamic)" for an assembly
 * built at run time. The form closes when its work item terminates and drops that subscription on
 * disposal.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Lists the assemblies loaded into the program's application domain with version and location,
    /// sorted by name, so it shows which copy of an assembly the loader took.
    /// </summary>
    internal class AssemblyLoaderInfoForm : Form
    {
        private readonly WorkItem parentWorkItem;

        public AssemblyLoaderInfoForm(WorkItem parentWorkItem)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            this.parentWorkItem = parentWorkItem;

            this.Text = "Assembly loader info";
            this.Size = new Size(900, 500);
            this.StartPosition = FormStartPosition.CenterParent;

            // Sorting by full name, ordinal and case-insensitive, keeps several copies of one
            // assembly with different versions next to each other.
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.FullName, StringComparer.OrdinalIgnoreCase).ToArray();

            Label labelWelcome = new Label
            {
                Dock = DockStyle.Top,
                Height = 25,
                Text = string.Format(CultureInfo.InvariantCulture, "{0} loaded assemblies found.", assemblies.Length)
            };
            ListView listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, Name = "listViewAssemblies" };
            listView.Columns.Add("Name", 250);
            listView.Columns.Add("Version", 100);
            listView.Columns.Add("Location", 500);
            foreach (Assembly assembly in assemblies)
            {
                AssemblyName name = assembly.GetName();
                // Convert.ToString turns a missing version into an empty cell instead of throwing.
                listView.Items.Add(new ListViewItem(new[] { name.Name, Convert.ToString(name.Version, CultureInfo.InvariantCulture), GetLocation(assembly) }));
            }

            Button buttonClose = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            this.Controls.Add(listView);
            // WinForms docks in reverse order of adding, so the button takes the bottom first, the
            // label the top, and the list fills the rest.
            this.Controls.Add(labelWelcome);
            this.Controls.Add(buttonClose);
            this.CancelButton = buttonClose;

            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                parentWorkItem.Terminated -= OnParentWorkItemTerminated;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Assemblies built in memory have no location.
        /// </summary>
        private static string GetLocation(Assembly assembly)
        {
            // Reading Location on a dynamic assembly throws NotSupportedException, so IsDynamic
            // has to be tested first.
            return assembly.IsDynamic ? "(dynamic)" : assembly.Location;
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }
    }
}
