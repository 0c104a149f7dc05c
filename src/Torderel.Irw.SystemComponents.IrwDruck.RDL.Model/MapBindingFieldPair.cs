/*
 * Wraps one RDL MapBindingFieldPair XML element and exposes its FieldName and BindingExpression
 * children as properties. Each property reads through ReportBase's GetProperty and writes through
 * SetProperty. The implicit conversions let an XElement stand in for this type and the reverse,
 * and Create makes a fresh empty element to wrap.
 */
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MapBindingFieldPair : ReportBase
    {
        public MapBindingFieldPair(XElement ele)
            : base(ele)
        {
        }

        public static implicit operator MapBindingFieldPair(XElement x)
        {
            // Goes through ReportFactory.Create with this type rather than the constructor, so the
            // factory decides which wrapper object an element yields.
            return (MapBindingFieldPair)ReportFactory.Create(x, typeof(MapBindingFieldPair));
        }

        public static implicit operator XElement(MapBindingFieldPair x)
        {
            return x.XEle;
        }

        new public static XElement Create()
        {
            return new XElement(XmlName);
        }

        // XmlName
        public static readonly XName XmlName = nsRDL + "MapBindingFieldPair";

        // FieldName, BindingExpression

        #region FieldName

        /// <summary>
        /// Required. The name of the field in the data set.
        /// </summary>
        public string FieldName
        {
            get { return (string)GetProperty("FieldName", typeof(string)); }
            set { this.SetProperty("FieldName", value); }
        }

        #endregion

        #region BindingExpression

        /// <summary>
        /// Required. The field that will be in the map data region.
        /// </summary>
        public object BindingExpression
        {
            // Typed as object and requested with typeof(object), so nothing is cast and callers
            // must check the runtime type of the result themselves.
            get { return GetProperty("BindingExpression", typeof(object)); }
            set { this.SetProperty("BindingExpression", value); }
        }

        #endregion

    }
}
