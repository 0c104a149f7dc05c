namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Torderel.Framework.SettingsModel;

    /// <summary>
    /// The keys of the settings contexts the overview tree stores its layouts in: the user's own
    /// layout (which the user may reset) and the layout of the firm (Kanzlei) that applies to every user.
    /// </summary>
    public static class CDUserSettings
    {
        /// <summary>The context of the user's own layout.</summary>
        public const string UserResettable = "UserResettable";

        /// <summary>The context of the firm's layout.</summary>
        public const string Kanzlei = "Kanzlei";
    }

    /// <summary>
    /// The layouts of the overview tree a user or the firm arranged, one entry per application area
    /// category, with the push version of the firm layout the user layout was made against.
    /// </summary>
    [Serializable]
    public class CustomizeSettings : ISettings
    {
        /// <summary>
        /// Initializes a new instance without categories.
        /// </summary>
        public CustomizeSettings()
        {
            this.Categories = new List<CustomizeSettingsCategory>();
        }

        /// <summary>Gets or sets the layouts, one per category.</summary>
        public List<CustomizeSettingsCategory> Categories { get; set; }

        /// <summary>Gets or sets the context the layouts were stored in.</summary>
        public string SettingsContext { get; set; }

        /// <summary>Gets or sets the version of the firm layout pushed to every user; null when none was pushed.</summary>
        public int? KanzleiPushVersion { get; set; }

        /// <summary>Gets or sets the component whose standard items the layouts were compared with.</summary>
        public string Component { get; set; }

        /// <summary>Gets or sets the build number of that component.</summary>
        public string ComponentVersion { get; set; }

        /// <inheritdoc />
        [XmlIgnore]
        public bool IsDirty { get; set; }

        /// <summary>
        /// Returns the layout of the category with the given key, or null when there is none.
        /// </summary>
        public CustomizeSettingsCategory ContainsCategory(string categoryKey)
        {
            return this.Categories.FirstOrDefault(c => c.ApplicationCategory == categoryKey);
        }

        /// <inheritdoc />
        public void PrepareSaving()
        {
        }
    }

    /// <summary>
    /// The layout of the overview tree of one application area category.
    /// </summary>
    [Serializable]
    public class CustomizeSettingsCategory
    {
        /// <summary>
        /// Initializes a new instance with an empty tree.
        /// </summary>
        public CustomizeSettingsCategory()
        {
            this.Collection = new CustomizeSettingsCollection();
        }

        /// <summary>Gets or sets the key of the category.</summary>
        public string ApplicationCategory { get; set; }

        /// <summary>Gets or sets the items of the tree.</summary>
        public CustomizeSettingsCollection Collection { get; set; }
    }

    /// <summary>
    /// The items of one level of a stored tree.
    /// </summary>
    [Serializable]
    public class CustomizeSettingsCollection
    {
        /// <summary>
        /// Initializes a new instance without items.
        /// </summary>
        public CustomizeSettingsCollection()
        {
            this.Children = new List<CustomizeSettingsItem>();
        }

        /// <summary>Gets or sets the items.</summary>
        public List<CustomizeSettingsItem> Children { get; set; }
    }

    /// <summary>
    /// One entry of a stored tree: a function (by its action key) or a folder, with its sub-items.
    /// </summary>
    [Serializable]
    public class CustomizeSettingsItem
    {
        /// <summary>
        /// Initializes a new instance without sub-items.
        /// </summary>
        public CustomizeSettingsItem()
        {
            this.Children = new CustomizeSettingsCollection();
        }

        /// <summary>Gets or sets the key of the tree item.</summary>
        public string Key { get; set; }

        /// <summary>Gets or sets the text shown.</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets a value indicating whether the item is a folder.</summary>
        public bool IsFolder { get; set; }

        /// <summary>Gets or sets a value indicating whether the folder is expanded.</summary>
        public bool Expanded { get; set; }

        /// <summary>Gets or sets the key of the action the item runs.</summary>
        public string ActionKey { get; set; }

        /// <summary>Gets or sets the modes the item opens its use case in.</summary>
        public string OpenMode { get; set; }

        /// <summary>Gets or sets a value indicating whether the item shows an image of its own.</summary>
        public bool ForceImage { get; set; }

        /// <summary>Gets or sets the resource data handler of that image.</summary>
        public string ForceImageResourceDataHandlerRef { get; set; }

        /// <summary>Gets or sets the sub-items.</summary>
        public CustomizeSettingsCollection Children { get; set; }
    }

    /// <summary>
    /// Which folders of the overview trees the user left expanded, per category.
    /// </summary>
    [Serializable]
    public class ExpandTreeSettings : ISettings
    {
        /// <summary>
        /// Initializes a new instance without categories.
        /// </summary>
        public ExpandTreeSettings()
        {
            this.Categories = new List<ExpandDataCategories>();
        }

        /// <summary>Gets or sets the expansion states, one entry per category.</summary>
        public List<ExpandDataCategories> Categories { get; set; }

        /// <inheritdoc />
        [XmlIgnore]
        public bool IsDirty { get; set; }

        /// <inheritdoc />
        public void PrepareSaving()
        {
        }
    }

    /// <summary>
    /// The expansion states of the folders of one category's tree.
    /// </summary>
    [Serializable]
    public class ExpandDataCategories
    {
        /// <summary>
        /// Initializes a new instance without folders.
        /// </summary>
        public ExpandDataCategories()
        {
            this.ExpandData = new List<ExpandData>();
        }

        /// <summary>Gets or sets the key of the category.</summary>
        public string CategoryName { get; set; }

        /// <summary>Gets or sets the folders' states.</summary>
        public List<ExpandData> ExpandData { get; set; }
    }

    /// <summary>
    /// Whether the folder of an action key is expanded.
    /// </summary>
    [Serializable]
    public class ExpandData
    {
        /// <summary>
        /// Initializes a new instance (for the serializer).
        /// </summary>
        public ExpandData()
        {
        }

        /// <summary>
        /// Initializes a new instance for a folder.
        /// </summary>
        public ExpandData(string actionKey, bool expand)
        {
            this.ActionKey = actionKey;
            this.Expand = expand;
        }

        /// <summary>Gets or sets the action key of the folder.</summary>
        public string ActionKey { get; set; }

        /// <summary>Gets or sets a value indicating whether the folder is expanded.</summary>
        public bool Expand { get; set; }
    }
}
