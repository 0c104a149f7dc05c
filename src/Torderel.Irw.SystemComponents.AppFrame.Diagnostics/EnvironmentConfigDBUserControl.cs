/*
 * Shows the environment manager's platform object in a property grid and opens the selected entry
 * in a modal viewer. The work item is used to look up the service on load and is passed to
 * whichever viewer the button opens. It must therefore be set, through the constructor or
 * ParentWorkItem, before the control loads.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    using System;
    using System.Windows.Forms;
    using Torderel.Framework.Environment;
    using Torderel.Framework.WorkItemModel;

    /// <summary>
    /// Shows the platform object of the environment in a property grid.
    /// </summary>
    public partial class EnvironmentConfigDBUserControl : UserControl
    {
        private WorkItem parentWorkItem;

        #region Constructors and Destructor

        /// <summary>
        /// Leaves the work item null, so ParentWorkItem has to be assigned before Load fires;
        /// otherwise the service lookup dereferences null.
        /// </summary>
        public EnvironmentConfigDBUserControl()
        {
            InitializeComponent();
        }

        public EnvironmentConfigDBUserControl(WorkItem parentWorkItem)
        {
            this.parentWorkItem = parentWorkItem;
            InitializeComponent();
        }

#endregion

        #region Properties

        public WorkItem ParentWorkItem
        {
            get { return this.parentWorkItem; }
            set { this.parentWorkItem = value; }
        }

#endregion

        #region Methods

        /// <summary>
        /// Does nothing while the grid has no object and shows a message when no entry is selected.
        /// Otherwise the static UseRuntimeObjectExplorer flag picks the viewer: false opens
        /// PropertyGridForm, true opens RuntimeObjectExplorerForm. Either viewer gets the entry's
        /// value, with its label as ObjectName.
        /// </summary>
        private void ButtonViewSelectedGridItemClick(object sender, EventArgs e)
        {
            if (this.propertyGrid1.SelectedObject != null)
            {
                if (this.propertyGrid1.SelectedGridItem != null)
                {
                    if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
                    {
                        var frm = new PropertyGridForm(this.parentWorkItem, this.propertyGrid1.SelectedGridItem.Value);
                        // A form shown with ShowDialog is not disposed when it closes, so the
                        // finally block releases it, even if setting the name or showing it
                        // throws.
                        try
                        {
                            frm.ObjectName = this.propertyGrid1.SelectedGridItem.Label;
                            frm.ShowDialog(this);
                        }
                        finally
                        {
                            frm.Dispose();
                        }

                        return;
                    }

                    var formatter = new RuntimeObjectExplorerForm(this.parentWorkItem, this.propertyGrid1.SelectedGridItem.Value);
                    try
                    {
                        formatter.ObjectName = this.propertyGrid1.SelectedGridItem.Label;
                        formatter.ShowDialog(this);
                    }
                    finally
                    {
                        formatter.Dispose();
                    }

                    return;
                }

                MessageBox.Show(this, "No item in property grid is selected", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void EnvironmentConfigDBUserControlLoad(object sender, EventArgs e)
        {
            IEnvironmentManager envManager = this.parentWorkItem.Services.Get<IEnvironmentManager>();
            this.propertyGrid1.SelectedObject = envManager.PlatformObject;
        }

#endregion
    }
}
