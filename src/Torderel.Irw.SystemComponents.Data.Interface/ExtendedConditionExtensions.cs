using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Kurzformen der erweiterten Bedingungen.
    ///
    /// Short forms of the extended conditions.
    /// </summary>
    public static class ExtendedConditionExtensions
    {
        /// <summary>
        /// Vergleicht eine Spalte eines Datenbank-Typs mit einem Wert auf Gleichheit.
        ///
        /// Compares a column of a database type with a value for equality.
        /// </summary>
        public static ICompareElement Compare(this IExtendedAndCondition condition, IDatabaseInfo dbInfo, string typeName, string property, object value)
        {
            return condition.Compare(dbInfo, typeName, property, value, CompareType.Equal);
        }
    }
}
