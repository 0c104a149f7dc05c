/*
 * Wraps the smart label settings of a chart, which control how labels are moved to avoid overlap
 * and how their callout lines look. Enums, colors and sizes are each read by name with the
 * matching type. The nested ChartNoMoveDirections object is created on demand by
 * GetChartNoMoveDirections.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class ChartSmartLabel : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "ChartSmartLabel";

		public ChartSmartLabel(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartSmartLabel(XElement x)
		{
			return (ChartSmartLabel) ReportFactory.Create(x, typeof(ChartSmartLabel));
		}

		public static implicit operator XElement(ChartSmartLabel x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartSmartLabel.XmlName);
		}



		#region Enums
		/// <summary>
		/// Partial is 0, so default(AllowOutSidePlotAreaEnum) is Partial. True and False are member
		/// names with the values 1 and 2.
		/// </summary>
		public enum AllowOutSidePlotAreaEnum
		{
			Partial,
			True,
			False
		}

		/// <summary>
		/// Solid is 0 and the default. None is 1, and DashDotDot is last with the value 6.
		/// </summary>
		public enum CalloutLineStyleEnum
		{
			Solid,
			None,
			Dotted,
			Dashed,
			Double,
			DashDot,
			DashDotDot
		}

		/// <summary>
		/// Underline is 0 and the default. None is the last member, with the value 2.
		/// </summary>
		public enum CalloutStyleEnum
		{
			Underline,
			Box,
			None
		}
		#endregion



		// Disabled

		public bool Disabled
		{
			get
			{
				// The cast needs a boxed bool, and a null result would throw
				// NullReferenceException on unboxing.
				return (bool) this.GetProperty("Disabled", typeof(bool));
			}
			set
			{
				this.SetProperty("Disabled", value);
			}
		}

		// AllowOutSidePlotArea

		public AllowOutSidePlotAreaEnum AllowOutSidePlotArea
		{
			get
			{
				return (AllowOutSidePlotAreaEnum) this.GetProperty("AllowOutSidePlotArea", typeof(AllowOutSidePlotAreaEnum));
			}
			set
			{
				this.SetProperty("AllowOutSidePlotArea", value);
			}
		}

		// CalloutBackColor

		public RDLColor CalloutBackColor
		{
			get
			{
				// A reference or unboxing cast: if RDLColor is a class a null result stays null,
				// and if it is a struct a null result throws.
				return (RDLColor) this.GetProperty("CalloutBackColor", typeof(RDLColor));
			}
			set
			{
				this.SetProperty("CalloutBackColor", value);
			}
		}

		// CalloutLineAnchor

		public CalloutLineAnchorEnum CalloutLineAnchor
		{
			get
			{
				return (CalloutLineAnchorEnum) this.GetProperty("CalloutLineAnchor", typeof(CalloutLineAnchorEnum));
			}
			set
			{
				this.SetProperty("CalloutLineAnchor", value);
			}
		}

		// CalloutLineColor

		public RDLColor CalloutLineColor
		{
			get
			{
				return (RDLColor) this.GetProperty("CalloutLineColor", typeof(RDLColor));
			}
			set
			{
				this.SetProperty("CalloutLineColor", value);
			}
		}

		// CalloutLineStyle

		public CalloutLineStyleEnum CalloutLineStyle
		{
			get
			{
				return (CalloutLineStyleEnum) this.GetProperty("CalloutLineStyle", typeof(CalloutLineStyleEnum));
			}
			set
			{
				this.SetProperty("CalloutLineStyle", value);
			}
		}

		// CalloutLineWidth

		public RDLSize CalloutLineWidth
		{
			get
			{
				// Sizes go through GetPropertyRDLSize, which returns RDLSize directly, while
				// colors and enums use GetProperty with a cast.
				return this.GetPropertyRDLSize("CalloutLineWidth", typeof(RDLSize));
			}
			set
			{
				this.SetProperty("CalloutLineWidth", value);
			}
		}

		// CalloutStyle

		public CalloutStyleEnum CalloutStyle
		{
			get
			{
				return (CalloutStyleEnum) this.GetProperty("CalloutStyle", typeof(CalloutStyleEnum));
			}
			set
			{
				this.SetProperty("CalloutStyle", value);
			}
		}

		// ShowOverlapped

		public bool ShowOverlapped
		{
			get
			{
				return (bool) this.GetProperty("ShowOverlapped", typeof(bool));
			}
			set
			{
				this.SetProperty("ShowOverlapped", value);
			}
		}

		// MarkerOverlapping

		public bool MarkerOverlapping
		{
			get
			{
				return (bool) this.GetProperty("MarkerOverlapping", typeof(bool));
			}
			set
			{
				this.SetProperty("MarkerOverlapping", value);
			}
		}

		// MaxMovingDistance

		public RDLSize MaxMovingDistance
		{
			get
			{
				// MaxMovingDistance and MinMovingDistance are stored separately, and nothing in
				// this class checks that the minimum is not above the maximum.
				return this.GetPropertyRDLSize("MaxMovingDistance", typeof(RDLSize));
			}
			set
			{
				this.SetProperty("MaxMovingDistance", value);
			}
		}

		// MinMovingDistance

		public RDLSize MinMovingDistance
		{
			get
			{
				return this.GetPropertyRDLSize("MinMovingDistance", typeof(RDLSize));
			}
			set
			{
				this.SetProperty("MinMovingDistance", value);
			}
		}

		// ChartNoMoveDirections

		public ChartNoMoveDirections ChartNoMoveDirections
		{
			get
			{
				// The property can return null when the child is missing. Callers that need a
				// writable object should use GetChartNoMoveDirections instead.
				return (ChartNoMoveDirections) this.GetProperty("ChartNoMoveDirections", typeof(ChartNoMoveDirections));
			}
			set
			{
				this.SetProperty("ChartNoMoveDirections", value);
			}
		}

		/// <summary>
		/// Returns the existing child when GetProperty finds one. Otherwise it creates one, stores
		/// it and returns it, so repeated calls reach the stored child rather than creating
		/// duplicates.
		/// </summary>
		public ChartNoMoveDirections GetChartNoMoveDirections()
		{
			ChartNoMoveDirections prop = (ChartNoMoveDirections) this.GetProperty("ChartNoMoveDirections", typeof(ChartNoMoveDirections));
			if (prop != null)
			{
				return prop;
			}
			if (prop == null)
			{
				// ChartNoMoveDirections.Create returns an XElement, and the cast runs that class's
				// implicit operator, so the new element is wrapped through ReportFactory.Create
				// before SetProperty stores it.
				prop = (ChartNoMoveDirections) ChartNoMoveDirections.Create();
				this.SetProperty("ChartNoMoveDirections", prop);
			}
			return prop;
		}
	}
}
