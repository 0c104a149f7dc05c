/*
 * Values of IApplicationProfile.ProgressStyle; None, the default, is 0.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    public enum ApplicationProfileProgressStyle {
        None,
        StatusBar,
        Dialog
    }
}
