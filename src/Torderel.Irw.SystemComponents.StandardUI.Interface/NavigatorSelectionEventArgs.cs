namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;

    /// <summary>
    /// Tells which detail of which page of the details navigator was chosen.
    /// </summary>
    public class DetailsNavigatorSelectedDetailEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance for the page and detail.
        /// </summary>
        public DetailsNavigatorSelectedDetailEventArgs(string pageKey, string detailPresentationKey)
        {
            this.PageKey = pageKey;
            this.DetailPresentationKey = detailPresentationKey;
        }

        /// <summary>
        /// Gets the key of the page.
        /// </summary>
        public string PageKey { get; private set; }

        /// <summary>
        /// Gets the presentation key of the detail chosen.
        /// </summary>
        public string DetailPresentationKey { get; private set; }
    }

    /// <summary>
    /// Tells which property of which page of the property navigator was chosen.
    /// </summary>
    public class PropertyNavigatorSelectedPropertyEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance for the page and property.
        /// </summary>
        public PropertyNavigatorSelectedPropertyEventArgs(string pageKey, string propertyPresentationKey)
        {
            this.PageKey = pageKey;
            this.PropertyPresentationKey = propertyPresentationKey;
        }

        /// <summary>
        /// Gets the key of the page.
        /// </summary>
        public string PageKey { get; private set; }

        /// <summary>
        /// Gets the presentation key of the property chosen.
        /// </summary>
        public string PropertyPresentationKey { get; private set; }
    }

    /// <summary>
    /// Tells which property the property explorer's navigator chose; the explorer hands on the
    /// navigator's choice.
    /// </summary>
    public class PropertyExplorerSelectedPropertyEventArgs : PropertyNavigatorSelectedPropertyEventArgs
    {
        /// <summary>
        /// Initializes a new instance for the page and property.
        /// </summary>
        public PropertyExplorerSelectedPropertyEventArgs(string pageKey, string propertyPresentationKey)
            : base(pageKey, propertyPresentationKey)
        {
        }
    }
}
