using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.XPath;
using Torderel.Framework.Data;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// Datenquelle eines RDL-Berichts: eine <see cref="ListBinding"/> über die Liste, die ein Binding des Druckjobs
    /// aus dem State liefert, mit den Spalten, Formaten und Unterlisten, die der RDL-Bericht abfragt.
    /// </summary>
    public class RDLBinding : ListBinding
    {
        public RDLBinding(object liste)
            : base(liste)
        {
            m_NeedsSyncRendering = liste is IVirtualList;
        }

        /// <summary>
        /// Die Liste des Bindings <paramref name="tablename"/> aus Bindings/Binding des Jobs, oder null, wenn kein
        /// Binding so heißt oder der State keinen Eintrag dafür hat.
        /// </summary>
        public static new RDLBinding GetListFromBinding(XPathNavigator report, string tablename, State state, IContext context)
        {
            object liste = GetAnyListFromBinding(report, tablename, state, context);
            return liste != null ? new RDLBinding(liste) : null;
        }

        /// <summary>
        /// Eine Unterliste für einen Unterbericht: die Datenquelle, die der Parameterwert benennt.
        /// </summary>
        /// <exception cref="KeyNotFoundException">Keine Datenquelle heißt so.</exception>
        public static IEnumerable GetSubListe(Dictionary<string, object> datasources, object value)
        {
            string name = value == null ? string.Empty : value.ToString();
            object liste;
            if (!datasources.TryGetValue(name, out liste))
            {
                throw new KeyNotFoundException("In den Datasourcen befindet sich kein '" + name + "'");
            }
            return liste as IEnumerable;
        }

        /// <summary>
        /// Die Spalten der Liste (mit der Zeilennummer, wenn <see cref="ListBinding.AddRownumberColumn"/> gesetzt ist).
        /// </summary>
        public PropertyDescriptorCollection PropertyDescriptors
        {
            get { return GetPropertyDescCollection(); }
        }

        /// <summary>
        /// Virtuelle Listen laden ihre Seiten erst beim Lesen nach; sie werden deshalb im aufrufenden Thread gerendert.
        /// </summary>
        public bool NeedsSyncRendering
        {
            get { return m_NeedsSyncRendering; }
        }

        /// <summary>
        /// Das Format der Spalte <paramref name="colname"/> (aus dem Datenelement oder dem Typ der Spalte), bestimmt an
        /// der ersten Zeile; null, wenn die Liste keine solche Spalte hat.
        /// </summary>
        public string GetFormatString(string colname)
        {
            PropertyDescriptor property = PropertyDescriptors.Find(colname, false);
            if (property == null)
            {
                return null;
            }
            return GetFormatString(this.Cast<object>().FirstOrDefault(), property);
        }

        private readonly bool m_NeedsSyncRendering;
    }
}
