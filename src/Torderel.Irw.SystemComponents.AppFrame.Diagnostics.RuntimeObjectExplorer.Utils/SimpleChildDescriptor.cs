/*
 * Wraps one child value of a parent object as a property descriptor, named by the given name or by
 * its index. GetValue returns the descriptor itself, not the wrapped object, and PropertyType
 * reports the descriptor's own type. The wrapped object is read through RealValue and its
 * container through ParentValue.
 */
using System;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils
{
    class SimpleChildDescriptor : AbstractPropertyDescriptor, IRealValueHolder
    {
        private readonly object parentValue;
        private readonly object value;

        /// <summary>
        /// A null or empty name falls back to "Item " plus the index, so index 2 gives "Item 2".
        /// </summary>
        public SimpleChildDescriptor(object parentValue, int index, object value, string name)
            : base(string.IsNullOrEmpty(name) ? "Item " + index : name)
        {
            this.value = value;
            this.parentValue = parentValue;
        }

        public object ParentValue
        {
            get { return parentValue; }
        }

        public override Type ComponentType
        {
            // The value must not be null here, because calling GetType on null throws
            // NullReferenceException.
            get { return value.GetType(); }
        }

        public override Type PropertyType
        {
            get { return this.GetType(); }
        }

        public object RealValue
        {
            get { return value; }
        }

        public override object GetValue(object component)
        {
            return this;
        }

        public override String ToString()
        {
            // Returns null for a null value.
            if (value != null)
                return value.ToString();
            else
                return null;
        }
    }
}
