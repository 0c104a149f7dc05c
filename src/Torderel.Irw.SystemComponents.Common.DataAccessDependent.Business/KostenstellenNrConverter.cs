using Torderel.Framework.PlugInModel;
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// Passes values between UI and filter without converting them.
    /// </summary>
    internal class KostenstellenNrConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <returns>
        /// Converted _value
        /// </returns>
        public object ConvertValueFrom(object value)
        {
            // Values pass through in both directions without change, null included.
            return value;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source. Can be null</param>
        /// <returns>
        /// Converted _value
        /// </returns>
        public object ConvertValueTo(object value)
        {
            return value;
        }

        #endregion
    }
}
