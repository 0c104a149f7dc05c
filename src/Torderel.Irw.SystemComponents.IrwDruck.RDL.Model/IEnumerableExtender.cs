/*
 * ToReports wraps a sequence of XElements so that each element becomes a ReportBase, created
 * through ReportFactory only when it is read.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    public static class XExtender
    {
        public static ReportEnumeratorFromXElement ToReports(this IEnumerable<XElement> xenum)
        {
            return new ReportEnumeratorFromXElement(xenum);
        }
    }

    /// <summary>
    /// The object is its own enumerator: GetEnumerator returns this, so all enumerations over one
    /// instance share one position. Dispose and Reset only clear the cached source enumerator, so
    /// the next MoveNext starts over from the source.
    /// </summary>
    public class ReportEnumeratorFromXElement : IEnumerator<ReportBase>, IEnumerable<ReportBase>
    {
        private IEnumerable<XElement> m_XEnumerable;
        private IEnumerator<XElement> m_XEnum;

        public ReportEnumeratorFromXElement(IEnumerable<XElement> xenum)
        {
            m_XEnumerable = xenum;
        }

        private IEnumerator<XElement> XEnum
        {
            get
            {
                if (m_XEnum == null)
                    m_XEnum = m_XEnumerable.GetEnumerator();
                return m_XEnum;
            }
        }

        public ReportBase Current
        {
            // Each read of Current calls ReportFactory.Create again on the current element.
            get { return (ReportBase)ReportFactory.Create(XEnum.Current); }
        }

        public void Dispose()
        {
            m_XEnum = null;
        }

        object System.Collections.IEnumerator.Current
        {
            get { return ReportFactory.Create(XEnum.Current); }
        }

        public bool MoveNext()
        {
            return XEnum.MoveNext();
        }

        public void Reset()
        {
            m_XEnum = null;
        }

        public IEnumerator<ReportBase> GetEnumerator()
        {
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this;
        }
    }
}
