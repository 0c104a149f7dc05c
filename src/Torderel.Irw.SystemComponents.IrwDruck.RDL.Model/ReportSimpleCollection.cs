using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// Liste einfacher Werte (Zeichenketten, Farben, Ausdrücke), deren Einträge als gleichnamige Kindelemente im
    /// Singular gespeichert sind, z. B. GroupExpressions/GroupExpression oder CodeModules/CodeModule.
    /// </summary>
    /// <typeparam name="T">Typ eines Eintrags; string und object nehmen den Elementtext, andere Typen werden aus
    /// ihm über einen Konstruktor mit einer Zeichenkette gebaut.</typeparam>
    [Description("Eine Liste")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ReportSimpleCollection<T> : ReportBase, IEnumerable<T>
    {
        public ReportSimpleCollection(XElement ele)
            : base(ele)
        {
        }

        /// <summary>
        /// Name eines Eintrags: der Name der Liste ohne das Plural-"s".
        /// </summary>
        private XName ItemName
        {
            get
            {
                string local = m_Ele.Name.LocalName;
                if (local.EndsWith("s", StringComparison.Ordinal))
                {
                    local = local.Substring(0, local.Length - 1);
                }
                return m_Ele.Name.Namespace + local;
            }
        }

        /// <summary>
        /// Anzahl der Einträge.
        /// </summary>
        public int Count
        {
            get { return m_Ele.Elements(ItemName).Count(); }
        }

        /// <summary>
        /// Hängt einen Eintrag an; gespeichert wird sein Text (ToString).
        /// </summary>
        public void Add(T item)
        {
            m_Ele.Add(new XElement(ItemName, Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Entfernt alle Einträge.
        /// </summary>
        public void Clear()
        {
            m_Ele.Elements(ItemName).Remove();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_Ele.Elements(ItemName).Select(e => FromText(e.Value)).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static T FromText(string text)
        {
            if (typeof(T) == typeof(string) || typeof(T) == typeof(object))
            {
                return (T)(object)text;
            }
            return (T)Activator.CreateInstance(typeof(T), text);
        }
    }
}
