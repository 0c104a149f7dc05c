/*
 * Collects the identifiers used on the direct-start COM link: standard COM interface IDs, class
 * and ProgID strings, notification and command function ids, short status codes, component id
 * strings and integer data ids for the client's getters and setters. The launcher uses
 * ServerClosed to recognise a closing server, CloseServer to close one, Undefined to seed
 * psDefined and ApplicationProfile to store the profile on the client. Values repeat across
 * groups, so a number has a meaning only together with the call that carries it.
 */
namespace Torderel.Irw.Kernel.SimpleDirectStart
{
    #region using
    #endregion

    /// <summary>
    /// Client-/Server IDs von DirectStart-Funktionen/-Daten/-Defines
    /// </summary>
    public static class ProgramLinkConstants
    {
        #region Constants
        /// <summary>
        /// These are the standard COM interface IDs of IClassFactory, IDispatch and IUnknown,
        /// written without braces, a form the Guid constructor accepts.
        /// </summary>
        public const string ClassFactoryInterfaceId = "00000001-0000-0000-C000-000000000046";
        public const string ClassifierRotClsId = "B107210A-66ED-40e5-83D8-61DFFD279B76";
        public const string DispatchInterfaceId = "00020400-0000-0000-C000-000000000046";
        public const string UnknownInterfaceId = "00000000-0000-0000-C000-000000000046";

        /// <summary>
        /// As const strings these can be used in attribute arguments such as GuidAttribute, which
        /// accept only constants.
        /// </summary>
        public const string ProgramLinkClassFactoryClsId = "AF4CEE8D-D994-405d-B3A6-38C843437B90";
        public const string ProgramLinkClientClsId = "C07DE864-A06E-4396-B88E-85936D8796BA";
        public const string ProgramLinkServerClsId = "543AC18B-8AEC-43c3-B52A-68277B9919EE";
        public const string ProgramLinkServerProgId = "Torderel.Irw.Kernel.DirectStartServer";

        /// <summary>
        /// Notification function ids. Several values reappear in other groups: 101 and 102 are also
        /// SwitchTo and DoAction, and 51 is also DataSource. Without context they can't be told
        /// apart. C# const values are fixed into referencing code when that code is built, so
        /// changing one requires rebuilding those callers.
        /// </summary>
        public const int ServerChangedContext = 101;
        public const int ServerClosed = 1;
        public const int ServerClosedContext = 102;
        public const int ServerFinished = 100;
        public const int ServerMinimized = 2;
        public const int ServerSaved = 501;
        public const int ShowProgramList = 51;

        /// <summary>
        /// Command ids; Disconnect sends CloseServer (91) through CtrlServer.
        /// </summary>
        public const int ClientClosed = 96 ;
        public const int CloseServer = 91;
        public const int CloseServerError = 92;
        public const int DoAction = 102;
        public const int Hide = 94;
        public const int IsIconic = 95;
        public const int Show = 93;
        public const int SwitchTo = 101;

        /// <summary>
        /// Short status values: Defined, Done and Iconic share 1, Undefined and NotIconic share 0,
        /// and NotImplemented is -1, so only the call that returns a value tells which meaning
        /// applies. Launch seeds psDefined with Undefined.
        /// </summary>
        public const short Defined = 1;
        public const short Done = 1;

        public const short Iconic = 1;

        public const short NotIconic = 0;
        public const short NotImplemented = -1;

        public const short Undefined = 0;

        public const string ComponentIdEOComfort = "I0000001";
        public const string ComponentIdEOClassic = "K0000006";
        public const string ComponentIdNetEO     = "K0005000";

        /// <summary>
        /// Data ids 11 to 17, listed by name rather than by value.
        /// </summary>
        public const int Kennung = 11;
        public const int MitarbName = 12;
        public const int MitarbNummer = 13;
        public const int Programs = 16;
        public const int PsID = 17;
        public const int SQLPasswort = 14;
        public const int WisubID = 15;

        // Irw
        public const int SubjectAreaId = 21;
        /// <summary>
        /// Data ids from 21 up to 80 run without gaps. A new id needs a value not already used,
        /// because getters and setters tell fields apart only by this integer.
        /// </summary>
        public const int Veranlagungsjahr = 22;
        public const int Auftragsnummer = 23;
        public const int Auftragsbezeichnung = 24;
        public const int Anlagejahr = 25;          // Auftrag wird noch angelegt
        public const int Auftragskopfart = 26;
        public const int Mandantennummer = 27;
        public const int Mandantenbezeichnung = 28;
        public const int Mandantentyp = 29;
        public const int MandantenId = 30;
        public const int Teilauftragsnummer = 31;
        public const int Auftragsart = 32;
        public const int ZmsdNummer = 33;
        public const int UnternehmensId = 34;
        public const int KostenstellenId = 35;
        public const int NierderlassungsId = 36;
        public const int Paketnummer = 37;
        public const int Beraternummer = 38;
        public const int Basisnummer = 39;
        public const int Veranlagungsmonat = 40;
        public const int Veranlagungstag = 41;
        public const int CommandId = 42;
        public const int QuestionID = 43;
        public const int ClientGuid = 44;
        /// <summary>
        /// Launch stores the application profile on the client under this id (45) through
        /// SetOBBSTR.
        /// </summary>
        public const int ApplicationProfile = 45;
        public const int LfdNumber = 46;
        public const int ClientWindowHandle = 47;
        public const int ServerWindowHandle = 48;
        public const int SddNumbers = 49;
        public const int Question = 50;
        public const int DataSource = 51;
        public const int DateOfDataRetrieval = 52;
        public const int LexinformDocumentNr = 53;
        public const int NukoUserNumber = 54;
        public const int LicenseComponent  = 55;
        public const int DataPath          = 56;
        public const int SubcomponentId    = 57;
        public const int DataPathEnvironmentKey     = 58;
        public const int DataPathKey       = 59;
        public const int Freitext          = 60;
        public const int DataSourceId      = 61;
        public const int Notice            = 62;
        public const int NoOfDataRecords   = 63;
        public const int LexinformInfo     = 64;
        public const int NumzusId          = 65;
        public const int ExecuteAction     = 66;
        public const int WirtschaftsjahrBeg = 67;
        public const int ProgramNumber      = 68;
        public const int ActionId = 69;
        public const int BusinessPartnerId = 70;
        public const int RegisterNumber = 71;
        public const int DataPathGuid = 72;
        public const int ContractGuid = 73;
        public const int TaskGuid = 74;
        public const int PeriodGuid = 75;
        public const int VGSInstanceId = 76;
        public const int VGSActivityId = 77;
        public const int VGSFunctionId = 78;
        public const int ClientDataTypeDescriptor = 79;
        public const int VGSFunctionKey = 80; // BStrArray
        
        // Irw
        public const int DataPathKrw = 404;
        public const int AktRechnungslegungszweck = 411;
        public const int AktBereichsId = 412;

        #endregion
    }
}
