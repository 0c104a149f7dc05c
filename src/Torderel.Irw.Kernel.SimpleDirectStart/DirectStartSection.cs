using System.Configuration;

namespace Torderel.Irw.Kernel.SimpleDirectStart
{
		/// <summary>
		/// Die Konfiguration vom einfachen Direktstarter
		/// </summary>
		public class DirectStartSection : ConfigurationSection
		{
				/// <summary>
				/// Alle Server-Objekte
				/// </summary>
				[ConfigurationProperty("serverObjects", IsDefaultCollection = true)]
				public DirectStartCollection DirectStartCollection => (DirectStartCollection) base["serverObjects"];
		}
}
