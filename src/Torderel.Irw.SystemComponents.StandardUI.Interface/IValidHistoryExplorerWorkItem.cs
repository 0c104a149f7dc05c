namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using Torderel.Framework.PresentationModel.SmartParts;

    /// <summary>
    /// The interface for STS Explorers
    /// created by active framework to allow for
    /// customizing
    /// </summary>
    public interface IValidHistoryExplorerWorkItem : IToolWindowExplorerWorkItem
    {
        /// <summary>
        /// Set true if the valid history explorer reacts not only on visible changes
        /// </summary>
        bool ReactToVisibleAction{get;set;}       

        /// <summary>
        /// What already happens by calling ShowValidHistorySmartPart() 
        /// if the window is visible.<br/>
        /// Additionally you can set ReactToVisibleAction = true.
        /// Then the explorer reacts not only on visible changes, but also if the explorer
        /// is opened not as actual open window. 
        /// </summary>
        IHistoryListView ShowValidHistorySmartPart();

        /// <summary>
        /// Lets appear an empty page in the STS-Explorer window.
        /// </summary>
        void ShowEmptySmartPart();

    }   
}
