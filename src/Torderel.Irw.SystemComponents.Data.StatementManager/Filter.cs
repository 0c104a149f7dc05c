using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Ein Filter bildet einen Ausdruck der in der WHERE-Klausel benutzt werden kann.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Scope = "type", Justification = "The name filter is for better understanding")]
    [Serializable]
    [IrwTypeCatalogEntry(typeof(IFilter))]
    public class Filter : ExtendedConditionCollection, IFilter
    {
        /// <summary>
        /// creates a new Instance of the <see cref="Filter">Filter</see> Class
        /// </summary>
        /// <param name="statementService">Referenz auf instanzierenden Service</param>
        internal Filter(IExtendedSqlStatementService statementService)
            : base(statementService)
        {
        }

        #region ICloneable Members

        /// <summary>
        /// Gibt einen zweite identische Instanz des Objektes zurück.
        /// </summary>
        /// <returns>Eine Memberweise Kopie des aktuellen Objekts.</returns>
        public new IFilter Clone()
        {
            return Clone(StatementService.CreateDataSourceCloneHelper());
        }

        /// <summary>
        /// Gibt einen zweite identische Instanz des Objektes zurück.
        /// </summary>
        /// <returns>Eine Memberweise Kopie des aktuellen Objekts.</returns>
        public new IFilter Clone(ICloneHelper cloneHelper)
        {
            // The clone is built through the service-bound constructor, so it shares this filter's
            // StatementService rather than receiving a copy of it.
            IFilter clonedCC = new Filter(StatementService);

            // Values of base type ConditionCollection must be cloned by the clone service, because ConditionCollection is Immutable
            IExtendedConditionCollection baseCC = base.Clone(cloneHelper);
            // Conditions come from the base clone, so each one added here is already a copy made
            // by cloneHelper and not shared with this filter.
            foreach (ICondition cond in baseCC)
            {
                clonedCC.Add(cond);
            }

            return clonedCC;
        }

        /// <summary>
        /// Ergänzt das IDataSourceCloneHelper-Interface. Es ist eine Methode für das
        /// Clone mit IDataSourceCloneHelper.
        /// </summary>
        /// <param name="cloneHelper">Der verwendete Clonehelper</param>
        /// <returns>Die gecloneten Werte</returns>
        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            // Explicit interface entry point; it forwards to the public overload so both clone
            // routes give the same result.
            return Clone(cloneHelper);
        }

        /// <summary>
        /// Überschreibung, damit auch ein Vergleich in VWService.CleanUp funktioniert.
        /// </summary>
        /// <param name="obj">Vergleichsobjekt</param>
        /// <returns>true, wenn gleich; sonst false</returns>
        public override bool Equals(object obj)
        {
            bool retValue = false;

            // Any ExtendedConditionCollection is accepted here, so a Filter can compare equal to a
            // plain collection with the same conditions, and the base comparison decides.
            if (obj is Filter || obj is ExtendedConditionCollection)
            {
                retValue = base.Equals(obj);
            }

            return retValue;
        }

        /// <summary>
        /// Überschreibung, damit auch ein Vergleich in VWService.CleanUp funktioniert.
        /// </summary>
        /// <returns>der berechnete HashCode.</returns>
        public override int GetHashCode()
        {
            // Kept in line with Equals: both defer to the base, so equal objects still give equal
            // hash codes.
            return base.GetHashCode();
        }

        #endregion
    }
}
