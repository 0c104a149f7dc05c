using System;
using System.Collections.Generic;
using Torderel.Irw.Kernel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.PresentationModel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Converts between IFilter, editable filter rows and ReadableFilter; field types registered as
    /// replacements are rewritten during conversion.
    /// </summary>
    public interface IFilterConvertManager
    {
        #region Methods
        /// <summary>
        /// Import des IFilter-Objektes in die FilterRow-Collection
        /// </summary>
        /// <param name="filter">IFilter-Objekt</param>
        /// <returns>FilterRow-Collection</returns>
        IList<ReadableFilterEntry> Convert(IFilter filter);

        /// <summary>
        /// Anwenden des IFilterContext auf den IFilter
        /// </summary>
        /// <param name="filter">Der Filter</param>
        /// <param name="filterContext">Der FilterContext</param>
        /// <returns>Den gefilterten Filter</returns>
        IFilter FilterToFilterContext(IFilter filter, IFilterContext filterContext);

        /// <summary>
        /// Export der FilterRow-Collection in das IFilter-Objekt
        /// </summary>
        /// <param name="fList">FilterRow-Collection</param>
        /// <param name="filterContext">FilterContext-Objekt</param>
        /// <returns>IFilter-Objekt</returns>
        IFilter Convert(IList<ReadableFilterEntry> fList, IFilterContext filterContext);

        /// <summary>
        /// Konvertiert einen ReadableFilter in einen IFilter. Conditions werden nur dann in den IFilter übernommen,
        /// wenn diese Conditions auch im FilterContext vorhanden sind.
        /// </summary>
        /// <param name="readableFilter">Der ReadableFilter.</param>
        /// <param name="filterContext">Der FilterContext.</param>
        /// <returns>IFilter, wenn der Vorgang erfolgreich war, ansonsten <c>null</c>.</returns>
        IFilter ConvertFromReadableFilter(ReadableFilter readableFilter, IFilterContext filterContext);

        /// <summary>
        /// Konvertiert einen IFilter in einen ReadableFilter.
        /// </summary>
        /// <param name="filter">Der IFilter</param>
        /// <returns>Der ReadableFilter, wenn der Vorgang erfolgreich war, ansonsten <c>null</c>.</returns>
        ReadableFilter ConvertToReadableFilter(IFilter filter);

        /// <summary>
        /// Legt fest, auf welchen FieldType beim Konvertieren auch FilterConditions umgeschrieben werden.
        /// </summary>
        /// <param name="obsoleteFieldTypeName">Obsoleter Feldname</param>
        /// <param name="replacementFieldTypeName">Ersetzter Feldname</param>
        void AddFieldTypeReplacement(string obsoleteFieldTypeName, string replacementFieldTypeName);

        /// <summary>
        /// Entfernt einen vorhandenen Replacement-Eintrag.
        /// </summary>
        /// <param name="obsoleteFieldTypeName">Obsoleter Feldname.</param>
        void RemoveFieldTypeReplacement(string obsoleteFieldTypeName);
        #endregion
    }
}
