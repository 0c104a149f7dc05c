/*
 * Holds eight independent flags, one for each compass direction including the four diagonals. Each
 * flag is stored in the wrapped element under its own property name. ChartSmartLabel owns an
 * instance of this class and creates it on demand through GetChartNoMoveDirections.
 */
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// Makes the eight flags appear as nested entries when a property grid shows the owning smart
	/// label.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartNoMoveDirections : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "ChartNoMoveDirections";

		public ChartNoMoveDirections(XElement ele) : base(ele)
		{}

		#region Conversion
		public static implicit operator ChartNoMoveDirections(XElement x)
		{
			return (ChartNoMoveDirections) ReportFactory.Create(x, typeof(ChartNoMoveDirections));
		}

		public static implicit operator XElement(ChartNoMoveDirections x)
		{
			return x.XEle;
		}
		#endregion


		public static XElement Create()
		{
			return new XElement(ChartNoMoveDirections.XmlName);
		}


		// Up

		public bool Up
		{
			get
			{
				// Each getter unboxes to bool, so GetProperty must return a boxed bool for the
				// name, since null would throw NullReferenceException.
				return (bool) this.GetProperty("Up", typeof(bool));
			}
			set
			{
				this.SetProperty("Up", value);
			}
		}

		// Left

		public bool Left
		{
			get
			{
				return (bool) this.GetProperty("Left", typeof(bool));
			}
			set
			{
				this.SetProperty("Left", value);
			}
		}

		// Right

		public bool Right
		{
			get
			{
				return (bool) this.GetProperty("Right", typeof(bool));
			}
			set
			{
				this.SetProperty("Right", value);
			}
		}

		// Down

		public bool Down
		{
			get
			{
				return (bool) this.GetProperty("Down", typeof(bool));
			}
			set
			{
				this.SetProperty("Down", value);
			}
		}

		// UpLeft

		public bool UpLeft
		{
			get
			{
				// The diagonal flags are stored separately from Up and Left, so setting UpLeft
				// does not change those two, nor do they change it.
				return (bool) this.GetProperty("UpLeft", typeof(bool));
			}
			set
			{
				this.SetProperty("UpLeft", value);
			}
		}

		// UpRight

		public bool UpRight
		{
			get
			{
				return (bool) this.GetProperty("UpRight", typeof(bool));
			}
			set
			{
				this.SetProperty("UpRight", value);
			}
		}

		// DownLeft

		public bool DownLeft
		{
			get
			{
				return (bool) this.GetProperty("DownLeft", typeof(bool));
			}
			set
			{
				this.SetProperty("DownLeft", value);
			}
		}

		// DownRight

		public bool DownRight
		{
			get
			{
				return (bool) this.GetProperty("DownRight", typeof(bool));
			}
			set
			{
				this.SetProperty("DownRight", value);
			}
		}
	}
}
