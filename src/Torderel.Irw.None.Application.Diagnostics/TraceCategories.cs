namespace Torderel.Irw.None.Application.Diagnostics
{
    internal class TraceCategories
    {
        #region Fields

        /// <summary>
        /// Equals the namespace of this class, "Torderel.Irw.None.Application.Diagnostics", not the
        /// namespace of the forms.
        /// </summary>
        public static string Default = typeof (TraceCategories).Namespace;

        #endregion Fields

        #region Construction and Destruction

        #region Ctor

        public TraceCategories()
        {
        }

        #endregion Ctor

        #endregion Construction and Destruction
    }
}
