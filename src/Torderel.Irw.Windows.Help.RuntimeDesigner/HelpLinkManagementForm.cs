/*
 * Lists the help links of a help manager, filtered by help data handler, and lets the user edit,
 * add and delete them, together with the link references and state link references that point at
 * the selected link. The handler combo box drives the top grid. Selecting one row there fills a
 * property grid and rebuilds the two lower grids by scanning every handler's help infos for
 * matching keys. Each grid row carries its domain object in a hidden column, so edits, deletions
 * and reselection act on those instances and then rebuild only the affected grid from the help
 * manager. helpDataIssues must be set before Load, any change sets Modified, and window, grid and
 * splitter layout is restored at Load and saved on close.
 */
namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Torderel.Framework;

    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Help;
    using System.Globalization;
    using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;

    /// <summary>
    /// Dies ist das Hilfelink-Management-Fenster des IRW-Hilfe-Runtime-Designers.
    /// </summary>
    internal class HelpLinkManagementForm : Form
    {
        /// <summary>
        /// The control whose help settings are being edited; it is handed unchanged to
        /// CreateNewHelpLink together with topControl when a new help link is added.
        /// </summary>
        private Control helpControl;

        /// <summary>
        /// Source of every grid row: its HelpManager supplies the handlers, links and infos, and it
        /// creates new help links. It must be non-null before Load, because
        /// InitHelpDataHandlerComboBox dereferences its HelpManager without a check.
        /// </summary>
        private HelpDataIssues helpDataIssues;

        /// <summary>
        /// Handler key to preselect in the handler combo box. It is read only in
        /// InitHelpDataHandlerComboBox, which runs once from Load, so a value set after the form
        /// has loaded has no effect.
        /// </summary>
        private string initialHelpDataHandlerKey;

        /// <summary>
        /// Top-level control passed with helpControl to CreateNewHelpLink; nothing else in this
        /// class reads it.
        /// </summary>
        private Control topControl;

        /// <summary>
        /// Container created first in InitializeComponent; both context menu strips are registered
        /// with it, and Dispose releases it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Controls created in InitializeComponent. Three ExtendedGrid instances show links, link
        /// references and state link references, each beside a PropertyGrid in its own
        /// SplitContainer, with a header panel of labels and action links above.
        /// </summary>
        private SplitContainer splitContainer1;
        private Button buttonClose;
        private SplitContainer splitContainerHorizOne;
        private SplitContainer splitContainer5;
        private ComboBox comboBoxHelpDataHandlers;
        private Label label1;
        private SplitContainer splitContainer3;
        private SplitContainer splitContainerVerticTwo;
        private SplitContainer splitContainerVerticOne;
        private ExtendedGrid extendedGridHelpLinks;
        private ExtendedGrid extendedGridHelpLinkRefs;
        private PropertyGrid propertyGridHelpLink;
        private PropertyGrid propertyGridHelpLinkRef;
        private ContextMenuStrip contextMenuStripHelpLinks;
        private ContextMenuStrip contextMenuStripHelpLinkRefs;
        private Label labelHelpLinks;
        private Label labelHelpLinkRefs;
        private PictureBox pictureBoxAddNewHelpLink;
        private LinkLabel linkLabelAddNewHelpLink;
        private PictureBox pictureBoxDeleteHelpLink;
        private LinkLabel linkLabelDeleteHelpLink;
        private PictureBox pictureBoxDeleteHelpLinkRef;
        private LinkLabel linkLabelDeleteHelpLinkRef;
        private ToolStripMenuItem toolStripMenuItemDeleteHelpLink;
        private ToolStripMenuItem toolStripMenuItemDeleteHelpLinkRef;
        private ComboBox comboBoxHelpLinkType;
        private PictureBox pictureBoxBrowse;
        private LinkLabel linkLabelBrowse;
        private SplitContainer splitContainerHorizTwo;
        private SplitContainer splitContainer8;
        private PictureBox pictureBoxDeleteHelpStateLinkRefs;
        private LinkLabel linkLabelDeleteHelpStateLinkRefs;
        private Label labelHelpStateLinkRefs;
        private SplitContainer splitContainer9;
        private ExtendedGrid extendedGridHelpStateLinkRefs;
        private PropertyGrid propertyGridHelpStateLinkRef;

        /// <summary>
        /// Erzeugt das Hilfelink-Management-Fenster.
        /// </summary>
        public HelpLinkManagementForm(HelpDataIssues helpDataIssues, UIWorkItem workItem, Control topControl, Control helpControl)
        {
            // These fields are only stored here. They are first read when the Load event runs,
            // which happens after construction has finished.
            this.helpDataIssues = helpDataIssues;
            this.WorkItem = workItem;
            this.topControl = topControl;
            this.helpControl = helpControl;
            // InitializeComponent creates every control, so it must run before InitConstructor,
            // which writes texts and colors into those controls and would otherwise meet null
            // fields.
            this.InitializeComponent();
            this.InitConstructor();
        }

        /// <summary>
        /// Erzeugt das Hilfelink-Management-Fenster.
        /// </summary>
        public HelpLinkManagementForm()
        {
            // This constructor leaves helpDataIssues, topControl and helpControl null.
            // HelpDataIssues must therefore be set through its property before the form is shown,
            // or Load throws when it reads the help manager.
            this.InitializeComponent();
            this.InitConstructor();
        }

        /// <summary>
        /// Weisst Konstruktionselementen von dieser Form die lokalisierten Ressourcentexte zu.
        /// </summary>
        private void InitConstructor()
        {
            // All visible texts come from the localized resources here. InitializeComponent leaves
            // the labels and link labels empty with zero size and AutoSize on, so they take their
            // size from these texts.
            linkLabelAddNewHelpLink.Text = Resources.AddNewHelpLink;
            linkLabelBrowse.Text = Resources.Browse;
            buttonClose.Text = Resources.CloseButton;
            linkLabelDeleteHelpLinkRef.Text = Resources.DeleteHelpLinkRefs;
            linkLabelDeleteHelpLink.Text = Resources.DeleteHelpLinks;
            linkLabelDeleteHelpStateLinkRefs.Text = Resources.DeleteHelpStateLinkRefs;
            // The window caption is also set from resources, after InitializeComponent, so it
            // replaces anything set there.
            this.Text = Resources.RtdManageHelpLinks;
            labelHelpLinkRefs.Text = Resources.HelpLinkRefs;
            label1.Text = Resources.HelpDataHandler;
            labelHelpLinks.Text = Resources.HelpLinks;
            labelHelpStateLinkRefs.Text = Resources.HelpStateLinkRefs;
            toolStripMenuItemDeleteHelpLink.Text = Resources.DeleteHelpLink;
            toolStripMenuItemDeleteHelpLinkRef.Text = Resources.DeleteHelpLinkRef;
            // NoDataPrompt is set per grid so an empty grid shows its own resource text instead of
            // a blank area.
            extendedGridHelpLinks.NoDataPrompt = Resources.NoHelpLinksAvailable;
            extendedGridHelpLinkRefs.NoDataPrompt = Resources.NoHelpLinkRefsAvailable;
            extendedGridHelpStateLinkRefs.NoDataPrompt = Resources.NoHelpStateLinkRefsAvailable;

            // Each of the three grids gets UseDefaultColors cleared and the same two color values.
            // The alternate-row value equals the back color InitializeComponent gives the header
            // panels and combo boxes, and the selection value equals the property grids'
            // LineColor.
            extendedGridHelpLinks.UseDefaultColors = false;
            extendedGridHelpLinks.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            extendedGridHelpLinks.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);

            extendedGridHelpLinkRefs.UseDefaultColors = false;
            extendedGridHelpLinkRefs.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            extendedGridHelpLinkRefs.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);

            extendedGridHelpStateLinkRefs.UseDefaultColors = false;
            extendedGridHelpStateLinkRefs.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            extendedGridHelpStateLinkRefs.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);
        }

        #region Public Properties

        /// <summary>
        /// Die Hilfedaten (HelpManager mit den HelpDataHandlern).
        /// </summary>
        public HelpDataIssues HelpDataIssues
        {
            // Only the reference is stored. The grids read it again on every rebuild, so a
            // replacement after Load appears at the next rebuild, for example after a handler
            // switch, and not at once.
            set { this.helpDataIssues = value; }
            get { return this.helpDataIssues; }
        }

        /// <summary>
        /// Der HelpDataHandlerKey, der in der ComboBox standardmäßig ausgewählt ist.
        /// </summary>
        public string InitialHelpDataHandlerKey
        {
            set { this.initialHelpDataHandlerKey = value; }
            get { return this.initialHelpDataHandlerKey; }
        }

        /// <summary>
        /// Zeigt, ob die Hilfedaten (HelpManager mit den HelpDataHandlern) geändert wurden.
        /// </summary>
        public bool Modified { get; private set; }

        /// <summary>
        /// Das WorkItem des ProgramBuilder-Programms, dessen Hilfedaten hier modifiziert werden.
        /// </summary>
        public UIWorkItem WorkItem { get; set; }

        /// <summary>
        /// Das TopControl des ProgramBuilder-Programms, dessen Hilfedaten hier modifiziert werden.
        /// </summary>
        public Control TopControl
        {
            // Read only by AddNewHelpLink, so a new value applies to the next link created.
            set { this.topControl = value; }
            get { return this.topControl; }
        }

        /// <summary>
        /// Das HelpControl im ProgramBuilder-Programm, dessen HelpId modifiziert wird.
        /// </summary>
        public Control HelpControl
        {
            set { this.helpControl = value; }
            get { return this.helpControl; }
        }

        #endregion

        #region Methods used on event handling

        /// <summary>
        /// Ausgelöst wenn diese Form geladen wird.
        /// </summary>
        private void HelpLinkManagementFormLoad(object sender, System.EventArgs e)
        {
            // ComboBox für HelpDataHandler initialisieren
            InitHelpDataHandlerComboBox();

            // ComboBox für HelpLinkTypes initialisieren
            InitHelpLinkTypesComboBox();

            // ExtendedGrid für HelpLinks initialisieren
            InitExtendedGridHelpLinks();

            // Gespeicherte Einstellungen werden wieder hergestellt.
            LoadSettings();
        }

        /// <summary>
        /// Ausgelöst wenn diese Form geschlossen wird.
        /// </summary>
        private void HelpLinkManagementFormFormClosed(object sender, FormClosedEventArgs e)
        {
            // Einstellungen speichern.
            SaveSettings();
        }

        /// <summary>
        /// Ausgelöst wenn der Schließen-Button gedrückt wird.
        /// </summary>
        private void ButtonCloseClick(object sender, System.EventArgs e)
        {
            // Close raises FormClosed, where SaveSettings runs. The button is also the
            // AcceptButton with DialogResult.OK, so Enter takes the same path.
            Close();
        }

        /// <summary>
        /// Ausgelöst wenn eine Selection im ExtendedGridHelpLinks geändert wird.
        /// </summary>
        private void ExtendedGridHelpLinksSelectionChanged(object sender, Torderel.Framework.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A null selection and any selection other than one data row end the same way: the
            // property grid and both dependent grids are emptied.
            if (e.Selection != null)
            {
                // Exactly one selected data row is needed. Two selected rows, or a single group
                // row, take the else branch below.
                if (e.Selection.Rows.Count == 1 && e.Selection.Rows[0].IsDataRow)
                {
                    // The hidden HelpLinkObject column holds the IHelpLink reference put there by
                    // AddHelpLinkToTableRow. The cast therefore yields the instance held by the
                    // handler, and edits in the property grid change that instance.
                    IHelpLink helpLink = (IHelpLink)((DataRowView)e.Selection.Rows[0].BindedObject).Row[Resources.HelpLinkObject];
                    // If the hidden cell is null, nothing is cleared and the detail panes keep
                    // showing the previously selected link.
                    if (helpLink != null)
                    {
                        // Attributes are changed before the object is assigned to the property
                        // grid, which reads the object's properties at assignment. Key and HelpKey
                        // are explicitly marked not read-only for links; link references get no
                        // such change.
                        Helpers.ModifyHelpLinkOrHelpLinkRefAttributes(helpLink);
                        Helpers.ReplaceOrAddAttribute(helpLink, "Key", new ReadOnlyAttribute(false));
                        Helpers.ReplaceOrAddAttribute(helpLink, "HelpKey", new ReadOnlyAttribute(false));

                        propertyGridHelpLink.SelectedObject = helpLink;

                        // ExtendedGridHelpLinkRefs initialisieren mit den HelpLinkRefs des ausgewählten HelpLinks
                        InitExtendedGridHelpLinkRefs(helpLink);

                        // ExtendedGridHelpStateLinkRefs initialisieren mit den HelpStateLinkRefs des ausgewählten HelpLinks
                        InitExtendedGridHelpStateLinkRefs(helpLink);
                    }
                }
                else
                {
                    propertyGridHelpLink.SelectedObject = null;
                    InitExtendedGridHelpLinkRefs(null);
                    InitExtendedGridHelpStateLinkRefs(null);
                }
            }
            else
            {
                propertyGridHelpLink.SelectedObject = null;
                InitExtendedGridHelpLinkRefs(null);
                InitExtendedGridHelpStateLinkRefs(null);
            }
            // Runs on every branch, so the delete, add and browse links always follow the new
            // selection state.
            EnableOrDisableLinkLabels();
        }

        /// <summary>
        /// Ausgelöst wenn eine Selection im ExtendedGridHelpLinkRefs geändert wird.
        /// </summary>
        private void ExtendedGridHelpLinkRefsSelectionChanged(object sender, Torderel.Framework.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Same single-data-row rule as the links grid, but only the reference property grid is
            // affected here; the state grid is left alone.
            if (e.Selection != null)
            {
                if (e.Selection.Rows.Count == 1 && e.Selection.Rows[0].IsDataRow)
                {
                    // Reads the reference instance stored in the hidden HelpLinkRefObject column
                    // by InitExtendedGridHelpLinkRefs.
                    IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)e.Selection.Rows[0].BindedObject).Row[Resources.HelpLinkRefObject];
                    if (helpLinkRef != null)
                    {
                        // Only the shared attribute helper is applied. Unlike in the links grid,
                        // no key attribute is made editable.
                        Helpers.ModifyHelpLinkOrHelpLinkRefAttributes(helpLinkRef);

                        propertyGridHelpLinkRef.SelectedObject = helpLinkRef;
                    }
                }
                else
                {
                    // With a multi-selection or a group row, only the property grid is cleared. The
                    // HelpLinkRefs grid keeps its data source, so the Delete link acts on the
                    // whole selection.
                    propertyGridHelpLinkRef.SelectedObject = null;
                }
            }
            else
            {
                // A null selection also detaches the data source. EnableOrDisableLinkLabels treats
                // a null data source as empty and hides the reference delete link.
                propertyGridHelpLinkRef.SelectedObject = null;
                extendedGridHelpLinkRefs.DataSource = null;
            }
            EnableOrDisableLinkLabels();
        }

        /// <summary>
        /// Ausgelöst wenn property im PropertyGridHelpLink angepasst wird.
        /// </summary>
        private void PropertyGridHelpLinkPropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // Modified is set before any check, so every property edit counts even if the grid row
            // cannot be found or updated.
            Modified = true;

            // The property grid holds an object only while exactly one data row is selected, so
            // the first selected row is the row of the edited link.
            if (extendedGridHelpLinks.Selection.Rows.Count > 0)
            {
                GridRow gridRow = extendedGridHelpLinks.Selection.Rows[0];
                if (gridRow != null)
                {
                    DataRowView dataRowView = gridRow.BindedObject as DataRowView;
                    if (dataRowView != null)
                    {
                        IHelpLink helpLink = propertyGridHelpLink.SelectedObject as IHelpLink;
                        if (helpLink != null)
                        {
                            // Only the Text and Key cells are copied back from the object. The
                            // DataHandler and Type cells keep the values written when the table
                            // was built. For example, changing Key from "A" to "B" updates the Key
                            // cell to "B" without a rebuild.
                            dataRowView[Resources.Text] = helpLink.PresentationRef;
                            dataRowView[Resources.Key] = helpLink.Key;
                        }
                        // Only the links grid is repainted. The reference and state grids are not
                        // rebuilt, so they keep listing entries matched by the old key until the
                        // selection changes.
                        extendedGridHelpLinks.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Ausgelöst wenn property im PropertyGridHelpLinkRef angepasst wird.
        /// </summary>
        private void PropertyGridHelpLinkRefPropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // Same write-back pattern as for links, limited to the Text cell, because the
            // reference grid has no Key column.
            Modified = true;

            if (extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
            {
                GridRow gridRow = extendedGridHelpLinkRefs.Selection.Rows[0];
                if (gridRow != null)
                {
                    DataRowView dataRowView = gridRow.BindedObject as DataRowView;
                    if (dataRowView != null)
                    {
                        IHelpLinkRef helpLinkRef = propertyGridHelpLinkRef.SelectedObject as IHelpLinkRef;
                        if (helpLinkRef != null)
                        {
                            dataRowView[Resources.Text] = helpLinkRef.PresentationRef;
                        }
                        extendedGridHelpLinkRefs.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Ausgelöst wenn Eintrag in ComboBoxHelpDataHandlers ausgewählt wird.
        /// </summary>
        private void ComboBoxHelpDataHandlersSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // This also fires while InitHelpDataHandlerComboBox sets the first selection during
            // Load. The links grid is therefore first built from here, and Load's own call then
            // builds it a second time.
            InitExtendedGridHelpLinks();
        }

        /// <summary>
        /// Ausgelöst wenn im ContextMenu ToolStripMenuItemDeleteHelpLink ausgewählt wird.
        /// </summary>
        private void ToolStripMenuItemDeleteHelpLinkClick(object sender, System.EventArgs e)
        {
            DeleteSelectedHelpLinks();
        }

        /// <summary>
        /// Ausgelöst wenn im ContextMenu ToolStripMenuItemDeleteHelpLinkRef ausgewählt wird.
        /// </summary>
        private void ToolStripMenuItemDeleteHelpLinkRefClick(object sender, System.EventArgs e)
        {
            // One context menu serves both the link reference grid and the state link reference
            // grid. SourceControl tells which grid opened it, and any source other than the state
            // grid deletes link references.
            if (contextMenuStripHelpLinkRefs.SourceControl == extendedGridHelpStateLinkRefs)
            {
                DeleteSelectedHelpStateLinkRefs();
            }
            else
            {
                DeleteSelectedHelpLinkRefs();
            }
        }

        /// <summary>
        /// Ausgelöst wenn der link LinkLabelAddNewHelpLink ausgewählt wird.
        /// </summary>
        private void LinkLabelAddNewHelpLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AddNewHelpLink();
        }

        /// <summary>
        /// Ausgelöst wenn der link LinkLabelDeleteHelpLink ausgewählt wird.
        /// </summary>
        private void LinkLabelDeleteHelpLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DeleteSelectedHelpLinks();
        }

        /// <summary>
        /// Ausgelöst wenn der link LinkLabelDeleteHelpLinkRef ausgewählt wird.
        /// </summary>
        private void LinkLabelDeleteHelpLinkRefLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DeleteSelectedHelpLinkRefs();
        }

        /// <summary>
        /// Ausgelöst wenn der link LinkLabelDeleteHelpStateLinkRefs ausgewählt wird.
        /// </summary>
        private void LinkLabelDeleteHelpStateLinkRefsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DeleteSelectedHelpStateLinkRefs();
        }

        #endregion

        #region Init-Methods

        /// <summary>
        /// Hilfslink-Typen durchlaufen und in ComboBoxHelpLinkType einfügen.
        /// Außerdem den ersten Eintrag in der ComboBox auswählen.
        /// </summary>
        private void InitHelpLinkTypesComboBox()
        {
            // The entries are the enum member names as strings. AddNewHelpLink converts the chosen
            // text back with HelpLinkTypesConverter, so the displayed names and that conversion
            // must stay in step.
            Array array = Enum.GetValues(typeof(HelpLinkTypes));
            foreach (object helpLinkType in array)
            {
                comboBoxHelpLinkType.Items.Add(helpLinkType.ToString());
            }
            // The first enum member is preselected, so a type is chosen before the add link can be
            // used.
            comboBoxHelpLinkType.SelectedIndex = 0;
        }

        /// <summary>
        /// Hilfedatenhandler werden durchlaufen und in ComboBoxHelpDataHandlers eingefügt.
        /// Außerdem der erste Eintrag in der ComboBox ausgewählt.
        /// </summary>
        private void InitHelpDataHandlerComboBox()
        {
            // "All" is added first at index 0, followed by the handler keys in the order the help
            // manager returns them.
            comboBoxHelpDataHandlers.Items.Add(Resources.All);
            foreach (IHelpDataHandler helpDataHandler in helpDataIssues.HelpManager.HelpDataHandlers)
            {
                comboBoxHelpDataHandlers.Items.Add(helpDataHandler.Key);
            }
            // With no initial key, or with a key that matches no entry, index 0 ("All") is
            // selected.
            if (String.IsNullOrEmpty(initialHelpDataHandlerKey))
            {
                comboBoxHelpDataHandlers.SelectedIndex = 0;
            }
            else
            {
                foreach (object item in comboBoxHelpDataHandlers.Items)
                {
                    // Exact, case-sensitive comparison with each entry's text. For example, key
                    // "Main" matches an entry "Main" but not "main", and a non-matching key leaves
                    // the index at -1 for the fallback below.
                    if (item.ToString() == initialHelpDataHandlerKey)
                    {
                        // Assigning Text to a DropDownList combo box selects the entry with that
                        // text. This raises SelectedIndexChanged, which builds the links grid for
                        // that handler.
                        comboBoxHelpDataHandlers.Text = initialHelpDataHandlerKey;
                    }
                }
                // A negative index here means no entry text matched the key.
                if (comboBoxHelpDataHandlers.SelectedIndex < 0)
                {
                    comboBoxHelpDataHandlers.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// ExtendedGrid für die HelpLinks wird initialisiert und gerendert.
        /// </summary>
        private void InitExtendedGridHelpLinks()
        {
            // Counts the added rows for labelHelpLinks. The label shows the number followed by the
            // HelpLinksFound text, so three links give "3" directly followed by that resource
            // text.
            int iHelpLinkCount = 0;

            // The rebuild is bracketed by BeginUpdate and EndUpdate, and the previous dataset is
            // detached before a new one is built and bound.
            extendedGridHelpLinks.BeginUpdate();
            extendedGridHelpLinks.DataSource = null;

            // Dataset and table use the invariant culture, so culture-sensitive comparisons inside
            // them do not depend on the user's settings.
            DataSet dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
            DataTable dataTable = new DataTable { Locale = CultureInfo.InvariantCulture };
            dataTable.Columns.Add(Resources.Text);
            dataTable.Columns.Add(Resources.Key);
            dataTable.Columns.Add(Resources.DataHandler);
            dataTable.Columns.Add(Resources.Type);
            // The hidden object column carries the IHelpLink instance itself. Selection, property
            // write-back, deletion and reselection all read it back from here.
            dataTable.Columns.Add(Resources.HelpLinkObject, typeof(object));

            // Needs a selected entry. With none, SelectedItem is null and this line throws, so
            // InitHelpDataHandlerComboBox must have run first.
            string activeHelpDataHandlerName = comboBoxHelpDataHandlers.SelectedItem.ToString();
            // The choice is made by text, so a handler whose key equals the All resource text
            // would also list every handler's links.
            if (activeHelpDataHandlerName == Resources.All)
            {
                // Alle HelpLinks des aktiven HelpManagers hinzufügen
                foreach (IHelpDataHandler helpDataHandler in helpDataIssues.HelpManager.HelpDataHandlers)
                {
                    foreach (KeyValuePair<string, IHelpLink> helpLinks in helpDataHandler.HelpLinks)
                    {
                        AddHelpLinkToTableRow(dataTable, helpLinks.Value, helpDataHandler);
                        iHelpLinkCount++;
                    }
                }
            }
            else
            {
                // Alle HelpLinks des selektierten HelpDataHandlers hinzufügen
                IHelpDataHandler helpDataHandler = helpDataIssues.HelpManager.GetHelpDataHandler(activeHelpDataHandlerName);
                // An unknown handler key leaves the table empty; the grid is still bound and the
                // label reads 0.
                if (helpDataHandler != null)
                {
                    foreach (KeyValuePair<string, IHelpLink> helpLinks in helpDataHandler.HelpLinks)
                    {
                        AddHelpLinkToTableRow(dataTable, helpLinks.Value, helpDataHandler);
                        iHelpLinkCount++;
                    }
                }
            }

            dataSet.Tables.Add(dataTable);
            extendedGridHelpLinks.DataSource = dataSet;
            extendedGridHelpLinks.AddSortedColumns(0, Resources.Text);
            // The object column exists only to carry the instance for code and is hidden once the
            // dataset is bound.
            extendedGridHelpLinks.GetColumn(0, Resources.HelpLinkObject).Visible = false;
            IList<GridRow> rows = extendedGridHelpLinks.GetRows();
            if (rows.Count > 0)
            {
                // After every rebuild, such as a delete or a handler switch, the first row is
                // selected, activated and scrolled into view. An empty table leaves no selection.
                rows[0].Selected = true;
                rows[0].Activate();
                extendedGridHelpLinks.ScrollGridRowIntoView(rows[0]);
            }

            labelHelpLinks.Text = iHelpLinkCount.ToString(CultureInfo.InvariantCulture) + Resources.HelpLinksFound;
            extendedGridHelpLinks.EndUpdate();
        }

        /// <summary>
        /// Selektiert einen HelpLink in ExtendedGridHelpLinks.
        /// </summary>
        private void SelectExtendedGridHelpLink(IHelpLink helpLink)
        {
            // Compares the hidden object with == on interface references, which is reference
            // identity. The returned link is only found if the handler keeps that same instance.
            IList<GridRow> rows = extendedGridHelpLinks.GetRows();
            if (rows.Count > 0)
            {
                foreach (GridRow gridRow in rows)
                {
                    // Every row's bound object is cast to DataRowView, so all rows are expected to
                    // be data rows here.
                    IHelpLink helpLinkRow = (IHelpLink)((DataRowView)gridRow.BindedObject).Row[Resources.HelpLinkObject];
                    if (helpLinkRow == helpLink)
                    {
                        gridRow.Selected = true;
                        gridRow.Activate();
                        extendedGridHelpLinks.ScrollGridRowIntoView(gridRow);
                    }
                    else if (gridRow.Selected)
                    {
                        // Other selected rows are cleared, so the matched row ends up as the only
                        // selection.
                        gridRow.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Eine DataRow zu TableDataRows hinzufügen für ExtendedGridDataLinks.
        /// </summary>
        private static void AddHelpLinkToTableRow(DataTable dataTable, IHelpLink helpLink, IHelpDataHandler helpDataHandler)
        {
            // Values follow the column order defined in InitExtendedGridHelpLinks: Text, Key,
            // DataHandler, Type, then the object. A change on one side needs the same change on
            // the other. Type is stored as the enum name.
            dataTable.Rows.Add(helpLink.PresentationRef, helpLink.Key, helpDataHandler.Key, helpLink.HelpLinkType.ToString(),
                helpLink);
        }

        /// <summary>
        /// Leert das Grid der HelpLinkRefs. Wenn helpLink!=null,
        /// werden die HelpInfos aller HelpDataHandler des HelpManagers durchlaufen.
        /// Alle HelpLinkRefs, deren Key dem Key des HelpLinks entspricht,
        /// werden mit ihrer HelpInfo als DataRow in das Grid eingefügt.
        /// Außerdem wird der erste HelpLinkRef im Grid selektiert.
        /// </summary>
        private void InitExtendedGridHelpLinkRefs(IHelpLink helpLink)
        {
            // Textausgabe
            int iHelpLinkRefCount = 0;

            // ExtendedGrid selektierter HelpLinkRefs zurücksetzen
            propertyGridHelpLinkRef.SelectedObject = null;

            // ExtendedGrid vorhandene HelpLinkRefs löschen
            extendedGridHelpLinkRefs.DataSource = null;

            // With a null link only the clearing above and the label below run, so the label
            // reports 0 references.
            if (helpLink != null)
            {
                extendedGridHelpLinkRefs.BeginUpdate();

                DataSet dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
                DataTable dataTable = new DataTable { Locale = CultureInfo.InvariantCulture };

                dataTable.Columns.Add(Resources.Text);
                dataTable.Columns.Add(Resources.DataHandler);
                dataTable.Columns.Add(Resources.HelpLinkRefObject, typeof(object));
                dataTable.Columns.Add(Resources.HelpInfoObject, typeof(object));

                // Every handler is searched, not only the one chosen in the combo box. References
                // from other handlers to the same key are listed too, and each row is tagged with
                // the handler that owns the info.
                foreach (IHelpDataHandler helpDataHandler in helpDataIssues.HelpManager.HelpDataHandlers)
                {
                    foreach (KeyValuePair<string, IHelpInfo> helpInfo in helpDataHandler.HelpInfos)
                    {
                        // Infos without a reference list are skipped, so every row added here
                        // belongs to an info whose HelpLinkRefs was non-null.
                        if (helpInfo.Value.HelpLinkRefs != null)
                        {
                            foreach (IHelpLinkRef helpLinkRef in helpInfo.Value.HelpLinkRefs)
                            {
                                // Plain string equality on keys. For example, with selected key
                                // "K", handler A's info I1 holding K and M, A's info I2 holding K,
                                // and handler B's info I3 holding K, three rows result: two tagged
                                // A and one tagged B.
                                if (helpLinkRef.Key == helpLink.Key)
                                {
                                    // The owning info is stored with the reference so that
                                    // DeleteSelectedHelpLinkRefs can remove the reference from it
                                    // and drop the info once it is empty.
                                    dataTable.Rows.Add(helpLinkRef.PresentationRef, helpDataHandler.Key,
                                        helpLinkRef, helpInfo.Value);
                                    iHelpLinkRefCount++;
                                }
                            }
                        }
                    }
                }

                dataSet.Tables.Add(dataTable);

                // ExtendedGridHelpLinkRefs initialisieren und rendern
                extendedGridHelpLinkRefs.DataSource = dataSet;
                extendedGridHelpLinkRefs.AddSortedColumns(0, Resources.Text);
                extendedGridHelpLinkRefs.GetColumn(0, Resources.HelpLinkRefObject).Visible = false;
                // Both object columns are hidden; only text and handler are visible.
                extendedGridHelpLinkRefs.GetColumn(0, Resources.HelpInfoObject).Visible = false;
                IList<GridRow> rows = extendedGridHelpLinkRefs.GetRows();
                if (rows.Count > 0)
                {
                    rows[0].Selected = true;
                    rows[0].Activate();
                    extendedGridHelpLinkRefs.ScrollGridRowIntoView(rows[0]);
                }
                extendedGridHelpLinkRefs.EndUpdate();
            }
            // Ausgabe LabelHelpLinkRefs f. Textausgabe anzahl gefundener Hilfelinkreferenzen
            labelHelpLinkRefs.Text = String.Format(CultureInfo.InvariantCulture,
                Resources.HelpLinkRefsFoundFormat, iHelpLinkRefCount);
        }

        /// <summary>
        /// Leert das Grid der HelpStateLinkRefs. Wenn helpLink!=null,
        /// werden die HelpLinkRefs aller HelpInfos des HelpManagers durchlaufen.
        /// Alle HelpStateLinkRefs von HelpLinkRefs, deren HelpLinkWithoutState den Key des HelpLinks hat,
        /// werden mit DataRow in das Grid eingefügt.
        /// Außerdem wird der erste HelpStateLinkRef im Grid selektiert.
        /// </summary>
        private void InitExtendedGridHelpStateLinkRefs(IHelpLink helpLink)
        {
            // Counts matches; the label after the loop shows the number followed by the
            // HelpStateLinkRefsFound text.
            int iHelpStateLinkRefCount = 0;
            extendedGridHelpStateLinkRefs.DataSource = null;
            propertyGridHelpStateLinkRef.SelectedObject = null;
            if (helpLink != null)
            {
                extendedGridHelpStateLinkRefs.BeginUpdate();

                DataSet dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
                DataTable dataTable = new DataTable { Locale = CultureInfo.InvariantCulture };

                dataTable.Columns.Add(Resources.HelpStateKey);
                dataTable.Columns.Add(Resources.StateKey);
                dataTable.Columns.Add(Resources.StateValue);
                // Typed bool so the column holds IsHelpStateActive as a boolean rather than as
                // text like the other columns.
                dataTable.Columns.Add(Resources.Active, typeof(bool));
                dataTable.Columns.Add(Resources.StateLinkRefObject, typeof(object));
                dataTable.Columns.Add(Resources.HelpLinkRefObject, typeof(object));

                // Walks every handler, info and link reference. A state link ref is listed when
                // its own HelpLink is set and its parent reference's HelpLinkWithoutState has the
                // selected key.
                foreach (IHelpDataHandler helpDataHandler in helpDataIssues.HelpManager.HelpDataHandlers)
                {
                    foreach (KeyValuePair<string, IHelpInfo> helpInfo in helpDataHandler.HelpInfos)
                    {
                        if (helpInfo.Value.HelpLinkRefs != null)
                        {
                            foreach (IHelpLinkRef helpLinkRef in helpInfo.Value.HelpLinkRefs)
                            {
                                if (helpLinkRef.HelpStateLinkRefs != null)
                                {
                                    foreach (IHelpStateLinkRef helpStateLinkRef in helpLinkRef.HelpStateLinkRefs)
                                    {
                                        // For example, with selected key "K", a reference whose
                                        // HelpLinkWithoutState has key "K" and which holds two
                                        // state refs, one with a null HelpLink, yields one row. A
                                        // reference with a null HelpLinkWithoutState yields none.
                                        if (helpStateLinkRef.HelpLink != null && helpLinkRef.HelpLinkWithoutState != null &&
                                            helpLinkRef.HelpLinkWithoutState.Key == helpLink.Key)
                                        {
                                            // Each row keeps the state link ref and its parent
                                            // reference, which DeleteSelectedHelpStateLinkRefs
                                            // needs in order to remove one from the other.
                                            dataTable.Rows.Add(helpStateLinkRef.HelpState.Key, helpStateLinkRef.HelpState.StateKey,
                                                helpStateLinkRef.HelpStateValue, helpStateLinkRef.IsHelpStateActive,
                                                helpStateLinkRef, helpLinkRef);
                                            iHelpStateLinkRefCount++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Unlike the other two grids, nothing is bound when no match is found. DataSource
                // stays null, which EnableOrDisableLinkLabels uses to hide the state delete link.
                if (iHelpStateLinkRefCount != 0)
                {
                    dataSet.Tables.Add(dataTable);

                    extendedGridHelpStateLinkRefs.DataSource = dataSet;
                    extendedGridHelpStateLinkRefs.AddSortedColumns(0, Resources.HelpStateKey);
                    extendedGridHelpStateLinkRefs.GetColumn(0, Resources.StateValue).Width = 300;
                    extendedGridHelpStateLinkRefs.GetColumn(0, Resources.StateLinkRefObject).Visible = false;
                    extendedGridHelpStateLinkRefs.GetColumn(0, Resources.HelpLinkRefObject).Visible = false;
                    IList<GridRow> rows = extendedGridHelpStateLinkRefs.GetRows();
                    if (rows.Count > 0)
                    {
                        rows[0].Selected = true;
                        rows[0].Activate();
                        extendedGridHelpStateLinkRefs.ScrollGridRowIntoView(rows[0]);
                    }
                }
                // EndUpdate runs whether or not data was bound, balancing the BeginUpdate above.
                extendedGridHelpStateLinkRefs.EndUpdate();
            }
            labelHelpStateLinkRefs.Text = iHelpStateLinkRefCount.ToString(CultureInfo.InvariantCulture) + Resources.HelpStateLinkRefsFound;
        }

        #endregion

        #region Methoden auf Grids

        /// <summary>
        /// Selektierte HelpLinks aus ExtendedGridHelpLinks werden innerhalb von HelpManager gelöscht.
        /// </summary>
        private void DeleteSelectedHelpLinks()
        {
            // All selected rows are processed first and the grid is rebuilt once at the end, and
            // only if at least one link was actually removed.
            bool bHelpLinkDeleted = false;
            foreach (GridRow gridRow in extendedGridHelpLinks.Selection.Rows)
            {
                if (gridRow.IsDataRow)
                {
                    IHelpLink helpLink = (IHelpLink)((DataRowView)gridRow.BindedObject).Row[Resources.HelpLinkObject];
                    // The handler key is taken from the row, because under the All filter the rows
                    // come from different handlers.
                    string helpDataHandlerKey = (string)((DataRowView)gridRow.BindedObject).Row[Resources.DataHandler];

                    IHelpDataHandler helpDataHandler = null;
                    // Rows with an empty key, an unknown handler or a null link object are skipped
                    // without notice.
                    if (!string.IsNullOrEmpty(helpDataHandlerKey))
                    {
                        helpDataHandler = helpDataIssues.HelpManager.GetHelpDataHandler(helpDataHandlerKey);
                    }

                    if (helpLink != null && helpDataHandler != null)
                    {
                        // HelpLink und zugehörige HelpLinkRefs löschen.
                        helpDataHandler.RemoveHelpLink(helpLink);
                        Helpers.RemoveHelpLinkRefsAndHelpInfos(helpLink, helpDataIssues.HelpManager);
                        bHelpLinkDeleted = true;
                    }
                }
            }

            // Modified and the rebuild depend on an actual removal. A selection of group rows
            // only, for example, changes nothing.
            if (bHelpLinkDeleted)
            {
                Modified = true;
                // ExtendedGridHelpLinks neu initialisieren und rendern,
                // aber nicht ExtendedGridHelpLinkRefs
                InitExtendedGridHelpLinks();
            }
        }

        /// <summary>
        /// Selektierte HelpStateLinkRefs aus ExtendedGridHelpStateLinkRefs werden innerhalb von HelpManager gelöscht.
        /// </summary>
        private void DeleteSelectedHelpStateLinkRefs()
        {
            bool bHelpStateLinkRefDeleted = false;
            if (extendedGridHelpStateLinkRefs.Selection != null && extendedGridHelpStateLinkRefs.Selection.Rows.Count > 0)
            {
                foreach (GridRow gridRow in extendedGridHelpStateLinkRefs.Selection.Rows)
                {
                    if (gridRow.IsDataRow)
                    {
                        IHelpStateLinkRef helpStateLinkRef =
                            (IHelpStateLinkRef)((DataRowView)gridRow.BindedObject).Row[Resources.StateLinkRefObject];
                        IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)gridRow.BindedObject).Row[Resources.HelpLinkRefObject];
                        // The Contains check skips rows whose state link ref is no longer in its
                        // parent's list, for example one already removed through another path.
                        if (helpStateLinkRef != null && helpLinkRef != null && helpLinkRef.HelpStateLinkRefs != null
                            && helpLinkRef.HelpStateLinkRefs.Contains(helpStateLinkRef))
                        {
                            helpLinkRef.RemoveHelpStateLinkRef(helpStateLinkRef);
                            bHelpStateLinkRefDeleted = true;
                        }
                    }
                }
            }
            if (bHelpStateLinkRefDeleted)
            {
                Modified = true;
                // Aktuell selektierte HelpLinks erneut selektieren
                if (extendedGridHelpLinks.Selection != null && extendedGridHelpLinks.Selection.Rows.Count > 0
                    && extendedGridHelpLinks.Selection.Rows[0].IsDataRow)
                {
                    // The link is read from the selection of the links grid, which is not rebuilt.
                    // That selection, the link reference grid and its property grid stay as they
                    // are; only the state grid is rebuilt.
                    IHelpLink helpLink =
                        (IHelpLink)((DataRowView)extendedGridHelpLinks.Selection.Rows[0].BindedObject).Row[Resources.HelpLinkObject];
                    // ExtendedGridHelpStateLinkRefs neu initialisieren und rendern
                    InitExtendedGridHelpStateLinkRefs(helpLink);
                }
                else
                {
                    // ExtendedGridHelpLinks neu initialisieren und rendern, aber nicht ExtendedGridHelpStateLinkRefs
                    InitExtendedGridHelpLinks();
                }
            }
        }

        /// <summary>
        /// Selektierte HelpLinkRefs aus ExtendedGridHelpLinkRefs werden innerhalb von HelpManager gelöscht.
        /// </summary>
        private void DeleteSelectedHelpLinkRefs()
        {
            bool bHelpLinkRefDeleted = false;
            if (extendedGridHelpLinkRefs.Selection != null && extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
            {
                foreach (GridRow gridRow in extendedGridHelpLinkRefs.Selection.Rows)
                {
                    if (gridRow.IsDataRow)
                    {
                        IHelpInfo helpInfo = (IHelpInfo)((DataRowView)gridRow.BindedObject).Row[Resources.HelpInfoObject];
                        IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)gridRow.BindedObject).Row[Resources.HelpLinkRefObject];
                        // HelpLinkRefs is used without a null check. Rows exist only for infos
                        // whose list was non-null when InitExtendedGridHelpLinkRefs built the
                        // grid.
                        if (helpInfo != null && helpLinkRef != null && helpInfo.HelpLinkRefs.Contains(helpLinkRef))
                        {
                            helpInfo.RemoveHelpLinkRef(helpLinkRef);
                            bHelpLinkRefDeleted = true;
                            // For example, if the two selected references are the only ones in the
                            // same info, the first removal leaves one and the second leaves none.
                            // Only then is the info removed from the handler recorded in the row.
                            if (helpInfo.HelpLinkRefs.Count == 0)
                            {
                                // Wenn die HelpInfo keine HelpLinkRefs mehr enthält, diese aus dem HelpDataHandler entfernen
                                string helpDataHandlerKey = ((DataRowView)gridRow.BindedObject).Row[Resources.DataHandler] as string;
                                // If the row's handler key is empty or no longer known, the now
                                // empty info stays in its handler.
                                if (!string.IsNullOrEmpty(helpDataHandlerKey))
                                {
                                    IHelpDataHandler helpDataHandler = helpDataIssues.HelpManager.GetHelpDataHandler(helpDataHandlerKey);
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
            if (bHelpLinkRefDeleted)
            {
                Modified = true;
                // Aktuell selektierte HelpLinks erneut selektieren
                if (extendedGridHelpLinks.Selection != null && extendedGridHelpLinks.Selection.Rows.Count > 0
                    && extendedGridHelpLinks.Selection.Rows[0].IsDataRow)
                {
                    // Only the reference grid is rebuilt for the still-selected link. The links
                    // grid keeps its rows and selection, and the reference property grid is
                    // cleared by the rebuild.
                    IHelpLink helpLink =
                        (IHelpLink)((DataRowView)extendedGridHelpLinks.Selection.Rows[0].BindedObject).Row[Resources.HelpLinkObject];
                    // ExtendedGridHelpLinkRefs neu initialisieren und rendern
                    InitExtendedGridHelpLinkRefs(helpLink);
                }
                else
                {
                    // ExtendedGridHelpLinks neu initialisieren und rendern, aber nicht ExtendedGridHelpLinkRefs
                    InitExtendedGridHelpLinks();
                }
            }
        }

        #endregion

        /// <summary>
        /// Interaktion mit CommandManager zum Hinzufügen eines neuen HelpLinks.
        /// Erst nach dem Bestätigen des neuen HelpLinks, wird dieser dem ExtendedGridHelpLinks hinzugefügt.
        /// Zusätzlich wird er zum aktuell ausgewählten HelpDataHandler hinzugefügt.
        /// </summary>
        private void AddNewHelpLink()
        {
            // The type text comes from the enum names listed by InitHelpLinkTypesComboBox. The
            // handler key is the combo text, and EnableOrDisableLinkLabels hides the add link
            // while that text is All.
            HelpLinkTypes helpLinkType = HelpLinkTypesConverter.ConvertToEnum(comboBoxHelpLinkType.Text);
            IHelpLink helpLink = helpDataIssues.CreateNewHelpLink(topControl, helpControl, helpLinkType, comboBoxHelpDataHandlers.Text);
            // A null result counts as no change: Modified keeps its value and the grid is not
            // rebuilt.
            if (helpLink != null)
            {
                Modified = true;
                // The rebuild selects the first row; SelectExtendedGridHelpLink then moves the
                // selection onto the new link.
                InitExtendedGridHelpLinks();
                SelectExtendedGridHelpLink(helpLink);
            }
        }

        /// <summary>
        /// Sets the visibility of each action link and its icon from the current grid, combo box
        /// and property grid state. It is called after selection changes in the two upper grids and
        /// when the selected item in the link property grid changes.
        /// </summary>
        private void EnableOrDisableLinkLabels()
        {
            // A delete link is shown only when its grid is bound and has at least one selected
            // row, whether data or group row.
            if (extendedGridHelpLinkRefs.DataSource == null || extendedGridHelpLinkRefs.Selection.Rows.Count == 0)
            {
                linkLabelDeleteHelpLinkRef.Hide();
                pictureBoxDeleteHelpLinkRef.Hide();
            }
            else
            {
                linkLabelDeleteHelpLinkRef.Show();
                pictureBoxDeleteHelpLinkRef.Show();
            }

            // The state grid has no SelectionChanged handler in this class, so this check is
            // reevaluated only when one of the callers above runs.
            if (extendedGridHelpStateLinkRefs.DataSource == null || extendedGridHelpStateLinkRefs.Selection.Rows.Count == 0)
            {
                linkLabelDeleteHelpStateLinkRefs.Hide();
                pictureBoxDeleteHelpStateLinkRefs.Hide();
            }
            else
            {
                linkLabelDeleteHelpStateLinkRefs.Show();
                pictureBoxDeleteHelpStateLinkRefs.Show();
            }

            if (extendedGridHelpLinks.DataSource == null || extendedGridHelpLinks.Selection.Rows.Count == 0)
            {
                linkLabelDeleteHelpLink.Hide();
                pictureBoxDeleteHelpLink.Hide();
            }
            else
            {
                linkLabelDeleteHelpLink.Show();
                pictureBoxDeleteHelpLink.Show();
            }

            // The add link and type combo are hidden for All, because AddNewHelpLink passes the
            // combo text as the handler key.
            if (comboBoxHelpDataHandlers.Text == Resources.All)
            {
                linkLabelAddNewHelpLink.Hide();
                pictureBoxAddNewHelpLink.Hide();
                comboBoxHelpLinkType.Hide();
            }
            else
            {
                linkLabelAddNewHelpLink.Show();
                pictureBoxAddNewHelpLink.Show();
                comboBoxHelpLinkType.Show();
            }

            // The browse link and its icon are shown when Helpers.ShouldDisableBrowseLabel returns
            // true for the link property grid and hidden when it returns false.
            if (Helpers.ShouldDisableBrowseLabel(propertyGridHelpLink))
            {
                pictureBoxBrowse.Show();
                linkLabelBrowse.Show();
            }
            else
            {
                pictureBoxBrowse.Hide();
                linkLabelBrowse.Hide();
            }
        }

        private void LinkLabelBrowseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Modified is set only when BrowseHelpLinkItem returns true. No grid cell is written
            // back here.
            if (Helpers.BrowseHelpLinkItem(propertyGridHelpLink, helpDataIssues))
            {
                Modified = true;
            }
        }

        /// <summary>
        /// Ausgelöst wenn der Wert einer Property im PropertyGridHelpLink ausgewählt wird.
        /// </summary>
        private void PropertyGridHelpLinkSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Reevaluates every link's visibility, including Browse, whenever another property row
            // is selected in the link property grid.
            EnableOrDisableLinkLabels();
        }

        #region Methods on Settings

        /// <summary>
        /// Lädt die Einstellungen von XML-Datei.
        /// </summary>
        private void LoadSettings()
        {
            // Runs at the end of Load, after the grids have been bound, so saved grid layouts are
            // applied to populated grids.
            HelpLinkManagementFormSettings settings = new HelpLinkManagementFormSettings();
            settings.Load();
            // A non-zero Revision is treated as saved data. Only then are location and window
            // state applied, with StartPosition switched to Manual so the saved Location replaces
            // CenterParent. Size is applied regardless.
            if (settings.Revision != 0)
            {
                this.Location = settings.Location;
                this.StartPosition = FormStartPosition.Manual;
                this.WindowState = settings.WindowState;
            }
            this.Size = settings.Size;

            // Each grid layout is applied only when one was stored; otherwise the grid keeps its
            // current layout.
            if (settings.GridHelpLink != null)
            {
                extendedGridHelpLinks.LoadSettings(extendedGridHelpLinks, settings.GridHelpLink);
            }
            if (settings.GridHelpLinkRef != null)
            {
                extendedGridHelpLinkRefs.LoadSettings(extendedGridHelpLinkRefs, settings.GridHelpLinkRef);
            }
            if (settings.GridHelpStateLinkRef != null)
            {
                extendedGridHelpStateLinkRefs.LoadSettings(extendedGridHelpStateLinkRefs, settings.GridHelpStateLinkRef);
            }
            // Splitter distances are applied without a Revision check, straight from the settings
            // object.
            splitContainerHorizOne.SplitterDistance = settings.SplitHorizOneDistance;
            splitContainerHorizTwo.SplitterDistance = settings.SplitHorizTwoDistance;

            splitContainerVerticOne.SplitterDistance = settings.SplitVerticOneDistance;
            splitContainerVerticTwo.SplitterDistance = settings.SplitVerticTwoDistance;

            // Property grid label widths are restored for the link and reference grids only; the
            // state property grid is not included.
            Helpers.SetPropertyGridLabelWidth(propertyGridHelpLink, settings.PropGridHelpLinkWidth);
            Helpers.SetPropertyGridLabelWidth(propertyGridHelpLinkRef, settings.PropGridHelpLinkRefWidth);
        }

        /// <summary>
        /// Speichert die Einstellungen in XML-Datei.
        /// </summary>
        private void SaveSettings()
        {
            // Captured in FormClosed. Each as-cast yields null when a grid's SaveSettings result
            // is not GridSettings, and LoadSettings skips such null entries. splitContainer9 and
            // the state property grid are not stored, matching LoadSettings.
            HelpLinkManagementFormSettings settings = new HelpLinkManagementFormSettings
            {
                Location = this.Location,
                Size = this.Size,
                WindowState = this.WindowState,
                GridHelpLink = extendedGridHelpLinks.SaveSettings(extendedGridHelpLinks) as GridSettings,
                GridHelpLinkRef = extendedGridHelpLinkRefs.SaveSettings(extendedGridHelpLinkRefs) as GridSettings,
                GridHelpStateLinkRef = extendedGridHelpStateLinkRefs.SaveSettings(extendedGridHelpStateLinkRefs) as GridSettings,
                SplitHorizOneDistance = splitContainerHorizOne.SplitterDistance,
                SplitHorizTwoDistance = splitContainerHorizTwo.SplitterDistance,
                SplitVerticOneDistance = splitContainerVerticOne.SplitterDistance,
                SplitVerticTwoDistance = splitContainerVerticTwo.SplitterDistance,
                PropGridHelpLinkWidth = Helpers.GetPropertyGridLabelWidth(propertyGridHelpLink),
                PropGridHelpLinkRefWidth = Helpers.GetPropertyGridLabelWidth(propertyGridHelpLinkRef)
            };
            settings.Save();
        }

        #endregion

        #region Designer

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the two context menu strips. The remaining controls belong to the
            // form's control tree and are disposed through base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erzeugt und ordnet die Steuerelemente dieser Form an.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpLinkManagementForm));
            this.splitContainer1 = new SplitContainer();
            this.splitContainerHorizOne = new SplitContainer();
            this.splitContainer5 = new SplitContainer();
            this.pictureBoxBrowse = new PictureBox();
            this.linkLabelBrowse = new LinkLabel();
            this.comboBoxHelpLinkType = new ComboBox();
            this.pictureBoxAddNewHelpLink = new PictureBox();
            this.linkLabelAddNewHelpLink = new LinkLabel();
            this.pictureBoxDeleteHelpLink = new PictureBox();
            this.linkLabelDeleteHelpLink = new LinkLabel();
            this.labelHelpLinks = new Label();
            this.comboBoxHelpDataHandlers = new ComboBox();
            this.label1 = new Label();
            this.splitContainerVerticOne = new SplitContainer();
            this.extendedGridHelpLinks = new ExtendedGrid();
            this.contextMenuStripHelpLinks = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeleteHelpLink = new ToolStripMenuItem();
            this.propertyGridHelpLink = new PropertyGrid();
            this.splitContainerHorizTwo = new SplitContainer();
            this.splitContainer3 = new SplitContainer();
            this.pictureBoxDeleteHelpLinkRef = new PictureBox();
            this.linkLabelDeleteHelpLinkRef = new LinkLabel();
            this.labelHelpLinkRefs = new Label();
            this.splitContainerVerticTwo = new SplitContainer();
            this.extendedGridHelpLinkRefs = new ExtendedGrid();
            this.contextMenuStripHelpLinkRefs = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeleteHelpLinkRef = new ToolStripMenuItem();
            this.propertyGridHelpLinkRef = new PropertyGrid();
            this.splitContainer8 = new SplitContainer();
            this.pictureBoxDeleteHelpStateLinkRefs = new PictureBox();
            this.linkLabelDeleteHelpStateLinkRefs = new LinkLabel();
            this.labelHelpStateLinkRefs = new Label();
            this.splitContainer9 = new SplitContainer();
            this.extendedGridHelpStateLinkRefs = new ExtendedGrid();
            this.propertyGridHelpStateLinkRef = new PropertyGrid();
            this.buttonClose = new Button();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)this.splitContainerHorizOne).BeginInit();
            this.splitContainerHorizOne.Panel1.SuspendLayout();
            this.splitContainerHorizOne.Panel2.SuspendLayout();
            this.splitContainerHorizOne.SuspendLayout();
            ((ISupportInitialize)this.splitContainer5).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            ((ISupportInitialize)this.pictureBoxBrowse).BeginInit();
            ((ISupportInitialize)this.pictureBoxAddNewHelpLink).BeginInit();
            ((ISupportInitialize)this.pictureBoxDeleteHelpLink).BeginInit();
            ((ISupportInitialize)this.splitContainerVerticOne).BeginInit();
            this.splitContainerVerticOne.Panel1.SuspendLayout();
            this.splitContainerVerticOne.Panel2.SuspendLayout();
            this.splitContainerVerticOne.SuspendLayout();
            this.contextMenuStripHelpLinks.SuspendLayout();
            ((ISupportInitialize)this.splitContainerHorizTwo).BeginInit();
            this.splitContainerHorizTwo.Panel1.SuspendLayout();
            this.splitContainerHorizTwo.Panel2.SuspendLayout();
            this.splitContainerHorizTwo.SuspendLayout();
            ((ISupportInitialize)this.splitContainer3).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((ISupportInitialize)this.pictureBoxDeleteHelpLinkRef).BeginInit();
            ((ISupportInitialize)this.splitContainerVerticTwo).BeginInit();
            this.splitContainerVerticTwo.Panel1.SuspendLayout();
            this.splitContainerVerticTwo.Panel2.SuspendLayout();
            this.splitContainerVerticTwo.SuspendLayout();
            this.contextMenuStripHelpLinkRefs.SuspendLayout();
            ((ISupportInitialize)this.splitContainer8).BeginInit();
            this.splitContainer8.Panel1.SuspendLayout();
            this.splitContainer8.Panel2.SuspendLayout();
            this.splitContainer8.SuspendLayout();
            ((ISupportInitialize)this.pictureBoxDeleteHelpStateLinkRefs).BeginInit();
            ((ISupportInitialize)this.splitContainer9).BeginInit();
            this.splitContainer9.Panel1.SuspendLayout();
            this.splitContainer9.Panel2.SuspendLayout();
            this.splitContainer9.SuspendLayout();
            this.SuspendLayout();
            //
            // splitContainer1
            //
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainerHorizOne);
            this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer1.Size = new Size(784, 515);
            this.splitContainer1.SplitterDistance = 472;
            this.splitContainer1.TabIndex = 0;
            //
            // splitContainerHorizOne
            //
            this.splitContainerHorizOne.Dock = DockStyle.Fill;
            this.splitContainerHorizOne.Location = new Point(0, 0);
            this.splitContainerHorizOne.Name = "splitContainerHorizOne";
            this.splitContainerHorizOne.Orientation = Orientation.Horizontal;
            this.splitContainerHorizOne.Panel1.Controls.Add(this.splitContainer5);
            this.splitContainerHorizOne.Panel2.Controls.Add(this.splitContainerHorizTwo);
            this.splitContainerHorizOne.Size = new Size(784, 472);
            this.splitContainerHorizOne.SplitterDistance = 221;
            this.splitContainerHorizOne.TabIndex = 0;
            //
            // splitContainer5
            //
            this.splitContainer5.Dock = DockStyle.Fill;
            this.splitContainer5.FixedPanel = FixedPanel.Panel1;
            this.splitContainer5.IsSplitterFixed = true;
            this.splitContainer5.Location = new Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = Orientation.Horizontal;
            this.splitContainer5.Panel1.BackColor = Color.FromArgb(216, 231, 190);
            this.splitContainer5.Panel1.Controls.Add(this.pictureBoxBrowse);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelBrowse);
            this.splitContainer5.Panel1.Controls.Add(this.comboBoxHelpLinkType);
            this.splitContainer5.Panel1.Controls.Add(this.pictureBoxAddNewHelpLink);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelAddNewHelpLink);
            this.splitContainer5.Panel1.Controls.Add(this.pictureBoxDeleteHelpLink);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelDeleteHelpLink);
            this.splitContainer5.Panel1.Controls.Add(this.labelHelpLinks);
            this.splitContainer5.Panel1.Controls.Add(this.comboBoxHelpDataHandlers);
            this.splitContainer5.Panel1.Controls.Add(this.label1);
            this.splitContainer5.Panel2.Controls.Add(this.splitContainerVerticOne);
            this.splitContainer5.Size = new Size(784, 221);
            this.splitContainer5.SplitterDistance = 31;
            this.splitContainer5.TabIndex = 1;
            //
            // pictureBoxBrowse
            //
            this.pictureBoxBrowse.Image = Resources.Suche_Suchen_KR;
            this.pictureBoxBrowse.InitialImage = Resources.Suche_Suchen_KR;
            this.pictureBoxBrowse.Location = new Point(691, 7);
            this.pictureBoxBrowse.Name = "pictureBoxBrowse";
            this.pictureBoxBrowse.Size = new Size(16, 16);
            this.pictureBoxBrowse.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxBrowse.TabIndex = 23;
            this.pictureBoxBrowse.TabStop = false;
            //
            // linkLabelBrowse
            //
            this.linkLabelBrowse.AutoSize = true;
            this.linkLabelBrowse.LinkColor = Color.Green;
            this.linkLabelBrowse.Location = new Point(707, 10);
            this.linkLabelBrowse.Name = "linkLabelBrowse";
            this.linkLabelBrowse.Size = new Size(0, 13);
            this.linkLabelBrowse.TabIndex = 22;
            this.linkLabelBrowse.TabStop = true;
            this.linkLabelBrowse.VisitedLinkColor = Color.FromArgb(0, 64, 0);
            this.linkLabelBrowse.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelBrowseLinkClicked);
            //
            // comboBoxHelpLinkType
            //
            this.comboBoxHelpLinkType.Anchor = AnchorStyles.Top;
            this.comboBoxHelpLinkType.BackColor = Color.FromArgb(216, 231, 190);
            this.comboBoxHelpLinkType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxHelpLinkType.FormattingEnabled = true;
            this.comboBoxHelpLinkType.Location = new Point(466, 4);
            this.comboBoxHelpLinkType.Name = "comboBoxHelpLinkType";
            this.comboBoxHelpLinkType.Size = new Size(100, 21);
            this.comboBoxHelpLinkType.TabIndex = 21;
            //
            // pictureBoxAddNewHelpLink
            //
            this.pictureBoxAddNewHelpLink.Image = Resources.Spezial_Neuanlage_E74;
            this.pictureBoxAddNewHelpLink.InitialImage = (Image)resources.GetObject("pictureBoxAddNewHelpLink.InitialImage");
            this.pictureBoxAddNewHelpLink.Location = new Point(357, 6);
            this.pictureBoxAddNewHelpLink.Name = "pictureBoxAddNewHelpLink";
            this.pictureBoxAddNewHelpLink.Size = new Size(16, 16);
            this.pictureBoxAddNewHelpLink.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxAddNewHelpLink.TabIndex = 20;
            this.pictureBoxAddNewHelpLink.TabStop = false;
            //
            // linkLabelAddNewHelpLink
            //
            this.linkLabelAddNewHelpLink.AutoSize = true;
            this.linkLabelAddNewHelpLink.LinkColor = Color.Green;
            this.linkLabelAddNewHelpLink.Location = new Point(373, 9);
            this.linkLabelAddNewHelpLink.Name = "linkLabelAddNewHelpLink";
            this.linkLabelAddNewHelpLink.Size = new Size(0, 13);
            this.linkLabelAddNewHelpLink.TabIndex = 19;
            this.linkLabelAddNewHelpLink.TabStop = true;
            this.linkLabelAddNewHelpLink.VisitedLinkColor = Color.FromArgb(0, 64, 0);
            this.linkLabelAddNewHelpLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelAddNewHelpLinkLinkClicked);
            //
            // pictureBoxDeleteHelpLink
            //
            this.pictureBoxDeleteHelpLink.Image = Resources.Bearbeiten_Loeschen_ALLG;
            this.pictureBoxDeleteHelpLink.InitialImage = (Image)resources.GetObject("pictureBoxDeleteHelpLink.InitialImage");
            this.pictureBoxDeleteHelpLink.Location = new Point(574, 7);
            this.pictureBoxDeleteHelpLink.Name = "pictureBoxDeleteHelpLink";
            this.pictureBoxDeleteHelpLink.Size = new Size(16, 16);
            this.pictureBoxDeleteHelpLink.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxDeleteHelpLink.TabIndex = 18;
            this.pictureBoxDeleteHelpLink.TabStop = false;
            //
            // linkLabelDeleteHelpLink
            //
            this.linkLabelDeleteHelpLink.AutoSize = true;
            this.linkLabelDeleteHelpLink.LinkColor = Color.Green;
            this.linkLabelDeleteHelpLink.Location = new Point(593, 9);
            this.linkLabelDeleteHelpLink.Name = "linkLabelDeleteHelpLink";
            this.linkLabelDeleteHelpLink.Size = new Size(0, 13);
            this.linkLabelDeleteHelpLink.TabIndex = 17;
            this.linkLabelDeleteHelpLink.TabStop = true;
            this.linkLabelDeleteHelpLink.VisitedLinkColor = Color.FromArgb(0, 64, 0);
            this.linkLabelDeleteHelpLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelDeleteHelpLinkLinkClicked);
            //
            // labelHelpLinks
            //
            this.labelHelpLinks.AutoSize = true;
            this.labelHelpLinks.Location = new Point(277, 9);
            this.labelHelpLinks.Name = "labelHelpLinks";
            this.labelHelpLinks.Size = new Size(0, 13);
            this.labelHelpLinks.TabIndex = 4;
            //
            // comboBoxHelpDataHandlers
            //
            this.comboBoxHelpDataHandlers.BackColor = Color.FromArgb(216, 231, 190);
            this.comboBoxHelpDataHandlers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxHelpDataHandlers.FormattingEnabled = true;
            this.comboBoxHelpDataHandlers.Location = new Point(107, 5);
            this.comboBoxHelpDataHandlers.Name = "comboBoxHelpDataHandlers";
            this.comboBoxHelpDataHandlers.Size = new Size(164, 21);
            this.comboBoxHelpDataHandlers.TabIndex = 3;
            this.comboBoxHelpDataHandlers.SelectedIndexChanged += new EventHandler(this.ComboBoxHelpDataHandlersSelectedIndexChanged);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0, 13);
            this.label1.TabIndex = 0;
            //
            // splitContainerVerticOne
            //
            this.splitContainerVerticOne.Dock = DockStyle.Fill;
            this.splitContainerVerticOne.Location = new Point(0, 0);
            this.splitContainerVerticOne.Name = "splitContainerVerticOne";
            this.splitContainerVerticOne.Panel1.Controls.Add(this.extendedGridHelpLinks);
            this.splitContainerVerticOne.Panel2.Controls.Add(this.propertyGridHelpLink);
            this.splitContainerVerticOne.Size = new Size(784, 186);
            this.splitContainerVerticOne.SplitterDistance = 472;
            this.splitContainerVerticOne.TabIndex = 0;
            //
            // extendedGridHelpLinks
            //
            this.extendedGridHelpLinks.AlphaNumericComparisonMode = AlphaNumericComparisonMode.Default;
            this.extendedGridHelpLinks.BodyContextMenuKey = null;
            this.extendedGridHelpLinks.CalcFrequency = CalcFrequency.Asynchronous;
            this.extendedGridHelpLinks.CommandBarHost = null;
            this.extendedGridHelpLinks.ContextMenuStrip = this.contextMenuStripHelpLinks;
            this.extendedGridHelpLinks.DataSourceChangedOption = DataSourceChangedOptions.KeepSettings;
            this.extendedGridHelpLinks.DefaultSettingsContextKey = null;
            this.extendedGridHelpLinks.Dock = DockStyle.Fill;
            this.extendedGridHelpLinks.FilterVisible = true;
            this.extendedGridHelpLinks.GotoSearchStrategy = null;
            this.extendedGridHelpLinks.GridSettingsChanged = true;
            this.extendedGridHelpLinks.GroupByRowContextMenuKey = null;
            this.extendedGridHelpLinks.HeaderContextMenuKey = null;
            this.extendedGridHelpLinks.HeadersStyle = GridHeadersStyle.Standard;
            this.extendedGridHelpLinks.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridHelpLinks.Key = null;
            this.extendedGridHelpLinks.Location = new Point(0, 0);
            this.extendedGridHelpLinks.MenuStyle = MenuStyle.Default;
            this.extendedGridHelpLinks.MouseHoverEffectRows = true;
            this.extendedGridHelpLinks.MultiSelect = true;
            this.extendedGridHelpLinks.Name = "extendedGridHelpLinks";
            this.extendedGridHelpLinks.OwnerWorkItem = null;
            this.extendedGridHelpLinks.PrintTorderelIcon = false;
            this.extendedGridHelpLinks.PrintFooter = false;
            this.extendedGridHelpLinks.PrintHeader = false;
            this.extendedGridHelpLinks.PrintOrientationLandscape = false;
            this.extendedGridHelpLinks.ResetColumnCaption = true;
            this.extendedGridHelpLinks.SelectedValue = null;
            this.extendedGridHelpLinks.SimpleSearchProvider = null;
            this.extendedGridHelpLinks.SingleBand = true;
            this.extendedGridHelpLinks.Size = new Size(472, 186);
            this.extendedGridHelpLinks.TabIndex = 8;
            this.extendedGridHelpLinks.UseCalcManager = false;
            this.extendedGridHelpLinks.UseDefaultColors = true;
            this.extendedGridHelpLinks.ValueMember = null;
            this.extendedGridHelpLinks.SelectionChanged += new EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridHelpLinksSelectionChanged);
            //
            // contextMenuStripHelpLinks
            //
            this.contextMenuStripHelpLinks.Items.AddRange(new ToolStripItem[] { this.toolStripMenuItemDeleteHelpLink });
            this.contextMenuStripHelpLinks.Name = "contextMenuStripHelpLinks";
            this.contextMenuStripHelpLinks.Size = new Size(148, 26);
            //
            // toolStripMenuItemDeleteHelpLink
            //
            this.toolStripMenuItemDeleteHelpLink.Image = Resources.Bearbeiten_Loeschen_ALLG;
            this.toolStripMenuItemDeleteHelpLink.Name = "toolStripMenuItemDeleteHelpLink";
            this.toolStripMenuItemDeleteHelpLink.Size = new Size(147, 22);
            this.toolStripMenuItemDeleteHelpLink.Click += new EventHandler(this.ToolStripMenuItemDeleteHelpLinkClick);
            //
            // propertyGridHelpLink
            //
            this.propertyGridHelpLink.Dock = DockStyle.Fill;
            this.propertyGridHelpLink.HelpVisible = false;
            this.propertyGridHelpLink.LineColor = Color.FromArgb(165, 200, 130);
            this.propertyGridHelpLink.Location = new Point(0, 0);
            this.propertyGridHelpLink.Name = "propertyGridHelpLink";
            this.propertyGridHelpLink.PropertySort = PropertySort.Alphabetical;
            this.propertyGridHelpLink.Size = new Size(308, 186);
            this.propertyGridHelpLink.TabIndex = 6;
            this.propertyGridHelpLink.ToolbarVisible = false;
            this.propertyGridHelpLink.PropertyValueChanged += new PropertyValueChangedEventHandler(this.PropertyGridHelpLinkPropertyValueChanged);
            this.propertyGridHelpLink.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(this.PropertyGridHelpLinkSelectedGridItemChanged);
            //
            // splitContainerHorizTwo
            //
            this.splitContainerHorizTwo.Dock = DockStyle.Fill;
            this.splitContainerHorizTwo.Location = new Point(0, 0);
            this.splitContainerHorizTwo.Name = "splitContainerHorizTwo";
            this.splitContainerHorizTwo.Orientation = Orientation.Horizontal;
            this.splitContainerHorizTwo.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainerHorizTwo.Panel2.Controls.Add(this.splitContainer8);
            this.splitContainerHorizTwo.Size = new Size(784, 247);
            this.splitContainerHorizTwo.SplitterDistance = 106;
            this.splitContainerHorizTwo.TabIndex = 1;
            //
            // splitContainer3
            //
            this.splitContainer3.Dock = DockStyle.Fill;
            this.splitContainer3.FixedPanel = FixedPanel.Panel1;
            this.splitContainer3.IsSplitterFixed = true;
            this.splitContainer3.Location = new Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = Orientation.Horizontal;
            this.splitContainer3.Panel1.BackColor = Color.FromArgb(216, 231, 190);
            this.splitContainer3.Panel1.Controls.Add(this.pictureBoxDeleteHelpLinkRef);
            this.splitContainer3.Panel1.Controls.Add(this.linkLabelDeleteHelpLinkRef);
            this.splitContainer3.Panel1.Controls.Add(this.labelHelpLinkRefs);
            this.splitContainer3.Panel2.Controls.Add(this.splitContainerVerticTwo);
            this.splitContainer3.Size = new Size(784, 106);
            this.splitContainer3.SplitterDistance = 34;
            this.splitContainer3.TabIndex = 0;
            //
            // pictureBoxDeleteHelpLinkRef
            //
            this.pictureBoxDeleteHelpLinkRef.Image = Resources.Bearbeiten_Loeschen_ALLG;
            this.pictureBoxDeleteHelpLinkRef.InitialImage = (Image)resources.GetObject("pictureBoxDeleteHelpLinkRef.InitialImage");
            this.pictureBoxDeleteHelpLinkRef.Location = new Point(632, 9);
            this.pictureBoxDeleteHelpLinkRef.Name = "pictureBoxDeleteHelpLinkRef";
            this.pictureBoxDeleteHelpLinkRef.Size = new Size(16, 16);
            this.pictureBoxDeleteHelpLinkRef.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxDeleteHelpLinkRef.TabIndex = 20;
            this.pictureBoxDeleteHelpLinkRef.TabStop = false;
            //
            // linkLabelDeleteHelpLinkRef
            //
            this.linkLabelDeleteHelpLinkRef.AutoSize = true;
            this.linkLabelDeleteHelpLinkRef.LinkColor = Color.Green;
            this.linkLabelDeleteHelpLinkRef.Location = new Point(651, 11);
            this.linkLabelDeleteHelpLinkRef.Name = "linkLabelDeleteHelpLinkRef";
            this.linkLabelDeleteHelpLinkRef.Size = new Size(0, 13);
            this.linkLabelDeleteHelpLinkRef.TabIndex = 19;
            this.linkLabelDeleteHelpLinkRef.TabStop = true;
            this.linkLabelDeleteHelpLinkRef.VisitedLinkColor = Color.FromArgb(0, 64, 0);
            this.linkLabelDeleteHelpLinkRef.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelDeleteHelpLinkRefLinkClicked);
            //
            // labelHelpLinkRefs
            //
            this.labelHelpLinkRefs.AutoSize = true;
            this.labelHelpLinkRefs.Location = new Point(8, 11);
            this.labelHelpLinkRefs.Name = "labelHelpLinkRefs";
            this.labelHelpLinkRefs.Size = new Size(0, 13);
            this.labelHelpLinkRefs.TabIndex = 5;
            //
            // splitContainerVerticTwo
            //
            this.splitContainerVerticTwo.Dock = DockStyle.Fill;
            this.splitContainerVerticTwo.Location = new Point(0, 0);
            this.splitContainerVerticTwo.Name = "splitContainerVerticTwo";
            this.splitContainerVerticTwo.Panel1.Controls.Add(this.extendedGridHelpLinkRefs);
            this.splitContainerVerticTwo.Panel2.Controls.Add(this.propertyGridHelpLinkRef);
            this.splitContainerVerticTwo.Size = new Size(784, 68);
            this.splitContainerVerticTwo.SplitterDistance = 472;
            this.splitContainerVerticTwo.TabIndex = 0;
            //
            // extendedGridHelpLinkRefs
            //
            this.extendedGridHelpLinkRefs.AlphaNumericComparisonMode = AlphaNumericComparisonMode.Default;
            this.extendedGridHelpLinkRefs.BodyContextMenuKey = null;
            this.extendedGridHelpLinkRefs.CalcFrequency = CalcFrequency.Asynchronous;
            this.extendedGridHelpLinkRefs.CommandBarHost = null;
            this.extendedGridHelpLinkRefs.ContextMenuStrip = this.contextMenuStripHelpLinkRefs;
            this.extendedGridHelpLinkRefs.DataSourceChangedOption = DataSourceChangedOptions.KeepSettings;
            this.extendedGridHelpLinkRefs.DefaultSettingsContextKey = null;
            this.extendedGridHelpLinkRefs.Dock = DockStyle.Fill;
            this.extendedGridHelpLinkRefs.FilterVisible = true;
            this.extendedGridHelpLinkRefs.GotoSearchStrategy = null;
            this.extendedGridHelpLinkRefs.GridSettingsChanged = true;
            this.extendedGridHelpLinkRefs.GroupByRowContextMenuKey = null;
            this.extendedGridHelpLinkRefs.HeaderContextMenuKey = null;
            this.extendedGridHelpLinkRefs.HeadersStyle = GridHeadersStyle.Standard;
            this.extendedGridHelpLinkRefs.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridHelpLinkRefs.Key = null;
            this.extendedGridHelpLinkRefs.Location = new Point(0, 0);
            this.extendedGridHelpLinkRefs.MenuStyle = MenuStyle.Default;
            this.extendedGridHelpLinkRefs.MouseHoverEffectRows = true;
            this.extendedGridHelpLinkRefs.MultiSelect = true;
            this.extendedGridHelpLinkRefs.Name = "extendedGridHelpLinkRefs";
            this.extendedGridHelpLinkRefs.OwnerWorkItem = null;
            this.extendedGridHelpLinkRefs.PrintTorderelIcon = false;
            this.extendedGridHelpLinkRefs.PrintFooter = false;
            this.extendedGridHelpLinkRefs.PrintHeader = false;
            this.extendedGridHelpLinkRefs.PrintOrientationLandscape = false;
            this.extendedGridHelpLinkRefs.ResetColumnCaption = true;
            this.extendedGridHelpLinkRefs.SelectedValue = null;
            this.extendedGridHelpLinkRefs.SimpleSearchProvider = null;
            this.extendedGridHelpLinkRefs.SingleBand = true;
            this.extendedGridHelpLinkRefs.Size = new Size(472, 68);
            this.extendedGridHelpLinkRefs.TabIndex = 9;
            this.extendedGridHelpLinkRefs.UseCalcManager = false;
            this.extendedGridHelpLinkRefs.UseDefaultColors = true;
            this.extendedGridHelpLinkRefs.ValueMember = null;
            this.extendedGridHelpLinkRefs.SelectionChanged += new EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridHelpLinkRefsSelectionChanged);
            //
            // contextMenuStripHelpLinkRefs
            //
            this.contextMenuStripHelpLinkRefs.Items.AddRange(new ToolStripItem[] { this.toolStripMenuItemDeleteHelpLinkRef });
            this.contextMenuStripHelpLinkRefs.Name = "contextMenuStripHelpLinkRefs";
            this.contextMenuStripHelpLinkRefs.Size = new Size(165, 26);
            //
            // toolStripMenuItemDeleteHelpLinkRef
            //
            this.toolStripMenuItemDeleteHelpLinkRef.Image = Resources.Bearbeiten_Loeschen_ALLG;
            this.toolStripMenuItemDeleteHelpLinkRef.Name = "toolStripMenuItemDeleteHelpLinkRef";
            this.toolStripMenuItemDeleteHelpLinkRef.Size = new Size(164, 22);
            this.toolStripMenuItemDeleteHelpLinkRef.Click += new EventHandler(this.ToolStripMenuItemDeleteHelpLinkRefClick);
            //
            // propertyGridHelpLinkRef
            //
            this.propertyGridHelpLinkRef.Dock = DockStyle.Fill;
            this.propertyGridHelpLinkRef.HelpVisible = false;
            this.propertyGridHelpLinkRef.LineColor = Color.FromArgb(165, 200, 130);
            this.propertyGridHelpLinkRef.Location = new Point(0, 0);
            this.propertyGridHelpLinkRef.Name = "propertyGridHelpLinkRef";
            this.propertyGridHelpLinkRef.PropertySort = PropertySort.Alphabetical;
            this.propertyGridHelpLinkRef.Size = new Size(308, 68);
            this.propertyGridHelpLinkRef.TabIndex = 5;
            this.propertyGridHelpLinkRef.ToolbarVisible = false;
            this.propertyGridHelpLinkRef.PropertyValueChanged += new PropertyValueChangedEventHandler(this.PropertyGridHelpLinkRefPropertyValueChanged);
            //
            // splitContainer8
            //
            this.splitContainer8.Dock = DockStyle.Fill;
            this.splitContainer8.FixedPanel = FixedPanel.Panel1;
            this.splitContainer8.IsSplitterFixed = true;
            this.splitContainer8.Location = new Point(0, 0);
            this.splitContainer8.Name = "splitContainer8";
            this.splitContainer8.Orientation = Orientation.Horizontal;
            this.splitContainer8.Panel1.BackColor = Color.FromArgb(216, 231, 190);
            this.splitContainer8.Panel1.Controls.Add(this.pictureBoxDeleteHelpStateLinkRefs);
            this.splitContainer8.Panel1.Controls.Add(this.linkLabelDeleteHelpStateLinkRefs);
            this.splitContainer8.Panel1.Controls.Add(this.labelHelpStateLinkRefs);
            this.splitContainer8.Panel2.Controls.Add(this.splitContainer9);
            this.splitContainer8.Size = new Size(784, 137);
            this.splitContainer8.SplitterDistance = 34;
            this.splitContainer8.TabIndex = 1;
            //
            // pictureBoxDeleteHelpStateLinkRefs
            //
            this.pictureBoxDeleteHelpStateLinkRefs.Image = Resources.Bearbeiten_Loeschen_ALLG;
            this.pictureBoxDeleteHelpStateLinkRefs.InitialImage = (Image)resources.GetObject("pictureBoxDeleteHelpStateLinkRefs.InitialImage");
            this.pictureBoxDeleteHelpStateLinkRefs.Location = new Point(632, 9);
            this.pictureBoxDeleteHelpStateLinkRefs.Name = "pictureBoxDeleteHelpStateLinkRefs";
            this.pictureBoxDeleteHelpStateLinkRefs.Size = new Size(16, 16);
            this.pictureBoxDeleteHelpStateLinkRefs.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxDeleteHelpStateLinkRefs.TabIndex = 20;
            this.pictureBoxDeleteHelpStateLinkRefs.TabStop = false;
            //
            // linkLabelDeleteHelpStateLinkRefs
            //
            this.linkLabelDeleteHelpStateLinkRefs.AutoSize = true;
            this.linkLabelDeleteHelpStateLinkRefs.LinkColor = Color.Green;
            this.linkLabelDeleteHelpStateLinkRefs.Location = new Point(651, 11);
            this.linkLabelDeleteHelpStateLinkRefs.Name = "linkLabelDeleteHelpStateLinkRefs";
            this.linkLabelDeleteHelpStateLinkRefs.Size = new Size(0, 13);
            this.linkLabelDeleteHelpStateLinkRefs.TabIndex = 19;
            this.linkLabelDeleteHelpStateLinkRefs.TabStop = true;
            this.linkLabelDeleteHelpStateLinkRefs.VisitedLinkColor = Color.FromArgb(0, 64, 0);
            this.linkLabelDeleteHelpStateLinkRefs.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelDeleteHelpStateLinkRefsLinkClicked);
            //
            // labelHelpStateLinkRefs
            //
            this.labelHelpStateLinkRefs.AutoSize = true;
            this.labelHelpStateLinkRefs.Location = new Point(8, 11);
            this.labelHelpStateLinkRefs.Name = "labelHelpStateLinkRefs";
            this.labelHelpStateLinkRefs.Size = new Size(0, 13);
            this.labelHelpStateLinkRefs.TabIndex = 5;
            //
            // splitContainer9
            //
            this.splitContainer9.Dock = DockStyle.Fill;
            this.splitContainer9.Location = new Point(0, 0);
            this.splitContainer9.Name = "splitContainer9";
            this.splitContainer9.Panel1.Controls.Add(this.extendedGridHelpStateLinkRefs);
            this.splitContainer9.Panel2.Controls.Add(this.propertyGridHelpStateLinkRef);
            this.splitContainer9.Panel2Collapsed = true;
            this.splitContainer9.Size = new Size(784, 99);
            this.splitContainer9.SplitterDistance = 477;
            this.splitContainer9.TabIndex = 0;
            //
            // extendedGridHelpStateLinkRefs
            //
            this.extendedGridHelpStateLinkRefs.AlphaNumericComparisonMode = AlphaNumericComparisonMode.Default;
            this.extendedGridHelpStateLinkRefs.BodyContextMenuKey = null;
            this.extendedGridHelpStateLinkRefs.CalcFrequency = CalcFrequency.Asynchronous;
            this.extendedGridHelpStateLinkRefs.CommandBarHost = null;
            this.extendedGridHelpStateLinkRefs.ContextMenuStrip = this.contextMenuStripHelpLinkRefs;
            this.extendedGridHelpStateLinkRefs.DataSourceChangedOption = DataSourceChangedOptions.KeepSettings;
            this.extendedGridHelpStateLinkRefs.DefaultSettingsContextKey = null;
            this.extendedGridHelpStateLinkRefs.Dock = DockStyle.Fill;
            this.extendedGridHelpStateLinkRefs.FilterVisible = true;
            this.extendedGridHelpStateLinkRefs.GotoSearchStrategy = null;
            this.extendedGridHelpStateLinkRefs.GridSettingsChanged = true;
            this.extendedGridHelpStateLinkRefs.GroupByRowContextMenuKey = null;
            this.extendedGridHelpStateLinkRefs.HeaderContextMenuKey = null;
            this.extendedGridHelpStateLinkRefs.HeadersStyle = GridHeadersStyle.Standard;
            this.extendedGridHelpStateLinkRefs.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridHelpStateLinkRefs.Key = null;
            this.extendedGridHelpStateLinkRefs.Location = new Point(0, 0);
            this.extendedGridHelpStateLinkRefs.MenuStyle = MenuStyle.Default;
            this.extendedGridHelpStateLinkRefs.MouseHoverEffectRows = true;
            this.extendedGridHelpStateLinkRefs.MultiSelect = true;
            this.extendedGridHelpStateLinkRefs.Name = "extendedGridHelpStateLinkRefs";
            this.extendedGridHelpStateLinkRefs.OwnerWorkItem = null;
            this.extendedGridHelpStateLinkRefs.PrintTorderelIcon = false;
            this.extendedGridHelpStateLinkRefs.PrintFooter = false;
            this.extendedGridHelpStateLinkRefs.PrintHeader = false;
            this.extendedGridHelpStateLinkRefs.PrintOrientationLandscape = false;
            this.extendedGridHelpStateLinkRefs.ResetColumnCaption = true;
            this.extendedGridHelpStateLinkRefs.SelectedValue = null;
            this.extendedGridHelpStateLinkRefs.SimpleSearchProvider = null;
            this.extendedGridHelpStateLinkRefs.SingleBand = true;
            this.extendedGridHelpStateLinkRefs.Size = new Size(784, 99);
            this.extendedGridHelpStateLinkRefs.TabIndex = 9;
            this.extendedGridHelpStateLinkRefs.UseCalcManager = false;
            this.extendedGridHelpStateLinkRefs.UseDefaultColors = true;
            this.extendedGridHelpStateLinkRefs.ValueMember = null;
            //
            // propertyGridHelpStateLinkRef
            //
            this.propertyGridHelpStateLinkRef.Dock = DockStyle.Fill;
            this.propertyGridHelpStateLinkRef.HelpVisible = false;
            this.propertyGridHelpStateLinkRef.LineColor = Color.FromArgb(165, 200, 130);
            this.propertyGridHelpStateLinkRef.Location = new Point(0, 0);
            this.propertyGridHelpStateLinkRef.Name = "propertyGridHelpStateLinkRef";
            this.propertyGridHelpStateLinkRef.PropertySort = PropertySort.Alphabetical;
            this.propertyGridHelpStateLinkRef.Size = new Size(96, 100);
            this.propertyGridHelpStateLinkRef.TabIndex = 5;
            this.propertyGridHelpStateLinkRef.ToolbarVisible = false;
            //
            // buttonClose
            //
            this.buttonClose.BackColor = SystemColors.Control;
            this.buttonClose.DialogResult = DialogResult.OK;
            this.buttonClose.Location = new Point(11, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.TabIndex = 5;
            this.buttonClose.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new EventHandler(this.ButtonCloseClick);
            //
            // HelpLinkManagementForm
            //
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(784, 515);
            this.Controls.Add(this.splitContainer1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(800, 550);
            this.Name = "HelpLinkManagementForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.HelpLinkManagementFormFormClosed);
            this.Load += new EventHandler(this.HelpLinkManagementFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainerHorizOne.Panel1.ResumeLayout(false);
            this.splitContainerHorizOne.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerHorizOne).EndInit();
            this.splitContainerHorizOne.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer5).EndInit();
            this.splitContainer5.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBoxBrowse).EndInit();
            ((ISupportInitialize)this.pictureBoxAddNewHelpLink).EndInit();
            ((ISupportInitialize)this.pictureBoxDeleteHelpLink).EndInit();
            this.splitContainerVerticOne.Panel1.ResumeLayout(false);
            this.splitContainerVerticOne.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerVerticOne).EndInit();
            this.splitContainerVerticOne.ResumeLayout(false);
            this.contextMenuStripHelpLinks.ResumeLayout(false);
            this.splitContainerHorizTwo.Panel1.ResumeLayout(false);
            this.splitContainerHorizTwo.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerHorizTwo).EndInit();
            this.splitContainerHorizTwo.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer3).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBoxDeleteHelpLinkRef).EndInit();
            this.splitContainerVerticTwo.Panel1.ResumeLayout(false);
            this.splitContainerVerticTwo.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainerVerticTwo).EndInit();
            this.splitContainerVerticTwo.ResumeLayout(false);
            this.contextMenuStripHelpLinkRefs.ResumeLayout(false);
            this.splitContainer8.Panel1.ResumeLayout(false);
            this.splitContainer8.Panel1.PerformLayout();
            this.splitContainer8.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer8).EndInit();
            this.splitContainer8.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBoxDeleteHelpStateLinkRefs).EndInit();
            this.splitContainer9.Panel1.ResumeLayout(false);
            this.splitContainer9.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer9).EndInit();
            this.splitContainer9.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
