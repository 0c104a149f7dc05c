/*
 * Wraps a marker image element that holds its source kind, value, MIME type, transparent color and
 * resize mode. Each of these is read and written through GetProperty and SetProperty by property
 * name, with the same implicit XElement conversions and Create as the other map wrappers.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapMarkerImage : ReportBase
	{
		public static readonly XName XmlName = nsRDL + "MapMarkerImage";

		public MapMarkerImage(XElement ele) : base(ele)
		{
		}

		public static implicit operator MapMarkerImage(XElement x)
		{
			return (MapMarkerImage)ReportFactory.Create(x, typeof(MapMarkerImage));
		}

		public static implicit operator XElement(MapMarkerImage x)
		{
			return x.XEle;
		}

		public static XElement Create()
		{
			return new XElement(XmlName);
		}

		#region Properties

		public SourceEnum Source
		{
			get { return (SourceEnum)GetProperty(nameof(Source), typeof(SourceEnum)); }
			set { SetProperty(nameof(Source), value); }
		}

		public object Value
		{
			// Returned without a cast, so whatever GetProperty gives back, of any type or null,
			// reaches the caller unchanged.
			get { return GetProperty(nameof(Value), typeof(object)); }
			set { SetProperty(nameof(Value), value); }
		}

		public string MIMEType
		{
			get { return (string)GetProperty(nameof(MIMEType), typeof(string)); }
			set { SetProperty(nameof(MIMEType), value); }
		}

		public RDLColor TransparentColor
		{
			get { return (RDLColor)GetProperty(nameof(TransparentColor), typeof(RDLColor)); }
			set { SetProperty(nameof(TransparentColor), value); }
		}

		public ResizeModeEnum ResizeMode
		{
			get { return (ResizeModeEnum)GetProperty(nameof(ResizeMode), typeof(ResizeModeEnum)); }
			set { SetProperty(nameof(ResizeMode), value); }
		}

		#endregion

		#region Enums

		/// <summary>
		/// AutoFit is 0 and therefore the default ResizeModeEnum; External is likewise 0, and so
		/// the default, in SourceEnum.
		/// </summary>
		public enum ResizeModeEnum
		{
			AutoFit,
			None,
		}

		public enum SourceEnum
		{
			External,
			Embedded,
			Database,
		}

		#endregion
	}
}
