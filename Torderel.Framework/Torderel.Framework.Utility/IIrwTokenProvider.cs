using Torderel.Irw.Kernel;

namespace Torderel.Framework.Utility
{
    /// <summary>
    /// The token provider of the program (tokens "irw.*"), whose context-dependent tokens are resolved in the
    /// main context it is given.
    /// </summary>
    public interface IIrwTokenProvider : ITokenProvider
    {
        /// <summary>
        /// Gets or sets the main context the context-dependent tokens are resolved in.
        /// </summary>
        Context CurrentContext { get; set; }
    }
}
