/*
 * Delegate type for a parameterless COM event callback returning int.
 */
namespace Torderel.Interop.ERiCCom
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate int _IERiCEvents_EricCloseProgressDialogEventHandler();
}
