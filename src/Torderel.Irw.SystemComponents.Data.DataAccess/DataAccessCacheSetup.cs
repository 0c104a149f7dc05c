/*
 * Holds an XML-serializable cache limit, read from a maxElems attribute and defaulting to
 * StandardMaxElements, which is 10, when absent.
 */
using System;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	[Serializable, XmlSerializerAssembly]
	public class DataAccessCacheSetup
	{
		public static int StandardMaxElements { get { return 10; } }
		int maxElems = StandardMaxElements;
		[XmlAttribute("maxElems")]
		public int MaxElements { get { return maxElems; } set { maxElems = value; } }
	};

}
