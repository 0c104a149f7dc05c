/*
 * Defines the string identifiers for the program's actions: user workflow steps, user data views,
 * evaluation views, panel toggles, settings, diagnostics and help entries. Each is an internal
 * const string, so its value is compiled into every caller within the assembly. Most identifiers
 * share the "Torderel.Irw.RWTelemodulPro." prefix. The rest use short "Others.", "Help." or
 * "Edit." groups, or the "Torderel.Irw.View." prefix.
 */
namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares
{
    /// <summary>
    /// internal constants
    /// </summary>
    internal static class ActionConstants
    {
        //User
        /// <summary>
        /// Ansicht wechseln
        /// </summary>
        internal const string Welcome = "Torderel.Irw.RWTelemodulPro.User.Welcome";

        /// <summary>
        /// These actions sit in the User group alongside Welcome.
        /// </summary>
        internal const string Login = "Torderel.Irw.RWTelemodulPro.User.Login";
        internal const string Logout = "Torderel.Irw.RWTelemodulPro.User.Logout";
        internal const string Order = "Torderel.Irw.RWTelemodulPro.User.Order";
        internal const string NewUser = "Torderel.Irw.RWTelemodulPro.User.NewUser";
        internal const string MyOrders = "Torderel.Irw.RWTelemodulPro.User.MyOrders";
        /// <summary>
        /// UserData group, for the login, bank and address data views.
        /// </summary>
        internal const string LoginData = "Torderel.Irw.RWTelemodulPro.UserData.LoginData";
        internal const string BankData = "Torderel.Irw.RWTelemodulPro.UserData.BankData";
        internal const string AdressData = "Torderel.Irw.RWTelemodulPro.UserData.AdressData";
        /// <summary>
        /// Auswertungen group, for the overviews of all users, products and orders.
        /// </summary>
        internal const string AllUsers = "Torderel.Irw.RWTelemodulPro.Auswertungen.AllUsers";
        internal const string AllProducts = "Torderel.Irw.RWTelemodulPro.Auswertungen.AllProducts";
        internal const string AllOrders = "Torderel.Irw.RWTelemodulPro.Auswertungen.AllOrders";

        /// <summary>
        /// Panel identifiers sit directly under the product prefix, with no group segment.
        /// </summary>
        internal const string PanelBenutzer = "Torderel.Irw.RWTelemodulPro.PanelBenutzer";
        internal const string PanelStammdaten = "Torderel.Irw.RWTelemodulPro.PanelStammdaten";
        internal const string PanelAuswertungen = "Torderel.Irw.RWTelemodulPro.PanelAuswertungen";
        /// <summary>
        /// This identifier uses the View prefix instead of the product prefix, so it follows a
        /// different naming scheme than the three panels above.
        /// </summary>
        internal const string UeberblickPanel = "Torderel.Irw.View.ShowOrHideOverviewPanel";
        /// <summary>
        /// These identifiers carry no product prefix, only a short group name.
        /// </summary>
        internal const string IndividualSettings = "Others.IndividualSettings";
        internal const string ProgramSettings = "Others.ProgramSettings";
        internal const string EricInfo = "Help.EricInfo";
        /// <summary>
        /// Further actions in the User group.
        /// </summary>
        internal const string Open = "Torderel.Irw.RWTelemodulPro.User.Open";
        internal const string Check = "Torderel.Irw.RWTelemodulPro.User.Check";
        internal const string Transfer = "Torderel.Irw.RWTelemodulPro.User.Transfer";
        internal const string Preview = "Torderel.Irw.RWTelemodulPro.User.Preview";
        /// <summary>
        /// The German member names map to the English id segments Crypt and DeCrypt, so a search
        /// for the id text will not find the member name.
        /// </summary>
        internal const string Verschluesseln = "Torderel.Irw.RWTelemodulPro.User.Crypt";
        internal const string Entschluesseln = "Torderel.Irw.RWTelemodulPro.User.DeCrypt";
        internal const string Reset = "Torderel.Irw.RWTelemodulPro.User.Reset";
        internal const string Import = "Torderel.Irw.RWTelemodulPro.User.Import";
        internal const string Export = "Torderel.Irw.RWTelemodulPro.User.Export";
        internal const string Delete = "Torderel.Irw.RWTelemodulPro.User.Delete";
        internal const string RePrint = "Torderel.Irw.RWTelemodulPro.User.RePrint";
        /// <summary>
        /// Edit group. The id for Mandantennummer ends in Kundeninfo, not in its member name.
        /// </summary>
        internal const string Steuernummer = "Edit.Steuernummer";
        internal const string Mandantennummer = "Edit.Kundeninfo";
        /// <summary>
        /// Others group: update check, data access test, internet and ELSTER server reachability,
        /// and log views.
        /// </summary>
        internal const string CheckForUpdate = "Others.CheckForUpdate";
        internal const string DataAccessTest = "Others.DataAccessTest";
        internal const string CheckForInternet = "Others.CheckForInternet";
        internal const string CheckForELSTERServer = "Others.CheckForELSTERServer";
        internal const string ShowLogData = "Others.ShowLogData";
        internal const string ShowProgrammLogData = "Others.ShowProgrammLogData";
        /// <summary>
        /// Help group. Aktuelles maps to NewsOnline and Impressum maps to LegalNotice.
        /// </summary>
        internal const string Lexinform = "Help.Lexinform";
        internal const string Aktuelles = "Help.NewsOnline";
        internal const string Impressum = "Help.LegalNotice";
    }
}
