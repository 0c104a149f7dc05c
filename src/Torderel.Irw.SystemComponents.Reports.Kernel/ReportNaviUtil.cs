using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    using Torderel.Framework.Diagnostics;
    using Torderel.Irw.SystemComponents.Reports.Interface;

    /// <summary>
    /// stellt erweiterte xpath - für Reportnavigation zur Verfügung
    /// </summary>
    public static class ReportNaviUtil
    {
        private const string c_Report = "Report";
        /// <summary>
        /// A report is valid with a non-empty GUID, a Skip attribute that is not set, and no Error
        /// attribute, or an Error attribute that is not set.
        /// </summary>
        private const string c_ValidReport = "[@GUID!='' and not(bool(@Skip)) and not(@Error and bool(@Error))]";
        private const string c_Engine = "Engines/Engine[contains(@JobType,'{0}')]";

        #region Engines
        private static string GetEngine(JobTypes type)
        {
            // The enum value's name is formatted into the expression, so the JobType attribute
            // must hold enum names.
            return string.Format(c_Engine, type);
        }

        private static string GetValidReport(XPathNavigatorEx parentorReport)
        {
            // On a Report node only that report itself is tested; from any other node every Report
            // below it at any depth is searched.
            if (parentorReport.Name == c_Report)
            {
                return "self::Report" + c_ValidReport;
            }
            else // assume parent or any child
            {
                return ".//Report" + c_ValidReport;
            }
        }

        /// <summary>
        /// alle gültigen Engine Knoten mit dem angelegetn Typ zurückgeben
        /// relativ vom angegeben Knoten
        /// </summary>
        /// <param name="parentorReport"></param>
        /// <param name="type"></param>
        /// <returns>NodeIterator</returns>
        public static System.Xml.XPath.XPathNodeIterator GetValidEngineNodes(XPathNavigatorEx parentorReport, JobTypes type)
        {
            System.Xml.XPath.XPathNodeIterator iter = null;
            iter = XPathExpressionEx.EvalExpression(parentorReport, GetValidReport(parentorReport) + "/" + GetEngine(type)) as System.Xml.XPath.XPathNodeIterator;

            if (iter == null)
            {
                // A child name and namespace that are not expected in the document give an empty
                // iterator, so callers never get null.
                iter = parentorReport.SelectChildren("aaaaaaa", "asd"); // leere Iter
            }
            return iter;
        }

        /// <summary>
        /// returns a iterator for child nodes.
        /// if an report is selected all children of all reports are returned. NOT the child elements of a single report.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static System.Xml.XPath.XPathNodeIterator GetValidReportChilds(this XPathNavigatorEx parent)
        {
            System.Xml.XPath.XPathNodeIterator iter = null;
            // On a Report node this returns at most that report, not its child elements.
            iter = XPathExpressionEx.EvalExpression(parent, GetValidReport(parent)) as System.Xml.XPath.XPathNodeIterator;

            if (iter == null)
            {
                iter = parent.SelectChildren("aaaaaaa", "asd"); // leere Iter
            }
            return iter;
        }

        /// <summary>
        /// hole den ersten Export Knoten (relative zum angegebenen parentknoten)
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static XPathNavigatorEx GetFirstExportNode(XPathNavigatorEx parent, JobTypes type)
        {
            Guard.ArgumentNotNull(parent, "parent-node");

            System.Xml.XPath.XPathNodeIterator iter = GetValidEngineNodes(parent, type);
           
            if (iter.MoveNext())
            {
                // Only the first matching engine is used; returns null when it has no
                // Layout/Export, even if a later engine has one.
                return iter.Current.SelectSingleNode("Layout/Export") as XPathNavigatorEx;
            }
            return null;
        }

        /// <summary>
        /// hole den ersten Engine Knoten (relative zum angegebenen parentknoten)
        /// </summary> 
        public static XPathNavigatorEx GetFirstEngineNode(XPathNavigatorEx parent, JobTypes type)
        {
            Guard.ArgumentNotNull(parent, "parent-node");

            System.Xml.XPath.XPathNodeIterator iter = GetValidEngineNodes(parent, type);
            
            if (iter.MoveNext())
            {
                return iter.Current as XPathNavigatorEx;
            }
            return null;
        }

        /// <summary>
        /// gibt den ersten gültigen report im optimalfall aller Reports
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static XPathNavigatorEx GetFirstReportNode(XPathNavigatorEx parent)
        {
            Guard.ArgumentNotNull(parent, "parent-node");

            System.Xml.XPath.XPathNodeIterator iter = GetValidReportChilds(parent);
            if (iter.MoveNext())
            {
                return iter.Current as XPathNavigatorEx;
            }
            return null;
        }
        #endregion
    }
}
