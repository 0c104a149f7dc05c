namespace Torderel.Framework.Windows.Controls.MsgBox.Interface
{
    /// <summary>
    ///     The icons of a message box, as the flag values of the system's message box (to be combined with the
    ///     buttons' value).
    /// </summary>
    public static class MessageBoxIcons
    {
        /// <summary>The error icon.</summary>
        public const int Error = 0x10;
    }
}
