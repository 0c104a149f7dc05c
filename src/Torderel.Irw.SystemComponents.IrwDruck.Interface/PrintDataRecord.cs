namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// One row of a direct print of a grid: the object of the grid's list (<see cref="ListObject"/>)
    /// plus the layout values of the row (border, colour, font attributes), which are set by name
    /// and become columns of their own. The report engine binds to the record through the
    /// properties of its <see cref="PrintDataRecordManager"/>.
    /// </summary>
    public class PrintDataRecord : ICustomTypeDescriptor
    {
        /// <summary>Layout values of the row, keyed by column name.</summary>
        internal readonly Dictionary<string, string> layouts = new Dictionary<string, string>();

        public PrintDataRecord(PrintDataRecordManager printDataRecordManager, object listObject, ITypedList typedList)
        {
            this.PrintDataRecordManager = printDataRecordManager;
            this.ListObject = listObject;
            printDataRecordManager.Init(listObject, typedList);
        }

        /// <summary>The object of the grid's list shown in this row.</summary>
        public object ListObject { get; private set; }

        /// <summary>The manager holding the columns shared by all records of one print.</summary>
        public PrintDataRecordManager PrintDataRecordManager { get; private set; }

        /// <summary>Sets a layout value; its name becomes a column of every record of the print.</summary>
        public string this[string name]
        {
            get
            {
                string value;
                return this.layouts.TryGetValue(name, out value) ? value : "";
            }
            set
            {
                this.PrintDataRecordManager.AddProperty(name);
                this.layouts[name] = value;
            }
        }

        #region ICustomTypeDescriptor

        public PropertyDescriptorCollection GetProperties()
        {
            return this.PrintDataRecordManager.PropertyDescriptorCollection;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return this.PrintDataRecordManager.PropertyDescriptorCollection;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        #endregion
    }
}
