/*
 * Shows one context link group as a panel of ContextLinkLabel controls that follows the group's
 * link collection. The constructor stores the shared services, subscribes to the group's add and
 * remove events, and then calls the subclass's InitializeContextLinkGroup, which builds the
 * initial labels and bindings. Each label lives in the subclass's LinkParent. Every add, remove,
 * resize or label visibility change ends in the subclass's ResizeControl. Dispose undoes the
 * subscriptions and the action items registered with the ActionItemsRemover.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    internal abstract class ContextLinkGroupPanelBase : UserControl
    {
        #region Public Events

        /// <summary>
        /// Raised after a new label has been placed in LinkParent and before the layout is
        /// recalculated.
        /// </summary>
        public event EventHandler<DataEventArgs<ContextLinkLabel>> LinkLabelAdded;
        public event EventHandler<DataEventArgs<ContextLinkLabel>> LinkLabelRemoved;

        #endregion

        protected internal ContextLinkGroupPanelBase(IContextLinkGroup contextLinkGroup,
            UIWorkItem workItem, IActionManager actionManager, IActionSourceHost actionSourceHost,
            ActionItemsRemover actionItemsRemover, IPresentationManager presentationManager,
            ISkinningManager skinningManager)
        {
            this.WorkItem = workItem;
            this.ActionManager = actionManager;
            this.ActionSourceHost = actionSourceHost;
            this.ActionItemsRemover = actionItemsRemover;
            this.PresentationManager = presentationManager;
            this.ContextLinkGroup = contextLinkGroup;
            this.SkinningManager = skinningManager;

            // From here on, links added to or removed from the group create or drop labels through
            // AddContextLink and RemoveContextLink.
            contextLinkGroup.ContextLinkAdded += this.OnContextLinkAdded;
            contextLinkGroup.ContextLinkRemoved += this.OnContextLinkRemoved;

            this.InitializeComponent();

            // The group key becomes the control name, so panels for different groups can be told
            // apart by name.
            this.Name = contextLinkGroup.Key;

            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // This abstract call runs inside the base constructor, so the subclass override
            // executes before the subclass constructor body. Anything it relies on, such as
            // LinkParent, must already be available at that point.
            this.InitializeContextLinkGroup();
        }

        #region Abstract Methods

        protected abstract void InitializeContextLinkGroup();
        protected abstract void ResizeControl();

        protected abstract Control LinkParent { get; }

        #endregion

        /// <summary>
        /// The group holds references to this panel through its event subscriptions, so they are
        /// removed here. The remover is asked to drop the action item registered under the group's
        /// ActionKey.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.LinkLabelAdded = null;
                this.LinkLabelRemoved = null;

                if (this.ActionItemsRemover != null)
                {
                    if (this.ContextLinkGroup != null)
                        this.ActionItemsRemover.RemoveAddedActionItem(this.ContextLinkGroup.ActionKey);

                    this.ActionItemsRemover = null;
                }

                if (this.ContextLinkGroup != null)
                {
                    this.ContextLinkGroup.ContextLinkAdded -= this.OnContextLinkAdded;
                    this.ContextLinkGroup.ContextLinkRemoved -= this.OnContextLinkRemoved;
                    this.ContextLinkGroup = null;
                }

                this.ActionSourceHost = null;
                this.WorkItem = null;
                this.PresentationManager = null;
            }

            base.Dispose(disposing);
        }

        #region AutoSize

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ContextLinkGroupPanelBase"/> is autosized.
        /// </summary>
        /// <value><c>True</c> if autosized; otherwise, <c>false</c>.</value>
        public sealed override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        #endregion AutoSize

        #region Properties

        private ISkinningManager SkinningManager { get; set; }
        public IContextLinkGroup ContextLinkGroup { get; private set; }
        public UIWorkItem WorkItem { get; private set; }
        public IActionManager ActionManager { get; private set; }
        public IActionSourceHost ActionSourceHost { get; private set; }
        internal ActionItemsRemover ActionItemsRemover { get; private set; }
        public IPresentationManager PresentationManager { get; private set; }

        /// <summary>
        /// This is the inverse of Visible and is the target of the AccessDenied status binding.
        /// Setting it to true hides the panel. The Visible binding writes the same underlying
        /// property, so whichever status changes last decides visibility.
        /// </summary>
        public bool AccessDenied
        {
            get { return !this.Visible; }
            set { this.Visible = !value; }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Initializes the ContextLinkGroup by initializing the gui components this consists of containerlabel and links.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            this.Resize += this.OnResize;
        }

        /// <summary>
        /// Initializes the action binding for the complete contextLinkGroup; the action binding is bind to the ContextLinkGroup itself.
        /// </summary>
        protected void InitializeActionBinding()
        {
            // An existing action source for the key is reused. Only a newly created source is
            // handed to the remover, so disposal cleans up only what this panel added.
            IActionSource actionSource = this.ActionSourceHost.GetActionSource(this.ContextLinkGroup.ActionKey);
            if (actionSource == null)
            {
                actionSource = this.ActionSourceHost.AddNewActionSource(this.ContextLinkGroup.ActionKey);
                if (this.ActionItemsRemover != null)
                    this.ActionItemsRemover.AddActionSource(actionSource);
            }

            if (actionSource != null)
            {
                // Each binding maps a panel property to an action status. Enabled follows
                // Executable, Visible follows Visible, and AccessDenied follows AccessDenied.
                // Every binding that is created is registered with the remover so it can be
                // undone.
                IActionStatusBinding actionStatusBinding = actionSource.AddNewActionStatusBinding(this, "Enabled", "Executable");
                if (actionStatusBinding != null && this.ActionItemsRemover != null)
                    this.ActionItemsRemover.AddActionStatusBinding(actionSource, actionStatusBinding);

                actionStatusBinding = actionSource.AddNewActionStatusBinding(this, "Visible", "Visible");
                if (actionStatusBinding != null && this.ActionItemsRemover != null)
                    this.ActionItemsRemover.AddActionStatusBinding(actionSource, actionStatusBinding);

                actionStatusBinding = actionSource.AddNewActionStatusBinding(this, "AccessDenied", "AccessDenied");
                if (actionStatusBinding != null && this.ActionItemsRemover != null)
                    this.ActionItemsRemover.AddActionStatusBinding(actionSource, actionStatusBinding);
            }
            else
            {
                // When no source can be obtained, the error is traced and the panel stays unbound
                // instead of throwing.
                Tracer.Error(TraceCategories.Default, "Could not create ActionSource for {0}", this.ContextLinkGroup.ActionKey );
            }
        }

        protected internal ContextLinkLabel CreateContextLinkLabel(IContextLink link)
        {
            // Each label receives the same services as the panel, including the remover, so its
            // own action items are cleaned up the same way.
            return new ContextLinkLabel(link, this.WorkItem, this.ActionManager, this.ActionSourceHost, this.ActionItemsRemover, this.PresentationManager, this.SkinningManager);
        }

        /// <summary>
        /// Adds all given ContextLinks inside ContextLinkGroup.
        /// </summary>
        protected void CreateLinkLabels()
        {
            // Used for the initial fill. Later changes arrive through the group's events.
            foreach (IContextLink link in this.ContextLinkGroup.ContextLinks)
                this.AddContextLink(link);
        }

        /// <summary>
        /// The enumeration is lazy, so it reflects LinkParent's children at the time it is
        /// iterated. It yields nothing while LinkParent is null. Children that are not
        /// ContextLinkLabel are skipped.
        /// </summary>
        public virtual IEnumerable<ContextLinkLabel> GetLinkLabels()
        {
            if (this.LinkParent == null)
                yield break;

            foreach (ContextLinkLabel control in this.LinkParent.Controls.OfType<ContextLinkLabel>())
                yield return control;
        }

        protected virtual IEnumerable<ContextLinkLabel> GetVisibleLinkLabels()
        {
            return this.GetLinkLabels().Where(control => control.Visible);
        }

        protected int GetVisibleLinkLabelHeight()
        {
            // Hidden labels do not count toward the height, so hiding a label shrinks the
            // preferred size.
            return this.GetVisibleLinkLabels().Sum(control => control.Height);
        }

        protected int GetMaxVisibleLinkLabelWidth()
        {
            // The fold starts at 0, so the result is 0 when no label is visible.
            return this.GetVisibleLinkLabels().Aggregate(0, (current, control) => Math.Max(current, control.Width));
        }

        protected int GetVisibleLinkLabelCount()
        {
            // The sequence is materialised into a list only to count it.
            return new List<ContextLinkLabel>(this.GetVisibleLinkLabels()).Count;
        }

        #endregion Public Methods

        #region GetPreferredSize-Override

        /// <summary>
        /// retrieves the size of a rectangular area into which 
        /// a control can be fitted. 
        /// </summary>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            // The panel reports the widest visible label and the summed heights, which fits labels
            // stacked vertically. proposedSize is ignored. For example, visible labels of 80x20
            // and 120x18 give a preferred size of 120x38.
            return new System.Drawing.Size(GetMaxVisibleLinkLabelWidth(), GetVisibleLinkLabelHeight());
        }

        #endregion GetPreferredSize-Override

        #region Protected Methods

        /// <summary>
        /// The order is: place the label, notify listeners, relayout, and then attach the
        /// visibility handler. LinkParent is not null-checked here, unlike in GetLinkLabels.
        /// </summary>
        protected virtual void AddContextLink(IContextLink link)
        {
            ContextLinkLabel linkLabel = this.CreateContextLinkLabel(link);

            // Add the link to the control Collection
            this.LinkParent.Controls.Add(linkLabel);

            // Notify the LinkLabel added.
            this.NotifyLinkLabelAdded(linkLabel);

            // Recalculate LinkLabel Layout
            this.ResizeControl();

            // From this point, hiding or showing the label triggers ResizeControl.
            linkLabel.VisibleChanged += this.OnLabelVisibleChanged;
        }

        protected virtual void RemoveContextLink(IContextLink link)
        {
            // An unknown key finds no label, and only the relayout below runs.
            ContextLinkLabel linkLabel = this.GetContextLinkLabel(link.Key);
            if (linkLabel != null)
            {
                // The handler is detached first so the label being removed no longer triggers
                // relayouts.
                linkLabel.VisibleChanged -= this.OnLabelVisibleChanged;

                // Remove the link from the control Collection
                this.LinkParent.Controls.Remove(linkLabel);

                // Notify the LinkLabel removed.
                this.NotifyLinkLabelRemoved(linkLabel);

                // Dispose this ContextLink
                linkLabel.Dispose();
            }

            // Recalculate LinkLabel Layout
            this.ResizeControl();
        }

        /// <summary>
        /// Returns the first label whose link key equals key, or null when none matches. Labels
        /// without a ContextLink are passed over.
        /// </summary>
        protected internal virtual ContextLinkLabel GetContextLinkLabel(string key)
        {
            // Every child of LinkParent must be a ContextLinkLabel; any other control makes Cast
            // throw here, whereas GetLinkLabels skips it.
            foreach (ContextLinkLabel contextLinkLabel in this.LinkParent.Controls.Cast<ContextLinkLabel>())
            {
                if (contextLinkLabel.ContextLink != null && contextLinkLabel.ContextLink.Key == key)
                    return contextLinkLabel;
            }
            return null;
        }

        protected void NotifyLinkLabelAdded(ContextLinkLabel linkLabel)
        {
            // The delegate is copied to a local so a handler detached between the null check and
            // the call cannot cause a null invocation.
            EventHandler<DataEventArgs<ContextLinkLabel>> handler = this.LinkLabelAdded;
            if (handler != null)
                handler(this, new DataEventArgs<ContextLinkLabel>(linkLabel));
        }

        protected void NotifyLinkLabelRemoved(ContextLinkLabel linkLabel)
        {
            EventHandler<DataEventArgs<ContextLinkLabel>> handler = this.LinkLabelRemoved;
            if (handler != null)
                handler(this, new DataEventArgs<ContextLinkLabel>(linkLabel));
        }

        #endregion Protected Methods

        #region Event Handler

        private void OnResize(object sender, EventArgs e)
        {
            // InitializeComponent wires this handler, so every size change of the panel reruns the
            // subclass layout.
            this.ResizeControl();
        }

        protected void OnLabelVisibleChanged(object sender, EventArgs e)
        {
            this.ResizeControl();
        }

        private void OnContextLinkRemoved(object sender, DataEventArgs<IContextLink> e)
        {
            // This is forwarded from the group's ContextLinkRemoved event, which was subscribed in
            // the constructor and is removed in Dispose.
            this.RemoveContextLink(e.Data);
        }

        private void OnContextLinkAdded(object sender, DataEventArgs<IContextLink> e)
        {
            // This is forwarded from the group's ContextLinkAdded event, so a new link gets its
            // label immediately.
            this.AddContextLink(e.Data);
        }


        #endregion Event Handler
    }
}
