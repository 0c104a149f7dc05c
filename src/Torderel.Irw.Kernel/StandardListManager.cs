using System;
using System.ComponentModel;
using System.Reflection;
using Torderel.Framework.Data;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Attaches the standard list extensions to a list: the values of the working context (client, consultant,
    /// client name, fiscal year, data path, base currency, ...) become properties of every list item under the
    /// names of <see cref="IContext"/>, so that report columns and export columns can name them beside the item's
    /// own properties. An item property of the same name is left as it is.
    /// </summary>
    public static class StandardListManager
    {
        /// <summary>
        /// Adds the context's values as read-only properties to the list's items.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="context">The context whose values the items show; null attaches nothing.</param>
        public static void AttachStandardListExtensions(ICustomProperties list, IContext context)
        {
            Guard.ArgumentNotNull(list, "list");
            if (context == null)
            {
                return;
            }

            PropertyDescriptorCollection existing = list.GetProperties();
            foreach (PropertyInfo property in typeof(IContext).GetProperties())
            {
                if (property.GetIndexParameters().Length > 0 || !IsSimple(property.PropertyType))
                {
                    continue;
                }

                if (existing != null && existing.Find(property.Name, false) != null)
                {
                    continue;
                }

                list.SetPropertyDescriptor(property.Name, new ContextPropertyDescriptor(property, context));
            }
        }

        private static bool IsSimple(Type type)
        {
            return type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }

        /// <summary>
        /// A property of every item that shows a value of the context.
        /// </summary>
        private sealed class ContextPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyInfo property;
            private readonly IContext context;

            internal ContextPropertyDescriptor(PropertyInfo property, IContext context)
                : base(property.Name, new Attribute[] { BrowsableAttribute.Yes })
            {
                this.property = property;
                this.context = context;
            }

            public override Type ComponentType
            {
                get { return typeof(object); }
            }

            public override bool IsReadOnly
            {
                get { return true; }
            }

            public override Type PropertyType
            {
                get { return this.property.PropertyType; }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                return this.property.GetValue(this.context, null);
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                throw new NotSupportedException("The context values of a list are read-only.");
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
