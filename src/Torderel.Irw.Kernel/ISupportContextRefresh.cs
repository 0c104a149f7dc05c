namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A work item or control that refreshes itself when the main context changes.
    /// </summary>
    public interface ISupportContextRefresh
    {
        /// <summary>Refreshes after the main context changed.</summary>
        /// <param name="contextChangeInfo">What changed.</param>
        void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo);
    }

    /// <summary>
    /// A work item that refreshes itself when the inventory (Bestand) changes.
    /// </summary>
    public interface ISupportBestandRefresh
    {
        /// <summary>Refreshes after the inventory changed.</summary>
        /// <param name="refreshInfo">What the change touched.</param>
        void RefreshBecauseOfBestandChanged(RefreshInfo refreshInfo);
    }
}
