/*
 * Wraps a map marker element: the marker shape is exposed as an enum and the marker image as an
 * optional child. It converts to and from XElement in the same way as the other map wrappers, and
 * GetMapMarkerImage builds the image child when the lookup returns none.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapMarker : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "MapMarker";

		public MapMarker(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapMarker(XElement x)
		{
			return (MapMarker)ReportFactory.Create(x, typeof(MapMarker));
		}

		public static implicit operator XElement(MapMarker x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public MapMarkerStyleEnum MapMarkerStyle
		{
			get { return (MapMarkerStyleEnum)GetProperty(nameof(MapMarkerStyle), typeof(MapMarkerStyleEnum)); }
			set { SetProperty(nameof(MapMarkerStyle), value); }
		}

		public MapMarkerImage MapMarkerImage
		{
			get { return (MapMarkerImage)GetProperty(nameof(MapMarkerImage), typeof(MapMarkerImage)); }
			set { SetProperty(nameof(MapMarkerImage), value); }
		}

		public MapMarkerImage GetMapMarkerImage()
		{
			MapMarkerImage currentValue = (MapMarkerImage)GetProperty(nameof(MapMarkerImage), typeof(MapMarkerImage));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				// The cast runs MapMarkerImage's implicit operator, so the empty element goes
				// through ReportFactory before it is handed to SetProperty and returned.
				currentValue = (MapMarkerImage)MapMarkerImage.Create();
				SetProperty(nameof(MapMarkerImage), currentValue);
			}

			return currentValue;
		}

		#endregion

		#region Enums

		/// <summary>
		/// Declaration order fixes the numbers: None is 0 and so the default value, and Image is
		/// 10; inserting a member earlier in the list renumbers every member after it.
		/// </summary>
		public enum MapMarkerStyleEnum
		{
			None,
			Rectangle,
			Circle,
			Diamond,
			Triangle,
			Trapezoid,
			Star,
			Wedge,
			Pentagon,
			PushPin,
			Image,
		}

		#endregion
	}
}
