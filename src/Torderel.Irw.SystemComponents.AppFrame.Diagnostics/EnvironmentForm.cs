/*
 * Hosts eight environment diagnostics views as tabs of a dialog tied to a work item. The designer
 * builds empty tab pages. On Load each view is created with the work item, docked to fill and
 * placed on its page, and the Process page is dropped unless the shared UseRuntimeObjectExplorer
 * flag is set. The form closes itself when the work item terminates, and Dispose releases the
 * views it created.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    using System;
    using System.Windows.Forms;
    using Torderel.Framework.WorkItemModel;

    internal partial class EnvironmentForm : Form
    {
        private readonly WorkItem parentWorkItem;
        private EnvironmentComponentsUserControl componentsUserControl;
        private EnvironmentConfigDBUserControl configDbUserControl;
        private EnvironmentMiscUserControl miscUserControl;
        private EnvironmentPackagesUserControl packagesUserControl;
        private EnvironmentPlugInsUserControl plugInsUserControl;
        private EnvironmentProcessUserControl processUserControl;
        private EnvironmentServersUserControl serverUserControl;
        private EnvironmentWtsUserControl wtsUserControl;

        #region Constructors and Destructor

        /// <summary>
        /// The work item is stored before the designer code runs and its Terminated event is
        /// subscribed afterwards, so a terminating work item closes this form.
        /// </summary>
        public EnvironmentForm(WorkItem parentWorkItem)
        {
            this.parentWorkItem = parentWorkItem;
            InitializeComponent();
            this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;
        }

#endregion

        #region Methods

        /// <summary>
        /// Each view is disposed only if it was created and is not yet disposed, and its field is
        /// then cleared. A repeated Dispose, or one before Load, therefore leaves the views alone.
        /// The explicit step matters for the process view: it is created even when its tab is
        /// removed, and is then in no container that would release it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.IsDisposed)
            {
                if (processUserControl != null && !processUserControl.IsDisposed)
                {
                    processUserControl.Dispose();
                    processUserControl = null;
                }

                if (componentsUserControl != null && !componentsUserControl.IsDisposed)
                {
                    componentsUserControl.Dispose();
                    componentsUserControl = null;
                }

                if (configDbUserControl != null && !configDbUserControl.IsDisposed)
                {
                    configDbUserControl.Dispose();
                    configDbUserControl = null;
                }

                if (miscUserControl != null && !miscUserControl.IsDisposed)
                {
                    miscUserControl.Dispose();
                    miscUserControl = null;
                }

                if (wtsUserControl != null && !wtsUserControl.IsDisposed)
                {
                    wtsUserControl.Dispose();
                    wtsUserControl = null;
                }

                if (plugInsUserControl != null && !plugInsUserControl.IsDisposed)
                {
                    plugInsUserControl.Dispose();
                    plugInsUserControl = null;
                }

                if (serverUserControl != null && !serverUserControl.IsDisposed)
                {
                    serverUserControl.Dispose();
                    serverUserControl = null;
                }

                if (packagesUserControl != null && !packagesUserControl.IsDisposed)
                {
                    packagesUserControl.Dispose();
                    packagesUserControl = null;
                }
            }

            // The designer's component container is released after the views and before the base
            // Form cleanup.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void EnvironmentFormLoad(object sender, EventArgs e)
        {
            this.InitTabPages();
        }

        /// <summary>
        /// Handler for the work item's Terminated event, subscribed in the constructor; closing
        /// here keeps the dialog from outliving its work item.
        /// </summary>
        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs from Load, so the views exist only once the form is shown. The fields written here
        /// are what Dispose later releases.
        /// </summary>
        private void InitTabPages()
        {
            this.processUserControl = new EnvironmentProcessUserControl(this.parentWorkItem)
                          { Dock = DockStyle.Fill };
            this.componentsUserControl = new EnvironmentComponentsUserControl(this.parentWorkItem)
                          { Dock = DockStyle.Fill };
            this.configDbUserControl = new EnvironmentConfigDBUserControl(this.parentWorkItem)
                                       { Dock = DockStyle.Fill };
            this.miscUserControl = new EnvironmentMiscUserControl(this.parentWorkItem)
                                   { Dock = DockStyle.Fill };
            this.wtsUserControl = new EnvironmentWtsUserControl(this.parentWorkItem)
                                  { Dock = DockStyle.Fill };
            this.plugInsUserControl = new EnvironmentPlugInsUserControl(this.parentWorkItem)
                                     { Dock = DockStyle.Fill };
            this.serverUserControl = new EnvironmentServersUserControl(this.parentWorkItem)
                { Dock = DockStyle.Fill };
            this.packagesUserControl =
                    new EnvironmentPackagesUserControl(this.parentWorkItem) { Dock = DockStyle.Fill };

            // Seven views go straight onto their pages; the process view waits for the flag check
            // below.
            this.configDB.Controls.Add(this.configDbUserControl);
            this.misc.Controls.Add(this.miscUserControl);
            this.comps.Controls.Add(this.componentsUserControl);
            this.packages.Controls.Add(this.packagesUserControl);
            this.wts.Controls.Add(this.wtsUserControl);
            this.plugIns.Controls.Add(this.plugInsUserControl);
            this.servers.Controls.Add(this.serverUserControl);

            // With the flag off, the Process page is taken out of the tab control and its view
            // stays unparented until Dispose releases it. With the flag on, the view is added to
            // the page.
            if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
            {
                this.tabControl1.TabPages.Remove(process);
                return;
            }

            this.process.Controls.Add(this.processUserControl);
        }

#endregion
    }
}
