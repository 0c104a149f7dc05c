namespace Torderel.Irw.SystemComponents.Reports.Interface
{
    ///<summary>Charakteristisiert die Ausgabeform eines Reports</summary>
    public enum AusgabeTyp
    {
        ///<summary>Fibu-Print mit Ausgabe in RZ</summary>
        Ausgeben_RZ_Fibu,
        ///<summary>Anlag-Print mit Ausgabe in RZ</summary>
        Ausgeben_RZ_Anlag
	        , Ausgeben_RZ_JA
	        , Ausgeben_RZ_Kost
	        , Ausgeben_RZ_Archiv
	        , Ausgeben_RZ_OnlineFibu
            ,Ausgeben_RZ_OnlineKost
    }
}
