namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Struktur ExportIdsConstants.Properties.
    /// </summary>
    public struct ExportIdsConstants
    {
        /// <summary>
        /// Struktur ExportIdsConstants.Properties
        /// </summary>
        public struct Properties
        {
            /// <summary>
            /// Propertie StrAuswertungsgruppenExportId.
            /// </summary>
            public const string StrAuswertungsgruppenExportId = "AuswertungsgruppenExportId";
            /// <summary>
            /// Propertie PfadExportId.
            /// </summary>
            public const string StrPfadExportId = "PfadExportId";
            /// <summary>
            /// Propertie OrdnerExportId.
            /// </summary>
            public const string StrOrdnerExportId = "OrdnerExportId";
            /// <summary>
            /// Propertie DateiExportId.
            /// </summary>
            public const string StrDateiExportId = "DateiExportId";
            /// <summary>
            /// ExportStatus's Wert.
            /// </summary>
            public const bool BExportStatus = false;
        }
    }
}
