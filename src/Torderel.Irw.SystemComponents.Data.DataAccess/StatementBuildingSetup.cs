/*
 * Carries one XML-attribute flag, beautify, for statement building; it stays false unless
 * configured.
 */
using System;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	[Serializable, XmlSerializerAssembly]
	public class StatementBuildingSetup
	{
		bool beautify;
		[XmlAttribute("beautify")]
		public bool  Beautify { get { return beautify; } set { beautify = value; } }
	}


}
