namespace Torderel.ConfigDB.Interfaces
{
    /// <summary>
    /// Names of the configured database objects the transmission management reads.
    /// </summary>
    public static class Configuration
    {
        /// <summary>The table of the transmissions.</summary>
        public const string TmVerwaltung = "TmVerwaltung";
    }

    /// <summary>
    /// Names of the columns, functions and parameters of the configured database.
    /// </summary>
    public static class DataConstants
    {
        /// <summary>The version a row was deleted at (<see cref="int.MaxValue"/>: the row is current).</summary>
        public const string DelVersion = "DelVersion";

        /// <summary>The table function of the clients' financial years.</summary>
        public const string f_irw_VerwaltMdtWJ = "f_irw_VerwaltMdtWJ";

        /// <summary>The alias of the table function in a statement.</summary>
        public const string fTop = "fTop";

        /// <summary>Parameter of the table function: the client id.</summary>
        public const string mdtid = "mdtid";

        /// <summary>Parameter of the table function: the consultant number.</summary>
        public const string bnr = "bnr";

        /// <summary>Parameter of the table function: the client number.</summary>
        public const string mnr = "mnr";

        /// <summary>Column of the table function: the financial year.</summary>
        public const string FibuWJ = "FibuWJ";
    }

    /// <summary>
    /// Column names the data objects of the configured database share.
    /// </summary>
    public static class DataObjectConstants
    {
        /// <summary>The client id.</summary>
        public const string DB_COLUMN_NAME_MDTID = "MdtId";

        /// <summary>The financial year.</summary>
        public const string DB_COLUMN_NAME_WJ = "WJ";

        /// <summary>The number of a transmission.</summary>
        public const string UebermittlungsZaehler = "UebermittlungsZaehler";
    }
}
