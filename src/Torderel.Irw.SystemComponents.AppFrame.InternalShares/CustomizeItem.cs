namespace Torderel.Irw.SystemComponents.AppFrame.InternalShares
{
    /// <summary>
    /// An action the user may put into the customized overview tree, with the name shown there and
    /// the open modes of its menu entry.
    /// </summary>
    public class CustomizeItem
    {
        public CustomizeItem(string actionKey, string treeCustomizeName)
        {
            this.ActionKey = actionKey;
            this.TreeCustomizeName = treeCustomizeName;
        }

        /// <summary>Gets the key of the action.</summary>
        public string ActionKey { get; private set; }

        /// <summary>Gets the name shown in the customizing tree.</summary>
        public string TreeCustomizeName { get; private set; }

        /// <summary>Gets or sets the open modes of the action's menu entry.</summary>
        public string OpenModes { get; set; }
    }
}
