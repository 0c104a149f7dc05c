namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// This enumeration handles the user roles.
    /// </summary>
    public enum Role
    {
        /// <summary>
        /// Standardanwender.
        /// </summary>
        User = 0,
        /// <summary>
        /// Administrator.
        /// </summary>
        Administrator = 1,
    }
}
