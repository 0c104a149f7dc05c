namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Struktur DvdPfadConstants.Properties.
    /// </summary>
    public struct DvdPfadConstants
    {
        /// <summary>
        /// Struktur DvdPfadConstants.Properties
        /// </summary>
        public struct Properties
        {
            /// <summary>
            /// Property 'DvdDrive'.
            /// </summary>
            public const string StrDvdDrive = "DvdDrive";
            /// <summary>
            /// Property 'IsSelected'.
            /// </summary>
            public const string StrIsSelected = "IsSelected";

        }
    }
}
