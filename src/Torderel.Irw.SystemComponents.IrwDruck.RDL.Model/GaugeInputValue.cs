/*
 * Models the GaugeInputValue element as a flat set of typed values (floats, a string and two enum
 * choices) with no child wrappers. Each getter casts what GetProperty returns for a fixed name and
 * type, and each setter writes through SetProperty under the same name. Like the other ReportBase
 * types, it converts to and from XElement through ReportFactory.Create and XEle.
 */
using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GaugeInputValue : ReportBase
    {
        public GaugeInputValue (XElement ele) : base (ele)
        {
        }

        public static implicit operator GaugeInputValue (XElement x)
        {
            return (GaugeInputValue) ReportFactory.Create(x, typeof(GaugeInputValue));
        }
        public static implicit operator XElement (GaugeInputValue x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"GaugeInputValue";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
        /// <summary>
        /// These are the two choices the DataElementOutput property accepts, and its getter casts
        /// the GetProperty result straight to this type.
        /// </summary>
        public enum DataElementOutputEnum
        {
            Output,
            NoOutput
        }
        /// <summary>
        /// These are eleven choices for the Formula property. None has the underlying value 0,
        /// which is the default for any FormulaEnum field or local.
        /// </summary>
        public enum FormulaEnum
        {
            None,
            Average,
            Linear,
            Max,
            Min,
            Median,
            OpenClose,
            Percentile,
            Variance,
            RateOfChange,
            Integral
        }
		 
		#region attribute Value

		/// <remarks/>
		public float Value
		{
			get 
			{ 
				return (float)GetProperty("Value", typeof(float));
			}
			set 
			{
				SetProperty<float>("Value",value);
			}
		}

		#endregion attribute Value

		#region attribute Formula

		/// <remarks/>
		public FormulaEnum Formula
		{
			get 
			{ 
				return (FormulaEnum)GetProperty("Formula", typeof(FormulaEnum));
			}
			set 
			{
				SetProperty<FormulaEnum>("Formula",value);
			}
		}

		#endregion attribute Formula

		#region attribute MinPercent

		/// <remarks/>
		public float MinPercent
		{
			// Neither setter relates MinPercent to MaxPercent, so keeping the minimum at or below
			// the maximum is left to the caller.
			get 
			{ 
				return (float)GetProperty("MinPercent", typeof(float));
			}
			set 
			{
				SetProperty<float>("MinPercent",value);
			}
		}

		#endregion attribute MinPercent

		#region attribute MaxPercent

		/// <remarks/>
		public float MaxPercent
		{
			get 
			{ 
				return (float)GetProperty("MaxPercent", typeof(float));
			}
			set 
			{
				SetProperty<float>("MaxPercent",value);
			}
		}

		#endregion attribute MaxPercent

		#region attribute Multiplier

		/// <remarks/>
		public float Multiplier
		{
			get 
			{ 
				return (float)GetProperty("Multiplier", typeof(float));
			}
			set 
			{
				SetProperty<float>("Multiplier",value);
			}
		}

		#endregion attribute Multiplier

		#region attribute AddConstant

		/// <remarks/>
		public float AddConstant
		{
			get 
			{ 
				return (float)GetProperty("AddConstant", typeof(float));
			}
			set 
			{
				SetProperty<float>("AddConstant",value);
			}
		}

		#endregion attribute AddConstant

		#region attribute DataElementName

		/// <remarks/>
		public string DataElementName
		{
			get 
			{ 
				// The (string) cast passes a null from GetProperty through as null instead of
				// throwing.
				return (string)GetProperty("DataElementName", typeof(string));
			}
			set 
			{
				// This uses the non-generic SetProperty, as the other string properties in these
				// files do.
				SetProperty("DataElementName",value);
			}
		}

		#endregion attribute DataElementName

		#region attribute DataElementOutput

		/// <remarks/>
		public DataElementOutputEnum DataElementOutput
		{
			get 
			{ 
				return (DataElementOutputEnum)GetProperty("DataElementOutput", typeof(DataElementOutputEnum));
			}
			set 
			{
				SetProperty<DataElementOutputEnum>("DataElementOutput",value);
			}
		}

		#endregion attribute DataElementOutput
    }
}
