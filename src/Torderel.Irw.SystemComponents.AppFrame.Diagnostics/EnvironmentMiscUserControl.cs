/*
 * Builds the Windows Forms panels of a diagnostics view of the runtime environment, plus the work
 * item that opens the environment window. The terminal-server panel shows one info object in a
 * property grid above a table of its sessions, and the components panel lists every component with
 * its install result next to a property grid for the selected row. Each data panel takes a work
 * item in its constructor and gets the IEnvironmentManager service from it there. The control's
 * Load event then runs Init, which copies the data into a new DataSet and binds that to an
 * ExtendedGrid. A "View Property" button opens the value of the chosen property-grid row in a
 * modal viewer, and a static flag on DiagnosticsCockpitWorkItem picks which viewer. The work item
 * keeps one EnvironmentForm open and ends itself when that form closes.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// A panel with one label of fixed text; both constructors build the same layout, and the work
    /// item constructor also stores ParentWorkItem first.
    /// </summary>
    public class EnvironmentMiscUserControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;

        public EnvironmentMiscUserControl ( )
        {
            InitializeComponent();
        }

        public EnvironmentMiscUserControl ( Torderel.Framework.WorkItemModel.WorkItem parentWorkItem )
        {
            ParentWorkItem = parentWorkItem;
            InitializeComponent();
        }

        public Torderel.Framework.WorkItemModel.WorkItem  ParentWorkItem { get; set; }

        /// <summary>
        /// components is never assigned in InitializeComponent, so the null check skips it; the
        /// label is disposed by base.Dispose, which disposes every child in Controls.
        /// </summary>
        protected override void Dispose ( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent ( )
        {
            this.label1 = new System.Windows.Forms.Label();
            // Layout is suspended while properties are set so the label is not laid out once per
            // change; ResumeLayout(false) skips the immediate pass and PerformLayout then runs a
            // single pass at the end.
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 14, 18 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 59, 13 );
            this.label1.TabIndex = 1;
            this.label1.Text = "ToDo Misc";
            // With Font scaling, the 6x13 design units are compared with the runtime font's
            // average character size and every size is scaled by that ratio; for example, a
            // runtime font measuring 7x15 would widen the 471 pixel design width to about 471*7/6
            // = 549.
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // A transparent back color lets the hosting container's background show through all of
            // these panels.
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add( this.label1 );
            this.Name = "EnvironmentMiscUserControl";
            this.Size = new System.Drawing.Size( 471, 248 );
            this.ResumeLayout( false );
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Shows the terminal server info object in a property grid, with a grid of its sessions below
    /// and a fixed button strip at the bottom for Refresh and View Property.
    /// </summary>
    public class EnvironmentWtsUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Assigned only by the work item constructor, together with terminalServerInfo; both stay
        /// null when the parameterless constructor is used.
        /// </summary>
        private readonly Torderel.Framework.Environment.IEnvironmentManager environmentManager;
        /// <summary>
        /// Fetched once at construction; Init and Refresh rebind this same instance and never ask
        /// environmentManager for a new one.
        /// </summary>
        private readonly Torderel.Framework.Environment.ITerminalServerInfo terminalServerInfo;
        /// <summary>
        /// Passed on to the viewer forms opened by View Property.
        /// </summary>
        private Torderel.Framework.WorkItemModel.WorkItem parentWorkItem;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonViewSelectedGridItem;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridSessions;

        /// <summary>
        /// Builds only the layout and grid colors; Init reads terminalServerInfo, so showing data
        /// on Load requires the work item constructor.
        /// </summary>
        public EnvironmentWtsUserControl ( )
        {
            InitializeComponent();
            // These run after InitializeComponent because it sets UseDefaultColors to true and
            // assigns its own row and selection colors; set earlier, they would be overwritten
            // there.
            extendedGridSessions.UseDefaultColors = false;
            extendedGridSessions.RowAlternateBackColor = System.Drawing.Color.FromArgb( 216, 231, 190 );
            extendedGridSessions.SelectionBackColor = System.Drawing.Color.FromArgb( 165, 200, 130 );
        }

        public EnvironmentWtsUserControl ( Torderel.Framework.WorkItemModel.WorkItem parentWorkItem )
        {
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull( parentWorkItem, "parentWorkItem" );
            this.parentWorkItem = parentWorkItem;
            // The service lookup and the info fetch happen before the controls exist, so Load can
            // bind data right away.
            environmentManager = this.parentWorkItem.Services.Get<Torderel.Framework.Environment.IEnvironmentManager>();
            terminalServerInfo = environmentManager.GetTerminalServerInfo();
            InitializeComponent();
            extendedGridSessions.UseDefaultColors = false;
            extendedGridSessions.RowAlternateBackColor = System.Drawing.Color.FromArgb( 216, 231, 190 );
            extendedGridSessions.SelectionBackColor = System.Drawing.Color.FromArgb( 165, 200, 130 );
        }

        public Torderel.Framework.WorkItemModel.WorkItem  ParentWorkItem
        {
            get { return parentWorkItem; }
            set { parentWorkItem = value; }
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so the first Init runs just before the control is
        /// first shown.
        /// </summary>
        private void EnvironmentWtsUserControlLoad ( object sender, System.EventArgs e )
        {
            Init();
        }

        /// <summary>
        /// Refresh repeats the full Init: the property grid is reset to the same info object and
        /// the session table is rebuilt from its current WtsSessionInfoList.
        /// </summary>
        private void ButtonRefreshClick ( object sender, System.EventArgs e )
        {
            Init();
        }

        /// <summary>
        /// Three outcomes: with no object in the property grid nothing happens, with an object but
        /// no selected row a message box appears, otherwise the selected row's value opens in a
        /// modal viewer titled with the row's label.
        /// </summary>
        private void ButtonViewSelectedGridItemClick ( object sender, System.EventArgs e )
        {
            if ( propertyGrid1.SelectedObject == null )
            {
                return;
            }

            if ( propertyGrid1.SelectedGridItem == null )
            {
                System.Windows.Forms.MessageBox.Show( this, "No item in property grid is selected", "Show selected grid item", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk );
                return;
            }

            // The static flag is read on each click, so a change to it applies to the next click;
            // both viewers get the same work item and value.
            if ( DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer )
            {
                // A form shown with ShowDialog is not disposed when it closes, so the using block
                // disposes it once the dialog returns.
                using ( RuntimeObjectExplorerForm explorerForm = new RuntimeObjectExplorerForm( parentWorkItem, propertyGrid1.SelectedGridItem.Value ) )
                {
                    explorerForm.ObjectName = propertyGrid1.SelectedGridItem.Label;
                    explorerForm.ShowDialog( this );
                }
            }
            else
            {
                using ( PropertyGridForm propertyGridForm = new PropertyGridForm( parentWorkItem, propertyGrid1.SelectedGridItem.Value ) )
                {
                    propertyGridForm.ObjectName = propertyGrid1.SelectedGridItem.Label;
                    propertyGridForm.ShowDialog( this );
                }
            }
        }

        /// <summary>
        /// The property grid is set first, so the info object is shown even when InitSessionList
        /// returns early because the session list is null.
        /// </summary>
        private void Init ( )
        {
            propertyGrid1.SelectedObject = terminalServerInfo;
            InitSessionList();
        }

        private void InitSessionList ( )
        {
            // With no session list the grid keeps whatever DataSource it had; after a Refresh that
            // finds the list null, the rows from the earlier load stay visible.
            if ( terminalServerInfo.WtsSessionInfoList == null )
            {
                return;
            }

            // A new DataSet and table are built on every call and replace the grid's DataSource,
            // so rows never accumulate across refreshes.
            System.Data.DataSet dataSet = new System.Data.DataSet();
            System.Data.DataTable sessionTable = new System.Data.DataTable();
            // Columns added without a type are string columns, so each value is stored as text,
            // and SessionId is converted with ToString first.
            sessionTable.Columns.Add( "SessionId" );
            sessionTable.Columns.Add( "State" );
            sessionTable.Columns.Add( "WinStationName" );
            foreach ( Torderel.Framework.Environment.IDVWtsSessionInfo sessionInfo in terminalServerInfo.WtsSessionInfoList )
            {
                // Enum.GetName turns the numeric state into its member name in DVWtsConnectstate;
                // for a value with no matching member it returns null and that cell stays empty.
                sessionTable.Rows.Add( sessionInfo.SessionId.ToString(), System.Enum.GetName( typeof( Torderel.Framework.Environment.DVWtsConnectstate ), sessionInfo.State ), sessionInfo.WinStationName );
            }
            dataSet.Tables.Add( sessionTable );
            extendedGridSessions.DataSource = dataSet;
            // Called after DataSource is set, so the SessionId column from sessionTable is already
            // bound when sorting is requested.
            extendedGridSessions.AddSortedColumns( 0, new[] { "SessionId" } );
        }

        protected override void Dispose ( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Layout: splitContainer1 stacks a resizable area above a fixed button strip, and inside
        /// the upper area splitContainer2 stacks the property grid above the sessions grid.
        /// </summary>
        private void InitializeComponent ( )
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.buttonViewSelectedGridItem = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.extendedGridSessions = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            // Panel2 keeps its height when the control is resized and the splitter cannot be
            // dragged; with a total of 248, a distance of 210 and the default splitter width of 4,
            // the strip is 248 - 210 - 4 = 34 pixels, room for the 23 pixel buttons placed at y =
            // 5.
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add( this.splitContainer2 );
            this.splitContainer1.Panel2.Controls.Add( this.buttonRefresh );
            this.splitContainer1.Panel2.Controls.Add( this.buttonViewSelectedGridItem );
            this.splitContainer1.Size = new System.Drawing.Size( 471, 248 );
            this.splitContainer1.SplitterDistance = 210;
            this.splitContainer1.TabIndex = 0;
            // 
            // buttonViewSelectedGridItem
            // 
            this.buttonViewSelectedGridItem.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonViewSelectedGridItem.BackColor = System.Drawing.SystemColors.Control;
            this.buttonViewSelectedGridItem.Location = new System.Drawing.Point( 361, 5 );
            this.buttonViewSelectedGridItem.Name = "buttonViewSelectedGridItem";
            this.buttonViewSelectedGridItem.Size = new System.Drawing.Size( 97, 23 );
            this.buttonViewSelectedGridItem.TabIndex = 8;
            this.buttonViewSelectedGridItem.Text = "View Property";
            this.buttonViewSelectedGridItem.UseVisualStyleBackColor = false;
            this.buttonViewSelectedGridItem.Click += new System.EventHandler( this.ButtonViewSelectedGridItemClick );
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.RefreshDocViewHS;
            this.buttonRefresh.Location = new System.Drawing.Point( 7, 5 );
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size( 80, 23 );
            this.buttonRefresh.TabIndex = 9;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler( this.ButtonRefreshClick );
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add( this.propertyGrid1 );
            this.splitContainer2.Panel2.Controls.Add( this.extendedGridSessions );
            this.splitContainer2.Size = new System.Drawing.Size( 471, 210 );
            // The upper pane is 105 high, leaving 210 - 105 - 4 = 101 for the sessions grid, which
            // matches the grid's height of 101.
            this.splitContainer2.SplitterDistance = 105;
            this.splitContainer2.TabIndex = 0;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            // Help pane and toolbar are hidden and PropertySort is Alphabetical, so the user
            // cannot switch to a categorized view here.
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.LineColor = System.Drawing.Color.FromArgb( 165, 200, 130 );
            this.propertyGrid1.Location = new System.Drawing.Point( 0, 0 );
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGrid1.Size = new System.Drawing.Size( 471, 105 );
            this.propertyGrid1.TabIndex = 4;
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // extendedGridSessions
            // 
            this.extendedGridSessions.BodyContextMenuKey = null;
            this.extendedGridSessions.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.extendedGridSessions.DefaultSettingsContextKey = null;
            this.extendedGridSessions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridSessions.FilterVisible = true;
            this.extendedGridSessions.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.RetainLayout;
            this.extendedGridSessions.GridLinesColor = System.Drawing.SystemColors.ControlLight;
            this.extendedGridSessions.GroupByRowContextMenuKey = null;
            this.extendedGridSessions.HeaderContextMenuKey = null;
            this.extendedGridSessions.HeadersBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridSessions.HeadersForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridSessions.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Flat;
            this.extendedGridSessions.Key = null;
            this.extendedGridSessions.Location = new System.Drawing.Point( 0, 0 );
            this.extendedGridSessions.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Standard;
            this.extendedGridSessions.MouseHoverEffectRows = true;
            this.extendedGridSessions.Name = "extendedGridSessions";
            this.extendedGridSessions.NoDataPrompt = "null";
            this.extendedGridSessions.OwnerWorkItem = null;
            this.extendedGridSessions.PrintTorderelIcon = false;
            this.extendedGridSessions.PrintFooter = false;
            this.extendedGridSessions.PrintHeader = false;
            this.extendedGridSessions.PrintOrientationLandscape = false;
            this.extendedGridSessions.RowAlternateBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.extendedGridSessions.RowBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridSessions.SelectedValue = null;
            this.extendedGridSessions.SelectionBackColor = System.Drawing.Color.FromArgb( 252, 236, 188 );
            this.extendedGridSessions.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridSessions.SingleBand = true;
            this.extendedGridSessions.Size = new System.Drawing.Size( 471, 101 );
            this.extendedGridSessions.TabIndex = 3;
            // The designer enables default colors; both constructors turn this off again and set
            // their own row and selection colors.
            this.extendedGridSessions.UseDefaultColors = true;
            this.extendedGridSessions.ValueMember = null;
            // 
            // EnvironmentWtsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add( this.splitContainer1 );
            this.Name = "EnvironmentWtsUserControl";
            this.Size = new System.Drawing.Size( 471, 248 );
            // This hookup is what triggers the first Init; without it the grids stay empty until
            // Refresh is clicked.
            this.Load += new System.EventHandler( this.EnvironmentWtsUserControlLoad );
            this.splitContainer1.Panel1.ResumeLayout( false );
            this.splitContainer1.Panel2.ResumeLayout( false );
            this.splitContainer1.ResumeLayout( false );
            this.splitContainer2.Panel1.ResumeLayout( false );
            this.splitContainer2.Panel2.ResumeLayout( false );
            this.splitContainer2.ResumeLayout( false );
            this.ResumeLayout( false );
        }
    }

    /// <summary>
    /// Lists every component from the environment manager in a grid with its install result;
    /// selecting a row puts that component into the property grid beside it, and View Property
    /// opens one of its values.
    /// </summary>
    public class EnvironmentComponentsUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Only the service is cached; AllComponents is read again on each Init, so the data comes
        /// from the manager at load time.
        /// </summary>
        private readonly Torderel.Framework.Environment.IEnvironmentManager environmentManager;
        private Torderel.Framework.WorkItemModel.WorkItem parentWorkItem;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button buttonViewSelectedGridItem;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridComponents;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.Label labelInfo;

        /// <summary>
        /// As in the terminal server panel, this constructor leaves environmentManager null, and
        /// Init dereferences it, so loading data requires the work item constructor.
        /// </summary>
        public EnvironmentComponentsUserControl ( )
        {
            InitializeComponent();
            extendedGridComponents.UseDefaultColors = false;
            extendedGridComponents.RowAlternateBackColor = System.Drawing.Color.FromArgb( 216, 231, 190 );
            extendedGridComponents.SelectionBackColor = System.Drawing.Color.FromArgb( 165, 200, 130 );
        }

        public EnvironmentComponentsUserControl ( Torderel.Framework.WorkItemModel.WorkItem parentWorkItem )
        {
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull( parentWorkItem, "parentWorkItem" );
            this.parentWorkItem = parentWorkItem;
            environmentManager = this.parentWorkItem.Services.Get<Torderel.Framework.Environment.IEnvironmentManager>();
            InitializeComponent();
            extendedGridComponents.UseDefaultColors = false;
            extendedGridComponents.RowAlternateBackColor = System.Drawing.Color.FromArgb( 216, 231, 190 );
            extendedGridComponents.SelectionBackColor = System.Drawing.Color.FromArgb( 165, 200, 130 );
        }

        public Torderel.Framework.WorkItemModel.WorkItem  ParentWorkItem
        {
            get { return parentWorkItem; }
            set { parentWorkItem = value; }
        }

        private void EnvironmentComponentsUserControlLoad ( object sender, System.EventArgs e )
        {
            Init();
        }

        /// <summary>
        /// Same three outcomes as the terminal server panel: nothing to inspect, no row selected
        /// (message box), or a modal viewer that is disposed when it returns.
        /// </summary>
        private void ButtonViewSelectedGridItemClick ( object sender, System.EventArgs e )
        {
            if ( propertyGrid1.SelectedObject == null )
            {
                return;
            }

            if ( propertyGrid1.SelectedGridItem == null )
            {
                System.Windows.Forms.MessageBox.Show( this, "No item in property grid is selected", "Show selected grid item", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk );
                return;
            }

            if ( DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer )
            {
                using ( RuntimeObjectExplorerForm explorerForm = new RuntimeObjectExplorerForm( parentWorkItem, propertyGrid1.SelectedGridItem.Value ) )
                {
                    explorerForm.ObjectName = propertyGrid1.SelectedGridItem.Label;
                    explorerForm.ShowDialog( this );
                }
            }
            else
            {
                using ( PropertyGridForm propertyGridForm = new PropertyGridForm( parentWorkItem, propertyGrid1.SelectedGridItem.Value ) )
                {
                    propertyGridForm.ObjectName = propertyGrid1.SelectedGridItem.Label;
                    propertyGridForm.ShowDialog( this );
                }
            }
        }

        /// <summary>
        /// Only the first selected row is used, and rows whose IsDataRow is false are ignored; when
        /// the selection is empty the property grid keeps its last object.
        /// </summary>
        private void ExtendedGridComponentsSelectionChanged ( object sender, Torderel.Framework.Windows.Controls.SelectionChangedEventArgs e )
        {
            if ( e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow )
            {
                // The bound object is a DataRowView over componentTable, and its hidden Object
                // column holds the component reference stored in InitExtendedGridComponents.
                System.Data.DataRowView rowView = (System.Data.DataRowView)(object)e.Selection.Rows[0].BindedObject;
                // The as cast yields null for a value that is not an IComponent, which empties the
                // property grid rather than throwing.
                Torderel.Framework.Environment.IComponent component = rowView.Row["Object"] as Torderel.Framework.Environment.IComponent;
                propertyGrid1.SelectedObject = component;
            }
        }

        /// <summary>
        /// The label tells null from empty: a null list gives "No components found.", while an
        /// empty list gives "0 components found."; with 12 components it reads "12 components
        /// found."
        /// </summary>
        private void Init ( )
        {
            if ( environmentManager.AllComponents != null )
            {
                labelInfo.Text = environmentManager.AllComponents.Count + " components found.";
            }
            else
            {
                labelInfo.Text = "No components found.";
            }
            InitExtendedGridComponents();
        }

        private void InitExtendedGridComponents ( )
        {
            // A null list leaves the grid unbound; Init has already set the label to "No
            // components found.".
            if ( environmentManager.AllComponents == null )
            {
                return;
            }

            System.Data.DataSet dataSet = new System.Data.DataSet();
            System.Data.DataTable componentTable = new System.Data.DataTable();
            componentTable.Columns.Add( "Id" );
            componentTable.Columns.Add( "Name" );
            componentTable.Columns.Add( "InstallOk" );
            // Typed as object so the cell keeps the component reference itself; the other three
            // columns hold text.
            componentTable.Columns.Add( "Object", typeof( object ) );
            foreach ( Torderel.Framework.Environment.IComponent component in environmentManager.AllComponents )
            {
                // Any exception from IsSuccessfullyInstalled is swallowed and leaves installOk
                // false, so "False" in the grid means either a failed check or a check that threw;
                // one component that throws does not stop the rest of the list.
                bool installOk = false;
                try
                {
                    installOk = component.IsSuccessfullyInstalled();
                }
                catch ( System.Exception )
                {
                }
                // installOk.ToString() stores "True" or "False"; the component itself goes into
                // the Object column for the selection handler.
                componentTable.Rows.Add( component.ComponentId, component.Name, installOk.ToString(), component );
            }
            dataSet.Tables.Add( componentTable );
            extendedGridComponents.DataSource = dataSet;
            // Sorting on Id and hiding Object both use the bound columns, so they run only after
            // DataSource is set.
            extendedGridComponents.AddSortedColumns( 0, new[] { "Id" } );
            // The column is hidden but stays in the table, so the selection handler can still read
            // the component from the row.
            extendedGridComponents.GetColumn( 0, "Object" ).Visible = false;
        }

        protected override void Dispose ( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Layout: a fixed bottom strip with the info label and View Property, above a side-by-side
        /// split with the components grid on the left and the property grid on the right.
        /// </summary>
        private void InitializeComponent ( )
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.extendedGridComponents = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.buttonViewSelectedGridItem = new System.Windows.Forms.Button();
            this.labelInfo = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add( this.splitContainer2 );
            this.splitContainer1.Panel2.Controls.Add( this.labelInfo );
            this.splitContainer1.Panel2.Controls.Add( this.buttonViewSelectedGridItem );
            this.splitContainer1.Size = new System.Drawing.Size( 471, 248 );
            // With a total of 248, a distance of 204 and a 4 pixel splitter, the fixed bottom
            // strip is 248 - 204 - 4 = 40 pixels high.
            this.splitContainer1.SplitterDistance = 204;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add( this.extendedGridComponents );
            this.splitContainer2.Panel2.Controls.Add( this.propertyGrid1 );
            this.splitContainer2.Size = new System.Drawing.Size( 471, 204 );
            // splitContainer2 keeps the default vertical orientation, so the distance is a width:
            // the grid gets 223 pixels and the property grid 471 - 223 - 4 = 244, as their sizes
            // show.
            this.splitContainer2.SplitterDistance = 223;
            this.splitContainer2.TabIndex = 0;
            // 
            // extendedGridComponents
            // 
            this.extendedGridComponents.BodyContextMenuKey = null;
            this.extendedGridComponents.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.extendedGridComponents.DefaultSettingsContextKey = null;
            this.extendedGridComponents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridComponents.FilterVisible = true;
            this.extendedGridComponents.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.RetainLayout;
            this.extendedGridComponents.GridLinesColor = System.Drawing.SystemColors.ControlLight;
            this.extendedGridComponents.GroupByRowContextMenuKey = null;
            this.extendedGridComponents.HeaderContextMenuKey = null;
            this.extendedGridComponents.HeadersBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridComponents.HeadersForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridComponents.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Flat;
            this.extendedGridComponents.Key = null;
            this.extendedGridComponents.Location = new System.Drawing.Point( 0, 0 );
            this.extendedGridComponents.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Standard;
            this.extendedGridComponents.MouseHoverEffectRows = true;
            this.extendedGridComponents.Name = "extendedGridComponents";
            this.extendedGridComponents.NoDataPrompt = "null";
            this.extendedGridComponents.OwnerWorkItem = null;
            this.extendedGridComponents.PrintTorderelIcon = false;
            this.extendedGridComponents.PrintFooter = false;
            this.extendedGridComponents.PrintHeader = false;
            this.extendedGridComponents.PrintOrientationLandscape = false;
            this.extendedGridComponents.RowAlternateBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.extendedGridComponents.RowBackColor = System.Drawing.SystemColors.Window;
            this.extendedGridComponents.SelectedValue = null;
            this.extendedGridComponents.SelectionBackColor = System.Drawing.Color.FromArgb( 252, 236, 188 );
            this.extendedGridComponents.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.extendedGridComponents.SingleBand = true;
            this.extendedGridComponents.Size = new System.Drawing.Size( 223, 204 );
            this.extendedGridComponents.TabIndex = 4;
            this.extendedGridComponents.UseDefaultColors = true;
            this.extendedGridComponents.ValueMember = null;
            // This subscription is what connects a row selection to the property grid beside it.
            this.extendedGridComponents.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>( this.ExtendedGridComponentsSelectionChanged );
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.LineColor = System.Drawing.Color.FromArgb( 165, 200, 130 );
            this.propertyGrid1.Location = new System.Drawing.Point( 0, 0 );
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGrid1.Size = new System.Drawing.Size( 244, 204 );
            this.propertyGrid1.TabIndex = 5;
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // buttonViewSelectedGridItem
            // 
            this.buttonViewSelectedGridItem.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonViewSelectedGridItem.BackColor = System.Drawing.SystemColors.Control;
            this.buttonViewSelectedGridItem.Location = new System.Drawing.Point( 360, 9 );
            this.buttonViewSelectedGridItem.Name = "buttonViewSelectedGridItem";
            this.buttonViewSelectedGridItem.Size = new System.Drawing.Size( 97, 23 );
            this.buttonViewSelectedGridItem.TabIndex = 9;
            this.buttonViewSelectedGridItem.Text = "View Property";
            this.buttonViewSelectedGridItem.UseVisualStyleBackColor = false;
            this.buttonViewSelectedGridItem.Click += new System.EventHandler( this.ButtonViewSelectedGridItemClick );
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point( 12, 14 );
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size( 47, 13 );
            this.labelInfo.TabIndex = 10;
            this.labelInfo.Text = "labelInfo";
            // 
            // EnvironmentComponentsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add( this.splitContainer1 );
            this.Name = "EnvironmentComponentsUserControl";
            this.Size = new System.Drawing.Size( 471, 248 );
            this.Load += new System.EventHandler( this.EnvironmentComponentsUserControlLoad );
            this.splitContainer1.Panel1.ResumeLayout( false );
            this.splitContainer1.Panel2.ResumeLayout( false );
            // Panel2 holds the auto-sized labelInfo and gets its own layout pass here, which the
            // terminal server panel's InitializeComponent does not have.
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout( false );
            this.splitContainer2.Panel1.ResumeLayout( false );
            this.splitContainer2.Panel2.ResumeLayout( false );
            this.splitContainer2.ResumeLayout( false );
            this.ResumeLayout( false );
        }
    }

    [Torderel.Framework.WorkItemModel.WorkItemAttribute( "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsEnvironmentWorkItem", GlobalSingleton=true)]
    public sealed class DiagnosticsEnvironmentWorkItem : Torderel.Irw.Kernel.ApplicationWorkItemBase
    {
        /// <summary>
        /// Stays set after the form closes; on a later run the null check below therefore skips
        /// creating a new form.
        /// </summary>
        private EnvironmentForm environmentForm;

        /// <summary>
        /// On the first run one EnvironmentForm is created, hooked and shown; on any later run
        /// while the field is set, the existing form is only brought to the front by Activate.
        /// </summary>
        protected override void OnRunStarted ( )
        {
            base.OnRunStarted();
            if ( environmentForm == null )
            {
                environmentForm = new EnvironmentForm( this );
                // The close handler is attached before Show, so a close that happens at any point
                // after the form appears is caught.
                environmentForm.FormClosed += OnEnvironmentFormClosed;
                environmentForm.Show();
            }
            environmentForm.Activate();
        }

        /// <summary>
        /// Closing the form ends the work item; the status check means Terminate is not called on a
        /// work item that is already Terminated.
        /// </summary>
        private void OnEnvironmentFormClosed ( object sender, System.Windows.Forms.FormClosedEventArgs e )
        {
            if ( Status != Torderel.Framework.WorkItemModel.WorkItemStatus.Terminated )
            {
                Terminate();
            }
        }
    }
}
