using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    /// <summary>
    /// The metadata service of the Telemodul's own tables (TmVerwaltung, TmVerwaltung_PW,
    /// TmVerwaltung_Blob).
    /// </summary>
    public interface ITmMetaDataService : IMetaDataSpecificService
    {
    }
}
