using System;

namespace Torderel.Framework.Dataelements
{
    /// <summary>
    /// A value that a data element carries under a path (e.g. "defaultformat/eingabeformat").
    /// </summary>
    public interface IExtensionNode
    {
        /// <summary>The value.</summary>
        string Content { get; }
    }

    /// <summary>
    /// The standard extension node.
    /// </summary>
    [Serializable]
    public class ExtensionNode : IExtensionNode
    {
        /// <summary>Initializes the node.</summary>
        public ExtensionNode(string content)
        {
            Content = content;
        }

        /// <inheritdoc/>
        public string Content { get; private set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Content;
        }
    }
}
