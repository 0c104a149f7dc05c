using System;
using System.Runtime.Serialization;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A work item was run without the key of the workspace it is to show its smart parts in.
    /// </summary>
    [Serializable]
    public class DefaultWorkspaceKeyEmptyException : IrwException
    {
        /// <summary>The key is missing in the named method.</summary>
        /// <param name="method">The method that needed the key.</param>
        public DefaultWorkspaceKeyEmptyException(string method)
            : base("DefaultWorkspaceKey is empty in " + method)
        {
        }

        /// <summary>Deserializes the error.</summary>
        protected DefaultWorkspaceKeyEmptyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The workspace named by a work item's default workspace key does not exist.
    /// </summary>
    [Serializable]
    public class DefaultWorkspaceKeyNotExistsException : IrwException
    {
        /// <summary>The workspace does not exist.</summary>
        public DefaultWorkspaceKeyNotExistsException()
            : base("The workspace of DefaultWorkspaceKey does not exist")
        {
        }

        /// <summary>Deserializes the error.</summary>
        protected DefaultWorkspaceKeyNotExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
