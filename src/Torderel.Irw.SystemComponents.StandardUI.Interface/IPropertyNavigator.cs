using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Property pages: each page holds sections under presentation keys, and the overloads without
    /// pageKey act on DefaultPageKey. Sections are addressed by presentation key, so that key must
    /// be unique within a page.
    /// </summary>
    public interface IPropertyNavigator
    {
        /// <summary>
        /// Liest den Schlüssel der DefaultPage.
        /// </summary>
        string DefaultPageKey { get; }

        /// <summary>
        /// Fügt einer Page eine PropertySection mit SmartPart hinzu.
        /// </summary>
        /// <param name="pageKey">Key der Page.</param>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        /// <param name="propertyResourceDataHandlerKey">Key des ResourceDataHandlers der PropertySection.</param>
        /// <param name="propertySmartPart">SmartPart der PropertySection.</param>
        void AddPropertyToPage(string pageKey, string propertyPresentationKey, string propertyResourceDataHandlerKey, ISmartPart propertySmartPart);

        /// <summary>
        /// Fügt der DefaultPage eine PropertySection mit SmartPart hinzu.
        /// </summary>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        /// <param name="propertyResourceDataHandlerKey">Key des ResourceDataHandlers der PropertySection.</param>
        /// <param name="propertySmartPart">SmartPart der PropertySection.</param>
        void AddProperty(string propertyPresentationKey, string propertyResourceDataHandlerKey, ISmartPart propertySmartPart);

        /// <summary>
        /// Fügt einer Page eine PropertySection mit SmartPart hinzu.
        /// </summary>
        /// <param name="pageKey">Key der Page.</param>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        /// <param name="propertyResourceDataHandlerKey">Key des ResourceDataHandlers der PropertySection.</param>
        /// <param name="propertyIconPresentationKey">Key des PresentationKeys des IconDesign der PropertySection.</param>
        /// <param name="propertyIconResourceDataHandlerKey">Key des ResourceDataHandlers des IconDesign der PropertySection.</param>
        /// <param name="propertySmartPart">SmartPart der PropertySection.</param>
        void AddPropertyToPage(string pageKey, string propertyPresentationKey, string propertyResourceDataHandlerKey, string propertyIconPresentationKey, string propertyIconResourceDataHandlerKey, ISmartPart propertySmartPart);

        /// <summary>
        /// Fügt der DefaultPage eine PropertySection mit SmartPart hinzu.
        /// </summary>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        /// <param name="propertyResourceDataHandlerKey">Key des ResourceDataHandlers der PropertySection.</param>
        /// <param name="propertyIconPresentationKey">Key des PresentationKeys des IconDesign der PropertySection.</param>
        /// <param name="propertyIconResourceDataHandlerKey">Key des ResourceDataHandlers des IconDesign der PropertySection.</param>
        /// <param name="propertySmartPart">SmartPart der PropertySection.</param>
        void AddProperty(string propertyPresentationKey, string propertyResourceDataHandlerKey, string propertyIconPresentationKey, string propertyIconResourceDataHandlerKey, ISmartPart propertySmartPart);

        /// <summary>
        /// Selektiert die PropertySection einer Page.
        /// </summary>
        /// <param name="pageKey">Key der Page.</param>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        void SelectPropertyOfPage(string pageKey, string propertyPresentationKey);

        /// <summary>
        /// Selektiert die PropertySection der DefaultPage.
        /// </summary>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        void SelectProperty(string propertyPresentationKey);

        /// <summary>
        /// Macht die PropertySection der DefaultPage sichtbar.
        /// </summary>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        void SetPropertyVisible(string propertyPresentationKey);

        /// <summary>
        /// Macht die PropertySection einer Page sichtbar.
        /// </summary>
        /// <param name="pageKey">Key der Page.</param>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        void SetPropertyVisible(string pageKey, string propertyPresentationKey);

        /// <summary>
        /// Macht die PropertySection der DefaultPage unsichtbar.
        /// </summary>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        void SetPropertyInvisible(string propertyPresentationKey);

        /// <summary>
        /// Macht die PropertySection einer Page unsichtbar.
        /// </summary>
        /// <param name="pageKey">Key der Page.</param>
        /// <param name="propertyPresentationKey">Key des PropertyPresentationKeys der PropertySection.</param>
        void SetPropertyInvisible(string pageKey, string propertyPresentationKey);

        /// <summary>
        /// Zeigt die Page an.
        /// </summary>
        /// <param name="pageKey">Key der Page.</param>
        void ShowPage(string pageKey);

        /// <summary>
        /// Setzt den DisplayType der DefaultPage.
        /// </summary>
        /// <param name="displayType">Der neue DisplayType.</param>
        void SetDisplayType(DisplayType displayType);

        /// <summary>
        /// Setzt den DisplayType der PropertySections einer Page.
        /// </summary>
        /// <param name="pageKey">Key der Page.</param>
        /// <param name="displayType">Der neue DisplayType.</param>
        void SetDisplayType(string pageKey, DisplayType displayType);

        /// <summary>
        /// Setzt den DisplayType der PropertySections aller Pages.
        /// </summary>
        /// <param name="displayType">Der neue DisplayType.</param>
        void SetDisplayTypeOfAllPages(DisplayType displayType);

        /// <summary>
        /// Chooses arrow images for the section links.
        /// </summary>
        bool UseArrowLinkImages { get; set; }
    }
}
