using System;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    /* Das Interface dient dazu, um auf Kontrollen zugreifen zu können,
     * die wie das Control WPFHost mit ElementHost in einem weiteren Kontrollcontainer gehostet werden.
     * Der Zugriff ist hier nötig, um das Dispose auch auf die gehosteten Kontrollen durchzuführen, z.B. auf die gehosteten Kontrollen von WPFHost
     */
    public interface IRuntimeDesignSupportControl
    {
        /// <summary>
        /// Gives access to the hosted element so it can be disposed along with its container.
        /// </summary>
        IDisposable AsIDisposable { get; }
    }
}
