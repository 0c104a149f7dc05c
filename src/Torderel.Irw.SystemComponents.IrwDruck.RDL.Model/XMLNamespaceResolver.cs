/*
 * Maps a fixed set of XML prefixes to RDL and report designer namespace URIs for XML queries. It
 * uses one static table shared by all instances and ignores the scope argument. An unknown prefix
 * makes the dictionary indexer throw KeyNotFoundException, while an unknown namespace gives null.
 * Both "rdl" and "xinclude" map to the RDL 2010 namespace.
 */
using System.Xml;
using System.Collections.Generic;
using System.Linq;


namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    public class XmlNamespaceResolver : IXmlNamespaceResolver
    {
        static IDictionary<string, string> g_Namespaces = new Dictionary<string, string>()
        {   {"rdl", ReportBase.nsRDL2010.NamespaceName },
            {"xinclude", ReportBase.nsRDL2010.NamespaceName},
            {"rd","http://schemas.microsoft.com/SQLServer/reporting/reportdesigner" },
            {"cl", "http://schemas.microsoft.com/sqlserver/reporting/2010/01/componentdefinition"},
        };


        public IDictionary<string, string> GetNamespacesInScope(XmlNamespaceScope scope)
        {
            return g_Namespaces;
        }

        public string LookupNamespace(string prefix)
        {
            return g_Namespaces[prefix];
        }

        public string LookupPrefix(string namespaceName)
        {
            return g_Namespaces.Where(s => s.Value == namespaceName).Select(s => s.Key).FirstOrDefault();
        }

    }
}
