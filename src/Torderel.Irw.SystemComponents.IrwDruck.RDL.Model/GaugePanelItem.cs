/*
 * Base model for items placed on a gauge panel, and the direct parent of Gauge. It holds the
 * item's box as Top, Left, Height and Width, together with stacking order, visibility, tooltip
 * text, an ActionInfo child and a ParentItem name. Its members follow the same GetProperty and
 * SetProperty pattern keyed by name. Gauge, and through it LinearGauge and RadialGauge, inherit
 * them unchanged and add their own names.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GaugePanelItem : ReportBase
    {
        public GaugePanelItem (XElement ele) : base (ele)
        {
        }

        public static implicit operator GaugePanelItem (XElement x)
        {
            return (GaugePanelItem) ReportFactory.Create(x, typeof(GaugePanelItem));
        }
        public static implicit operator XElement (GaugePanelItem x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"GaugePanelItem";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
		 
		#region attribute Top

		/// <remarks/>
		public float Top
		{
			get 
			{ 
				// Top, Left, Height and Width are independent floats. No setter here keeps them
				// non-negative or relates one to another.
				return (float)GetProperty("Top", typeof(float));
			}
			set 
			{
				SetProperty<float>("Top",value);
			}
		}

		#endregion attribute Top

		#region attribute Left

		/// <remarks/>
		public float Left
		{
			get 
			{ 
				return (float)GetProperty("Left", typeof(float));
			}
			set 
			{
				SetProperty<float>("Left",value);
			}
		}

		#endregion attribute Left

		#region attribute Height

		/// <remarks/>
		public float Height
		{
			get 
			{ 
				return (float)GetProperty("Height", typeof(float));
			}
			set 
			{
				SetProperty<float>("Height",value);
			}
		}

		#endregion attribute Height

		#region attribute Width

		/// <remarks/>
		public float Width
		{
			get 
			{ 
				return (float)GetProperty("Width", typeof(float));
			}
			set 
			{
				SetProperty<float>("Width",value);
			}
		}

		#endregion attribute Width

		#region attribute ZIndex

		/// <remarks/>
		public int ZIndex
		{
			get 
			{ 
				// ZIndex is unboxed with (int). If GetProperty hands back a boxed value of another
				// numeric type, the cast throws InvalidCastException.
				return (int)GetProperty("ZIndex", typeof(int));
			}
			set 
			{
				SetProperty<int>("ZIndex",value);
			}
		}

		#endregion attribute ZIndex

		#region attribute Hidden

		/// <remarks/>
		public bool Hidden
		{
			get 
			{ 
				// Hidden is a fixed bool here, not a text expression, since the getter unboxes
				// straight to bool.
				return (bool)GetProperty("Hidden", typeof(bool));
			}
			set 
			{
				SetProperty<bool>("Hidden",value);
			}
		}

		#endregion attribute Hidden

		#region attribute ToolTip

		/// <remarks/>
		public string ToolTip
		{
			get 
			{ 
				return (string)GetProperty("ToolTip", typeof(string));
			}
			set 
			{
				SetProperty("ToolTip",value);
			}
		}

		#endregion attribute ToolTip

		#region child element ActionInfo

		/// <remarks/>
		public ActionInfo ActionInfo 
		{
			get 
			{
				return (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo));
			}
			set 
			{
				SetProperty<ActionInfo>("ActionInfo", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public ActionInfo GetActionInfo()
		{
			// The present ActionInfo is returned untouched. A new ActionInfo element is created
			// and stored only when the read gives null.
			var value = (ActionInfo)GetProperty("ActionInfo", typeof(ActionInfo));
			if (value != null)
				return value;
			if (value == null)
			{
				// ActionInfo.Create makes a bare element, and the cast wraps it through the
				// XElement-to-ActionInfo conversion, which calls ReportFactory.Create.
				value = (ActionInfo ) ActionInfo.Create();
				SetProperty<ActionInfo>("ActionInfo", value);
			}
			return value;
		}

		#endregion child element ActionInfo

		#region attribute ParentItem

		/// <remarks/>
		public string ParentItem
		{
			get 
			{ 
				// ParentItem holds a name as text, and the cast turns a null read into null rather
				// than an error.
				return (string)GetProperty("ParentItem", typeof(string));
			}
			set 
			{
				SetProperty("ParentItem",value);
			}
		}

		#endregion attribute ParentItem
    }
}
