namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    /// <summary>
    /// Represents the Result of the conversion 
    /// </summary>
    public struct RDLResult
    {
        /// <summary>
        /// Holds the converted report layout in its image-based text form.
        /// </summary>
        public string AsRDLImage { get; internal set; }
        public string AsRDL { get; internal set; }
    }
}
