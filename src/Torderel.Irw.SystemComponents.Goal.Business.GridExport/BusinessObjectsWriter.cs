/*
 * Turns a list of business objects into an XML "Sheet" description for export. GetDescription
 * loads the objects on demand if needed and picks the property descriptors: given ones, ones
 * resolved from a template grid's visible columns, or the list item type's properties. WriteBand
 * writes one Column per browsable descriptor and WriteRows writes one Row per object with one Cell
 * per browsable descriptor. The descriptors are stored in a field, so both writers must run after
 * they are chosen. A row limit from ExcelHelper caps the output, and Result reports false when
 * rows were cut off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Torderel.Framework.Dataelements;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.SystemComponents.Goal.Business.GridExport
{
  internal sealed class BusinessObjectsWriter
  {
    #region Fields

    /// <summary>
    /// Its BusinessObjects may be filled in by GetDescription when the data is loaded on demand.
    /// </summary>
    private BusinessObjectsInfo businessObjectsInfo;
    private readonly IDataelementManager m_DataelementManager;
    private readonly IResourceDataManager m_ResourceDataManager;
    /// <summary>
    /// The initial value is replaced by ExcelHelper.GetMaxRows(0) in GetDescription before
    /// WriteRows reads it.
    /// </summary>
    private int maxExcelRowCount = 65536;

    /// <summary>
    /// Set by GetDescription. WriteBand and WriteRows walk it in the same order with the same
    /// Browsable filter, so each Cell lines up with its Column.
    /// </summary>
    private IEnumerable<PropertyDescriptor> propertyDescriptors;

    /// <summary>
    /// Reset to true on each GetDescription and set to false when objects exceed a row limit.
    /// </summary>
    private bool result;

    private readonly CultureInfo exportCultureInfo;

    #endregion

    #region Constructor
    internal BusinessObjectsWriter(BusinessObjectsInfo businessObjectsInfo, IDataelementManager dataelementManager, IResourceDataManager resourceDataManager, CultureInfo exportCultureInfo)
    {
      this.businessObjectsInfo = businessObjectsInfo;
      m_DataelementManager = dataelementManager;
      m_ResourceDataManager = resourceDataManager;
      this.exportCultureInfo = exportCultureInfo;
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Only meaningful after GetDescription has run.
    /// </summary>
    public bool Result => result;
    #endregion

    #region Public Methods
    internal XmlDocument GetDescription()
    {
      result = true;

      // Loads only when a loader is set and no objects exist yet. A loader that yields null ends
      // the export with a null document.
      if (businessObjectsInfo.GetDataOnDemand != null && businessObjectsInfo.BusinessObjects == null)
      {
        businessObjectsInfo.BusinessObjects = businessObjectsInfo.GetDataOnDemand(businessObjectsInfo.DataOnDemandParams);
        if (businessObjectsInfo.BusinessObjects == null)
        {
          return null;
        }
      }

      if (businessObjectsInfo.PropertyDescriptors != null)
      {
        propertyDescriptors = businessObjectsInfo.PropertyDescriptors;
      }
      else if (businessObjectsInfo.TemplateGrid != null)
      {
        propertyDescriptors = GetPropertyDescriptorsFromGridTemplate(businessObjectsInfo.TemplateGrid);
      }
      else
      {
        propertyDescriptors = GetPropertyDescriptors(businessObjectsInfo.BusinessObjects);
      }

      var xMLDocument = new XmlDocument {
        PreserveWhitespace = true
      };
      xMLDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
      XmlElement newChild = xMLDocument.CreateElement("Sheet");
      xMLDocument.AppendChild(newChild);

      // set the sheet caption
      int offset = 1;
      // A caption takes one sheet row, so offset is 1 without it and 2 with it.
      if (businessObjectsInfo.Caption != null)
      {
        newChild.SetAttribute("caption", businessObjectsInfo.Caption);
        newChild.SetAttribute("cellHeight", "40");
        offset++;
      }

      // get max row count
      maxExcelRowCount = ExcelHelper.GetMaxRows(0);
      if (maxExcelRowCount == 0)
      {
        return null;
      }

      // The limit is computed for the rows left after the offset. A zero from either call aborts
      // with null.
      int maxRowCount = ExcelHelper.GetMaxRows(offset);
      if (maxRowCount == 0)
      {
        return null;
      }

      WriteBand(newChild);

      int count = 0;
      // Objects that are not an IList leave count at 0, so the check below never flags them, but
      // WriteRows still enumerates them up to its own limit.
      if (businessObjectsInfo.BusinessObjects is IList list)
      {
        count = list.Count;
      }

      if (count > maxRowCount)
      {
        WriteRows(newChild, maxRowCount, offset);
        result = false;
      }
      else
      {
        WriteRows(newChild, count, offset);
      }

      // Not reached when GetDescription returns null earlier, so the finished callback runs only
      // for a completed document.
      if (businessObjectsInfo.GetDataOnDemandFinished != null)
      {
        businessObjectsInfo.GetDataOnDemandFinished(businessObjectsInfo.DataOnDemandParams);
      }

      return xMLDocument;
    }
    #endregion

    #region Private Helpers
    private static IEnumerable<PropertyDescriptor> GetPropertyDescriptors(IEnumerable businessObjects)
    {
      var typedList = businessObjects as ITypedList;
      if (typedList != null)
      {
        // With null accessors, ITypedList returns the item properties. The resulting
        // PropertyDescriptor array satisfies the IEnumerable cast.
        return (IEnumerable<PropertyDescriptor>)new ArrayList(typedList.GetItemProperties(null)).ToArray(typeof(PropertyDescriptor));
      }

      System.Type type = ListBindingHelper.GetListItemType(businessObjects);
      var properties = TypeDescriptor.GetProperties(type);
      var resultList = new List<PropertyDescriptor>();
      foreach (PropertyDescriptor descriptor in properties)
      {
        var browsable = (BrowsableAttribute)descriptor.Attributes[typeof(BrowsableAttribute)];

        // Properties without an explicit Browsable(false) are kept.
        if (browsable == null || browsable.Browsable)
        {
          resultList.Add(descriptor);
        }
      }
      return resultList;
    }

    private static IEnumerable<PropertyDescriptor> GetPropertyDescriptorsFromGridTemplate(ExtendedGrid grid)
    {
      var resultList = new List<PropertyDescriptor>();
      if (grid != null)
      {
        // The sorted keys give the visible column order. Columns whose descriptor cannot be
        // resolved are dropped.
        SortedList<int, UltraGridColumn> list = GridWriter.GetVisibleSortedUltraColumnList(grid, null);
        foreach (KeyValuePair<int, UltraGridColumn> keyValuePair in list)
        {
          System.ComponentModel.PropertyDescriptor descriptor = GridWriter.GetResolvedPropertyDescriptor(keyValuePair.Value);
          if (descriptor != null)
          {
            resultList.Add(descriptor);
          }
        }
      }

      return resultList;
    }

    private void WriteRows(XmlElement sheetElement, int rowCount, int offset)
    {
      XmlElement newChild = CreateChildElement(sheetElement, "Rows");
      newChild.SetAttribute("bandIndex", 0.ToString(CultureInfo.InvariantCulture));
      // Rows are counted from after the offset. With a caption, offset 2 starts rowIndex at 3, so
      // a limit of 10 writes objects at indexes 3 to 10, which is 8 rows, before stopping.
      int rowIndex = offset + 1;
      foreach (object businessObject in businessObjectsInfo.BusinessObjects)
      {
        if (rowIndex > maxExcelRowCount)
        {
          result = false;
          break;
        }

        XmlElement xmlRows = CreateChildElement(newChild, "Row");

        foreach (PropertyDescriptor descriptor in propertyDescriptors)
        {
          if (descriptor.Attributes.Contains(BrowsableAttribute.Yes))
          {
            object valueForUI = GetValueForUI(descriptor, businessObject);
            string cellText = string.Empty;

            if (businessObjectsInfo.TemplateGrid != null)
            {
              // Looks up the column of the same name in band 0, so every descriptor is expected to
              // have a matching template column.
              var gridColumn = businessObjectsInfo.TemplateGrid.GetColumn(0, descriptor.Name);
              cellText = GridWriter.GetDisplayValue(
              valueForUI,
              (UltraGridColumn)gridColumn.PlatformObject,
              this.exportCultureInfo);
            }

            // Falls back in order: grid display text, then the culture-fixed number text from
            // ConvertToString, then Convert.ToString with the export culture.
            if (string.IsNullOrEmpty(cellText))
            {
              cellText = ConvertToString(descriptor, valueForUI);
              if (string.IsNullOrEmpty(cellText))
              {
                cellText = Convert.ToString(valueForUI, this.exportCultureInfo);
              }
            }

            CreateChildElement(xmlRows, "Cell", cellText);
          }
        }

        rowIndex++;
      }
    }

    private void WriteBand(XmlElement sheetElement)
    {
      XmlElement bands = CreateChildElement(sheetElement, "Bands");
      XmlElement band = CreateChildElement(bands, "Band");
      band.SetAttribute("bandIndex", "0");
      band.SetAttribute("headersVisible", true.ToString(CultureInfo.InvariantCulture));

      foreach (PropertyDescriptor descriptor in propertyDescriptors)
      {
        if (descriptor.Attributes.Contains(BrowsableAttribute.Yes))
        {
          XmlElement xmlColumn = CreateChildElement(band, "Column");

          if (businessObjectsInfo.TemplateGrid != null)
          {
            var column = businessObjectsInfo.TemplateGrid.GetColumn(0, descriptor.Name);
            // Each of the optional settings below is written only when the grid column has it set,
            // so readers must treat a missing element as a default.
            var ultraColumn = (UltraGridColumn)column.PlatformObject;

            if (ultraColumn.Format != null)
            {
              CreateChildElement(xmlColumn, "Format", ultraColumn.Format);
            }

            // The header comes from the template column's caption rather than from the descriptor.
            CreateChildElement(xmlColumn, "Header", businessObjectsInfo.TemplateGrid.GetColumn(0, descriptor.Name).Caption);

            if (ultraColumn.CellMultiLine != DefaultableBoolean.Default)
            {
              bool multiline = (ultraColumn.CellMultiLine == DefaultableBoolean.True);
              CreateChildElement(xmlColumn, "CellMultiLine", multiline.ToString(CultureInfo.InvariantCulture));
            }

            if (ultraColumn.Width != 0)
            {
              CreateChildElement(xmlColumn, "Width", ultraColumn.Width.ToString(CultureInfo.InvariantCulture));
            }

            if (ultraColumn.NullText != null)
            {
              CreateChildElement(xmlColumn, "NullText", ultraColumn.NullText);
            }
          }
          else
          {
            // DataObjectPropertyDescriptor supplies a display name. Any other descriptor falls
            // back to its property name.
            var expandableDescriptor = descriptor as Torderel.Framework.Data.DataObjects.DataObjectPropertyDescriptor;
            string header = null;

            if (expandableDescriptor != null)
            {
              header = expandableDescriptor.DisplayName;
            }
            else
            {
              header = descriptor.Name;
            }

            CreateChildElement(xmlColumn, "Header", header);
          }

          // Written in both branches, so every Column carries the property's full type name.
          CreateChildElement(xmlColumn, "DataType", descriptor.PropertyType.FullName);
        }
      }
    }

    private static XmlElement CreateChildElement(XmlElement parent, string name)
    {
      // Creating the element through the parent's owner document keeps it in the same XmlDocument,
      // which AppendChild requires.
      XmlElement newChild = parent.OwnerDocument.CreateElement(name);
      parent.AppendChild(newChild);
      return newChild;
    }

    private static XmlElement CreateChildElement(XmlElement parent, string name, string value)
    {
      XmlElement newChild = parent.OwnerDocument.CreateElement(name);
      parent.AppendChild(newChild);
      newChild.InnerText = value;
      return newChild;
    }

    /// <summary>
    /// Reads the property and runs it through the descriptor's converter, using the export culture.
    /// For example, an int? property with a NullableConverter returns null for a null value. A set
    /// value is converted to the underlying int.
    /// </summary>
    private object GetValueForUI(PropertyDescriptor descriptor, object businessObject)
    {
      System.Type targetValueType = descriptor.PropertyType;

      TypeConverter converter = descriptor.Converter;
      ITypeDescriptorContext context = null;

      if (converter != null)
      {
        // check for dataelement...
        if (m_DataelementManager != null && m_ResourceDataManager != null &&
            descriptor.Attributes[typeof(DataelementAttribute)] != null)
        {
          // Dataelement properties get a context carrying the object, the descriptor and both
          // managers, but only when both managers were supplied.
          context = new DataelementValueTypeDescriptorContext(null, businessObject, descriptor, m_DataelementManager, m_ResourceDataManager);
        }

        // check for nullable
        if (IsNullableDataType(targetValueType))
        {
          targetValueType = Nullable.GetUnderlyingType(targetValueType);
        }
      }

      object value = descriptor.GetValue(businessObject);

      if (value == DBNull.Value || value == null)
      {
        if (converter != null && converter is NullableConverter)
        {
          return null;
        }
      }

      if (converter != null)
      {
        if (converter.CanConvertTo(context, targetValueType))
        {
          if (value == null)
          {
            // ConvertToString returns null for a null value, since no type test matches null, so
            // the converter is asked to turn null into a string.
            value = converter.ConvertTo(context, exportCultureInfo, ConvertToString(descriptor, null), typeof(string));
          }
          else
          {
            value = converter.ConvertTo(context, exportCultureInfo, value, targetValueType);
          }
        }
      }

      return value;
    }

    /// <summary>
    /// Formats int, float, double, short and their nullable forms with the invariant culture and
    /// decimal with the current culture. For example, a double 1.5 becomes "1.5" whatever the
    /// export culture is. Other types, or a value whose runtime type differs from the property
    /// type, give null so the caller falls back.
    /// </summary>
    private static string ConvertToString(PropertyDescriptor pd, object value)
    {
      if (pd.PropertyType == typeof(int) && value is int)
      {
        return Convert.ToString((int)value, CultureInfo.InvariantCulture);
      }
      else if (pd.PropertyType == typeof(float) && value is float)
      {
        return Convert.ToString((float)value, CultureInfo.InvariantCulture);
      }
      else if (pd.PropertyType == typeof(double) && value is double)
      {
        return Convert.ToString((double)value, CultureInfo.InvariantCulture);
      }
      else if (pd.PropertyType == typeof(decimal) && value is decimal)
      {
        return Convert.ToString((decimal)value, CultureInfo.CurrentCulture);
      }
      else if (pd.PropertyType == typeof(short) && value is short)
      {
        return Convert.ToString((short)value, CultureInfo.InvariantCulture);
      }

      else if (pd.PropertyType == typeof(int?) && value is int?)
      {
        return Convert.ToString((int?)value, CultureInfo.InvariantCulture);
      }
      else if (pd.PropertyType == typeof(float?) && value is float?)
      {
        return Convert.ToString((float?)value, CultureInfo.InvariantCulture);
      }
      else if (pd.PropertyType == typeof(double?) && value is double?)
      {
        return Convert.ToString((double?)value, CultureInfo.InvariantCulture);
      }
      else if (pd.PropertyType == typeof(decimal?) && value is decimal?)
      {
        return Convert.ToString((decimal?)value, CultureInfo.CurrentCulture);
      }
      else if (pd.PropertyType == typeof(short?) && value is short?)
      {
        return Convert.ToString((short?)value, CultureInfo.InvariantCulture);
      }
      else if (pd.PropertyType == typeof(string) && value is string)
      {
        return value.ToString();
      }
      return null;
    }

    /// <summary>
    /// True only for a closed Nullable&lt;T&gt;. For example, typeof(int?) gives true, while
    /// typeof(int) and typeof(string) give false.
    /// </summary>
    [SuppressMessage("Style", "IDE0029: Simplify property usage", Justification = "Dictated by the current design")]
    public static bool IsNullableDataType(System.Type dataType)
    { 
      if (dataType.IsGenericType && (dataType.GetGenericTypeDefinition().Equals(typeof(Nullable<>))))
      {
        return true;
      }
      return false;
    }

    #endregion
  }
}
