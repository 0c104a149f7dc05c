namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// A smart part that shows the help of the controls below its root control.
    /// </summary>
    public interface IHelpExplorerView : ISmartPart
    {
        /// <summary>Gets or sets the control (or smart part) whose help is shown.</summary>
        object RootControl { get; set; }

        /// <summary>Reads the help of the root control again and shows it.</summary>
        void RefreshHelpPanels();
    }
}
