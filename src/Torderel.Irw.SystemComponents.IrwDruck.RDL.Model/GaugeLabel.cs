/*
 * Wraps a GaugeLabel element, a GaugePanelItem that carries text plus its angle, resize mode,
 * shadow offset and a nested Style. Getters read a named child through GetProperty, or through
 * GetPropertyRDLSize for the RDLSize shadow offset. Setters store through SetProperty, and
 * GetStyle creates and stores a Style when none is present.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// GaugeLabel - A text label on the gauge
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class GaugeLabel : GaugePanelItem
	{
		public GaugeLabel(XElement ele) : base(ele) { }
		/// <summary>
		/// Builds through ReportFactory.Create with typeof(GaugeLabel) and casts the result, so an
		/// assignment such as GaugeLabel l = someElement; goes through the factory, not through the
		/// public constructor.
		/// </summary>
		public static implicit operator GaugeLabel(XElement x) { return (GaugeLabel)ReportFactory.Create(x, typeof(GaugeLabel)); }
		public static implicit operator XElement(GaugeLabel x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "GaugeLabel";
		/// <summary>
		/// Create a XElement with XmlName (GaugeLabel)
		/// </summary>
		/// <returns>XElement</returns>
		public static XElement Create() { return new XElement(XmlName); }

		public string Text
		{
			get { return (string)GetProperty("Text", typeof(string)); }
			set { SetProperty("Text", value); }
		}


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


		public float Angle
		{
			get { return (float)GetProperty("Angle", typeof(float)); }
			set { SetProperty("Angle", value); }
		}


		public enum ResizeModeEnum { AutoFit, None };
		public ResizeModeEnum ResizeMode
		{
			get { return (ResizeModeEnum)GetProperty("ResizeMode", typeof(ResizeModeEnum)); }
			set { SetProperty("ResizeMode", value); }
		}


		public RDLSize TextShadowOffset
		{
			get { return (RDLSize)GetPropertyRDLSize("TextShadowOffset", typeof(RDLSize)); }
			set { SetProperty("TextShadowOffset", value); }
		}

		public bool UseFontPercent
		{
			get { return (bool)GetProperty("UseFontPercent", typeof(bool)); }
			set
			{ SetProperty("UseFontPercent", value); }
		}


	}
}
