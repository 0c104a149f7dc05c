/*
 * Wraps the 3D view settings of a chart: an on/off flag, a projection and shading choice, integer
 * angles and depths, and a clustering flag. Every value is read and written by name through the
 * ReportBase helpers, and this class has no child objects to create on demand.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartThreeDProperties : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "ChartThreeDProperties";

		public ChartThreeDProperties(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartThreeDProperties(XElement x)
		{
			return (ChartThreeDProperties) ReportFactory.Create(x, typeof(ChartThreeDProperties));
		}

		public static implicit operator XElement(ChartThreeDProperties x)
		{
			return x.XEle;
		}
		#endregion

		public static XElement Create()
		{
			return new XElement(ChartThreeDProperties.XmlName);
		}

		#region Enums
		/// <summary>
		/// Oblique is 0, so default(ProjectionModeEnum) is Oblique and Perspective is 1.
		/// </summary>
		public enum ProjectionModeEnum
		{
			Oblique,
			Perspective
		}


		/// <summary>
		/// Real is 0 and the default. None is last, with the value 2.
		/// </summary>
		public enum ShadingEnum
		{
			Real,
			Simple,
			None
		}
		#endregion

		// Enabled

		public bool Enabled
		{
			get
			{
				// The unboxing cast needs GetProperty to return a boxed bool for Enabled.
				return (bool) this.GetProperty("Enabled", typeof(bool));
			}
			set
			{
				this.SetProperty("Enabled", value);
			}
		}

		// ProjectionMode

		public ProjectionModeEnum ProjectionMode
		{
			get
			{
				return (ProjectionModeEnum) this.GetProperty("ProjectionMode", typeof(ProjectionModeEnum));
			}
			set
			{
				this.SetProperty("ProjectionMode", value);
			}
		}

		// Perspective

		public int Perspective
		{
			get
			{
				// Perspective is an int stored separately from ProjectionMode, so this class does
				// not tie its value to the chosen projection.
				return (int) this.GetProperty("Perspective", typeof(int));
			}
			set
			{
				this.SetProperty("Perspective", value);
			}
		}

		// Rotation

		public int Rotation
		{
			get
			{
				return (int) this.GetProperty("Rotation", typeof(int));
			}
			set
			{
				this.SetProperty("Rotation", value);
			}
		}

		// Inclination

		public int Inclination
		{
			get
			{
				// Rotation, Inclination, DepthRatio, GapDepth and WallThickness are plain ints
				// with no range check here, so every int reaches SetProperty unchanged.
				return (int) this.GetProperty("Inclination", typeof(int));
			}
			set
			{
				this.SetProperty("Inclination", value);
			}
		}

		// DepthRatio

		public int DepthRatio
		{
			get
			{
				return (int) this.GetProperty("DepthRatio", typeof(int));
			}
			set
			{
				this.SetProperty("DepthRatio", value);
			}
		}

		// Shading

		public ShadingEnum Shading
		{
			get
			{
				return (ShadingEnum) this.GetProperty("Shading", typeof(ShadingEnum));
			}
			set
			{
				this.SetProperty("Shading", value);
			}
		}

		// GapDepth

		public int GapDepth
		{
			get
			{
				return (int) this.GetProperty("GapDepth", typeof(int));
			}
			set
			{
				this.SetProperty("GapDepth", value);
			}
		}

		// WallThickness

		public int WallThickness
		{
			get
			{
				return (int) this.GetProperty("WallThickness", typeof(int));
			}
			set
			{
				this.SetProperty("WallThickness", value);
			}
		}

		// Clustered

		public bool Clustered
		{
			get
			{
				// The same bool unboxing rule as Enabled applies: a null result would throw
				// NullReferenceException.
				return (bool) this.GetProperty("Clustered", typeof(bool));
			}
			set
			{
				this.SetProperty("Clustered", value);
			}
		}
	}
}
