namespace Torderel.DocumentOutputContainer
{
    /// <summary>
    /// How a document item holds its document.
    /// </summary>
    public enum DocumentType
    {
        /// <summary>
        /// The document is a file, given by its full name.
        /// </summary>
        Filename
    }

    /// <summary>
    /// The output basket service: hands out the document containers by their id (e.g.
    /// "Torderel.DocumentOutputContainer.LastUsedDocumentContainer").
    /// </summary>
    public interface IDocumentContainerManager
    {
        /// <summary>
        /// Gets the container with the given id.
        /// </summary>
        IDocumentContainer GetDocumentContainer(string containerId);

        /// <summary>
        /// Marks the container with the given object id as the last used one.
        /// </summary>
        void SetLastUsedDocumentContainer(string objectId);
    }

    /// <summary>
    /// A container of output documents.
    /// </summary>
    public interface IDocumentContainer
    {
        /// <summary>
        /// The id of the container object.
        /// </summary>
        string ObjectId { get; }

        /// <summary>
        /// Creates a new, not yet added document item with the given name.
        /// </summary>
        IDocumentItem CreateDocumentItem(string name);

        /// <summary>
        /// Adds a document item to the container.
        /// </summary>
        void AddDocumentItem(IDocumentItem item);
    }

    /// <summary>
    /// A document in a container, with its properties.
    /// </summary>
    public interface IDocumentItem
    {
        /// <summary>
        /// Sets the document of the item.
        /// </summary>
        void SetDocument(string document, DocumentType type);

        /// <summary>
        /// Gets the property with the given id (e.g. "Torderel.DocumentOutputContainer.ClientId").
        /// </summary>
        IDocumentItemProperty GetDocumentItemProperty(string propertyId);
    }

    /// <summary>
    /// A property of a document item.
    /// </summary>
    public interface IDocumentItemProperty
    {
        /// <summary>
        /// The value of the property.
        /// </summary>
        object Value { get; set; }
    }
}
