namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Checks a password; call StartKrPwdPasswortChecker before asking IsPasswortValid.
    /// </summary>
    public interface IKrPwdPasswortCheckerWorkItem
    {
        /// <summary>
        /// Startet den Vorgang.
        /// </summary>
        void StartKrPwdPasswortChecker();

        /// <summary>
        /// Fragt ab, ob das eingegebene Passwort gültig ist.
        /// </summary>
        bool IsPasswortValid();
    }
}
