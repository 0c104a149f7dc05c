using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    /// <summary>
    /// The telemodul's data-source specific access service; it is registered as the
    /// <see cref="IDataAccessSpecificService"/> of the telemodul's specific implementation.
    /// </summary>
    public interface ITmDataAccessService : IDataAccessSpecificService
    {
    }
}
