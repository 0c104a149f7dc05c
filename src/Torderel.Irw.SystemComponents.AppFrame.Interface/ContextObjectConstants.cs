/*
 * Names of the main context objects; each value differs from its member name.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    public static class ContextObjectConstants {
        public const string Context = "MainContext";
        public const string BusinessContext = "MainBusinessContext";
    }
}
