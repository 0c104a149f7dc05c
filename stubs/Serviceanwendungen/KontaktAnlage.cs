// Stands in for the maker's service-contact plug-in "Torderel.Serviceanwendungen.Kontakt.KontaktAnlage" (a program of
// its own, which opens the contact with the support): the plug-in's service records each contact it is handed, with the
// routing data of the service ticket, as a line in "Servicekontakte.txt" beside the program. Compiled into the programs
// that load it (examples/AppFrameHost), where the plug-in manager finds it by its namespace.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Torderel.Framework.PlugInModel;

namespace Torderel.Serviceanwendungen.Kontakt.KontaktAnlage
{
    /// <summary>
    /// The service of the service-contact plug-in: records a contact.
    /// </summary>
    [Service(typeof(IKontaktAnlage))]
    public sealed class KontaktAnlage : IKontaktAnlage
    {
        /// <summary>The file the contacts are recorded in, beside the program.</summary>
        public const string FileName = "Servicekontakte.txt";

        /// <summary>
        /// Records a contact: the time and the routing data ("key=value" pairs; none when the data is null).
        /// </summary>
        /// <param name="routingInfo">Routing data of the service ticket, or null.</param>
        public void CreateServiceContact(IDictionary<string, string> routingInfo)
        {
            string routing = routingInfo == null
                ? string.Empty
                : string.Join("; ", routingInfo.Select(p => p.Key + "=" + p.Value).ToArray());
            string line = DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + "\t" + routing + Environment.NewLine;
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), line);
        }
    }
}
