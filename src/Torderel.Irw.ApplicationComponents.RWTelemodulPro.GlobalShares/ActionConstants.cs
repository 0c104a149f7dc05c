/*
 * Collects the action keys that the entry-point work item binds through its ActionTarget and
 * ActionStatus attributes and passes to the launcher as the triggering action. Two naming styles
 * coexist. Some keys are fully qualified strings under the application's User, UserData,
 * Auswertungen and Panel prefixes. Others are short menu-path strings under Others, Help or Edit.
 * All values are distinct, so no two constants name the same action.
 */
namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares
{
    /// <summary>
    /// A list of action keys.
    /// </summary>
    internal static class ActionConstants
    {
        /// <summary>
        /// Besides naming the welcome action, this key is what the entry point looks for in a
        /// started child's ActionKey before it checks the file commands against locks.
        /// </summary>
        internal const string Welcome = "Torderel.Irw.RWTelemodulPro.User.Welcome";
        /// <summary>
        /// Login through MyOrders, together with the three UserData keys, only reach placeholder
        /// handlers in the entry point that show the not-implemented message.
        /// </summary>
        internal const string Login = "Torderel.Irw.RWTelemodulPro.User.Login";
        internal const string Logout = "Torderel.Irw.RWTelemodulPro.User.Logout";
        internal const string Order = "Torderel.Irw.RWTelemodulPro.User.Order";
        internal const string NewUser = "Torderel.Irw.RWTelemodulPro.User.NewUser";
        internal const string MyOrders = "Torderel.Irw.RWTelemodulPro.User.MyOrders";
        /// <summary>
        /// These keys use their own UserData prefix, although the entry point handles them in the
        /// same region as the User ones.
        /// </summary>
        internal const string LoginData = "Torderel.Irw.RWTelemodulPro.UserData.LoginData";
        internal const string BankData = "Torderel.Irw.RWTelemodulPro.UserData.BankData";
        internal const string AdressData = "Torderel.Irw.RWTelemodulPro.UserData.AdressData";

        /// <summary>
        /// Only AllUsers among these three launches a use case in the entry point; AllProducts and
        /// AllOrders show the not-implemented message.
        /// </summary>
        internal const string AllUsers = "Torderel.Irw.RWTelemodulPro.Auswertungen.AllUsers";
        internal const string AllProducts = "Torderel.Irw.RWTelemodulPro.Auswertungen.AllProducts";
        internal const string AllOrders = "Torderel.Irw.RWTelemodulPro.Auswertungen.AllOrders";


        /// <summary>
        /// Benutzer
        /// </summary>
        internal const string PanelBenutzer = "Torderel.Irw.RWTelemodulPro.PanelBenutzer";

        /// <summary>
        /// Stammdaten
        /// </summary>
        internal const string PanelStammdaten = "Torderel.Irw.RWTelemodulPro.PanelStammdaten";

        /// <summary>
        /// Auswertungen
        /// </summary>
        internal const string PanelAuswertungen = "Torderel.Irw.RWTelemodulPro.PanelAuswertungen";

        /// <summary>
        /// Ueberblick-Panel ein- bzw. ausblenden
        /// </summary>
        internal const string UeberblickPanel = "Torderel.Irw.View.ShowOrHideOverviewPanel";

        /// <summary>
        /// Others.IndividualSettings
        /// </summary>
        internal const string IndividualSettings = "Others.IndividualSettings";

        /// <summary>
        /// Others.ProgramSettings
        /// </summary>
        internal const string ProgramSettings = "Others.ProgramSettings";

        /// <summary>
        /// Help.EricInfo
        /// </summary>
        internal const string EricInfo = "Help.EricInfo";

        /// <summary>
        /// Open shares the User prefix but is one of the six file commands whose enablement depends
        /// on a started welcome use case. Its handler starts the selection use case.
        /// </summary>
        internal const string Open = "Torderel.Irw.RWTelemodulPro.User.Open";

        /// <summary>
        /// Datensatz Prüfen 
        /// </summary>
        internal const string Check = "Torderel.Irw.RWTelemodulPro.User.Check";

        /// <summary>
        /// Transfer is another of those six file commands.
        /// </summary>
        internal const string Transfer = "Torderel.Irw.RWTelemodulPro.User.Transfer";

        /// <summary>
        /// Vorschau 
        /// </summary>
        internal const string Preview = "Torderel.Irw.RWTelemodulPro.User.Preview";

        /// <summary>
        /// The constant name and the key suffix differ here (Crypt for this one and DeCrypt for the
        /// next), so search by the string when tracing where these keys are used.
        /// </summary>
        internal const string Verschluesseln = "Torderel.Irw.RWTelemodulPro.User.Crypt";

        internal const string Entschluesseln = "Torderel.Irw.RWTelemodulPro.User.DeCrypt";

        internal const string Reset = "Torderel.Irw.RWTelemodulPro.User.Reset";

        /// <summary>
        /// Import bzw. Rücckdatenimport
        /// </summary>
        internal const string Import = "Torderel.Irw.RWTelemodulPro.User.Import";

        /// <summary>
        /// Export bzw. CVS Export
        /// </summary>
        internal const string Export = "Torderel.Irw.RWTelemodulPro.User.Export";

        internal const string Delete = "Torderel.Irw.RWTelemodulPro.User.Delete";

        /// <summary>
        /// Nachdruck
        /// </summary>
        internal const string RePrint = "Torderel.Irw.RWTelemodulPro.User.RePrint";

        /// <summary>
        /// Bearbeiten.Steuernummer
        /// </summary>
        internal const string Steuernummer = "Edit.Steuernummer";

        /// <summary>
        /// Bearbeiten.Mandantennummer
        /// </summary>
        internal const string Mandantennummer = "Edit.Kundeninfo";

        /// <summary>
        /// Others.CheckForUpdate
        /// </summary>
        internal const string CheckForUpdate = "Others.CheckForUpdate";

        /// <summary>
        /// Others.DataAccessTest
        /// </summary>
        internal const string DataAccessTest = "Others.DataAccessTest";

        /// <summary>
        /// Others.CheckForInternet
        /// </summary>
        internal const string CheckForInternet = "Others.CheckForInternet";

        /// <summary>
        /// Others.CheckForELSTERServer
        /// </summary>
        internal const string CheckForELSTERServer = "Others.CheckForELSTERServer";

        /// <summary>
        /// Others.ShowLogData
        /// </summary>
        internal const string ShowLogData = "Others.ShowLogData";

        /// <summary>
        /// Others.ShowProgrammLogData
        /// </summary>
        internal const string ShowProgrammLogData = "Others.ShowProgrammLogData";

        /// <summary>
        /// Help.Lexinform
        /// </summary>
        internal const string Lexinform = "Help.Lexinform";

        /// <summary>
        /// Help.NewsOnline
        /// </summary>
        internal const string Aktuelles = "Help.NewsOnline";

        /// <summary>
        /// Help.LegalNotice
        /// </summary>
        internal const string Impressum = "Help.LegalNotice";
    }
}
