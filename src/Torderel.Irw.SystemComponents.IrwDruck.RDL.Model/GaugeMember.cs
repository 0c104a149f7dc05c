using System.Xml.Linq;
using System.Reflection.Emit;
using System.ComponentModel;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Wraps a GaugeMember element, which carries the grouping and sorting used for a gauge panel.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GaugeMember : ReportBase
    {
        public GaugeMember (XElement ele) : base (ele)
        {
        }

        public static implicit operator GaugeMember (XElement x)
        {
            return (GaugeMember) ReportFactory.Create(x, typeof(GaugeMember));
        }
        public static implicit operator XElement (GaugeMember x)
        {
            return x.XEle;
        }
        public static readonly XName XmlName = ReportBase.nsRDL+"GaugeMember";
        public static XElement Create ()
        {
            return new XElement(XmlName);
        }
		 
		#region child element Group

		/// <remarks/>
		public Group Group 
		{
			get 
			{
				return (Group)GetProperty("Group", typeof(Group));
			}
			set 
			{
				SetProperty<Group>("Group", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public Group GetGroup()
		{
			// Adds an empty Group element when none exists, so the member changes just from being
			// read.
			var value = (Group)GetProperty("Group", typeof(Group));
			if (value != null)
				return value;
			if (value == null)
			{
				value = (Group ) Group.Create();
				SetProperty<Group>("Group", value);
			}
			return value;
		}

		#endregion child element Group

		#region child element SortExpressions

		/// <remarks/>
		public SortExpressions SortExpressions 
		{
			get 
			{
				return (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions));
			}
			set 
			{
				SetProperty<SortExpressions>("SortExpressions", value);
			}
		}

		/// <summary>
		/// non-categorized child element accessor, will create the element if it doesn't exist
		/// </summary>
		public SortExpressions GetSortExpressions()
		{
			// Get-or-create accessor. An empty SortExpressions element is added on the first call.
			var value = (SortExpressions)GetProperty("SortExpressions", typeof(SortExpressions));
			if (value != null)
				return value;
			if (value == null)
			{
				value = (SortExpressions ) SortExpressions.Create();
				SetProperty<SortExpressions>("SortExpressions", value);
			}
			return value;
		}

		#endregion child element SortExpressions

		#region child element GaugeMember

		/// <remarks/>
		public GaugeMember GaugeMemberNested 
		{
			// Values are read and written under the element name GaugeMember.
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
		public GaugeMember GetGaugeMemberNested()
		{
			var value = (GaugeMember)GetProperty("GaugeMember", typeof(GaugeMember));
			if (value != null)
				return value;
			if (value == null)
			{
				// The unqualified Create here is GaugeMember.Create, so the new element is named
				// GaugeMember.
				value = (GaugeMember ) Create();
				SetProperty<GaugeMember>("GaugeMember", value);
			}
			return value;
		}

		#endregion child element GaugeMember
    }
}
