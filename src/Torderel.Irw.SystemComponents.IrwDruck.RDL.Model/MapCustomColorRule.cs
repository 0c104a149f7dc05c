/*
 * Color rule whose colors come from an explicit MapCustomColors list of RDLColor values. The
 * property reads or replaces that list. GetMapCustomColors returns the existing list, or creates,
 * attaches and returns an empty one, so callers can add colors without a null check.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapCustomColorRule : MapColorRule
    {
        public MapCustomColorRule(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapCustomColorRule(XElement x)
        {
            return (MapCustomColorRule)ReportFactory.Create(x, typeof(MapCustomColorRule));
        }

        public static implicit operator XElement(MapCustomColorRule x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapCustomColorRule";

        #region MapCustomColors

        public MapCustomColors MapCustomColors
        {
            get { return (MapCustomColors)GetProperty("MapCustomColors", typeof(MapCustomColors)); }
            set { this.SetProperty("MapCustomColors", value); }
        }

        public MapCustomColors GetMapCustomColors()
        {
            MapCustomColors colors = (MapCustomColors)GetProperty("MapCustomColors", typeof(MapCustomColors));
            if (colors != null) return colors;
            if (colors == null)
            {
                // When no list is found, a new MapCustomColors element is made and passed through
                // its implicit operator to ReportFactory.Create. The result is stored with
                // SetProperty so that a later GetProperty call can find it.
                colors = (MapCustomColors)MapCustomColors.Create();
                SetProperty("MapCustomColors", colors);
            }
            return colors;
        }

        #endregion

    }
}
