namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// The state of the batch id filter field: the extended filter field every member passes
    /// through to, and the property of the financial-year month that goes with the batch id.
    /// </summary>
    public partial class StapelIdFilterField
    {
        /// <summary>
        /// The extended filter field created by the filter context service; null when the service
        /// created another kind of field.
        /// </summary>
        private readonly ExtendedFilterField stapelIdFilterField;

        /// <summary>
        /// Gets or sets the property of the financial-year month that goes with the batch id, or
        /// null when the batch id stands alone.
        /// </summary>
        public string PropertyWjMonat { get; set; }
    }
}
