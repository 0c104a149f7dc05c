namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using Torderel.Framework.PresentationModel.Workspaces; 

    /// <summary>
    /// Enum with possible controls to display the item information.
    /// </summary>
    public enum UniNavDisplayControl 
    { 
        /// <summary> No control is specified. </summary>
        None, 
        /// <summary> Shows the item information in a textbox. </summary>
        TextBox, 
        /// <summary> Shows the item information in a combobox. </summary>
        ComboBox 
    }

    /// <summary> The interface to communicate with the ContextLink explorer. </summary>
    public interface IUniversalNavigatorWorkItem
    {
        /// <summary> Start the UniversalNavigator with the given workspace (that is a dynamic workspace)
        /// and given parameters (list etc.). </summary>
        void Run( IWorkspace workspace, UniversalNavigatorParams param );

        /// <summary> The list that will be displayed by the Universal Navigator </summary>
        IList ItemList { get; set; }

        /// <summary> Navigate to the specified element in the ItemList (if that exists). </summary>
        bool NavigateTo(Object obj);

        /// <summary> The object that is currently shown by the Universal Navigator </summary>
        Object SelectedItem { get; }

        /// <summary> Navigate to the next element of the ItemList and display that (if it exists). </summary>
        bool NavigateToNext();

        /// <summary> Navigate to the previous element of the ItemList and display that (if it exists). </summary>
        bool NavigateToPrev();

        /// <summary> Occurs when the item is changed after the Navigating event. </summary>        
        event EventHandler<UniNavigatedEventArgs> Navigated;
        
        /// <summary> Occurs before changing to an item, the index can be canceled. </summary>
        event EventHandler<UniNavigatingCancelEventArgs> Navigating;

        /// <summary> Set the Selected item to null and reset visualization. </summary>
        void ClearSelection();

    }
}
