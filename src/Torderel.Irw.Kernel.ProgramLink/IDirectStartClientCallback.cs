using DvDiStrtLib;

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// IDvDiStrtClient internal implementation using
    /// </summary>
    internal interface IDirectStartClientCallback : IDvDiStrtClient
    {
        /// <summary>
        /// Providers and inform handler are settable so the client callback can be wired after
        /// construction.
        /// </summary>
        IDataProvider DataProvider { get; set; }
        IInformClientHandler InformClientHandler { get; set; }
        IExtendeddataProvider ExtendedDataProvider { get; set; }
    }
}
