namespace Torderel.Framework.Windows.Controls.Interface
{
    /// <summary>
    ///     A framework window that can own dialogs: a WinForms window handle.
    /// </summary>
    public interface IWin32Window : System.Windows.Forms.IWin32Window
    {
    }
}
