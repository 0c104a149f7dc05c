namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Data that knows the version it was read at.
    /// </summary>
    public interface ITemporalDataVersionized
    {
        /// <summary>The version the data was read at.</summary>
        TemporalDataVersion TemporalDataVersion { get; set; }
    }
}
