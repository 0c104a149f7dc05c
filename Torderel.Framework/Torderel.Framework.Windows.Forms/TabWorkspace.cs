/*
 * Shows each smart part on a tab page of its own through a WorkspaceComposer. The composer keeps
 * the list of smart parts, the active part and the workspace events. This control only supplies
 * callbacks that add, select, retitle and remove pages. A tab change in the control is fed back
 * into the composer as an activation, which keeps SelectedTab and ActiveSmartPart in step. Every
 * IWorkspace member and event forwards straight to the composer.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// A workspace that shows each smart part on a tab page of its own, titled by the smart part info; the
    /// selected page's smart part is the active one. Pages added in the designer stay as they are.
    /// </summary>
    public class TabWorkspace : TabControl, IWorkspace, IKeyedObject
    {
        private readonly WorkspaceComposer composer;
        private UIWorkItem workItem;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public TabWorkspace()
        {
            // OnShow wraps the part in a new page, and OnActivate selects that part's page. OnHide
            // does nothing, so a hidden part keeps its tab. OnClose removes the page, and
            // OnApplySmartPartInfo renames it.
            this.composer = new WorkspaceComposer(this)
            {
                OnShow = this.AddPage,
                OnActivate = control => this.SelectedTab = PageOf(control),
                OnHide = control => { },
                OnClose = this.RemovePage,
                OnApplySmartPartInfo = (control, info) => PageOf(control).Text = info.Title,
            };
            this.SelectedIndexChanged += (sender, e) =>
            {
                // Only a control the composer knows counts as a smart part, so selecting a page
                // added in the designer activates nothing.
                var part = this.SelectedTab == null ? null : this.SelectedTab.Controls.Cast<Control>().FirstOrDefault(c => this.composer.SmartParts.Contains(c));
                if (part != null)
                {
                    this.composer.Activate(part);
                }
            };
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated
        {
            // Subscribers are attached to the composer itself, so they see exactly the events the
            // composer raises.
            add { this.composer.SmartPartActivated += value; }
            remove { this.composer.SmartPartActivated -= value; }
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartClosed
        {
            add { this.composer.SmartPartClosed += value; }
            remove { this.composer.SmartPartClosed -= value; }
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing
        {
            add { this.composer.SmartPartClosing += value; }
            remove { this.composer.SmartPartClosing -= value; }
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartDeactivated
        {
            add { this.composer.SmartPartDeactivated += value; }
            remove { this.composer.SmartPartDeactivated -= value; }
        }

        /// <summary>Gets the key (the control's name).</summary>
        public string Key
        {
            get { return this.Name; }
        }

        /// <summary>Gets or sets the work item; setting it adds the workspace to the work item's workspaces.</summary>
        public UIWorkItem WorkItem
        {
            get
            {
                return this.workItem;
            }

            set
            {
                this.workItem = value;
                // The Contains test stops a second assignment of the same work item from
                // registering the workspace twice. The workspace is registered under its Name.
                if (value != null && !value.Workspaces.Contains(this))
                {
                    value.Workspaces.Add(this, this.Name);
                }
            }
        }

        /// <summary>Gets or sets the workspace manager.</summary>
        public IWorkspaceManager WorkspaceManager { get; set; }

        /// <inheritdoc />
        public object ActiveSmartPart
        {
            get { return this.composer.ActiveSmartPart; }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> SmartParts
        {
            get { return this.composer.SmartParts; }
        }

        /// <inheritdoc />
        public void Activate(object smartPart)
        {
            this.composer.Activate(smartPart);
        }

        /// <inheritdoc />
        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo)
        {
            this.composer.ApplySmartPartInfo(smartPart, smartPartInfo);
        }

        /// <inheritdoc />
        public void Close(object smartPart)
        {
            this.composer.Close(smartPart);
        }

        /// <inheritdoc />
        public void Hide(object smartPart)
        {
            this.composer.Hide(smartPart);
        }

        /// <inheritdoc />
        public void Show(object smartPart)
        {
            this.composer.Show(smartPart, null);
        }

        /// <inheritdoc />
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            this.composer.Show(smartPart, smartPartInfo);
        }

        private static TabPage PageOf(Control control)
        {
            // PageOf relies on AddPage having put the control directly on its own TabPage.
            return (TabPage)control.Parent;
        }

        private void AddPage(Control control, ISmartPartInfo info)
        {
            // A null title or description becomes an empty string, so the page never gets null
            // text.
            var page = new TabPage(info.Title ?? string.Empty) { ToolTipText = info.Description ?? string.Empty };
            // Docking with Fill makes the smart part take up the whole page.
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            this.TabPages.Add(page);
        }

        private void RemovePage(Control control)
        {
            TabPage page = PageOf(control);
            // The control is detached before the page is disposed, because disposing a control
            // also disposes its children. This way the smart part survives being closed.
            page.Controls.Remove(control);
            this.TabPages.Remove(page);
            page.Dispose();
        }
    }
}
