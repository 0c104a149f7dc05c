/*
 * Skinning settings as strings, matching the string-typed IApplicationProfile.Skinning property.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    public static class ApplicationProfileSkinningConstants
    {
        public const string Default = "Default";
        public const string Disabled = "Disabled";
        public const string Enabled = "Enabled";
    }
}
