/*
 * Hosts an edit dialog: a navigator workspace on top, a detail workspace inside a scrollable
 * panel, and help, OK and Cancel buttons below. The injected controller supplies the setup (title,
 * name suffix, read-only flag, navigator visibility, dynamic sizing) and receives the Cancel, Save
 * and Ctrl+PageUp/PageDown navigation broadcasts. When the first control lands in the detail
 * workspace, the view records the size that control wants and how far the panel falls short;
 * OnLoaded then grows the hosting form by that shortfall and sizes the panel. In dynamic-size mode
 * the view instead follows the edit control's SizeChanged and resizes the form each time.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System.Windows.Forms;
    using Torderel.Framework;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Help;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Torderel.Irw.Windows.Forms.ViewBinding;
    using System.Drawing;
    using System.ComponentModel;
    using System;

    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditSmartPart")]
    [TypeOptimizer]
    public class StandardEditView : UserControlBase, ISmartPartInfoProvider
    {
        private Control editControl;
        /// <summary>
        /// Ratio of new to old auto-scale width from the last font change; it scales the detail
        /// control's default and minimum sizes and stays 1 until a font change rescales the view.
        /// </summary>
        private double faktorForFontSize = 1;
        /// <summary>
        /// Set by ScaleControl so OnFontChanged can tell whether the base class already scaled
        /// during the font change.
        /// </summary>
        private bool scaleControlCalled;
        private bool insideFontChanged;
        /// <summary>
        /// Becomes true on the first ControlAdded, so the edit size is computed only for the first
        /// detail control.
        /// </summary>
        private bool detailsSizeSet;

        /// <summary>
        /// Amount the hosting form must grow so the detail control fits; set in
        /// DeckWorkspaceDetailsControlAdded or editControl_SizeChanged and applied in OnLoaded.
        /// </summary>
        private int difheight;
        private int difwidth;
        private int editSizeHeight;
        private int editSizeWidth;

        private StandardEditController controller;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private DeckWorkspace deckWorkspaceDetails;
        private DeckWorkspace dwsForNavigator;
        private BindingSource bindingSourceList;
        private WindowSmartPartInfo windowSmartPartInfo1;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private TabSmartPartInfo tabSmartPartInfo1;
        private Torderel.Framework.Windows.Controls.HelpButton helpButton1;
        private Button btnOK;
        private Button btnCancel;
        private ExtendedPanel extendedPanel1;
        private SmartPartInfoProvider infoProvider;

        public StandardEditView()
        {
            Tracer.Information(TraceCategories.Default, "StandardEditView: ctor");

            this.InitializeComponent();

            // The workspaces get fixed full names here, replacing the designer names, so this must
            // run after InitializeComponent.
            deckWorkspaceDetails.Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForStandardEditDetail";
            dwsForNavigator.Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForStandardEditNavigator";

            deckWorkspaceDetails.ControlAdded += this.DeckWorkspaceDetailsControlAdded;
        }

        protected override void Dispose(bool disposing)
        {
            // Requires the controller to have been injected, because it unsubscribes from the
            // controller's PropertyChanged.
            if (disposing && !this.IsDisposed)
            {
                this.controller.PropertyChanged -= this.ControllerPropertyChanged;
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private StandardEditSetup SetUp
        {
            get;
            set;
        }

        [InjectionMethod]
        public void CreateCompleted()
        {
            this.SetUp = this.controller.StandardEditSetup;
            // Appending ViewNameExtension to the SmartPart name gives each configured edit dialog
            // its own name.
            this.Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditSmartPart"+
                this.SetUp.SetupEditDialogSettings.ViewNameExtension;

            if (this.SetUp.SetupPresentationBehaviour.SmartPartInfo != null)
            {
                this.smartPartInfo1.Title = this.SetUp.SetupPresentationBehaviour.SmartPartInfo.Title;
                this.tabSmartPartInfo1.Title = this.SetUp.SetupPresentationBehaviour.SmartPartInfo.Title;
                this.windowSmartPartInfo1.Title = this.SetUp.SetupPresentationBehaviour.SmartPartInfo.Title;
            }

            // Only the height of the result is used, so a zero width is passed.
            this.dwsForNavigator.Height = TransformDpiDependentSize(new Size(0, this.dwsForNavigator.Height)).Height;

            // In dynamic mode the view and the table grow and shrink with their content, and the
            // window gets a fixed dialog border so the user cannot resize it.
            if (this.SetUp.SetupEditDialogSettings.IsDynamicSize)
            {
                tableLayoutPanel1.AutoSize = true;
                tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                this.AutoSize = true;
                this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                this.windowSmartPartInfo1.BorderStyle = FormBorderStyle.FixedDialog;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Listeners re-read the smart part infos, picking up the titles copied in
            // CreateCompleted.
            this.FireRefreshSmartPartInfo();
        }

        protected override void OnLoaded(EventArgs e)
        {
            base.OnLoaded(e);

            if (this.SetUp != null)
            {
                if (!this.SetUp.SetupNavigatorBehaviour.NavigatorVisible)
                {
                    this.dwsForNavigator.Visible = false;
                }

                // AdjustSize shrinks the parent form by the navigator height, so it must follow
                // the line that hides the navigator.
                if (this.SetUp.SetupEditDialogSettings.IsDynamicSize)
                {
                    this.AdjustSize();
                }
            }

            // Example: the panel is 438x195 and the detail control wants 500x300, so difwidth is
            // 62 and difheight 105 and the form grows by those amounts. A dimension the panel has
            // already reached after layout is zeroed first, so the form does not grow twice.
            if (this.difwidth > 0 || this.difheight > 0)
            {
                if (this.extendedPanel1.Width >= this.editSizeWidth)
                {
                    this.difwidth = 0;
                }

                if (this.extendedPanel1.Height >= this.editSizeHeight)
                {
                    this.difheight = 0;
                }

                var form = this.FindForm();

                if (form != null)
                {
                    form.Width += this.difwidth;
                    form.Height += this.difheight;
                }
            }

            // The panel always ends up at the recorded edit size, whether or not the form was
            // enlarged.
            this.extendedPanel1.Size = new Size(this.editSizeWidth, this.editSizeHeight);
        }

        private void AdjustSize()
        {
            if ((this.ParentForm != null) && !this.dwsForNavigator.Visible)
            {
                this.ParentForm.Height -= this.dwsForNavigator.Height;
            }
        }

        /// <summary>
        /// Runs during auto-scaling. The custom scaling applies only when the factor is not 1 and
        /// equals AutoScaleFactor, and DoCustomScaling acts only while a font change is in
        /// progress.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            this.scaleControlCalled = true;
            base.ScaleControl(factor, specified);

            if (factor.Width != 1.0f || factor.Height != 1.0f)
            {
                if (this.AutoScaleFactor == factor)
                {
                    this.DoCustomScaling(factor.Width);
                }
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            this.insideFontChanged = true;
            this.scaleControlCalled = false;
            // The auto-scale dimensions are compared across the base call. If the base did not
            // call ScaleControl, the view scales itself. Example: a width going from 6 to 7.5
            // gives a factor of 1.25, and a 30-pixel navigator becomes 37.
            SizeF oldFactor = this.CurrentAutoScaleDimensions;
            base.OnFontChanged(e);
            SizeF newFactor = this.CurrentAutoScaleDimensions;

            if (!this.scaleControlCalled && (oldFactor != newFactor))
            {
                this.DoCustomScaling(newFactor.Width / oldFactor.Width);
            }

            this.insideFontChanged = false;
        }

        /// <summary>
        /// Does nothing outside OnFontChanged. Inside it, the method stores the factor for later
        /// size calculations and scales the navigator height, truncating to an int.
        /// </summary>
        private void DoCustomScaling(float dx)
        {
            if (this.insideFontChanged)
            {
                this.faktorForFontSize = dx;
                this.dwsForNavigator.Height = (int)(this.dwsForNavigator.Height * this.faktorForFontSize);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // control key was pressed
            if (((int)keyData & (int)Keys.Control) > 0)
            {
                // check for navigation keys

                // Is the Key PageUp
                if ((keyData & Keys.KeyCode) == Keys.Prior)
                {
                    this.Controller.BroadcastNavigate(Keys.Prior);
                    return true;
                }

                // Is the Key PageDown
                if ((keyData & Keys.KeyCode) == Keys.Next)
                {
                    this.Controller.BroadcastNavigate(Keys.Next);
                    return true;
                }
            }

            // pass all other messages to base
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            this.controller.BroadcastCancelClicked();
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            // The current binding item is passed as both the old and the new selection. A handler
            // can set Cancel to stop the save broadcast.
            var eventArgs = new SelectionChangingCancelEventArgs(this.controller.BindingItem, this.controller.BindingItem);
            this.controller.BroadcastSavingClicked(eventArgs);
            if (!eventArgs.Cancel)
            {
                this.controller.BroadcastSaveClicked();
            }
        }

        /// <summary>
        /// Sizing runs once: only the first control placed in the detail workspace sets the edit
        /// size. Later controls are only enabled or disabled against ReadOnly.
        /// </summary>
        private void DeckWorkspaceDetailsControlAdded(object sender, ControlEventArgs e)
        {
            bool firstControl = !this.detailsSizeSet;
            this.detailsSizeSet = true;

            // The branch needs a first control to exist, because it reads Controls[0].
            if (firstControl && this.deckWorkspaceDetails.Controls.Count > 0)
            {
                int panelWidth = this.extendedPanel1.Width;
                int panelHeight = this.extendedPanel1.Height;
                // Start from the current panel size, so the differences stay 0 unless a branch
                // below changes them.
                this.editSizeHeight = panelHeight;
                this.editSizeWidth = panelWidth;

                var element = this.deckWorkspaceDetails.Controls[0] as ISupportEditSize;

                // Wenn der Control das ISupportEditSize unterstützt, müssen die Größen-
                // informationen des Controls verwendet werden. Es wird vorher ein eventuell
                // im WindowSmartPartinfo gesetzter Wert auf 0,0 gesetzt, damit ein
                // dynamisches Sizing erfolgt
                if (element != null && !this.SetUp.SetupEditDialogSettings.IsDynamicSize)
                {
                    // Example: DefaultHeight 300 with factor 1 and a panel height of 195 gives
                    // editSizeHeight 300 and difheight 105, before any DPI transform.
                    this.editSizeHeight = TransformDpiDependentSize(new Size(0, (int)(element.DefaultHeight * this.faktorForFontSize))).Height;
                    this.editSizeWidth = TransformDpiDependentSize(new Size((int)(element.DefaultWidth * this.faktorForFontSize), 0)).Width;
                    this.difheight = this.editSizeHeight - panelHeight;
                    this.difwidth = this.editSizeWidth - panelWidth;

                    // Negative differences are clamped, so in this path the form is only ever
                    // enlarged.
                    if (this.difheight < 0)
                    {
                        this.difheight = 0;
                    }

                    if (this.difwidth < 0)
                    {
                        this.difwidth = 0;
                    }

                    this.extendedPanel1.AutoScroll = true;
                    // The minimum size is scaled by the font factor. The scroll minimum is also
                    // passed through the DPI transform, but the view's MinimumSize is not.
                    var editSize = new Size((int)(element.MinSize.Width * faktorForFontSize), (int)(element.MinSize.Height * faktorForFontSize));
                    this.extendedPanel1.AutoScrollMinSize = TransformDpiDependentSize(editSize);
                    this.MinimumSize = editSize;
                }
                else
                {
                    // Wenn der Control ein WindowSmartPartInfo bereitstellt (ISmartPartInfoProvider), 
                    // kann dort die Basisgröße gesetzt werden. Wenn nicht, wird der BasisControl selbst
                    // als Referenz für die Hauptgröße des umschließenden AutoScrollPanel genommen
                    var baseControl = this.deckWorkspaceDetails.Controls[0];
                    // Fallback when the control does not implement ISupportEditSize or when
                    // dynamic sizing is on. Only the scroll minimum and MinimumSize are set here,
                    // so the edit size stays at the panel size.
                    var client = baseControl as ISmartPartInfoProvider;
                    if (client != null)
                    {
                        var windowSmartPartInfo = client.GetSmartPartInfo(typeof(WindowSmartPartInfo)) as WindowSmartPartInfo;

                        if (windowSmartPartInfo != null)
                        {
                            var size = windowSmartPartInfo.Size;
                            // Size is nullable, and nothing changes when it has no value.
                            if (size != null)
                            {
                                this.extendedPanel1.AutoScroll = true;
                                this.extendedPanel1.AutoScrollMinSize = TransformDpiDependentSize(windowSmartPartInfo.Size.Value);
                                this.MinimumSize = windowSmartPartInfo.Size.Value;
                            }
                        }
                    }
                }
            }

            if (this.SetUp != null)
            {
                // Every added control, not just the first one, is enabled or disabled by ReadOnly.
                e.Control.Enabled = !this.SetUp.ReadOnly;

                if (firstControl && this.SetUp.SetupEditDialogSettings.IsDynamicSize)
                {
                    // In dynamic mode the first control's size is tracked. HandleCreated is used
                    // because the form can be found only once the control is placed in one.
                    this.editControl = this.deckWorkspaceDetails.Controls[0];

                    if (this.editControl != null)
                    {
                        this.editControl.SizeChanged += this.editControl_SizeChanged;
                        this.editControl.HandleCreated += this.editControl_HandleCreated;
                    }
                }
            }
        }

        private void editControl_HandleCreated(object sender, EventArgs e)
        {
            var ctrl = sender as Control;

            if (ctrl != null)
            {
                var form = ctrl.FindForm();

                if (form != null)
                {
                    // The handlers are released when the form closes.
                    form.Closed += this.form_Closed;
                }
            }
        }

        private void form_Closed(object sender, EventArgs e)
        {
            var form = sender as Form;

            if (form != null)
            {
                form.Closed -= this.form_Closed;
            }

            if (this.editControl != null)
            {
                this.editControl.SizeChanged -= this.editControl_SizeChanged;
                this.editControl.HandleCreated -= this.editControl_HandleCreated;
                this.editControl = null;
            }
        }

        /// <summary>
        /// Unlike the load-time path, the differences here may be negative, so the form shrinks as
        /// well as grows to follow the edit control.
        /// </summary>
        private void editControl_SizeChanged(object sender, EventArgs e)
        {
            int panelWidth = this.extendedPanel1.Width;
            int panelHeight = this.extendedPanel1.Height;

            var element = sender as Control;
            if (element != null)
            {
                var editSize = element.Size;
                this.editSizeHeight = editSize.Height;
                this.editSizeWidth = editSize.Width;
                this.difheight = this.editSizeHeight - panelHeight;
                this.difwidth = this.editSizeWidth - panelWidth;

                if ((this.difwidth != 0) || (this.difheight != 0))
                {
                    var form = this.FindForm();

                    if (form != null)
                    {
                        var formSize = form.Size;
                        formSize.Width += this.difwidth;
                        formSize.Height += this.difheight;

                        // The new form size is applied only if both dimensions stay positive.
                        if (formSize.Width > 0 && formSize.Height > 0)
                        {
                            form.Size = formSize;
                        }
                    }
                }

                this.extendedPanel1.Size = new Size(this.editSizeWidth, this.editSizeHeight);
            }
        }

        /// <summary>
        /// Set by the object builder. The setter subscribes to PropertyChanged, and Dispose removes
        /// the subscription from whichever controller is current at that time.
        /// </summary>
        [CreateNew]
        public StandardEditController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                this.controller = value;
                this.controller.PropertyChanged += this.ControllerPropertyChanged;
            }
        }

        private void ControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only the setup-changed notification is handled. It refreshes SetUp but does not
                // reapply the title, name or sizing from CreateCompleted.
                case "Torderel.Irw.SystemComponents.Presentation.StandardEdit.SetupChanged":
                    this.SetUp = this.controller.StandardEditSetup;
                    break;
            }
        }

        #region ISmartPartInfoProvider Member

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Answers from the three infos registered with infoProvider in InitializeComponent.
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event EventHandler RefreshSmartPartInfo;

        private void FireRefreshSmartPartInfo()
        {
            var handler = this.RefreshSmartPartInfo;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Lays out a 5x5 table with 10-pixel border rows and columns. The navigator sits in row 1,
        /// the panel fills row 2 at 100 percent, and the buttons are in row 3. The 6x13 font
        /// auto-scale dimensions are the baseline OnFontChanged compares against. The window info
        /// makes the dialog modal, with OK and Cancel as its accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(StandardEditView));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.dwsForNavigator = new DeckWorkspace();
            this.helpButton1 = new Torderel.Framework.Windows.Controls.HelpButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.extendedPanel1 = new ExtendedPanel(this.components);
            this.deckWorkspaceDetails = new DeckWorkspace();
            this.bindingSourceList = new BindingSource(this.components);
            this.windowSmartPartInfo1 = new WindowSmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.tabSmartPartInfo1 = new TabSmartPartInfo();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.extendedPanel1).BeginInit();
            this.extendedPanel1.SuspendLayout();
            ((ISupportInitialize)this.bindingSourceList).BeginInit();
            this.SuspendLayout();

            // tableLayoutPanel1
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel1.Controls.Add(this.dwsForNavigator, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.helpButton1, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnOK, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.extendedPanel1, 1, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel1.Size = new Size(458, 274);
            this.tableLayoutPanel1.TabIndex = 0;

            // dwsForNavigator
            this.tableLayoutPanel1.SetColumnSpan(this.dwsForNavigator, 3);
            this.dwsForNavigator.Dock = DockStyle.Fill;
            this.dwsForNavigator.Location = new Point(10, 10);
            this.dwsForNavigator.Margin = new Padding(0);
            this.dwsForNavigator.Name = "dwsForNavigator";
            this.dwsForNavigator.Size = new Size(438, 30);
            this.dwsForNavigator.TabIndex = 1;
            this.dwsForNavigator.TabStop = false;
            this.dwsForNavigator.Text = "deckWorkspaceForNavigator";
            this.dwsForNavigator.WorkItem = (UIWorkItem)null;
            this.dwsForNavigator.WorkspaceManager = (IWorkspaceManager)null;

            // helpButton1
            this.helpButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.helpButton1.HelpManager = (IHelpManager)null;
            this.helpButton1.Image = (Image)resources.GetObject("helpButton1.Image");
            this.helpButton1.Location = new Point(13, 238);
            this.helpButton1.Name = "helpButton1";
            this.helpButton1.Size = new Size(24, 23);
            this.helpButton1.TabIndex = 5;
            this.helpButton1.WorkItem = (UIWorkItem)null;

            // btnOK
            this.btnOK.Dock = DockStyle.Fill;
            this.btnOK.Location = new Point(289, 238);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += this.BtnOkClick;

            // btnCancel
            this.btnCancel.Dock = DockStyle.Fill;
            this.btnCancel.Location = new Point(370, 238);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += this.BtnCancelClick;

            // extendedPanel1
            this.extendedPanel1.Area = default(ExtendedPanel.Areas);
            this.tableLayoutPanel1.SetColumnSpan(this.extendedPanel1, 3);
            this.extendedPanel1.Controls.Add(this.deckWorkspaceDetails);
            this.extendedPanel1.Dock = DockStyle.Fill;
            this.extendedPanel1.Location = new Point(10, 40);
            this.extendedPanel1.Margin = new Padding(0);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.Size = new Size(438, 195);
            this.extendedPanel1.TabIndex = 5;

            // deckWorkspaceDetails
            this.deckWorkspaceDetails.Dock = DockStyle.Fill;
            this.deckWorkspaceDetails.Location = new Point(0, 0);
            this.deckWorkspaceDetails.Name = "deckWorkspaceDetails";
            this.deckWorkspaceDetails.Size = new Size(438, 195);
            this.deckWorkspaceDetails.TabIndex = 2;
            this.deckWorkspaceDetails.TabStop = false;
            this.deckWorkspaceDetails.Text = "deckWorkspaceDetails";
            this.deckWorkspaceDetails.WorkItem = (UIWorkItem)null;
            this.deckWorkspaceDetails.WorkspaceManager = (IWorkspaceManager)null;

            // windowSmartPartInfo1
            this.windowSmartPartInfo1.AcceptButton = this.btnOK;
            this.windowSmartPartInfo1.CancelButton = this.btnCancel;
            this.windowSmartPartInfo1.Description = "";
            this.windowSmartPartInfo1.MaximizeBox = false;
            this.windowSmartPartInfo1.MinimizeBox = false;
            this.windowSmartPartInfo1.Modal = true;
            this.windowSmartPartInfo1.ShowIcon = false;
            this.windowSmartPartInfo1.ShowInTaskbar = false;
            this.windowSmartPartInfo1.Title = "";
            this.infoProvider.Items.Add(this.windowSmartPartInfo1);

            // smartPartInfo1
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "";
            this.infoProvider.Items.Add(this.smartPartInfo1);

            // tabSmartPartInfo1
            this.tabSmartPartInfo1.Description = "";
            this.tabSmartPartInfo1.Title = "";
            this.infoProvider.Items.Add(this.tabSmartPartInfo1);

            // StandardEditView
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "StandardEditView";
            this.Size = new Size(458, 274);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.extendedPanel1).EndInit();
            this.extendedPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.bindingSourceList).EndInit();
            this.ResumeLayout(false);
        }
    }
}
