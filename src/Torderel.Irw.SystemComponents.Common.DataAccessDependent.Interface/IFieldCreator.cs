using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Creator for ffield in statements
    /// <remarks>
    /// Forspecial requirements
    /// </remarks>
    /// </summary>
    public interface IFieldCreator
    {
        /// <summary>
        /// Creates the select field for a type and property under the given alias. Implement it to
        /// change how fields appear in statements.
        /// </summary>
        IForSelect CreateField(Context context, string typeName, string propertyName, string alias);
    }
}
