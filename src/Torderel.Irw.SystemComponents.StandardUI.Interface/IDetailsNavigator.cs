using System;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Details pages: each page holds detail SmartParts under presentation keys, and the overloads
    /// without pageKey act on DefaultPageKey.
    /// </summary>
    public interface IDetailsNavigator
    {
        /// <summary>
        /// Liest den Schlüssel der zuletzt ausgewählten Seite
        /// </summary>
        string DefaultPageKey { get; }

        /// <summary>
        /// Liest den Schlüssel der zuletzt ausgewählten Seite
        /// </summary>
        string SelectedDetailPresentationKey { get; } 

        /// <summary>
        ///  Event das bei Auswahl einer Detailansicht auftritt.
        /// </summary>
        event EventHandler<DetailsNavigatorSelectedDetailEventArgs> DetailSelected;
        

        /// <summary>
        /// Fügt ein SmartPart einer ausgewählten Page hinzu.
        /// </summary>
        /// <param name="pageKey">Der Key der ausgewählten Seite.</param>
        /// <param name="detailPresentationKey">Der Key der Detailansicht des SmartParts.</param>
        /// <param name="resourceDataHandlerKey">ResourceDataHandlerKey</param>
        /// <param name="detailSmartPart">Das SmartPart.</param>
        void AddDetailToPage(string pageKey, string detailPresentationKey, string resourceDataHandlerKey, ISmartPart detailSmartPart);

        /// <summary>
        /// Fügt ein SmartPart zur DefaultPage hinzu.
        /// </summary>
        /// <param name="detailPresentationKey">Der Key der Detailansicht des SmartParts.</param>
        /// <param name="resourceDataHandlerKey">ResourceDataHandlerKey</param>
        /// <param name="detailSmartPart">Das SmartPart.</param>
        void AddDetail(string detailPresentationKey, string resourceDataHandlerKey, ISmartPart detailSmartPart);

        /// <summary>
        /// Selektiert den Knopf eines SmartParts das der ausgewählten Page hinzugefügt wurde.
        /// </summary>
        /// <param name="pageKey">Der Key der ausgewählte Seite.</param>
        /// <param name="detailPresentationKey">Der Key der Detailansicht des SmartParts.</param>
        void SelectDetailOfPage(string pageKey, string detailPresentationKey);

        /// <summary>
        /// Selektiert den Knopf eines SmartParts, das der DefaultPage hinzugefügt wurde.
        /// </summary>
        /// <param name="detailPresentationKey">Der Key der Detailansicht des SmartParts.</param>
        void SelectDetail(string detailPresentationKey);

        /// <summary>
        /// Zeigt die Detailansicht für fehlende Daten an.
        /// </summary>
        void ShowNoDataDetail();

        /// <summary>
        /// Blendet die Detailansicht für fehlende Daten aus.
        /// </summary>
        void HideNoDataDetail();

        /// <summary>
        /// Zeigt eine Page an.
        /// </summary>
        /// <param name="pageKey">Der Key der ausgewählten Page.</param>
        void ShowPage(string pageKey);

        /// <summary>
        /// Setzt den DisplayType der DefaultPage.
        /// </summary>
        /// <param name="displayType">Der DisplayType.</param>
        void SetDisplayType(DisplayType displayType);

        /// <summary>
        /// Setzt den DisplayType einer Page.
        /// </summary>
        /// <param name="displayType">Der DisplayType.</param>
        void SetDisplayType(string pageKey, DisplayType displayType);

        /// <summary>
        /// Setzt den DisplayType für alle Pages.
        /// </summary>
        /// <param name="displayType">Der DisplayType.</param>
        void SetDisplayTypeOfAllPages(DisplayType displayType);
    }
}
