using System.ComponentModel;
using Torderel.Framework.Dataelements;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The base of the program's type converters: finds the data element assigned to the property
    /// that a conversion is made for.
    /// </summary>
    public abstract class TypeConverterBase : TypeConverter
    {
        /// <summary>
        /// The data element of the context's property (through the context's data element manager,
        /// else the default one), or null.
        /// </summary>
        protected static IDataelement GetDataelement(ITypeDescriptorContext context)
        {
            if (context == null || context.PropertyDescriptor == null)
            {
                return null;
            }

            DataelementValueTypeDescriptorContext dataelementContext = context as DataelementValueTypeDescriptorContext;
            IDataelementManager manager = dataelementContext != null && dataelementContext.DataelementManager != null
                ? dataelementContext.DataelementManager
                : DataelementValueTypeConverter.DefaultDataelementManager;
            return manager == null ? null : manager.GetAssignedDataelement(context.Instance, context.PropertyDescriptor);
        }
    }
}
