/*
 * Factory contract that creates objects by Type and carries a settable client location.
 */
using System;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    public interface IServiceProviderFactory
    {
        object GetObject(Type type);
        string ClientLocation { get; set; }
    }
}
