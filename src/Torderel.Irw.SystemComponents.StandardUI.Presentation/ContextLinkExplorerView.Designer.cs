namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Linq;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Torderel.Irw.Windows.Forms.ViewBinding;

    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkExplorerSmartPart")]
    [TypeOptimizer]
    public class ContextLinkExplorerView : UserControlBase
    {
        #region Constructor/Destructor ==================================================
        public ContextLinkExplorerView()
        {
            Torderel.Framework.Diagnostics.Tracer.Information(TraceCategories.Default, "ContextLinkExplorerView: ctor");

            InitializeComponent();
        }
        #endregion

        #region Dependency Injection ======================================================

        #region InjectionMethod -----------------------------------------------
        [InjectionMethod]
        public void InitializeView()
        {
            foreach (var group in Controller.Page.ContextLinkGroups)
            {
                AddGroup(group);
            }

            SetDefaultContextLink();

            Controller.Page.DefaultContextLinkChanged += OnDefaultContextLinkChanged;
            Controller.Page.ContextLinkGroupAdded += OnContextLinkGroupAdded;
            Controller.Page.ContextLinkGroupRemoved += OnContextLinkGroupRemoved;
            ResizeControls();
        }
        #endregion

        #region Dependent Services --------------------------------------------
        [CreateNew]
        public ContextLinkExplorerController Controller { get; set; }
		#endregion

		#endregion

		#region Members -----------------------------------------------------
		private ActionItemsRemover actionItemsRemover;
        private DefaultContextLink defaultContextLink;
        private IContainer components;
        private TableLayoutPanel innerPanel;

		internal ActionItemsRemover ActionItemsRemover
		{
			get
			{
				return actionItemsRemover ?? (actionItemsRemover = new ActionItemsRemover(ActionManager, ActionSourceHost));
			}
		}
        #endregion

        #region Overrides -------------------------------------------------------
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                defaultContextLink = null;

                if (Controller != null)
                {
                    var page = Controller.Page;
                    if (page != null)
                    {
                        page.DefaultContextLinkChanged -= OnDefaultContextLinkChanged;
                        page.ContextLinkGroupAdded -= OnContextLinkGroupAdded;
                        page.ContextLinkGroupRemoved -= OnContextLinkGroupRemoved;
                    }
                    Controller.Dispose();
                    Controller = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methods ---------------------------------------------------------

        private void ResizeInnerControls()
        {
            foreach (Control control in innerPanel.Controls)
            {
                control.Size = new Size(Width, control.Height);
            }
        }

        private void SetDefaultContextLink()
        {
            ContextLinkGroupPanelBase groupPanel;
            ContextLinkLabel linkLabel;

            // Den alten (noch gesetzten) Default-ContextLink wieder zurücksetzen
            if (defaultContextLink != null && innerPanel.Controls.ContainsKey(defaultContextLink.DefaultContextLinkGroupKey))
            {
                groupPanel = innerPanel.Controls[defaultContextLink.DefaultContextLinkGroupKey] as ContextLinkGroupPanelBase;

                if (groupPanel != null)
                {
                    linkLabel = groupPanel.GetContextLinkLabel(defaultContextLink.DefaultContextLinkKey);

                    if (linkLabel != null)
                    {
                        linkLabel.IsDefaultLink = false;
                    }
                }
            }

            defaultContextLink = null;

            // Neuen Default-ContextLink setzen
            if (Controller.Page.DefaultContextLink == null)
            {
                return;
            }

            if (!innerPanel.Controls.ContainsKey(Controller.Page.DefaultContextLink.DefaultContextLinkGroupKey))
            {
                return;
            }

            groupPanel = innerPanel.Controls[Controller.Page.DefaultContextLink.DefaultContextLinkGroupKey] as ContextLinkGroupPanelBase;

            if (groupPanel == null)
            {
                return;
            }

            linkLabel = groupPanel.GetContextLinkLabel(Controller.Page.DefaultContextLink.DefaultContextLinkKey);

            if (linkLabel == null)
            {
                return;
            }

            linkLabel.IsDefaultLink = true;
            defaultContextLink = Controller.Page.DefaultContextLink;
        }

        private void AddGroup(IContextLinkGroup group)
        {
            ContextLinkGroupPanelBase groupPanel = null;

            switch (group.Style)
            {
                case ContextLinkGroupStyle.Expanded:
                    groupPanel = new CollapsableContextLinkGroupPanel(group, WorkItem, ActionManager, ActionSourceHost, ActionItemsRemover, PresentationManager, SkinningManager);
                    break;
                case ContextLinkGroupStyle.MarkBorder:
                case ContextLinkGroupStyle.Border:
                    groupPanel = new SimpleContextLinkGroupPanel(group, WorkItem, ActionManager, ActionSourceHost, ActionItemsRemover, PresentationManager, SkinningManager);
                    break;
            }

            if (groupPanel == null)
            {
                return;
            }

            foreach (ContextLinkLabel label in groupPanel.GetLinkLabels())
            {
                label.BeforeLinkClicked += OnBeforeLinkClicked;
            }

            groupPanel.LinkLabelAdded += OnLinkLabelAdded;
            groupPanel.LinkLabelRemoved += OnLinkLabelRemoved;
            innerPanel.RowStyles.Insert(innerPanel.RowStyles.Count - 1, new RowStyle(SizeType.AutoSize));
            innerPanel.SetCellPosition(groupPanel, new TableLayoutPanelCellPosition(0, innerPanel.RowStyles.Count - 2));
            innerPanel.Controls.Add(groupPanel);
        }

        private void RemoveGroup(IContextLinkGroup group)
        {
            var groupPanel = innerPanel.Controls[group.Key] as ContextLinkGroupPanelBase;

            if (groupPanel == null)
            {
                return;
            }

            var panelIndex = innerPanel.GetRow(groupPanel);

            if (panelIndex > -1)
            {
                innerPanel.Controls.RemoveByKey(group.Key);
                var count = innerPanel.RowStyles.Count;

                for (var i = panelIndex + 1; i < count - 1; i++)
                {
                    var control = innerPanel.GetControlFromPosition(0, i);
                    if (control != null)
                    {
                        innerPanel.SetCellPosition(control, new TableLayoutPanelCellPosition(0, i - 1));
                    }
                }
            }

            groupPanel.LinkLabelAdded -= OnLinkLabelAdded;
            groupPanel.LinkLabelRemoved -= OnLinkLabelRemoved;
            groupPanel.Dispose();

            foreach (ContextLinkLabel label in groupPanel.GetLinkLabels())
            {
                label.BeforeLinkClicked -= OnBeforeLinkClicked;
                label.Dispose();
            }
        }

        private void ResizeControls()
        {
            /* Der Inhalt des ContextLinkExplorers wird innerPanel hinzugefuegt, 
             * da das ContextLinkExplorerView nicht mit TableLayoutPanel arbeiten sollte
             * und das innerPanel den Inhalt sonst schraenken wuerde.
             */
            AutoScrollMinSize = GetAutoScrollSize();
            ResizeInnerControls();
        }

        private Size GetAutoScrollSize()
        {
            return new Size(GetPreferredWidth(),    // Breite = größte Breite aller Controls
                innerPanel.Controls.Cast<Control>().Aggregate(0, (current, control) => Math.Max(current, control.Location.Y + control.Height))    // Höhe = größte Höhe aller Controls im innerPanel
                ); 
        }

        private int GetPreferredWidth()
        {
            // Aktuelle Breite = größte bevorzugte Breite eines Controls (plus Margin)
            return Controls.Cast<Control>()
                .Aggregate(0, (current, item) => Math.Max(current, item.PreferredSize.Width + item.Margin.Left + item.Margin.Right));
        }
        #endregion

        #region Event-Handler ----------------------------------------------------

        private void OnResize(object sender, EventArgs e)
        {
            ResizeControls();
        }

        private void OnDefaultContextLinkChanged(Object sender, EventArgs e)
        {
            SetDefaultContextLink();
        }

        private void OnContextLinkGroupAdded(Object sender, DataEventArgs<IContextLinkGroup> e)
        {
            AddGroup(e.Data);
            ResizeControls();
        }

        private void OnContextLinkGroupRemoved(Object sender, DataEventArgs<IContextLinkGroup> e)
        {
            RemoveGroup(e.Data);
            ResizeControls();
        }

        private void OnLinkLabelAdded(Object sender, DataEventArgs<ContextLinkLabel> e)
        {
            e.Data.BeforeLinkClicked += OnBeforeLinkClicked;
        }

        private void OnLinkLabelRemoved(Object sender, DataEventArgs<ContextLinkLabel> e)
        {
            e.Data.BeforeLinkClicked -= OnBeforeLinkClicked;
            e.Data.Dispose();
        }

        private void OnBeforeLinkClicked(Object sender, EventArgs e)
        {
            var label = sender as ContextLinkLabel;

            if (label != null)
            {
                Controller.NotifyBeforeActionExecuted(label.ContextLink.ActionKey);
            }
        }
        #endregion

        private void InitializeComponent()
        {
            innerPanel = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // innerPanel
            // 
            this.innerPanel.AutoSize = true;
            this.innerPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.innerPanel.ColumnCount = 1;
            this.innerPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.innerPanel.RowCount = 1;
            this.innerPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.innerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerPanel.Location = new System.Drawing.Point(0, 0);
            this.innerPanel.Name = "innerPanel";
            this.innerPanel.Size = new System.Drawing.Size(0, 0);
            this.innerPanel.TabIndex = 0;
            // 
            // ContextLinkExplorerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.innerPanel);
            this.Name = "ContextLinkExplorerView";
            this.Size = new System.Drawing.Size(0, 0);
            this.Resize += new EventHandler(OnResize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
