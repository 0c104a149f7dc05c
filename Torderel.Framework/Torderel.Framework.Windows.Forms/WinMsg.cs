namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// The Win32 window messages that controls inspect in WndProc and PreProcessMessage; the values are those of
    /// winuser.h, which WinForms also uses under Mono.
    /// </summary>
    public enum WinMsg
    {
        WM_DESTROY = 0x0002,
        WM_SETFOCUS = 0x0007,
        WM_CLOSE = 0x0010,
        WM_KEYDOWN = 0x0100,
        WM_SYSCOMMAND = 0x0112,
        WM_LBUTTONDOWN = 0x0201,
        WM_RBUTTONDOWN = 0x0204,
        WM_PARENTNOTIFY = 0x0210
    }

    /// <summary>
    /// The system commands carried in the WParam of WM_SYSCOMMAND (winuser.h).
    /// </summary>
    public enum SysCommands
    {
        SC_CLOSE = 0xF060
    }

    /// <summary>
    /// The virtual key codes carried in the WParam of WM_KEYDOWN (winuser.h).
    /// </summary>
    public enum KeyCode
    {
        VK_TAB = 0x09,
        VK_RETURN = 0x0D
    }
}
