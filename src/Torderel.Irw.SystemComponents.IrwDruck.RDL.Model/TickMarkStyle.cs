/*
 * Wraps a TickMarkStyle element with typed accessors for style, distance, placement, gradient,
 * image, length, width, shape and visibility; GaugeTickMarks and ScalePin derive from it. Each
 * property reads a named child through GetProperty converted to its type and writes through
 * SetProperty, so the element is the only store. GetStyle and GetTickMarkImage create and store a
 * missing child before returning it, which lets callers edit nested settings without first
 * checking for the child. CustomLabel holds a TickMarkStyle as a child.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// TickMarkStyle
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TickMarkStyle : ReportBase
	{
		public TickMarkStyle(XElement ele) : base(ele) { }
		public static implicit operator TickMarkStyle(XElement x) { return (TickMarkStyle)ReportFactory.Create(x, typeof(TickMarkStyle)); }
		public static implicit operator XElement(TickMarkStyle x) { return x.XEle; }

		public static readonly XName XmlName = nsRDL + "TickMarkStyle";
		/// <summary>
		/// Create a XElement with XmlName (TickMarkStyle)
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


		public float DistanceFromScale
		{
			get { return (float)GetProperty("DistanceFromScale", typeof(float)); }
			set { SetProperty("DistanceFromScale", value); }
		}


		public enum PlacementEnum { Inside, Outside, Cross };
		public PlacementEnum Placement
		{
			get { return (PlacementEnum)GetProperty("Placement", typeof(PlacementEnum)); }
			set { SetProperty("Placement", value); }
		}


		public bool EnableGradient
		{
			get { return (bool)GetProperty("EnableGradient", typeof(bool)); }
			set { SetProperty("EnableGradient", value); }
		}


		public float GradientDensity
		{
			get { return (float)GetProperty("GradientDensity", typeof(float)); }
			set { SetProperty("GradientDensity", value); }
		}


		public TickMarkImage TickMarkImage
		{
			get { return (TickMarkImage)GetProperty("TickMarkImage", typeof(TickMarkImage)); }
			set { SetProperty("TickMarkImage", value); }
		}
		/// <summary>
		/// Returns TickMarkImage element
		/// </summary>
		/// <returns>The TickMarkImage</returns>
		public TickMarkImage GetTickMarkImage()
		{
			TickMarkImage val = (TickMarkImage)GetProperty("TickMarkImage", typeof(TickMarkImage));
			if (val != null)
				return val;
			if (val == null)
			{
				val = TickMarkImage.Create();
				SetProperty("TickMarkImage", val);
			}
			return val;
		}


		public float Length
		{
			get { return (float)GetProperty("Length", typeof(float)); }
			set { SetProperty("Length", value); }
		}


		public float Width
		{
			get { return (float)GetProperty("Width", typeof(float)); }
			set { SetProperty("Width", value); }
		}


		/// <summary>
		/// None is the last member, so its numeric value is 8, and adding members before it shifts
		/// that number.
		/// </summary>
		public enum ShapeEnum { Rectangle, Triangle, Circle, Diamond, Trapezoid, Star, Wedge, Pentagon, None };
		public ShapeEnum Shape
		{
			get { return (ShapeEnum)GetProperty("Shape", typeof(ShapeEnum)); }
			set { SetProperty("Shape", value); }
		}


		public bool Hidden
		{
			get { return (bool)GetProperty("Hidden", typeof(bool)); }
			set { SetProperty("Hidden", value); }
		}

	}
}
