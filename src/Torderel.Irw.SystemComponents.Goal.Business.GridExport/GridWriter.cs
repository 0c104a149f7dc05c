using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Torderel.Framework.Dataelements;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.Goal.Business.GridExport
{
    /// <summary>
    /// Describes the shown content of an ExtendedGrid as the XML grid description SheetCreator writes to a
    /// worksheet: the sheet caption, the band with its visible columns in display order (header text and appearance,
    /// data type, format, multi-line, width, null text) and the visible rows with their cell texts as the grid
    /// shows them; a group-by row becomes a row with its text whose rows follow inside it. When the rows do not fit
    /// on a worksheet, the rows that fit are described and <see cref="Result"/> is false.
    /// </summary>
    internal sealed class GridWriter
    {
        #region Fields

        private readonly ExtendedGrid extendedGrid;
        private readonly bool headersVisible;
        private readonly string caption;
        private readonly IDataelementManager dataelementManager;
        private readonly IResourceDataManager resourceDataManager;
        private readonly CultureInfo exportCultureInfo;
        private IList<ColumnInfo> exportedColumns;
        private bool result;
        private int rowsLeft;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance for the grid.
        /// </summary>
        /// <param name="extendedGrid">The grid.</param>
        /// <param name="headersVisible">Whether the column headers are written above the rows.</param>
        /// <param name="caption">The caption written above the grid; null for none.</param>
        /// <param name="dataelementManager">Finds the data elements that convert the values of data element properties.</param>
        /// <param name="resourceDataManager">The resources of the data elements.</param>
        /// <param name="exportCultureInfo">The culture the cell texts are written in.</param>
        internal GridWriter(ExtendedGrid extendedGrid, bool headersVisible, string caption, IDataelementManager dataelementManager, IResourceDataManager resourceDataManager, CultureInfo exportCultureInfo)
        {
            this.extendedGrid = extendedGrid;
            this.headersVisible = headersVisible;
            this.caption = caption;
            this.dataelementManager = dataelementManager;
            this.resourceDataManager = resourceDataManager;
            this.exportCultureInfo = exportCultureInfo ?? CultureInfo.CurrentCulture;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the last description holds every row (false when rows were left out for want of room).
        /// </summary>
        internal bool Result
        {
            get { return this.result; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Limits the description to the columns named (those of band 0 that exist and are visible); null for all
        /// visible columns.
        /// </summary>
        internal void SetExportedColumns(IList<ColumnInfo> columns)
        {
            this.exportedColumns = columns;
        }

        /// <summary>
        /// Describes the grid; null (and <see cref="Result"/> false) when no row fits on a worksheet.
        /// </summary>
        internal XmlDocument GetDescription()
        {
            this.result = true;
            var document = new XmlDocument { PreserveWhitespace = true };
            XmlElement sheet = document.CreateElement("Sheet");
            document.AppendChild(sheet);

            int offset = 0;
            if (this.caption != null)
            {
                sheet.SetAttribute("caption", this.caption);
                offset++;
            }

            if (this.headersVisible)
            {
                offset++;
            }

            this.rowsLeft = ExcelHelper.GetMaxRows(offset);
            if (this.rowsLeft == 0)
            {
                this.result = false;
                return null;
            }

            List<UltraGridColumn> columns = GetVisibleSortedUltraColumnList(this.extendedGrid, this.exportedColumns).Values.ToList();
            this.WriteBand(sheet, columns);

            var grid = this.extendedGrid.PlatformObject as UltraGridBase;
            XmlElement rows = CreateChildElement(sheet, "Rows");
            rows.SetAttribute("bandIndex", "0");
            if (grid != null)
            {
                this.WriteRows(rows, grid.Rows, columns);
            }

            return document;
        }

        /// <summary>
        /// The visible columns of band 0 (only those named, when <paramref name="exportedColumns"/> is given), keyed
        /// by their display position.
        /// </summary>
        internal static SortedList<int, UltraGridColumn> GetVisibleSortedUltraColumnList(ExtendedGrid grid, IList<ColumnInfo> exportedColumns)
        {
            var list = new SortedList<int, UltraGridColumn>();
            var ultraGrid = grid == null ? null : grid.PlatformObject as UltraGridBase;
            if (ultraGrid == null || ultraGrid.DisplayLayout.Bands.Count == 0)
            {
                return list;
            }

            foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.HiddenResolved)
                {
                    continue;
                }

                if (exportedColumns != null && !exportedColumns.Any(c => c.BandIndex == 0 && string.Equals(c.Key, column.Key, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                // Two columns on the same position keep the order of the band.
                int position = column.Header.VisiblePosition;
                while (list.ContainsKey(position))
                {
                    position++;
                }

                list.Add(position, column);
            }

            return list;
        }

        /// <summary>
        /// The property of the bound list items the column shows, or null (an unbound column).
        /// </summary>
        internal static PropertyDescriptor GetResolvedPropertyDescriptor(UltraGridColumn column)
        {
            if (column == null || column.Band == null || column.Band.Layout == null)
            {
                return null;
            }

            UltraGridBase grid = column.Band.Layout.Grid;
            if (grid == null || grid.DataSource == null)
            {
                return null;
            }

            object list = string.IsNullOrEmpty(grid.DataMember) ? grid.DataSource : ListBindingHelper.GetList(grid.DataSource, grid.DataMember);
            return ListBindingHelper.GetListItemProperties(list).Find(column.Key, true);
        }

        /// <summary>
        /// The text the column shows for the value: its null text for an empty value, else the value in the column's
        /// format, in the culture.
        /// </summary>
        internal static string GetDisplayValue(object value, UltraGridColumn column, CultureInfo cultureInfo)
        {
            if (value == null || value is DBNull)
            {
                return column == null || column.NullText == null ? string.Empty : column.NullText;
            }

            var formattable = value as IFormattable;
            if (formattable != null && column != null && !string.IsNullOrEmpty(column.Format))
            {
                return formattable.ToString(column.Format, cultureInfo);
            }

            return Convert.ToString(value, cultureInfo);
        }

        #endregion

        #region Private helpers

        private void WriteBand(XmlElement sheet, IEnumerable<UltraGridColumn> columns)
        {
            XmlElement band = CreateChildElement(CreateChildElement(sheet, "Bands"), "Band");
            band.SetAttribute("bandIndex", "0");
            band.SetAttribute("headersVisible", this.headersVisible.ToString(CultureInfo.InvariantCulture));
            foreach (UltraGridColumn column in columns)
            {
                XmlElement columnElement = CreateChildElement(band, "Column");
                XmlElement header = CreateChildElement(columnElement, "Header", column.Header.Caption);
                AppearanceHelper.WriteAppearance(header, column.Header.Appearance);
                CreateChildElement(columnElement, "DataType", GetDataType(column).FullName);
                if (column.Format != null)
                {
                    CreateChildElement(columnElement, "Format", column.Format);
                }

                if (column.CellMultiLine != DefaultableBoolean.Default)
                {
                    CreateChildElement(columnElement, "CellMultiLine", (column.CellMultiLine == DefaultableBoolean.True).ToString(CultureInfo.InvariantCulture));
                }

                if (column.Width != 0)
                {
                    CreateChildElement(columnElement, "Width", column.Width.ToString(CultureInfo.InvariantCulture));
                }

                if (column.NullText != null)
                {
                    CreateChildElement(columnElement, "NullText", column.NullText);
                }
            }
        }

        private void WriteRows(XmlElement rowsElement, RowsCollection rows, IList<UltraGridColumn> columns)
        {
            foreach (UltraGridRow row in rows)
            {
                if (row.HiddenResolved)
                {
                    continue;
                }

                if (this.rowsLeft <= 0)
                {
                    this.result = false;
                    return;
                }

                this.rowsLeft--;
                XmlElement rowElement = CreateChildElement(rowsElement, "Row");
                var groupByRow = row as UltraGridGroupByRow;
                if (groupByRow != null)
                {
                    rowElement.SetAttribute("isGroupByRow", "true");
                    rowElement.SetAttribute("text", groupByRow.Description);
                    XmlElement childRows = CreateChildElement(rowElement, "Rows");
                    childRows.SetAttribute("bandIndex", "0");
                    this.WriteRows(childRows, groupByRow.Rows, columns);
                    continue;
                }

                foreach (UltraGridColumn column in columns)
                {
                    XmlElement cell = CreateChildElement(rowElement, "Cell", this.GetCellText(row, column));
                    if (GetDataType(column) == typeof(string))
                    {
                        cell.SetAttribute("DataType", "string");
                    }
                }
            }
        }

        private string GetCellText(UltraGridRow row, UltraGridColumn column)
        {
            if (column.ValueList != null)
            {
                return row.GetCellText(column);
            }

            object value = row.GetCellValue(column);
            PropertyDescriptor descriptor = GetResolvedPropertyDescriptor(column);
            if (descriptor != null && this.dataelementManager != null && descriptor.Attributes[typeof(DataelementAttribute)] != null
                && value != null && !(value is DBNull))
            {
                var context = new DataelementValueTypeDescriptorContext(null, row.ListObject, descriptor, this.dataelementManager, this.resourceDataManager);
                TypeConverter converter = descriptor.Converter;
                if (converter != null && converter.CanConvertTo(context, typeof(string)))
                {
                    return converter.ConvertToString(context, this.exportCultureInfo, value);
                }
            }

            return GetDisplayValue(value, column, this.exportCultureInfo);
        }

        private static Type GetDataType(UltraGridColumn column)
        {
            PropertyDescriptor descriptor = GetResolvedPropertyDescriptor(column);
            return descriptor != null ? descriptor.PropertyType : (column.DataType ?? typeof(string));
        }

        private static XmlElement CreateChildElement(XmlElement parent, string name)
        {
            XmlElement child = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(child);
            return child;
        }

        private static XmlElement CreateChildElement(XmlElement parent, string name, string value)
        {
            XmlElement child = CreateChildElement(parent, name);
            child.InnerText = value ?? string.Empty;
            return child;
        }

        #endregion
    }
}
