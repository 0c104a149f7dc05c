/*
 * Wraps one ChartCodeParameter element in the RDL namespace. Create builds the bare element, the
 * implicit conversions move between the element and its wrapper, and the single Value is read and
 * written by name through the ReportBase property helpers.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartCodeParameter : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "ChartCodeParameter";

		public ChartCodeParameter(XElement ele) : base(ele)
		{
		}

		#region Conversion
		public static implicit operator ChartCodeParameter(XElement x)
		{
			return (ChartCodeParameter) ReportFactory.Create(x, typeof(ChartCodeParameter));
		}

		public static implicit operator XElement(ChartCodeParameter x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartCodeParameter.XmlName);
		}


		// Value

		public object Value
		{
			get
			{
				// Passes typeof(object) and applies no cast, so callers get exactly what
				// GetProperty returns, including null.
				return this.GetProperty("Value", typeof(object));
			}
			set
			{
				this.SetProperty("Value", value);
			}
		}
	}
}
