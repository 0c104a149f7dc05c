namespace Torderel.Irw.Kernel.ProgramLink
{
    using DvDiStrtLib;

    /// <summary>
    /// This interface describes a central class, which has access to the IClientDataProvider.
    /// An instance will be filled by the ProgramLinkServer.
    /// </summary>
    public interface IClientHandler : IDvDiStrtClient
    {
        /// <summary>
        /// Gets or sets the data provider, which contains basic information about the client.
        /// </summary>
        IDataProvider DataProvider { get; set; }

        /// <summary>
        /// Gets or sets the inform client handler.
        /// which gives access to the tigthly coupled methods GetOB... , SetOB...
        /// </summary>
        IInformClientHandler InformClientHandler { get; set; }

        /// <summary>
        /// Gets or sets the extended data provider.
        /// which contains the private data
        /// </summary>
        IExtendeddataProvider ExtendedDataProvider { get; set; }
    }
}
