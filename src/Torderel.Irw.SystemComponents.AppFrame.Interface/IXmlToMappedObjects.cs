/*
 * Returns a DataObjectSet for a DatabaseInfo, built from a named file, a prefix and a setName.
 */
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface;

using Torderel.Irw.Kernel;

public interface IXmlToMappedObjects
{
    DataObjectSet Get(DatabaseInfo dbInfo, string fileName, string prefix, string setName, bool under2Camel);
}
