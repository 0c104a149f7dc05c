namespace Torderel.DocumentOutputContainer
{
    using System.Collections.Generic;

    /// <summary>
    /// The view in which the user picks the container that takes the output documents
    /// (smart part "Torderel.DocumentOutputContainer.DocumentContainerSelectionView").
    /// </summary>
    public interface IDocumentContainerSelectionView
    {
        /// <summary>
        /// Whether empty pages are offered.
        /// </summary>
        bool ShowEmptyPages { get; set; }

        /// <summary>
        /// Whether joining the documents into one is offered.
        /// </summary>
        bool ShowJoin { get; set; }

        /// <summary>
        /// The number of documents to be stored.
        /// </summary>
        int Documents { get; set; }

        /// <summary>
        /// The selectable containers and their choices; read back after <see cref="Process"/>.
        /// </summary>
        IList<IDocumentContainerSelectionData> DocumentContainerSelectionDataList { get; set; }

        /// <summary>
        /// Creates an empty selection entry.
        /// </summary>
        IDocumentContainerSelectionData CreateDocumentContainerSelectionData();

        /// <summary>
        /// Creates the description of a document file to be stored.
        /// </summary>
        IDocumentInfo CreateDocumentInfo(string name, string fileName);

        /// <summary>
        /// Stores the documents in the selected containers.
        /// </summary>
        void Process(IList<IDocumentInfo> documents);
    }

    /// <summary>
    /// One selectable container and whether it is opened after storing.
    /// </summary>
    public interface IDocumentContainerSelectionData
    {
        /// <summary>
        /// The id of the container.
        /// </summary>
        string DocumentContainerId { get; set; }

        /// <summary>
        /// Whether the container is opened after the documents were stored.
        /// </summary>
        bool OpenDocumentContainer { get; set; }
    }

    /// <summary>
    /// A document file to be stored, with its properties.
    /// </summary>
    public interface IDocumentInfo
    {
        /// <summary>
        /// Adds a property to the document item that is created for the file.
        /// </summary>
        void AddDocumentItemProperty(string propertyId, string name, object value, bool visible);
    }
}
