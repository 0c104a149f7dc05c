/*
 * Shows, in a sortable grid, every interface that the runtime type of a given object implements,
 * and closes itself when its parent work item terminates or its Close button is clicked. The
 * constructor runs the designer setup, overrides the grid colours and subscribes to the work
 * item's Terminated event. The Load handler then adds the object name to the caption and fills the
 * grid, so ObjectName must be set before the form is shown. A static helper uses reflection to
 * make an object's property descriptors browsable. A separate comparer orders ListViewItems by one
 * subitem, as text or as whole numbers.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;

#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal class InterfacesForm : Form
    {
        private readonly object _interfacesObject;
        private readonly WorkItem _parentWorkItem;
        private string _objectName;
        private IContainer components;
        private SplitContainer splitContainer1;
        private Button buttonClose;
        private ExtendedGrid extendedGridInterfaces;

        public InterfacesForm(WorkItem parentWorkItem, object interfacesObject)
        {
            _parentWorkItem = parentWorkItem;
            _interfacesObject = interfacesObject;
            InitializeComponent();

            // These colour settings must come after InitializeComponent, which sets
            // UseDefaultColors to true and assigns its own row and selection colours; set any
            // earlier, they would be overwritten.
            extendedGridInterfaces.UseDefaultColors = false;
            extendedGridInterfaces.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            extendedGridInterfaces.SelectionBackColor = Color.FromArgb(165, 200, 130);

            _parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        #region members

        /// <summary>
        /// Read only by the Load handler, so a value set after the form has loaded does not change
        /// the caption.
        /// </summary>
        public string ObjectName
        {
            get
            {
                return _objectName;
            }

            set
            {
                _objectName = value;
            }
        }

        /// <summary>
        /// Uses descriptors from TypeDescriptor.GetProperties with noCustomTypeDesc set to true. A
        /// false BrowsableAttribute is replaced by Browsable(true), and a missing one is appended.
        /// The new array is written back through the non-public AttributeArray property. If that
        /// property is absent or read-only, the descriptor is left as it was.
        /// </summary>
        public static void MakeAllPropertiesBrowsable(object obj)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj, true);

            foreach (PropertyDescriptor propertyDescriptor in properties)
            {
                bool bFoundBrowsableAttribute = false;
                foreach (Attribute attribute in propertyDescriptor.Attributes)
                {
                    if (attribute is BrowsableAttribute)
                    {
                        bFoundBrowsableAttribute = true;
                        BrowsableAttribute browsableAttribute = attribute as BrowsableAttribute;
                        if (!browsableAttribute.Browsable)
                        {
                            Type type = propertyDescriptor.GetType();
                            PropertyInfo propertyInfo = type.GetProperty("AttributeArray",
                                                                         BindingFlags.NonPublic | BindingFlags.Instance);
                            if (propertyInfo != null && propertyInfo.CanWrite)
                            {
                                // The attribute collection cannot be edited in place, so it is
                                // copied into an array, patched and assigned back whole.
                                Attribute[] attributes = new Attribute[propertyDescriptor.Attributes.Count];
                                propertyDescriptor.Attributes.CopyTo(attributes, 0);
                                for (int i = 0; i < propertyDescriptor.Attributes.Count; ++i)
                                {
                                    if (attributes[i] is BrowsableAttribute)
                                    {
                                        attributes[i] = new BrowsableAttribute(true);
                                    }
                                }
                                propertyInfo.SetValue(propertyDescriptor, attributes, null);
                            }
                        }
                    }
                }

                // A property with no BrowsableAttribute at all still gets one, so every descriptor
                // ends up marked browsable whenever the reflection write succeeds.
                if (!bFoundBrowsableAttribute)
                {
                    Type type = propertyDescriptor.GetType();
                    PropertyInfo propertyInfo = type.GetProperty("AttributeArray",
                                                                 BindingFlags.NonPublic | BindingFlags.Instance);
                    if (propertyInfo != null && propertyInfo.CanWrite)
                    {
                        // FromExisting returns a new collection holding the existing attributes
                        // plus the added one.
                        AttributeCollection propertyAttributeCollection = AttributeCollection.FromExisting(
                            propertyDescriptor.Attributes, new BrowsableAttribute(true));
                        Attribute[] attributes = new Attribute[propertyAttributeCollection.Count];
                        propertyAttributeCollection.CopyTo(attributes, 0);
                        propertyInfo.SetValue(propertyDescriptor, attributes, null);
                    }
                }
            }
        }

        #endregion

        #region event handler

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        private void InterfacesFormLoad(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(_objectName))
            {
                // Only this step reads _objectName. With a null or empty name the caption stays at
                // the designer text.
                Text = Text + " - " + _objectName;
            }

            InitExtendedGrid();
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds a one-column table with a row for each interface type, for example
        /// "System.IDisposable". An object that implements no interfaces gives an empty table. The
        /// table is wrapped in a DataSet before it is bound to the grid.
        /// </summary>
        private void InitExtendedGrid()
        {
            // GetInterfaces also returns interfaces inherited through base types and other
            // interfaces, not just those declared on the object's own class.
            Type[] interfaceTypes = _interfacesObject.GetType().GetInterfaces();

            DataSet ds = new DataSet();
            DataTable dtNew = new DataTable();
            dtNew.Columns.Add("Interface", typeof(string));

            foreach (Type interfaceType in interfaceTypes)
            {
                dtNew.Rows.Add(new object[] { interfaceType.ToString() });
            }

            ds.Tables.Add(dtNew);
            extendedGridInterfaces.DataSource = ds;
            extendedGridInterfaces.AddSortedColumns(0, new string[] { "Interface" });
        }

        #endregion
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so this check normally skips
            // the call and only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.extendedGridInterfaces);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer1.Size = new Size(629, 521);
            this.splitContainer1.SplitterDistance = 480;
            this.splitContainer1.TabIndex = 0;
            // 
            // extendedGridInterfaces
            // 
            this.extendedGridInterfaces.BodyContextMenuKey = null;
            this.extendedGridInterfaces.BorderColor = SystemColors.GradientInactiveCaption;
            this.extendedGridInterfaces.Dock = DockStyle.Fill;
            this.extendedGridInterfaces.FilterVisible = true;
            this.extendedGridInterfaces.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.ApplyLayoutAndSortAndFilterAndViews;
            this.extendedGridInterfaces.GridLinesColor = SystemColors.ControlLight;
            this.extendedGridInterfaces.GroupByRowContextMenuKey = null;
            this.extendedGridInterfaces.HeaderContextMenuKey = null;
            this.extendedGridInterfaces.HeadersBackColor = SystemColors.Window;
            this.extendedGridInterfaces.HeadersForeColor = SystemColors.ControlText;
            this.extendedGridInterfaces.HeadersStyle = GridHeadersStyle.Flat;
            this.extendedGridInterfaces.Key = null;
            this.extendedGridInterfaces.Location = new Point(0, 0);
            this.extendedGridInterfaces.MenuStyle = MenuStyle.Torderel;
            this.extendedGridInterfaces.MouseHoverEffectRows = true;
            this.extendedGridInterfaces.Name = "extendedGridInterfaces";
            this.extendedGridInterfaces.NoDataPrompt = "null";
            this.extendedGridInterfaces.OwnerWorkItem = null;
            this.extendedGridInterfaces.PrintTorderelIcon = false;
            this.extendedGridInterfaces.PrintFooter = false;
            this.extendedGridInterfaces.PrintHeader = false;
            this.extendedGridInterfaces.PrintOrientationLandscape = false;
            this.extendedGridInterfaces.RowAlternateBackColor = SystemColors.InactiveCaptionText;
            this.extendedGridInterfaces.RowBackColor = SystemColors.Window;
            this.extendedGridInterfaces.SelectedValue = null;
            this.extendedGridInterfaces.SelectionBackColor = Color.FromArgb(252, 236, 188);
            this.extendedGridInterfaces.SelectionForeColor = SystemColors.ControlText;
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
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new EventHandler(this.ButtonCloseClick);
            // 
            // InterfacesForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(216, 231, 190);
            this.ClientSize = new Size(629, 521);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InterfacesForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Diagnostics - Interfaces";
            this.Load += new EventHandler(this.InterfacesFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    #region ListViewItemComparer class

    /// <summary>
    /// Sorts ListViewItems by the text of the subitem at index col, in ascending or descending
    /// order.
    /// </summary>
    internal sealed class ListViewItemComparer : System.Collections.IComparer
    {
        #region fields

        private readonly int col;

        private readonly SortOrder sortOrder;

        // indicates if the column consists of numeric values. If true the values will be sorted on 
        // their numeric values instead of their text values.
        private bool compareNumeric;

        #endregion

        /// <summary>
        /// Leaves col at its default of 0, so items are compared by their first subitem.
        /// </summary>
        public ListViewItemComparer(SortOrder sortOrder)
        {
            this.sortOrder = sortOrder;
        }

        public ListViewItemComparer(int column, SortOrder sortOrder)
        {
            col = column;
            this.sortOrder = sortOrder;
        }

        #region methods

        public int Compare(object x, object y)
        {
            // In numeric mode, long.Parse throws on text that is not a whole number. Ascending
            // numeric order puts "9" before "10", while plain string comparison puts "10" first.
            if (compareNumeric)
            {
                long xval = long.Parse(((ListViewItem)x).SubItems[col].Text);
                long yval = long.Parse(((ListViewItem)y).SubItems[col].Text);

                if (sortOrder == SortOrder.Ascending)
                {
                    return xval.CompareTo(yval);
                }

                // Descending order swaps the operands instead of negating the result.
                return yval.CompareTo(xval);
            }

            if (sortOrder == SortOrder.Ascending)
            {
                // sort ascending
                return String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
            }

            // sort descending
            return String.Compare(((ListViewItem)y).SubItems[col].Text, ((ListViewItem)x).SubItems[col].Text);
        }

        #endregion

        #region members

        /// <summary>
        /// Write-only and false by default, so items are compared as text unless this is set to
        /// true.
        /// </summary>
        public bool CompareNumeric
        {
            set
            {
                compareNumeric = value;
            }
        }

        #endregion
    }

    #endregion
}
