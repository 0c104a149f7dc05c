/*
 * Wraps a ChartFormulaParameter element that has two values, an untyped Value and a string Source.
 * Both are read and written by name through the ReportBase helpers, and the element itself comes
 * from Create or from the implicit conversion.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartFormulaParameter : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "ChartFormulaParameter";

		public ChartFormulaParameter(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartFormulaParameter(XElement x)
		{
			return (ChartFormulaParameter) ReportFactory.Create(x, typeof(ChartFormulaParameter));
		}

		public static implicit operator XElement(ChartFormulaParameter x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartFormulaParameter.XmlName);
		}

		public object Value
		{
			get
			{
				return this.GetProperty("Value", typeof(object));
			}
			set
			{
				this.SetProperty("Value", value);
			}
		}

		public string Source
		{
			get
			{
				// A cast to string cannot fail on null, so a missing Source comes back as null if
				// GetProperty returns null.
				return (string) this.GetProperty("Source", typeof(string));
			}
			set
			{
				this.SetProperty("Source", value);
			}
		}
	}
}
