/*
 * Shows the designer's tool window of report elements. Collapsible panels sit in the upper pane of
 * a horizontal split container, and an RTF explanation sits in the lower pane. The bit mask in
 * ContentTyp chooses the parts that are built. OnLoad creates the panel group and description pane
 * only when ContentTyp equals alle. OnLoaded then restores panel heights, states and the splitter
 * position from per-user settings, or applies defaults. Dispose writes these values back. The
 * first ReportModelChanged event replaces the split container with a deck workspace that hosts the
 * contained-elements smart part; later events refresh that part, and selection changes are
 * forwarded to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using BorderStyle = System.Windows.Forms.BorderStyle;
using System.Linq;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.ToolPanels;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using TraceCategories = Torderel.Irw.SystemComponents.IrwDruck.Presentation.TraceCategories;



namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    /// <summary>
    /// Zeigt die Werkzeugleiste mit der Gruppe der Kontrollelemente, die sich oben links in der Oberfläche befindet.
    /// <seealso cref="RDL.Designer.DesignerToolWndElementsSmartPart"/>
    /// </summary>
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsSmartPart")]
    [ActionContext("View")] // Typ des Register-Tabs, für die das Aktions-Verzeichnis gilt.
    public partial class DesignerToolWndElementsView : Torderel.Irw.Windows.Forms.ViewBinding.UserControlBase, IDesignerObserver, IDesignerControlVarTool, ISmartPartInfoProvider, IParent4Panels
    {
        /// <summary>
        /// Bit mask of wndEleContents values (1 contained elements, 2 graphics, 4 fields, 8 data,
        /// per GetPanel's doc). It is first read in OnLoad, so it must be set before the control
        /// loads.
        /// </summary>
        public int ContentTyp { get; set; }
        #region Variable
        /// <summary>
        /// Upper pane (Panel1) hosts m_Group with the collapsible panels. Panel2 receives the
        /// description panel in OnLoad.
        /// </summary>
        private SplitContainer m_SplitContainer = new SplitContainer();
        private Panel m_PanelBeschreibung = new Panel();
        private RichTextBox m_TextBoxBeschreibung = new RichTextBox();
        /// <summary>
        /// Stays empty until OnLoaded picks the modal or non-modal key. SaveSettings skips
        /// rereading while it is empty.
        /// </summary>
        private string m_SettingsKey = string.Empty;
        /// <summary>
        /// Container of the collapsible panels. It is disposed and set to null by Dispose or by the
        /// first CreatePanelContainsEle that builds the smart part.
        /// </summary>
        private MultiSplitter m_Group = new MultiSplitter();
        #endregion Variable

        /// <summary>
        /// Builds the split container and the panel group right away. Panel creation waits for
        /// OnLoad, because it depends on ContentTyp.
        /// </summary>
        public DesignerToolWndElementsView()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Skinning beginnen
        /// </summary>
        /// <param name="ctrl">Control</param>
        public void ApplySkin(Control ctrl)
        {
            // Does nothing for a null control or when no skinning manager is available.
            if (ctrl != null && SkinningManager != null)
            {
                SkinningManager.ApplySkin(ctrl);
            }
        }

        /// <summary>
        /// Skinning stoppen
        /// </summary>
        /// <param name="ctrl">Control</param>
        public void ReleaseSkin(Control ctrl)
        {
            // The panel group gets special handling. Its skin is released first, then the skin of
            // each collapsible panel in it, and then it is emptied. Clearing Controls removes the
            // panels but does not dispose them. The early return skips the generic release below.
            if (m_Group == ctrl)
            {
                if (SkinningManager != null)
                {
                    SkinningManager.ReleaseSkin(m_Group);
                }

                foreach (Object obj in m_Group.Controls)
                {
                    ExtendedCollapsiblePanel panel = obj as ExtendedCollapsiblePanel;
                    if (panel != null && SkinningManager != null)
                    {
                        SkinningManager.ReleaseSkin(panel);
                    }
                }

                m_Group.Controls.Clear();
                return;
            }

            if (ctrl != null && SkinningManager != null)
            {
                SkinningManager.ReleaseSkin(ctrl);
            }
        }

        /// <summary>
        /// Räumt alle Ressourcen auf, die von externen Komponenten bezogen wurden.
        /// </summary>
        /// <param name="disposing">true, um die verwalteten und unverwalteten Ressourcen freizugeben. false, um nur unverwaltete Ressourcen freizugeben.</param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check stops a repeated Dispose call from saving settings twice. Only
            // the full window (alle) saves, and only if settings were read, because LoadSettings
            // is the only place shown that fills m_Settings before this point.
            if (disposing && !IsDisposed)
            {
                if (ContentTyp == (int)wndEleContents.alle)
                {
                    if (m_Settings != null)
                    {
                        // This has to run before the report panels are disposed below, because
                        // SaveSettings reads their parent panels' height and state.
                        SaveSettings();
                    }
                }
                m_Settings = null;

                if (m_Group != null)
                {
                    // Releasing the group first also releases the skin of every collapsible panel
                    // and removes them from the group before the group itself is disposed.
                    ReleaseSkin(m_Group);
                    m_Group.Dispose();
                    m_Group = null;
                }

                m_SplitContainer.DisposeIDisposable();
                m_SplitContainer = null;
                m_PanelBeschreibung.DisposeIDisposable();
                m_PanelBeschreibung = null;
                m_TextBoxBeschreibung.DisposeIDisposable();
                m_TextBoxBeschreibung = null;

                m_SmartPartContainsEle.DisposeIDisposable();
                m_SmartPartContainsEle = null;
                m_DeckWorkspaceContainsEle.DisposeIDisposable();
                m_DeckWorkspaceContainsEle = null;
                m_PanelReportEleG.DisposeIDisposable();
                m_PanelReportEleG = null;
                m_PanelReportEleF.DisposeIDisposable();
                m_PanelReportEleF = null;
                m_PanelReportEleD.DisposeIDisposable();
                m_PanelReportEleD = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }


        #region IDesignerControlVarTool Member
        /// <summary>
        /// Read in OnLoaded, for the Modal flag, and when the selection changes, so it must be set
        /// before the view loads in the alle configuration.
        /// </summary>
        public IrwDruckDesignerController Controller { get; set; }
        #endregion IDesignerControlVarTool Member

        #region Implementation of ISmartPartInfoProvider
        /// <summary>
        /// This method returns instance of <see cref="ISmartPartInfo"/> that is closest match specified
        /// Smart Part Info type. If the instance that have provider a method can't be asigned to the
        /// specified type, this method returns null reference.
        /// </summary>
        /// <param name="smartPartInfoType">Type of the wanted <see cref="ISmartPartInfo"/>.</param>
        /// <returns>Instance of the provided info type if there is some descriptor available, else null reference.</returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Delegates to the provider filled in InitializeComponent, which holds a single
            // SmartPartInfo titled after the view.
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// Event fires whenever <see cref="SmartPartInfo"/> changes
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>
        /// Raises the <see cref="RefreshSmartPartInfo"/> event.
        /// </summary>
        /// <remarks>
        /// This method is called when changes in the <see cref="ISmartPartInfo"/>
        /// objects are performed. It invokes the event handlers.
        /// </remarks>
        private void FireRefreshSmartPartInfo()
        {
            if (RefreshSmartPartInfo != null)
            {
                RefreshSmartPartInfo(this, EventArgs.Empty);
            }
        }
        #endregion

        #region "Init"
        /// <summary>
        /// Only the full configuration (ContentTyp equal to alle) gets a description pane and
        /// report panels. Other configurations leave both split panes empty here. The setup runs
        /// before base.OnLoad, so the controls exist when the base load logic runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (ContentTyp == (int)wndEleContents.alle)
            {
                m_SplitContainer.Panel2.Controls.Add(m_PanelBeschreibung);
                m_SplitContainer.BorderStyle = BorderStyle.FixedSingle;

                m_PanelBeschreibung.Dock = DockStyle.Fill; //AkzOCX-Navigationsleiste im Designer Problem1
                m_PanelBeschreibung.AutoSize = true;
                m_PanelBeschreibung.Controls.Add(m_TextBoxBeschreibung);
                m_PanelBeschreibung.Padding = new Padding(3);
                m_PanelBeschreibung.AutoScroll = true;
                // The description panel starts scrolling once the lower pane is shorter than 50
                // pixels.
                m_PanelBeschreibung.AutoScrollMinSize = new System.Drawing.Size(0, 50);

                m_TextBoxBeschreibung.Dock = DockStyle.Fill; //AkzOCX-Navigationsleiste im Designer Problem1
                m_TextBoxBeschreibung.AutoSize = true;
                m_TextBoxBeschreibung.Name = "m_BeschreibungsLabel";
                m_TextBoxBeschreibung.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular);
                // Placeholder text until ChangeExplanationText assigns RTF content.
                m_TextBoxBeschreibung.Text = " ";
                m_TextBoxBeschreibung.ReadOnly = true;
                m_TextBoxBeschreibung.BorderStyle = BorderStyle.None;
                // Matching the panel's background and having no border makes the read-only box
                // look like a label.
                m_TextBoxBeschreibung.BackColor = m_PanelBeschreibung.BackColor;
                m_TextBoxBeschreibung.Multiline = true;

                // A size of 0 x 0 means no maximum in WinForms, so the group can grow with the
                // pane.
                m_Group.MaximumSize = new System.Drawing.Size(0, 0);
                CreatePanels();
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Runs after the base load. If the contained-elements bit is set and the smart part
        /// already exists, it reattaches the part's ParentView and shows it in the deck workspace.
        /// </summary>
        protected override void OnLoaded(EventArgs e)
        {
            base.OnLoaded(e);

            if ((ContentTyp & (int)wndEleContents.enthalteneElemente) == (int)wndEleContents.enthalteneElemente)
            {
                if (m_SmartPartContainsEle != null)
                {
                    PanelContainsEle panelContainsEle = (m_SmartPartContainsEle.PlatformObject) as PanelContainsEle;
                    if (panelContainsEle != null)
                        panelContainsEle.ParentView = this;

                    m_DeckWorkspaceContainsEle.Show(m_SmartPartContainsEle);
                }
            }

            if (ContentTyp == (int)wndEleContents.alle)
            {
                // Modal and non-modal designers store their layouts under separate keys, so each
                // keeps its own splitter and panel sizes.
                m_SettingsKey = Controller.Modal
                                ? "DesignerToolWndElementSettingsModal"
                                : "DesignerToolWndElementSettings";
                // The handler is attached only in the full configuration, so splitter moves are
                // recorded only where settings are saved.
                m_SplitContainer.MouseUp += m_SplitContainer_MouseUp;
                // If no stored settings exist, this branch computes a default layout. It walks up
                // the parents to the enclosing DesignerControlView and, when found, uses it to
                // size the grandparent and the splitter. This code reads
                // this.Parent.Parent.Parent, so the view must sit at least three levels deep.
                if (!LoadSettings())
                {
                    Control parent = this.Parent;
                    while (!(parent is DesignerControlView) && parent != null)
                        parent = parent.Parent;

                    if (parent != null)
                        this.Parent.Parent.Height = (this.Parent.Parent.Parent.Height == 0)
                            ? parent.Height
                            : this.Parent.Parent.Height;

                    // m_PanelBeschreibung hübscher maximieren
                    m_SplitContainer.SplitterDistance = ((parent != null))
                                                        ? Convert.ToInt32(this.Height*0.85)
                                                        : 750;
                    m_SplitzerDistanze = m_SplitContainer.SplitterDistance;

                    // Default heights are matched by panel name, which AddPanel sets to the
                    // resource caption: 100 for graphics elements, 250 for placeholders and 300
                    // for data elements.
                    foreach (Control ctrl in m_Group.Controls)
                    {
                        ExtendedCollapsiblePanel p = ctrl as ExtendedCollapsiblePanel;
                        if (p != null)
                        {
                            if (p.Name == Resources.ToolWndEleGestaltungselemente)
                                p.Height = 100;

                            if (p.Name == Resources.ToolWndElePlatzhalter)
                                p.Height = 250;

                            if (p.Name == Resources.ToolWndEleDatenelement)
                                p.Height = 300;
                        }
                    }


                    // A field or data panel with no rows removes its hosting collapsible panel
                    // (its Parent) from the group, so empty sections are not shown.
                    if (m_PanelReportEleF.RowCount <= 0)
                        m_Group.Controls.Remove(m_PanelReportEleF.Parent);
                    if (m_PanelReportEleD.RowCount <= 0)
                        m_Group.Controls.Remove(m_PanelReportEleD.Parent);

                    
                    //letztes Element
                    Control last = m_Group.Controls[m_Group.Controls.Count - 1];
                    {
                        // Stretches the last panel over the space below its top edge, scaled by
                        // 0.85 or 0.95. For example, a group 500 high with the last panel at Y 300
                        // and a nonzero ancestor height gives 200 * 0.95 = 190.
                        int newHeight = Convert.ToInt32((m_Group.Height - last.Location.Y) *
                                                        ((this.Parent.Parent.Parent.Height == 0) ? 0.85 : 0.95));
                        // The last panel only grows: if the computed height is smaller than its
                        // current height, that height is kept.
                        last.Height = (newHeight > last.Height)
                                      ? newHeight
                                      : last.Height;
                    }
                }
                else
                {
                    // Settings were applied, so heights come from the stored values and only empty
                    // field and data panels are removed.
                    if (m_PanelReportEleF.RowCount <= 0)
                        m_Group.Controls.Remove(m_PanelReportEleF.Parent);

                    if (m_PanelReportEleD.RowCount <= 0)
                        m_Group.Controls.Remove(m_PanelReportEleD.Parent);
                }
            }
        }

        #region "Settings"

        /// <summary>
        /// Records the mouse Y position as the new splitter distance. The settings are marked dirty
        /// only if they were loaded.
        /// </summary>
        private void m_SplitContainer_MouseUp(object sender, MouseEventArgs e)
        {
            m_SplitzerDistanze = e.Y;
            
            if (m_Settings != null)
                m_Settings.IsDirty = true;
        }

        /// <summary>
        /// Reads the user-scope settings under m_SettingsKey and gets null when none are stored.
        /// Each collapsible panel that has stored info by name receives its saved height and
        /// collapse state. Panels without info keep their current values. Returns true only when
        /// settings were found. Exceptions are reported and also return false, so OnLoaded falls
        /// back to the default layout.
        /// </summary>
        private bool LoadSettings()
        {
            using (TraceScope ts = new TraceScope(ReportsOpcodes.PresentationErrors, "DesignerToolWindElement : loadSettings"))
            {
                try
                {
                    m_Settings = SettingsManager.ReadSettings<DesignerControlSettings>(
                        "User", m_SettingsKey, false, NotPresentBehavior.NullReference);
                    if (m_Settings != null)
                    {
                        foreach (Control ctrl in m_Group.Controls)
                        {
                            ExtendedCollapsiblePanel p = ctrl as ExtendedCollapsiblePanel;
                            if (p != null)
                            {
                                DesignerControlSettings.CollapsibleControlInfo control
                                    = m_Settings.GetInfo(p.Name);

                                if (control != null)
                                {
                                    p.Height = control.Height;
                                    p.PanelState = control.PanelState;
                                }
                            }
                        }

                        m_SplitzerDistanze = m_Settings.SpliterDistance;
                        // Applied after the panel sizes, so the stored splitter position wins over
                        // any layout change the resizing caused.
                        m_SplitContainer.SplitterDistance = m_SplitzerDistanze;
                        return true;
                    }
                    else
                        ts.Done();
                    return false;
                }
                catch (Exception ex)
                {
                    ts.Error(ex);
                    UnhandledExceptionHandler.HandleException(ex, false);
                    Tracer.Error(TraceCategories.Default,
                        string.Format(CultureInfo.CurrentCulture, "loadSettings failed: {0}", ex.Message));
                    return false;
                }
            }
        }

        /// <summary>
        /// Rereads the stored settings under the current key, so the values below update the latest
        /// stored object. If that read yields null, nothing is written. The parent collapsible
        /// panels of the graphics, field and data panels provide height and state, and the splitter
        /// distance comes from the last mouse-up or load. Errors are traced and not rethrown, so
        /// Dispose continues.
        /// </summary>
        private void SaveSettings()
        {
            using (TraceScope ts = new TraceScope(ReportsOpcodes.PresentationErrors, "DesignerToolWindElement: saveSettings()"))
            {
                try
                {
                    if (SettingsManager != null)
                    {
                        if (!string.IsNullOrEmpty(m_SettingsKey))
                        {
                            m_Settings = SettingsManager.ReadSettings<DesignerControlSettings>(
                                "User", m_SettingsKey, false, default(NotPresentBehavior), false);
                        }
                        if (m_Settings != null)
                        {
                            m_Settings.SetInfoCollapsibleControlProperties(m_PanelReportEleF.Parent as ExtendedCollapsiblePanel);
                            m_Settings.SetInfoCollapsibleControlProperties(m_PanelReportEleD.Parent as ExtendedCollapsiblePanel);
                            m_Settings.SetInfoCollapsibleControlProperties(m_PanelReportEleG.Parent as ExtendedCollapsiblePanel);
                            m_Settings.SpliterDistance = m_SplitzerDistanze;
                            SettingsManager.WriteSettings("User", m_Settings, m_SettingsKey);
                        }
                    }

                    ts.Done();
                }
                catch (Exception ex)
                {
                    ts.Error(ex);
                    Tracer.Error(TraceCategories.Default,
                          string.Format(CultureInfo.CurrentCulture, "saveSettings failed: {0}", ex.Message));
                }
            }
        }
        #endregion "Settings"

        #endregion "Init"

        #region CreatePanels
        /// <summary>
        /// Called from the constructor. It docks the split container into the view with a
        /// horizontal orientation, so Panel1 is on top, and places the panel group in it. Size and
        /// splitter distance here are initial values that OnLoaded replaces.
        /// </summary>
        private void Init()
        {
            //
            // SplitContainer
            //
            m_SplitContainer.Parent = this;
            m_SplitContainer.Dock = DockStyle.Fill;
            m_SplitContainer.Location = new System.Drawing.Point(0, 0);
            m_SplitContainer.Name = "m_SplitContainer";
            m_SplitContainer.Size = new System.Drawing.Size(994, 538);
            m_SplitContainer.SplitterDistance = 769;
            m_SplitContainer.TabIndex = 0;
            m_SplitContainer.Orientation = Orientation.Horizontal;

            m_SplitContainer.Panel1.Controls.Add(m_Group);
            m_SplitContainer.Panel1.MaximumSize = new System.Drawing.Size(0, 0);
            m_SplitContainer.Panel1.AutoScroll = true;

            //
            // TableLayoutPanel1
            //
            this.m_Group.AutoScroll = true;
            this.m_Group.AutoScrollMargin = new Size(3, 3);
            this.m_Group.Cursor = Cursors.Default;
            this.m_Group.Dock = DockStyle.Fill;
            this.m_Group.Location = new System.Drawing.Point(0, 0);
            this.m_Group.Name = "tableLayoutPanel1";
            this.m_Group.Size = new System.Drawing.Size(652, 587);
            this.m_Group.TabIndex = 0;

            // Skins the group as soon as it exists. Each panel added later is skinned separately
            // in AddPanel.
            ApplySkin(m_Group);
        }

        /// <summary>
        /// Returns null without creating anything when the requested bit is not set in ContentTyp.
        /// Otherwise it creates a collapsed panel named after its caption, adds it to the group and
        /// skins it. The name is what GetPanel and the settings use to find the panel again.
        /// </summary>
        private ExtendedCollapsiblePanel AddPanel(int content, string caption, string name)
        {
            if ((ContentTyp & content) != 0)
            {
                ExtendedCollapsiblePanel p = new ExtendedCollapsiblePanel();
                p.Visible = true;
                p.Caption = caption;
                p.Name = name;
                p.MinimumSize = new System.Drawing.Size(10, 21);
                // When a panel expands, collapses or is resized, the group lays out its controls
                // again, so the panels below move with it.
                p.SizeChanged += panel_SizeChanged;
                p.PanelState = ExtendedCollapsiblePanelState.Collapsed;
                p.Dock = DockStyle.None;
                p.BackColor = System.Drawing.Color.Transparent;
                p.CaptionGradient.End = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(207)))), ((int)(((byte)(206)))));
                p.CaptionGradient.Start = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(207)))), ((int)(((byte)(206)))));
                p.CurveRadius = 1;
                p.ForeColor = System.Drawing.SystemColors.WindowText;
                p.ImageItems.ExtendedImageSet = null;
                p.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
                p.PanelGradient.End = System.Drawing.Color.White;
                p.PanelGradient.Start = System.Drawing.Color.White;
                p.PanelStyle = ExtendedCollapsiblePanelStyle.Option;
                p.TabIndex = 0;
                p.TextColors.Background = System.Drawing.SystemColors.ControlText;
                p.TextColors.Foreground = System.Drawing.SystemColors.ControlText;
                p.TextHighlightColors.Background = System.Drawing.SystemColors.ControlText;
                p.TextHighlightColors.Foreground = System.Drawing.SystemColors.ControlText;
                p.VertAlignment = StringAlignment.Center;

                this.m_Group.Controls.Add(p);

                ApplySkin(p);

                return p;
            }
            return null;
        }

        /// <summary>
        /// Keeps the stacked panels in m_Group from overlapping after one of them changes size.
        /// </summary>
        private void panel_SizeChanged(object sender, EventArgs e)
        {
            m_Group.LayoutControls();
        }

        /// <summary>
        /// Gibt einen Collapsible-Panel zurück. Wenn er nicht besteht, wird er neu erzeugt.
        /// </summary>
        /// <param name="content">1:EnthalteneElemente; 2:Report G, 4:Report F, 8:Report D</param>
        private ExtendedCollapsiblePanel GetPanel(int content)
        {
            if ((content & (int)wndEleContents.enthalteneElemente) == (int)wndEleContents.enthalteneElemente)
            {
                ExtendedCollapsiblePanel panel = m_Group.Controls["enthaltene Elemente"] as ExtendedCollapsiblePanel;
                return panel ?? AddPanel((int)wndEleContents.enthalteneElemente, "enthaltene Elemente", "enthaltene Elemente");
            }

            if ((content & (int)wndEleContents.reportGrafik) == (int)wndEleContents.reportGrafik)
            {
                ExtendedCollapsiblePanel panel = m_Group.Controls[Resources.ToolWndEleGestaltungselemente] as ExtendedCollapsiblePanel;
                return panel
                    ?? AddPanel((int)wndEleContents.reportGrafik, Resources.ToolWndEleGestaltungselemente, Resources.ToolWndEleGestaltungselemente);
            }

            if ((content & (int)wndEleContents.reportFelder) == (int)wndEleContents.reportFelder)
            {
                ExtendedCollapsiblePanel panel = m_Group.Controls[Resources.ToolWndElePlatzhalter] as ExtendedCollapsiblePanel;
                return panel
                    ?? AddPanel((int)wndEleContents.reportFelder, Resources.ToolWndElePlatzhalter, Resources.ToolWndElePlatzhalter);
            }

            if ((content & (int)wndEleContents.reportDaten) == (int)wndEleContents.reportDaten)
            {
                ExtendedCollapsiblePanel panel = m_Group.Controls[Resources.ToolWndEleDatenelement] as ExtendedCollapsiblePanel;
                return panel
                    ?? AddPanel((int)wndEleContents.reportDaten, Resources.ToolWndEleDatenelement, Resources.ToolWndEleDatenelement);
            }
            return null;
        }

        /// <summary>
        /// Puts the content control inside the collapsible panel at the top-left of its content
        /// area, below the caption. It is not docked, so the control keeps its own size.
        /// </summary>
        private void ModifyPanelContentCtrl(ExtendedCollapsiblePanel p, Control c)
        {
            c.Parent = p;
            c.Dock = DockStyle.None;
            c.Location = p.PanelRect.Location;
        }

        /// <summary>
        /// Each of the three report panels is created once, only when its bit is set in ContentTyp,
        /// and placed in its collapsible panel. Init then runs on every call with exactly one flag
        /// set (graphics, fields or data), so a second call re-initializes the existing panels
        /// without creating new ones.
        /// </summary>
        private void CreatePanels()
        {
            if (m_PanelReportEleG == null)
            {
                if ((ContentTyp & (int)wndEleContents.reportGrafik) == (int)wndEleContents.reportGrafik)
                {
                    m_PanelReportEleG = new PanelReportEle();
                    ModifyPanelContentCtrl(GetPanel((int)wndEleContents.reportGrafik), m_PanelReportEleG);
                }
            }

            if (m_PanelReportEleG != null)
                m_PanelReportEleG.Init(this, true, false, false);

            if (m_PanelReportEleF == null)
            {
                if ((ContentTyp & (int)wndEleContents.reportFelder) == (int)wndEleContents.reportFelder)
                {
                    m_PanelReportEleF = new PanelReportEle();
                    ModifyPanelContentCtrl(GetPanel((int)wndEleContents.reportFelder),
                                           m_PanelReportEleF);
                }
            }

            if (m_PanelReportEleF != null)
                m_PanelReportEleF.Init(this, false, true, false);


            if (m_PanelReportEleD == null)
            {
                if ((ContentTyp & (int)wndEleContents.reportDaten) == (int)wndEleContents.reportDaten)
                {
                    m_PanelReportEleD = new PanelReportEle();
                    ModifyPanelContentCtrl(GetPanel((int)wndEleContents.reportDaten),
                                           m_PanelReportEleD);
                }
            }

            if (m_PanelReportEleD != null)
                m_PanelReportEleD.Init(this, false, false, true);
        }

        /// <summary>
        /// On the first call with the contained-elements bit set, it disposes the panel group,
        /// description box and split container. It then fills the view with a deck workspace that
        /// shows a new smart part from the smart part manager. Later calls only refresh that part
        /// for the changed report model.
        /// </summary>
        private void CreatePanelContainsEle()
        {
            if ((ContentTyp & (int)wndEleContents.enthalteneElemente) == (int)wndEleContents.enthalteneElemente)
            {
                if (m_SmartPartContainsEle == null)
                {
                    // TableLayoutPanel Dispose, da Output-Seite geladen wurde und das (TableLayoutPanel) ExtendedCollapsiblePanel-Design bis dahin gefehlt hat und sich Controls dadurch überschnitten.
                    if (m_Group != null)
                    {
                        ReleaseSkin(m_Group);
                        m_Group.Dispose();
                        m_Group = null;
                        m_TextBoxBeschreibung.Dispose();
                        m_TextBoxBeschreibung = null;
                        m_SplitContainer.Dispose();
                        m_SplitContainer = null;
                    }

                    // Creating the workspace and smart part here also makes m_SmartPartContainsEle
                    // non-null, so later calls take the refresh branch.
                    m_DeckWorkspaceContainsEle = new DeckWorkspace();

                    m_DeckWorkspaceContainsEle.Parent = this;
                    m_DeckWorkspaceContainsEle.Dock = DockStyle.Fill;

                    m_SmartPartContainsEle = WorkItem.Services.Get<ISmartPartManager>().AddNewSmartPart(
                        "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsContainsEle",
                        "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsContainsEle",
                        WorkItem);
                    // Both objects are handed to the work item for termination, so their lifetime
                    // is tied to the work item as well as to Dispose.
                    WorkItem.RegisterTerminatingResponsibleItems(m_DeckWorkspaceContainsEle, m_SmartPartContainsEle);

                    if (m_SmartPartContainsEle != null)
                    {
                        PanelContainsEle panelContainsEle = (m_SmartPartContainsEle.PlatformObject) as PanelContainsEle;
                        panelContainsEle.ParentView = this;

                        m_DeckWorkspaceContainsEle.Show(m_SmartPartContainsEle);
                    }
                }
                else
                {
                    PanelContainsEle panelContainsEle = (m_SmartPartContainsEle.PlatformObject) as PanelContainsEle;
                    panelContainsEle.RefreshOnReportModelChange();
                }
            }
        }
        #endregion "CreatePanels"

        #region "EventMethoden+SelectedElements"
        /// <summary>
        /// register event by smart part manager
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.SelectedReportElementsChanged")]
        public void OnSelectedReportElementsChanged(object sender, EventArgs e)
        {
            // Selection changes that arrive before the contained-elements smart part exists are
            // ignored.
            if (m_SmartPartContainsEle == null
                || m_SmartPartContainsEle.PlatformObject == null)
            {
                return;
            }

            // Only selected items that are ReportElement instances are passed on. They are copied
            // into a new array, so later changes to the controller's selection do not affect what
            // the panel received.
            var elements = Controller.SelectedReportElements.OfType<ReportElement>().ToArray();
            ((PanelContainsEle)m_SmartPartContainsEle.PlatformObject).SelectedReportElements = elements;
        }

        /// <summary>
        /// Report-Model neu geladen. z.B. Panel "enthaltene Elemente" refreshen .
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        /// <remarks>Wegen WorkItem(OnRootWorkItemTerminating) do nicht in Dispose beenden.
        /// Das Behavior erzeugt sonst sooft ein neues Panel, wie es sich den Settings anzeigen lassen muss</remarks>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.ReportModelChanged")]
        public void OnReportModelChangedEvent(object sender, EventArgs e)
        {
            // The first model change creates the contained-elements smart part, and each later one
            // refreshes it.
            CreatePanelContainsEle();
        }


        /// <summary>
        /// Report-Model geändert.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.DesignerControl_ReportChangedEvent")]
        public void OnDesignerControl_ReportChangedEvent(object sender, EventArgs e)
        {
        }
        #endregion "EventMethoden+SelectedElements"
    }
}
