namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// The context link of a page that the context link explorer marks as the default one: the
    /// key of its group and its own key.
    /// </summary>
    public class DefaultContextLink
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DefaultContextLink(string defaultContextLinkGroupKey, string defaultContextLinkKey)
        {
            this.DefaultContextLinkGroupKey = defaultContextLinkGroupKey;
            this.DefaultContextLinkKey = defaultContextLinkKey;
        }

        /// <summary>
        /// Gets the key of the group the link is in.
        /// </summary>
        public string DefaultContextLinkGroupKey { get; private set; }

        /// <summary>
        /// Gets the key of the link.
        /// </summary>
        public string DefaultContextLinkKey { get; private set; }
    }
}
