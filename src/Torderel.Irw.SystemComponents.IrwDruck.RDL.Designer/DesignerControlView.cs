/*
 * Hosts a report layout design surface (DesignView) together with a toolbar, a right-click menu
 * built through a command-bar host, and a status strip with a zoom slider and a zoom text box.
 * Toolbar buttons either act on the design surface directly or are forwarded as named actions such
 * as "Save" or "Open" through the dlg_OnAction event. Selection, hover and insert state pass both
 * ways between the view and the IrwDruckDesignerController. Every SetReport overload ends in
 * SetReport(Report), which rewires the selection handler and gives the model to the controller, so
 * Controller must be set before Load or any SetReport call. Importing a Word or RTF document opens
 * a separate SDI workspace, and the conversion happens only when the ImportWordOkClick event
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;
using Resources = Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties.Resources;
using Control = System.Windows.Forms.Control;
using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
using Image = System.Drawing.Image;
using Helper = Torderel.Irw.SystemComponents.Reports.Kernel.Helper;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
    /// <summary>
    /// The smart-part key lets the smart-part manager create this control by name, the same way
    /// this class creates other parts through AddNewSmartPart. The ActionTarget and ActionStatus
    /// methods further down are tied to the menu template keys built in LoadContextMenu, so a key
    /// can only be renamed in both places at once.
    /// </summary>
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlSmartPart")]
    [ActionContext("View")]
    public class DesignerControlView : UserControlBase, IDesignerControl, IDesignerObserver, ISmartPartInfoProvider
    {
        #region Member

        /// <summary>
        /// Filter for the export save dialog, written as pairs of "description|patterns".
        /// ExportButton_Click writes the report XML to the path the user picks.
        /// </summary>
        private const string RDLfilter = "Reports|*.rdl;*.rdlc|Report Container|*.rbin";
        /// <summary>
        /// Filter for the import open dialog. Word and RTF documents come first, so they are the
        /// default choice. ImportButton_Click branches on the chosen file's extension, so any
        /// pattern added here also needs a branch there.
        /// </summary>
        private const string RDLRTFfilter = "Dokumente|*.rtf;*.doc;*.docx|Reports|*.rdl;*.rdlc|Report Container|*.rbin";

        /// <summary>
        /// command host
        /// </summary>
        public ICommandBarHost m_CommandBarHost;

        /// <summary>
        /// RTF or doc to RDL
        /// </summary>
        private ISmartPart m_SmartPartImportWordRtf;

        /// <summary>
        /// RTF or doc to RDL
        /// </summary>
        private string m_ImportWordRtfPfad;

        /// <summary>
        /// SDI workspace for the Word/RTF import dialog. ImportWordDoc creates it and
        /// workspace_ShellWorkspaceClosed removes it. It holds a subscription back to this control,
        /// which is why Dispose unsubscribes before disposing it.
        /// </summary>
        private IShellWorkspace m_Workspace;
        /// <summary>
        /// Comes from the constructor and is never null afterwards. It builds or looks up the
        /// notices shown after a Word/RTF import fails or needs a decision.
        /// </summary>
        private IMessageManager m_MessageManager;

        #region DesignerControl_ReportChangedText

        /// <summary>
        /// Published with global scope. ReportChanged raises it with the WorkItem as the sender
        /// after it has refreshed the toolbar, so subscribers see an already updated button state.
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.DesignerControl_ReportChangedEvent", PublicationScope.Global)]
        public event EventHandler<EventArgs> DesignerControl_ReportChangedEvent;

        /// <summary>
        /// Backing field of ReportName. ExportButton_Click splits it on '/' and uses the last
        /// segment that contains a dot as the suggested file name.
        /// </summary>
        private string mReportName;
        /// <summary>
        /// Root template "RDLViewMenue" of the right-click menu, created in LoadContextMenu.
        /// GetContextMenüSelectionCollection searches its children for the "RDLView.Select" group,
        /// so the field must be set before that menu entry is used.
        /// </summary>
        private ICommandBarControlTemplate contextMenuContainer = null;
        /// <summary>
        /// Filled by m_View.GetSelection each time the Select submenu is rebuilt. The keys are the
        /// display names given to the menu entries. OnToolButtonClicked looks an entry up by the
        /// clicked template's Name to find the element to select.
        /// </summary>
        Dictionary<string, ReportBase> m_allEleAtPoint;

        #endregion

        #region dlg_OnAction

        /// <summary>
        /// OnAction raises this event with the WorkItem as the sender and a
        /// DataEventArgs&lt;string&gt; that holds the action name, for example "Save", "Open" or
        /// "Seitenansicht". Subscribers tell the actions apart by these exact strings.
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.dlg_OnAction", PublicationScope.Global)]
        public event EventHandler<EventArgs> dlg_OnAction;

        #endregion

        #region Dialog_Workarround

        /// <summary>
        /// Raised through FireRefreshSmartPartInfo, which copies the delegate before it checks for
        /// null.
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>
        /// Smart part currently shown by ShowPropertyDesignerControls. Only one is tracked at a
        /// time: a second call overwrites this field and the workspace field below before the first
        /// one is closed. WorkspaceShellWorkspaceClosed clears both.
        /// </summary>
        private ISmartPart mSmartPartPropertyDesignerControls = null;
        /// <summary>
        /// SDI workspace for the property-designer smart part. It is separate from m_Workspace, so
        /// a Word import dialog and a property dialog are tracked independently.
        /// </summary>
        private IShellWorkspace workspace = null;

        #endregion

        #endregion

        /// <summary>
        /// Ctr.
        /// </summary>
        public DesignerControlView([ServiceDependency] IMessageManager messageManager)
        {
            // Guard throws on a null argument, so m_MessageManager can be used later without null
            // checks.
            Guard.ArgumentNotNull(messageManager, "messageManager");
            this.m_MessageManager = messageManager;

            // InitializeComponent has to run first. Init configures m_ToolStrip, m_Slider,
            // m_tbZoom and the status labels, and all of these are created there.
            InitializeComponent();
            #region Init
            // Field initializers have already created m_View, m_Grid and m_PropertyGrid by now, so
            // Init can parent m_View into extendedPanel1 straight away.
            Init();
            #endregion
        }

        #region ContentTyp

        /// <summary>
        /// ContentTyp
        /// </summary>
        public int ContentTyp { get; set; }

        #endregion

        /// <summary>
        /// grid
        /// </summary>
        ExtendedGrid m_Grid = new ExtendedGrid();

        #region reportItemsPropertyGrid

        /// <summary>
        /// Created by its initializer before the constructor body runs. Init docks it. Dispose
        /// releases it and sets the field to null.
        /// </summary>
        ReportItemsPropertyGrid m_PropertyGrid = new ReportItemsPropertyGrid();

        #endregion

        #region designView

        /// <summary>
        /// The design surface that nearly every method here delegates to. Dispose sets it to null,
        /// so members such as ProcessKey, SelectAll and hasChanges check for null and do nothing
        /// once the control is disposed.
        /// </summary>
        DesignView m_View = new DesignView();

        #endregion

        #region Limen

        /// <summary>
        /// CommandBarHostKey
        /// </summary>
        string commandBarHostKey = "DesignerControlView.DesignView.ContextMenue";

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">bool </param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose call from unsubscribing and releasing
            // the same objects again. Handlers are removed before the objects are disposed, so no
            // event can call back into a half-disposed control.
            if (disposing && !IsDisposed)
            {
                // Form1_Load subscribed this handler, so it is removed here, where the controller
                // may outlive the view.
                if (Controller != null)
                {
                    Controller.InsertReportItemChange -= OnInsertReportItemChanged;
                }

                if (m_Slider != null)
                {
                    m_Slider.PropertyChanged -= PropertyZoomChanged;
                }

                // m_Workspace is set only while a Word/RTF import dialog is open. Otherwise
                // workspace_ShellWorkspaceClosed has already cleared it.
                if (m_Workspace != null)
                {
                    m_Workspace.ShellWorkspaceClosed -= new EventHandler<WorkspaceEventArgs>(workspace_ShellWorkspaceClosed);
                }

                // These handlers were attached in InitializeComponent and are re-attached by every
                // zoom handler, so they are detached here to stop late text events from reaching
                // SetZoom on a null m_View.
                if (m_tbZoom != null)
                {
                    m_tbZoom.TextChanged -= TextboxZoom_TextChanged;
                    m_tbZoom.Leave -= TextBoxZoom_Leave;
                }

                // Each released field is set to null, so later calls that test m_View, m_Slider or
                // m_Workspace for null quietly skip their work.
                Helper.DisposeIDisposable(m_Grid);
                m_Grid = null;
                Helper.DisposeIDisposable(m_PropertyGrid);
                m_PropertyGrid = null;
                Helper.DisposeIDisposable(m_View);
                m_View = null;
                Helper.DisposeIDisposable(m_CommandBarHost);
                m_CommandBarHost = null;
                Helper.DisposeIDisposable(m_SmartPartImportWordRtf);
                m_SmartPartImportWordRtf = null;
                Helper.DisposeIDisposable(m_Workspace);
                m_Workspace = null;
                Helper.DisposeIDisposable(m_Slider);
                m_Slider = null;
            }
            // components holds the designer-created objects such as extendedPanel1, which was
            // built with this container.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controller from IDesignerControl
        /// </summary>
        public IrwDruckDesignerController Controller { get; set; }

        #endregion

        #region ISmartPartInfoProvider

        /// <summary>
        /// ISmartPartInfoProvider
        /// </summary>
        /// <param name="smartPartInfoType">Type</param>
        /// <returns>ISmartPartInfo</returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Delegates to infoProvider, which InitializeComponent filled with smartPartInfo1
            // titled "DesignerControlView".
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        #endregion

        #region FireRefreshSmartPartInfo

        /// <summary>
        /// FireRefreshSmartPartInfo
        /// </summary>
        private void FireRefreshSmartPartInfo()
        {
            // The local copy means the null check and the call use the same delegate even if a
            // handler is removed in between.
            EventHandler temp = RefreshSmartPartInfo;
            if (temp != null)
            {
                temp(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Verarbeiten von Tastatureingaben
        /// </summary>
        /// <param name="kea">KeyEventArgs</param>
        public void ProcessKey(KeyEventArgs kea)
        {
            // Forwards key handling to the design surface. After Dispose m_View is null and the
            // key is ignored.
            if (m_View != null)
            {
                m_View.ProcessKey(kea);
            }
        }

        /// <summary>
        /// alles markieren
        /// </summary>
        public void SelectAll()
        {
            // Select-all acts on the design surface. It is a no-op once the control is disposed.
            if (m_View != null)
            {
                m_View.SelectAll();
            }
        }

        #endregion

        #region hasChanges

        /// <summary>
        /// hasChanges
        /// </summary>
        public bool hasChanges
        {
            get
            {
                // Returns false once the view has been disposed, so callers asking about unsaved
                // changes get a plain answer instead of an exception.
                return m_View != null && m_View.hasChanges;
            }
        }

        #endregion

        #region #13707 Anzeigegröße ändern

        /// <summary>
        /// Slider changed
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void PropertyZoomChanged(object sender, EventArgs e)
        {
            // Both handlers are detached while the text is rewritten. Otherwise setting
            // m_tbZoom.Text would fire TextboxZoom_TextChanged, which writes the slider and would
            // call back here again.
            m_Slider.PropertyChanged -= PropertyZoomChanged;
            m_tbZoom.TextChanged -= TextboxZoom_TextChanged;
            // The slider value is a float, and the text box and zoom use whole percents. For
            // example, 57.6 rounds to 58. The custom format "###\%" turns 58 into "58%". The
            // backslash makes the percent sign literal; without it .NET would multiply the value
            // by 100.
            var val = Math.Round(m_Slider.Value);
            m_tbZoom.Text = val.ToString(@"###\%");
            // SetZoom gets the invariant string "58" and sets the view zoom to 0.58.
            SetZoom(val.ToString(CultureInfo.InvariantCulture));
            m_tbZoom.TextChanged += TextboxZoom_TextChanged;
            // Handlers are re-attached in the reverse order they were removed, leaving exactly one
            // subscription of each.
            m_Slider.PropertyChanged += PropertyZoomChanged;
        }

        /// <summary>
        /// TextChanged
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void TextboxZoom_TextChanged(object sender, EventArgs e)
        {
            // m_Slider is null only after Dispose. In that case the text change is ignored.
            if (m_Slider != null)
            {
                m_Slider.PropertyChanged -= PropertyZoomChanged;
                m_Slider.PropertyChanged -= PropertyZoomChanged;
                m_tbZoom.TextChanged -= TextboxZoom_TextChanged;

                // An empty text, or one that is only "%", falls back to the slider minimum. Any
                // other text goes through Convert.ToInt32 after removing the percent signs.
                float val = string.IsNullOrEmpty(m_tbZoom.Text.Replace("%", "")) ? m_Slider.Minimum : Convert.ToInt32(m_tbZoom.Text.Replace("%", ""));
                // Clamps the typed value to the slider range, which Init sets to 10..200. For
                // example, "250%" becomes 250 and then 200. A partial entry such as "5" becomes 10
                // while the user is still typing; the text itself is left as typed until
                // TextBoxZoom_Leave rewrites it.
                val = val < m_Slider.Minimum ? m_Slider.Minimum : val > m_Slider.Maximum ? m_Slider.Maximum : val;

                // The slider is set while PropertyZoomChanged is detached, so the user's text is
                // not overwritten mid-edit.
                m_Slider.Value = val;
                // Rounds to a whole percent and passes it invariant-formatted. For example, 120
                // becomes "120" and gives a zoom of 1.2.
                SetZoom(Math.Round(val).ToString(CultureInfo.InvariantCulture));

                m_tbZoom.TextChanged += TextboxZoom_TextChanged;
                m_Slider.PropertyChanged += PropertyZoomChanged;
            }
        }

        /// <summary>
        /// Namensfeldwert ändert sich nur, wenn das Fokus verliert.
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void TextBoxZoom_Leave(object sender, EventArgs e)
        {
            // Runs when focus leaves the zoom text box and makes the text match the slider. For
            // example, a typed "5" that was clamped to 10 is shown as "10%".
            if (m_Slider != null)
            {
                m_Slider.PropertyChanged -= PropertyZoomChanged;
                m_tbZoom.TextChanged -= TextboxZoom_TextChanged;

                // Uses the same format as PropertyZoomChanged, so the text always has the "NNN%"
                // shape after the user leaves the box.
                var val = Math.Round(m_Slider.Value).ToString(@"###\%");
                // The text is rewritten only when it differs, which avoids an extra TextChanged
                // cycle and caret reset when it already matches.
                if (string.Compare(m_tbZoom.Text, val, StringComparison.Ordinal) != 0)
                {
                    m_tbZoom.Text = val;
                }
                m_tbZoom.TextChanged += TextboxZoom_TextChanged;
                m_Slider.PropertyChanged += PropertyZoomChanged;
            }
        }

        /// <summary>
        /// zoom Faktor aus Slider
        /// </summary>
        /// <param name="val">Faktor</param>
        private void SetZoomSlider(float val)
        {
            // Clamps the requested value to the slider range before assigning it. For example, a
            // Ctrl+wheel step from 200 to 205 stays at 200. Only the slider value is set here. The
            // text box and view zoom follow through PropertyZoomChanged whenever the slider raises
            // PropertyChanged for the new value.
            if (val < m_Slider.Minimum)
            {
                val = m_Slider.Minimum;
            }

            if (val > m_Slider.Maximum)
            {
                val = m_Slider.Maximum;
            }

            m_Slider.Value = val;
        }

        /// <summary>
        /// zoom Faktor aus TextBox daten
        /// </summary>
        /// <param name="s">Faktor</param>
        private void SetZoom(string s)
        {
            // Accepts both "58%" and "58" because spaces and percent signs are trimmed from both
            // ends.
            s = s.Trim(new[] { ' ', '%' });

            var z = 100;
            // Non-numeric input leaves the zoom unchanged. On success the whole-percent value is
            // divided by 100f, so "58" becomes 0.58 and "200" becomes 2.0.
            if (int.TryParse(s, out z))
            {
                m_View.SetZoom(z / 100f);
            }
        }

        /// <summary>
        /// Zoom mit Mausrad
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Only the Ctrl key on its own matches. Ctrl+Shift+wheel fails this equality test and
            // scrolls normally.
            if (ModifierKeys == Keys.Control)
            {
                // Zooms only while the design surface has focus. Otherwise the wheel scrolls as
                // usual.
                if (m_View.Focused)
                {
                    // Each wheel notch moves the zoom by 5 percentage points no matter how large
                    // the delta is. For example, 100 becomes 105 going up or 95 going down.
                    SetZoomSlider(m_Slider.Value + (e.Delta > 0 ? 5 : -5));
                    return; // nicht weiter aufs scrollen durchleiten.
                }
            }

            // Reached when the wheel event is not a zoom, so normal scrolling still happens.
            base.OnMouseWheel(e);
        }

        #endregion

        #region Load view, load empty report

        /// <summary>
        /// überschriebene Form_Load
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Makes sure the designer always has a report. The empty report goes through
            // SetReport(Report), which assigns Controller.ModelReport, so Controller must already
            // be set when no report was loaded before Load.
            if (m_View.Report == null)
            {
                SetReport((Report)Report.CreateReport());
            }

            // This subscription is made once per Load, and Dispose removes it again.
            if (Controller != null)
            {
                this.Controller.InsertReportItemChange += OnInsertReportItemChanged;
            }

            // The command-bar host is only created here, so AttachViewtoCommandHost and the
            // context menu are unavailable until the control has loaded.
            LoadContextMenu();
        }

        #endregion

        #region LoeschenButton_Click

        /// <summary>
        /// löscht das Report-Objekt mit dem Fokus
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void ToolStripButtonLoeschen_Click(object sender, EventArgs e)
        {
            // CanDelete is checked first, so a click with nothing deletable selected does nothing.
            if (m_View.CanDelete)
            {
                m_View.Delete();
            }
        }

        #endregion

        #region CloseButton

        /// <summary>
        /// close click
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void m_ToolStripButtonClose_Click(object sender, EventArgs e)
        {
            // Close is not handled here. It is forwarded as the "Close" action through
            // dlg_OnAction.
            OnAction(sender, new DataEventArgs<string>("Close"));
        }

        #endregion

        #region Button-Events

        /// <summary>
        /// Cut
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void cutToolStripButton_Click(object sender, EventArgs e)
        {
            // Cut is done as Copy followed by Delete, so the clipboard content is taken before the
            // elements disappear. The toolbar button is only enabled when both CanCopy and
            // CanDelete hold, as set in UpdateToolbarStatus.
            if (m_View.CanCopy)
            {
                m_View.Copy();
                m_View.Delete();
            }
        }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void copyToolStripButton_Click(object sender, EventArgs e)
        {
            // Copies only when the view says the current selection can be copied.
            if (m_View.CanCopy)
            {
                m_View.Copy();
            }
        }

        /// <summary>
        /// Paste
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void pasteToolStripButton_Click(object sender, EventArgs e)
        {
            // Pastes only when the view reports clipboard content it can take.
            if (m_View.CanPaste)
            {
                m_View.Paste();
            }
        }

        /// <summary>
        /// Undo
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void undoToolStripButton_Click(object sender, EventArgs e)
        {
            // Undo and Redo go to the view's own history. Their buttons are enabled from CanUndo
            // and CanRedo in UpdateToolbarStatus.
            if (m_View.CanUndo)
            {
                m_View.Undo();
            }
        }

        /// <summary>
        /// Redo
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void redoToolStripButton_Click(object sender, EventArgs e)
        {
            if (m_View.CanRedo)
            {
                m_View.Redo();
            }
        }

        /// <summary>
        /// hilfslinien anzeigen
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void m_ToolStripButtonViewWithHelpLines_Click(object sender, EventArgs e)
        {
            // Toggles the view's help-line flag and repaints at once, so the change shows without
            // waiting for another redraw.
            m_View.HelpLines = !m_View.HelpLines;
            m_View.Refresh();
        }

        /// <summary>
        /// Import von Reports (rdl, rdlc, rbin) sowie von Word- und RTF-Dokumenten
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void ImportButton_Click(object sender, EventArgs e)
        {

            // Every failure, including unreadable files and conversion errors, ends in the catch
            // below. The user sees a dialog and the designer keeps running.
            try
            {
                // ValidateNames rejects invalid file names in the dialog itself, before any branch
                // below runs.
                var ops = new OpenFileDialog { Title = @"Importieren von", Filter = RDLRTFfilter, ValidateNames = true };

                if (ops.ShowDialog(this) == DialogResult.OK)
                {
                    var name = ops.FileName;

                    var extension = Path.GetExtension(name);
                    if (extension != null)
                    {
                        // Lower-casing lets ".RDL" and ".Rdlc" match the comparisons below.
                        var ex = extension.ToLower();

                        // StartsWith(".rdl") matches both ".rdl" and ".rdlc".
                        if (ex.StartsWith(".rdl"))
                        {
                            // A report file replaces the whole current report, whereas Word/RTF
                            // import merges the converted content into the current report through
                            // m_View.Import.
                            SetReport(name);
                            // Marks the imported report as changed, so hasChanges returns true.
                            m_View.hasChanges = true;
                        }
                        else if (ex == ".rbin")
                        {
                            // A report container is opened from the file and only its first stored
                            // value is used. An empty container leaves the current report
                            // unchanged without any message.
                            var pd = new PersistDictionary();
                            pd.Open(name);  // orginal filename
                            var h = pd.Values.FirstOrDefault();
                            if (h != null)
                            {
                                // The stream is disposed once Report.Load has read it, so the
                                // report holds no reference to the container stream.
                                using (var s = pd.GetAsStream(h))
                                {
                                    SetReport(Report.Load(s));
                                    m_View.hasChanges = true;
                                }
                            }
                        }
                        else if (ex == ".rtf" || ex == ".doc" || ex == ".docx")
                        {
                            // ImportWordDoc only opens the import dialog. The conversion happens
                            // later in OnExtendedImportWordRtf, so the two controller calls below
                            // run before any converted content exists.
                            ImportWordDoc(name);
                            Controller.ReportChangedImportWord();
                            Controller.OnStateRDLModelReportChanged(this, null);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // The exception is traced under PresentationErrors and then shown with its details
                // in an ExceptionInfoDialog.
                Helper.TraceException(ReportsOpcodes.PresentationErrors, x);
                ExceptionInfoDialog.Show(this, "Fehler im Report", null, x);
            }
        }

        /// <summary>
        /// RTF Dokumente dateien mit der Endung DOC und DOCX bzw. Rich-Text-Format-Dateien (RTF)
        /// </summary>
        /// <param name="filename">Dokumentenname</param>
        private void ImportWordDoc(string filename)
        {
            // Stored for OnExtendedImportWordRtf, which reads this path once the user confirms the
            // dialog.
            m_ImportWordRtfPfad = filename;

            // Each import creates a fresh workspace. workspace_ShellWorkspaceClosed removes it
            // again when the dialog closes.
            m_Workspace = WorkItem.CreateSdiWorkspace("ImportWord");

            // The same string is passed as the smart-part id and the type key. The result is cast
            // to ImportWordRtfView below, so the registered part must be that view.
            m_SmartPartImportWordRtf = WorkItem.Services.Get<ISmartPartManager>().AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ImportWordRtfSmartPart", "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ImportWordRtfSmartPart", WorkItem);

            // The close handler removes the smart part and workspace and unsubscribes itself, so
            // each import dialog cleans up after itself.
            m_Workspace.ShellWorkspaceClosed += new EventHandler<WorkspaceEventArgs>(workspace_ShellWorkspaceClosed);
            ((ImportWordRtfView)m_SmartPartImportWordRtf.PlatformObject).windowSmartPartInfo.Title = ((ImportWordRtfView)m_SmartPartImportWordRtf.PlatformObject).windowSmartPartInfo.Title + m_ImportWordRtfPfad;
            // Shows the dialog. Its OK button publishes ImportWordOkClick, which
            // OnExtendedImportWordRtf handles.
            m_Workspace.Show(m_SmartPartImportWordRtf);
        }

        /// <summary>
        /// ImportWordRtfSmartPart ShellWorkspaceClosed
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">WorkspaceEventArgs</param>
        private void workspace_ShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            // Cleanup runs in this order: close the smart part in the workspace, remove it from
            // the smart-part manager, remove the workspace, unsubscribe, then clear the fields.
            // Exceptions go to UnhandledExceptionHandler instead of escaping the close event.
            try
            {
                // Contains is checked so Close is only called on a part the workspace still shows.
                if (m_Workspace != null && m_Workspace.SmartParts.Contains(m_SmartPartImportWordRtf))
                {
                    m_Workspace.Close(m_SmartPartImportWordRtf);
                }

                if (WorkItem.Services.Get<ISmartPartManager>() != null && m_SmartPartImportWordRtf != null)
                {
                    // Removing the smart part from the manager releases it. Only then is the field
                    // cleared.
                    WorkItem.Services.Get<ISmartPartManager>().RemoveSmartPart(m_SmartPartImportWordRtf, WorkItem);
                }

                if (m_SmartPartImportWordRtf != null)
                {
                    m_SmartPartImportWordRtf = null;
                }

                if (m_Workspace != null)
                {
                    WorkItem.WorkspaceManager.RemoveWorkspace(m_Workspace, WorkItem);
                    // Unsubscribing with a new delegate instance works because delegates compare
                    // equal when target and method match.
                    m_Workspace.ShellWorkspaceClosed -= new EventHandler<WorkspaceEventArgs>(workspace_ShellWorkspaceClosed);
                    m_Workspace = null;
                }
            }
            catch (Exception ex)
            {
                UnhandledExceptionHandler.HandleException(ex, false);
            }
        }

        /// <summary>
        /// DataEventArgs im Konstruktor
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs e</param>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ImportWordOkClick")]
        public void OnExtendedImportWordRtf(object sender, EventArgs e)
        {
            // The import type and graphic settings are read from the dialog that
            // m_SmartPartImportWordRtf still holds. If that dialog is not an ImportWordRtfView,
            // act is null.
            var act = m_SmartPartImportWordRtf.PlatformObject as ImportWordRtfView;
            var convert = WorkItem.Services.Get<IConverterBase>();
            string conv = "";
            // The wait cursor stays until the end of this method. The error paths also reset it.
            Cursor = Cursors.WaitCursor;
            if (act.ImportTyp == ImportWordRtfView.Import.AsRdl)
            {
                // Holds the first conversion's error text, so the fallback question can show why
                // the RDL import failed.
                string errorMessage = "";
                try
                {
                    // Converts the document straight to an RDL string. An exception is treated the
                    // same as an empty result.
                    conv = convert.FileToRdl(m_ImportWordRtfPfad);
                } catch (Exception x)
                {
                    conv = "";
                    Helper.TraceException(ReportsOpcodes.PresentationErrors, x);
                    errorMessage = x.Message;
                    Cursor = Cursors.Default;
                }

                // When no RDL text was produced, the document is converted again as a GIF image
                // report. This call uses the argument position that the AsImage branch fills with
                // act.DpI.
                if (string.IsNullOrWhiteSpace(conv))
                {
                    try
                    {
                        // fallback mit Gif von Import Word 
                        var bound = new PaddingF(-1, -1, -1, -1);
                        conv = convert.WordFileToRdlAsImage(m_ImportWordRtfPfad, GraphicFormat.Gif, 600, bound);

                        if (!string.IsNullOrWhiteSpace(conv))
                        {
                            // A configured message "55002" is used if it exists and gets
                            // errorMessage as its text parameter. Otherwise a Yes/No notice is
                            // built from resource texts with the error in between.
                            IMessageObject msgObject = m_MessageManager.GetMessageObject("55002");
                            if (msgObject == null)
                            {
                                msgObject = m_MessageManager.CreateMessageObject("ConvertDocToRdlFail");
                                msgObject.Title = Resources.Hinweis;
                                msgObject.Text = Resources.DView_ButtonImport_Click_Fehler_Import_AsRDL + Environment.NewLine + errorMessage + Environment.NewLine + Resources.DView_ButtonImport_Click_AsImage_import_Frage;
                                msgObject.Category = "System";
                                msgObject.SetAnswers(MessageAnswerSet.YesNo);
                            }
                            else
                            {
                                msgObject.SetTextParams(new object[] { errorMessage });
                            }

                            var result = m_MessageManager.Show<MessageResult>(WorkItem, msgObject);
                            // The image version is imported only if the user answers Yes.
                            // Otherwise the report stays unchanged.
                            if (result == MessageResult.Yes)
                            {
                                ImportTheResultIntoTheReport(conv);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowImportMessageError(ex);
                    }
                }
                else
                {
                    try
                    {
                        // A non-empty RDL string is imported directly. A parse failure ends in
                        // ShowImportMessageError.
                        ImportTheResultIntoTheReport(conv);
                    }
                    catch (Exception ex)
                    {
                        ShowImportMessageError(ex);
                    }
                }
            }

            // The image import uses the graphic format and DPI chosen in the dialog instead of the
            // fixed GIF settings of the fallback.
            if (act.ImportTyp == ImportWordRtfView.Import.AsImage)
            {
                try
                {
                    var bound = new PaddingF(-1, -1, -1, -1);
                    conv = convert.WordFileToRdlAsImage(m_ImportWordRtfPfad, act.mGraphicFormat, act.DpI, bound);
                    // An empty result gets message "55001", or a built OK notice, that names the
                    // format in upper case, for example "GIF".
                    if (!string.IsNullOrWhiteSpace(conv))
                    {
                        ImportTheResultIntoTheReport(conv);
                    }
                    else
                    {
                        IMessageObject msgObject = m_MessageManager.GetMessageObject("55001");
                        if (msgObject == null)
                        {
                            msgObject = m_MessageManager.CreateMessageObject("ConvertDocToRdlFail");
                            msgObject.Title = Resources.Hinweis;
                            msgObject.Text = "Das Dokument kann nicht als " + act.mGraphicFormat.ToString().ToUpper() + " konvertiert werden.";
                            msgObject.Category = "System";
                            msgObject.SetAnswers(MessageAnswerSet.Ok);
                        }
                        else
                        {
                            msgObject.SetTextParams(new object[] { act.mGraphicFormat.ToString().ToUpper() });
                        }

                        var result = m_MessageManager.Show<MessageResult>(WorkItem, msgObject);
                    }
                }
                catch (Exception ex)
                {
                    ShowImportMessageError(ex);
                }
            }

            // Resets the cursor on every path through this method, including after a fallback
            // question.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Wenn der Import scheitert, wird eine Meldung angezeigt.
        /// </summary>
        /// <param name="ex">Exception</param>
        void ShowImportMessageError(Exception ex)
        {
            // Logs only the message text. The shown notice gets the whole exception object,
            // including its type and stack trace.
            Helper.TraceInfo(ReportsOpcodes.PresentationErrors, ex.Message);
            // A configured message "55000" receives the exception as its text parameter. Otherwise
            // a notice is built with the exception string between resource texts.
            IMessageObject msgObject = m_MessageManager.GetMessageObject("55000");
            if (msgObject == null)
            {
                msgObject = m_MessageManager.CreateMessageObject("ConvertDocFail");
                msgObject.Title = Resources.Hinweis;
                msgObject.Text = Resources.DView_ButtonImport_Click_Fehler_Import_AsRDL + Environment.NewLine + ex + Environment.NewLine;
                msgObject.Category = "System";
                msgObject.SetAnswers(MessageAnswerSet.Ok);
            }
            else
            {
                msgObject.SetTextParams(new object[] { ex });
            }

            var result = m_MessageManager.Show<MessageResult>(WorkItem, msgObject);
            // Resets the cursor, since the callers may have set it to wait.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Ergebnis vom RDL oder Img in der Report Layout setzen.
        /// </summary>
        /// <param name="conv">RDL als String</param>
        void ImportTheResultIntoTheReport(string conv)
        {
            // A string that is not well-formed XML throws here. All callers wrap this method in
            // try blocks that report the failure through ShowImportMessageError.
            XElement tt = XElement.Parse(conv);
            Report rep = new Report(tt);

            // m_View.Import decides whether the content was taken. The control is repainted only
            // when it returns true.
            if (rep != null && m_View.Import(rep))
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Dateien exportieren
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void ExportButton_Click(object sender, EventArgs e)
        {
            // Opens a save dialog and writes the current report's XML to the chosen path. Any
            // failure is traced and shown in the same way as in ImportButton_Click.
            try
            {
                var sfd = new SaveFileDialog { Title = @"Exportieren nach", Filter = RDLfilter, ValidateNames = true };

                var tname = new string[0];
                // Suggests a file name from the report name. For example, "Folder/Sub/Invoice.rdl"
                // splits into three segments, and the last one containing a dot, "Invoice.rdl",
                // becomes the default. A name with no dotted segment falls back to "Name".
                if (string.IsNullOrWhiteSpace(mReportName))
                {
                    sfd.FileName = "Name";
                }
                else
                {
                    tname = mReportName.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var s in tname)
                    {
                        if (s.Contains('.'))
                        {
                            sfd.FileName = s;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(sfd.FileName))
                    {
                        sfd.FileName = "Name";
                    }
                }

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    var name = sfd.FileName;
                    if (Path.GetExtension(name).ToLower() != ".rbin")
                    {
                        // Saves the report's current XML element as it is. Unlike GetNavi, empty
                        // ReportItems elements are not removed first.
                        m_View.Report.XEle.Save(name);
                    }
                }
            }
            catch (Exception x)
            {
                Helper.TraceException(ReportsOpcodes.PresentationErrors, x);
                ExceptionInfoDialog.Show(this, "Fehler im Report", null, x);
            }
        }

        /// <summary>
        /// Print Button
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void printToolStripButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Speichern Button
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            // The action names sent through OnAction must match what the dlg_OnAction subscribers
            // expect, because only the string identifies the button.
            OnAction(sender, new DataEventArgs<string>("Save"));
        }

        /// <summary>
        /// SaveAs Button-Handler
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void m_ToolStripButtonSaveAs_Click(object sender, EventArgs e)
        {
            OnAction(sender, new DataEventArgs<string>("SaveAs"));
        }

        /// <summary>
        /// Open Button Handler
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            OnAction(sender, new DataEventArgs<string>("Open"));
        }

        /// <summary>
        /// New Button Handler
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs</param>
        private void m_ToolStripButtonNew_Click(object sender, EventArgs e)
        {
            OnAction(sender, new DataEventArgs<string>("New"));
        }

        /// <summary>
        /// Wertekontrolle
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EArgs</param>
        private void m_ToolStripButtonWertekontrolle_Click(object sender, EventArgs e)
        {
            // The Wertekontrolle button sends "Zurück zur Liste" as its action name, which matches
            // its caption, not its field name.
            OnAction(sender, new DataEventArgs<string>("Zurück zur Liste"));
        }

        /// <summary>
        /// Seitenansicht
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EArgs</param>
        private void m_ToolStripButtonSeitenansicht_Click(object sender, EventArgs e)
        {
            OnAction(sender, new DataEventArgs<string>("Seitenansicht"));
        }

        /// <summary>
        /// Listbild gestalten
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EArgs</param>
        private void m_ToolStripButtonListbildGestalten_Click(object sender, EventArgs e)
        {
            OnAction(sender, new DataEventArgs<string>("ListbildGestalten"));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Anwendung
        /// </summary>
        public string Anwendung { get; set; }

        /// <summary>
        /// Wertekontrolle
        /// </summary>
        public bool LinksButtonWertekontrolleVisible
        {
            get
            {
                // Reads and writes the Wertekontrolle button's visibility directly.
                // LinksButtonsVisible changes it together with two other buttons.
                return m_ToolStripButtonWertekontrolle.Visible;
            }
            set
            {
                m_ToolStripButtonWertekontrolle.Visible = value;
            }
        }

        /// <summary>
        /// CreateToolItemPanel
        /// </summary>
        /// <param name="index">pos</param>
        /// <param name="c">Control c</param>
        public void CreateToolItemPanel(int index, Control c)
        {
            // Wraps any control so it can sit in the toolbar at a fixed 300x26 size. index counts
            // the items InitializeComponent added: 22 buttons and separators, plus any hosts
            // inserted earlier. An index beyond the current count makes Insert throw. Every host
            // gets the same Name.
            var cholder = new ToolStripControlHost(c);
            cholder.Name = "ToolStripItem4Reports";
            cholder.Size = new Size(300, 26);
            cholder.Text = "ToolStripItem4Reports";
            cholder.Padding = new Padding(0, 1, 0, 2);
            m_ToolStrip.Items.Insert(index, cholder);
        }

        /// <summary>
        /// set the file that contains the report
        /// </summary>
        public string ReportFilename
        {
            // Write-only. Setting a path loads that report immediately through SetReport(string).
            set { SetReport(value); }
        }

        /// <summary>
        /// set the xml tag that contains the report title
        /// </summary>
        public string ReportName
        {
            get
            {
                // Only a stored string. ExportButton_Click reads it to suggest a file name.
                return mReportName;
            }
            set
            {
                mReportName = value;
            }
        }

        /// <summary>
        /// change report definition from filename
        /// </summary>
        /// <param name="reportfilename">full filename of the report</param>
        public void SetReport(string reportfilename)
        {
            // Opened read-only and closed once loading has finished. A missing file or access
            // error propagates to the caller.
            using (var sr = File.OpenRead(reportfilename))
            {
                SetReport(sr);
            }
        }

        /// <summary>
        /// change report definition from stream
        /// </summary>
        /// <param name="stream">Report Stream</param>
        public void SetReport(Stream stream)
        {
            // Report.Load parses the stream, and the result goes through SetReport(Report).
            SetReport(Report.Load(stream));
        }

        /// <summary>
        /// change report definition from XmlReader
        /// </summary>
        /// <param name="reader">Report XmlReader</param>
        public void SetReport(XmlReader reader)
        {
            SetReport(Report.Load(reader));
        }

        /// <summary>
        /// change report definition from Report object instance
        /// </summary>
        /// <param name="report">Report Object Instance</param>
        public void SetReport(Report report)
        {
            // The selection handler is removed before the report is swapped, so swapping reports
            // never leaves it attached twice. It is only removed when a report was already set,
            // because the first subscription happens further down in this method.
            if (m_View != null && m_View.Report != null)
            {
                m_View.SelectedReportElementsChanged -= View_SelectedReportElementsChanged;
            }

            var v = m_View;
            if (v != null)
            {
                // The view takes the new report and starts raising selection changes for it.
                v.Report = report;
                v.SelectedReportElementsChanged += View_SelectedReportElementsChanged;
            }

            // Recomputes the toolbar buttons for the new report, for example Save from hasChanges.
            UpdateToolbarStatus();

            // The controller receives whatever the view now holds, so Controller must not be null
            // at this point.
            Controller.ModelReport = m_View.Report;
        }

        /// <summary>
        /// Save the current report definition into a Xml navigator
        /// </summary>
        /// <returns>IXPathNavigable</returns>
        public IXPathNavigable GetNavi()
        {
            // Works on the live document of the displayed report, not a copy. The empty
            // ReportItems elements removed below are gone from the design model as well.
            var xdoc = m_View.Report.XEle.Document;

            // IsEmpty is true for elements without content. ToArray takes a snapshot first,
            // because removing elements while Descendants is still being enumerated would break
            // the enumeration.
            foreach (var ele in xdoc.Descendants(ReportItems.XmlName).Where(ee => ee.IsEmpty).ToArray())
            {
                ele.Remove();
            }

            // The navigator is positioned at the document root. GetReader depends on this when it
            // reads the subtree.
            return xdoc.CreateNavigator();
        }

        /// <summary>
        /// XmlReader auf die aktuelle Reportdefinition
        /// </summary>
        /// <returns>XmlReader</returns>
        public XmlReader GetReader()
        {
            // Goes through GetNavi, so empty ReportItems elements are removed here as well. The
            // reader covers the whole document from the root.
            return GetNavi().CreateNavigator().ReadSubtree();
        }

        /// <summary>
        /// die Zusatzbuttons für die linke Leiste anzeigen lassen.
        /// </summary>
        public bool LinksButtonsVisible
        {
            // The getter reports only the Seitenansicht button, while the setter switches all
            // three extra buttons together.
            get
            {
                return m_ToolStripButtonSeitenansicht.Visible;
            }
            set
            {
                m_ToolStripButtonSeitenansicht.Visible = value;
                m_ToolStripButtonWertekontrolle.Visible = value;
                m_ToolStripButtonListbildGestalten.Visible = value;
            }
        }

        /// <summary>
        /// set the background image for each page section
        /// </summary>
        public Image PageBackgroundImage
        {
            get
            {
                return m_View.PageBackgroundImage;
            }
            set
            {
                m_View.PageBackgroundImage = value;
            }
        }

        #endregion

        #region Init
        /// <summary>
        /// Intitalisierung des Views
        /// </summary>
        void Init()
        {
            m_ToolStrip.RenderMode = ToolStripRenderMode.Professional;  // Needed to set the colortable
            m_ToolStrip.Renderer = new TorderelToolStripProfessionalRenderer();

            // The design surface fills extendedPanel1, the top row of the table layout. The status
            // panel sits in the 26-pixel row below it.
            m_View.Parent = extendedPanel1;
            m_View.Dock = DockStyle.Fill;
            m_View.Visible = true;

            // ReportChanged refreshes the toolbar and publishes the change. The image-setup event
            // opens a property designer through mView_ShowImageSetup.
            m_View.ReportChanged += ReportChanged;
            m_View.OnmView_ShowImageSetup += mView_ShowImageSetup;

            // Mouse moves over the design surface update the position and size labels.
            // InitializeComponent attaches the same handler to extendedPanel1.
            m_View.MouseMove += mView_MouseMove;
            m_PropertyGrid.Dock = DockStyle.Fill;
            m_PropertyGrid.Visible = true;
            m_Grid.Dock = DockStyle.Fill;
            m_Grid.Visible = true;
            m_Grid.CreateControl();

            // The Listbild button starts checked and the New button is hidden. UpdateToolbarStatus
            // still enables or disables New, but users cannot see it.
            m_ToolStripButtonListbildGestalten.Checked = true;
            m_ToolStripButtonNew.Visible = false;

            // Slider
            m_Slider.BeginUpdate();
            // Replaces the designer's 10..400 range and value 400 with 10..200 and 100. The
            // BeginUpdate/EndUpdate pair groups these changes, and the handler subscribed inside
            // it drives the text box and view zoom from then on.
            m_Slider.Maximum = 200;
            m_Slider.Minimum = 10;
            m_Slider.Value = 100;
            m_Slider.Height = 20;
            m_Slider.Width = 120;
            m_Slider.AutoSize = false;
            m_Slider.PropertyChanged += PropertyZoomChanged;
            m_Slider.EndUpdate();
            m_Slider.Anchor = AnchorStyles.None;
            m_Slider.Dock = DockStyle.Right;

            // The text and the view start at 100%, matching the slider value set above.
            // SetZoom("100") makes the view zoom 1.0.
            m_tbZoom.Text = "100%";
            m_tbZoom.Anchor = AnchorStyles.None;
            m_tbZoom.Dock = DockStyle.Right;

            m_lbStatus.Dock = DockStyle.Right;
            m_lbStatus.MinimumSize = new Size(120, 0);

            m_lbStatusMousPos.MinimumSize = new Size(118, 0);
            m_lbStatusMousPos.Dock = DockStyle.Right;
            m_lbStatusMousPos.Padding = new Padding(0, 3, 0, 3);

            // Zoom Settings
            SetZoom("100");
           
        }

        /// <summary>
        /// Fenstergrösse Änderung im Pannel neu berechnen
        /// </summary>
        /// <param name="e">LayoutEventArgs e</param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            // The base layout runs first, so m_panel1.Width already has its new value when the
            // status padding is calculated.
            base.OnLayout(e);
            SetStatusBarPosition();
        }


        /// <summary>
        /// Die Statusanzeige am unteren Panel wird mittig positioniert.
        /// </summary>
        void SetStatusBarPosition()
        {
            // Right padding that moves the status label toward the middle. Integer arithmetic with
            // a panel width of 717 gives 358 - 184 = 174. A width of 300 gives a negative result,
            // which is clamped to 0.
            int mySpace = m_panel1.Width / 2 - 184 > 0 ? m_panel1.Width / 2 - 184 : 0;
            m_lbStatus.Padding = new Padding(0, 3, mySpace, 3);
        }

        #endregion

        #region ToolBar Verwaltung
        /// <summary>
        /// Toolbarbuttondaten anpassen, wenn im Report was verändert wird
        /// </summary>
        private void UpdateToolbarStatus()
        { 
            // Called after a report swap, a selection change and every report change, so the
            // buttons follow the view's Can* flags. Cut needs both CanCopy and CanDelete.
            m_ToolStripButtonCopy.Enabled = m_View.CanCopy;
            m_ToolStripButtonCut.Enabled = m_View.CanCopy && m_View.CanDelete;
            m_ToolStripButtonLoeschen.Enabled = m_View.CanDelete;
            m_ToolStripButtonPaste.Enabled = m_View.CanPaste;
            m_ToolStripButtonUndo.Enabled = m_View.CanUndo;
            m_ToolStripButtonRedo.Enabled = m_View.CanRedo;
            // Save and New follow hasChanges. Both stay disabled until the view reports an edit.
            m_ToolStripButtonSave.Enabled = m_View.hasChanges;
            m_ToolStripButtonNew.Enabled = m_View.hasChanges;
        }
        #endregion

        #region ContextMenu
        /// <summary>
        /// lädt die Bar
        /// </summary>
        private void LoadContextMenu()
        {

            // The -= before += keeps a repeated Load from attaching OnToolButtonClicked twice to
            // the same host. That handler serves every menu key without an ActionTarget method:
            // insert, selection and z-order entries.
            m_CommandBarHost = CommandBarManager.AddNewHost(commandBarHostKey, WorkItem);
            m_CommandBarHost.CommandBarHostEvent -= OnToolButtonClicked;
            m_CommandBarHost.CommandBarHostEvent += OnToolButtonClicked;

            if (m_CommandBarHost != null)
            {

                #region ContextMenüHost
                // The root key "RDLViewMenue" is the name passed to AttachContextMenu below and in
                // AttachViewtoCommandHost, so all three must match.
                contextMenuContainer = m_CommandBarHost.AddNewControlTemplate("RDLViewMenue", "RDLViewMenue", CommandBarControlTemplateStyle.AllText);

                if (contextMenuContainer != null)
                {
                    // Cut
                    var cut = m_CommandBarHost.AddNewControlTemplate("RDLView.Cut", "Ausschneiden", CommandBarControlTemplateStyle.Menu);
                    // Keys of the form "RDLView.X" are matched against the ActionTarget and
                    // ActionStatus attributes further down. Renaming a key here means renaming the
                    // attribute too.
                    if (cut != null)
                    {
                        cut.Image = Resources.FI_Ausschneiden_16x16;
                        contextMenuContainer.AddControlTemplate(cut);
                    }

                    // Copy
                    var copy = m_CommandBarHost.AddNewControlTemplate("RDLView.Copy", "Kopieren", CommandBarControlTemplateStyle.Menu);
                    if (copy != null)
                    {
                        copy.Image = Resources.FI_Kopieren_16x16;
                        contextMenuContainer.AddControlTemplate(copy);
                    }

                    // Paste
                    var pasteOptions = m_CommandBarHost.AddNewControlTemplate("RDLView.PasteOptions", "Einfügen", CommandBarControlTemplateStyle.Menu);

                    // The key "RDLView.PasteOptions" is the one that ContextPasteItem_Click and
                    // ContextPasteItem_Status are bound to.
                    if (pasteOptions != null)
                    {
                        pasteOptions.Image = Resources.FI_Einfuegen_16x16;
                        contextMenuContainer.AddControlTemplate(pasteOptions);
                    }

                    // Insert
                    var insertElement = m_CommandBarHost.AddNewControlTemplate("RDLView.InsertElement", "Neues Element", CommandBarControlTemplateStyle.Group);
                    // Only the group has an ActionStatus method, ContextInsertItem_Status. Its
                    // four entries are handled in OnToolButtonClicked.
                    if (insertElement != null)
                    {
                        // The second argument becomes the template Name, and OnToolButtonClicked
                        // passes that Name ("Textfeld", "Rechteck", "Bild", "Linie") to
                        // m_View.Insert. Changing these captions therefore changes what the view
                        // is asked to insert.
                        var insert_Text = m_CommandBarHost.AddNewControlTemplate("RDLView.Insert.ReportItem.Textbox", "Textfeld", CommandBarControlTemplateStyle.Menu);
                        var insert_Rectangle = m_CommandBarHost.AddNewControlTemplate("RDLView.Insert.ReportItem.Rechteck", "Rechteck", CommandBarControlTemplateStyle.Menu);
                        var insert_img = m_CommandBarHost.AddNewControlTemplate("RDLView.Insert.ReportItem.Bild", "Bild", CommandBarControlTemplateStyle.Menu);
                        var insert_line = m_CommandBarHost.AddNewControlTemplate("RDLView.Insert.ReportItem.Linie", "Linie", CommandBarControlTemplateStyle.Menu);

                        insertElement.AddControlTemplate(insert_Text);
                        insertElement.AddControlTemplate(insert_Rectangle);
                        insertElement.AddControlTemplate(insert_img);
                        insertElement.AddControlTemplate(insert_line);

                        insert_Text.Image = Resources.FI_Text_16x16;
                        insert_Rectangle.Image = Resources.FI_Rechteck_16x16;
                        insert_img.Image = Resources.FI_Bild.ToBitmap();
                        insert_line.Image = Resources.FI_Linie_16x16;
                        contextMenuContainer.AddControlTemplate(insertElement);
                    }

                    // Delete
                    var delete = m_CommandBarHost.AddNewControlTemplate("RDLView.Delete", "Löschen", CommandBarControlTemplateStyle.Menu);
                    // The key "RDLView.Delete" is bound to ContextDeleteItem_Click and
                    // ContextDeleteItem_Status.
                    if (delete != null)
                    {
                        delete.Image = Resources.FI_Loeschen_16x16;
                        contextMenuContainer.AddControlTemplate(delete);
                    }

                    // Pfeil
                    var align = m_CommandBarHost.AddNewControlTemplate("RDLView.Align", "Ausrichten", CommandBarControlTemplateStyle.Group);
                    // ContextAlignItem_Status enables the group. The top, bottom and middle
                    // entries also share ContextAlignBottomTopItem_Status.
                    if (align != null)
                    {
                        // BeginGroup draws a separator before the alignment group. sameH does the
                        // same inside the group, separating the sizing entries from the alignment
                        // entries.
                        align.BeginGroup = true;
                        var alignLeft = m_CommandBarHost.AddNewControlTemplate("RDLView.AlignLeft", "Links", CommandBarControlTemplateStyle.Menu);
                        var alignRight = m_CommandBarHost.AddNewControlTemplate("RDLView.AlignRight", "Rechts", CommandBarControlTemplateStyle.Menu);
                        var alignBottom = m_CommandBarHost.AddNewControlTemplate("RDLView.AlignBottom", "Unten", CommandBarControlTemplateStyle.Menu);
                        var alignTop = m_CommandBarHost.AddNewControlTemplate("RDLView.AlignTop", "Oben", CommandBarControlTemplateStyle.Menu);
                        var alignMiddle = m_CommandBarHost.AddNewControlTemplate("RDLView.AlignMiddle", "Mitte (vertikal)", CommandBarControlTemplateStyle.Menu);
                        var alignCenter = m_CommandBarHost.AddNewControlTemplate("RDLView.AlignCenter", "Mitte (horizontal)", CommandBarControlTemplateStyle.Menu);
                        var sameH = m_CommandBarHost.AddNewControlTemplate("RDLView.MakeSameHeight", "Höhe anpassen", CommandBarControlTemplateStyle.Menu);

                        sameH.BeginGroup = true;

                        var sameW = m_CommandBarHost.AddNewControlTemplate("RDLView.MakeSameWidth", "Breite anpassen", CommandBarControlTemplateStyle.Menu);

                        alignLeft.Image = Resources.FI_Elemente_links_ausrichten.ToBitmap();
                        alignRight.Image = Resources.FI_Elemente_rechts_ausrichten.ToBitmap();
                        alignBottom.Image = Resources.FI_Elemente_unten_ausrichten.ToBitmap();
                        alignTop.Image = Resources.FI_Elemente_oben_ausrichten.ToBitmap();
                        alignMiddle.Image = Resources.FI_Elemente_vertikal_zentrieren_16x16;
                        alignCenter.Image = Resources.FI_Elemente_horizontal_zentrieren_16x16;
                        sameH.Image = Resources.FI_Elemente_Hoehe_anpassen.ToBitmap();
                        sameW.Image = Resources.FI_Elemente_Breite_anpassen.ToBitmap();

                        align.AddControlTemplate(alignLeft);
                        align.AddControlTemplate(alignRight);
                        align.AddControlTemplate(alignBottom);
                        align.AddControlTemplate(alignTop);
                        align.AddControlTemplate(alignMiddle);
                        align.AddControlTemplate(alignCenter);
                        align.AddControlTemplate(sameH);
                        align.AddControlTemplate(sameW);

                        contextMenuContainer.AddControlTemplate(align);
                    }

                    // Reihenfolge
                    var toFront = m_CommandBarHost.AddNewControlTemplate("RDLView.ToFront", "In den Vordergrund", CommandBarControlTemplateStyle.Group);
                    // The two z-order groups hold keys without ActionTarget methods.
                    // OnToolButtonClicked turns them into BackorForward calls.
                    if (toFront != null)
                    {
                        // "In den Vordergrund" is added before "Ebene nach Vorne", so the menu
                        // order differs from the order the templates are created in.
                        var toFrontChild = m_CommandBarHost.AddNewControlTemplate("RDLView.bringForward", "Ebene nach Vorne", CommandBarControlTemplateStyle.Menu);
                        var toFrontLvlChild = m_CommandBarHost.AddNewControlTemplate("RDLView.bringToFront", "In den Vordergrund", CommandBarControlTemplateStyle.Menu);
                        toFrontChild.Image = Resources.FI_Reihenfolge_Ebene_nach_vorne_16x16;
                        toFrontLvlChild.Image = Resources.FI_Reihenfolge_in_den_Vordergrund_16x16;
                        toFront.AddControlTemplate(toFrontLvlChild);
                        toFront.AddControlTemplate(toFrontChild);

                        contextMenuContainer.AddControlTemplate(toFront);
                    }

                    // Same structure as the front group. The entries map to sendToBack and
                    // sendBackward in OnToolButtonClicked.
                    var toBack = m_CommandBarHost.AddNewControlTemplate("RDLView.ToBack", "In den Hintergrund", CommandBarControlTemplateStyle.Group);
                    if (toBack != null)
                    {
                        var toBackChild = m_CommandBarHost.AddNewControlTemplate("RDLView.sendBackward", "Ebene nach Hinten", CommandBarControlTemplateStyle.Menu);
                        var toBackLvlChild = m_CommandBarHost.AddNewControlTemplate("RDLView.sendToBack", "In den Hintergrund", CommandBarControlTemplateStyle.Menu);
                        toBackChild.Image = Resources.FI_Reihenfolge_Ebene_nach_hinten_16x16;
                        toBackLvlChild.Image = Resources.FI_Reihenfolge_in_den_Hintergrund_16x16;
                        toBack.AddControlTemplate(toBackLvlChild);
                        toBack.AddControlTemplate(toBackChild);

                        contextMenuContainer.AddControlTemplate(toBack);
                    }

                    // Hier wird die aktuelkle Selection reingelegt (auf Defaultposition)
                    var select = m_CommandBarHost.AddNewControlTemplate("RDLView.Select", "Auswählen", CommandBarControlTemplateStyle.Group);
                    // The Select group starts empty. ContextSelectItem_Click fills it with one
                    // entry per element returned by m_View.GetSelection.
                    if (select != null)
                    {
                        contextMenuContainer.AddControlTemplate(select);
                    }

                    // Select
                    var contains = m_CommandBarHost.AddNewControlTemplate("RDLView.ViewContainsEle", "Verwendete Elemente", CommandBarControlTemplateStyle.Menu);
                    // These entries are added with contains first, reportEle second, then preview
                    // before property. The order of the AddControlTemplate calls, not the order of
                    // creation, sets their menu position.
                    var reportEle = m_CommandBarHost.AddNewControlTemplate("RDLView.ViewReportEle", "Verfügbare Elemente", CommandBarControlTemplateStyle.Menu);
                    var property = m_CommandBarHost.AddNewControlTemplate("RDLView.Property", "Eigenschaften", CommandBarControlTemplateStyle.Menu);
                    var priview = m_CommandBarHost.AddNewControlTemplate("RDLView.Preview", "Vorschau", CommandBarControlTemplateStyle.Menu);

                    // Separator before the last block of entries.
                    contains.BeginGroup = true;
                    property.Image = Resources.FI_Eigenschaften.ToBitmap();

                    contextMenuContainer.AddControlTemplate(contains);
                    contextMenuContainer.AddControlTemplate(reportEle);
                    contextMenuContainer.AddControlTemplate(priview);
                    contextMenuContainer.AddControlTemplate(property);
                }
                #endregion

                // The host is attached to the view only once, even if LoadContextMenu runs again.
                if (!m_CommandBarHost.IsAttached)
                {
                    m_CommandBarHost.Attach(m_View);
                }
                // Binds the "RDLViewMenue" template as the view's right-click menu.
                m_CommandBarHost.AttachContextMenu(m_View, "RDLViewMenue");

                // Queries the action status once before the menu is first shown.
                ActionManager.QueryStatus();
                // Subscribed on every LoadContextMenu call without a prior -=, unlike
                // CommandBarHostEvent above.
                m_CommandBarHost.BeforeContextMenuShowing += BeforeContextMenuShowing;
                
                // Binds this instance's ActionTarget and ActionStatus methods, so menu entries are
                // enabled for the current state.
                UpdateActionStatusAndTargetRoutes();
            }



        }

        /// <summary>
        /// ContextMenu_Showing
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">DataEventArgs<ICommandBarControlTemplate></param>
        public void BeforeContextMenuShowing(object sender, DataEventArgs<ICommandBarControlTemplate> e)
        {
            // The base handling runs first. Then routes and status are refreshed, so the status
            // methods below judge the selection at the moment the menu opens.
            OnBeforeContextMenuShowing(sender, e);
            UpdateActionStatusAndTargetRoutes();
        }

        /// <summary>
        /// Metode zum aktualisieren der Aktionsstatuswerte und der Aktionszielrouten
        /// </summary>
        private void UpdateActionStatusAndTargetRoutes()
        {
            // Refreshes the status and target routes for this control and then queries status,
            // which calls the ActionStatus methods below.
            ActionManager.UpdateActionStatusRoutes(this);
            ActionManager.UpdateActionTargetRoutes(this);
            ActionManager.QueryStatus(this);
        }

        #region ContextMenüCopy
        /// <summary>
        /// Copy
        /// </summary>
        
        [ActionTarget("RDLView.Copy")]
        public void ContextCopyItem_Click()
        {
            // Copying is skipped while Controller.RenameAktiv is true. ContextCopyItem_Status uses
            // the same condition, so an entry that looks enabled always acts.
            if (m_View.CanCopy && !Controller.RenameAktiv)
            {
                m_View.Copy();
            }
        }

        /// <summary>
        /// Copy-Status
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("RDLView.Copy")]
        public void ContextCopyItem_Status(CommandStatusQueryResult status)
        {
            // A null status object is ignored. Otherwise the entry is set active or inactive with
            // the same condition the click handler checks.
            if (status != null)
            {
                if (m_View.CanCopy && !Controller.RenameAktiv)
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }
        #endregion
        #region ContextMenüDelete
        /// <summary>
        /// Delete
        /// </summary>
        
        [ActionTarget("RDLView.Delete")]
        public void ContextDeleteItem_Click()
        {
            // Uses the same condition as ContextDeleteItem_Status, including the RenameAktiv
            // block.
            if (m_View.CanDelete && !Controller.RenameAktiv)
            {
                m_View.Delete();
            }
        }

        /// <summary>
        /// Delete-Status
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("RDLView.Delete")]
        public void ContextDeleteItem_Status(CommandStatusQueryResult status)
        {
            if (status != null)
            {
                if (m_View.CanDelete && !Controller.RenameAktiv)
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }
        #endregion
        #region ContextMenüPaste

        /// <summary>
        /// Einfügen
        /// </summary>

        [ActionTarget("RDLView.PasteOptions")]
        public void ContextPasteItem_Click()
        {
            // Pastes only if the view has pasteable content and Controller.RenameAktiv is false.
            // The status method below mirrors this.
            if (m_View.CanPaste && !Controller.RenameAktiv)
            {
                m_View.Paste();
            }
        }

        /// <summary>
        /// Paste-Status
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("RDLView.PasteOptions")]
        public void ContextPasteItem_Status(CommandStatusQueryResult status)
        {
            if (status != null)
            {
                if (m_View.CanPaste && !Controller.RenameAktiv)
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }

        /// <summary>
        /// Neu
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("RDLView.InsertElement")]
        public void ContextInsertItem_Status(CommandStatusQueryResult status)
        {
            if (status != null)
            {
                // Only the Insert group is switched. Its children have no status method, so they
                // follow the group's state.
                if (m_View.CanInsert)
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }
        
        #endregion
        #region ContextMenüCut
         
        /// <summary>
        /// Cut
        /// </summary>

        [ActionTarget("RDLView.Cut")]
        public void ContextCutItem_Click()
        {
            // The menu Cut is gated on CanDelete and RenameAktiv. It copies before deleting so the
            // removed elements land on the clipboard.
            if (m_View.CanDelete && !Controller.RenameAktiv)
            {
                m_View.Copy(); //Kopiert und Löscht eine Selektion
                m_View.Delete();
            }
        }

        /// <summary>
        /// Cut-Status
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("RDLView.Cut")]
        public void ContextCutItem_Status(CommandStatusQueryResult status)
        {
            if (status != null)
            {
                // Same condition as ContextCutItem_Click, so the menu state matches what a click
                // does.
                if (m_View.CanDelete && !Controller.RenameAktiv)
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }
        #endregion
        #region ContextMenüSizes

        /// <summary>
        /// MakeSameHeight
        /// </summary>
        
        [ActionTarget("RDLView.MakeSameHeight")]
        public void ContextMakeSameHighItem_Click()
        {
            // The sizing and centering entries have no status method of their own. They call the
            // view directly, which decides what the current selection allows.
            m_View.MakeSameHeight();
        }

        /// <summary>
        /// AlignCenter
        /// </summary>
        
        [ActionTarget("RDLView.AlignMiddle")]
        public void ContextAlignMiddleItem_Click()
        {
            m_View.Middle();
        }

        /// <summary>
        /// AlignCenter
        /// </summary>
        [ActionTarget("RDLView.AlignCenter")]
        public void ContextAlignCenterItem_Click()
        {
            m_View.Center();
        }

        /// <summary>
        /// MakeSameWidth
        /// </summary>
        [ActionTarget("RDLView.MakeSameWidth")]
        public void ContextMakeSameWidthItem_Click()
        {
            m_View.MakeSameWidth();
        }
        #endregion
        #region ContextMenü Aligns

        /// <summary>
        /// AlignLeft
        /// </summary>
        
        [ActionTarget("RDLView.AlignLeft")]
        public void ContextAlignLeftItem_Click()
        {
            // Left and right alignment share the group status from ContextAlignItem_Status.
            m_View.AlignLeft();
        }

        /// <summary>
        /// AlignRight
        /// </summary>
        [ActionTarget("RDLView.AlignRight")]
        public void ContextAlignRightItem_Click()
        {
            m_View.AlignRight();
        }

        /// <summary>
        /// AlignBottom
        /// </summary>
        [ActionTarget("RDLView.AlignBottom")]
        public void ContextAlignBottomItem_Click()
        {
            m_View.AlignBottom();
        }
        /// <summary>
        /// ContextAlignBottomItem-Status
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("RDLView.AlignTop")]
        [ActionStatus("RDLView.AlignBottom")]
        [ActionStatus("RDLView.AlignMiddle")]
        public void ContextAlignBottomTopItem_Status(CommandStatusQueryResult status)
        {
            // One status method serves three actions through repeated attributes. Top, bottom and
            // middle are all enabled by m_View.CanAlignTopBottom.
            if (status != null)
            {
                if (m_View.CanAlignTopBottom())
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }
        /// <summary>
        /// AlignTop
        /// </summary>
        [ActionTarget("RDLView.AlignTop")]
        public void ContextAlignTopItem_Click()
        {
            m_View.AlignTop();
        }

        /// <summary>
        /// Align-Status
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("RDLView.Align")]
        public void ContextAlignItem_Status(CommandStatusQueryResult status)
        {
            // Enables or disables the whole Ausrichten group according to m_View.CanAlign.
            if (status != null)
            {
                if (m_View.CanAlign())
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        #endregion
        }

        #region ContextMenäSelect

        /// <summary>
        /// Select-Status
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("RDLView.Select")]
        public void ContextSelectItem_Status(CommandStatusQueryResult status)
        {
            if (status != null)
            {
                // The Select group is only active when the view reports parent elements that could
                // be selected at the current point.
                if (m_View.CanSelectParents())
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }

        /// <summary>
        /// Select
        /// </summary>
        [ActionTarget("RDLView.Select")]
        public void ContextSelectItem_Click()
        {
            // Rebuilds the Select submenu only when the view has parents to offer.
            if (m_View.CanSelectParents())
            {
                GetContextMenüSelectionCollection();
            }
        }

        /// <summary>
        /// CommandBarControlTemplate
        /// </summary>
        private void GetContextMenüSelectionCollection()
        {
            // The dictionary maps display names to report elements. It stays in the field so
            // OnToolButtonClicked can resolve a clicked entry later.
            m_allEleAtPoint = m_View.GetSelection();

            ICommandBarControlTemplate selectTableContainer = null;
            // If several children have the key "RDLView.Select", the last one is used.
            foreach (ICommandBarControlTemplate barControlTemplate in contextMenuContainer.ControlTemplates.Where(barControlTemplate => barControlTemplate.Key == "RDLView.Select"))
            {
                selectTableContainer = barControlTemplate;
            }

            if (selectTableContainer != null)
            {
                //echte Selektionen löschen
                if (selectTableContainer.ControlTemplates.Count > 0)
                {
                    // Removes entries from the end backwards, so removing an entry does not shift
                    // the indices still to be visited.
                    for (int i = selectTableContainer.ControlTemplates.Count - 1; i >= 0; i--)
                    {
                        selectTableContainer.RemoveControlTemplate(selectTableContainer.ControlTemplates[i]);
                    }
                }
                // neue Selektionen eintragen
                foreach (KeyValuePair<string, ReportBase> entry in m_allEleAtPoint)
                {
                    // Each dictionary entry becomes a menu entry whose Name is the entry's key.
                    // That Name is the lookup key OnToolButtonClicked uses in m_allEleAtPoint.
                    ICommandBarControlTemplate selectEleContainer = null;


                    // A template already registered under the same key is reused instead of
                    // created again.
                    selectEleContainer = m_CommandBarHost.GetControlTemplate("RDLView.Selection." + entry) ??
                             m_CommandBarHost.AddNewControlTemplate("RDLView.Selection." + entry, entry.Key,
                                                                    CommandBarControlTemplateStyle.Menu);
                    selectTableContainer.AddControlTemplate(selectEleContainer);
                }

            }

        }
        #endregion
        private void OnToolButtonClicked(object sender, CommandBarHostEventArgs e)
        {
            // Each key is tested separately. bringForward and sendBackward call BackorForward with
            // -1, which means "move by one". sendToBack and bringToFront pass a target index
            // instead.
            if (e.ControlTemplate.Key == "RDLView.bringForward")
            {
                BackorForward(-1, 1);
            }
            if (e.ControlTemplate.Key == "RDLView.sendBackward")
            {
                BackorForward(-1, -1);
            }
            if (e.ControlTemplate.Key.Contains("RDLView.Insert.ReportItem."))
            {
                // The template Name is the insert caption, for example "Textfeld", and the view
                // uses it to pick the element type.
                m_View.Insert(e.ControlTemplate.Name);
            }
            if (e.ControlTemplate.Key.Contains("RDLView.Selection."))
            {
                ReportBase repEle;
                // TryGetValue leaves repEle null when the name is unknown, and then nothing is
                // selected.
                m_allEleAtPoint.TryGetValue(e.ControlTemplate.Name, out repEle);
                if (repEle != null)
                {
                    m_View.Select(repEle);
                }
            }
            if (e.ControlTemplate.Key.Contains("sendToBack"))
            {
                // Index 0 is the back. The +1 step tells ToBackorToFront to push the other items
                // up.
                BackorForward(0, 1);
            }
            if (e.ControlTemplate.Key.Contains("bringToFront") &&
                Controller.SelectedReportElements[0].Parent is ReportItems)
            {
                // The front position is the parent's Count - 1. For four items that is 3, and the
                // -1 step moves the items in between down. This reads SelectedReportElements[0]
                // and its Parent, so it needs a selection with at least one element.
                int maxi = ((ReportItems)Controller.SelectedReportElements[0].Parent).Count - 1;
                BackorForward(maxi, -1);
            }

        }

        #region Moving Objects

        /// <summary>
        /// BackorForward
        /// </summary>
        /// <param name="neuIndex">int neuIndex </param>
        /// <param name="zaehlerIndex">int zaehlerIndex</param>
        private void BackorForward(int neuIndex, int zaehlerIndex)
        {
            // Sections (Body, PageHeader, PageFooter) are skipped, and only the first remaining
            // element is moved, and only if it is a ReportItem.
            var itemList = Controller.SelectedReportElements.Where(p => !(p is Body) && !(p is PageFooter) && !(p is PageHeader));
            var selectReportItem = itemList.FirstOrDefault() as ReportItem;

            if (selectReportItem != null)
            {
                var parent = selectReportItem.Parent;
                // Walks up to the nearest ancestor that owns a ReportItems collection. The z-order
                // is renumbered within that collection.
                while (parent != null && !parent.hasReportItems)
                {
                    parent = parent.Parent;
                }

                if (parent != null)
                {
                    // If every item still has ZIndex 0, there is no order yet. The items are
                    // numbered by collection order, so three items get 0, 1 and 2.
                    var childItems = parent.GetProperty<ReportItems>("ReportItems");
                    // Wenn ZIndex vorher AutoMatisch vergeben wurde, existiert keine Reihenfolge, also wird sie neu vergeben.
                    if (childItems.All(repItems => repItems.ZIndex == 0))
                    {
                        // The counter starts at 0, so the numbers are 0..Count-1. This matches the
                        // range check and the Count - 1 front position used elsewhere.
                        var i = 0;
                        foreach (var repEle in (ReportCollection<ReportItem>)childItems)
                        {
                            repEle.ZIndex = i;
                            i++;
                        }
                    }

                    // A relative move swaps ZIndex with the neighbour. For example, an item at 1
                    // moved forward gets 2 and the item that had 2 gets 1. A target outside
                    // 0..Count-1, such as moving the front item forward, changes nothing.
                    if (neuIndex == -1)
                    {
                        neuIndex = selectReportItem.ZIndex + zaehlerIndex;
                        if (neuIndex >= 0 && neuIndex < childItems.Count)
                        {
                            var lastZIndexEle = childItems.FirstOrDefault(repEle => repEle.ZIndex == neuIndex);
                            if (lastZIndexEle != null)
                            {
                                lastZIndexEle.ZIndex = selectReportItem.ZIndex;
                            }
                            selectReportItem.ZIndex = neuIndex;
                        }
                    }
                    else
                    {
                        // An absolute move shifts the items in between and then places the
                        // selected item. Nothing happens if it is already at the target.
                        if (selectReportItem.ZIndex != neuIndex)
                        {
                            ToBackorToFront(selectReportItem, neuIndex, zaehlerIndex, (ReportItems)childItems);
                            selectReportItem.ZIndex = neuIndex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ToBackorToFront
        /// </summary>
        /// <param name="selectReportItem">ReportItem</param>
        /// <param name="neuIndex">int neuIndex</param>
        /// <param name="zaehlerIndex">int zaehlerIndex</param>
        /// <param name="childItems">ReportItems</param>
        private void ToBackorToFront(ReportItem selectReportItem, int neuIndex, int zaehlerIndex, ReportItems childItems)
        {

            // Alle anderen indexeinträge nach vorne oder nach hinten schieben
            foreach (var r in childItems.Children.ToList().Where(r => r != selectReportItem))
            {
                // Moving to the front (step -1) lowers every item above the old position up to the
                // target. With A0, B1, C2, D3 and B moved to 3: C becomes 1, D becomes 2, and the
                // caller sets B to 3.
                if (selectReportItem.ZIndex < r.ZIndex && r.ZIndex <= neuIndex && zaehlerIndex == -1)
                {
                    r.ZIndex = r.ZIndex + zaehlerIndex;
                }
                // Moving to the back (step +1) raises every item from the target up to the old
                // position. With A0, B1, C2 and C moved to 0: A becomes 1, B becomes 2, and the
                // caller sets C to 0.
                if (selectReportItem.ZIndex > r.ZIndex && r.ZIndex >= neuIndex && zaehlerIndex == 1)
                {
                    r.ZIndex = r.ZIndex + zaehlerIndex;
                }
            }
        }
        #endregion
        #endregion

        private void View_SelectedReportElementsChanged(object sender, EventArgs e)
        {
            // Passes the view's selection to the controller. OnSelectedReportElementsChanged
            // detaches this handler while it writes a selection back into the view, so a change
            // does not go back and forth.
            Controller.SelectedReportElements = m_View.SelectedReportElements;
            UpdateToolbarStatus();
        }

        #region Report changed

        private void ReportChanged(object sender, EventArgs e)
        {
            // Refreshes the toolbar before publishing the event, so subscribers see the button
            // state for the changed report.
            UpdateToolbarStatus();
            if (DesignerControl_ReportChangedEvent != null)
            {
                DesignerControl_ReportChangedEvent(WorkItem, e);
            }
        }

        #endregion

        #region On Action

        /// <summary>
        /// On click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">DataEventArgs</param>
        protected virtual void OnAction(object sender, DataEventArgs<string> e)
        {
            // No action is published while the WorkItem is closing. Otherwise the event is invoked
            // directly with the WorkItem as the sender.
            if (WorkItem.Status != WorkItemStatus.Closing)
            {
                dlg_OnAction(WorkItem, e);
            }
        }

        #endregion

        #region Update the view
        /// <summary>
        /// Selection changed from controller reload
        /// </summary>
        /// <param name="sender">sender</param>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.SelectedReportElementsChanged")]
        public void OnSelectedReportElementsChanged(object sender, EventArgs e)
        {
            m_View.SelectedReportElementsChanged -= View_SelectedReportElementsChanged;
            m_View.SelectedReportElementsChanged -= View_SelectedReportElementsChanged;
            // Counts only real report items. Sections, body, header and footer do not count toward
            // the single selection that decides whether a size is shown.
            var items = Controller.SelectedReportElements.Select(x => x).Where(x => !(x is ReportSection) && !(x is Body) && !(x is PageFooter) && !(x is PageHeader)).ToArray();
            // The view gets the full controller selection, sections included. The filtered array
            // only decides the status text.
            m_View.SelectedReportElements = Controller.SelectedReportElements;
            if (items.Length == 1)
            {
                var reportElement = m_View.SelectedReportElements.FirstOrDefault() as ReportElement;

                if (reportElement != null)
                {
                    // Shows the absolute size rounded to two decimals, for example "12.35 x 4.5
                    // mm". The leading spaces keep the text clear of the label's image.
                    m_lbStatus.Text = "         " + Math.Round(reportElement.GetAbsoluteRect().Width, 2) + " x " + Math.Round(reportElement.GetAbsoluteRect().Height, 2) + " mm";
                }
            }
            else
            {
                // For an empty selection or several items the size text is cleared.
                m_lbStatus.Text = "";
            }

            // Re-attaching the handler here, after the view's selection was set, keeps this write
            // from being reported back to the controller.
            m_View.SelectedReportElementsChanged += View_SelectedReportElementsChanged;
        }

        /// <summary>
        /// hover changed in controller
        /// </summary>
        /// <param name="sender">sender</param>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.ReportElementHovered")]
        public void OnReportElementHovered(object sender, EventArgs e)
        {
            // Only passes the controller's hovered element to the view for highlighting. No other
            // state changes.
            m_View.HoveredReportElement = Controller.HoveredReportElement;
        }

        /// <summary>
        /// selection changed in controller
        /// </summary>
        /// <param name="sender">sender</param>
        protected virtual void OnInsertReportItemChanged(object sender, EventArgs e)
        {
            // The element type to be inserted goes to the view. mView_MouseMove uses it to show
            // the size being dragged.
            m_View.InsertReportItem = Controller.InsertReportItem;
        }
        #endregion

        #region IDesignerControl-Members

        /// <summary>
        /// ControllerIrwDruck
        /// </summary>
        public object ControllerIrwDruck
        {
            get
            {
                // Untyped access to Controller through the interface.
                return Controller;
            }
            set
            {
                // A value that is not an IrwDruckDesignerController sets Controller to null,
                // because of the 'as' cast.
                Controller = value as IrwDruckDesignerController;
            }
        }

        #endregion

        #region Maximum showpropertyimpledata

        /// <summary>
        /// Zeigt den Eigenschaften-Dialog zum Element
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void mView_ShowImageSetup(object sender, DataEventArgs<List<object>> e)
        {
            // The handler sorts the event data into a smart-part name, a value and an optional
            // descriptor context and service provider, opens the property designer, and then
            // copies the dialog result into the view.
            string smartpart = "";
            object value = null;
            ITypeDescriptorContext itypeDescriptor = null;
            IServiceProvider iServiceProvider = null;

            try
            {
                // smartpart starts empty and comes back set to the last string in e.Data. With no
                // string entry the name stays empty.
                smartpart = SetParameterForIPropertyDesignerControls(e, smartpart, ref itypeDescriptor, ref iServiceProvider, ref value);

                ShowPropertyDesignerControls(smartpart, value, itypeDescriptor, iServiceProvider);

                // The result is read from Controller.State under the DialogResult key. A missing
                // entry, or one that is not a string, gives null.
                m_View.DialogResultImageSetupView = Controller.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.DialogResult"] as string;

            }
            catch (Exception ex)
            {
                // Any failure while opening the designer is shown as a message box with the
                // exception message, and the view keeps running.
                System.Windows.Forms.MessageBox.Show(ex.Message, Resources.ButtonOkClick_Fehler, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// ShowPropertyDesignerControls
        /// </summary>
        /// <param name="smartpart">string smartpart</param>
        /// <param name="value">value</param>
        /// <param name="itypeDescriptor">itypeDescriptor</param>
        /// <param name="iServiceProvider">iServiceProvider</param>
        public void ShowPropertyDesignerControls(string smartpart, object value, ITypeDescriptorContext itypeDescriptor, IServiceProvider iServiceProvider)
        {
            // The same string serves as the smart-part id and the type key, just like in the Word
            // import.
            this.mSmartPartPropertyDesignerControls = this.WorkItem.Services.Get<ISmartPartManager>().AddNewSmartPart(smartpart, smartpart, this.WorkItem);
            // Parts that implement IDesignerObserver receive the controller before they are shown.
            // Other parts are shown without it.
            var imprl = mSmartPartPropertyDesignerControls.PlatformObject as IDesignerObserver;
            if (imprl != null)
                imprl.ControllerIrwDruck = Controller;

            // The value is handed to the designer before the workspace shows it.
            CallInterfaceFunc(value, itypeDescriptor, iServiceProvider);

            // Each call creates a new SDI workspace. WorkspaceShellWorkspaceClosed removes it and
            // unsubscribes when it closes.
            this.workspace = WorkItem.CreateSdiWorkspace();
            this.workspace.ShellWorkspaceClosed += WorkspaceShellWorkspaceClosed;
            
            workspace.Show(this.mSmartPartPropertyDesignerControls);
            
        }

        /// <summary>
        /// CallInterfaceFunc
        /// </summary>
        /// <param name="value">object value</param>
        /// <param name="itypeDescriptor">itypeDescriptor</param>
        /// <param name="iServiceProvider">iServiceProvider</param>
        private void CallInterfaceFunc(object value, ITypeDescriptorContext itypeDescriptor, IServiceProvider iServiceProvider)
        {
            // With a null value the designer is shown without a value to edit.
            if (value != null)
            {
                // The three-argument EditValue is used only when both a descriptor context and a
                // service provider were supplied. Otherwise the one-argument form gets just the
                // value. Both casts throw if the part's platform object is not an
                // IPropertyDesignerControls.
                if (itypeDescriptor != null && iServiceProvider != null)
                {
                    ((IPropertyDesignerControls)(((IWindow)mSmartPartPropertyDesignerControls).PlatformObject)).EditValue(itypeDescriptor, iServiceProvider, value);
                }
                else
                {
                    ((IPropertyDesignerControls)(((IWindow)mSmartPartPropertyDesignerControls).PlatformObject)).EditValue(value);
                }
            }
        }

        /// <summary>
        /// SetParameterForIPropertyDesignerControls
        /// </summary>
        /// <param name="e">DataEventArgs<List<object>></param>
        /// <param name="smartpart">string smartpart</param>
        /// <param name="itypeDescriptor">itypeDescriptor</param>
        /// <param name="iServiceProvider">iServiceProvider</param>
        /// <param name="value">object value</param>
        /// <returns>string</returns>
        private static string SetParameterForIPropertyDesignerControls(DataEventArgs<List<object>> e, string smartpart, ref ITypeDescriptorContext itypeDescriptor, ref IServiceProvider iServiceProvider, ref object value)
        {
            // Sorts the entries by type, and a later entry of the same kind overwrites an earlier
            // one. For example, ["Some.SmartPart", context, image] gives the name
            // "Some.SmartPart", the descriptor context and the image as the value.
            foreach (var v in e.Data)
            {
                if (v is string)
                {
                    smartpart = v as string;
                }
                else
                {
                    // ITypeDescriptorContext is tested before IServiceProvider because it extends
                    // IServiceProvider. In the other order a context would be stored as the
                    // service provider.
                    if (v is ITypeDescriptorContext)
                    {
                        itypeDescriptor = v as ITypeDescriptorContext;
                    }
                    else
                    {
                        if (v is IServiceProvider)
                        {
                            iServiceProvider = v as IServiceProvider;
                        }
                        else
                        {
                            // Anything that is not a string, context or provider becomes the
                            // edited value, and the last such entry wins.
                            value = v;
                        }
                    }
                }
            }
            return smartpart;
        }

        /// <summary>
        /// ShowPropertyDesignerControls ShellWorkspaceClosed
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">WorkspaceEventArgs</param>
        private void WorkspaceShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            // Same cleanup order as the Word import close handler, applied to the
            // property-designer smart part and its workspace.
            try
            {
                // Closes the smart part only if the workspace still contains it.
                if (this.workspace != null && this.workspace.SmartParts.Contains(mSmartPartPropertyDesignerControls))
                {
                    this.workspace.Close(mSmartPartPropertyDesignerControls);
                }

                if (WorkItem.Services.Get<ISmartPartManager>() != null && mSmartPartPropertyDesignerControls != null)
                {
                    WorkItem.Services.Get<ISmartPartManager>().RemoveSmartPart(mSmartPartPropertyDesignerControls, WorkItem);
                }

                if (mSmartPartPropertyDesignerControls != null)
                {
                    mSmartPartPropertyDesignerControls = null;
                }

                if (workspace != null)
                {
                    WorkItem.WorkspaceManager.RemoveWorkspace(workspace, WorkItem);
                    // Unsubscribing before clearing the field means a reused workspace cannot call
                    // this handler again.
                    workspace.ShellWorkspaceClosed -= WorkspaceShellWorkspaceClosed;
                    workspace = null;
                }
            }
            catch (Exception ex)
            {
                UnhandledExceptionHandler.HandleException(ex, false);
            }
        }
        #endregion

        #region AttachViewToCommandHost

        /// <summary>
        /// GetAllChildren
        /// </summary>
        /// <param name="c">Control c</param>
        /// <returns>IEnumerable<Control>IenumerableControl</returns>
        private IEnumerable<Control> GetAllChildren(Control c)
        {
            // Lists all direct children first and then recurses into each child. For a panel with
            // children A (holding A1) and B, the order is A, B, A1. A null control yields nothing.
            if (c != null)
            {
                foreach (Control ctrl in c.Controls)
                    yield return ctrl;

                foreach (Control ctrl in c.Controls)
                    foreach (Control cctrl in GetAllChildren(ctrl))
                        yield return cctrl;
            }
        }

        /// <summary>
        /// AttachViewToCommandHost
        /// </summary>
        /// <param name="view">emtpy view</param>
        internal void AttachViewtoCommandHost(object view)
        {
            // Finds the first descendant named "PanelContainsEleGrid" and gives it the same
            // right-click menu as the design surface. m_CommandBarHost only exists after Load.
            var c = GetAllChildren(view as Control).FirstOrDefault(g => g.Name == "PanelContainsEleGrid");

            if (c != null)
            {
                m_CommandBarHost.AttachContextMenu(c, "RDLViewMenue");

                var parent = c.Parent;
                // Walks up to the nearest IParent4Panels ancestor and hands it the shared
                // command-bar host.
                while (parent != null && !(parent is IParent4Panels))
                {
                    parent = parent.Parent;
                }

                if (parent != null)
                {
                    ((IParent4Panels)parent).CommandBarHost = m_CommandBarHost;
                }
            }
        }

        #endregion

        #region MousePos and Size of insert Objects

        /// <summary>
        /// Mausposition und Größe in der Statusleiste anzeigen
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">MouseEventArgs</param>
        private void mView_MouseMove(object sender, MouseEventArgs e)
        {
            // Shows the cursor position in millimetres with invariant formatting. Values of zero
            // or below are shown as "0", and 12.3456 is shown as "12.35".
            m_lbStatusMousPos.Text = string.Format("       {0} x {1} mm", m_View.CurrentMousPos.X > 0 ? Math.Round(m_View.CurrentMousPos.X, 2).ToString(CultureInfo.InvariantCulture) : "0", m_View.CurrentMousPos.Y > 0 ? Math.Round(m_View.CurrentMousPos.Y, 2).ToString(CultureInfo.InvariantCulture) : "0");

            // While an insert is pending and the left button is held, shows the dragged size. For
            // example, a press at (10, 20) and a cursor at (35.5, 5) give "25.5 x 15 mm".
            if (m_View.InsertReportItem != null && e.Button == MouseButtons.Left)
            {
                m_lbStatus.Visible = true;
                var w = Math.Round(Math.Abs(m_View.CurrentMousPos.X - m_View.MousDownPos.X), 2);

                var h = Math.Round(Math.Abs(m_View.CurrentMousPos.Y - m_View.MousDownPos.Y), 2);

                m_lbStatus.Text = "         " + w + " x " + h + " mm";
                // Refresh repaints both labels at once, so they keep up with the cursor during a
                // drag.
                m_lbStatus.Refresh();
                m_lbStatusMousPos.Refresh();
            }
            else
            {
                // Outside an insert drag, shows the width and height of a single selected
                // ReportItem. Other selections leave the text unchanged.
                if (m_View.SelectedReportElements.Length == 1)
                {
                    var report = m_View.SelectedReportElements.FirstOrDefault() as ReportItem;

                    if (report != null)
                    {
                        var w = Math.Round(Math.Abs((float)report.Width), 2);

                        var h = Math.Round(Math.Abs((float)report.Height), 2);

                        m_lbStatus.Text = "         " + w + " x " + h + " mm";
                        m_lbStatus.Refresh();
                        m_lbStatusMousPos.Refresh();
                    }
                }
            }
        }
        #endregion

        #region #27048 Eigenschaften im Designer werden nicht korrekt angezeigt

        /// <summary>
        /// #27048 Eigenschaften im Designer werden nicht korrekt angezeigt
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">LayoutEventArgs</param>
        private void m_ToolStrip_Layout(object sender, LayoutEventArgs e)
        {
            // Detached while the margin is set, because changing the margin triggers another
            // layout of the same tool strip. With a control width of 1200, the right margin of the
            // Open button becomes 600 - 532 = 68. Widths up to 1064 give 0.
            m_ToolStrip.Layout -= m_ToolStrip_Layout;
            int mySpace = Width / 2 - 532 > 0 ? Width / 2 - 532 : 0;
            m_ToolStripButtonOpen.Margin = new Padding(0, 0, mySpace, 0);
            m_ToolStrip.Layout += m_ToolStrip_Layout;
        }
        #endregion

        #region Events

        private IContainer components;
        private SmartPartInfo smartPartInfo1;
        private ToolStrip m_ToolStrip;
        private ToolStripButton m_ToolStripButtonOpen;
        private ToolStripButton m_ToolStripButtonSave;
        private ToolStripButton m_ToolStripButtonPrint;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripButton m_ToolStripButtonCut;
        private ToolStripButton m_ToolStripButtonCopy;
        private ToolStripButton m_ToolStripButtonPaste;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton m_ToolStripButtonClose;
        private ToolStripButton m_ToolStripButtonUndo;
        private ToolStripButton m_ToolStripButtonRedo;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton m_ToolStripButtonExport;
        private ToolStripButton m_ToolStripButtonImport;
        private ToolStripButton m_ToolStripButtonSaveAs;
        private ToolStripButton m_ToolStripButtonNew;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton m_ToolStripButtonWertekontrolle;
        private ToolStripButton m_ToolStripButtonSeitenansicht;
        private ToolStripButton m_ToolStripButtonListbildGestalten;
        private ToolStripButton m_ToolStripButtonViewWithHelpLines;
        private ExtendedPanel extendedPanel1;
        private ToolStripButton m_ToolStripButtonLoeschen;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel m_panel1;
        private Label m_lbStatusMousPos;
        private Label m_lbStatus;
        private Label m_lbStatusScreen;
        private ExtendedTextBox m_tbZoom;
        /// <summary>
        /// The designer values below (range 10..400, value 400) are replaced in Init.
        /// </summary>
        private Slider m_Slider;
        private SmartPartInfoProvider infoProvider;

        /// <summary>
        /// Designer-style setup: creates all controls, suspends layout, sets properties and
        /// handlers, then resumes layout once at the end.
        /// </summary>
        private void InitializeComponent ()
        {
            this.components = new Container();
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.m_ToolStrip = new ToolStrip();
            this.m_ToolStripButtonSave = new ToolStripButton();
            this.m_ToolStripButtonSaveAs = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.m_ToolStripButtonExport = new ToolStripButton();
            this.m_ToolStripButtonImport = new ToolStripButton();
            this.m_ToolStripButtonOpen = new ToolStripButton();
            this.m_ToolStripButtonNew = new ToolStripButton();
            this.toolStripSeparator = new ToolStripSeparator();
            this.m_ToolStripButtonLoeschen = new ToolStripButton();
            this.m_ToolStripButtonCut = new ToolStripButton();
            this.m_ToolStripButtonCopy = new ToolStripButton();
            this.m_ToolStripButtonPaste = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.m_ToolStripButtonClose = new ToolStripButton();
            this.m_ToolStripButtonUndo = new ToolStripButton();
            this.m_ToolStripButtonRedo = new ToolStripButton();
            this.m_ToolStripButtonPrint = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.m_ToolStripButtonViewWithHelpLines = new ToolStripButton();
            this.m_ToolStripButtonListbildGestalten = new ToolStripButton();
            this.m_ToolStripButtonSeitenansicht = new ToolStripButton();
            this.m_ToolStripButtonWertekontrolle = new ToolStripButton();
            this.extendedPanel1 = new ExtendedPanel(this.components);
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.m_panel1 = new Panel();
            this.m_lbStatusMousPos = new Label();
            this.m_lbStatus = new Label();
            this.m_lbStatusScreen = new Label();
            this.m_tbZoom = new ExtendedTextBox();
            this.m_Slider = new Slider();
            // Layout is suspended on every container here, so the many property changes below
            // cause one layout pass instead of one each.
            this.m_ToolStrip.SuspendLayout();
            ((ISupportInitialize)this.extendedPanel1).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_panel1.SuspendLayout();
            this.SuspendLayout();

            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "DesignerControlView";
            // The only entry in infoProvider. GetSmartPartInfo answers from it.
            this.infoProvider.Items.Add(this.smartPartInfo1);

            this.m_ToolStrip.AutoSize = false;
            this.m_ToolStrip.GripMargin = new Padding(0);
            this.m_ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            // The order of this array sets the item indices that CreateToolItemPanel's index
            // refers to.
            this.m_ToolStrip.Items.AddRange(new ToolStripItem[] { this.m_ToolStripButtonSave, this.m_ToolStripButtonSaveAs, this.toolStripSeparator2, this.m_ToolStripButtonExport, this.m_ToolStripButtonImport, this.m_ToolStripButtonOpen, this.m_ToolStripButtonNew, this.toolStripSeparator, this.m_ToolStripButtonLoeschen, this.m_ToolStripButtonCut, this.m_ToolStripButtonCopy, this.m_ToolStripButtonPaste, this.toolStripSeparator1, this.m_ToolStripButtonClose, this.m_ToolStripButtonUndo, this.m_ToolStripButtonRedo, this.m_ToolStripButtonPrint, this.toolStripSeparator3, this.m_ToolStripButtonViewWithHelpLines, this.m_ToolStripButtonListbildGestalten, this.m_ToolStripButtonSeitenansicht, this.m_ToolStripButtonWertekontrolle });
            this.m_ToolStrip.Location = new Point(0, 0);
            this.m_ToolStrip.Name = "m_ToolStrip";
            this.m_ToolStrip.RenderMode = ToolStripRenderMode.Professional;
            this.m_ToolStrip.Size = new Size(723, 32);
            this.m_ToolStrip.TabIndex = 1;
            this.m_ToolStrip.Text = "m_ToolStrip";
            // The Layout handler recalculates the Open button's right margin on every tool strip
            // layout.
            this.m_ToolStrip.Layout += this.m_ToolStrip_Layout;

            this.m_ToolStripButtonSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonSave.Image = Resources.FI_Speichern_16x16;
            this.m_ToolStripButtonSave.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonSave.Name = "m_ToolStripButtonSave";
            this.m_ToolStripButtonSave.Size = new Size(23, 29);
            this.m_ToolStripButtonSave.Text = "Speichern";
            this.m_ToolStripButtonSave.Click += this.saveToolStripButton_Click;

            this.m_ToolStripButtonSaveAs.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonSaveAs.Image = Resources.FI_Speichern_Kopieren_16x16;
            this.m_ToolStripButtonSaveAs.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonSaveAs.Name = "m_ToolStripButtonSaveAs";
            this.m_ToolStripButtonSaveAs.Size = new Size(23, 29);
            this.m_ToolStripButtonSaveAs.Text = "Speichern unter";
            this.m_ToolStripButtonSaveAs.Click += this.m_ToolStripButtonSaveAs_Click;

            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 32);

            // 
            // m_ToolStripButtonExport
            // 
            this.m_ToolStripButtonExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonExport.Image = Resources.FI_Datei_exportieren_16x16;
            this.m_ToolStripButtonExport.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonExport.Name = "m_ToolStripButtonExport";
            this.m_ToolStripButtonExport.Size = new Size(23, 29);
            this.m_ToolStripButtonExport.Text = "Exportieren";
            this.m_ToolStripButtonExport.Click += this.ExportButton_Click;
            // 
            // m_ToolStripButtonImport
            // 
            this.m_ToolStripButtonImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonImport.Image = Resources.FI_Datei_importieren_16x16;
            this.m_ToolStripButtonImport.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonImport.Name = "m_ToolStripButtonImport";
            this.m_ToolStripButtonImport.Size = new Size(23, 29);
            this.m_ToolStripButtonImport.Text = "Importieren";
            this.m_ToolStripButtonImport.Click += this.ImportButton_Click;
            // 
            // m_ToolStripButtonOpen
            // 
            this.m_ToolStripButtonOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonOpen.Image = Resources.FI_Auswahldialog_Small;
            this.m_ToolStripButtonOpen.ImageTransparentColor = Color.Magenta;
            // This fixed right margin of 140 is replaced by m_ToolStrip_Layout as soon as the tool
            // strip is laid out.
            this.m_ToolStripButtonOpen.Margin = new Padding(0, 1, 140, 2);
            this.m_ToolStripButtonOpen.Name = "m_ToolStripButtonOpen";
            this.m_ToolStripButtonOpen.Size = new Size(23, 29);
            this.m_ToolStripButtonOpen.Text = "Verwaltung";
            this.m_ToolStripButtonOpen.Click += this.openToolStripButton_Click;

            this.m_ToolStripButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonNew.Image = Resources.SI_Datei_neu_16x16;
            this.m_ToolStripButtonNew.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonNew.Name = "m_ToolStripButtonNew";
            this.m_ToolStripButtonNew.Size = new Size(23, 29);
            this.m_ToolStripButtonNew.Text = "Neu";
            this.m_ToolStripButtonNew.Click += this.m_ToolStripButtonNew_Click;

            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new Size(6, 32);

            this.m_ToolStripButtonLoeschen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonLoeschen.Image = Resources.FI_Loeschen_16x16;
            this.m_ToolStripButtonLoeschen.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonLoeschen.Name = "m_ToolStripButtonLoeschen";
            this.m_ToolStripButtonLoeschen.Size = new Size(23, 29);
            this.m_ToolStripButtonLoeschen.Text = "L\u202Böschen";
            this.m_ToolStripButtonLoeschen.Click += this.ToolStripButtonLoeschen_Click;

            this.m_ToolStripButtonCut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // Cut, copy, paste, undo and redo start disabled. UpdateToolbarStatus enables them
            // once a report is loaded.
            this.m_ToolStripButtonCut.Enabled = false;
            this.m_ToolStripButtonCut.Image = Resources.FI_Ausschneiden_16x16;
            this.m_ToolStripButtonCut.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonCut.Name = "m_ToolStripButtonCut";
            this.m_ToolStripButtonCut.Size = new Size(23, 29);
            this.m_ToolStripButtonCut.Text = "Ausschneiden";
            this.m_ToolStripButtonCut.Click += this.cutToolStripButton_Click;

            this.m_ToolStripButtonCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonCopy.Enabled = false;
            this.m_ToolStripButtonCopy.Image = Resources.FI_Kopieren_16x16;
            this.m_ToolStripButtonCopy.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonCopy.Name = "m_ToolStripButtonCopy";
            this.m_ToolStripButtonCopy.Size = new Size(23, 29);
            this.m_ToolStripButtonCopy.Text = "&Kopieren";
            this.m_ToolStripButtonCopy.Click += this.copyToolStripButton_Click;

            this.m_ToolStripButtonPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonPaste.Enabled = false;
            this.m_ToolStripButtonPaste.Image = Resources.FI_Einfuegen_16x16;
            this.m_ToolStripButtonPaste.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonPaste.Name = "m_ToolStripButtonPaste";
            this.m_ToolStripButtonPaste.Size = new Size(23, 29);
            this.m_ToolStripButtonPaste.Text = "&Einfügen";
            this.m_ToolStripButtonPaste.Click += this.pasteToolStripButton_Click;

            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 32);

            this.m_ToolStripButtonClose.Alignment = ToolStripItemAlignment.Right;
            this.m_ToolStripButtonClose.AutoSize = false;
            this.m_ToolStripButtonClose.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.m_ToolStripButtonClose.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonClose.Name = "m_ToolStripButtonClose";
            this.m_ToolStripButtonClose.Size = new Size(62, 22);
            this.m_ToolStripButtonClose.Text = "Schließen";
            // The Close button starts hidden. The code shown here never makes it visible.
            this.m_ToolStripButtonClose.Visible = false;
            this.m_ToolStripButtonClose.Click += this.m_ToolStripButtonClose_Click;

            this.m_ToolStripButtonUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonUndo.Enabled = false;
            this.m_ToolStripButtonUndo.Image = Resources.FI_Rueckgaengig_16x16;
            this.m_ToolStripButtonUndo.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonUndo.Name = "m_ToolStripButtonUndo";
            this.m_ToolStripButtonUndo.Size = new Size(23, 29);
            this.m_ToolStripButtonUndo.Text = "Rückgängig";
            this.m_ToolStripButtonUndo.Click += this.undoToolStripButton_Click;

            this.m_ToolStripButtonRedo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonRedo.Enabled = false;
            this.m_ToolStripButtonRedo.Image = Resources.FI_Wiederherstellen_16x16;
            this.m_ToolStripButtonRedo.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonRedo.Name = "m_ToolStripButtonRedo";
            this.m_ToolStripButtonRedo.Size = new Size(23, 29);
            this.m_ToolStripButtonRedo.Text = "Wiederherstellen";
            this.m_ToolStripButtonRedo.Click += this.redoToolStripButton_Click;

            this.m_ToolStripButtonPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonPrint.Image = Resources.FI_Drucken_16x16;
            this.m_ToolStripButtonPrint.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonPrint.Name = "m_ToolStripButtonPrint";
            this.m_ToolStripButtonPrint.Size = new Size(23, 29);
            this.m_ToolStripButtonPrint.Text = "&Print";
            // The Print button is hidden and its click handler does nothing.
            this.m_ToolStripButtonPrint.Visible = false;
            this.m_ToolStripButtonPrint.Click += this.printToolStripButton_Click;

            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 32);

            // CheckOnClick makes the button show the help-line state. The click handler toggles
            // the view's flag in step with it.
            this.m_ToolStripButtonViewWithHelpLines.CheckOnClick = true;
            this.m_ToolStripButtonViewWithHelpLines.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonViewWithHelpLines.Image = Resources.FI_Raster_16x16;
            this.m_ToolStripButtonViewWithHelpLines.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonViewWithHelpLines.Name = "m_ToolStripButtonViewWithHelpLines";
            this.m_ToolStripButtonViewWithHelpLines.Size = new Size(23, 29);
            this.m_ToolStripButtonViewWithHelpLines.Text = "Ansicht mit Linien";
            this.m_ToolStripButtonViewWithHelpLines.Click += this.m_ToolStripButtonViewWithHelpLines_Click;

            this.m_ToolStripButtonListbildGestalten.Alignment = ToolStripItemAlignment.Right;
            this.m_ToolStripButtonListbildGestalten.CheckOnClick = true;
            this.m_ToolStripButtonListbildGestalten.Image = Resources.SLI_Vorwaerts_16x16;
            this.m_ToolStripButtonListbildGestalten.ImageAlign = ContentAlignment.MiddleLeft;
            this.m_ToolStripButtonListbildGestalten.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonListbildGestalten.Name = "m_ToolStripButtonListbildGestalten";
            this.m_ToolStripButtonListbildGestalten.Size = new Size(116, 29);
            this.m_ToolStripButtonListbildGestalten.Text = "Listbild gestalten";
            this.m_ToolStripButtonListbildGestalten.TextAlign = ContentAlignment.MiddleRight;
            this.m_ToolStripButtonListbildGestalten.Click += this.m_ToolStripButtonListbildGestalten_Click;

            this.m_ToolStripButtonSeitenansicht.Alignment = ToolStripItemAlignment.Right;
            this.m_ToolStripButtonSeitenansicht.Image = Resources.SLI_Vorwaerts_16x16;
            this.m_ToolStripButtonSeitenansicht.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonSeitenansicht.Name = "m_ToolStripButtonSeitenansicht";
            this.m_ToolStripButtonSeitenansicht.Size = new Size(97, 20);
            this.m_ToolStripButtonSeitenansicht.Text = "Seitenansicht";
            this.m_ToolStripButtonSeitenansicht.TextAlign = ContentAlignment.MiddleRight;
            this.m_ToolStripButtonSeitenansicht.Click += this.m_ToolStripButtonSeitenansicht_Click;

            this.m_ToolStripButtonWertekontrolle.Alignment = ToolStripItemAlignment.Right;
            this.m_ToolStripButtonWertekontrolle.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.m_ToolStripButtonWertekontrolle.ImageTransparentColor = Color.Magenta;
            this.m_ToolStripButtonWertekontrolle.Name = "m_ToolStripButtonWertekontrolle";
            this.m_ToolStripButtonWertekontrolle.Size = new Size(94, 19);
            this.m_ToolStripButtonWertekontrolle.Text = "Zurück zur Liste";
            this.m_ToolStripButtonWertekontrolle.Click += this.m_ToolStripButtonWertekontrolle_Click;

            this.extendedPanel1.BackColor = Color.FromArgb(190, 190, 190);
            this.extendedPanel1.Dock = DockStyle.Fill;
            this.extendedPanel1.Location = new Point(3, 3);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.Size = new Size(717, 438);
            this.extendedPanel1.TabIndex = 2;
            // Mouse moves over the surrounding panel also update the position labels.
            this.extendedPanel1.MouseMove += this.mView_MouseMove;

            // The table has one column that fills the width. Row 0 fills the height and row 1
            // holds the 26-pixel status strip.
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.extendedPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_panel1, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 32);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Size = new Size(723, 470);
            this.tableLayoutPanel1.TabIndex = 3;

            this.m_panel1.BackColor = Color.FromArgb(224, 224, 224);
            // Right docking is applied starting from the control added last. m_Slider therefore
            // ends up at the far right, followed to its left by m_tbZoom, m_lbStatusScreen,
            // m_lbStatus and m_lbStatusMousPos.
            this.m_panel1.Controls.Add(this.m_lbStatusMousPos);
            this.m_panel1.Controls.Add(this.m_lbStatus);
            this.m_panel1.Controls.Add(this.m_lbStatusScreen);
            this.m_panel1.Controls.Add(this.m_tbZoom);
            this.m_panel1.Controls.Add(this.m_Slider);
            this.m_panel1.Dock = DockStyle.Fill;
            this.m_panel1.Location = new Point(3, 447);
            this.m_panel1.Name = "m_panel1";
            this.m_panel1.Size = new Size(717, 20);
            this.m_panel1.TabIndex = 3;

            this.m_lbStatusMousPos.AutoSize = true;
            this.m_lbStatusMousPos.BackColor = SystemColors.ControlLight;
            this.m_lbStatusMousPos.Dock = DockStyle.Right;
            this.m_lbStatusMousPos.Image = Resources.MousCrose;
            this.m_lbStatusMousPos.ImageAlign = ContentAlignment.MiddleLeft;
            this.m_lbStatusMousPos.Location = new Point(452, 0);
            this.m_lbStatusMousPos.Margin = new Padding(20, 3, 0, 3);
            this.m_lbStatusMousPos.Name = "m_lbStatusMousPos";
            this.m_lbStatusMousPos.Size = new Size(22, 13);
            this.m_lbStatusMousPos.TabIndex = 15;
            this.m_lbStatusMousPos.Text = "     ";
            this.m_lbStatusMousPos.TextAlign = ContentAlignment.MiddleLeft;

            this.m_lbStatus.AutoSize = true;
            this.m_lbStatus.BackColor = SystemColors.ControlLight;
            this.m_lbStatus.Dock = DockStyle.Right;
            this.m_lbStatus.Image = Resources.FI_Position_16x16;
            this.m_lbStatus.ImageAlign = ContentAlignment.MiddleLeft;
            this.m_lbStatus.Location = new Point(474, 0);
            this.m_lbStatus.Margin = new Padding(20, 3, 0, 3);
            this.m_lbStatus.Name = "m_lbStatus";
            this.m_lbStatus.Size = new Size(22, 13);
            this.m_lbStatus.TabIndex = 14;
            this.m_lbStatus.Text = "     ";
            this.m_lbStatus.TextAlign = ContentAlignment.MiddleLeft;

            this.m_lbStatusScreen.AutoSize = true;
            this.m_lbStatusScreen.BackColor = SystemColors.ControlLight;
            this.m_lbStatusScreen.Dock = DockStyle.Right;
            this.m_lbStatusScreen.Image = Resources.SI_PC_16x16;
            this.m_lbStatusScreen.ImageAlign = ContentAlignment.MiddleLeft;
            this.m_lbStatusScreen.Location = new Point(496, 0);
            this.m_lbStatusScreen.Margin = new Padding(20, 3, 0, 3);
            this.m_lbStatusScreen.Name = "m_lbStatusScreen";
            this.m_lbStatusScreen.Size = new Size(37, 13);
            this.m_lbStatusScreen.TabIndex = 12;
            this.m_lbStatusScreen.Text = "          ";
            this.m_lbStatusScreen.TextAlign = ContentAlignment.MiddleLeft;
            this.m_lbStatusScreen.Visible = false;

            this.m_tbZoom.Caption = "";
            this.m_tbZoom.CaptionAlign = CaptionAlignment.TopLeft;
            this.m_tbZoom.CaptionPaddingX = 0;
            this.m_tbZoom.CaptionPaddingY = 0;
            this.m_tbZoom.Dock = DockStyle.Right;
            // Only digits and '%' can be typed, and MaxLength is 4. Convert.ToInt32 in
            // TextboxZoom_TextChanged therefore only sees up to four digits.
            this.m_tbZoom.InputChars = "0123456789%";
            this.m_tbZoom.Location = new Point(533, 0);
            this.m_tbZoom.MaxLength = 4;
            this.m_tbZoom.Name = "m_tbZoom";
            this.m_tbZoom.Size = new Size(34, 22);
            this.m_tbZoom.TabIndex = 8;
            this.m_tbZoom.TextAlign = Alignment.Right;
            this.m_tbZoom.TextChanged += this.TextboxZoom_TextChanged;
            this.m_tbZoom.Leave += this.TextBoxZoom_Leave;

            this.m_Slider.Dock = DockStyle.Right;
            this.m_Slider.Location = new Point(567, 0);
            // Designer range and value. Init overrides them with 10..200 and 100.
            this.m_Slider.Maximum = 400F;
            this.m_Slider.Minimum = 10F;
            this.m_Slider.Name = "m_Slider";
            this.m_Slider.Position = 118;
            this.m_Slider.Size = new Size(150, 20);
            this.m_Slider.TabIndex = 7;
            this.m_Slider.Text = "slider1";
            this.m_Slider.Value = 400F;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            // The tool strip is added last, so it is docked first. The table then fills the space
            // left below it.
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_ToolStrip);
            this.Name = "DesignerControlView";
            this.Size = new Size(723, 502);
            // Form1_Load loads an empty report if none is set, subscribes to the controller and
            // builds the context menu.
            this.Load += this.Form1_Load;
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
            ((ISupportInitialize)this.extendedPanel1).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.m_panel1.ResumeLayout(false);
            this.m_panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
