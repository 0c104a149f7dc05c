namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Struktur IdsConstants.Properties.
    /// </summary>
    public struct IdsConstants
    {
        /// <summary>
        /// Struktur IdsConstants.Properties
        /// </summary>
        public struct Properties
        {
            /// <summary>
            /// Auswertungsgruppen.
            /// </summary>
            public const string StrAuswertungsgruppenId = "AuswertungsgruppenId";
            /// <summary>
            /// Ordner.
            /// </summary>
            public const string StrOrdnerId = "OrdnerId";
            /// <summary>
            /// Bereiche.
            /// </summary>
            public const string StrBereichsId = "BereichsId";
            /// <summary>
            /// Register.
            /// </summary>
            public const string StrRegisterId = "RegisterId";
            /// <summary>
            /// Status's Wert.
            /// </summary>
            public const bool BStatus = false;
            /// <summary>
            /// Derivate.
            /// </summary>
            public const string StrDerivate = "Derivate";
        }
    }
}
