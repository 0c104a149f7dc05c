namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// An XML document that the settings' XmlSerializer writes as it stands (its root element
    /// inside the element of the property), so serialized filters are stored in the settings.
    /// </summary>
    [Serializable]
    public class SerializableXmlDocument : IXmlSerializable
    {
        /// <summary>
        /// Initializes a new instance holding an empty document.
        /// </summary>
        public SerializableXmlDocument()
            : this(new XmlDocument())
        {
        }

        /// <summary>
        /// Initializes a new instance holding the given document.
        /// </summary>
        public SerializableXmlDocument(XmlDocument document)
        {
            this.Value = document;
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        public XmlDocument Value { get; private set; }

        /// <summary>
        /// Wraps a document; null stays null.
        /// </summary>
        public static explicit operator SerializableXmlDocument(XmlDocument document)
        {
            return document == null ? null : new SerializableXmlDocument(document);
        }

        /// <summary>
        /// No schema is given.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the document from the element's first child element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            this.Value = new XmlDocument();
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.Read();
            reader.MoveToContent();
            if (reader.NodeType == XmlNodeType.Element)
            {
                this.Value.Load(reader.ReadSubtree());
                reader.Read();
            }

            reader.MoveToContent();
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the document's root element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (this.Value != null && this.Value.DocumentElement != null)
            {
                this.Value.DocumentElement.WriteTo(writer);
            }
        }
    }
}
