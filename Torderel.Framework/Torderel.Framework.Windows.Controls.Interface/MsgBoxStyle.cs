namespace Torderel.Framework.Windows.Controls.Interface
{
    /// <summary>
    ///     The buttons of a message box, as the flag values of the system's message box (to be combined with an
    ///     icon's value).
    /// </summary>
    public enum MsgBoxStyle
    {
        /// <summary>OK.</summary>
        OkOnly = 0,

        /// <summary>OK and Cancel.</summary>
        OkCancel = 1,

        /// <summary>Abort, Retry and Ignore.</summary>
        AbortRetryIgnore = 2,

        /// <summary>Yes, No and Cancel.</summary>
        YesNoCancel = 3,

        /// <summary>Yes and No.</summary>
        YesNo = 4,

        /// <summary>Retry and Cancel.</summary>
        RetryCancel = 5
    }
}
