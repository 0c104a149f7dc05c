/*
 * A Gauge that adds a pivot point, PivotX and PivotY, to what it inherits from Gauge and
 * GaugePanelItem. Both are floats, read and written under their own names through GetProperty and
 * SetProperty.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RadialGauge : Gauge
    {
        public RadialGauge (XElement ele) : base (ele)
        {
        }

        public static implicit operator RadialGauge (XElement x)
        {
            return (RadialGauge) ReportFactory.Create(x, typeof(RadialGauge));
        }
        public static implicit operator XElement (RadialGauge x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"RadialGauge";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
		 
		#region attribute PivotX

		/// <remarks/>
		public float PivotX
		{
			// PivotX and PivotY are set separately, so moving the pivot takes two setter calls,
			// and nothing here checks their range.
			get 
			{ 
				return (float)GetProperty("PivotX", typeof(float));
			}
			set 
			{
				SetProperty<float>("PivotX",value);
			}
		}

		#endregion attribute PivotX

		#region attribute PivotY

		/// <remarks/>
		public float PivotY
		{
			get 
			{ 
				return (float)GetProperty("PivotY", typeof(float));
			}
			set 
			{
				SetProperty<float>("PivotY",value);
			}
		}

		#endregion attribute PivotY
    }
}
