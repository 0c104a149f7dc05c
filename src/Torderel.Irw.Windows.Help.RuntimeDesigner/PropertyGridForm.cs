/*
 *  Class: PropertyGridForm
 * 
 */

using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Torderel.Framework.PresentationModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
  /// <summary>
  /// Description of PropertyGridForm.
  /// </summary>
  internal partial class PropertyGridForm : Form
  {
    /// <summary>
    /// Work item the form belongs to; its Terminated event closes this form, and it is handed on to
    /// every child dialog opened from here.
    /// </summary>
    private readonly WorkItem parentWorkItem;
    /// <summary>
    /// Object being inspected; InitForm decides from its runtime type whether it goes straight into
    /// the property grid or is listed row by row in the extended grid.
    /// </summary>
    private readonly object propertyGridObject;
    /// <summary>
    /// Optional label appended to the window title on load and passed on to child dialogs.
    /// </summary>
    private string objectName;
    
    #region Constructor
    
    /// <summary>
    /// Constructor: PropertyGridForm
    /// </summary>
    public PropertyGridForm(WorkItem parentWorkItem, object propertyGridObject)
    {
      this.parentWorkItem = parentWorkItem;
      this.propertyGridObject = propertyGridObject;

      // Controls must exist before the resource texts and grid colors below are applied to them.
      InitializeComponent();

      this.buttonAttributes.Text = Resources.Attributes;    
      this.buttonClose.Text = Resources.CloseButton;
      this.buttonInterfaces.Text = Resources.Interfaces;
      this.Text = Resources.RtdProperties;
      this.buttonMakeAllPropertiesBrowsable.Text = Resources.AllPropertiesBrowsable;
      this.buttonViewSelectedGridItem.Text = Resources.ViewProperties;
      this.viewPropertyToolStripMenuItem.Text = Resources.ViewProperties;

      // Default colors are switched off first so the alternate row and selection colors set next
      // take effect; they match the form background and the property grid line color.
      this.extendedGrid.UseDefaultColors = false;
      this.extendedGrid.RowAlternateBackColor = Color.FromArgb(216,231,190);
      this.extendedGrid.SelectionBackColor = Color.FromArgb(165,200,130);

      // Closes this form when the parent work item ends, so the inspector does not outlive it.
      this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;
    }

    #endregion
    
    /// <summary>
    /// Sealed override that only forwards to the base Text; the Load handler appends the object
    /// name to it.
    /// </summary>
    public sealed override string Text
    {
      get
      {
        return base.Text;
      }

      set
      {
        base.Text = value;
      }
    }

    #region Methods

    /// <summary>
    /// Rewrites the attribute array of each property descriptor of obj so that every property
    /// carries Browsable(true). An existing Browsable(false) entry is replaced, and a descriptor
    /// with no Browsable attribute gets one added. The change goes through the non-public
    /// AttributeArray property found by reflection, and a descriptor is left unchanged when that
    /// property is absent or not writable.
    /// </summary>
    public static void MakeAllPropertiesBrowsable(object obj)
      {
        // Passing true skips custom type descriptors, so the list holds the component's own
        // reflected properties.
        var properties = TypeDescriptor.GetProperties(obj, true);
        foreach (PropertyDescriptor descriptor in properties)
        {
          var browsableAttributeExists = false;
          foreach (System.Attribute attribute in descriptor.Attributes)
          {
            if (attribute is BrowsableAttribute)
            {
              browsableAttributeExists = true;
              var browsableAttribute = attribute as BrowsableAttribute;
              // Browsable(true) entries need no change; only a false value triggers the rewrite.
              if (browsableAttribute.Browsable == false)
              {
                var type = descriptor.GetType();
                // the AttributeArray property is readonly, so I use the private accessor                
                var prop = type.GetProperty("AttributeArray", BindingFlags.NonPublic | BindingFlags.Instance);
                if (prop != null && prop.CanWrite)
                {
                  // Works on a copy of the attributes and assigns the whole array back, since the
                  // descriptor's collection is not edited in place.
                  var attributes = new System.Attribute[descriptor.Attributes.Count];
                  descriptor.Attributes.CopyTo(attributes, 0);
                  for (int i = 0; i < descriptor.Attributes.Count; i++)
                  {
                    if (attributes[i] is BrowsableAttribute)
                    {
                      // [ Browsable ( false ) ] to [ Browsable ( true ) ]
                      attributes[i] = new BrowsableAttribute(true);
                    }
                  }

                  prop.SetValue(descriptor, attributes, null);
                }
              }
            }
          }

          // Example: a property whose attributes are Category and Description, with no Browsable
          // entry, ends up with those two plus Browsable(true) built through FromExisting.
          if (browsableAttributeExists == false)
          {
            var type = descriptor.GetType();
            var prop = type.GetProperty("AttributeArray", BindingFlags.NonPublic | BindingFlags.Instance);
            if (prop != null && prop.CanWrite)
            {
              var attributes = AttributeCollection.FromExisting(descriptor.Attributes, new BrowsableAttribute(true));
              var newArray = new System.Attribute[attributes.Count];
              attributes.CopyTo(newArray, 0);
              prop.SetValue(descriptor, newArray, null);
            }
          }
        }
      }
      
    #endregion

    #region Properties

    /// <summary>
    /// Gets/Sets the object name which should be displayed as title
    /// </summary>
    public string ObjectName
    {
      get
      {
        return this.objectName;
      }
      set
      {
        this.objectName = value;
      }
    }

    #endregion
    
    #region EventHandlers
    
    /// <summary>
    /// Closing here still raises FormClosed, so settings are saved when the work item ends too.
    /// </summary>
    private void OnParentWorkItemTerminated(object sender, EventArgs e)
    {
      this.Close();
    }

    private void ButtonCloseClick(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// The title suffix is applied first, then InitForm fills the grids, then LoadSettings restores
    /// size, position and grid layout over the designer defaults.
    /// </summary>
    private void PropertyGridFormLoad(object sender, EventArgs e)
    {
      // add object name to Title and display properties
      if(!string.IsNullOrEmpty(this.objectName))
        this.Text += " - " + this.objectName;
      this.InitForm();

      // restore user settings
      this.LoadSettings();
    }

    /// <summary>
    /// Persists the layout on every close, whatever caused it.
    /// </summary>
    private void PropertyGridFormFormClosed(object sender, FormClosedEventArgs e)
    {
      // save user settings
      this.SaveSettings();
    }

    /// <summary>
    /// SelectedObject is cleared before the descriptors are rewritten and set again afterwards so
    /// the grid rebuilds its rows from the changed attributes.
    /// </summary>
    private void ButtonMakeAllPropertiesBrowsableClick(object sender, EventArgs e)
    {
      if(this.propertyGrid.SelectedObject != null)
      {
        var obj = this.propertyGrid.SelectedObject;
        this.propertyGrid.SelectedObject = null;
        MakeAllPropertiesBrowsable(obj);
        this.propertyGrid.SelectedObject = obj;
      }
    }

    /// <summary>
    /// Opens a modal child dialog for the same object and work item under the same object name; the
    /// using block disposes it once it closes.
    /// </summary>
    private void ButtonInterfacesClick(object sender, EventArgs e)
    {
      using (InterfacesForm showDataConnectionsDlg = new InterfacesForm(this.parentWorkItem, this.propertyGridObject))
      {
        showDataConnectionsDlg.ObjectName = this.objectName;
        showDataConnectionsDlg.ShowDialog(this);
      }
    }

    private void ButtonAttributesClick(object sender, EventArgs e)
    {
      using (AttributesForm showAttributesDlg = new AttributesForm(this.parentWorkItem, this.propertyGridObject))
      {
        showAttributesDlg.ObjectName = this.objectName;
        showAttributesDlg.ShowDialog(this);
      }
    }

    /// <summary>
    /// Drills into the value of the selected grid row by opening another PropertyGridForm modally
    /// on it, labelled with the row's label. Nothing happens when no object is shown, and a message
    /// appears when an object is shown but no row is selected.
    /// </summary>
    private void ButtonViewSelectedGridItemClick(object sender, EventArgs e)
    {
      if(this.propertyGrid.SelectedObject != null)
      {
        if (this.propertyGrid.SelectedGridItem != null)
        {
          using (PropertyGridForm propertyGridForm = new PropertyGridForm(this.parentWorkItem, this.propertyGrid.SelectedGridItem.Value))
          {
            propertyGridForm.ObjectName = this.propertyGrid.SelectedGridItem.Label;
            propertyGridForm.ShowDialog(this);
          }
        }
        else
        {
          MessageBox.Show(this, Resources.NoGridItemSelected, Resources.ShowSelectedGridItem, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
    }

    /// <summary>
    /// The context menu entry reuses the button handler so both paths behave the same.
    /// </summary>
    private void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
    {
      this.ButtonViewSelectedGridItemClick(sender, e);
    }
  

    /// <summary>
    /// Only a data row can be shown; the first selected row's Value cell is loaded into the
    /// property grid. Clearing SelectedObject first makes the grid refresh even when the same value
    /// is selected again.
    /// </summary>
    private void ExtendedGridSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
      {
        this.propertyGrid.SelectedObject = null;
        // The grid is bound to the DataSet built in InitForm, so each row is a DataRowView whose
        // Value column holds the element object itself.
        var selectedValue = (((DataRowView)e.Selection.Rows[0].BindedObject).Row)[Resources.Value];
        this.propertyGrid.SelectedObject = selectedValue;
      }
    }

    /// <summary>
    /// Double-clicking a data row opens a nested inspector on that row's Value cell, titled with
    /// this form's name followed by the Entry text in parentheses.
    /// </summary>
    private void ExtendedGridDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
    {
      if (e.CurrentRow != null && e.CurrentRow.IsDataRow)
      {
        this.propertyGrid.SelectedObject = null;
        var selectedValue = (((DataRowView)e.CurrentRow.BindedObject).Row)[Resources.Value];

        using (PropertyGridForm propertyGridForm = new PropertyGridForm(this.parentWorkItem, selectedValue))
        {
          propertyGridForm.ObjectName = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1})", this.objectName, Resources.Entry);
          propertyGridForm.ShowDialog(this);
        }
      }
    }
    
    #endregion

    #region Implementation

    /// <summary>
    /// Initialize PropertyGridForm
    /// </summary>
    private void InitForm()
    {
      // Starts with the list panel hidden; only the three collection branches below show it, so a
      // plain object fills the window with the property grid alone.
      this.splitContainerVertical.Panel1Collapsed = true;
      var enumerableobject = this.propertyGridObject as IEnumerable;
      var enumeratorObject = this.propertyGridObject as IDictionaryEnumerator;

      // A NameObjectCollectionBase is also IEnumerable, so it is tested before the plain
      // IEnumerable branch, which catches the remaining collections.
      var nameObjectCollectionBaseObject = this.propertyGridObject as NameObjectCollectionBase;
      if(nameObjectCollectionBaseObject != null)
      {
        this.splitContainerVertical.Panel1Collapsed = false;
        DataSet ds = new DataSet();
        var dt = new DataTable();
        dt.Columns.Add( Resources.Key, typeof(string));
        dt.Columns.Add( Resources.Value, typeof(object));
        dt.Columns.Add( Resources.Type, typeof(string));
        
        var keysEnumerator = nameObjectCollectionBaseObject.GetEnumerator();
        // Values are read through the non-public BaseGet(string) overload by reflection, while the
        // collection's enumerator supplies the keys.
        var getMethod = nameObjectCollectionBaseObject.GetType().GetMethod("BaseGet",
                                                                           BindingFlags.NonPublic |
                                                                           BindingFlags.Instance,
                                                                           null, new[] { typeof(string) }, null);

        while(keysEnumerator.MoveNext())
        {
            var value = getMethod.Invoke(nameObjectCollectionBaseObject, new object[] { keysEnumerator.Current as string });
            // A null value is stored as an empty string so the row still shows its key.
            if (value != null)
            {
              dt.Rows.Add(keysEnumerator.Current, value, value.GetType().ToString());
            }
            else
            {
              dt.Rows.Add(keysEnumerator.Current, string.Empty, keysEnumerator.Current == null ? string.Empty : keysEnumerator.Current.GetType().ToString());
            }
        }
        // Key and Value widths are set to 200 and 100 and rows are sorted by Key; LoadSettings
        // runs afterwards and may apply saved grid settings over this layout.
        ds.Tables.Add(dt);
        this.extendedGrid.DataSource = ds;
        this.extendedGrid.GetColumn(0, Resources.Key).Width = 200;
        this.extendedGrid.GetColumn(0, Resources.Value).Width = 100;  
        this.extendedGrid.AddSortedColumns(0, Resources.Key);
      }
      else if(enumeratorObject != null)
      {
        this.splitContainerVertical.Panel1Collapsed = false;
        DataSet ds = new DataSet();
        var dt = new DataTable();
        dt.Columns.Add( Resources.Key, typeof(string));
        dt.Columns.Add( Resources.Value, typeof(object));
        dt.Columns.Add( Resources.Type, typeof(string));
        
        // The object is itself a dictionary enumerator, so each MoveNext yields one entry that
        // becomes a Key/Value/Type row, with the key converted by ToString.
        while(enumeratorObject.MoveNext())
        {
          // A null Value leaves the Type cell empty.
          dt.Rows.Add(enumeratorObject.Key.ToString(), enumeratorObject.Value, enumeratorObject.Value == null ? string.Empty : enumeratorObject.Value.GetType().ToString());
        }
        ds.Tables.Add(dt);
        this.extendedGrid.DataSource = ds;
        this.extendedGrid.GetColumn(0, Resources.Key).Width = 200;
        this.extendedGrid.GetColumn(0, Resources.Value).Width = 100;
        this.extendedGrid.AddSortedColumns(0, Resources.Key);
      }
      else if(enumerableobject != null)
      {
        // Other enumerables have no keys, so only Value and Type columns are built and rows are
        // sorted by Value.
        var enumerator = enumerableobject.GetEnumerator();
        
        this.splitContainerVertical.Panel1Collapsed = false;
        DataSet ds = new DataSet();
        var dt = new DataTable();
        dt.Columns.Add(Resources.Value, typeof(object));
        dt.Columns.Add(Resources.Type, typeof(string));
        while(enumerator.MoveNext())
        {
          // A null element leaves the Type cell empty.
          dt.Rows.Add(enumerator.Current, enumerator.Current == null ? string.Empty : enumerator.Current.GetType().ToString());
        }
        ds.Tables.Add(dt);
        this.extendedGrid.DataSource = ds;
        this.extendedGrid.GetColumn(0, Resources.Value).Width = 200;
        this.extendedGrid.AddSortedColumns(0, Resources.Value);
      }
      else
      {
        // Anything that is not one of the three collection kinds goes straight into the property
        // grid, with the list panel left hidden.
        this.propertyGrid.SelectedObject = this.propertyGridObject;
      }
    }

    /// <summary>
    /// Load user settings
    /// </summary>
    private void LoadSettings()
    {
      // Settings are read fresh on each load; a Revision of 0 skips restoring location and window
      // state, so the form keeps its CenterParent placement while Size is still applied.
      PropertyGridFormSettings settings = new PropertyGridFormSettings();
      settings.Load();
      if (settings.Revision != 0)
      {
        // restore former location
        this.Location = settings.Location;
        // Manual is needed or the CenterParent start position would override the restored
        // Location.
        this.StartPosition = FormStartPosition.Manual;
        this.WindowState = settings.WindowState;
      }
      // and set size
      this.Size = settings.Size;

      // set grid properties
      if (settings.GridProperties != null)
        this.extendedGrid.LoadSettings(this.extendedGrid, settings.GridProperties);

      // The vertical splitter and the property grid label width are restored last, after the
      // content and size are in place.
      this.splitContainerVertical.SplitterDistance = settings.SplitVerticalDistance;
      Helpers.SetPropertyGridLabelWidth(this.propertyGrid, settings.PropGridWidth);
    }

    /// <summary>
    /// Save user settings
    /// </summary>
    private void SaveSettings()
    {
      // Captures window bounds, window state, extended grid layout and property grid label width;
      // GridProperties becomes null when the grid returns something other than GridSettings.
      PropertyGridFormSettings settings = new PropertyGridFormSettings()
      {
        Location = this.Location,
        Size = this.Size,
        WindowState = this.WindowState,
        GridProperties = this.extendedGrid.SaveSettings(this.extendedGrid) as GridSettings,
        PropGridWidth = Helpers.GetPropertyGridLabelWidth(this.propertyGrid),
      };
      settings.Save();
    }
    #endregion
  }
}
