using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.PresentationModel.Workspaces
{
    /// <summary>
    /// The bookkeeping every workspace shares: which smart parts it shows, which one is active, and the events
    /// it raises. A workspace control creates one, hands it the steps that touch its WinForms container, and
    /// forwards its <see cref="IWorkspace"/> members to it. Adapters (<see cref="ISmartPart.IsAdapter"/>) are
    /// replaced by their control, so the events and <see cref="SmartParts"/> carry the controls.
    /// </summary>
    public sealed class WorkspaceComposer
    {
        private readonly IWorkspace owner;
        private readonly List<object> smartParts = new List<object>();

        /// <summary>
        /// Initializes a new instance for the workspace.
        /// </summary>
        public WorkspaceComposer(IWorkspace owner)
        {
            this.owner = owner;
        }

        /// <summary>Raised as <see cref="IWorkspace.SmartPartActivated"/>.</summary>
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        /// <summary>Raised as <see cref="IWorkspace.SmartPartClosed"/>.</summary>
        public event EventHandler<WorkspaceEventArgs> SmartPartClosed;

        /// <summary>Raised as <see cref="IWorkspace.SmartPartClosing"/>.</summary>
        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        /// <summary>Raised as <see cref="IWorkspace.SmartPartDeactivated"/>.</summary>
        public event EventHandler<WorkspaceEventArgs> SmartPartDeactivated;

        /// <summary>Puts a new smart part into the container.</summary>
        public Action<Control, ISmartPartInfo> OnShow { get; set; }

        /// <summary>Brings a smart part to the front of the container.</summary>
        public Action<Control> OnActivate { get; set; }

        /// <summary>Hides a smart part in the container.</summary>
        public Action<Control> OnHide { get; set; }

        /// <summary>Takes a smart part out of the container.</summary>
        public Action<Control> OnClose { get; set; }

        /// <summary>Applies a smart part info in the container.</summary>
        public Action<Control, ISmartPartInfo> OnApplySmartPartInfo { get; set; }

        /// <summary>Gets the active smart part, or null.</summary>
        public object ActiveSmartPart { get; private set; }

        /// <summary>Gets the smart parts shown.</summary>
        public ReadOnlyCollection<object> SmartParts
        {
            get { return new ReadOnlyCollection<object>(this.smartParts.ToArray()); }
        }

        /// <summary>
        /// Gets the control a smart part stands for: the platform object of an adapter, or the part itself.
        /// </summary>
        public static object Unwrap(object smartPart)
        {
            var part = smartPart as ISmartPart;
            return part != null && part.IsAdapter ? part.PlatformObject : smartPart;
        }

        /// <summary>
        /// Gets the info the smart part gives through <see cref="ISmartPartInfoProvider"/>, or null.
        /// </summary>
        public static ISmartPartInfo GetSmartPartInfo(object smartPart, Type infoType)
        {
            var provider = smartPart as ISmartPartInfoProvider;
            return provider != null ? provider.GetSmartPartInfo(infoType) : null;
        }

        /// <summary>Shows the smart part (or activates it when it is shown already).</summary>
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            object part = Unwrap(smartPart);
            var control = part as Control;
            if (control == null)
            {
                throw new ArgumentException("A smart part must be a control.", "smartPart");
            }

            if (!this.smartParts.Contains(part))
            {
                this.smartParts.Add(part);
                if (this.OnShow != null)
                {
                    this.OnShow(control, smartPartInfo ?? GetSmartPartInfo(part, typeof(ISmartPartInfo)) ?? new SmartPartInfo(control.Text, string.Empty));
                }
            }

            this.Activate(part);
        }

        /// <summary>Makes the smart part the active one.</summary>
        public void Activate(object smartPart)
        {
            object part = Unwrap(smartPart);
            if (!this.smartParts.Contains(part))
            {
                return;
            }

            if (this.OnActivate != null)
            {
                this.OnActivate((Control)part);
            }

            if (!ReferenceEquals(this.ActiveSmartPart, part))
            {
                this.Deactivate();
                this.ActiveSmartPart = part;
                Raise(this.SmartPartActivated, this.owner, new WorkspaceEventArgs(part));
            }
        }

        /// <summary>Hides the smart part; it stays in <see cref="SmartParts"/>.</summary>
        public void Hide(object smartPart)
        {
            object part = Unwrap(smartPart);
            if (!this.smartParts.Contains(part))
            {
                return;
            }

            if (this.OnHide != null)
            {
                this.OnHide((Control)part);
            }

            if (ReferenceEquals(this.ActiveSmartPart, part))
            {
                this.Deactivate();
            }
        }

        /// <summary>
        /// Closes the smart part unless a <see cref="SmartPartClosing"/> handler cancels; returns whether it was closed.
        /// </summary>
        public bool Close(object smartPart)
        {
            object part = Unwrap(smartPart);
            if (!this.smartParts.Contains(part))
            {
                return false;
            }

            var closing = new WorkspaceCancelEventArgs(part);
            var handler = this.SmartPartClosing;
            if (handler != null)
            {
                handler(this.owner, closing);
            }

            if (closing.Cancel)
            {
                return false;
            }

            if (ReferenceEquals(this.ActiveSmartPart, part))
            {
                this.Deactivate();
            }

            this.smartParts.Remove(part);
            if (this.OnClose != null)
            {
                this.OnClose((Control)part);
            }

            Raise(this.SmartPartClosed, this.owner, new WorkspaceEventArgs(part));
            return true;
        }

        /// <summary>Applies the info to the smart part.</summary>
        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo)
        {
            var control = Unwrap(smartPart) as Control;
            if (control != null && this.smartParts.Contains(control) && this.OnApplySmartPartInfo != null)
            {
                this.OnApplySmartPartInfo(control, smartPartInfo);
            }
        }

        private void Deactivate()
        {
            object previous = this.ActiveSmartPart;
            if (previous != null)
            {
                this.ActiveSmartPart = null;
                Raise(this.SmartPartDeactivated, this.owner, new WorkspaceEventArgs(previous));
            }
        }

        private static void Raise(EventHandler<WorkspaceEventArgs> handler, object sender, WorkspaceEventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
