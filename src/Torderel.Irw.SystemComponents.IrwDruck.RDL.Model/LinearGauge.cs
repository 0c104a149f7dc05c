/*
 * A Gauge whose only addition is an Orientation choice. It inherits the scales, frame, top image
 * and box values from Gauge and GaugePanelItem. Orientation is read by casting GetProperty for its
 * name and written through SetProperty under the same name.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LinearGauge : Gauge
    {
        public LinearGauge (XElement ele) : base (ele)
        {
        }

        public static implicit operator LinearGauge (XElement x)
        {
            return (LinearGauge) ReportFactory.Create(x, typeof(LinearGauge));
        }
        public static implicit operator XElement (LinearGauge x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"LinearGauge";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
        /// <summary>
        /// Auto comes first, so it has the underlying value 0, which is the default for any
        /// OrientationEnum field or local.
        /// </summary>
        public enum OrientationEnum
        {
            Auto,
            Horizontal,
            Vertical
        }
		 
		#region attribute Orientation

		/// <remarks/>
		public OrientationEnum Orientation
		{
			get 
			{ 
				return (OrientationEnum)GetProperty("Orientation", typeof(OrientationEnum));
			}
			set 
			{
				SetProperty<OrientationEnum>("Orientation",value);
			}
		}

		#endregion attribute Orientation
    }
}
