/*
 * Lists help state link refs whose parent help link ref has no help link, or one that
 * Helpers.FindHelpLink cannot find in the HelpManager, and lets the user delete them. On Load the
 * handler combo box is filled, the grid is built from the model, stored settings are restored and
 * the delete link is shown or hidden. Changing the combo box selection rebuilds the grid with that
 * filter. Deleting removes help link refs, and any help infos left empty, from the model, sets
 * Modified and rebuilds the grid. Every close saves window and grid settings.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal partial class DeadHelpStateLinkRefsForm : Form
    {
        #region Private Field

        /// <summary>
        /// Gives access to the HelpManager and its data handlers. Load dereferences it, so it must
        /// be set before the form is shown.
        /// </summary>
        private HelpDataIssues helpDataIssues;
        /// <summary>
        /// Handler key to preselect in the combo box. It is compared with the item text, so it must
        /// equal a handler Key exactly.
        /// </summary>
        private string initialHelpDataHandlerKey;
        #endregion

        #region Construktor/Destruktors

        /// <summary>
        /// Stores all four dependencies before InitializeComponent runs, then applies the resource
        /// texts and grid colors.
        /// </summary>
        public DeadHelpStateLinkRefsForm(HelpDataIssues helpDataIssues, UIWorkItem workItem, Control topControl, Control helpControl)
        {
            this.helpDataIssues = helpDataIssues;
            this.WorkItem = workItem;
            this.TopControl = topControl;
            this.HelpControl = helpControl;

            //
            //The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.InitializeComponent();

            this.InitConstructor();
        }

        /// <summary>
        /// Leaves helpDataIssues null, so the caller must assign HelpDataIssues before the form
        /// loads.
        /// </summary>
        public DeadHelpStateLinkRefsForm()
        {
            //
            //The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.InitializeComponent();

            this.InitConstructor();
        }

        /// <summary>
        /// The designer leaves every caption empty, so all visible texts come from resources here.
        /// UseDefaultColors is switched off so that the custom alternate-row and selection colors
        /// take effect. The alternate-row color matches the header panel background set in the
        /// designer.
        /// </summary>
        private void InitConstructor()
        {
            this.buttonClose.Text = Properties.Resources.CloseButton;
            this.linkLabelDeleteHelpLinkRef.Text = Properties.Resources.DeleteHelpStateLinkRefs;

            this.Text = Properties.Resources.HrdDeadHelpStateLinkRefs;
            this.label1.Text = Properties.Resources.HelpDataHandler;
            this.labelHelpStateLinkRefs.Text = Properties.Resources.HelpStateLinkRefs;
            this.toolStripMenuItemDeleteHelpStateLinkRef.Text = Properties.Resources.DeleteHelpStateLinkRef;
            this.extendedGridHelpStateLinkRefs.NoDataPrompt = Properties.Resources.NoDeadHelpStateLinkRefsFound;

            this.extendedGridHelpStateLinkRefs.UseDefaultColors = false;
            this.extendedGridHelpStateLinkRefs.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            this.extendedGridHelpStateLinkRefs.SelectionBackColor = Color.FromArgb(165, 200, 130);
        }
        #endregion

        #region Properties
        public HelpDataIssues HelpDataIssues
        {
            get
            {
                return this.helpDataIssues;
            }
            set
            {
                this.helpDataIssues = value;
            }
        }

        public string InitialHelpDataHandlerKey
        {
            get
            {
                return this.initialHelpDataHandlerKey;
            }
            set
            {
                this.initialHelpDataHandlerKey = value;
            }
        }

        /// <summary>
        /// Set to true only after a deletion has removed at least one help link ref, and never
        /// reset. The caller can read it after the form closes to tell whether the model changed.
        /// </summary>
        public bool Modified { get; private set; }

        public UIWorkItem WorkItem { get; set; }

        public Control TopControl { get; set; }

        public Control HelpControl { get; set; }
        #endregion

        #region Eventhandler

        /// <summary>
        /// The combo box is filled first because the grid filter reads its text. Selecting an item
        /// there already raises SelectedIndexChanged and builds the grid once; the following call
        /// builds it again. Settings are loaded after the grid has its columns. Link visibility is
        /// decided last, once a selection may exist.
        /// </summary>
        private void DeadHelpStateLinkRefsFormLoad(object sender, EventArgs e)
        {
            this.InitHelpDataHandlerComboBox();
            this.InitExtendedGridHelpStateLinkRefs();
            this.LoadSettings();
            this.EnableOrDisableLinkLabels();
        }

        /// <summary>
        /// Runs however the form closes, so settings are saved every time.
        /// </summary>
        private void DeadHelpStateLinkRefsFormFormClosed(object sender, FormClosedEventArgs e)
        {
            this.SaveSettings();
        }

        /// <summary>
        /// Close raises FormClosed, which saves the settings.
        /// </summary>
        private void ButtonCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The delete link and its icon follow the selection: they are visible only while rows are
        /// selected.
        /// </summary>
        private void ExtendedGridHelpStateLinkRefsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.EnableOrDisableLinkLabels();
        }

        /// <summary>
        /// Also fires while InitHelpDataHandlerComboBox sets the initial selection.
        /// </summary>
        private void ComboBoxHelpDataHandlersSelectedIndexChanged(object sender, EventArgs e)
        {
            this.InitExtendedGridHelpStateLinkRefs();
        }

        /// <summary>
        /// The context menu and the link label share the same deletion path.
        /// </summary>
        private void ToolStripMenuItemDeleteHelpLinkRefClick(object sender, EventArgs e)
        {
            this.DeleteSelectedHelpStateLinkRefs();
        }

        private void LinkLabelDeleteHelpStateLinkRefLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.DeleteSelectedHelpStateLinkRefs();
        }
        #endregion

        #region private Methoden

        /// <summary>
        /// Item 0 is the All entry, followed by each handler key in the order the HelpManager
        /// returns them.
        /// </summary>
        private void InitHelpDataHandlerComboBox()
        {
            // All
            this.comboBoxHelpDataHandlers.Items.Add(Properties.Resources.All);

            // HelpDataHandlers
            foreach (IHelpDataHandler hdh in this.helpDataIssues.HelpManager.HelpDataHandlers)
            {
                this.comboBoxHelpDataHandlers.Items.Add(hdh.Key);
            }
            
            // With no initial key, index 0 (All) is selected, which raises SelectedIndexChanged.
            if (string.IsNullOrEmpty(this.initialHelpDataHandlerKey))
            {
                // Set combobox text to
                this.comboBoxHelpDataHandlers.SelectedIndex = 0;
            }
            else
            {
                // set combobox text to last value because of the events
                foreach (var o in this.comboBoxHelpDataHandlers.Items)
                {
                    // The loop does not stop at the first match. If no item matches, nothing is
                    // selected.
                    if (o.ToString() == this.initialHelpDataHandlerKey)
                    {
                        // On a DropDownList, setting Text selects the item with that text and
                        // raises SelectedIndexChanged.
                        this.comboBoxHelpDataHandlers.Text = this.initialHelpDataHandlerKey ;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole table on each call. The dead test looks at the parent help link ref,
        /// so every state link ref under a dead help link ref gets its own row. Example: a help
        /// link ref with three state link refs and a missing help link yields three rows.
        /// </summary>
        private void InitExtendedGridHelpStateLinkRefs()
        {
            // Detaches the previous DataSet before the new one is built.
            this.extendedGridHelpStateLinkRefs.DataSource = null;

            this.extendedGridHelpStateLinkRefs.BeginUpdate();

            // create datatable
            var ds = new DataSet { Locale = CultureInfo.InvariantCulture };
            var dt = new DataTable { Locale = CultureInfo.InvariantCulture };
            // Column names come from resource strings. DeleteSelectedHelpStateLinkRefs and the
            // GetColumn calls below use the same strings to find these columns, so they must stay
            // in sync.
            dt.Columns.Add(Properties.Resources.HelpStateKey);
            dt.Columns.Add(Properties.Resources.StateKey);
            dt.Columns.Add(Properties.Resources.StateValue);
            // Active is typed bool. The four object columns are typed object so that they can hold
            // model references; columns added without a type are string columns.
            dt.Columns.Add(Properties.Resources.Active, typeof(bool));
            dt.Columns.Add(Properties.Resources.StateLinkRefObject, typeof(object));
            dt.Columns.Add(Properties.Resources.HelpLinkRefObject, typeof(object));
            dt.Columns.Add(Properties.Resources.HelpStateObject, typeof(object));
            dt.Columns.Add(Properties.Resources.HelpInfoObject, typeof(object));
            dt.Columns.Add(Properties.Resources.DataHandler);

            // Iterate through HelpDataHandlers
            foreach (IHelpDataHandler hdh in this.helpDataIssues.HelpManager.HelpDataHandlers)
            {
                // The All entry matches every handler; any other text matches only the handler
                // with that exact key.
                if (this.comboBoxHelpDataHandlers.Text == Properties.Resources.All || this.comboBoxHelpDataHandlers.Text == hdh.Key)
                {
                    // Iterate through HelpInfos
                    foreach (var helpInfo in hdh.HelpInfos)
                    {
                        // Iterate through HelpLinkRefs
                        foreach (var helpLinkRef in helpInfo.Value.HelpLinkRefs)
                        {
                            // A help link ref with a null HelpStateLinkRefs collection adds no
                            // rows, even when its help link is dead.
                            if (helpLinkRef.HelpStateLinkRefs != null)
                            {
                                // Iterate through HelpStateLinkRefs
                                foreach (IHelpStateLinkRef helpStateLinkRef in helpLinkRef.HelpStateLinkRefs)
                                {
                                    // Dead?
                                    if (helpLinkRef.HelpLink == null || !Helpers.FindHelpLink(helpLinkRef.HelpLink, this.helpDataIssues.HelpManager))
                                    {
                                        // Neue Zeile
                                        dt.Rows.Add(helpStateLinkRef.HelpState.Key,
                                                    helpStateLinkRef.HelpState.StateKey,
                                                    helpStateLinkRef.HelpStateValue, 
                                                    helpStateLinkRef.IsHelpStateActive,
                                                    helpStateLinkRef,
                                                    helpLinkRef,
                                                    helpStateLinkRef.HelpState,
                                                    helpInfo.Value,
                                                    hdh.Key);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Add datatable to dataset
            ds.Tables.Add(dt);

            // set datasource
            this.extendedGridHelpStateLinkRefs.DataSource = ds;

            // set GridColumn-Properties
            this.extendedGridHelpStateLinkRefs.AddSortedColumns(0, new string[] { Properties.Resources.HelpStateKey });
            // Columns are addressed by band 0 and by caption.
            this.extendedGridHelpStateLinkRefs.GetColumn(0, Properties.Resources.StateValue).Width = 300;
            // The hidden object columns carry the model references for each row. Deleting
            // rows reads them back from the bound DataRowView, so they must stay in the table even
            // though they are not shown.
            this.extendedGridHelpStateLinkRefs.GetColumn(0, Properties.Resources.StateLinkRefObject).Visible = false;
            this.extendedGridHelpStateLinkRefs.GetColumn(0, Properties.Resources.HelpLinkRefObject).Visible = false;
            this.extendedGridHelpStateLinkRefs.GetColumn(0, Properties.Resources.HelpStateObject).Visible = false;
            this.extendedGridHelpStateLinkRefs.GetColumn(0, Properties.Resources.HelpInfoObject).Visible = false;

            // Select and activate first row
            var rows = this.extendedGridHelpStateLinkRefs.GetRows();
            // With no rows, nothing is selected and the grid shows its NoDataPrompt.
            if (rows.Count > 0)
            {
                rows[0].Selected = true;
                rows[0].Activate();
                this.extendedGridHelpStateLinkRefs.ScrollGridRowIntoView(rows[0]);
            }

            // Selection and scrolling are done inside the update block, before EndUpdate.
            this.extendedGridHelpStateLinkRefs.EndUpdate();

            // Update GroupBox-Label
            this.labelHelpStateLinkRefs.Text = dt.Rows.Count.ToString(CultureInfo.InvariantCulture) + Properties.Resources.DeadHelpStateLinkRefsFound;
        }

        /// <summary>
        /// Each selected data row removes its whole help link ref from the help info. That also
        /// removes the rows of sibling state link refs under the same help link ref.
        /// </summary>
        private void DeleteSelectedHelpStateLinkRefs()
        {
            // Tracks whether anything was removed, so that the grid is rebuilt only when needed.
            bool modified = false;

            // delete selected items
            if (extendedGridHelpStateLinkRefs.Selection != null && extendedGridHelpStateLinkRefs.Selection.Rows.Count > 0)
            {
                foreach (GridRow row in extendedGridHelpStateLinkRefs.Selection.Rows)
                {
                    // Skips rows that are not data rows, such as group-by rows.
                    if (row.IsDataRow)
                    {
                        // DataRowView of item
                        var drv = (DataRowView)row.BindedObject;
                        // Reads the model objects back from the hidden object columns of the bound
                        // row.
                        var helpInfo = (IHelpInfo)drv.Row[Properties.Resources.HelpInfoObject];
                        var helpLinkRef = (IHelpLinkRef)drv.Row[Properties.Resources.HelpLinkRefObject];

                        // somewhat fail save
                        if (helpInfo != null && helpLinkRef != null && helpInfo.HelpLinkRefs.Contains(helpLinkRef))
                        {
                            // HelpLinkRef löschen
                            helpInfo.RemoveHelpLinkRef(helpLinkRef);
                            // Sibling rows sharing this helpLinkRef are skipped by the Contains
                            // check above, provided the removal took it out of HelpLinkRefs.
                            modified = true;

                            // Only HelpLinkRef deleted? then also delete HelpInfo
                            if (helpInfo.HelpLinkRefs.Count == 0)
                            {
                                // The key was stored from hdh.Key when the row was built. The
                                // handler is looked up again by that key in order to remove the
                                // empty help info.
                                string dataHandlerKey = drv.Row[Properties.Resources.DataHandler] as string;
                                if (!string.IsNullOrEmpty(dataHandlerKey))
                                {
                                    IHelpDataHandler helpDataHandler = this.helpDataIssues.HelpManager.GetHelpDataHandler(dataHandlerKey);
                                    if (helpDataHandler != null)
                                    {
                                        helpDataHandler.RemoveHelpInfo(helpInfo);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // update grid
            if (modified)
            {
                // The rebuild runs the dead-link test again, so removed entries disappear and the
                // row count label is updated.
                Modified = true;
                this.InitExtendedGridHelpStateLinkRefs();
            }
        }

        private void EnableOrDisableLinkLabels()
        {
            // The delete link and its icon are hidden before any data is bound and whenever no
            // rows are selected.
            if (this.extendedGridHelpStateLinkRefs.DataSource == null || this.extendedGridHelpStateLinkRefs.Selection.Rows.Count == 0)
            {
                this.linkLabelDeleteHelpLinkRef.Hide();
                this.pictureBoxDeleteHelpLinkRef.Hide();
            }
            else
            {
                this.linkLabelDeleteHelpLinkRef.Show();
                this.pictureBoxDeleteHelpLinkRef.Show();
            }
        }

        /// <summary>
        /// A Revision of 0 is treated as "no stored position": Location and WindowState are then
        /// left alone and CenterParent applies. Switching to Manual makes the restored Location
        /// take precedence. Size is always applied.
        /// </summary>
        private void LoadSettings()
        {
            // Settings laden
            var settings = new DeadHelpStateLinkRefsFormSettings();
            settings.Load();

            // Größe und Position wiederherstellen
            if (settings.Revision != 0)
            {
                this.Location = settings.Location;
                this.StartPosition = FormStartPosition.Manual;
                this.WindowState = settings.WindowState;
            }
            this.Size = settings.Size;

            // Grids settings
            if (settings.GridHelpStateLinkRefs != null)
            {
                this.extendedGridHelpStateLinkRefs.LoadSettings(this.extendedGridHelpStateLinkRefs, settings.GridHelpStateLinkRefs);
            }
        }

        /// <summary>
        /// Captures the current location, size, window state and grid layout. Revision is not set
        /// here.
        /// </summary>
        private void SaveSettings()
        {
            // Settings-Objekt anlegen
            var settings = new DeadHelpStateLinkRefsFormSettings();
            settings.Location = this.Location;
            settings.Size = this.Size;
            settings.WindowState = this.WindowState;

            // Settings for Grids
            settings.GridHelpStateLinkRefs = this.extendedGridHelpStateLinkRefs.SaveSettings(this.extendedGridHelpStateLinkRefs) as GridSettings;

            // Settings speichern
            settings.Save();
        }
        #endregion
    }
}
