using System;
using System.Collections.Specialized;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A framework data object seen as <see cref="IBaseObject"/>: its properties are reached by
    /// position and name through the wrapped object, so changes go to the object's row.
    /// </summary>
    public class ExtendedMappedObject : IBaseObject
    {
        /// <summary>Wraps the data object.</summary>
        /// <param name="dataObject">The data object.</param>
        public ExtendedMappedObject(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }
            this.DataObject = dataObject;
        }

        /// <summary>The wrapped data object.</summary>
        public IDataObject DataObject { get; private set; }

        /// <summary>The value of the property at the position.</summary>
        public object this[int propertyIndex]
        {
            get { return this.DataObject.GetPropertyValue(propertyIndex); }
            set { this.DataObject.SetPropertyValue(propertyIndex, value); }
        }

        /// <summary>The value of the named property.</summary>
        public object this[string propertyName]
        {
            get { return this.DataObject[propertyName]; }
            set { this.DataObject[propertyName] = value; }
        }

        /// <summary>Names of the properties, in index order.</summary>
        public StringCollection GetPropertyNames()
        {
            return this.DataObject.GetPropertyNames();
        }

        /// <summary>Whether the other one wraps the same data object (or is it).</summary>
        public override bool Equals(object obj)
        {
            ExtendedMappedObject other = obj as ExtendedMappedObject;
            return other != null ? ReferenceEquals(other.DataObject, this.DataObject) : ReferenceEquals(obj, this.DataObject);
        }

        /// <summary>The hash code of the wrapped data object.</summary>
        public override int GetHashCode()
        {
            return this.DataObject.GetHashCode();
        }
    }
}
