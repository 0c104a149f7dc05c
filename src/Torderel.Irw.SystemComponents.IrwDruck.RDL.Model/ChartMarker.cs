/*
 * Wraps a chart marker with three settings: a shape from TypeEnum, a size, and an optional Style.
 * Size goes through GetPropertyRDLSize instead of the general getter. GetStyle attaches a new
 * Style when none exists.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartMarker : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "ChartMarker";

		public ChartMarker(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartMarker(XElement x)
		{
			return (ChartMarker) ReportFactory.Create(x, typeof(ChartMarker));
		}

		public static implicit operator XElement(ChartMarker x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartMarker.XmlName);
		}

		/// <summary>
		/// None is 0 and Auto is 10, so default(TypeEnum) is None, not Auto.
		/// </summary>
		public enum TypeEnum
		{
			None,
			Square,
			Circle,
			Diamond,
			Triangle,
			Cross,
			Star4,
			Star5,
			Star6,
			Star10,
			Auto
		}

		// Type

		public TypeEnum Type
		{
			get
			{
				return (TypeEnum) this.GetProperty("Type", typeof(TypeEnum));
			}
			set
			{
				this.SetProperty("Type", value);
			}
		}


		// Size

		public RDLSize Size
		{
			get
			{
				// GetPropertyRDLSize already returns RDLSize, so unlike the other getters this one
				// needs no cast. Writes still go through the general SetProperty.
				return this.GetPropertyRDLSize("Size", typeof(RDLSize));
			}
			set
			{
				this.SetProperty("Size", value);
			}
		}


		// Style

		public Style Style
		{
			get
			{
				return (Style) this.GetProperty("Style", typeof(Style));
			}
			set
			{
				this.SetProperty("Style", value);
			}
		}

		/// <summary>
		/// Returns the stored Style, or creates, stores and returns an empty one when GetProperty
		/// yields null.
		/// </summary>
		public Style GetStyle()
		{
			Style prop = (Style) this.GetProperty("Style", typeof(Style));
			if (prop != null)
			{
				return prop;
			}
			if (prop == null)
			{
				prop = (Style) Style.Create();
				this.SetProperty("Style", prop);
			}
			return prop;
		}
	}
}
