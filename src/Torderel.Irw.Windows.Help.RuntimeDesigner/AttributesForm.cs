/*
 * Shows, in a dialog, every attribute that TypeDescriptor reports for one object, listed by
 * attribute type name in a sortable grid, and lets the user open a property grid on a chosen
 * attribute. The constructor stores the object and the owning work item, builds the controls and
 * subscribes to the work item's Terminated event so that the form closes with it. On Load the
 * caption gets the optional ObjectName suffix, the grid is filled, and saved window and grid
 * settings are restored. On FormClosed the current settings are written back. A double-click on a
 * row and the properties button share one path, which reads the attribute instance from a hidden
 * grid column.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal class AttributesForm : Form
    {
        /// <summary>
        /// The object whose attributes are listed; it is read only when the grid is filled during
        /// Load.
        /// </summary>
        private readonly object attributesObject;
        /// <summary>
        /// Supplies the Terminated event that closes this form, and is handed to every
        /// PropertyGridForm opened from here.
        /// </summary>
        private readonly WorkItem parentWorkItem;

        /// <summary>
        /// Optional caption suffix; it must be set before the form loads, because the title is
        /// built only once, in the Load handler.
        /// </summary>
        private string objectName;

        private IContainer components;
        private SplitContainer splitContainer1;
        private Button buttonClose;
        private ExtendedGrid extendedGridAttributes;
        private Button buttonProperties;

        /// <summary>
        /// parentWorkItem must not be null, since the constructor subscribes to its Terminated
        /// event. InitializeComponent must run before the texts and colors below are set, because
        /// the controls exist only after it.
        /// </summary>
        public AttributesForm(WorkItem parentWorkItem, object attributesObject)
        {
            this.parentWorkItem = parentWorkItem;
            this.attributesObject = attributesObject;

            InitializeComponent();

            buttonClose.Text = Properties.Resources.CloseButton;
            Text = Properties.Resources.HrdAttributes;
            buttonProperties.Text = Properties.Resources.ViewPropertiesButton;

            // This runs after InitializeComponent, which set UseDefaultColors to true, so these
            // values replace the designer settings.
            extendedGridAttributes.UseDefaultColors = false;
            extendedGridAttributes.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            extendedGridAttributes.SelectionBackColor = Color.FromArgb(165, 200, 130);

            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        #region Public Properties

        /// <summary>
        /// Sealing the override means the Text assignment in the constructor cannot reach an
        /// override in a derived class.
        /// </summary>
        public sealed override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Set the Browsable-Attribute of all Properties to true
        /// </summary>
        /// <param name="obj">Object with Properties</param>
        /// <remarks>Makes all attributes from an object visible</remarks>
        public static void MakeAllPropertiesBrowsable(object obj)
        {
            // Passing true ignores any custom type descriptor of obj. Each descriptor's attribute
            // array is replaced through the protected AttributeArray property that
            // PropertyDescriptor inherits from MemberDescriptor, reached by reflection. A
            // descriptor type on which that property is missing or not writable is left unchanged.
            PropertyDescriptorCollection objProperties = TypeDescriptor.GetProperties(obj, true);
            foreach (PropertyDescriptor objPropertyDescriptor in objProperties)
            {
                // Records whether the property has any BrowsableAttribute at all; if it has none,
                // one is added after the inner loop.
                bool objHasBrowsableAttribute = false;
                foreach (Attribute objAttribute in objPropertyDescriptor.Attributes)
                {
                    if (objAttribute is BrowsableAttribute)
                    {
                        objHasBrowsableAttribute = true;
                        BrowsableAttribute objBrowsableAttribute = objAttribute as BrowsableAttribute;
                        // Only a Browsable(false) triggers a rewrite. In the copied array every
                        // BrowsableAttribute becomes Browsable(true), and all other attributes
                        // keep their positions.
                        if (!objBrowsableAttribute.Browsable)
                        {
                            Type objType = objPropertyDescriptor.GetType();
                            PropertyInfo objProperty = objType.GetProperty("AttributeArray",
                                              BindingFlags.NonPublic | BindingFlags.Instance);

                            if (objProperty != null && objProperty.CanWrite)
                            {
                                Attribute[] objAttributes = new Attribute[objPropertyDescriptor.Attributes.Count];
                                objPropertyDescriptor.Attributes.CopyTo(objAttributes, 0);
                                for (int i = 0; i < objPropertyDescriptor.Attributes.Count; i++)
                                {
                                    if (objAttributes[i] is BrowsableAttribute)
                                        objAttributes[i] = new BrowsableAttribute(true);
                                }
                                objProperty.SetValue(objPropertyDescriptor, objAttributes, null);
                            }
                        }

                    }
                }

                // FromExisting builds a new collection with Browsable(true) added. For example, a
                // property with three attributes and no BrowsableAttribute ends up with an array
                // of four.
                if (!objHasBrowsableAttribute)
                {
                    Type objType = objPropertyDescriptor.GetType();
                    PropertyInfo objProperty = objType.GetProperty("AttributeArray",
                                      BindingFlags.NonPublic | BindingFlags.Instance);

                    if (objProperty != null && objProperty.CanWrite)
                    {
                        AttributeCollection objAttributeCollection =
                            AttributeCollection.FromExisting
                                (objPropertyDescriptor.Attributes, new BrowsableAttribute(true));

                        Attribute[] objAttributes = new Attribute[objAttributeCollection.Count];
                        objAttributeCollection.CopyTo(objAttributes, 0);

                        objProperty.SetValue(objPropertyDescriptor, objAttributes, null);
                    }
                }
            }
        }

        public string ObjectName
        {
            get { return objectName; }
            set { objectName = value; }
        }

        #endregion


        #region Private Event-Handler

        /// <summary>
        /// Close also raises FormClosed, so the settings are saved even when the form is closed by
        /// its work item.
        /// </summary>
        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// If the title is T and ObjectName is "orders", the caption becomes "T - orders". The grid
        /// is filled before LoadSettings so that the restored grid layout meets columns that
        /// already exist.
        /// </summary>
        private void AttributesFormLoad(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(objectName))
            {
                Text = Text + " - " + objectName;
            }

            InitExtendedGrid();
            LoadSettings();
        }

        /// <summary>
        /// Runs on every close, whether through the button, the window frame or work item
        /// termination.
        /// </summary>
        private void AttributesFormFormClosed(object sender, FormClosedEventArgs e)
        {
            SaveSettings();
        }

        #endregion

        /// <summary>
        /// A double-click on a row behaves exactly like the properties button.
        /// </summary>
        private void ExtendedGridAttributesDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
        {
            ButtonPropertiesClick(sender, EventArgs.Empty);
        }


        #region Private Methodes

        /// <summary>
        /// Acts only when the first selected row is a data row. The attribute instance comes from
        /// the hidden Objekt column of the bound DataRowView. It is then shown in a modal
        /// PropertyGridForm, which the using block disposes after the dialog closes.
        /// </summary>
        private void ButtonPropertiesClick(object sender, EventArgs e)
        {
            if (extendedGridAttributes.Selection != null &&
                extendedGridAttributes.Selection.Rows.Count > 0 &&
                extendedGridAttributes.Selection.Rows[0].IsDataRow)
            {
                object objAttributeObject =
                    ((DataRowView) extendedGridAttributes.Selection.Rows[0].BindedObject)
                    .Row[Properties.Resources.Objekt];
                if(objAttributeObject != null)
                {
                    using (PropertyGridForm form = new PropertyGridForm(parentWorkItem, objAttributeObject))
                    {
                        // The attribute's ToString becomes the caption suffix of the child dialog.
                        form.ObjectName = objAttributeObject.ToString();
                        form.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// BeginUpdate and EndUpdate bracket the whole rebuild, so the grid is refreshed once after
        /// binding, sorting and hiding.
        /// </summary>
        private void InitExtendedGrid()
        {
            extendedGridAttributes.BeginUpdate();

            AttributeCollection objAttributes = TypeDescriptor.GetAttributes(attributesObject);

            DataSet attributesGridDataset = new DataSet();
            attributesGridDataset.Locale = System.Globalization.CultureInfo.InvariantCulture;

            DataTable attributesGridDatatable = new DataTable();
            attributesGridDatatable.Locale = System.Globalization.CultureInfo.InvariantCulture;

            // The first column holds the type name as text for display and sorting. The second
            // column, typed object, keeps the attribute instance itself so that
            // ButtonPropertiesClick can retrieve it.
            attributesGridDatatable.Columns.Add(Properties.Resources.Attribut);
            attributesGridDatatable.Columns.Add(Properties.Resources.Objekt, typeof (object));

            foreach (Attribute objAttribute in objAttributes)
            {
                // For example, a DesignerAttribute yields
                // "System.ComponentModel.DesignerAttribute" in the first cell and the instance
                // itself in the second.
                attributesGridDatatable.Rows.Add(new Object[] {objAttribute.GetType().ToString(), objAttribute});
            }

            attributesGridDataset.Tables.Add(attributesGridDatatable);
            extendedGridAttributes.DataSource = attributesGridDataset;

            // Rows are sorted by type name. The object column is hidden but stays in each data row
            // for the properties button.
            extendedGridAttributes.AddSortedColumns(0, new[] { Properties.Resources.Attribut });
            extendedGridAttributes.GetColumn(0, Properties.Resources.Objekt).Visible = false;
            extendedGridAttributes.EndUpdate();
        }

        /// <summary>
        /// Loads settings of the form
        /// </summary>
        private void LoadSettings()
        {
            AttributesFormSettings objSettings = new AttributesFormSettings();
            objSettings.Load();

            // StartPosition must become Manual for the restored Location to be used instead of
            // CenterParent. With Revision 0 the designer centering stays, while Size is applied in
            // either case.
            if (objSettings.Revision != 0)
            {
                Location = objSettings.Location;
                StartPosition = FormStartPosition.Manual;
                WindowState = objSettings.WindowState;
            }

            Size = objSettings.Size;

            // A grid layout is restored only when the stored settings contain one.
            if (objSettings.GridAttributes != null)
                extendedGridAttributes.LoadSettings(extendedGridAttributes, objSettings.GridAttributes);
        }

        /// <summary>
        /// Saves settings of the form
        /// </summary>
        private void SaveSettings()
        {
            // Because of the "as" cast, GridAttributes is null if the grid returns some other
            // settings type, and LoadSettings then skips the grid.
            AttributesFormSettings objSettings = new AttributesFormSettings
                {
                    Location = Location,
                    Size = Size,
                    WindowState = WindowState,
                    GridAttributes =
                        extendedGridAttributes.SaveSettings(extendedGridAttributes) as
                        GridSettings
                };

            objSettings.Save();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not on
            // finalization; the base class then releases the form itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a horizontal split container with the grid filling the upper panel
        /// and both buttons in the lower panel, which stays fixed. It is 521 high with the splitter
        /// at 480, which leaves 41 pixels, splitter included, for the buttons. It also wires the
        /// Load, FormClosed, Click and double-click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AttributesForm));
            this.splitContainer1 = new SplitContainer();
            this.extendedGridAttributes = new ExtendedGrid();
            this.buttonProperties = new Button();
            this.buttonClose = new Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.extendedGridAttributes);
            this.splitContainer1.Panel2.Controls.Add(this.buttonProperties);
            this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer1.Size = new Size(629, 521);
            this.splitContainer1.SplitterDistance = 480;
            this.splitContainer1.TabIndex = 0;
            // 
            // extendedGridAttributes
            // 
            this.extendedGridAttributes.BodyContextMenuKey = null;
            this.extendedGridAttributes.CommandBarHost = null;
            this.extendedGridAttributes.DataSourceChangedOption = DataSourceChangedOptions.KeepLayout;
            this.extendedGridAttributes.DefaultSettingsContextKey = null;
            this.extendedGridAttributes.Dock = DockStyle.Fill;
            this.extendedGridAttributes.FilterVisible = true;
            this.extendedGridAttributes.GridSettingsChanged = true;
            this.extendedGridAttributes.GroupByRowContextMenuKey = null;
            this.extendedGridAttributes.HeaderContextMenuKey = null;
            this.extendedGridAttributes.HeadersStyle = GridHeadersStyle.Standard;
            this.extendedGridAttributes.Key = null;
            this.extendedGridAttributes.Location = new Point(0, 0);
            this.extendedGridAttributes.MenuStyle = MenuStyle.Default;
            this.extendedGridAttributes.MouseHoverEffectRows = true;
            this.extendedGridAttributes.Name = "extendedGridAttributes";
            this.extendedGridAttributes.NoDataPrompt = "null";
            this.extendedGridAttributes.OwnerWorkItem = null;
            this.extendedGridAttributes.PrintTorderelIcon = false;
            this.extendedGridAttributes.PrintFooter = false;
            this.extendedGridAttributes.PrintHeader = false;
            this.extendedGridAttributes.PrintOrientationLandscape = false;
            this.extendedGridAttributes.ResetColumnCaption = true;
            this.extendedGridAttributes.SelectedValue = null;
            this.extendedGridAttributes.ShowGroupByColumns = true;
            this.extendedGridAttributes.SingleBand = true;
            this.extendedGridAttributes.Size = new Size(629, 480);
            this.extendedGridAttributes.TabIndex = 3;
            this.extendedGridAttributes.UseDefaultColors = true;
            this.extendedGridAttributes.ValueMember = null;
            this.extendedGridAttributes.DoubleClickSelectedRow += this.ExtendedGridAttributesDoubleClickSelectedRow;
            // 
            // buttonProperties
            // 
            this.buttonProperties.BackColor = SystemColors.Control;
            this.buttonProperties.Location = new Point(103, 7);
            this.buttonProperties.Name = "buttonProperties";
            this.buttonProperties.Size = new Size(102, 23);
            this.buttonProperties.TabIndex = 8;
            this.buttonProperties.UseVisualStyleBackColor = false;
            this.buttonProperties.Click += this.ButtonPropertiesClick;
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = SystemColors.Control;
            this.buttonClose.Location = new Point(11, 7);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += this.ButtonCloseClick;
            // 
            // AttributesForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(216, 231, 190);
            this.ClientSize = new Size(629, 521);
            this.Controls.Add(this.splitContainer1);
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            this.Name = "AttributesForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += this.AttributesFormLoad;
            this.FormClosed += this.AttributesFormFormClosed;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
