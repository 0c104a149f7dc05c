/*
 * Wraps the rule containers of a map layer as typed objects over an XElement: polygon rules hold a
 * color rule, point rules hold size, color and marker rules, center-point rules reuse the point
 * rules under their own element name, and line rules hold size and color rules. Each class
 * converts implicitly to and from XElement, with the inbound direction going through
 * ReportFactory. Each class also has a static Create that builds an empty element named by its
 * XmlName. Children are read and written through the base class's GetProperty and SetProperty,
 * keyed by the property name, and the Get methods build a child when the lookup finds none.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	/// <summary>
	/// ExpandableObjectConverter lets a property grid expand this object and edit its nested
	/// properties in place, instead of showing it as a single text value.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapPolygonRules : ReportBase
	{
		/// <summary>
		/// Qualified element name in the nsRDL namespace; Create builds its element from it, so
		/// changing it changes what new instances are named.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "MapPolygonRules";

		public MapPolygonRules(XElement ele) : base(ele)
		{
		}

		/// <summary>
		/// The instance comes from ReportFactory rather than the constructor, and the explicit cast
		/// throws InvalidCastException if the factory returns something that is not a
		/// MapPolygonRules.
		/// </summary>
		public static implicit operator MapPolygonRules(XElement x)
		{
			return (MapPolygonRules)ReportFactory.Create(x, typeof(MapPolygonRules));
		}

		/// <summary>
		/// Hands back the wrapped element itself rather than a copy made here; the instance must
		/// not be null, because reading XEle on null throws NullReferenceException.
		/// </summary>
		public static implicit operator XElement(MapPolygonRules x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public MapColorRule MapColorRule
		{
			get { return (MapColorRule)GetProperty(nameof(MapColorRule), typeof(MapColorRule)); }
			set { SetProperty(nameof(MapColorRule), value); }
		}

		/// <summary>
		/// Unlike the property getter, this does not leave the caller with a null from a missing
		/// child. When the lookup yields null, it builds an empty element, converts it, passes it
		/// to SetProperty and returns that same new object, so a caller can fill in the rule
		/// without a separate null check and assignment.
		/// </summary>
		public MapColorRule GetMapColorRule()
		{
			MapColorRule currentValue = (MapColorRule)GetProperty(nameof(MapColorRule), typeof(MapColorRule));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				// MapColorRule names the type here, not the property, so this calls the type's
				// static Create; the cast then converts the returned XElement into the wrapper
				// type.
				currentValue = (MapColorRule)MapColorRule.Create();
				SetProperty(nameof(MapColorRule), currentValue);
			}

			return currentValue;
		}

		#endregion
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapPointRules : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "MapPointRules";

		public MapPointRules(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapPointRules(XElement x)
		{
			return (MapPointRules)ReportFactory.Create(x, typeof(MapPointRules));
		}

		public static implicit operator XElement(MapPointRules x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public MapSizeRule MapSizeRule
		{
			get { return (MapSizeRule)GetProperty(nameof(MapSizeRule), typeof(MapSizeRule)); }
			set { SetProperty(nameof(MapSizeRule), value); }
		}

		public MapSizeRule GetMapSizeRule()
		{
			MapSizeRule currentValue = (MapSizeRule)GetProperty(nameof(MapSizeRule), typeof(MapSizeRule));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapSizeRule)MapSizeRule.Create();
				SetProperty(nameof(MapSizeRule), currentValue);
			}

			return currentValue;
		}

		public MapColorRule MapColorRule
		{
			get { return (MapColorRule)GetProperty(nameof(MapColorRule), typeof(MapColorRule)); }
			set { SetProperty(nameof(MapColorRule), value); }
		}

		public MapColorRule GetMapColorRule()
		{
			MapColorRule currentValue = (MapColorRule)GetProperty(nameof(MapColorRule), typeof(MapColorRule));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapColorRule)MapColorRule.Create();
				SetProperty(nameof(MapColorRule), currentValue);
			}

			return currentValue;
		}

		public MapMarkerRule MapMarkerRule
		{
			get { return (MapMarkerRule)GetProperty(nameof(MapMarkerRule), typeof(MapMarkerRule)); }
			set { SetProperty(nameof(MapMarkerRule), value); }
		}

		public MapMarkerRule GetMapMarkerRule()
		{
			MapMarkerRule currentValue = (MapMarkerRule)GetProperty(nameof(MapMarkerRule), typeof(MapMarkerRule));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapMarkerRule)MapMarkerRule.Create();
				SetProperty(nameof(MapMarkerRule), currentValue);
			}

			return currentValue;
		}

		#endregion
	}

	/// <summary>
	/// Inherits the size, color and marker rule properties and their Get methods from MapPointRules
	/// unchanged; it differs only in its element name and conversions.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapCenterPointRules : MapPointRules
	{
		/// <summary>
		/// This hides MapPointRules.XmlName and Create rather than overriding them. Static members
		/// bind at compile time, so MapPointRules.Create() still builds a MapPointRules element,
		/// and only calls made through this class use this name.
		/// </summary>
		public static readonly XName XmlName = nsRDL + "MapCenterPointRules";

		public MapCenterPointRules(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapCenterPointRules(XElement x)
		{
			return (MapCenterPointRules)ReportFactory.Create(x, typeof(MapCenterPointRules));
		}

		public static implicit operator XElement(MapCenterPointRules x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}
	}

	/// <summary>
	/// Carries the same size and color rule pair as MapPointRules, but it has no marker rule and
	/// shares no base with it beyond ReportBase.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapLineRules : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "MapLineRules";

		public MapLineRules(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapLineRules(XElement x)
		{
			return (MapLineRules)ReportFactory.Create(x, typeof(MapLineRules));
		}

		public static implicit operator XElement(MapLineRules x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public MapSizeRule MapSizeRule
		{
			get { return (MapSizeRule)GetProperty(nameof(MapSizeRule), typeof(MapSizeRule)); }
			set { SetProperty(nameof(MapSizeRule), value); }
		}

		public MapSizeRule GetMapSizeRule()
		{
			MapSizeRule currentValue = (MapSizeRule)GetProperty(nameof(MapSizeRule), typeof(MapSizeRule));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapSizeRule)MapSizeRule.Create();
				SetProperty(nameof(MapSizeRule), currentValue);
			}

			return currentValue;
		}

		public MapColorRule MapColorRule
		{
			get { return (MapColorRule)GetProperty(nameof(MapColorRule), typeof(MapColorRule)); }
			set { SetProperty(nameof(MapColorRule), value); }
		}

		public MapColorRule GetMapColorRule()
		{
			MapColorRule currentValue = (MapColorRule)GetProperty(nameof(MapColorRule), typeof(MapColorRule));
			if (currentValue != null)
				return currentValue;

			if (currentValue == null)
			{
				currentValue = (MapColorRule)MapColorRule.Create();
				SetProperty(nameof(MapColorRule), currentValue);
			}

			return currentValue;
		}

		#endregion
	}
}
