/*
 * Shows the profiles from the manager's setup in a list view and lets the user pick one, whose key
 * is exposed through SelectedApplicationProfile after the form closes. The list is filled on Load.
 * Each row is tagged with its ProfileKey, and the first row is selected, which fills the details
 * box through the selection handler. OK and double-click copy the selected row's tag and set bOk
 * before closing. The closing handler clears the result whenever bOk is still false, so Cancel,
 * Escape or the window's close box all yield an empty string.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.AppFrame.Interface;


namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    internal partial class ApplicationProfileSelectForm : Form
    {
        private readonly ApplicationProfileManager applicationProfileManager;
        /// <summary>
        /// Starts as "IRW", so pressing OK while no row is selected returns "IRW" rather than an
        /// empty key.
        /// </summary>
        private string selectedApplicationProfile = "IRW";
        /// <summary>
        /// Set only by OK and double-click; FormClosing reads it to decide whether to keep the
        /// chosen key.
        /// </summary>
        private bool bOk;

        /// <summary>
        /// The manager is only stored here; its setup is read later, when Load fills the list.
        /// </summary>
        public ApplicationProfileSelectForm(ApplicationProfileManager appProfileManager)
        {
            this.applicationProfileManager = appProfileManager;
            this.InitializeComponent();
        }

        public string SelectedApplicationProfile
        {
            get
            {
                return selectedApplicationProfile;
            }
        }

        void ApplicationProfileSelectFormLoad(object sender, EventArgs e)
        {
            this.InitApplicationProfilesListView();
        }

        void ButtonOkClick(object sender, EventArgs e)
        {
            if (listViewApplicationProfiles.SelectedItems.Count > 0)
            {
                // The Tag holds the row's ProfileKey, assigned in InitApplicationProfilesListView.
                selectedApplicationProfile = listViewApplicationProfiles.SelectedItems[0].Tag as string;
            }
            // Must be set before Close, because Close raises FormClosing, which would otherwise
            // clear the selection.
            bOk = true;
            Close();
        }

        void ButtonCancelClick(object sender, EventArgs e)
        {
            selectedApplicationProfile = string.Empty;
            Close();
        }

        void ListViewApplicationProfilesDoubleClick(object sender, EventArgs e)
        {
            if (listViewApplicationProfiles.SelectedItems.Count > 0)
            {
                selectedApplicationProfile = listViewApplicationProfiles.SelectedItems[0].Tag as string;
            }
            bOk = true;
            Close();
        }

        void ListViewApplicationProfilesSelectedIndexChanged(object sender, EventArgs e)
        {
            // When the selection is cleared the count is zero, and the details box keeps the text
            // of the previously selected row.
            if (listViewApplicationProfiles.SelectedItems.Count > 0)
            {
                textBoxDetails.Text = listViewApplicationProfiles.SelectedItems[0].ToolTipText;
            }
        }

        void ApplicationProfileSelectFormFormClosing(object sender, FormClosingEventArgs e)
        {
            if (!bOk)
            {
                selectedApplicationProfile = string.Empty;
            }
        }

        private void InitApplicationProfilesListView()
        {
            // Clearing items, selection and columns first lets this method run again without
            // doubling rows or columns.
            listViewApplicationProfiles.Items.Clear();
            listViewApplicationProfiles.SelectedItems.Clear();
            listViewApplicationProfiles.Columns.Clear();

            // Column order must match the order of the SubItems added below, with ProfileKey as
            // the item's own text in the first column.
            listViewApplicationProfiles.Columns.Add("Application Profile Key", 150, HorizontalAlignment.Left);
            listViewApplicationProfiles.Columns.Add("ComponentInfo", 150, HorizontalAlignment.Left);
            listViewApplicationProfiles.Columns.Add("Shell-WorkspaceStyle", 100, HorizontalAlignment.Left);
            listViewApplicationProfiles.Columns.Add("Skinning", 100, HorizontalAlignment.Left);
            listViewApplicationProfiles.Columns.Add("Application-PresentationKey", 500, HorizontalAlignment.Left);
            listViewApplicationProfiles.Columns.Add("ComponentTitle", 100, HorizontalAlignment.Left);
            listViewApplicationProfiles.Columns.Add("ComponentVersion", 100, HorizontalAlignment.Left);
         

            foreach (ApplicationProfileSetup appSetup in applicationProfileManager.Setup.ApplicationProfiles)
            {
                ListViewItem lvItem = new ListViewItem(appSetup.ProfileKey);
                lvItem.SubItems.Add(appSetup.ComponentInfo);
                lvItem.SubItems.Add(appSetup.ShellWorkspaceStyle);
                lvItem.SubItems.Add(appSetup.Skinning);
                lvItem.SubItems.Add(appSetup.ApplicationPresentationKey);
                lvItem.SubItems.Add(appSetup.ComponentTitle);
                lvItem.SubItems.Add(appSetup.ComponentVersion);
                lvItem.ToolTipText = GetToolTipTextFromApplicationProfileSetup(appSetup);
                lvItem.Tag = appSetup.ProfileKey;
                listViewApplicationProfiles.Items.Add(lvItem);
            }

            if (listViewApplicationProfiles.Items.Count > 0)
            {
                // Selecting the first row raises SelectedIndexChanged, which shows that profile's
                // details before the user clicks anything.
                listViewApplicationProfiles.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Lists the startup work item keys, then a blank line, then the startup action keys, one
        /// per line. An entry with a Derivate gets a suffix, so key "Main" with derivate "X"
        /// becomes "Main Derivate:X". Empty lists leave only the two headings.
        /// </summary>
        private static string GetToolTipTextFromApplicationProfileSetup(ApplicationProfileSetup appProfileSetup)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("StartUpWorkItem-Keys:");
            foreach (StartupWorkItem swi in appProfileSetup.StartupWorkItems)
            {
                sb.Append(swi.WorkItemKey);
                if (!string.IsNullOrEmpty(swi.Derivate))
                {
                    sb.Append(" Derivate:");
                    sb.Append(swi.Derivate);
                }
                sb.AppendLine();
            }

            sb.AppendLine("");
            sb.AppendLine("StartUpAction-Keys:");
            foreach (StartupAction sa in appProfileSetup.StartupActions)
            {
                sb.Append(sa.ActionKey);
                if (!string.IsNullOrEmpty(sa.Derivate))
                {
                    sb.Append(" Derivate:");
                    sb.Append(sa.Derivate);
                }
                sb.AppendLine();
            }
         
            return sb.ToString();
        }

    }
}
