namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// The parameters of a filter conversion: the filter of the filter model to turn into SQL conditions.
    /// </summary>
    public class FilterConverterParams
    {
        /// <summary>Gets or sets the filter to convert.</summary>
        public Torderel.Framework.FilterModel.IFilter FilterToConvert { get; set; }
    }
}
