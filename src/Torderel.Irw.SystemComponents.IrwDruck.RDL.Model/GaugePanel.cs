/*
 * Models a gauge panel data region. It holds linear and radial gauge collections, gauge labels, a
 * GaugeMember node, a back frame and a top image, plus rendering settings such as anti-aliasing,
 * auto layout and shadow intensity. Each child and setting is read by casting GetProperty for a
 * fixed name and type, and written by SetProperty under the same name. The Get* methods give
 * callers a create-on-demand path: read, and if nothing comes back, build an empty element with
 * the child type's Create, wrap it through that type's implicit conversion, store it and return
 * it.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GaugePanel : DataRegion
    {
        public GaugePanel (XElement ele) : base (ele)
        {
        }

        public static implicit operator GaugePanel (XElement x)
        {
            return (GaugePanel) ReportFactory.Create(x, typeof(GaugePanel));
        }
        public static implicit operator XElement (GaugePanel x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"GaugePanel";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
        /// <summary>
        /// These are the anti-aliasing modes for AntiAliasing. All comes first, so it has the
        /// underlying value 0.
        /// </summary>
        public enum AntiAliasingEnum
        {
            All,
            None,
            Text,
            Graphics
        }
        /// <summary>
        /// These are the quality levels for TextAntiAliasingQuality, and High has the underlying
        /// value 0.
        /// </summary>
        public enum TextAntiAliasingQualityEnum
        {
            High,
            Normal,
            SystemDefault
        }
		 
		#region child element LinearGauges

		/// <remarks/>
		public LinearGauges LinearGauges 
		{
			get 
			{
				return (LinearGauges)GetProperty("LinearGauges", typeof(LinearGauges));
			}
			set 
			{
				SetProperty<LinearGauges>("LinearGauges", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public LinearGauges GetLinearGauges()
		{
			// An existing LinearGauges is returned without creating anything, and only a null read
			// leads to the new-element path below.
			var value = (LinearGauges)GetProperty("LinearGauges", typeof(LinearGauges));
			if (value != null)
				return value;
			if (value == null)
			{
				// LinearGauges.Create yields an empty element named LinearGauges.XmlName. The cast
				// wraps it through the implicit operator, which calls ReportFactory.Create, before
				// SetProperty stores it under the same name the getter reads.
				value = (LinearGauges ) LinearGauges.Create();
				SetProperty<LinearGauges>("LinearGauges", value);
			}
			return value;
		}

		#endregion child element LinearGauges

		#region child element RadialGauges

		/// <remarks/>
		public RadialGauges RadialGauges 
		{
			get 
			{
				return (RadialGauges)GetProperty("RadialGauges", typeof(RadialGauges));
			}
			set 
			{
				SetProperty<RadialGauges>("RadialGauges", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public RadialGauges GetRadialGauges()
		{
			var value = (RadialGauges)GetProperty("RadialGauges", typeof(RadialGauges));
			// This follows the same read-then-create order as GetLinearGauges, so an existing
			// RadialGauges collection is never replaced.
			if (value != null)
				return value;
			if (value == null)
			{
				value = (RadialGauges ) RadialGauges.Create();
				SetProperty<RadialGauges>("RadialGauges", value);
			}
			return value;
		}

		#endregion child element RadialGauges

		#region child element GaugeLabels

		/// <remarks/>
		public GaugeLabels GaugeLabels 
		{
			get 
			{
				return (GaugeLabels)GetProperty("GaugeLabels", typeof(GaugeLabels));
			}
			set 
			{
				SetProperty<GaugeLabels>("GaugeLabels", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public GaugeLabels GetGaugeLabels()
		{
			var value = (GaugeLabels)GetProperty("GaugeLabels", typeof(GaugeLabels));
			// An existing GaugeLabels is returned unchanged, and a new one is made only when the
			// read gives null.
			if (value != null)
				return value;
			if (value == null)
			{
				value = (GaugeLabels ) GaugeLabels.Create();
				SetProperty<GaugeLabels>("GaugeLabels", value);
			}
			return value;
		}

		#endregion child element GaugeLabels

		#region child element GaugeMember

		/// <remarks/>
		public GaugeMember GaugeMember 
		{
			get 
			{
				return (GaugeMember)GetProperty("GaugeMember", typeof(GaugeMember));
			}
			set 
			{
				SetProperty<GaugeMember>("GaugeMember", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public GaugeMember GetGaugeMember()
		{
			var value = (GaugeMember)GetProperty("GaugeMember", typeof(GaugeMember));
			if (value != null)
				return value;
			if (value == null)
			{
				// GaugeMember names both this property and its type. C# resolves
				// GaugeMember.Create() to the type's static method, so the current property value
				// is not read here.
				value = (GaugeMember ) GaugeMember.Create();
				SetProperty<GaugeMember>("GaugeMember", value);
			}
			return value;
		}

		#endregion child element GaugeMember

		#region attribute AntiAliasing

		/// <remarks/>
		public AntiAliasingEnum AntiAliasing
		{
			get 
			{ 
				return (AntiAliasingEnum)GetProperty("AntiAliasing", typeof(AntiAliasingEnum));
			}
			set 
			{
				SetProperty<AntiAliasingEnum>("AntiAliasing",value);
			}
		}

		#endregion attribute AntiAliasing

		#region attribute AutoLayout

		/// <remarks/>
		public bool AutoLayout
		{
			get 
			{ 
				// AutoLayout is a plain bool stored under its own name, and this class does not
				// touch the Top, Left, Height or Width of any gauge when it changes.
				return (bool)GetProperty("AutoLayout", typeof(bool));
			}
			set 
			{
				SetProperty<bool>("AutoLayout",value);
			}
		}

		#endregion attribute AutoLayout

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
				// This is the same create-on-demand path as the other Get* methods. GaugePanel and
				// Gauge each keep their own BackFrame child under the same property name.
				value = (BackFrame ) BackFrame.Create();
				SetProperty<BackFrame>("BackFrame", value);
			}
			return value;
		}

		#endregion child element BackFrame

		#region attribute ShadowIntensity

		/// <remarks/>
		public float ShadowIntensity
		{
			get 
			{ 
				// ShadowIntensity is stored as a float, and the setter does no range check.
				return (float)GetProperty("ShadowIntensity", typeof(float));
			}
			set 
			{
				SetProperty<float>("ShadowIntensity",value);
			}
		}

		#endregion attribute ShadowIntensity

		#region attribute TextAntiAliasingQuality

		/// <remarks/>
		public TextAntiAliasingQualityEnum TextAntiAliasingQuality
		{
			get 
			{ 
				return (TextAntiAliasingQualityEnum)GetProperty("TextAntiAliasingQuality", typeof(TextAntiAliasingQualityEnum));
			}
			set 
			{
				SetProperty<TextAntiAliasingQualityEnum>("TextAntiAliasingQuality",value);
			}
		}

		#endregion attribute TextAntiAliasingQuality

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
				// TopImage.Create binds to the TopImage type's static Create even though a
				// TopImage property is in scope.
				value = (TopImage ) TopImage.Create();
				SetProperty<TopImage>("TopImage", value);
			}
			return value;
		}

		#endregion child element TopImage
    }
}
