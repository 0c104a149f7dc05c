/*
 * Window relationship codes; implicit values 0 to 5 follow Win32 GetWindow.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils
{
    internal enum GetWindowCmd
    {
        GwHwndfirst,
        GwHwndlast,
        GwHwndnext,
        GwHwndprev,
        GwOwner,
        GwChild
    }
}
