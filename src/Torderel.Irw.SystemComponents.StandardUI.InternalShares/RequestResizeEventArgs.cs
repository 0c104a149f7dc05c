namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;

    /// <summary>
    /// Raised by a status bar view whose content changed, so that its host lays it out anew.
    /// </summary>
    public class RequestResizeEventArgs : EventArgs
    {
    }
}
