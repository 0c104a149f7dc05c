namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// This enumeration handles the KeyIdentifier types.
    /// </summary>
    public enum KeyIdentifierType
    {
        /// <summary>
        /// Na!
        /// </summary>
        None = 0,
        /// <summary>
        /// The KeyIdentifier is a WorkItemActionKey.
        /// </summary>
        Action = 1,
        /// <summary>
        /// The KeyIdentifier is a WorkItemKey.
        /// </summary>
        WorkItem = 2,
        /// <summary>
        /// The KeyIdentifier is potential a WorkItemActionKey or a WorkItemKey.
        /// </summary>
        Unspecific = 3,
    }
}
