using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Dataelements;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.Data
{
    /// <summary>
    /// A list whose item properties can be changed for display: name, order, type, converter,
    /// browsable and read-only flags, or a whole new descriptor.
    /// </summary>
    public interface ICustomProperties
    {
        /// <summary>The item properties with the changes applied.</summary>
        PropertyDescriptorCollection GetProperties();

        /// <summary>Drops all changes.</summary>
        void ResetProperties();

        /// <summary>Sets the converter of a property.</summary>
        void SetConverter(string propertyName, TypeConverter typeConverter);

        /// <summary>Sets the display position of a property.</summary>
        void SetDisplayIndex(string propertyName, int displayIndex);

        /// <summary>Sets the shown name of a property.</summary>
        void SetDisplayName(string propertyName, string displayName);

        /// <summary>Shows or hides a property.</summary>
        void SetIsBrowsable(string propertyName, bool isBrowsable);

        /// <summary>Makes a property read-only or writable.</summary>
        void SetIsReadOnly(string propertyName, bool isReadOnly);

        /// <summary>Replaces the descriptor of a property.</summary>
        void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor);

        /// <summary>Sets the type of a property.</summary>
        void SetPropertyType(string propertyName, Type propertyType);
    }

    /// <summary>
    /// A list whose item properties take their format from data elements.
    /// </summary>
    public interface ICustomDataelementSupported
    {
        /// <summary>The work item whose services (data element manager, ...) the list uses.</summary>
        WorkItem WorkItem { get; set; }

        /// <summary>Sets the display format token of a property.</summary>
        void SetDisplayFormatString(string propertyName, string token, bool overwriteExisting);

        /// <summary>Sets the format string of a property.</summary>
        void SetFormatString(string propertyName, string formatString);

        /// <summary>Sets the nation dependency of a property.</summary>
        void SetNationDependency(string propertyName, string nationDependency);

        /// <summary>Assigns another data element to a property.</summary>
        void SetNewDataelement(string propertyName, IDataelement newDataelement);

        /// <summary>Sets the text shown for an empty value.</summary>
        void SetNullText(string propertyName, string nullText);

        /// <summary>Sets the value that counts as empty.</summary>
        void SetNullValue(string propertyName, object nullValue);

        /// <summary>Whether the grid converts the values of a property.</summary>
        void SetUseGridConversion(string propertyName, bool useGridConversion);
    }

    /// <summary>
    /// Applies property changes to several lists at once: every change goes to all lists added so
    /// far and is replayed on lists added later; the properties are those of the first list.
    /// </summary>
    public class CustomPropertiesHandler : ICustomProperties
    {
        private readonly List<ICustomProperties> items = new List<ICustomProperties>();
        private readonly List<Action<ICustomProperties>> changes = new List<Action<ICustomProperties>>();

        /// <summary>The number of lists handled.</summary>
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>Adds a list and applies the changes made so far to it; null is ignored.</summary>
        public void AddItemToBeHandled(ICustomProperties item)
        {
            if (item == null || items.Contains(item))
            {
                return;
            }

            items.Add(item);
            foreach (Action<ICustomProperties> change in changes)
            {
                change(item);
            }
        }

        /// <summary>Removes a list.</summary>
        public void RemoveItemToBeHandled(ICustomProperties item)
        {
            items.Remove(item);
        }

        private void Apply(Action<ICustomProperties> change)
        {
            changes.Add(change);
            foreach (ICustomProperties item in items.ToArray())
            {
                change(item);
            }
        }

        /// <inheritdoc/>
        public PropertyDescriptorCollection GetProperties()
        {
            return items.Count > 0 ? items[0].GetProperties() : PropertyDescriptorCollection.Empty;
        }

        /// <summary>Drops the recorded changes and resets every list.</summary>
        public void ResetProperties()
        {
            changes.Clear();
            foreach (ICustomProperties item in items.ToArray())
            {
                item.ResetProperties();
            }
        }

        /// <inheritdoc/>
        public void SetConverter(string propertyName, TypeConverter typeConverter)
        {
            Apply(i => i.SetConverter(propertyName, typeConverter));
        }

        /// <inheritdoc/>
        public void SetDisplayIndex(string propertyName, int displayIndex)
        {
            Apply(i => i.SetDisplayIndex(propertyName, displayIndex));
        }

        /// <inheritdoc/>
        public void SetDisplayName(string propertyName, string displayName)
        {
            Apply(i => i.SetDisplayName(propertyName, displayName));
        }

        /// <inheritdoc/>
        public void SetIsBrowsable(string propertyName, bool isBrowsable)
        {
            Apply(i => i.SetIsBrowsable(propertyName, isBrowsable));
        }

        /// <inheritdoc/>
        public void SetIsReadOnly(string propertyName, bool isReadOnly)
        {
            Apply(i => i.SetIsReadOnly(propertyName, isReadOnly));
        }

        /// <inheritdoc/>
        public void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor)
        {
            Apply(i => i.SetPropertyDescriptor(propertyName, propertyDescriptor));
        }

        /// <inheritdoc/>
        public void SetPropertyType(string propertyName, Type propertyType)
        {
            Apply(i => i.SetPropertyType(propertyName, propertyType));
        }
    }

    /// <summary>
    /// A list that reads its items in portions from the database as they are asked for.
    /// </summary>
    public interface IVirtualList
    {
        /// <summary>The number of items (possibly estimated until all are read).</summary>
        int Count { get; }

        /// <summary>The item at the position, read when needed.</summary>
        object this[int index] { get; }
    }
}
