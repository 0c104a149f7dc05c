/*
 * Wraps a Thermometer element with a nested Style, the float BulbOffset and BulbSize, and a
 * ThermometerStyle chosen from Standard and Flask. Each property reads its named child through
 * GetProperty converted to the property type and writes through SetProperty. GetStyle adds a Style
 * child the first time it finds none.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// Thermometer
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Thermometer : ReportBase
	{
		public Thermometer(XElement ele) : base(ele) { }
		public static implicit operator Thermometer(XElement x) { return (Thermometer)ReportFactory.Create(x, typeof(Thermometer)); }
		public static implicit operator XElement(Thermometer x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "Thermometer";
		/// <summary>
		/// Create a XElement with XmlName (Thermometer)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

		public Style Style
		{
			get { return (Style)GetProperty("Style", typeof(Style)); }
			set { SetProperty("Style", value); }
		}
		/// <summary>
		/// Returns Style element
		/// </summary>
		/// <returns>The Style</returns>
		public Style GetStyle()
		{
			Style val = (Style)GetProperty("Style", typeof(Style));
			if (val != null)
				return val;
			if (val == null)
			{
				val = Style.Create();
				SetProperty("Style", val);
			}
			return val;
		}


		public float BulbOffset
		{
			get { return (float)GetProperty("BulbOffset", typeof(float)); }
			set { SetProperty("BulbOffset", value); }
		}


		public float BulbSize
		{
			get { return (float)GetProperty("BulbSize", typeof(float)); }
			set { SetProperty("BulbSize", value); }
		}


		public enum ThermometerStyleEnum { Standard, Flask };
		public ThermometerStyleEnum ThermometerStyle
		{
			get { return (ThermometerStyleEnum)GetProperty("ThermometerStyle", typeof(ThermometerStyleEnum)); }
			set { SetProperty("ThermometerStyle", value); }
		}

	}
}
