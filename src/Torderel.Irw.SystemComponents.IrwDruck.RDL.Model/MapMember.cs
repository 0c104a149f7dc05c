using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Wraps a MapMember element; a member can hold one nested member, so members form a chain
    /// rather than a list.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapMember : ReportBase
    {
        public MapMember(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapMember(XElement x)
        {
            return (MapMember)ReportFactory.Create(x, typeof(MapMember));
        }

        public static implicit operator XElement(MapMember x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Makes a MapMember with no Group; Group is required and has to be added afterwards.
        /// </summary>
        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapMember";

        // Group, [MapMemberNested]

        #region Group

        /// <summary>
        /// Required. Defines a group for the <see cref="MapMember"/>.
        /// </summary>
        public Group Group
        {
            get { return (Group)GetProperty("Group", typeof(Group)); }
            set { this.SetProperty("Group", value); }
        }

        /// <summary>
        /// Returns the Group child, creating and attaching an empty one when it is absent.
        /// </summary>
        public Group GetGroup()
        {
            Group group = (Group)GetProperty("Group", typeof(Group));
            if (group != null) return group;
            if (group == null)
            {
                group = (Group)Group.Create();
                SetProperty("Group", group);
            }
            return group;
        }

        #endregion

        #region MapMemberNested

        /// <summary>
        /// A Nested copy of MapMember
        /// </summary>
        public MapMember MapMemberNested
        {
            // Reads and writes the child under the element name MapMember.
            get { return (MapMember)GetProperty("MapMember", typeof(MapMember)); }
            set { this.SetProperty("MapMember", value); }
        }

        /// <summary>
        /// Looks up the nested MapMember; when absent it creates an element and passes it to
        /// SetProperty under the name MapMember.
        /// </summary>
        public MapMember GetMapMemberNested()
        {
            MapMember member = (MapMember)GetProperty("MapMember", typeof(MapMember));
            if (member != null) return member;
            if (member == null)
            {
                // Calls this class's own Create, which builds an element named MapMember.
                member = (MapMember)Create();
                SetProperty("MapMember", member);
            }
            return member;
        }

        #endregion

    }
}
