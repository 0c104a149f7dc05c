/*
 * Shows, in a dialog, the full names of all interfaces implemented by one object's runtime type,
 * in a single-column sortable grid. Construction stores the object and the owning work item,
 * builds the controls and closes the form when that work item terminates. On Load the caption gets
 * the optional ObjectName suffix, the grid is filled, and saved window and grid settings are
 * restored. On FormClosed those settings are saved again. A static helper can also mark every
 * property of any object as browsable.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    /// <summary>
    /// Window with informations about the interfaces of an object
    /// </summary>
    internal class InterfacesForm : Form
    {
        /// <summary>
        /// Must not be null, because GetType is called on it when the grid is filled during Load.
        /// </summary>
        private readonly object interfacesObject;
        /// <summary>
        /// Its Terminated event closes this form.
        /// </summary>
        private readonly WorkItem parentWorkItem;

        /// <summary>
        /// Optional caption suffix; it is read only once, in the Load handler, so it must be set
        /// before the form is shown.
        /// </summary>
        private string objectName;

        private IContainer components;
        private SplitContainer splitContainer1;
        private Button buttonClose;
        private ExtendedGrid extendedGridInterfaces;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentWorkItem"></param>
        /// <param name="interfacesObject"></param>
        public InterfacesForm(WorkItem parentWorkItem, object interfacesObject)
        {
            this.parentWorkItem = parentWorkItem;
            this.interfacesObject = interfacesObject;

            InitializeComponent();

            buttonClose.Text = Properties.Resources.CloseButton;
            Text = Properties.Resources.RtdInterfaces;

            // Runs after InitializeComponent, so these colors replace the designer's
            // UseDefaultColors = true.
            extendedGridInterfaces.UseDefaultColors = false;
            extendedGridInterfaces.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            extendedGridInterfaces.SelectionBackColor = Color.FromArgb(165, 200, 130);

            // Requires a non-null parentWorkItem. The handler closes the form, which in turn saves
            // its settings.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        #region Public Properties

        /// <summary>
        /// Sealed so that the constructor's Text assignment cannot call into a derived override.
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
        /// Sets the Browsable-Attribute of all Properties to true
        /// </summary>
        /// <param name="obj">Object with Properties</param>
        /// <remarks>Makes all attributes from an object visible</remarks>
        public static void MakeAllPropertiesBrowsable(object obj)
        {
            // Custom type descriptors are ignored. Each descriptor's attribute array is swapped
            // through the protected AttributeArray property inherited from MemberDescriptor,
            // reached by reflection. If that property is missing or not writable, the descriptor
            // is left as it is.
            PropertyDescriptorCollection objProperties = TypeDescriptor.GetProperties(obj, true);
            foreach (PropertyDescriptor objPropertyDescriptor in objProperties)
            {
                bool objHasBrowsableAttribute = false;
                foreach (Attribute objAttribute in objPropertyDescriptor.Attributes)
                {
                    if (objAttribute is BrowsableAttribute)
                    {
                        objHasBrowsableAttribute = true;
                        BrowsableAttribute objBrowsableAttribute = objAttribute as BrowsableAttribute;
                        // Only Browsable(false) causes a rewrite, and every BrowsableAttribute in
                        // the copy becomes Browsable(true).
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

                // With no BrowsableAttribute present, Browsable(true) is appended; for example,
                // two attributes become three.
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

        #region Private Eventhandlers

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// If the title is T and ObjectName is "orders", the caption reads "T - orders". The grid
        /// is filled first so that LoadSettings applies the saved layout to existing columns.
        /// </summary>
        private void InterfacesFormLoad(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(objectName))
            {
                Text = Text + " - " + objectName;
            }

            InitExtendedGrid();
            LoadSettings();
        }

        /// <summary>
        /// Runs on every close, including one triggered by work item termination.
        /// </summary>
        private void InterfacesFormFormClosed(object sender, FormClosedEventArgs e)
        {
            SaveSettings();
        }
        #endregion

        #region Private Methodes

        private void InitExtendedGrid()
        {
            // GetInterfaces returns every interface of the runtime type, including those inherited
            // from base types or other interfaces, in no fixed order. The grid sort below decides
            // the displayed order.
            Type[] objInterfaces = interfacesObject.GetType().GetInterfaces();
            var interfacesGridDataset = new DataSet();
            var interfacesGridDatatable = new DataTable();

            interfacesGridDatatable.Columns.Add(Properties.Resources.Interface, typeof (string));

            foreach (Type objInterface in objInterfaces)
            {
                // Type.ToString gives the full name; a constructed generic appears, for example,
                // as "System.Collections.Generic.IEnumerable`1[System.String]".
                interfacesGridDatatable.Rows.Add(new Object[] {objInterface.ToString()});
            }

            interfacesGridDataset.Tables.Add(interfacesGridDatatable);
            extendedGridInterfaces.DataSource = interfacesGridDataset;

            // Rows are sorted on the single interface column.
            extendedGridInterfaces.AddSortedColumns(0, new[] {Properties.Resources.Interface});
        }

        /// <summary>
        /// Loads settings of the form
        /// </summary>
        private void LoadSettings()
        {
            var objSettings = new InterfacesFormSettings();
            objSettings.Load();

            // Only a non-zero Revision restores Location and WindowState, and StartPosition must
            // be Manual for that Location to replace CenterParent. Size is applied in every case.
            if (objSettings.Revision != 0)
            {
                Location = objSettings.Location;
                StartPosition = FormStartPosition.Manual;
                WindowState = objSettings.WindowState;
            }

            Size = objSettings.Size;

            // The grid layout is restored only when one has been stored.
            if (objSettings.GridInterfaces != null)
                extendedGridInterfaces.LoadSettings(extendedGridInterfaces, objSettings.GridInterfaces);
        }

        /// <summary>
        /// Saves settings of the form
        /// </summary>
        private void SaveSettings()
        {
            // The "as" cast stores null when the grid returns another settings type, which makes
            // LoadSettings skip the grid.
            var objSettings = new InterfacesFormSettings
            {
                Location = Location,
                Size = Size,
                WindowState = WindowState,
                GridInterfaces =
                    extendedGridInterfaces.SaveSettings(extendedGridInterfaces) as
                    GridSettings
            };

            objSettings.Save();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose, not on
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the grid in the upper panel of a horizontal split container, with the close
        /// button in the fixed lower panel. The splitter sits at 480 of 521, leaving 41 pixels. It
        /// also wires the Load, FormClosed and button Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InterfacesForm));
            this.splitContainer1 = new SplitContainer();
            this.extendedGridInterfaces = new ExtendedGrid();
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
            this.splitContainer1.Panel1.Controls.Add(this.extendedGridInterfaces);
            this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer1.Size = new Size(629, 521);
            this.splitContainer1.SplitterDistance = 480;
            this.splitContainer1.TabIndex = 0;
            // 
            // extendedGridInterfaces
            // 
            this.extendedGridInterfaces.BodyContextMenuKey = null;
            this.extendedGridInterfaces.CommandBarHost = null;
            this.extendedGridInterfaces.DataSourceChangedOption = DataSourceChangedOptions.KeepLayout;
            this.extendedGridInterfaces.DefaultSettingsContextKey = null;
            this.extendedGridInterfaces.Dock = DockStyle.Fill;
            this.extendedGridInterfaces.FilterVisible = true;
            this.extendedGridInterfaces.GridSettingsChanged = true;
            this.extendedGridInterfaces.GroupByRowContextMenuKey = null;
            this.extendedGridInterfaces.HeaderContextMenuKey = null;
            this.extendedGridInterfaces.HeadersStyle = GridHeadersStyle.Standard;
            this.extendedGridInterfaces.Key = null;
            this.extendedGridInterfaces.Location = new Point(0, 0);
            this.extendedGridInterfaces.MenuStyle = MenuStyle.Default;
            this.extendedGridInterfaces.MouseHoverEffectRows = true;
            this.extendedGridInterfaces.Name = "extendedGridInterfaces";
            this.extendedGridInterfaces.NoDataPrompt = "null";
            this.extendedGridInterfaces.OwnerWorkItem = null;
            this.extendedGridInterfaces.PrintTorderelIcon = false;
            this.extendedGridInterfaces.PrintFooter = false;
            this.extendedGridInterfaces.PrintHeader = false;
            this.extendedGridInterfaces.PrintOrientationLandscape = false;
            this.extendedGridInterfaces.ResetColumnCaption = true;
            this.extendedGridInterfaces.SelectedValue = null;
            this.extendedGridInterfaces.ShowGroupByColumns = true;
            this.extendedGridInterfaces.SingleBand = true;
            this.extendedGridInterfaces.Size = new Size(629, 480);
            this.extendedGridInterfaces.TabIndex = 3;
            this.extendedGridInterfaces.UseDefaultColors = true;
            this.extendedGridInterfaces.ValueMember = null;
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
            // InterfacesForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(216, 231, 190);
            this.ClientSize = new Size(629, 521);
            this.Controls.Add(this.splitContainer1);
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            this.Name = "InterfacesForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += this.InterfacesFormLoad;
            this.FormClosed += this.InterfacesFormFormClosed;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
