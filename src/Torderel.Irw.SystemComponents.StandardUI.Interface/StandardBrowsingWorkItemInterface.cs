namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using Torderel.Framework.Messages;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.EventModel;


    /// <summary>
    /// Evaluates the messages which can occure.<br/>
    /// This container you can get from the workitem if you have overridet the method CheckMessageContainer.<br/>
    /// All the messages are editable by the user. All the messages will be shown to the user
    /// and the read dataprocess will be cancelled.
    /// </summary>
    /// <param name='workitem'>The methods reply workitem</param>
    /// <param name='messageObject'>The message object</param>
    public delegate void ProccessMessageOccurs(Torderel.Framework.PresentationModel.UIWorkItem workitem, IMessageObject messageObject);

    /// <summary>
    /// The delegate to proccess a message or a system message that has occured.
    /// </summary>
    /// <param name="workitem">The standard workitem which sends the message</param>
    /// <param name="messageObject">The message object</param>
    /// <param name="targetItem">A specified goto item that should be highlighted in a grid or something.</param>
    public delegate void ProccessMessageWithTargetOccurs(
        Torderel.Framework.PresentationModel.UIWorkItem workitem, IMessageObject messageObject, object targetItem);

    /// <summary>
    /// Fires when the standard browsing handling calls the method that stands for changing the context
    /// </summary>
    /// <param name='workitem'></param>
    /// <param name='navigationTarget'>The new context.</param>
    public delegate void ProccessNavigationOccured(IStandardEditWorkItem workitem, object navigationTarget);

    /// <summary>
    /// The delegate for initializing context links
    /// </summary>
    /// <param name="workitem">The standard browsing work item</param>
    /// <param name="contextLinkManager">The context link manager</param>
    /// <param name="page">The newly created context link page</param>
    /// <returns>The result of the initialization</returns>
    public delegate object ProcessCustomContextLinksInitialization(
        IStandardBrowsingWorkItem workitem, IContextLinkManager contextLinkManager, IContextLinkPage page);

    /// <summary>
    /// Reasons for reading the data of the standard browsing
    /// </summary>
    public enum ReadReason
    {
        /// <summary>
        /// No specific reason
        /// </summary>
        None = 0,
        /// <summary>
        /// Initial reading
        /// </summary>
        Init = 1,
        /// <summary>
        /// Modifying an item has been finished
        /// </summary>
        ModifyFinished = 2,
        /// <summary>
        /// Adding a new item has been finished
        /// </summary>
        AddNewFinished = 3,
        /// <summary>
        /// An item has been deleted
        /// </summary>
        ObjectDeleted = 4,
        /// <summary>
        /// The data is refreshed
        /// </summary>
        Refresh = 5,
        /// <summary>
        /// A filter has been selected
        /// </summary>
        FilterSelected = 6,
        /// <summary>
        /// The context has been changed
        /// </summary>
        ContextChanged = 7,
        /// <summary>
        /// The data inventory has been changed
        /// </summary>
        BestandChanged = 8,
        /// <summary>
        /// The use case was activated (the initial reading, as Init)
        /// </summary>
        UseCaseActivated = Init,
        /// <summary>
        /// An item has been written (as ModifyFinished)
        /// </summary>
        Writed = ModifyFinished,
        /// <summary>
        /// A new item has been added (as AddNewFinished)
        /// </summary>
        Added = AddNewFinished,
        /// <summary>
        /// An item has been deleted (as ObjectDeleted)
        /// </summary>
        Deleted = ObjectDeleted,
        /// <summary>
        /// The user clicked refresh (as Refresh)
        /// </summary>
        RefreshClicked = Refresh,
        /// <summary>
        /// A filter was applied (as FilterSelected)
        /// </summary>
        ApplyClicked = FilterSelected,
    }

    /// <summary>
    /// Constants for the StandardBrowsing module
    /// </summary>
    public static class StandardBrowsingConstants
    {
        /// <summary>
        /// Constants for context links
        /// </summary>
        public static class ContextLinkConstants
        {
            /// <summary>
            /// The Header for the ContextLinkGroup
            /// </summary>
            public const string ContextLinkGroup = "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroup";
        }

        /// <summary>
        /// Constants for the context menu.
        /// </summary>
        public static class MenuConstants
        {
            /// <summary>
            /// Menu entry for modifying the item selected in the grid.
            /// </summary>
            public const string ModifySelected = "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected";

            /// <summary>
            /// Menu entry for creating a new item in the grid
            /// </summary>
            public const string CreateNewItem = "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.CreateNewItem";
        }
    }
}
