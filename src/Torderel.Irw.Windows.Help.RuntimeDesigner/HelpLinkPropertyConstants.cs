/*
 * Holds fixed label strings for help-link properties, mostly German display texts, plus one
 * category name. Each is a compile-time constant, so its value is copied into any code that uses
 * it.
 */
namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal static class HelpLinkPropertyConstants
    {
        internal const string ActionRefDisplayName = "ActionKey";
        /// <summary>
        /// The only entry without the DisplayName suffix; it holds a category name rather than a
        /// field label.
        /// </summary>
        internal const string CategoryHelpData = "HelpData";
        internal const string HelpCommandDisplayName = "Hilfe-Typ";
        internal const string HelpFileDisplayName = "Hilfe-Datei-Name";
        internal const string HelpKeyDisplayName = "Hilfe-Key";
        /// <summary>
        /// Unlike its German neighbours, this label is English.
        /// </summary>
        internal const string HelpLinkTypeDisplayName = "Type";
        internal const string IsContextHelpDisplayName = "Hilfelink erscheint bei F1";
        internal const string IsHelpPanelDisplayName = "Hilfelink im HilfePanel anzeigen";
        internal const string KeyDisplayName = "HelpLinkKey";
        internal const string PopupHelpDisplayName = "PopupHelp";
        internal const string PresentationRefDisplayName = "Text";
        internal const string BasePresentationRefDisplayName = "Symbol - Presentation";
    }
}
