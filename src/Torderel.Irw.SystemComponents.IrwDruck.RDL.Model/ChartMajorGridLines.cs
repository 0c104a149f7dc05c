/*
 * Gives the major grid lines a type of their own, inheriting every setting from ChartGridLines and
 * changing only the element name and the factory.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartMajorGridLines : ChartGridLines
	{
		/// <summary>
		/// This static field hides ChartGridLines.XmlName, so which name is used depends on the
		/// type written at the call site: ChartMajorGridLines.XmlName and ChartGridLines.XmlName
		/// are different names.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "ChartMajorGridLines";

		public ChartMajorGridLines(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartMajorGridLines(XElement x)
		{
			return (ChartMajorGridLines) ReportFactory.Create(x, typeof(ChartMajorGridLines));
		}

		public static implicit operator XElement(ChartMajorGridLines x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartMajorGridLines.XmlName);
		}
	}
}
