namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Workspaces;

    /// <summary>
    /// StandardBrowsingWorkItem methods for customizing
    /// </summary>
    /// <remarks>
    /// If you want to call the database these methods should be used in other threads
    /// (or call the virtual methods with <see cref="IWaitDialogForAsyncOperation.Show()"/>)
    /// to avoid freezing the user interface.
    /// </remarks>
    /// <returns>A collection with the data which should be shown</returns>
    public delegate object ProccessReadData(IStandardBrowsingWorkItem workitem);

    /// <summary>
    /// StandardEditWorkItem methods for customizing
    /// </summary>
    /// <remarks>
    /// If you want to call the database these methods should be used in other threads
    /// (or call the virtual methods with <see cref="IWaitDialogForAsyncOperation.Show()"/>)
    /// to avoid freezing the user interface.
    /// </remarks>
    public delegate object ProccessWriteData(IStandardEditWorkItem workitem);

    /// <summary>
    /// StandardEditWorkItem methods for customizing
    /// </summary>
    public delegate object ProccessSupplyData(IStandardEditWorkItem workitem);

    /// <summary>
    /// StandardEditWorkItem methods for customizing
    /// </summary>
    /// <param name='dataToValidate'>object with data validated for being accepted</param>
    public delegate bool ProccessValidateData(IStandardEditWorkItem workitem, object dataToValidate);

    /// <summary>
    /// StandardEditWorkItem methods for customizing
    /// </summary>
    /// <remarks>
    /// If you want to call the database these methods should be used in other threads
    /// (or call the virtual methods with <see cref="IWaitDialogForAsyncOperation.Show()"/>)
    /// to avoid freezing the user interface.
    /// </remarks>
    /// <param name='dataToSave'>object with data to transmit to database</param>
    /// <returns>reference to current database structure</returns>
    public delegate object ProccessSaveData(IStandardEditWorkItem workitem, object dataToSave);

    /// <summary>
    /// StandardEditWorkItem methods for customizing
    /// </summary>
    /// <remarks>
    /// If you want to call the database these methods should be used in other threads
    /// (or call the virtual methods with <see cref="IWaitDialogForAsyncOperation.Show()"/>)
    /// to avoid freezing the user interface.
    /// </remarks>
    /// <param name='dataToDelete'>object with data to delete in database</param>
    public delegate bool ProccessDeleteData(IStandardBrowsingWorkItem workitem, object dataToDelete);

    /// <summary>
    /// StandardBrowsingWorkItem methods for customizing
    /// </summary>
    public delegate object ProccessCreateNewData(IStandardEditWorkItem workitem);

    /// <summary>
    /// StandardBrowsingWorkItem method for customizing
    /// </summary>
    public delegate bool ProccessHasDataChanges(IStandardEditWorkItem workitem, object dataToValidate);

    /// <summary>
    /// Kinds of messages
    /// </summary>
    public enum MessageKind
    {
        /// <summary>
        /// The message is displayed.
        /// </summary>
        Displayed = 0,
        /// <summary>
        /// The message is passed to a callback.
        /// </summary>
        Callback = 1,

        /// <summary>
        /// The message is passed to a callback with the object it is about (as Callback).
        /// </summary>
        WithTarget = Callback,
    }

    /// <summary>
    /// Possible Messages in the standard browsing
    /// </summary>
    public enum MessageReason
    {
        /// <summary>
        /// Ask the user about saving the modified data.
        /// </summary>
        SaveChangesQuestion,
        /// <summary>
        /// Ask the user for deleting the selected objects in the grid.
        /// </summary>
        DeleteSelectedQuestion,

        /// <summary>
        /// Ask before saving the data (as SaveChangesQuestion).
        /// </summary>
        SaveData = SaveChangesQuestion,

        /// <summary>
        /// Ask before deleting the selected objects (as DeleteSelectedQuestion).
        /// </summary>
        Delete = DeleteSelectedQuestion,
    }

    /// <summary>
    /// Additonal table selections when selecting items from a StandardSelection
    /// </summary>
    public enum StandardSelectionAdditonalTableSelection
    {
        /// <summary>
        /// Don't add a table as default selection
        /// </summary>
        None,
        /// <summary>
        /// Support single selection of items
        /// </summary>
        SingleSelection,
        /// <summary>
        /// Support mulit selection of items
        /// </summary>
        MultiSelection,
        /// <summary>
        /// Support selection with checkboxes
        /// </summary>
        CheckboxSelection
    }

    /// <summary>
    /// IDs of the StandardSelection controls
    /// </summary>
    public enum StandardSelectionControl
    {
        /// <summary>
        /// Name of the default main tree
        /// </summary>
        Default,
        /// <summary>
        /// The Ok button
        /// </summary>
        OkButton,
        /// <summary>
        /// The Cancel button
        /// </summary>
        CancelButton,
        /// <summary>
        /// The help button
        /// </summary>
        HelpButton,
    }
}
