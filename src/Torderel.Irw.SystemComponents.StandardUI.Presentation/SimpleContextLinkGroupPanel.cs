namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System.Drawing;
    using System.Windows.Forms;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Skinning;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    /// <summary>
    ///   The simple context link group panel</summary>
    internal class SimpleContextLinkGroupPanel : ContextLinkGroupPanelBase
    {
        #region Fields

        /// <summary>
        /// Draw Border
        /// </summary>
        private bool border;

        /// <summary>
        /// Lovontainer für die ContextLinkLabels der Gruppe.
        /// </summary>
        private TableLayoutPanel innerPanel;
        #endregion

        /// <summary>
        ///   Initializes a new instance of the <see cref="SimpleContextLinkGroupPanel" /> class.</summary>
        /// <param name="contextLinkGroup">
        ///   The context Link Group.</param>
        /// <param name="workItem">
        ///   The work Item.</param>
        /// <param name="actionManager">
        ///   The action Manager.</param>
        /// <param name="actionSourceHost">
        ///   The action Source Host.</param>
        /// <param name="actionItemsRemover">
        ///   The action Items Remover.</param>
        /// <param name="presentationManager">
        ///   The presentation Manager.</param>
        /// <param name="skinningManager">
        ///   The skinning Manager.</param>
        public SimpleContextLinkGroupPanel(
            IContextLinkGroup contextLinkGroup,
            UIWorkItem workItem,
            IActionManager actionManager,
            IActionSourceHost actionSourceHost,
            ActionItemsRemover actionItemsRemover,
            IPresentationManager presentationManager,
            ISkinningManager skinningManager)
            : base(
            contextLinkGroup,
            workItem,
            actionManager,
            actionSourceHost,
            actionItemsRemover,
            presentationManager,
            skinningManager)
        {
            // A group with no action key gets no action binding of its own.
            if (!string.IsNullOrEmpty(contextLinkGroup.ActionKey))
            {
                InitializeActionBinding();
            }
        }

        #region Properties
        /// <summary>
        /// Gets LinkParent.
        /// </summary>
        protected override Control LinkParent
        {
            // Links are placed into the inner table, not directly into this panel.
            get { return innerPanel; }
        }
        #endregion

        /// <summary>
        ///   Initialisiert die enthaltenen Controls.</summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            this.innerPanel = new TableLayoutPanel();
            this.innerPanel.Layout += OnLayout;
            this.SuspendLayout();

            // 
            // innerPanel
            // 
            this.innerPanel.BackColor = System.Drawing.Color.White;
            this.innerPanel.Location = new System.Drawing.Point(0, 0);
            this.innerPanel.Name = "innerPanel";
            this.innerPanel.Margin = new Padding(1);
            this.innerPanel.Size = new System.Drawing.Size(149, 133);
            this.innerPanel.TabIndex = 0;
            this.innerPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            this.Controls.Add(this.innerPanel);
            this.Margin = new Padding(5);
            this.Name = "SimpleContextLinkGroupPanel";
            this.Size = new System.Drawing.Size(149, 133);
            this.Resize += this.OnResize;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Initialisierung der ContextLinkGroup.
        /// </summary>
        protected override void InitializeContextLinkGroup()
        {
            switch (ContextLinkGroup.Style)
            {
                // Both styles pad the content by 10; only Border turns on the painted frame, the
                // system border stays None.
                case ContextLinkGroupStyle.None:
                    this.BorderStyle = BorderStyle.None;
                    innerPanel.Padding = new Padding(10);
                    break;
                case ContextLinkGroupStyle.Border:
                    this.BorderStyle = BorderStyle.None;
                    border = true;
                    innerPanel.Padding = new Padding(10);
                    break;
            }

            // Labels are created after the padding is set, so the first layout already uses it.
            CreateLinkLabels();
        }

        /// <summary>
        /// CreateLinkLabel into container.
        /// </summary>
        protected override void AddContextLink(IContextLink link)
        {
            ContextLinkLabel linkLabel = this.CreateContextLinkLabel(link);
            linkLabel.Margin = new Padding(0);

            // Each link gets a new auto-sized row and goes into the last one, so links appear in
            // the order they are added.
            this.innerPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.innerPanel.SetCellPosition(linkLabel, new TableLayoutPanelCellPosition(0, this.innerPanel.RowStyles.Count - 1));
            this.innerPanel.Controls.Add(linkLabel);

            NotifyLinkLabelAdded(linkLabel);

            // The handler is attached after the label is added and the notification sent, so that
            // initial visibility settling does not reach it.
            linkLabel.VisibleChanged += OnLabelVisibleChanged;

            ResizeControl();
        }

        /// <summary>
        /// RemoveLinkLabel from container.
        /// </summary>
        protected override void RemoveContextLink(IContextLink link)
        {
            ContextLinkLabel linkLabel = this.GetContextLinkLabel(link.Key);
            if (linkLabel != null)
            {
                // GetRow gives -1 when the label is not in the table; then nothing is moved.
                int index = innerPanel.GetRow(linkLabel);
                if (index > -1)
                {
                    this.innerPanel.Controls.Remove(linkLabel);

                    // now shift all cells
                    int count = innerPanel.RowStyles.Count;
                    // Later controls each move up one row to close the gap. The row style itself
                    // stays, so RowStyles.Count keeps growing with adds.
                    for (int i = index + 1; i < count; i++)
                    {
                        Control control = innerPanel.GetControlFromPosition(0, i);
                        if (control != null)
                        {
                            innerPanel.SetCellPosition(control, new TableLayoutPanelCellPosition(0, i - 1));
                        }
                    }
                }

                linkLabel.VisibleChanged -= OnLabelVisibleChanged;

                NotifyLinkLabelRemoved(linkLabel);
            }

            ResizeControl();
        }

        /// <summary>
        /// Controlgröße ändern.
        /// </summary>
        protected override void ResizeControl()
        {
            // Without a parent there is no width to stretch to, so sizing waits until the panel is
            // placed.
            if (Parent == null)
            {
                return;
            }

            Size prefSize = PreferredSize;

            // The width fills the parent minus this panel's margins, but never below the preferred
            // width. Example: parent 200, margins 5+5, preferred 150 gives 190.
            this.Size = new Size(
                    System.Math.Max(Parent.Width - this.Margin.Left - this.Margin.Right, prefSize.Width),
                    prefSize.Height + innerPanel.Margin.Top + innerPanel.Margin.Bottom);

            innerPanel.Location = new Point(innerPanel.Margin.Left, innerPanel.Margin.Top);
            // The inner panel fills this panel inside its own margin of 1 on every side.
            innerPanel.Size = new Size(
                Width - innerPanel.Margin.Left - innerPanel.Margin.Right,
                Height - innerPanel.Margin.Top - innerPanel.Margin.Bottom);
        }

        /// <summary>
        /// Liefert die bevorzugte Control-Größe.
        /// </summary>
        /// <returns>Control-Größe.</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // The inner panel gets the sum of the MaxWidth of all child columns and the sum of the MaxHeight of all child rows in the table layout.
            // To get the size of this panel we add the inner panel margin (toplevel) to the preferred size.
            Size preferredSize = this.innerPanel.GetPreferredSize(Size.Empty);
            // Example: inner preferred 120 by 60 with margin 1 gives 122 by 62.
            return new Size(
                preferredSize.Width + innerPanel.Margin.Left + innerPanel.Margin.Right,
                preferredSize.Height + innerPanel.Margin.Top + innerPanel.Margin.Bottom);
        }

        /// <summary>
        ///  Behandelt das Resize der enthaltenen Controls.
        /// </summary>
        /// <param name="sender">
        ///   EventSender.</param>
        /// <param name="e">
        ///   EventArgs.</param>
        private void OnResize(object sender, System.EventArgs e)
        {
            ResizeControl();
        }

        /// <summary>
        /// Paint-Event.
        /// </summary>
        /// <param name="e">PaintEventArgs.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!border)
            {
                return;
            }

            // A 10-pixel pen is centred on the control edge, so about half of it lies outside the
            // control and is clipped.
            using (Pen pen = new Pen(Color.DarkGray, 10.0F))
            {
                e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, Width, Height));
            }
        }

        /// <summary>
        /// The on layout.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The <see cref="LayoutEventArgs"/> instance containing the event data.</param>
        private void OnLayout(object sender, LayoutEventArgs e)
        {
            // The panel is hidden when the content panel holds nothing but its padding.
            Visible = LinkParent.PreferredSize != Size.Empty && LinkParent.PreferredSize != new Size(LinkParent.Padding.Left + LinkParent.Padding.Right, LinkParent.Padding.Top + LinkParent.Padding.Bottom);
        }
    }
}
