/*
 * Gives a ChartCodeParameters element a typed collection wrapper whose items are
 * ChartCodeParameter. It adds only the element name, an empty-element factory and the two implicit
 * conversions, and all item handling is inherited from ReportCollection.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartCodeParameters : ReportCollection<ChartCodeParameter>
	{
		public static readonly XName XmlName = nsRDL + "ChartCodeParameters";

		public ChartCodeParameters(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartCodeParameters(XElement x)
		{
			// ReportFactory.Create returns an object that is cast here, so a result of another
			// type throws InvalidCastException.
			return (ChartCodeParameters) ReportFactory.Create(x, typeof(ChartCodeParameters));
		}

		public static implicit operator XElement(ChartCodeParameters x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartCodeParameters.XmlName);
		}
	}
}
