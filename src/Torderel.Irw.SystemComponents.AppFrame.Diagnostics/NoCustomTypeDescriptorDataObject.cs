/*
 * Wraps a DataObject as an ICustomTypeDescriptor that passes every descriptor query straight to
 * it, except property lookup. Both GetProperties overloads ask TypeDescriptor for the wrapped
 * object's properties with custom type description turned off. The DataObject's own custom
 * property provider is therefore bypassed, while attributes, events, converter, editor and
 * property owner still come from the DataObject.
 */
using System;
using System.ComponentModel;

#region

using Torderel.Framework.Data.DataObjects;

#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Workaround to deactivate the internal call of "GetCustomTypeProvider" of a "DataObject"
    /// </summary>
    internal sealed class NoCustomTypeDescriptorDataObject : ICustomTypeDescriptor
    {
        #region Fields

        /// <summary>
        /// The wrapped instance is set once in the constructor, and every descriptor query and
        /// property lookup is answered from it.
        /// </summary>
        private readonly DataObject dataObject;

        #endregion Fields

        #region Constructor

        public NoCustomTypeDescriptorDataObject(DataObject dataObject)
        {
            this.dataObject = dataObject;
        }

        #endregion Constructor

        #region ICustomTypeDescriptor Members

        #region ICustomTypeDescriptor

        public AttributeCollection GetAttributes()
        {
            return this.dataObject.GetAttributes();
        }

        public string GetClassName()
        {
            return this.dataObject.GetClassName();
        }

        public string GetComponentName()
        {
            return this.dataObject.GetComponentName();
        }

        public TypeConverter GetConverter()
        {
            return this.dataObject.GetConverter();
        }

        public EventDescriptor GetDefaultEvent()
        {
            return this.dataObject.GetDefaultEvent();
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return this.dataObject.GetDefaultProperty();
        }

        public object GetEditor(System.Type editorBaseType)
        {
            return this.dataObject.GetEditor(editorBaseType);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return this.dataObject.GetEvents(attributes);
        }

        public EventDescriptorCollection GetEvents()
        {
            return this.dataObject.GetEvents();
        }

        /// <summary>
        /// Passing true as noCustomTypeDesc makes TypeDescriptor reflect over the DataObject's type
        /// instead of calling its ICustomTypeDescriptor members, which would route into its custom
        /// type provider. The attributes filter is not passed on, so this overload returns the same
        /// collection as the parameterless one.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(this.dataObject, true);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(this.dataObject, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this.dataObject.GetPropertyOwner(pd);
        }

        #endregion ICustomTypeDescriptor

        #endregion ICustomTypeDescriptor Members
    }
}
