namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// The password check of the password dialog (<c>KrPwdPasswortCheckerView</c>) and its work item. The
    /// secret that a valid password is checked against is not in the sources, and none is made for it: the
    /// check stays in force and refuses every password.
    /// </summary>
    public static class KrPwdPasswortCheck
    {
        /// <summary>
        /// Tells whether <paramref name="password"/> is valid; false for every password, as no secret exists.
        /// </summary>
        /// <param name="password">The password entered.</param>
        /// <returns>Always false.</returns>
        public static bool PasswordValid(string password)
        {
            return false;
        }
    }
}
