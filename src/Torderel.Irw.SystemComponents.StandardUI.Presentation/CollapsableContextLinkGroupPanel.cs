/*
 * Shows one context-link group as a collapsible box, with a caption bound to a presentation's text
 * and the links stacked one per row in a single-column table. The constructor stores the
 * presentation manager and then binds the caption through InitializePresentationBinding. That step
 * uses extendedCollapsiblePanel1, so InitializeComponent must already have created the panel by
 * then. Adding or removing a link, expanding and collapsing all end by pinning the control's
 * height: caption height plus the table's preferred height, or the caption height alone. The
 * table's Layout handler hides the whole control when the table holds nothing but its padding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    internal class CollapsableContextLinkGroupPanel : ContextLinkGroupPanelBase
    {
        #region Members ===========================================================
        private ExtendedCollapsiblePanel extendedCollapsiblePanel1;
        TableLayoutPanel flowPanel;
        private readonly IPresentationManager presentationManager;
        #endregion

        #region Constructor / Destructor =========================================

        public CollapsableContextLinkGroupPanel(
            IContextLinkGroup contextLinkGroup, 
            UIWorkItem workItem , 
            IActionManager actionManager, 
            IActionSourceHost actionSourceHost, 
            ActionItemsRemover actionItemsRemover,
            IPresentationManager presentationManager,
            ISkinningManager skinningManager)
            : base(contextLinkGroup, workItem, actionManager, actionSourceHost, actionItemsRemover, presentationManager, skinningManager)
        {
            // Must be assigned before the binding call, which reads this field rather than the
            // parameter.
            this.presentationManager = presentationManager;
            InitializePresentationBinding();
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
				// Each child is disposed and then set to null, so a repeated Dispose call skips
				// it.
				if (flowPanel != null)
				{
					flowPanel.Dispose();
					flowPanel = null;
				}

				if (extendedCollapsiblePanel1 != null)
				{
					extendedCollapsiblePanel1.Dispose();
					extendedCollapsiblePanel1 = null;
				}
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer Initialization ================================
        /// <summary>
        /// The table is docked inside the caption panel, and its Layout handler is attached before
        /// any rows exist.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            extendedCollapsiblePanel1 = new ExtendedCollapsiblePanel(40);

			flowPanel = new TableLayoutPanel();
			flowPanel.Layout += OnLayout;

            extendedCollapsiblePanel1.SuspendLayout();
            SuspendLayout();
            // 
            // extendedCollapsiblePanel1
            // 
            extendedCollapsiblePanel1.BackColor = Color.Transparent;
            extendedCollapsiblePanel1.Caption = "extendedCollapsiblePanel1";
            extendedCollapsiblePanel1.CaptionCornerType = CornerType.None;
            extendedCollapsiblePanel1.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            extendedCollapsiblePanel1.CaptionGradient.End = Color.Silver;
            extendedCollapsiblePanel1.CaptionGradient.Start = Color.Silver;
            extendedCollapsiblePanel1.CaptionUnderline = Color.FromArgb(0, 255, 255, 255);
            extendedCollapsiblePanel1.CollapsedRemainingPanelHeight = 23;
            extendedCollapsiblePanel1.Controls.Add(flowPanel);
            extendedCollapsiblePanel1.CurveRadius = 0;
            extendedCollapsiblePanel1.Dock = DockStyle.Fill;
            extendedCollapsiblePanel1.ForeColor = SystemColors.WindowText;
            extendedCollapsiblePanel1.ImageItems.ExtendedImageSet = null;
            extendedCollapsiblePanel1.Location = new Point(0, 0);
            extendedCollapsiblePanel1.Name = "extendedCollapsiblePanel1";
            extendedCollapsiblePanel1.PanelGradient.End = Color.Transparent;
            extendedCollapsiblePanel1.PanelGradient.Start = Color.Transparent;
            extendedCollapsiblePanel1.PanelStyle = ExtendedCollapsiblePanelStyle.Rounded_3D;
            extendedCollapsiblePanel1.Size = new Size(100, 100);
            extendedCollapsiblePanel1.TabIndex = 0;
            extendedCollapsiblePanel1.TextColors.Background = SystemColors.ControlText;
            extendedCollapsiblePanel1.TextColors.Foreground = SystemColors.ControlText;
            extendedCollapsiblePanel1.TextHighlightColors.Background = Color.Gray;
            extendedCollapsiblePanel1.TextHighlightColors.Foreground = Color.Gray;
            extendedCollapsiblePanel1.VertAlignment = StringAlignment.Center;
            extendedCollapsiblePanel1.Expanded += OnExpanded;
            extendedCollapsiblePanel1.Collapsed += OnCollapsed;
            extendedCollapsiblePanel1.AutoSize = true;
            extendedCollapsiblePanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            extendedCollapsiblePanel1.TabStop = true;
            //
            // flowPanel
            // 
            flowPanel.BackColor = Color.White;
            flowPanel.Location = new Point(5, 28);
            flowPanel.Name = "flowPanel";
            flowPanel.Margin = new Padding(1);
            flowPanel.Size = new Size(149, 139);
            flowPanel.TabIndex = 0;
            flowPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			flowPanel.Dock = DockStyle.Fill;
			flowPanel.AutoSize = true;
			flowPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			//
			// this
			//
			Controls.Add(extendedCollapsiblePanel1);
            Name = "CollapsableContextLinkGroupPanel";
            Size = new Size(100, 100);
            Margin = new Padding(5);
            Dock = DockStyle.Fill;
            Controls.SetChildIndex(extendedCollapsiblePanel1, 0);
            extendedCollapsiblePanel1.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion

        #region Overrides ========================================================

        protected override Control LinkParent
        {
            get { return flowPanel; }
        }

        /// <summary>
        /// With 10 on every side, an empty table has a preferred size of 20x20; OnLayout treats
        /// exactly that size as empty.
        /// </summary>
        protected override void InitializeContextLinkGroup()
        {
            flowPanel.Padding = new Padding(10);
            CreateLinkLabels();
        }

        #endregion

        #region Methods ==========================================================
		
		private void InitializePresentationBinding()
        {
            // PresentationKey takes precedence over ActionKey. If both are empty, nothing is bound
            // and the caption keeps its designer text.
            if (!string.IsNullOrEmpty(ContextLinkGroup.PresentationKey))
            {
                var presentation = presentationManager.GetPresentation(ContextLinkGroup.PresentationKey, WorkItem);

                // A missing presentation is created first; the caption is bound to the new one
                // and to one that already exists alike.
                if (presentation == null)
                {
                    //add presentation if needed
                    presentation = presentationManager.AddNewPresentation(ContextLinkGroup.PresentationKey, WorkItem);
                    //assign the DataHandler so the Image and Color of the presentation can be used
                    presentation.ResourceDataHandlerRef = ContextLinkGroup.PresentationResourceDataKey;
                    //trigger the DataHandler to write the current properties in the presentation
                    presentation.Update();

                    //ensure that the text has an start value (= the key)
                    if (string.IsNullOrEmpty(presentation.Text))
                        presentation.Text = ContextLinkGroup.PresentationKey;
                }

                // Binds the caption to the presentation text; a new presentation has been given
                // a value above, so its caption never starts blank.
                presentation.AddNewPresentationBinding(extendedCollapsiblePanel1, "Caption", "Text");
            }
            else if (!string.IsNullOrEmpty(ContextLinkGroup.ActionKey))
            {
                // Follows the same create-if-missing steps as the branch above, but keyed by
                // ActionKey.
                var action = presentationManager.GetPresentation(ContextLinkGroup.ActionKey, WorkItem);

                if (action == null)
                {
                    //add action if needed
                    action = presentationManager.AddNewPresentation(ContextLinkGroup.ActionKey, WorkItem);
                    //assign the DataHandler so the Image and Color of the action can be used
                    action.ResourceDataHandlerRef = ContextLinkGroup.PresentationResourceDataKey;
                    //trigger the DataHandler to write the current properties in the presentation
                    action.Update();

                    //ensure that the text has an start value (= the actionkey)
                    if (string.IsNullOrEmpty(action.Text))
                        action.Text = ContextLinkGroup.ActionKey;
                }

                action.AddNewPresentationBinding(extendedCollapsiblePanel1, "Caption", "Text");
            }
        }

        protected override void ResizeControl()
        {
            if (extendedCollapsiblePanel1.IsExpanded)
            {
                SetExpandedSize();
            }
            else
            {
                SetCollapsedSize();
            }
        }

        private void SetExpandedSize()
        {
            // The expanded height is only recomputed once the control is parented; until then the
            // previous limits stay.
            if (Parent == null)
            {
                return;
            }

            // For example, a caption height of 23 and a table preferred height of 60 give a fixed
            // height of 83. Setting maximum equal to minimum locks the height, and the width of 0
            // sets no width limit.
            MinimumSize = new Size(0,
                extendedCollapsiblePanel1.CollapsedRemainingPanelHeight +
                flowPanel.PreferredSize.Height);
            MaximumSize = MinimumSize;
        }

        private void SetCollapsedSize()
        {
            MinimumSize = new Size(0, extendedCollapsiblePanel1.CollapsedRemainingPanelHeight);
            MaximumSize = MinimumSize;
        }

        protected override void AddContextLink(IContextLink link)
        {
            var label = CreateContextLinkLabel(link);

            label.Margin = new Padding(0);
            // Every label gets a new auto-size row and goes into the last one: with 3 row styles
            // it lands in row 2.
            flowPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            flowPanel.SetCellPosition(label, new TableLayoutPanelCellPosition(0, flowPanel.RowStyles.Count - 1));
            flowPanel.Controls.Add(label);
            NotifyLinkLabelAdded(label);
            label.VisibleChanged += OnLabelVisibleChanged;
            ResizeControl();
        }

        protected override void RemoveContextLink(IContextLink link)
        {
            var label = GetContextLinkLabel(link.Key);

            if (label != null)
            {
                // A row of -1 skips the removal and shift, but the handler is still detached and
                // the removal still reported.
                var labelIndex = flowPanel.GetRow(label);

                if (labelIndex > -1)
                {
                    flowPanel.Controls.Remove(label);
                    var count = flowPanel.RowStyles.Count;

                    // Moves each label below the removed one up a row so no gap is left. Removing
                    // row 1 of 4 moves rows 2 and 3 to 1 and 2. Row styles are never removed, so
                    // the count keeps growing.
                    for (var i = labelIndex + 1; i < count; i++)
                    {
                        var control = flowPanel.GetControlFromPosition(0, i);
                        if (control != null)
                        {
                            flowPanel.SetCellPosition(control, new TableLayoutPanelCellPosition(0, i - 1));
                        }
                    }
                }

                label.VisibleChanged -= OnLabelVisibleChanged;
                NotifyLinkLabelRemoved(label);
            }

            ResizeControl();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Width comes from the table's preferred width; height is the caption panel's current
            // height, whatever size is proposed.
            return new Size(flowPanel.PreferredSize.Width, extendedCollapsiblePanel1.Height);
        }
        #endregion

        #region Event Handler ====================================================

        void OnExpanded(Object sender, EventArgs e)
        {
            SetExpandedSize();
        }

        void OnCollapsed(Object sender, EventArgs e)
        {
            SetCollapsedSize();
        }

        private void OnLayout(Object sender, LayoutEventArgs e)
        {
            // The control is visible only when the table's preferred size is neither empty nor
            // equal to its padding alone.
            Visible = LinkParent.PreferredSize != Size.Empty && LinkParent.PreferredSize != new Size(LinkParent.Padding.Left + LinkParent.Padding.Right, LinkParent.Padding.Top + LinkParent.Padding.Bottom);
        }

        #endregion
    }
}
