namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// The operation codes of the Irw domain that are shared by its components.
    /// </summary>
    public static class TraceIrwID
    {
        /// <summary>Data is read from the database.</summary>
        public static readonly OPCode ReadData = Create(1);

        private static OPCode Create(int code)
        {
            return new OPCode(OPDomain.Irw, 0, 0, 0, code, OPCodeTags.Regular);
        }
    }
}
