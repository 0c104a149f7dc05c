/*
 * Places smart parts into named child controls of a panel through a WorkspaceComposer. The
 * composer keeps the list of smart parts, the active part and the events, while the callbacks here
 * only move, show, hide and detach controls. Show and ApplySmartPartInfo both go through Place, so
 * new info can move a part to another zone or change how it docks. Closing only detaches the
 * control and never disposes it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// A workspace of zones: a smart part goes into the child control named by its <see cref="ZoneSmartPartInfo.ZoneName"/>
    /// (the workspace itself when there is none) and docks there as the info says.
    /// </summary>
    public class ZoneWorkspace : Panel, IWorkspace, IKeyedObject
    {
        private readonly WorkspaceComposer composer;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ZoneWorkspace()
        {
            // An info that is not a ZoneSmartPartInfo becomes null through the as cast, so such a
            // part lands in the panel itself, docked Fill.
            this.composer = new WorkspaceComposer(this)
            {
                OnShow = (control, info) => this.Place(control, info as ZoneSmartPartInfo),
                OnActivate = control => { control.Visible = true; control.BringToFront(); },
                OnHide = control => control.Visible = false,
                OnClose = control => { if (control.Parent != null) { control.Parent.Controls.Remove(control); } },
                OnApplySmartPartInfo = (control, info) => this.Place(control, info as ZoneSmartPartInfo),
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

        private void Place(Control control, ZoneSmartPartInfo info)
        {
            // The search with true descends into nested controls, so a zone can sit inside other
            // containers of the panel.
            Control[] zones = info == null || string.IsNullOrEmpty(info.ZoneName) ? new Control[0] : this.Controls.Find(info.ZoneName, true);
            // The first control with the name is used; with no match, the panel itself is the
            // zone. For example, ZoneName "Left" with no such control places the part in the
            // panel.
            Control zone = zones.Length > 0 ? zones[0] : this;
            // DockStyle.None is treated as Fill, so a placed part never stays undocked.
            control.Dock = info == null || info.Dock == DockStyle.None ? DockStyle.Fill : info.Dock;
            // The part is reparented only when its zone changes; adding it to another control's
            // collection also takes it out of the old parent.
            if (control.Parent != zone)
            {
                zone.Controls.Add(control);
            }
        }
    }
}
