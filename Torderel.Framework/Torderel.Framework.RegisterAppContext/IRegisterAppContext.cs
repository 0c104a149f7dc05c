using System;

namespace Torderel.Framework.RegisterAppContext
{
    /// <summary>
    /// Registers the running application (its package and version) so that the service tools can
    /// find it and address their messages to it, for as long as the registration lives.
    /// </summary>
    public interface IRegisterAppContext
    {
        /// <summary>
        /// Registers this process as running the package in the version.
        /// </summary>
        /// <param name="packageId">The id of the installed package, e.g. "PAK07700".</param>
        /// <param name="version">The version registered with it.</param>
        /// <returns>The registration; disposing it withdraws it.</returns>
        IDisposable Register(string packageId, string version);
    }
}
