using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// Names used by <see cref="TmVerwaltungBusinessObject"/>: the business objects and columns of
    /// the TM administration tables, and the helper table that holds the fiscal years of a MdtId
    /// (filled by "SELECT WjBeg, WjEnd FROM v_irw_VerwaltI").
    /// </summary>
    internal static class TmVerwaltungKonstanten
    {
        /// <summary>Business object of the administration rows.</summary>
        internal const string BoTmVerwaltung = TmVerwaltungConstants.TypeName;

        /// <summary>Business object of the blob rows.</summary>
        internal const string BoTmVerwaltungBlob = TmVerwaltung_BlobConstants.TypeName;

        internal const string DB_COLUMN_NAME_DATEINAME = TmVerwaltungConstants.Properties.Dateiname;
        internal const string DB_COLUMN_NAME_LFDNR = TmVerwaltungConstants.Properties.LfdNr;
        internal const string DB_COLUMN_NAME_WJ = TmVerwaltungConstants.Properties.WJ;
        internal const string MdtId = TmVerwaltungConstants.Properties.MdtId;
        internal const string VersandstatusAmpel = TmVerwaltungConstants.Properties.VersandstatusAmpel;

        /// <summary>Name of the fiscal year helper table.</summary>
        internal const string DatHolSettingsMandWJ = "DatHolSettingsMandWJ";

        /// <summary>Key column of the helper table: the fiscal year start (yyyyMMdd).</summary>
        internal const string WJ = "WjBeg";

        /// <summary>Sort of the helper table: fiscal years in ascending order.</summary>
        internal const string WJASC = WJ + " ASC";

        /// <summary>Fiscal year end column of the helper table (yyyyMMdd).</summary>
        internal const string WjEnd = "WjEnd";
    }
}
