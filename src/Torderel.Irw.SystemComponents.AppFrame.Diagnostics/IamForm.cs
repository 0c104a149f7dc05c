/*
 * Shows the authorization entries of the current thread principal, one component at a time, and
 * the details of a selected entry. On load the combo box is filled with the principal's component
 * keys and its first item is selected. That selection raises SelectedIndexChanged, which fills the
 * labels and the grid, and Refresh does the same again. Each grid row stores its entry's hash
 * code, which the selection handler uses to find the entry and render it as text. The form closes
 * when its parent work item terminates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Security;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.AppFrame.InternalShares;

using AuthorizationState = Torderel.Framework.Security.AuthorizationState;
using AuthorizationEntryType = Torderel.Framework.Security.AuthorizationEntryType;
using AuthorizationEntryDataType = Torderel.Framework.Security.DataObjectLocking.AuthorizationEntryDataType;
using DescriptorBase = Torderel.Framework.Security.DataObjectLocking.DescriptorBase;
using SegmentDescriptor = Torderel.Framework.Security.DataObjectLocking.SegmentDescriptor;
using NumericSegment = Torderel.Framework.Security.DataObjectLocking.NumericSegment;
using StringSegment = Torderel.Framework.Security.DataObjectLocking.StringSegment;
using SegmentType = Torderel.Framework.Security.DataObjectLocking.SegmentType;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Form for diagnostics for security manager (iam).
    /// </summary>
    internal partial class IamForm : Form
    {
        #region Fields
        /// <summary>
        /// Resolved from the parent work item's services and cast to the internal interface, whose
        /// GetActionId maps an entry's role to the action id printed in the entry text.
        /// </summary>
        private readonly IKonfigurationsManagerInternal konfigurationsManager;

        /// <summary>
        /// Null when the current thread principal is not a NukoPrincipal. The fill methods then do
        /// nothing, so the combo box, labels and grid stay empty.
        /// </summary>
        private readonly NukoPrincipal nukoPrincipal;

        private readonly WorkItem parentWorkItem;

        private readonly ISecurityManager securityManager;

        private ToolTip refreshToolTip;
        #endregion

        #region Constructor
        public IamForm(WorkItem parentWorkItem)
        {
            this.parentWorkItem = parentWorkItem;

            InitializeComponent();

            refreshToolTip = new ToolTip();
            refreshToolTip.SetToolTip(buttonRefresh, "Refresh");

            // The designer leaves UseDefaultColors on, so it is switched off here before custom
            // colors are set. The alternate row color matches the form background set in
            // InitializeComponent.
            extendedGridAuthorizations.UseDefaultColors = false;
            extendedGridAuthorizations.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            extendedGridAuthorizations.SelectionBackColor = Color.FromArgb(165, 200, 130);
            // Termination of the work item closes this form, and that close raises FormClosed back
            // in the work item.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;

            konfigurationsManager = (IKonfigurationsManagerInternal)this.parentWorkItem.Services.Get<IKonfigurationsManager>();
            nukoPrincipal = Thread.CurrentPrincipal as NukoPrincipal;
            securityManager = this.parentWorkItem.Services.Get<ISecurityManager>();
        }
        #endregion

        #region methods
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard keeps a repeated Dispose(true) from touching the tool tip,
            // which is set to null after its first release.
            if (disposing && !IsDisposed)
            {
                refreshToolTip.Dispose();
                refreshToolTip = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }


        #region WindowsEventHandlers

        private void IamFormLoad(object sender, EventArgs e)
        {
            // Selecting the first combo box item inside this call raises SelectedIndexChanged,
            // which loads the labels and the grid.
            InitAuthorizationComboBox();
        }

        private void ButtonRefreshClick(object sender, EventArgs e)
        {
            InitWelcomeText();
            InitExtendedGrid();
        }

        /// <summary>
        /// Close the form.
        /// </summary>
        private void ButtonCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        private void ExtendedGridAuthorizationsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Selection != null)
            {
                if (e.Selection.Rows.Count > 0)
                {
                    if (e.Selection.Rows[0].IsDataRow)
                    {
                        // Reads the component id and hash code that InitExtendedGrid stored in the
                        // first selected row. It then fetches that component's entries again and
                        // shows each entry whose GetHashCode matches. If several entries match,
                        // the last one's text stays. Rows with IsDataRow false are ignored.
                        var componentId = ((DataRowView)e.Selection.Rows[0].BindedObject).Row["ComponentId"] as string;
                        var hashCode = (int)((DataRowView)e.Selection.Rows[0].BindedObject).Row["HashCode"];

                        var list = (List<AuthorizationEntry>)nukoPrincipal.GetAuthorizationEntries(componentId);

                        foreach (var item in list)
                        {
                            if (item.GetHashCode() == hashCode)
                            {
                                richTextBoxAuthorizationEntry.Text = AuthorizationEntryToString(item);
                            }
                        }
                    }
                }
            }
        }

        private void ComboBoxAuthorizationsSelectedIndexChanged(object sender, EventArgs e)
        {
            InitWelcomeText();
            InitExtendedGrid();
        }


        private void ButtonViewPrincipalClick(object sender, EventArgs e)
        {
            // A static flag on DiagnosticsCockpitWorkItem chooses the viewer: a property grid when
            // false, the runtime object explorer when true. Either dialog is modal over this form
            // and disposed when it closes.
            if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
            {
                using (var dlg = new PropertyGridForm(parentWorkItem, nukoPrincipal))
                {
                    dlg.Text = "CurrentPrincipal";
                    dlg.ShowDialog(this);
                }
            }
            else
            {
                using (var dlg = new RuntimeObjectExplorerForm(parentWorkItem, nukoPrincipal))
                {
                    dlg.Text = "CurrentPrincipal";
                    dlg.ShowDialog(this);
                }
            }
        }

        private void ButtonViewSecurityManagerClick(object sender, EventArgs e)
        {
            // Same viewer choice as for the principal, applied to the security manager service.
            if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
            {
                using (var dlg = new PropertyGridForm(parentWorkItem, securityManager))
                {
                    dlg.Text = "SecurityManager";
                    dlg.ShowDialog(this);
                }
            }
            else
            {
                using (var dlg = new RuntimeObjectExplorerForm(parentWorkItem, securityManager))
                {
                    dlg.Text = "SecurityManager";
                    dlg.ShowDialog(this);
                }
            }
        }
        #endregion



        private void InitAuthorizationComboBox()
        {
            if (nukoPrincipal != null)
            {
                // Clearing the items and the detail text lets a reload start empty. One item is
                // then added per key of the principal's entry dictionary.
                comboBoxAuthorizations.Items.Clear();
                richTextBoxAuthorizationEntry.Text = string.Empty;

                foreach (var keyValuePair in nukoPrincipal.AuthorizationEntryDictionary)
                {
                    comboBoxAuthorizations.Items.Add(keyValuePair.Key);
                }

                // Setting index 0 requires at least one key and raises SelectedIndexChanged for
                // the first component.
                comboBoxAuthorizations.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Update the welcome texts.
        /// </summary>
        private void InitWelcomeText()
        {
            if (nukoPrincipal != null)
            {
                // The selected item is a component key from InitAuthorizationComboBox, so the
                // count matches the grid's rows. For example, three entries give "3 authorization
                // entries ...".
                var id = comboBoxAuthorizations.SelectedItem.ToString();

                var authorizationEntryCollection = nukoPrincipal.GetAuthorizationEntries(id);

                labelWelcome.Text = string.Format(CultureInfo.InvariantCulture,
                    "{0} authorization entries in current principal for this component found.",
                    authorizationEntryCollection.Count
                    );

                labelIdentity.Text = string.Format(CultureInfo.InvariantCulture, "Identity: {0}, {1} ({2},{3}) - Role: {4}",
                    nukoPrincipal.Identity.LastName,
                    nukoPrincipal.Identity.FirstName,
                    nukoPrincipal.Identity.UserNumber,
                    nukoPrincipal.Identity.ShortIdentifier,
                    nukoPrincipal.Identity.UserRole);
            }
        }



        /// <summary>
        /// Init the authorizations grid
        /// </summary>
        private void InitExtendedGrid()
        {
            if (nukoPrincipal != null)
            {
                // The data source is reset before a freshly built DataSet is assigned on each
                // refresh.
                extendedGridAuthorizations.DataSource = null;

                var name = comboBoxAuthorizations.SelectedItem.ToString();

                var authorizationEntryCollection = nukoPrincipal.GetAuthorizationEntries(name);

                var ds = new DataSet();
                var dataTable = new DataTable();
                dataTable.Columns.Add("ComponentId");
                dataTable.Columns.Add("Role");
                dataTable.Columns.Add("Type");
                dataTable.Columns.Add("State");
                // Typed Int32 so the selection handler can unbox it with an (int) cast. The other
                // columns hold strings, with Type and State stored as enum names.
                dataTable.Columns.Add("HashCode", typeof(Int32));

                foreach (var authorizationEntry in authorizationEntryCollection)
                {
                    // One row per entry in collection order. Its GetHashCode value is the key for
                    // finding the entry again on selection.
                    dataTable.Rows.Add(authorizationEntry.ComponentId, authorizationEntry.Role,
                        authorizationEntry.Type.ToString(), authorizationEntry.AuthorizationState.ToString(),
                        authorizationEntry.GetHashCode());
                }

                ds.Tables.Add(dataTable);

                extendedGridAuthorizations.DataSource = ds;
                extendedGridAuthorizations.AddSortedColumns(0, "ComponentId", "Role");
            }
        }

        private string AuthorizationEntryToString(AuthorizationEntry entry)
        {
            var sb = new StringBuilder();
            // A role with a null or empty action id shows a placeholder text instead.
            var actionId = konfigurationsManager.GetActionId(entry.Role);
            if (string.IsNullOrEmpty(actionId))
            {
                actionId = "No action id found!";
            }
            sb.AppendLine("-------------------------------------------------------");
            sb.AppendLine("HashCode: " + entry.GetHashCode());
            sb.AppendLine("Component: " + entry.ComponentId);
            sb.AppendLine("Typ: " + entry.Type);
            sb.AppendLine("Role: " + entry.Role);
            sb.AppendLine("IRW ActionId: " + actionId);
            // Enum.Parse on the value's name converts it to the aliased enum type for printing.
            // The same round trip is used for the data and segment types below.
            sb.AppendLine("AuthorizationState: " + Enum.Parse(typeof (AuthorizationState), entry.AuthorizationState.ToString()));
            sb.AppendLine("-------------------------------------------------------");

            // Descriptor details are appended only for Lock entries, and other types end with the
            // header block.
            if (entry.Type == AuthorizationEntryType.Lock)
            {
                var descriptor = entry.DataDescription;

                sb.AppendLine("Descriptor values: ");
                // TrimEnd strips trailing null characters from the description.
                sb.AppendLine("  Description: " + descriptor.GetDescription().TrimEnd('\0'));
                sb.AppendLine("  AuthorizationEntryDataType: " + Enum.Parse(typeof (AuthorizationEntryDataType), descriptor.DataType.ToString()));
                // Levels prints SegmentCount, while the loop walks descriptor.Types with index i.
                sb.AppendLine("  Levels: " + descriptor.SegmentCount);

                for (var i = 0; i < descriptor.Types.Count; i++)
                {
                    SegmentDescriptor segmentdescriptor = descriptor.Types[i];

                    sb.AppendLine("    Level " + i + ": " + Enum.Parse(typeof (SegmentType), segmentdescriptor.Type.ToString()));
                    sb.AppendLine("    max. Length: " + segmentdescriptor.Length);

                    // Numeric levels add their From–To range. String levels add the value's length
                    // and the value itself, so "AB" gives real length 2. A segment that fails the
                    // cast, or any other segment type, adds only its type and max length.
                    if (segmentdescriptor.Type == SegmentType.Numeric)
                    {
                        var segment = descriptor[i] as NumericSegment;

                        if (segment != null)
                        {
                            sb.AppendLine("    Range From " + segment.From + " to " + segment.To);
                        }
                    }
                    else if (segmentdescriptor.Type == SegmentType.String)
                    {
                        var segment = descriptor[i] as StringSegment;

                        if (segment != null)
                        {
                            var lastIndex = segment.Value.Length;

                            sb.AppendLine("    real length: " + lastIndex);
                        }

                        if (segment != null)
                        {
                            sb.AppendLine("    Value: " + segment.Value);
                        }
                    }
                }
            }

            return sb.ToString();

        }
        #endregion
    }
}
