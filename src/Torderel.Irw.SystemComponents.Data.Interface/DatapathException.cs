using System;
using System.Runtime.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// The database of a data path cannot be used (invalid path or database).
    /// </summary>
    [Serializable]
    public class DatapathException : IrwException
    {
        /// <summary>Initializes the exception with its text.</summary>
        public DatapathException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a deserialized exception.</summary>
        protected DatapathException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The database of a data path is newer than the program.
    /// </summary>
    [Serializable]
    public class DatapathTooNewException : DatapathException
    {
        /// <summary>Initializes the exception with its text.</summary>
        public DatapathTooNewException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a deserialized exception.</summary>
        protected DatapathTooNewException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// No transformation leads from the version of the database to the program's version.
    /// </summary>
    [Serializable]
    public class MigrationPathException : DatapathException
    {
        /// <summary>Initializes the exception with its text.</summary>
        public MigrationPathException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a deserialized exception.</summary>
        protected MigrationPathException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The transformation of the database failed or may not run.
    /// </summary>
    [Serializable]
    public class DimitraTrafoException : DatapathException
    {
        /// <summary>Initializes the exception with its text.</summary>
        public DimitraTrafoException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a deserialized exception.</summary>
        protected DimitraTrafoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
