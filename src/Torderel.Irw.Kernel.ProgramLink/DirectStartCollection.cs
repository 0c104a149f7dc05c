/*
 * Configuration collection of server object entries: each child element named serverObject is
 * created as a DirectStartConfigurationElement, and entries are keyed by their clsid.
 */
using System.Configuration;

namespace Torderel.Irw.Kernel.ProgramLink
{
    [ConfigurationCollection(typeof(DirectStartConfigurationElement), AddItemName = "serverObject")]
    public class DirectStartCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new DirectStartConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The key is the clsid Guid, so two entries are told apart by class ID only, not by
            // profile or progId.
            return ((DirectStartConfigurationElement) element).ClsidAttrib;
        }

        protected override string ElementName
        {
            get { return "serverObject"; }
        }
    }
}
