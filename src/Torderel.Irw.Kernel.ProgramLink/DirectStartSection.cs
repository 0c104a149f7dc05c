/*
 * Configuration section whose default collection, under serverObjects, holds the server object
 * entries.
 */
using System.Configuration;

namespace Torderel.Irw.Kernel.ProgramLink
{
    public class DirectStartSection : ConfigurationSection
    {
        [ConfigurationProperty("serverObjects", IsDefaultCollection = true)]
        public DirectStartCollection DirectStartCollection
        {
            get { return (DirectStartCollection) this["serverObjects"]; }
        }
    }
}
