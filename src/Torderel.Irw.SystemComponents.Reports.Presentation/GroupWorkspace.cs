 /*
  * Shows report property views built from XML elements in one of several layouts: flow panels,
  * tabs, a category tree, or collapsible panels with a row of link labels. Callers pass elements
  * to AddElements and then call Show. InternalShow builds the container in CreateGroup,
  * CreateViews groups the elements by the first category segment below the parent category, and
  * CreateControls fills the container. Outside the flow layouts, most views are built through
  * CreateView only when a tab, tree node or panel first needs them. Panel open and closed states
  * are written to the settings manager and to the work item state, and Clear or DestroyAll tear
  * the layout down so the next show rebuilds it.
  */
 using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BorderStyle = System.Windows.Forms.BorderStyle;
using System.Xml.XPath;
using System.IO;
using System.Xml;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    /// <summary>
    /// Container control for one group of property views; m_GroupType decides which layout
    /// CreateGroup builds and how CreateControls fills it.
    /// </summary>
    public class GroupWorkspace : System.Windows.Forms.Control, IGroupWorkspace
    {
        /// <summary>
        /// Caption shared by the optional button created in InitializeLabels and in
        /// CreateAktualisierenPanel.
        /// </summary>
        private const string ButtonAktualisierenText = "Übernehmen";
        // Members
        private System.Windows.Forms.Control m_GroupControl = null;
        /// <summary>
        /// Bold copy of the tree font that TreeView_DrawNode uses for the selected node;
        /// InitializeLabels recreates it and Dispose releases it.
        /// </summary>
        private Font m_SelFont;

        // Explorer
        private TabControl m_TabControl = null;
        private Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanelGroup m_CollapsiblePanelGroup = null;
        private System.Windows.Forms.FlowLayoutPanel m_FlowLabels = null;
        private System.Windows.Forms.FlowLayoutPanel m_FlowGroups = null;
        private SplitContainer m_SplitContainer = null;
        private System.Windows.Forms.TreeView m_TreeView = null;
        private System.ComponentModel.IContainer components;
        private ImageList m_ImageList;
        private string m_SettingsKey;
        private Button m_ButtonAktualisieren = null;
        /// <summary>
        /// When true, the button refreshes the nearest IPrintNowWorkItem among the work item and
        /// its parents; when false, it executes the "View.Refresh" action.
        /// </summary>
        public bool UebernehmenSpezial { get; set; }

        /// <summary>
        /// Queue of deferred jobs; LinkLabel_Click posts the focus step here so it runs after the
        /// panel has handled its expand.
        /// </summary>
        private Torderel.Irw.SystemComponents.Reports.Kernel.PostJob m_Jobber = new Torderel.Irw.SystemComponents.Reports.Kernel.PostJob();
        /// <summary>
        /// While true, OnVisibleChanged does not build the layout; the constructor and Clear set it
        /// and Show clears it.
        /// </summary>
        private bool m_PreventCreate;
        private ISettingsManager m_SettingsManager;
        private Torderel.Irw.Kernel.WorkItemBase m_Workitem;
        private IExtendedPresentationManager m_PresentationManager;
        /// <summary>
        /// Tabs is the layout used when no other group type is assigned before the first show.
        /// </summary>
        private GroupType m_GroupType = GroupType.Tabs;
        private bool m_AsLinkLabels;
        private bool m_WithAktualisieren;
        private StoreModeTypes m_StoreMode;
        private UIPropertySettings m_UIPropertySettings;
        /// <summary>
        /// Maps the first category segment below m_ParentCategory to its elements and its lazily
        /// built view. Example: with parent "/A/", an element with Categorie "/A/B/C" is filed
        /// under key "B".
        /// </summary>
        private Dictionary<string, XmlControlsMerker> m_XmlControlDictionary = new Dictionary<string, XmlControlsMerker>();
        /// <summary>
        /// Optional extra control that Browser mode shows as the first collapsible panel, ahead of
        /// the category panels.
        /// </summary>
        private Control m_AdditionalPanel;
        /// <summary>
        /// All elements added since the last Clear; null until the first AddElements, which
        /// OnVisibleChanged uses to decide whether there is anything to show.
        /// </summary>
        private XPathNodeIterator m_ElementsIter;
        /// <summary>
        /// Category prefix, always ending in '/', that CreateViews strips from each element's
        /// Categorie; Clear resets it to an empty string.
        /// </summary>
        private string m_ParentCategory;
        private ISkinningManager m_SkinningManager;

        public GroupWorkspace()
        {
            InitializeComponent();
            this.Text = "GroupWorkspace";
            Dock = DockStyle.Fill; 
            AutoSize = true;
            AsLinkLabels = true;
            MinimumSize = new System.Drawing.Size(10, 10);
            TabStop = false;
            BackColor = Color.FromArgb(238, 238, 238);

            new System.ComponentModel.ComponentResourceManager(typeof(GroupWorkspace));
            // Layout is built only after an explicit Show, not merely because the control becomes
            // visible.
            m_PreventCreate = true;
        }

        [Torderel.Framework.ServiceModel.ServiceDependency(Type = typeof(ISettingsManager))]
        public ISettingsManager SettingsManager
        {
            get
            {
                // Resolved from the work item's services on first use and kept; the guards throw
                // when no work item is set or the service cannot be found.
                if (m_SettingsManager == null)
                {
                    Guard.ArgumentNotNull(m_Workitem, "no Workitem");
                    m_SettingsManager = 
                        m_Workitem.Services.Get<ISettingsManager>();
                    Guard.ArgumentNotNull(m_SettingsManager, "no SettingsManager");
                }
                return m_SettingsManager;
            }
        }

        /// <summary>
        /// Builds the Labels layout: a split container whose Panel1 holds the category tree (and
        /// the button, if enabled) and whose Panel2 shows the view of the selected node.
        /// </summary>
        private void InitializeLabels()
        {
            m_SplitContainer = new SplitContainer();
            m_TreeView = new System.Windows.Forms.TreeView();
            m_SplitContainer.Panel1.SuspendLayout();
            m_SplitContainer.Panel2.SuspendLayout();
            m_SplitContainer.SuspendLayout();

            // SplitContainer
            m_SplitContainer.Dock = DockStyle.Fill;
            // The button location below is computed from Panel1's size, so the split container is
            // attached to this control before that calculation.
            m_SplitContainer.Parent = this;
            m_SplitContainer.BorderStyle = BorderStyle.None;
            m_SplitContainer.Location = new Point(0, 19);
            m_SplitContainer.Name = "m_SplitContainer";
            m_SplitContainer.Panel2.Padding = new Padding(10);
            m_SplitContainer.TabIndex = 3;

            // TreeView
            m_TreeView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            m_TreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            m_TreeView.HideSelection = false;
            m_TreeView.HotTracking = true;
            m_TreeView.ImageIndex = 0;
            // Uses the image list created in InitializeComponent; every node shows image index 0.
            m_TreeView.ImageList = m_ImageList;
            m_TreeView.Location = new System.Drawing.Point(0, 12);
            m_TreeView.Name = "m_TreeView";
            m_TreeView.SelectedImageIndex = 0;
            m_TreeView.ShowLines = false;
            m_TreeView.ShowPlusMinus = false;
            m_TreeView.ShowRootLines = false;

            // Initial size only; anchored on all four sides, the tree stretches with Panel1. With
            // the button, the height is recomputed below.
            m_TreeView.Size = new System.Drawing.Size(30, 83); 
            m_TreeView.TabIndex = 2;
            m_TreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(TreeView_DrawNode);
            m_TreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(TreeView_AfterSelect);
            m_TreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(TreeView_MouseMove);
            m_TreeView.BackColor = BackColor;
            m_TreeView.ForeColor = Color.Blue;
            if (m_AsLinkLabels)
            {
                if (m_WithAktualisieren)
                {
                    m_ButtonAktualisieren = new Button();
                    m_ButtonAktualisieren.Text = ButtonAktualisierenText;
                    m_ButtonAktualisieren.AutoSize = true;
                    // Puts the button in the bottom-right corner of Panel1, inset by Panel2's 10
                    // px padding. Example: a 150x300 Panel1 and a 75x23 button give location
                    // (150-75-10, 300-23-10) = (65, 267).
                    m_ButtonAktualisieren.Location = new Point( m_SplitContainer.Panel1.Size - m_ButtonAktualisieren.Size - new Size(m_SplitContainer.Panel2.Padding.Right, m_SplitContainer.Panel2.Padding.Bottom) );
                    // Anchored bottom-right so the button stays in that corner when Panel1 is
                    // resized.
                    m_ButtonAktualisieren.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                    m_SplitContainer.Panel1.Controls.Add(m_ButtonAktualisieren);

                    // Adjust Height of TreeView --> 2 * Padding
                    m_TreeView.Size = new System.Drawing.Size(30, m_ButtonAktualisieren.Location.Y - (2 * m_SplitContainer.Panel2.Padding.Top));

                    m_ButtonAktualisieren.Click += new System.EventHandler(AktualisierenButton_Click);
                    m_ButtonAktualisieren.Enabled = true;
                }

                // Underlined text makes the nodes look like links; TreeView_MouseMove adds the
                // hand cursor to match.
                m_TreeView.Font = new Font(m_TreeView.Font, FontStyle.Underline);
            }
            else
            {
                // Without link styling, only the underline bit is cleared and any other style bits
                // of the font are kept.
                m_TreeView.Font = new Font(m_TreeView.Font, m_TreeView.Font.Style & ~FontStyle.Underline);
            }
            // Derived after the underline choice, so the selected node keeps the same underline
            // state and only adds bold.
            m_SelFont = new Font(m_TreeView.Font, m_TreeView.Font.Style | FontStyle.Bold);
            m_SplitContainer.Panel1.Controls.Add(m_TreeView);

            // Resumed in reverse order of the SuspendLayout calls at the top, so the split
            // container lays out once with all children in place.
            m_SplitContainer.Panel1.ResumeLayout();
            m_SplitContainer.Panel2.ResumeLayout();
            m_SplitContainer.ResumeLayout();
        }

        /// <summary>
        /// Switches the Browser explorer between a side and a top layout. Wider than tall: labels
        /// are docked left and stacked top-down without wrapping. Square or taller: labels are
        /// docked top and flow left to right with wrapping.
        /// </summary>
        private void ChangeExplorerOnSize()
        {
            // Nothing to adjust until InitializeLeftTopLabels has created both panels, and nothing
            // after DestroyAll has cleared them.
            if ((m_FlowLabels == null) ||
                (m_FlowGroups == null))
                return;

            // Returns when the current docking already matches the shape. Example: an 800x600
            // control with labels docked left gives true == true, so no relayout; only a change
            // across the width-equals-height boundary passes.
            if (((Size.Width > Size.Height) == (m_FlowLabels.Dock == DockStyle.Left)))
                return;

            // All three controls stay suspended while the four properties change, and the finally
            // block resumes them even if a setter throws.
            SuspendLayout();
            m_FlowLabels.SuspendLayout();
            m_FlowGroups.SuspendLayout();
            try
            {
                m_FlowLabels.WrapContents = !(Size.Width > Size.Height);
                m_FlowLabels.FlowDirection = (Size.Width > Size.Height) ?  FlowDirection.TopDown : FlowDirection.LeftToRight;
                m_FlowGroups.WrapContents = true;
                m_FlowGroups.FlowDirection = FlowDirection.LeftToRight;
                m_FlowLabels.Dock = (Size.Width > Size.Height) ? DockStyle.Left : DockStyle.Top;
            }
            finally
            {
                m_FlowGroups.ResumeLayout(true);
                m_FlowLabels.ResumeLayout(true);
                ResumeLayout(true);
            }

        }

        /// <summary>
        /// Builds the Browser and CollapsiblePanel layout: m_FlowLabels holds the link labels and
        /// m_FlowGroups, which becomes m_GroupControl, holds the collapsible panels.
        /// </summary>
        private void InitializeLeftTopLabels()
        {
            m_FlowLabels = new System.Windows.Forms.FlowLayoutPanel();

            m_FlowLabels.AutoSize = true;
            m_FlowLabels.Dock = DockStyle.Left;
            m_FlowLabels.FlowDirection = FlowDirection.TopDown;
            m_FlowLabels.WrapContents = false;

            m_FlowLabels.BorderStyle = BorderStyle.None;
            m_FlowLabels.Name = "m_FlowLabels";
            m_FlowLabels.Padding = new Padding(5);
            m_FlowLabels.TabIndex = 0;
            // A Ctrl+Alt double-click on the label area writes the report XML to a temp file; see
            // m_FlowLabels_MouseDoubleClick.
            m_FlowLabels.MouseDoubleClick += new MouseEventHandler(m_FlowLabels_MouseDoubleClick);

            m_FlowGroups = new System.Windows.Forms.FlowLayoutPanel();
            m_FlowGroups.AutoSize = false;
            // Kept at a fixed small size with scrolling; CreateControls later docks m_GroupControl
            // to fill the free space.
            m_FlowGroups.Size = new Size(10, 10);
            m_FlowGroups.AutoScroll = true;
            m_FlowGroups.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            m_FlowGroups.FlowDirection = FlowDirection.LeftToRight;
            m_FlowGroups.WrapContents = true;

            m_FlowGroups.BorderStyle = BorderStyle.None;
            m_FlowGroups.Name = "m_FlowGroups";
            m_FlowGroups.Padding = new Padding(0);
            m_FlowGroups.TabIndex = 1;
            // With the button, m_FlowGroups is placed in a two-row table whose second row holds
            // the button; otherwise it is added directly to this control.
            if (m_WithAktualisieren)
            {
                CreateAktualisierenPanel(m_FlowGroups);
            }
            else 
            {
                m_FlowGroups.Parent = this;
            }
            m_FlowLabels.Parent = this;
            m_GroupControl = m_FlowGroups;

            // Both skins are applied here; DestroyAll releases them again before disposing the
            // panels.
            ApplySkin(m_FlowGroups);
            ApplySkin(m_FlowLabels);

            // Applies the orientation that matches the current size at once; later size changes
            // come through OnSizeChanged.
            ChangeExplorerOnSize();
        }

        /// <summary>
        /// Backing delegate for PropertyChanged; Dispose drops every subscriber by setting it to
        /// null.
        /// </summary>
        EventHandler<PropertyChangedEventArgs> propertyChanged;
        public event EventHandler<PropertyChangedEventArgs> PropertyChanged {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        /// <summary>
        /// Handles clicks on the button from InitializeLabels or CreateAktualisierenPanel, with
        /// UebernehmenSpezial choosing which of two refresh paths runs.
        /// </summary>
        private void AktualisierenButton_Click(object sender, EventArgs e) {
            if (!this.UebernehmenSpezial) {
                var action = m_Workitem.ActionManager.GetAction("View.Refresh");
                // If the work item has no "View.Refresh" action, the click does nothing.
                if (action != null) {
                    action.Execute();
                }
            }
            else {
                try {
                    // Walks from this control's work item up through Parent; only the first work
                    // item implementing IPrintNowWorkItem is refreshed, and if none is found the
                    // loop ends at null with no effect.
                    WorkItem rootWorkitem = this.WorkItem;
                    while (rootWorkitem != null) {
                        var printNowWorkitem = rootWorkitem as IPrintNowWorkItem;
                        if (printNowWorkitem != null) {
                            printNowWorkitem.Refresh();
                            break;
                        }
                        rootWorkitem = rootWorkitem.Parent;
                    }
                }
                catch (Exception excp) {
                    Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOPCodes.UIPropsCommon, excp);
                }
            }
        }

        /// <summary>
        /// Builds the Tabs layout; the tab pages themselves are added in CreateControls.
        /// </summary>
        private void InitializeTabWorkspace()
        {
            m_TabControl = new TabControl();
            m_TabControl.Parent = this;
            m_TabControl.Location = new System.Drawing.Point(20, 159);
            m_TabControl.Name = "m_TabWorkspace";
            m_TabControl.SelectedIndex = 0;
            m_TabControl.MinimumSize = new System.Drawing.Size(352, 42);
            m_TabControl.TabIndex = 0;
            m_TabControl.BackColor = BackColor;
            // Replaces the fixed name set above with a new GUID, so each tab control instance
            // carries a distinct name.
            m_TabControl.Name = Guid.NewGuid().ToString();
         }

        /// <summary>
        /// Builds an ExtendedCollapsiblePanelGroup container, either inside the button table or
        /// inside a 5 px padding panel that fills this control.
        /// </summary>
        private void InitializeCollapsiblePanelGroup()
        {
            m_CollapsiblePanelGroup = new ExtendedCollapsiblePanelGroup();
            m_CollapsiblePanelGroup.Name = "m_CollapsiblePanelGroup";
            m_CollapsiblePanelGroup.BackColor = BackColor;
            m_CollapsiblePanelGroup.Size = new Size(2, 2);
            m_CollapsiblePanelGroup.TabIndex = 1;
            // The minimum scroll width equals the width CreateControls gives each collapsible
            // panel (MinSize width + GroupboxMargin width + 2), so scrolling starts before a panel
            // would be cut off.
            m_CollapsiblePanelGroup.AutoScrollMinSize = new Size(UIStdSettings.Get().MinSize.Width + UIStdSettings.Get().GroupboxMargin.Size.Width + 2, 20);
            if (m_WithAktualisieren) {
                CreateAktualisierenPanel(m_CollapsiblePanelGroup);
            }
            else {
                var padPanel = new Panel();
                padPanel.Parent = this;
                padPanel.Name = "paddingpanel";
                padPanel.Padding = new Padding(5);
                padPanel.Dock = DockStyle.Fill;
                m_CollapsiblePanelGroup.Parent = padPanel;
            }

            ApplySkin(m_CollapsiblePanelGroup);
        }

        /// <summary>
        /// Wraps control c and a new button in a two-row table that fills this control; c itself is
        /// not attached to this control directly, so it must not get a parent from the caller
        /// afterwards.
        /// </summary>
        private void CreateAktualisierenPanel(Control c)
        {
            m_ButtonAktualisieren = new Button();
            m_ButtonAktualisieren.Enabled = true;
            m_ButtonAktualisieren.Text = ButtonAktualisierenText;
            // The 70 px left margin pushes the button in from the table's left edge; it is
            // anchored bottom-left within its auto-sized row.
            m_ButtonAktualisieren.Margin = new Padding(70, 10, 10, 10);
            m_ButtonAktualisieren.AutoSize = true;
            m_ButtonAktualisieren.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            m_ButtonAktualisieren.Dock = DockStyle.None;

            m_ButtonAktualisieren.Click += new System.EventHandler(AktualisierenButton_Click);

            TableLayoutPanel tablePanel = null;
            tablePanel = new TableLayoutPanel();
            tablePanel.Dock = DockStyle.Fill;
            tablePanel.AutoScroll = true;
            tablePanel.Padding = new Padding(0);
            tablePanel.Margin = new Padding(0);
            tablePanel.Parent = this;
            tablePanel.Name = "TableLayoutPanel for Group with Aktualisieren";
            tablePanel.RowCount = 2;
            tablePanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tablePanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // The two AutoSize rows added above are then adjusted: row 0 takes 100 percent of the
            // remaining height and row 1 stays as tall as the button.
            tablePanel.RowStyles[0].SizeType = SizeType.Percent;
            tablePanel.RowStyles[0].Height = 100;
            tablePanel.RowStyles[1].SizeType = SizeType.AutoSize;
            tablePanel.Controls.Add(c, 0,0);
            tablePanel.Controls.Add(m_ButtonAktualisieren, 0, 1);
            tablePanel.TabIndex = 1;
        }

        /// <summary>
        /// Removes everything CreateGroup and CreateControls built: releases skins, unhooks
        /// handlers, disposes containers and views, and leaves the fields null so CreateGroup can
        /// start over. Views stored in m_XmlControlDictionary are disposed and the dictionary is
        /// emptied.
        /// </summary>
        private void DestroyAll()
        {
            SuspendLayout();
            if (m_AdditionalPanel != null)
            {
                if (this.SkinningManager != null)
                {
                    this.SkinningManager.ReleaseSkin(m_AdditionalPanel);
                }
                m_AdditionalPanel.SizeChanged -= View_SizeChanged;
                // The additional panel is detached and forgotten but not disposed here; it came in
                // through AddAdditionalPanel.
                m_AdditionalPanel.Parent = null;
                m_AdditionalPanel = null;
            }
            if (m_FlowLabels != null)
            {
                if (this.SkinningManager != null)
                {
                    this.SkinningManager.ReleaseSkin(m_FlowLabels);
                }
                m_FlowLabels.MouseDoubleClick -= new MouseEventHandler(m_FlowLabels_MouseDoubleClick);
                // Works from the last label; disposing a control removes it from its parent's
                // Controls, so the count falls until the loop ends.
                while (m_FlowLabels.Controls.Count != 0)
                {
                    if (this.SkinningManager != null)
                    {
                        this.SkinningManager.ReleaseSkin(m_FlowLabels.Controls[m_FlowLabels.Controls.Count-1]);
                    }
                    m_FlowLabels.Controls[m_FlowLabels.Controls.Count - 1].Tag = null;
                    m_FlowLabels.Controls[m_FlowLabels.Controls.Count - 1].Click -= new EventHandler(LinkLabel_Click);
                    m_FlowLabels.Controls[m_FlowLabels.Controls.Count - 1].Dispose();
                }
                m_FlowLabels.Dispose();
            }
            m_FlowLabels = null;

            // The group container stays suspended until the end of the method, where it is resumed
            // only if it was not replaced in between.
            if (m_GroupControl != null)
                m_GroupControl.SuspendLayout();
            
            if (m_CollapsiblePanelGroup != null)
            {
                if (this.SkinningManager != null)
                {
                    this.SkinningManager.ReleaseSkin(m_CollapsiblePanelGroup);
                }
                
                while (m_CollapsiblePanelGroup.Controls.Count != 0)
                {
                    var ePanel = m_CollapsiblePanelGroup.Controls[m_CollapsiblePanelGroup.Controls.Count - 1] as ExtendedCollapsiblePanel;
                    if (ePanel != null)
                    {
                        if (this.SkinningManager != null)
                        {
                            this.SkinningManager.ReleaseSkin(ePanel);
                        }
                        ePanel.Tag = null;
                        ePanel.Expanded -= PanelExpanded;
                        ePanel.Collapsed -= Panel_Collapsed;
                    }
                }
                m_CollapsiblePanelGroup.Controls.Clear();
                m_CollapsiblePanelGroup.Dispose();
                m_CollapsiblePanelGroup = null;
            }

            if (m_FlowGroups != null)
            {
                if (this.SkinningManager != null)
                {
                    this.SkinningManager.ReleaseSkin(m_FlowGroups);
                }

                // Unhooks panel handlers and releases skins on every child before Clear detaches
                // them all and the panel itself is disposed.
                for (int i = 0; i < m_FlowGroups.Controls.Count; i++)
                {
                    var ePanel = m_FlowGroups.Controls[i] as ExtendedCollapsiblePanel;
                    if (ePanel != null)
                    {
                        ePanel.Tag = null;
                        ePanel.Expanded -= PanelExpanded;
                        ePanel.Collapsed -= Panel_Collapsed;
                    }

                    if (this.SkinningManager != null)
                    {
                        this.SkinningManager.ReleaseSkin(m_FlowGroups.Controls[i]);
                    }
                }

                m_FlowGroups.Controls.Clear();
                m_FlowGroups.Dispose();
                m_FlowGroups = null;
            }

            // Each cached view is disposed and its element list dropped; clearing the dictionary
            // means CreateViews regroups the elements on the next show.
            if (m_XmlControlDictionary != null)
            {
                foreach (var item in m_XmlControlDictionary.Values)
                {
                    item.Elements = null;
                    if (item.View != null)
                    {
                        if (this.SkinningManager != null)
                        {
                            this.SkinningManager.ReleaseSkin(item.View);
                        }
                        item.View.Dispose();
                    }
                    item.View = null;
                }
                m_XmlControlDictionary.Clear();
            }

            // Disposes whatever children remain, from the last, which covers the tab control,
            // split container, button table or padding panel not handled above.
            while (this.Controls.Count != 0)
            {
                this.Controls[this.Controls.Count - 1].Dispose();
            }

            m_TabControl = null;
            m_SplitContainer = null;
            m_TreeView = null;

            // Unhooks and disposes the button from either InitializeLabels or
            // CreateAktualisierenPanel.
            if (m_ButtonAktualisieren != null)
            {
                m_ButtonAktualisieren.Parent = null;
                m_ButtonAktualisieren.Click -= new System.EventHandler(AktualisierenButton_Click);
                m_ButtonAktualisieren.Dispose();
                m_ButtonAktualisieren = null;
            }

            if (m_GroupControl != null)
                m_GroupControl.ResumeLayout(false);
            m_GroupControl = null;

            ResumeLayout(false);
        }

        /// <summary>
        /// Clear runs for both disposing and finalizing calls, saving the panel settings and
        /// tearing down the layout; the other managed resources are only released when disposing is
        /// true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Clear();

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }

                if (m_Jobber != null)
                    m_Jobber.Dispose();
                m_Jobber = null;

                // Called without the m_GroupControl check that Clear applies, so parts built
                // without a group container are also removed.
                DestroyAll();

                m_UIPropertySettings = null;
                
                m_GroupControl = null;

                if (m_ImageList != null)
                    m_ImageList.Dispose();
                m_ImageList = null;

                m_PresentationManager = null;

                if (m_SelFont != null)
                    m_SelFont.Dispose();
                m_SelFont = null;

                m_Workitem = null;

                m_XmlControlDictionary = null;

                m_SettingsManager = null;

                propertyChanged = null;

                // The skin of this control is released last, after all child skins have been
                // released by Clear and DestroyAll.
                if (this.m_SkinningManager != null)
                {
                    this.m_SkinningManager.ReleaseSkin(this);
                }
                m_SkinningManager = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting the work item also derives the key under which open groups are stored:
        /// DefaultWorkspaceKey plus "OpenGroups", e.g. "Main" gives "MainOpenGroups"; a null work
        /// item clears the key.
        /// </summary>
        public Torderel.Irw.Kernel.WorkItemBase WorkItem
        {
            get { return m_Workitem; }

            set 
            {
                m_Workitem = value;
                if (m_Workitem != null)
                    m_SettingsKey = m_Workitem.DefaultWorkspaceKey + "OpenGroups";
                else
                    m_SettingsKey = null;
            }
        }

        /// <summary>
        /// In Browser mode, panels at positions below this count start expanded when neither the
        /// settings nor the work item state hold a state for them; e.g. 2 expands the first two.
        /// </summary>
        public int OpenPropsCount { get; set; }

        public IExtendedPresentationManager PresentationManager
        {
            get { return m_PresentationManager; }
            set { m_PresentationManager = value; }
        }

        /// <summary>
        /// Read by CreateGroup and CreateControls, so a new value takes effect on the next show.
        /// </summary>
        public GroupType Group
        { 
            get { return m_GroupType; }
            set 
            {
                m_GroupType = value;
            }
        }

        /// <summary>
        /// Changing the value also updates the underline on an existing tree immediately; otherwise
        /// it is applied when InitializeLabels runs.
        /// </summary>
        public bool AsLinkLabels 
        {
            get { return m_AsLinkLabels; }
            set 
            { 
                if (m_AsLinkLabels != value)
                {
                    m_AsLinkLabels = value;
                    if (m_TreeView != null)
                    {
                        if (m_AsLinkLabels)
                            m_TreeView.Font = new Font(m_TreeView.Font, FontStyle.Underline);
                        else
                            m_TreeView.Font = new Font(m_TreeView.Font, m_TreeView.Font.Style & ~FontStyle.Underline);
                    }
                }
            }
        }
        public bool WithAktualisieren
        {
            get { return m_WithAktualisieren; }
            set { m_WithAktualisieren = value; }
        }

        public StoreModeTypes StoreMode
        { 
            get { return m_StoreMode; }
            set { m_StoreMode = value; }
        }

        /// <summary>
        /// Searches all descendants depth-first for a control named "category/description" and
        /// focuses it; a hit also removes any pending CorrectShow so its hide and re-show does not
        /// run after the focus change.
        /// </summary>
        public void Select(string category, string description)
        {
            string name = category + '/' + description;
            Control parent = FindControl(this, name);
            if (parent != null)
            {
                System.Windows.Forms.Application.Idle -= new EventHandler(CorrectShow);
                System.Windows.Forms.Application.Idle -= new EventHandler(CorrectShow);
                parent.Focus();
            }
        }

        /// <summary>
        /// Finds the first element whose AssignedMessageIds attribute, split on ',' or ';',
        /// contains messageid ignoring case, and selects its Categorie and Name. Example: "M1;m2"
        /// matches "M2". Returns true at the first hit and false when no element matches.
        /// </summary>
        public bool Select(string messageid)
        {
            foreach (var item in m_XmlControlDictionary.Values.SelectMany(found => found.Elements, (found, n) => new { found, n }).SelectMany(c => c.n.GetAttribute("AssignedMessageIds", "").Split(new char[] { ',', ';' }), (c, s) => new { c, s }).Where(c => string.Compare(c.s, messageid, true) == 0).Select(c => c.c.n))
            {
                Select(item.GetAttribute("Categorie", ""), item.GetAttribute("Name", ""));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pre-order depth-first search: each child is checked before its own children, and the
        /// first match wins.
        /// </summary>
        private Control FindControl(Control parent, string name)
        {
            for (int i = 0; i < parent.Controls.Count; i++)
            {
                Control ctl = parent.Controls[i];

                if (ctl.Name == name)
                {
                    return ctl;
                }

                ctl = FindControl(ctl, name);
                if (ctl != null)
                    return ctl;
            }
            return null;
        }

        /// <summary>
        /// Copies the standard properties from the navigator's attributes onto this control.
        /// </summary>
        public void SetProperies(XPathNavigator navi)
        {
            UIElementCreator.AssignStdProperties(this, navi);

        }

        /// <summary>
        /// Accepts a smart part or a plain control. An adapter smart part contributes its platform
        /// object and also switches the layout to Browser; a value that is not a Control leaves
        /// m_AdditionalPanel null.
        /// </summary>
        public void AddAdditionalPanel(object panel)
        {
            var smartPart = panel as ISmartPart;
            if (smartPart != null)
            {
                if (smartPart.IsAdapter)
                {
                    m_AdditionalPanel = smartPart.PlatformObject as Control;
                    m_GroupType = GroupType.Browser;
                }
                else
                    m_AdditionalPanel = smartPart as Control;
            }
            else
                m_AdditionalPanel = panel as Control;
        }

        /// <summary>
        /// Tears down any existing layout, then builds the container for m_GroupType and sets
        /// m_GroupControl. Browser and CollapsiblePanel both use InitializeLeftTopLabels, but
        /// Browser hides the link labels.
        /// </summary>
        private void CreateGroup()
        {
            if (m_GroupControl != null)
            {
                DestroyAll();
            }
            switch (m_GroupType)
            {
                case GroupType.Horizontal:
                case GroupType.Vertical:
                    // Horizontal flows left to right and Vertical top down; wrapping is off, so
                    // extra views scroll instead.
                    System.Windows.Forms.FlowLayoutPanel flowGroupControl = new System.Windows.Forms.FlowLayoutPanel();
                    if (m_WithAktualisieren)
                    {
                        CreateAktualisierenPanel(flowGroupControl);
                    }
                    else
                    {
                        flowGroupControl.Parent = this;
                    }
                    flowGroupControl.MinimumSize = new System.Drawing.Size(30, 30);
                    flowGroupControl.AutoScroll = true;
                    flowGroupControl.AutoSize = false;
                    flowGroupControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                    flowGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
                    flowGroupControl.WrapContents = false;
                    flowGroupControl.Text = "FlowLayoutPanel";
                    flowGroupControl.FlowDirection = m_GroupType == GroupType.Horizontal ? FlowDirection.LeftToRight : FlowDirection.TopDown;
                    m_GroupControl = flowGroupControl;
                    break;
                case GroupType.Browser:
                    InitializeLeftTopLabels();
                    // Browser shows only the collapsible panels; the label column stays hidden.
                    m_FlowLabels.Visible = false;
                    break;
                case GroupType.Tabs:
                    InitializeTabWorkspace();
                    m_GroupControl = m_TabControl;
                    break;
                case GroupType.Labels:
                    InitializeLabels();
                    m_SplitContainer.Orientation = Orientation.Horizontal;
                    m_GroupControl = m_SplitContainer;
                    break;
                case GroupType.CollapsiblePanel:
                    InitializeLeftTopLabels(); 
                    break;
                default:
                    // Any group type not listed above stops the build with an
                    // ApplicationException.
                    throw new ApplicationException("unknown type");
            }
        }


        /// <summary>
        /// Draws a tree node: fills its background, then writes its text on one line with an
        /// ellipsis when it does not fit, bold when the node is selected.
        /// </summary>
        private void TreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Ignores draw events from any tree other than the current m_TreeView.
            if (sender != m_TreeView)
                return;

            StringFormat stringFormat = new StringFormat();
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

            Rectangle nodeRect = e.Bounds;
            // The text rectangle is widened by 20 px and moved 1 px right, then clipped to the
            // client area so nothing is drawn outside the tree.
            nodeRect.Width += 20;
            nodeRect.X += 1;
            nodeRect = Rectangle.Intersect(nodeRect, m_TreeView.ClientRectangle);
            // An empty node color means the node sets none, so the tree's own color is used
            // instead.
            Brush backBrush = new SolidBrush(e.Node.BackColor.IsEmpty ? m_TreeView.BackColor : e.Node.BackColor);
            Brush foreBrush = new SolidBrush(e.Node.ForeColor.IsEmpty ? m_TreeView.ForeColor : e.Node.ForeColor);

            // The background is filled 2 px wider on each side than the text area, clearing the 1
            // px shift made above.
            e.Graphics.FillRectangle(backBrush, Rectangle.Inflate(nodeRect,2,0));
            if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
            {
                e.Graphics.DrawString(e.Node.Text, m_SelFont, foreBrush, nodeRect, stringFormat);
            }
            else
            {
                e.Graphics.DrawString(e.Node.Text, m_TreeView.Font, foreBrush, nodeRect, stringFormat);
            }
            // The brushes are created per draw call and released here.
            backBrush.Dispose();
            foreBrush.Dispose();
        }

        /// <summary>
        /// With link styling, shows the hand cursor only while the pointer is over a node's label,
        /// and the default cursor anywhere else.
        /// </summary>
        private void TreeView_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_AsLinkLabels)
            {
                TreeViewHitTestInfo hitTestInfo = m_TreeView.HitTest(e.Location);
                if ((hitTestInfo.Node != null) && (hitTestInfo.Location == TreeViewHitTestLocations.Label))
                {
                    m_TreeView.Cursor = Cursors.Hand;
                }
                else
                    m_TreeView.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the view for the selected node in Panel2. Controls.Clear detaches the previous
        /// view without disposing it; it stays in its merker and is reattached when its node is
        /// selected again.
        /// </summary>
        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                XmlControlsMerker found = e.Node.Tag as XmlControlsMerker;
                if (found != null)
                {
                    m_SplitContainer.Panel2.SuspendLayout();
                    m_SplitContainer.Panel2.Controls.Clear();
                    CreateView(found, m_SplitContainer.Panel2);
                    // The view's caption is cleared because the tree node already shows the
                    // category name.
                    found.View.Text = "";
                    m_SplitContainer.Panel2.ResumeLayout();
                    found.View.AutoScroll = true;
                }
            }
        }

        /// <summary>
        /// Builds or reattaches the view of the selected tab page, using the merker stored in the
        /// page's Tag.
        /// </summary>
        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_TabControl.SelectedTab != null)
            {
                XmlControlsMerker found = m_TabControl.SelectedTab.Tag as XmlControlsMerker;
                if (found != null)
                {
                    CreateView(found, m_TabControl.SelectedTab);
                    found.View.Text = "";
                }
            }
        }

        /// <summary>
        /// The first call clones iter and fixes the parent category, adding a trailing '/' if
        /// missing ("/Reports" becomes "/Reports/"). Later calls keep that parent and append to an
        /// XPathArrayIterator wrapping what was collected so far.
        /// </summary>
        public void AddElements(XPathNodeIterator iter, string parent, XPathNodeIterator reports)
        {
            if (m_ElementsIter == null)
            {
                // Cloned so the caller moving its own iterator does not move the stored one.
                m_ElementsIter = iter.Clone();
                m_ParentCategory = parent;
                if (!m_ParentCategory.EndsWith("/", StringComparison.InvariantCulture))
                    m_ParentCategory = m_ParentCategory + "/";
            }
            else
            {
                // The stored iterator is wrapped once into an array iterator; following calls find
                // it already wrapped and only add to it.
                XPathArrayIterator array = m_ElementsIter as XPathArrayIterator;
                if (array == null)
                {
                    array = new XPathArrayIterator(m_ElementsIter);
                    m_ElementsIter = array;
                }
                array.AddRange(iter);
            }
        }

        /// <summary>
        /// On the first call builds an XmlPropertyView between BeginInit and EndInit, copying the
        /// elements and setting Text (merker text trimmed of '/' and spaces) and ParentCategory
        /// (e.g. "/A/" + "B" = "/A/B"). Later calls only reattach it to the given parent.
        /// </summary>
        private void CreateView(XmlControlsMerker merker, Control parent)
        {
            if (merker.View == null)
            {
                using (var timer = new TimerHelper("CreateView " + merker.Text))
                {
                    merker.View = new XmlPropertyView();
                    merker.View.WorkItem = m_Workitem;
                    merker.View.SuspendLayout();
                    merker.View.BeginInit();
                    if (parent != null)
                    {
                        merker.View.Parent = parent;
                    }

                    if (merker.Elements != null)
                        merker.View.Elements.AddRange(merker.Elements);

                    merker.View.Text = merker.Text.Trim('/', ' ');
                    merker.View.ParentCategory = m_ParentCategory + merker.Text;
                    if (parent != null)
                        merker.View.CreateControls();
                    merker.View.EndInit();
                    merker.View.ResumeLayout();
                }
            }
            else if (parent != null) // change only if view is a view allready created
            {
                merker.View.Parent = parent;
            }
        }

        /// <summary>
        /// Orders elements by Name, then by Categorie, with invariant culture; 0 means both
        /// attributes are equal.
        /// </summary>
        private static int Compare(XPathNavigator x, XPathNavigator y)
        {
            {
                string nameX = x.GetAttribute("Name", "");
                string nameY = y.GetAttribute("Name", "");

                int order = string.Compare(nameX, nameY, StringComparison.InvariantCulture);
                if (order == 0)
                {
                    string categorieX = x.GetAttribute("Categorie", "");
                    string categorieY = y.GetAttribute("Categorie", "");
                    order = string.Compare(categorieX, categorieY, StringComparison.InvariantCulture);
                }
                return order;
            }

        }

        /// <summary>
        /// Adds the element unless one with the same Name and Categorie is already there, so
        /// repeats across AddElements calls collapse into the first one added.
        /// </summary>
        private static void AddtoElements(XmlControlsMerker controlsmerker, XPathNavigator ele)
        {
            int pos = controlsmerker.Elements.FindIndex(e => Compare(ele, e) == 0);
            if (pos < 0)
                controlsmerker.Elements.Add(ele);
        }

        /// <summary>
        /// Normalizes each element's Categorie, files it under the first segment below
        /// m_ParentCategory, traces and skips elements that do not fit, and then fills the layout
        /// through CreateControls.
        /// </summary>
        private void CreateViews()
        {
            // Nothing to group before the first AddElements has set the parent category.
            if (m_ParentCategory ==  null)
                return;
            int parentLen = m_ParentCategory.Length;

            if (m_ElementsIter != null)
            {
                foreach (XPathNavigator navi in m_ElementsIter)
                {
                    string name = navi.GetAttribute("Categorie", "");

                    // A missing leading '/' is traced and added: "A/B" becomes "/A/B".
                    if (!name.StartsWith("/"))
                    {
                        Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("Categorie needs '/' at first position \nElement={0}", navi.OuterXml));
                        name = '/' + name;
                    }
                    // A category ending in '/' is traced and skipped entirely.
                    if (name.EndsWith("/", StringComparison.InvariantCulture))
                    {
                        Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("Categorie does not allow '/' at last position\nElement={0}", navi.OuterXml));
                        continue;
                    }

                    // The match is case-sensitive. Example: parent "/A/" turns "/A/B/C" into
                    // "B/C"; "/X/B" does not start with it and is skipped.
                    if (name.StartsWith(m_ParentCategory, StringComparison.InvariantCulture))
                    {
                        name = name.Remove(0, parentLen);
                    }
                    else
                    {
                        Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("Parentcategorie not available position\nElement={0}", navi.OuterXml));
                        continue;
                    }

                    // Empty parts are dropped: "B/C" gives ["B", "C"], and only "B" is used as the
                    // key, so deeper segments stay within the same group.
                    string[] parts = name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                    // An element whose remainder after the prefix has no segments gets no group.
                    if ((parts.Length <= 0) || ((parts.Length < 1)))
                        continue;
                    XmlControlsMerker found;
                    // The first element seen for a segment creates its merker, named after that
                    // segment.
                    if (!m_XmlControlDictionary.TryGetValue(parts[0], out found))

                    {
                        found = new XmlControlsMerker();
                        found.Text = parts[0];
                        m_XmlControlDictionary.Add(parts[0], found);
                    }
                    AddtoElements(found, navi);
                }
            }
            CreateControls();
        }

        /// <summary>
        /// Fills m_GroupControl according to m_GroupType. Labels lists the categories as nodes of
        /// the tree, whose selection shows the view in Panel2. CollapsiblePanel first adds link
        /// labels, then switches the type to Browser and recurses once. The recursive call builds
        /// the collapsible panels inside the same SuspendLayout/ResumeLayout pair.
        /// </summary>
        private void CreateControls()
        {
            try
            {
                // m_GroupControl must already exist; InternalShow calls CreateGroup before
                // CreateViews reaches this method.
                m_GroupControl.SuspendLayout();
                m_GroupControl.Dock = DockStyle.Fill;
                switch (m_GroupType)
                {
                    case GroupType.Horizontal:
                    case GroupType.Vertical:
                        {
                            IEnumerator<KeyValuePair<string, XmlControlsMerker>> iter = m_XmlControlDictionary.GetEnumerator();
                            int i = 0;
                            while (iter.MoveNext())
                            {
                                XmlControlsMerker found = iter.Current.Value;
                                if (found.Elements.Count > 0)
                                {
                                    // Only the first three views are created with a parent, so
                                    // their controls are built at once. Views from the fourth on
                                    // are created detached, re-parented, and then get their
                                    // controls built here.
                                    if (i < 3)
                                        CreateView(found, m_GroupControl);
                                    else
                                    {
                                        bool isNewView = (found.View == null);
                                        CreateView(found, null);
                                        if (found.View != null)
                                        {
                                            found.View.Parent = m_GroupControl;
                                            if (isNewView)
                                                found.View.CreateControls();
                                        }
                                    }

                                    i++;
                                    // Views created with or without a parent are shown here in
                                    // either case.
                                    if (found.View != null)
                                    {
                                        found.View.Show();
                                    }
                                }
                            }
                        }
                        break;
                    case GroupType.Browser:
                        {
                            // Panel states in the work item's "OpenCategories" entry outlive this
                            // control's layout; the dictionary is created empty on first use and
                            // SavePanelState keeps it current.
                            var panelStates = m_Workitem.State["OpenCategories"] as Dictionary<string, ExtendedCollapsiblePanelState>;
                            if (panelStates == null)
                            {
                                m_Workitem.State["OpenCategories"] = panelStates = new Dictionary<string, ExtendedCollapsiblePanelState>();
                            }
                            // Panels are built when there is at least one group or an additional
                            // panel; otherwise a single label says that no settings exist.
                            if (m_XmlControlDictionary.Count >= 1 || m_AdditionalPanel != null)
                            {
                                try
                                {
                                    // Reads stored settings for the key; a failure is traced and
                                    // default settings are used instead.
                                    m_UIPropertySettings = SettingsManager.ReadSettings<UIPropertySettings>(m_SettingsKey);
                                }
                                catch (Exception exp)
                                {
                                    Helper.TraceException(ReportsOPCodes.UIPropsCommon, exp);
                                    m_UIPropertySettings = new UIPropertySettings();
                                }
                                using (var timerHelper = new TimerHelper("Add all views into Collapsible"))
                                {
                                    if (m_AdditionalPanel != null)
                                    {
                                        ExtendedCollapsiblePanel collapsePanel = new ExtendedCollapsiblePanel();
                                        collapsePanel.MinimumSize = UIStdSettings.Get().MinSize;
                                        collapsePanel.MaximumSize = UIStdSettings.Get().MaxSize;
                                        collapsePanel.Parent = m_GroupControl;
                                        collapsePanel.Caption = m_AdditionalPanel.Text;
                                        if (m_UIPropertySettings != null)
                                        {
                                            // A stored state for the caption overrides the panel's
                                            // default state.
                                            var s = m_UIPropertySettings.PanelState(collapsePanel.Caption);
                                            if (s != null)
                                                collapsePanel.PanelState = s.Value;
                                        }

                                        m_AdditionalPanel.Parent = collapsePanel;
                                        m_AdditionalPanel.Location = collapsePanel.PanelRect.Location;
                                        // The panel height follows the additional panel; the
                                        // handler is removed before being added so a rebuild never
                                        // subscribes it twice.
                                        collapsePanel.PanelHeight = m_AdditionalPanel.Size.Height;
                                        m_AdditionalPanel.SizeChanged -= View_SizeChanged;
                                        m_AdditionalPanel.SizeChanged += View_SizeChanged;
                                    }
                                    int nr = 0;
                                    foreach (var item in m_XmlControlDictionary)
                                    {
                                        XmlControlsMerker found = item.Value;

                                        var collapsePanel = new ExtendedCollapsiblePanel();
                                        collapsePanel.MinimumSize = UIStdSettings.Get().MinSize;
                                        collapsePanel.MaximumSize = UIStdSettings.Get().MaxSize;
                                        collapsePanel.Parent = m_GroupControl;
                                        collapsePanel.Tag = found;
                                        // Each panel starts 20 px high with a zero panel height;
                                        // the real height comes from View_SizeChanged once its
                                        // view is built.
                                        collapsePanel.Size = new Size(UIStdSettings.Get().MinSize.Width + UIStdSettings.Get().GroupboxMargin.Size.Width + 2, 20);
                                        collapsePanel.PanelHeight = 0;

                                        collapsePanel.Caption = found.Text;
                                        collapsePanel.Name = found.Text;
                                        ApplySkin(collapsePanel);
                                        // The state is chosen from the stored settings first, then
                                        // from the work item's OpenCategories, then by position
                                        // against OpenPropsCount. Example: OpenPropsCount 1 and
                                        // nothing stored gives the first panel Expanded and the
                                        // rest Collapsed.
                                        ExtendedCollapsiblePanelState? panelState = null;
                                        if (m_UIPropertySettings != null)
                                        {
                                            panelState = m_UIPropertySettings.PanelState(collapsePanel.Caption);
                                            if (panelState != null)
                                                collapsePanel.PanelState = panelState.Value;
                                        }
                                        if (panelState == null)
                                        {
                                            if (panelStates.ContainsKey(found.Text))
                                                collapsePanel.PanelState = panelStates[found.Text];
                                            else if (nr >= this.OpenPropsCount)
                                            {
                                                collapsePanel.PanelState = ExtendedCollapsiblePanelState.Collapsed;
                                            }
                                            else
                                                collapsePanel.PanelState = ExtendedCollapsiblePanelState.Expanded;
                                        }
                                        // The handlers are attached after the initial state is
                                        // set, so the assignments above do not run them.
                                        collapsePanel.Expanded += PanelExpanded;
                                        collapsePanel.Collapsed += Panel_Collapsed;
                                        nr++;
                                    }
                                    timerHelper.Time("vor add");
                                    // Builds the views of all panels that start expanded.
                                    CollapsiblePanelInitialExpand(null);
                                }
                            }
                            else // make Label "no data..."
                            {
                                Label emptyLabel = new Label();
                                emptyLabel.MinimumSize = new Size(250,250);
                                emptyLabel.AutoSize = true;
                                emptyLabel.Margin = new Padding(15);
                                emptyLabel.Parent = m_GroupControl;
                                emptyLabel.Text = "Zu dieser Auswertung sind keine Einstellungen vorhanden";
                                emptyLabel.Dock = DockStyle.Fill;
                                emptyLabel.TextAlign = ContentAlignment.TopCenter;
                            }
                            break;
                        }
                    case GroupType.Tabs:
                        foreach (var item in m_XmlControlDictionary)
                        {
                            XmlControlsMerker found = item.Value;

                            TabPage tabPage = new TabPage(found.Text);
                            m_TabControl.TabPages.Add(tabPage);
                            tabPage.Tag = found;
                        }
                        // Index -1 is set before the handler is attached and 0 after, so the
                        // handler sees a change and builds the first tab's view. Example: with
                        // three tabs, only the first view is built now and the others on first
                        // selection.
                        m_TabControl.SelectedIndex = -1;
                        m_TabControl.SelectedIndexChanged += new EventHandler(TabControl_SelectedIndexChanged);
                        if (m_TabControl.TabPages.Count > 0)
                            m_TabControl.SelectedIndex = 0;
                        break;

                    case GroupType.Labels:
                        foreach (var item in m_XmlControlDictionary)
                        {
                            // Each node carries its merker in Tag; TreeView_AfterSelect builds the
                            // view when the node is selected.
                            m_TreeView.Nodes.Add(new TreeNode(item.Value.Text) { Tag = item.Value });
                        }
                        break;

                    case GroupType.CollapsiblePanel:
                        System.Windows.Forms.Control[] parents = new System.Windows.Forms.Control[m_XmlControlDictionary.Count];
                        int j = 0;
                        foreach (var item in m_XmlControlDictionary)
                        {
                            XmlControlsMerker found = item.Value;

                            ExtendedLinkLabel parent  = new ExtendedLinkLabel();
                            // Labels are collected into an array and added to m_FlowLabels with
                            // one AddRange.
                            parents[j++] = parent; // perfomance, add all together
                            parent.Location = new Point();
                            parent.Text = found.Text;
                            parent.Tag = found;
                            parent.DefaultImageType = DefaultImageType.None;
                            parent.UseDefaultImageContent = true;
                            ApplySkin(parent);
                            parent.Click += new EventHandler(LinkLabel_Click);
                        }

                        m_FlowLabels.Controls.AddRange(parents);
                        // Switches to Browser and recurses once, so the same container gets the
                        // collapsible panels; m_GroupType stays Browser, so the next CreateGroup
                        // takes the Browser branch.
                        m_GroupType = GroupType.Browser;
                        CreateControls();
                        break;
                }
            }
            finally
            {
                // Resumes once per SuspendLayout, so the recursive call's suspend and resume stay
                // paired.
                m_GroupControl.ResumeLayout();
            }
        }

        /// <summary>
        /// With a panel, runs the expand handler for it; with null, runs it for every expanded
        /// collapsible panel among m_GroupControl's children, inside one layout suspension.
        /// </summary>
        private void CollapsiblePanelInitialExpand(ExtendedCollapsiblePanel panel)
        {
            using (var timerHelper = new TimerHelper("CollapsiblePanelInitialExpand"))
            {
                if (panel != null)
                {
                    PanelExpanded(panel, EventArgs.Empty);
                }
                else
                {
                    if (m_GroupControl != null)
                    {
                        // Optimizing 
                        m_GroupControl.SuspendLayout();
                        for (int i = 0; i < m_GroupControl.Controls.Count; i++)
                        {
                            var ePanel = m_GroupControl.Controls[i] as ExtendedCollapsiblePanel;
                            if (ePanel != null)
                            {
                                if (ePanel.PanelState == ExtendedCollapsiblePanelState.Expanded)
                                {
                                    PanelExpanded(ePanel, EventArgs.Empty);
                                }
                            }
                        }
                        m_GroupControl.ResumeLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Opens and focuses the panel for a clicked link label. If its view is not built yet, the
        /// panel is found by Name among m_GroupControl's children, since panels are named after
        /// their category; otherwise it is the view's parent.
        /// </summary>
        private void LinkLabel_Click(object sender, EventArgs e)
        {
            XmlControlsMerker found = (sender as Control).Tag as XmlControlsMerker;
            XmlPropertyView view = found.View;
            ExtendedCollapsiblePanel collapsePanel = null;
            if (view == null)
            {
                for (int i = m_GroupControl.Controls.Count, j = 0; j < i; j++)
                {
                    Control c = m_GroupControl.Controls[j];
                    if (c.Name == found.Text)
                    {
                        collapsePanel = c as ExtendedCollapsiblePanel;
                        break;
                    }
                }
            }
            if ((view != null) && (m_XmlControlDictionary != null) && (m_XmlControlDictionary.Count > 0))
            {
                collapsePanel = view.Parent as ExtendedCollapsiblePanel;
            }

            if (collapsePanel != null)
            {
                if (collapsePanel.PanelState == ExtendedCollapsiblePanelState.Collapsed)
                {
                    // panelstate =handler savePanelstate
                    collapsePanel.PanelState = ExtendedCollapsiblePanelState.Expanded;
                }
                // Focusing is posted through m_Jobber instead of done here, so it runs after the
                // panel has finished expanding.
                m_Jobber.Add(new PostJob.DelegateParam<ExtendedCollapsiblePanel>(ExtendedCollapsiblePanelFocus), 0, true, collapsePanel);
            }
        }

        /// <summary>
        /// Focuses the panel and then moves on to the first tab-stop control inside it, including
        /// nested controls, with wrap-around.
        /// </summary>
        private void ExtendedCollapsiblePanelFocus(ExtendedCollapsiblePanel panel)
        {
            panel.Select();
            panel.SelectNextControl(panel, true, false, true, true);
        }

        /// <summary>
        /// A collapse only saves the panel's state; its view is kept and reused on the next expand.
        /// </summary>
        private void Panel_Collapsed(object sender, EventArgs e)
        {
            ExtendedCollapsiblePanel collapsePanel = sender as ExtendedCollapsiblePanel;
            if ((collapsePanel != null) && (m_XmlControlDictionary != null) && (m_XmlControlDictionary.Count > 0))
            {
                SavePanelState(collapsePanel);
            }

        }

        /// <summary>
        /// On the first expansion builds the view without a parent, places it in the panel at
        /// PanelRect's location, builds its controls and hooks size tracking; later expansions
        /// reuse the view and only save the state.
        /// </summary>
        private void PanelExpanded(object sender, EventArgs e)
        {
            ExtendedCollapsiblePanel collapsePanel = sender as ExtendedCollapsiblePanel;
            if ((collapsePanel != null) && (m_XmlControlDictionary != null) && (m_XmlControlDictionary.Count > 0))
            {
                XmlControlsMerker found = collapsePanel.Tag as XmlControlsMerker;
                if (found != null && found.Elements != null)
                {
                    // Create View
                    bool onlyConnectToParent = (found.View != null);
                    if (!onlyConnectToParent)
                    {
                        CreateView(found, null);

                        if (found.View != null)
                        {

                            found.View.SuspendLayout();
                            found.View.BeginInit();
                            // Undocked, the view keeps its own size, and the panel height follows
                            // it through View_SizeChanged.
                            found.View.Dock = DockStyle.None;
                            found.View.Parent = collapsePanel;
                            found.View.Location = collapsePanel.PanelRect.Location;
                            found.View.CreateControls();
                            found.View.AutoScroll = false;
                            found.View.Text = "";
                            found.View.EndInit();
                            found.View.ResumeLayout();
                            found.View.SizeChanged += View_SizeChanged;
                            // Called once directly so the panel gets the view's height now, not
                            // only after the next resize.
                            View_SizeChanged(found.View, EventArgs.Empty);
                        }
                    }
                }
                SavePanelState(collapsePanel);
            }
        }

        /// <summary>
        /// Writes the settings only when SetPanelState returns true, and mirrors the state into the
        /// work item's OpenCategories dictionary if it exists; this method does not create that
        /// dictionary.
        /// </summary>
        private void SavePanelState(ExtendedCollapsiblePanel panel)
        {
            if (m_UIPropertySettings != null && this.SettingsManager != null && m_UIPropertySettings.SetPanelState(panel.Caption, panel.PanelState))
            {
                this.SettingsManager.WriteSettings(m_UIPropertySettings, m_SettingsKey);
            }

            if (this.WorkItem != null)
            {
                var panelStates = this.WorkItem.State["OpenCategories"] as Dictionary<string, ExtendedCollapsiblePanelState>;
                if (panelStates != null)
                {
                    panelStates[panel.Caption] = (panel.PanelState);
                }
            }
        }

        /// <summary>
        /// Makes the parent collapsible panel one pixel taller than the view, e.g. a 200 px view
        /// gives 201; the value is assigned only when it differs.
        /// </summary>
        private void View_SizeChanged(object sender, EventArgs e)
        {
            var view = sender as Control;
            if (view != null)
            {
                var panel = view.Parent as ExtendedCollapsiblePanel;
                if (panel != null)
                {
                    int height = view.Size.Height + 1;
                    if (panel.PanelHeight != height)
                        panel.PanelHeight = height;
                }
            }
        }

        /// <summary>
        /// Allows building, then either shows the hidden control, which raises OnVisibleChanged and
        /// builds there, or builds directly when it is already visible.
        /// </summary>
        public new void Show()
        {
            m_PreventCreate = false;
            if (!Visible)
            {
                base.Show();
            }
            else
                this.InternalShow();
        }

        /// <summary>
        /// Builds the container, groups the elements and fills the layout under one layout
        /// suspension, then schedules CorrectShow for the next idle; removing before adding keeps a
        /// single subscription.
        /// </summary>
        private void InternalShow()
        {
            using (new TimerHelper("Show Group"))
            {
                this.SuspendLayout();
                CreateGroup();

                if (m_SplitContainer != null)
                {
                    // Only the Labels layout creates a split container, and it gets a visible
                    // border once it is shown.
                    m_SplitContainer.BorderStyle = BorderStyle.FixedSingle;
                    m_SplitContainer.Panel2.SuspendLayout();
                }

                CreateViews();

                if (m_SplitContainer != null)
                    m_SplitContainer.Panel2.ResumeLayout(true);
                TabStop = false;

                System.Windows.Forms.Application.Idle -= new EventHandler(CorrectShow);
                System.Windows.Forms.Application.Idle += new EventHandler(CorrectShow);
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Runs once on the first idle after a build: it unsubscribes, then hides and shows the
        /// control again; the re-show does not rebuild because m_GroupControl is already set.
        /// </summary>
        private void CorrectShow(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= new EventHandler(CorrectShow);
            Hide();
            base.Show();
        }

        /// <summary>
        /// Builds the layout only when Show has allowed it, nothing is built yet, the control is
        /// visible, and elements have been added.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!m_PreventCreate && m_GroupControl == null && Visible && m_ElementsIter != null)
            {
                InternalShow();
            }
        }

        /// <summary>
        /// Cancels a pending CorrectShow, saves the panel settings, tears down the layout, forgets
        /// all elements and blocks building until the next Show.
        /// </summary>
        public void Clear()
        {
            using (new TimerHelper("Clear Group"))
            {
                System.Windows.Forms.Application.Idle -= new EventHandler(CorrectShow);
                // Checks the field instead of the SettingsManager property, so Clear never
                // resolves the service just to save.
                if (m_UIPropertySettings != null && this.m_SettingsManager != null && !string.IsNullOrEmpty(m_SettingsKey))
                {
                    this.SettingsManager.WriteSettings(m_UIPropertySettings, m_SettingsKey);
                    m_UIPropertySettings = null;
                }
                if (m_GroupControl != null)
                {
                    DestroyAll();
                }

                m_ElementsIter = null;
                m_ParentCategory = "";
                if (m_XmlControlDictionary != null)
                    m_XmlControlDictionary.Clear();

                m_PreventCreate = true;
            }
        }

        public void EnabledAktualisieren(bool enable) 
        {
            // Ignored before the button has a window handle, and when no button exists.
            if (m_ButtonAktualisieren != null && m_ButtonAktualisieren.IsHandleCreated)
                m_ButtonAktualisieren.Enabled = enable; 
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Re-evaluates the Browser explorer orientation on every resize.
            ChangeExplorerOnSize();
        }

        /// <summary>
        /// Depth-first: returns parent when it has focus itself, otherwise the direct child whose
        /// subtree holds the focused control, or null if none does.
        /// </summary>
        private Control FocusedChild(Control parent)
        {
            if (parent.Focused)
                return parent;
            foreach (Control child in parent.Controls)
            {
                var res = FocusedChild(child);
                if (res != null)
                    return child;
            }
            return null;
        }

        public bool HasFocusedChild
        {
            get
            {
                return (this.FocusedChild(this) != null);
            }
        }

        /// <summary>
        /// Resolved from the work item's services on first use, so WorkItem must be set by then.
        /// </summary>
        private ISkinningManager SkinningManager
        {
            get
            {
                if (m_SkinningManager == null)
                {
                    m_SkinningManager =  WorkItem.Services.Get<ISkinningManager>();
                }
                return m_SkinningManager;
            }
        }

        /// <summary>
        /// Skips the call when the control is null or no skinning service is available.
        /// </summary>
        private void ApplySkin(Control ctrl)
        {
            if (ctrl != null)
            {
                if (this.SkinningManager != null)
                {
                    this.SkinningManager.ApplySkin(ctrl);
                }
            }
        }

        /// <summary>
        /// One merker per category group: its display text, its view once built, and its elements
        /// without repeats.
        /// </summary>
        private class XmlControlsMerker
        {
            public string Text;
            public XmlPropertyView View;
            public List<XPathNavigator> Elements = new List<XPathNavigator>();
        }

        /// <summary>
        /// With Ctrl and Alt held, writes the Report ancestor of the first stored element to
        /// "Dump_&lt;Name&gt;.xml" in the temp folder, or "Dump_Report.xml" when the name is empty;
        /// with Shift also held, the document's ResolveMode is None while writing.
        /// </summary>
        private void m_FlowLabels_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var modifyers = Control.ModifierKeys;
            if ((modifyers & (Keys.Control | Keys.Alt)) == (Keys.Control | Keys.Alt))
            {
                var shift = (modifyers & (Keys.Shift)) == Keys.Shift;

                // A clone is walked so the stored iterator keeps its position for later use.
                var iter = m_ElementsIter.Clone();
                if (iter.MoveNext())
                {
                    var ele = iter.Current.SelectSingleNode("ancestor::Report") as XPathNavigatorEx;
                    string fn = ele.GetAttribute("Name", "");
                    if (string.IsNullOrEmpty(fn))
                        fn = "Report";
                    fn = Path.Combine(Path.GetTempPath(), "Dump_" + fn + ".xml");
                    using (var f = File.CreateText(fn))
                    {
                        var oldResolve = ele.DocEx.ResolveMode;
                        if (shift)
                            ele.DocEx.ResolveMode = XmlDocumentEx.ResolveModes.None;
                        try
                        {
                            var settings = new XmlWriterSettings();
                            settings.CloseOutput = true;
                            settings.OmitXmlDeclaration = true;
                            // Fragment conformance allows writing a single subtree without a
                            // declaration; Entitize keeps line breaks inside values as character
                            // references.
                            settings.ConformanceLevel = ConformanceLevel.Fragment;
                            settings.Indent = true;
                            settings.NewLineHandling = NewLineHandling.Entitize;
                            settings.NewLineOnAttributes = false;
                            settings.Encoding = Encoding.UTF8;
                            using (var xw = XmlWriter.Create(f, settings))
                            {
                                ele.WriteSubtree(xw);
                            }
                        }
                        finally
                        {
                            // The previous resolve mode is restored even when writing fails.
                            ele.DocEx.ResolveMode = oldResolve;
                        }
                    }
                }

            }

        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);

            this.SuspendLayout();
            
            this.m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.m_ImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            //
            // GroupWorkspace
            //
            this.Name = "GroupWorkspace";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
