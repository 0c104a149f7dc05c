/*
 * Holds the configured server objects as DirectStartConfigurationElement entries read from
 * elements named serverObject, keyed by clsid.
 */
using System.Configuration;

namespace Torderel.Irw.Kernel.SimpleDirectStart
{
		/// <summary>
		/// Die Konfiguration des einfachen Direktstarters
		/// </summary>
		[ConfigurationCollection(typeof(DirectStartConfigurationElement), AddItemName = "serverObject")]
		public class DirectStartCollection : ConfigurationElementCollection
		{
				protected override ConfigurationElement CreateNewElement()
				{
						return new DirectStartConfigurationElement();
				}

				protected override object GetElementKey(ConfigurationElement element)
				{
						// The clsid is the key, so entries are told apart only by their clsid.
						return ((DirectStartConfigurationElement) element).ClsidAttrib;
				}

				protected override string ElementName => "serverObject";
		}
}
