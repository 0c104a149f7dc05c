namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// What getting a message object does when the message id is unknown.
    /// </summary>
    public enum MessageNotFoundBehaviour
    {
        /// <summary>Returns null.</summary>
        ReturnNull,

        /// <summary>Returns a message object with a default text.</summary>
        DefaultValue,

        /// <summary>Returns an empty message object.</summary>
        ReturnDefaultObject,

        /// <summary>Returns an error message that names the unknown id.</summary>
        DefaultErrorMessage,

        /// <summary>Throws an exception.</summary>
        Throw,

        /// <summary>Throws a not-found exception.</summary>
        NotFoundException
    }
}
