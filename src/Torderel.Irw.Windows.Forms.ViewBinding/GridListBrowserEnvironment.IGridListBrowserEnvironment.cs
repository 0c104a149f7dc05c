using System;
using System.Collections.Generic;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Gibt die View-Umgebung in der der MVP-Controller arbeitet, vor.
    /// </summary>
    public interface IGridListBrowserEnvironment
    {
        #region Environment

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <returns></returns>
        string GetProductName();

        /// <summary>
        /// Gets the product version.
        /// </summary>
        /// <returns></returns>
        string GetProductVersion();

        /// <summary>
        /// Gets the resource
        /// </summary>
        /// <param name="id">die Id des gesuchten Ressourcen-Wertes</param>
        /// <param name="resourceDataHandlerKey">der String, mit dem die Resourcendatei identifiziert wird; wird aber z. T. noch nicht ausgewertet.</param>
        /// <returns>der Ressourcen-Wert</returns>
        string GetResource(string id, string resourceDataHandlerKey);

        /// <summary>
        /// Gets the presentation.
        /// </summary>
        /// <param name="presentationKey"></param>
        /// <param name="resourceDataHandlerKey"></param>
        /// <param name="workItem"></param>
        /// <returns></returns>
        IPresentation GetPresentation(string presentationKey, string resourceDataHandlerKey, UIWorkItem workItem);

        #endregion Environment

        #region Export

        /// <summary>
        /// Gibt das IGridExporter-Objekt zurück.
        /// </summary>
        object CreateGridExporter();

        /// <summary>
        /// stellt fest, ob der GridExporter überhaupt etwas aus den Grids herausschreiben kann.
        /// </summary>
        /// <param name="gridExporter"></param>
        /// <returns></returns>
        bool CanExportToExcel(object gridExporter);

        /// <summary>
        /// Sets the exported range.
        /// </summary>
        /// <param name="gridExporter"></param>
        /// <param name="sheetInfos">IList&lt;IWorkSheetRange&gt; or IList&lt;IWorkSheetGrid&gt;</param>
        /// <param name="fileName"></param>
        /// <param name="silentExport"></param>
        void ExportToExcel(object gridExporter, object sheetInfos, string fileName, bool silentExport);

        /// <summary>
        /// Sets the exported range.
        /// </summary>
        /// <param name="gridExporter"></param>
        /// <param name="extendedGrid"></param>
        /// <param name="fileName"></param>
        /// <param name="silentExport"></param>
        void ExportToExcel(object gridExporter, ExtendedGrid extendedGrid, string fileName, bool silentExport);

        #endregion Export

        #region Services

        #region Sperrung

        /// <summary>
        /// Testen, ob für diesen MVC bzw. für den übergebenen ActionKey gesperrt wurde.
        /// </summary>
        /// <param name="actionKey">der Sperr-Schlüssel</param>
        /// <param name="context">der Kontext</param>
        bool VerifyLock(string actionKey, Context context);

        /// <summary>
        /// Testen, ob für diesen MVC bzw. für den übergebenen ActionKey gesperrt wurde.
        /// </summary>
        /// <param name="actionKey">der Sperr-Schlüssel</param>
        /// <param name="context">der Kontext</param>
        /// <param name="actionStatus"></param>
        bool VerifyLock(string actionKey, Context context, CommandStatusQueryResult actionStatus);

        /// <summary>
        /// Testen, ob die angegebene Nummerierungsklasse vorhanden ist
        /// </summary>
        /// <param name="nukoId">die Id der Nummerierungsklasse</param>
        /// <param name="context">der Kontext</param>
        bool VerifyNukoLock(string nukoId, Context context);

        #endregion Sperrung

        #region Message

        /// <summary>
        /// Absendung der Nachricht
        /// </summary>
        /// <param name="messageIdentification"></param>
        MessageResult ShowMessage(string messageIdentification);

        #endregion Message

        #region Settings

        /// <summary>
        /// schreibt die übergebenen Settins raus
        /// </summary>
        /// <param name="settingsContextKey"></param>
        /// <param name="settings"></param>
        /// <param name="settingsKey"></param>
        void WriteSettings(string settingsContextKey, ISettings settings, string settingsKey);

        #endregion Settings

        #endregion Services
    }
}
