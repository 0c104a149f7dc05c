using Torderel.Framework.PresentationModel.Help;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    /// <summary>
    /// Maps stored text back to a HelpLinkTypes value by name.
    /// </summary>
    internal static class HelpLinkTypesConverter
    {
        /// <summary>
        /// Converts the string payload to <see cref="HelpLinkTypes"/>.
        /// </summary>
        /// <param name="controlFilterAsString">The help link types as string.</param>
        /// <returns>The enum corresponding to the corresponding input string.</returns>
        public static HelpLinkTypes ConvertToEnum(string controlFilterAsString)
        {
            foreach (var value in System.Enum.GetValues(typeof(HelpLinkTypes)))
            {
                // Matching is exact and case-sensitive against the enum names. Null, empty or
                // unknown text matches nothing.
                if (value.ToString() == controlFilterAsString)
                {
                    return (HelpLinkTypes)value;
                }
            }
            // Any text that names no member falls back to Html.
            return HelpLinkTypes.Html;
        }
    }
}
