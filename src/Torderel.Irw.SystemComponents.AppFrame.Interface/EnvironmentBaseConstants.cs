/*
 * Holds a nested data category enum: categories 0 to 4, and Unknown set to -1.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    public static class EnvironmentBaseConstants {
        public enum DataCategory
        {
            Data = 0,
            Import = 1,
            Export = 2,
            Settings = 3,
            Druckkomponenten = 4,
            Unknown = -1
        }
    }
}
