using System;

using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.Reports.Interface;



namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
  /// <summary>
  /// One reusable RDL text block. WJ, GuidBaustein and Herkunft have no setter, so a block's
  /// identity is fixed. Content is kept per language ID and, within a language, addressed by three
  /// group numbers. GetRdl, SetRdl, CreateNew and IsValidRdl all take this same key.
  /// </summary>
  public interface IRdlBaustein
  {
    #region Properties [const]

    /// <summary>
    /// WJ-Versions-Nr
    /// </summary>
    int WJ { get; }

    /// <summary>
    /// eindeutige ID des Bausteins
    /// </summary>
    Guid GuidBaustein { get; }

    /// <summary>
    /// (S)ystem, (K)anzlei, (V)erband
    /// </summary>
    char Herkunft { get; }

    /// <summary>
    /// interner Name
    /// </summary>
    string NameIntern { get; set; }

    /// <summary>
    /// Anwendungsbezeichnung
    /// </summary>
    string NameOfl { get; set; }

    /// <summary>
    /// erste Kategorie
    /// </summary>
    string Kategorie1 { get; set; }

    /// <summary>
    /// zweite Kategorie
    /// </summary>
    string Kategorie2 { get; set; }

    /// <summary>
    /// dritte Kategorie
    /// </summary>
    string Kategorie3 { get; set; }

    /// <summary>
    /// Context, für welchen dieser Baustein gelesen wurde
    /// </summary>
    IContext Context { get; set; }

    /// <summary>
    /// Öffnet den/die Baustein(e) zun Lesen, Schreiben muss mittels WriteBaustein gemacht werden
    /// </summary>
    bool ReadOnly { get; }

    /// <summary>
    /// Is true, if the bausteine can be hit up, to all wjs
    /// </summary>
    bool WJUnabhaengig { get; }
    #endregion



    #region Methods [public][const]
    /// <summary>
    /// gibt RDL für einen Baustein und eine Sprache zurück
    /// </summary>
    /// <param name="strSprache">4-stellige Sprach-ID, Bsp.: deDe</param>
    /// <param name="iGruppe1">erste (Haupt)-Gruppe</param>
    /// <param name="iGruppe2">zweite (Gruppe innerhalb der 1. Gruppe)</param>
    /// <param name="iGruppe3">dritte (Backup)-Gruppe</param>
    string GetRdl(string strSprache, int iGruppe1, int iGruppe2, int iGruppe3);

    /// <summary>
    /// Change and creation data exist per language, so each of these four getters needs the
    /// language ID.
    /// </summary>
    DateTime GetGeaendertAm(string strSprache);

    string GetGeaendertVon(string strSprache);

    DateTime GetAngelegtAm(string strSprache);

    string GetAngelegtVon(string strSprache);

    /// <summary>
    /// setzt in DOM das RDL in den angegebenen Bereichen ein
    /// </summary>
    /// <param name="strSprache">4-stellige Sprach-ID, Bsp.: deDe</param>
    /// <param name="iGruppe1">erste (Haupt)-Gruppe</param>
    /// <param name="iGruppe2">zweite (Gruppe innerhalb der 1. Gruppe)</param>
    /// <param name="iGruppe3">dritte (Backup)-Gruppe</param>
    /// <param name="strRdl">zu ersetzendes RDL</param>
    void SetRdl(string strSprache, int iGruppe1, int iGruppe2, int iGruppe3, string strRdl);



    /// <summary>
    /// Für gegebene Sprache prüfen, ob das StickBaustein überhaupt existiert
    /// </summary>
    /// <param name="strSprache">Zu prüfende Sprache(Id)</param>
    bool Exist(string strSprache);


    /// <summary>
    /// Neuanlage eines StickBaustein
    /// </summary>
    /// <param name="strSprache">Neuanlagesprache</param>
    /// <param name="iGruppe1">Gruppe1(Hauptschlüssel)</param>
    /// <param name="iGruppe2">Gruppe2(Hauptschlüssel)</param>
    /// <param name="iGruppe3">Gruppe3(Hauptschlüssel)</param>
    /// <param name="strRdl">Zu speichernder Inhalt</param>
    void CreateNew(string strSprache, int iGruppe1, int iGruppe2, int iGruppe3, string strRdl);

    /// <summary>
    /// Beschreibung des Bausteines
    /// </summary>
    string Beschreibung { get; set; }

    /// <summary>
    /// Anwendung has no setter, unlike the names, categories and Beschreibung.
    /// </summary>
    String Anwendung { get; }

    /// <summary>
    /// Takes the same four-part key as GetRdl.
    /// </summary>
    bool IsValidRdl(string strSprache, int iGruppe1, int iGruppe2, int iGruppe3);

    /// <summary>
    /// Löscht den RDLBlock zur angegebenen Sprache
    /// </summary>
    void Delete(string strSprache);

    int Count { get; }

    IReportBausteineList ListeAlleGelesenen { get; }
    #endregion

    #region Properties Auto-Modus [public]

    /// <summary>
    /// Sprach-Id für automatisch gelesene Variante
    /// </summary>
    string AutoSprachId { get; set; }

    /// <summary>
    /// Variable für automatisch gelesene Variante
    /// </summary>
    string AutoRdl { get; set; }

    /// <summary>
    /// gibt es die gewünschte Sprach-Variante 
    /// </summary>
    bool AutoRdlExist { get; }

    /// <summary>
    /// Aenderungsdatum für automatisch gelesene Variante
    /// </summary>
    DateTime AutoGeaendertAm { get; }

    /// <summary>
    /// letzter Benutzer, der den Block verändert hat
    /// </summary>
    string AutoGeaendertVon { get; }

    /// <summary>
    /// Erstellungsdatum
    /// </summary>
    DateTime AutoAngelegtAm { get; }

    /// <summary>
    /// letzter Benutzer, der den Block angelegt hat
    /// </summary>
    string AutoAngelegtVon { get; }


    /// <summary>
    /// Gibt die verwendeten RdlBausteinServiceParameter zurück. !!! Änderungen haben KEINEN Einfluss auf das Verhalten des Bausteins !!!
    /// </summary>
    RdlBausteinServiceParam ParamBaustein { get; }
    #endregion
  }
}
