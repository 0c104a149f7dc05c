/*
 * Holds attribute names shared by the statement manager's XML serialization; the private
 * constructor stops instances.
 */
namespace Torderel.Framework.Data.StatementManager
{
    internal class XmlSerializerConstants
    {
        public const string typeCatalogAttribute = "typeCatalog";
        public const string innerTypeAttribute = "innerType";
        public const string versionAttribute = "version";

        private XmlSerializerConstants()
        {
        }
    }
}
