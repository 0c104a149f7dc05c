namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;
    using System.Collections.Generic;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    /// <summary>
    /// One choice of the details navigator: the presentation of its link and the key of the smart
    /// part shown when it is chosen.
    /// </summary>
    public class DetailsChoiceItem
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DetailsChoiceItem(string presentationKey, string resourceDataHandlerKey, string smartPartKey)
        {
            this.PresentationKey = presentationKey;
            this.ResourceDataHandlerKey = resourceDataHandlerKey;
            this.SmartPartKey = smartPartKey;
        }

        /// <summary>Gets the presentation key of the link.</summary>
        public string PresentationKey { get; private set; }

        /// <summary>Gets the resource data handler of the presentation.</summary>
        public string ResourceDataHandlerKey { get; private set; }

        /// <summary>Gets the key of the smart part shown for the choice.</summary>
        public string SmartPartKey { get; private set; }
    }

    /// <summary>
    /// One choice of the property navigator: the presentation of its entry (text and icon), the
    /// key of the smart part shown when it is chosen, and whether the entry is listed; the
    /// navigator view rebuilds its list when that changes.
    /// </summary>
    public class PropertyChoiceItem
    {
        private bool visible = true;

        /// <summary>
        /// Initializes a new instance without an icon.
        /// </summary>
        public PropertyChoiceItem(string presentationKey, string propertyResourceDataHandlerKey, string smartPartKey)
            : this(presentationKey, propertyResourceDataHandlerKey, null, null, smartPartKey)
        {
        }

        /// <summary>
        /// Initializes a new instance with an icon.
        /// </summary>
        public PropertyChoiceItem(string presentationKey, string propertyResourceDataHandlerKey, string presentationKeyIcon, string iconResourceDataHandlerKey, string smartPartKey)
        {
            this.PresentationKey = presentationKey;
            this.PropertyResourceDataHandlerKey = propertyResourceDataHandlerKey;
            this.PresentationKeyIcon = presentationKeyIcon;
            this.IconResourceDataHandlerKey = iconResourceDataHandlerKey;
            this.SmartPartKey = smartPartKey;
        }

        /// <summary>Raised when <see cref="Visible"/> changes.</summary>
        public event EventHandler VisibleChanged;

        /// <summary>Gets the presentation key of the entry.</summary>
        public string PresentationKey { get; private set; }

        /// <summary>Gets the resource data handler of the entry's presentation.</summary>
        public string PropertyResourceDataHandlerKey { get; private set; }

        /// <summary>Gets the presentation key of the icon, or null.</summary>
        public string PresentationKeyIcon { get; private set; }

        /// <summary>Gets the resource data handler of the icon's presentation.</summary>
        public string IconResourceDataHandlerKey { get; private set; }

        /// <summary>Gets the key of the smart part shown for the choice.</summary>
        public string SmartPartKey { get; private set; }

        /// <summary>
        /// Gets or sets whether the entry is listed; a change raises <see cref="VisibleChanged"/>.
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    if (this.VisibleChanged != null)
                    {
                        this.VisibleChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A page of the property navigator: its choices, the keys of its navigator smart part and of
    /// the workspace the chosen property is shown in, the chosen property and the layout.
    /// </summary>
    public class PropertyNavigatorPageItem
    {
        private string selectedProperty;

        private DisplayType displayType;

        /// <summary>
        /// Initializes a new instance with no choices.
        /// </summary>
        public PropertyNavigatorPageItem()
        {
            this.PropertyPresentationDictionary = new Dictionary<string, PropertyChoiceItem>();
        }

        /// <summary>Raised when <see cref="SelectedProperty"/> changes.</summary>
        public event EventHandler SelectedPropertyChanged;

        /// <summary>Raised when <see cref="DisplayType"/> changes.</summary>
        public event EventHandler DisplayTypeChanged;

        /// <summary>Gets the choices by presentation key.</summary>
        public Dictionary<string, PropertyChoiceItem> PropertyPresentationDictionary { get; private set; }

        /// <summary>Gets or sets the key of the page's navigator smart part.</summary>
        public string PropertyNavigatorSmartPartKey { get; set; }

        /// <summary>Gets or sets the key of the workspace the chosen property is shown in.</summary>
        public string PropertyWorkspaceKey { get; set; }

        /// <summary>
        /// Gets or sets the presentation key of the chosen property; a change raises
        /// <see cref="SelectedPropertyChanged"/>.
        /// </summary>
        public string SelectedProperty
        {
            get
            {
                return this.selectedProperty;
            }

            set
            {
                if (this.selectedProperty != value)
                {
                    this.selectedProperty = value;
                    if (this.SelectedPropertyChanged != null)
                    {
                        this.SelectedPropertyChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the layout of the page; a change raises <see cref="DisplayTypeChanged"/>.
        /// </summary>
        public DisplayType DisplayType
        {
            get
            {
                return this.displayType;
            }

            set
            {
                if (this.displayType != value)
                {
                    this.displayType = value;
                    if (this.DisplayTypeChanged != null)
                    {
                        this.DisplayTypeChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A page of the details navigator: its choices, the keys of its navigator smart part and of
    /// the workspace the chosen detail is shown in, the chosen detail and the layout.
    /// </summary>
    public class DetailsNavigatorPageItem
    {
        private DisplayType displayType;

        /// <summary>
        /// Initializes a new instance with no choices.
        /// </summary>
        public DetailsNavigatorPageItem()
        {
            this.DetailsPresentationDictionary = new Dictionary<string, DetailsChoiceItem>();
        }

        /// <summary>Raised when <see cref="DisplayType"/> changes.</summary>
        public event EventHandler DisplayTypeChanged;

        /// <summary>Gets the choices by presentation key.</summary>
        public Dictionary<string, DetailsChoiceItem> DetailsPresentationDictionary { get; private set; }

        /// <summary>Gets or sets the key of the page's navigator smart part.</summary>
        public string DetailsNavigatorSmartPartKey { get; set; }

        /// <summary>Gets or sets the key of the workspace the chosen detail is shown in.</summary>
        public string DetailsWorkspaceKey { get; set; }

        /// <summary>Gets or sets the presentation key of the chosen detail.</summary>
        public string SelectedDetail { get; set; }

        /// <summary>
        /// Gets or sets the layout of the page; a change raises <see cref="DisplayTypeChanged"/>.
        /// </summary>
        public DisplayType DisplayType
        {
            get
            {
                return this.displayType;
            }

            set
            {
                if (this.displayType != value)
                {
                    this.displayType = value;
                    if (this.DisplayTypeChanged != null)
                    {
                        this.DisplayTypeChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
