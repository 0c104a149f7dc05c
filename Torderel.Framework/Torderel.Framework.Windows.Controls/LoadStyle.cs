namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How a virtual grid loads its rows.
    /// </summary>
    public enum LoadStyle
    {
        /// <summary>ByServer.</summary>
        ByServer,
        /// <summary>UsingScrollBar.</summary>
        UsingScrollBar,
        /// <summary>OnlyOwner.</summary>
        OnlyOwner,
        /// <summary>NoLoadOnDemand.</summary>
        NoLoadOnDemand
    }
}
