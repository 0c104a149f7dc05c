/*
 * Exposes access configuration entries through two read-only indexers, one keyed by integer and
 * one by string.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IAccessConfiguration
    {
        AccessConfigurationEntry this[int key] { get; }

        AccessConfigurationEntry this[string key] { get; }
    }
}
