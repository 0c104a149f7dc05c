namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Names of the columns every table of the program's database has.
    /// </summary>
    public static class DefaultIrwFieldNames
    {
        /// <summary>Internal id of the client.</summary>
        public const string MdtId = "MdtId";

        /// <summary>Begin of the fiscal year (JJJJMMTT).</summary>
        public const string WJ = "WJ";

        /// <summary>Transaction that inserted the row.</summary>
        public const string InsVersion = "InsVersion";

        /// <summary>Transaction that deleted the row.</summary>
        public const string DelVersion = "DelVersion";

        /// <summary>Transaction that last changed the row.</summary>
        public const string LastModifiedVersion = "LastModifiedVersion";

        /// <summary>Number of the transaction.</summary>
        public const string TransNo = "TransNo";

        /// <summary>Number of the transaction the row was read at.</summary>
        public const string TransNoRead = "TransNoRead";
    }
}
