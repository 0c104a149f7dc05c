using System;
using Torderel.Framework.EventModel;

namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// How the search bar of a list searches.
    /// </summary>
    public enum SearchBehavior
    {
        /// <summary>One text, looked for in the search columns.</summary>
        Simple,

        /// <summary>Conditions on several columns.</summary>
        Complex,
    }

    /// <summary>
    /// The search bar of a grid: the text typed, the columns searched and how.
    /// </summary>
    public interface IGridSearchSmartPart
    {
        /// <summary>Raised when the text of the simple search changes; the data is the new text.</summary>
        event EventHandler<DataEventArgs<string>> SimpleSearchTextChanged;

        /// <summary>Gets the text typed (the prompt while nothing is typed).</summary>
        string SearchText { get; }

        /// <summary>Gets the prompt shown while nothing is typed.</summary>
        string Prompt { get; }

        /// <summary>Gets or sets how the bar searches.</summary>
        SearchBehavior SearchBehavior { get; set; }

        /// <summary>Gets the keys of the columns searched.</summary>
        string[] GetSearchColumnKeys();
    }
}
