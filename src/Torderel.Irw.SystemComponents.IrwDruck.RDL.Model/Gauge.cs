/*
 * Models a gauge on a gauge panel. To the box and display values inherited from GaugePanelItem it
 * adds a scale collection, a back frame, a top image, a ClipContent flag and an AspectRatio. Every
 * property reads by casting GetProperty for a fixed name and type, and writes through SetProperty
 * under that same name, so a getter and its setter must keep matching names. The Get* methods read
 * the child first and only build, wrap and store a new empty one when the read gives null.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid unfold a Gauge and edit its nested properties
    /// in place.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Gauge : GaugePanelItem
    {
        public Gauge (XElement ele) : base (ele)
        {
        }

        public static implicit operator Gauge (XElement x)
        {
            return (Gauge) ReportFactory.Create(x, typeof(Gauge));
        }
        public static implicit operator XElement (Gauge x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"Gauge";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
		 
		#region child element GaugeScales

		/// <remarks/>
		public GaugeScales GaugeScales 
		{
			get 
			{
				return (GaugeScales)GetProperty("GaugeScales", typeof(GaugeScales));
			}
			set 
			{
				SetProperty<GaugeScales>("GaugeScales", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public GaugeScales GetGaugeScales()
		{
			// An existing GaugeScales is returned as read, so calling this while one is present
			// leaves the document untouched.
			var value = (GaugeScales)GetProperty("GaugeScales", typeof(GaugeScales));
			if (value != null)
				return value;
			if (value == null)
			{
				// GaugeScales.Create returns a bare XElement, and the cast runs the
				// XElement-to-GaugeScales implicit operator, which goes through
				// ReportFactory.Create. GaugeScales names both the property and the type here, and
				// C# binds the call to the type's static Create rather than reading the property.
				value = (GaugeScales ) GaugeScales.Create();
				SetProperty<GaugeScales>("GaugeScales", value);
			}
			return value;
		}

		#endregion child element GaugeScales

		#region child element BackFrame

		/// <remarks/>
		public BackFrame BackFrame 
		{
			get 
			{
				return (BackFrame)GetProperty("BackFrame", typeof(BackFrame));
			}
			set 
			{
				SetProperty<BackFrame>("BackFrame", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public BackFrame GetBackFrame()
		{
			var value = (BackFrame)GetProperty("BackFrame", typeof(BackFrame));
			if (value != null)
				return value;
			if (value == null)
			{
				value = (BackFrame ) BackFrame.Create();
				SetProperty<BackFrame>("BackFrame", value);
			}
			return value;
		}

		#endregion child element BackFrame

		#region attribute ClipContent

		/// <remarks/>
		public bool ClipContent
		{
			get 
			{ 
				return (bool)GetProperty("ClipContent", typeof(bool));
			}
			set 
			{
				SetProperty<bool>("ClipContent",value);
			}
		}

		#endregion attribute ClipContent

		#region child element TopImage

		/// <remarks/>
		public TopImage TopImage 
		{
			get 
			{
				return (TopImage)GetProperty("TopImage", typeof(TopImage));
			}
			set 
			{
				SetProperty<TopImage>("TopImage", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public TopImage GetTopImage()
		{
			var value = (TopImage)GetProperty("TopImage", typeof(TopImage));
			if (value != null)
				return value;
			if (value == null)
			{
				value = (TopImage ) TopImage.Create();
				SetProperty<TopImage>("TopImage", value);
			}
			return value;
		}

		#endregion child element TopImage

		#region attribute AspectRatio

		/// <remarks/>
		public float AspectRatio
		{
			get 
			{ 
				return (float)GetProperty("AspectRatio", typeof(float));
			}
			set 
			{
				SetProperty<float>("AspectRatio",value);
			}
		}

		#endregion attribute AspectRatio
    }

}
