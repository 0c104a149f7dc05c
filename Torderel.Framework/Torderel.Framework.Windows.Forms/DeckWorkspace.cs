using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// A workspace that stacks its smart parts like a deck of cards: each fills the panel, the active one lies on
    /// top; closing it uncovers the one shown before.
    /// </summary>
    public class DeckWorkspace : Panel, IWorkspace, IKeyedObject
    {
        private readonly WorkspaceComposer composer;
        private UIWorkItem workItem;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DeckWorkspace()
        {
            // A card comes in hidden and its activation shows it, so that it sees itself become visible.
            this.composer = new WorkspaceComposer(this)
            {
                OnShow = (control, info) => { control.Visible = false; control.Dock = DockStyle.Fill; this.Controls.Add(control); },
                OnActivate = control => { control.Visible = true; control.BringToFront(); },
                OnHide = control => control.Visible = false,
                OnClose = control => this.Controls.Remove(control),
                OnApplySmartPartInfo = (control, info) => { },
            };
            this.composer.SmartPartClosed += (sender, e) =>
            {
                ReadOnlyCollection<object> rest = this.composer.SmartParts;
                if (rest.Count > 0 && this.composer.ActiveSmartPart == null)
                {
                    this.composer.Activate(rest[rest.Count - 1]);
                }
            };
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated
        {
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
                if (value != null && !value.Workspaces.Contains(this))
                {
                    value.Workspaces.Add(this, this.Name);
                }
            }
        }

        /// <summary>Gets or sets the workspace manager.</summary>
        public IWorkspaceManager WorkspaceManager { get; set; }

        /// <summary>Gets the control of the active smart part, or null.</summary>
        public Control ActiveSmartPart
        {
            get { return (Control)this.composer.ActiveSmartPart; }
        }

        /// <inheritdoc />
        object IWorkspace.ActiveSmartPart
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
    }
}
