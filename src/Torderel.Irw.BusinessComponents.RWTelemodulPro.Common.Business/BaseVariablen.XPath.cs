using System.Xml.XPath;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// XPath evaluation of the variables.
    /// </summary>
    public partial class BaseVariablen
    {
        /// <summary>
        /// Evaluates the expression at the navigator: a node set, a number, a string or a boolean.
        /// An invalid expression is traced and gives null.
        /// </summary>
        /// <param name="navi">The node the expression starts at.</param>
        /// <param name="expression">The XPath expression.</param>
        private static object EvalExpression(XPathNavigator navi, string expression)
        {
            try
            {
                return navi.Evaluate(expression);
            }
            catch (XPathException ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                return null;
            }
        }
    }
}
