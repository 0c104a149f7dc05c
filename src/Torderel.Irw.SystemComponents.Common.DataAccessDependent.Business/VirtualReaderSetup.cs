namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// How the virtual readers read their lists: the portions, and the top and bottom readers
    /// that show the first and last rows before the portions are built. Read from the
    /// configuration (context "Torderel.IrwBasis.SystemComponents.Common.DataAccessDependent.Business");
    /// a new setup holds the defaults.
    /// </summary>
    public sealed class VirtualReaderSetup
    {
        /// <summary>A setup with the default portions and no top or bottom reader.</summary>
        public VirtualReaderSetup()
        {
            this.PortionInfo = new VirtualReaderPortionSetup();
            this.ToppedListReader = new ToppedReaderSetup();
        }

        /// <summary>The size and number of the portions kept in memory.</summary>
        public VirtualReaderPortionSetup PortionInfo { get; set; }

        /// <summary>The top and bottom readers.</summary>
        public ToppedReaderSetup ToppedListReader { get; set; }
    }

    /// <summary>
    /// The portions a virtual reader reads: rows per portion, and how many portions it keeps in memory.
    /// </summary>
    public sealed class VirtualReaderPortionSetup
    {
        /// <summary>1000 rows per portion, 10 portions in memory.</summary>
        public VirtualReaderPortionSetup()
        {
            this.PortionSize = 1000;
            this.PortionCount = 10;
        }

        /// <summary>Rows per portion.</summary>
        public int PortionSize { get; set; }

        /// <summary>Number of portions kept in memory.</summary>
        public short PortionCount { get; set; }
    }

    /// <summary>
    /// The top and bottom readers of a virtual reader: how many of the first (and last) rows they
    /// read at once; 0 switches them off.
    /// </summary>
    public sealed class ToppedReaderSetup
    {
        /// <summary>Number of rows read by the top and the bottom reader (0: none).</summary>
        public int Top { get; set; }
    }
}
