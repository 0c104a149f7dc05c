using System.Collections.Generic;

namespace Torderel.Serviceanwendungen.Kontakt
{
    /// <summary>
    /// The service of the service-contact plug-in ("Torderel.Serviceanwendungen.Kontakt.KontaktAnlage"),
    /// which records a contact with the support. The plug-in is a product of its own; where it is
    /// not installed the service is missing and no contact is recorded.
    /// </summary>
    public interface IKontaktAnlage
    {
        /// <summary>Records a service contact.</summary>
        /// <param name="routingInfo">Routing data of the service ticket, or null.</param>
        void CreateServiceContact(IDictionary<string, string> routingInfo);
    }
}
