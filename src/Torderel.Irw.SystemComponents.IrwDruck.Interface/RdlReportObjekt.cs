namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Globalization;
  using System.Linq;
  using Torderel.Framework.Diagnostics;
  using Torderel.Irw.Kernel;
  using Torderel.Irw.SystemComponents.Data.Interface;
  using Torderel.Irw.SystemComponents.Reports.Interface;
  using Torderel.Irw.SystemComponents.Reports.Kernel;

  /// <summary>
  /// Mehrsprachiges RDL-Dokument. Lädt / speichert die einzelenen Sprachversionen
  /// in der DB ( je eine pro Zeile ). 
  /// </summary>
  public class RdlReportObjekt
  {
    #region Datenmember

    #endregion


    #region  Öffentliche Members

    /// <summary>
    /// Kontext
    /// </summary>
    /// <value>Kontext</value>
    public IContext Context { get; private set; }



    /// <summary>
    /// Liefert, ob das Objekt nur gelesen werden kann, also nur einmal aus der DB geladen wurde (True) oder nicht (False).
    /// </summary>
    /// <value>Kann nur gelesen werden?</value>
    /// <remarks>
    /// Wenn das RdlReportObjekt aus der DB geladen wurde stammt es aus dem Cache und kann nur gelesen werden. 
    /// Einen Master benutzt nur drucken - keine Änderungen
    /// </remarks>
    public bool IsReadOnly { get; private set; }


    /// <summary>
    /// Liefert, ob das Objekt geändert wurde.
    /// </summary>
    private bool IsModified { get; set; }


    /// <summary>
    /// Liefert die Liste der geöffneten Reports. 
    /// </summary>
    /// <remarks>
    /// Dient der globalen Speicherverwaltung. Wird ein Report wieder geschlossen - dann hier auch entfernen.
    /// Es sind immer alle Report geöffnet, die hier gelistet werden
    /// </remarks>
    public Torderel.Irw.SystemComponents.Reports.Interface.IReportObjekteList ListeAlleGelesenen { get; private set; }




    /// <summary>
    /// Interner variabler Key
    /// </summary>
    /// <remarks>
    /// Wird verwendet, wenn von Aussen ein MultiKey kommt, um die
    /// Sortierung in der Liste nicht zu stören. Es wird automatisch die Referenz des
    /// Master-Master-Keys uebergeben und nicht kopiert. Wenn mal eine Deep-Kopie sinnvoll wird,
    /// dann gleich an den SetGetter packen.
    /// </remarks>

    private RdlReportObjekteSprachKey KeyTmp { get; set; }
    #endregion

    #region interne Members

    /// <summary>
    /// Interne Liste alle Sprachen
    /// </summary>
    private SortedList<RdlReportObjekteSprachKey, IReportObjekte> ListeSprachen { get; set; }


    /// <summary>
    /// Liste aller aktuell gueltigen Sprachen (RDLs zur Bearbeitung/Druck)
    /// </summary>
    private SortedList<RdlReportObjekteSprachKey, int> ListeGueltigRdl { get; set; }


    /// <summary>
    /// Liste aller aktuell gueltigen Sprachen (Bild)
    /// </summary>
    private SortedList<RdlReportObjekteSprachKey, int> ListeGueltigBild { get; set; }


    /// <summary>
    /// Zwischenspeicher der Daten aus Master-Master/objekte.dsprache-übergreifend gleiche Daten
    /// </summary>
    internal MasterDaten MasterMetaDaten { get; private set; }
    #endregion
    #region Konstruktor

    /// <summary>
    /// Internal constructor.
    /// </summary>
    /// <param name="oContext">Context.</param>
    /// <param name="oParam">Param.</param>
    /// <param name="fReadOnly">Readonly-Falg.</param>
    /// <param name="fAusDb">AusDb-Flag.</param>
    /// <param name="oListeAlleGelesenen">Optional: Initialer Report, um admin-Informationen zu initialförmig fixieren - 
    /// die drücken - sonst aus DB generieren</param>
    internal RdlReportObjekt(
      IContext oContext,
      RdlReportObjektServiceParam oParam,
      Boolean fReadOnly, Boolean fAusDb,
      IReportObjekteList oListeAlleGelesenen)
    {
      Guard.ArgumentNotNull(oContext, "oContext");
      Guard.ArgumentNotNull(oListeAlleGelesenen, "Guard.ArgumentNotNull");

      #region Stuecke Plausibilisieren
      // An empty list is rejected here because entry 0 is the source of the master metadata.
      if (oListeAlleGelesenen.Count == 0)
        throw new ArgumentException("Liste darf nicht leer sein");
      if (!CheckAnwendugZulaessig(oParam.Anwendung))
        throw new ArgumentException("Ungültige Anwendungsbezeichnung.");
      if (!CheckDokumententypZulaessig(oParam.Dokumententyp))
        throw new ArgumentException("Ungültiger Dokumententypbezeichnung");
      #endregion //Stuecke Plausibilisieren

      this.Context = oContext;
      // KeyTmp always starts as an empty key.
      this.KeyTmp = new RdlReportObjekteSprachKey();
      this.IsReadOnly = fReadOnly;
      ListeAlleGelesenen = oListeAlleGelesenen; //Referenz auf alle


      #region Meta-Daten (Daten, die Sprach und Spachgruppenuebergreifend gleich sind)
      // The metadata shared by all languages and groups is taken from the first loaded entry. The
      // guard on Count == 0 above must therefore run before this line.
      CreateMasterMetaDaten(oListeAlleGelesenen[0]); //jeder, der neue angelegt wird, erzbt Kopie davon
      #endregion // Meta-Daten

      #region  uebertrage Daten in Historie

      this.ListeSprachen = new SortedList<RdlReportObjekteSprachKey, IReportObjekte>();
      //Key anlegen, der  auf diese Liste passt
      foreach (IReportObjekte oTmp in ListeAlleGelesenen)
      {

        // The key is built from the object's language and groups. A duplicate key makes
        // SortedList.Add throw.
        RdlReportObjekteSprachKey Schalter = new RdlReportObjekteSprachKey(oTmp);
        //hier wird referenz auf Object uebergeben - ok.
        ListeSprachen.Add(Schalter, oTmp);
      }
      #endregion //uebertrage Daten in Historie

      // This must run after ListeAlleGelesenen is set, because it reads that list.
      InitStatusGueltigkeitVorhandenerDaten(oParam);

      //uebertrage Daten in Listen (Welche Daten sind bereits geladen?)
      this.IsModified = !fAusDb;
    }


    /// <summary>
    /// Internal constructor.
    /// </summary>
    /// <param name="oContext">Context.</param>
    /// <param name="oParam">Param.</param>
    /// <param name="fReadOnly">Readonly-Flag.</param>
    /// <param name="fAusDb">Ausde-FIag.</param>
    /// <param name="oListeAlleGelesenen">Optional: Initialer Report, um admin-Informationen zu initialförmig fixieren - 
    /// die drücken - sonst aus DB generieren</param>
    /// <param name="oInitReportObjekt">Initialer Report, um admin-Informationen zu initialförmig fixieren - die drücken - sonst aus DB generieren</param>
    internal RdlReportObjekt(
       IContext oContext,
       RdlReportObjektServiceParam oParam,
       Boolean fReadOnly, Boolean fAusDb,
       IReportObjekteList oListeAlleGelesenen,
       IReportObjekte oInitReportObjekt)
    {
      Guard.ArgumentNotNull(oContext, "oContext");
      Guard.ArgumentNotNull(oListeAlleGelesenen, "oListeAlleGelesenen");
      Guard.ArgumentNotNull(oInitReportObjekt, "oInitReportObjekt");
      // This constructor takes at most one already loaded report. Lists with more entries belong
      // to the other constructor.
      Guard.ArgumentMatchesCondition(oListeAlleGelesenen.Count <= 1, "oListeAlleGelesenen (max 1 Report. Sonst anderer Konstruktor)");

      #region Stuecke Plausibilisieren
      // Here the application and the document type are checked on oInitReportObjekt, not on oParam
      // as in the other constructor.
      if (!CheckAnwendugZulaessig(oInitReportObjekt.Anwendung))
        throw new ArgumentException("Ungültige Anwendungsbezeichnung.");
      if (!CheckDokumententypZulaessig(oInitReportObjekt.Dokumententyp))
        throw new ArgumentException("Ungültiger Dokumententypbezeichnung");
      #endregion //Stuecke Plausibilisieren

      this.Context = oContext;
      this.KeyTmp = new RdlReportObjekteSprachKey();
      this.IsReadOnly = fReadOnly;
      ListeAlleGelesenen = oListeAlleGelesenen; //Referenz des Temporaers, etwas kopieren nicht noetig

      #region Meta-Daten (Daten, die Sprach und Spachgruppenuebergreifend gleich sind)

      // The master metadata comes from oInitReportObjekt even when the list holds one entry.
      CreateMasterMetaDaten(oInitReportObjekt);

      #endregion // Meta-Daten

      #region  uebertrage Daten in Historie

      ListeSprachen = new SortedList<RdlReportObjekteSprachKey, IReportObjekte>();

      // With an empty list no variant is registered, and ListeSprachen stays empty. Otherwise only
      // oInitReportObjekt is registered, not the list's own entry.
      if (oListeAlleGelesenen.Count == 0)
      {
        ListeAlleGelesenen.Clear(); // Liste zur Initialisierung der Objektliste

      }
      else
      {
        RdlReportObjekteSprachKey Schalter = new RdlReportObjekteSprachKey(oInitReportObjekt);
        //hier wird referenz auf Object uebergeben - ok.
        ListeSprachen.Add(Schalter, oInitReportObjekt);
      }
      #endregion //uebertrage Daten in Historie

      InitStatusGueltigkeitVorhandenerDaten(oParam);

      //uebertrage Daten in Listen (Welche Daten sind bereits geladen?)
      this.IsModified = !fAusDb;
    }
    #endregion // Konstruktor


    #region private Methoden

    void InitStatusGueltigkeitVorhandenerDaten(RdlReportObjektServiceParam oParam)
    {
      // The capacity is only a hint. The lists are rebuilt from ListeAlleGelesenen, so this call
      // must come after that list has been assigned.
      ListeGueltigBild = new SortedList<RdlReportObjekteSprachKey, int>(ListeAlleGelesenen.Count);
      ListeGueltigRdl = new SortedList<RdlReportObjekteSprachKey, int>(ListeAlleGelesenen.Count);

      // If neither thumbnail nor layout data were requested, both validity lists stay empty.
      // IsValidRdl and IsValidBild then return false for every loaded variant until it is set
      // again.
      if (!(oParam.MitBildDaten || oParam.MitRdlDaten))
        return;

      //durchlaufe die Historie der Sprachen
      foreach (IReportObjekte oTmp in ListeAlleGelesenen)
      {
        // A duplicate language and group combination in ListeAlleGelesenen makes Add throw an
        // ArgumentException here, as it already does in the constructor loop.
        RdlReportObjekteSprachKey newKey = CreateKey(oTmp.SprachID, oTmp.Gruppe1, oTmp.Gruppe2, oTmp.Gruppe3);
        if (oParam.MitBildDaten)
          ListeGueltigBild.Add(newKey, 0);
        if (oParam.MitRdlDaten)
          ListeGueltigRdl.Add(newKey, 0);
      }
    }

    /// <summary>
    /// überprüft, ob ein Objekt auf den Master passt.
    /// </summary>
    /// <param name="oReportObjekte"></param>
    /// <returns></returns>
    Boolean EqualKey(IReportObjekte oReportObjekte)
    {
      // The language and the groups are not compared. Only the application, the evaluation type,
      // the document type, the origin and the name must match.
      if (oReportObjekte == null)
        return false;
      if (!(MasterMetaDaten.Anwendung.Equals(oReportObjekte.Anwendung)
        && MasterMetaDaten.Auswertungstyp.Equals(oReportObjekte.Auswertungstyp)
        && MasterMetaDaten.Dokumententyp.Equals(oReportObjekte.Dokumententyp)))
        return false;

      if (!MasterMetaDaten.Herkunft.Equals(oReportObjekte.HK))
        return false;

      return MasterMetaDaten.Name.Equals(oReportObjekte.Name);
    }

    /// <summary> Kopie von REportObjekt </summary>
    void SetValuesStandard(
      ref IReportObjekte oReportObjekt,
      String strSprache, int iGruppe1, int iGruppe2, int iGruppe3,
      String strRdl)
    {
      #region initialisieren (muss leerer jarray sein - nicht unitinialisiert, null, nicht leer !!!
      byte[] bBild = new byte[12];
      #endregion //initialisieren

      //Meta-Informationen (Masterdatensatz) in jedes Objekt schreiben
      oReportObjekt.ID = this.MasterMetaDaten.Id;
      oReportObjekt.GUID = this.MasterMetaDaten.Guid;
      oReportObjekt.HK = this.MasterMetaDaten.Herkunft;
      oReportObjekt.Name = this.MasterMetaDaten.Name;
      oReportObjekt.Beschreibung = this.MasterMetaDaten.Beschreibung;

      oReportObjekt.SprachID = strSprache;
      oReportObjekt.Anwendung = this.MasterMetaDaten.Anwendung;
      oReportObjekt.Auswertungstyp = this.MasterMetaDaten.Auswertungstyp;
      oReportObjekt.Dokumententyp = this.MasterMetaDaten.Dokumententyp;
      oReportObjekt.Gruppe1 = iGruppe1;
      oReportObjekt.Gruppe2 = iGruppe2;
      oReportObjekt.Gruppe3 = iGruppe3;
      oReportObjekt.ObjektDaten = strRdl;

      // Every object built here gets a new 12-byte array as its thumbnail.
      oReportObjekt.MiniaturBild = bBild;

      // Created and changed stamps are both set to the current time and user. Callers that copy
      // existing rows must restore them.
      oReportObjekt.AngelegtAm = DateTime.Now;
      oReportObjekt.AngelegtVon = Context.NukoUser;
      oReportObjekt.GeaendertAm = DateTime.Now;
      oReportObjekt.GeaendertVon = Context.NukoUser;

      oReportObjekt.Schreibschutz = this.MasterMetaDaten.Schreibschutz;

      oReportObjekt.Version = this.MasterMetaDaten.Version;
      oReportObjekt.Speicherung = this.MasterMetaDaten.Speicherung;

      oReportObjekt.KBasisName = this.MasterMetaDaten.KBasisName;
      oReportObjekt.KBasisGUID = this.MasterMetaDaten.KBasisGuid;
      oReportObjekt.KBasisVersion = this.MasterMetaDaten.KBasisVersion;
      oReportObjekt.KBasisSpeicherung = this.MasterMetaDaten.KBasisSpeicherung;

      oReportObjekt.SBasisName = this.MasterMetaDaten.SBasisName;
      oReportObjekt.SBasisGUID = this.MasterMetaDaten.SBasisGuid;
      oReportObjekt.SBasisVersion = this.MasterMetaDaten.SBasisVersion;
      oReportObjekt.SBasisSpeicherung = this.MasterMetaDaten.SBasisSpeicherung;
      oReportObjekt.GueltigVon = this.MasterMetaDaten.GueltigVon;
      oReportObjekt.GueltigBis = this.MasterMetaDaten.GueltigBis;
      oReportObjekt.Stichworte = this.MasterMetaDaten.Stichworte;
    }

    RdlReportObjekteSprachKey CreateKey(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3)
    {
      return new RdlReportObjekteSprachKey(strSprache, iGruppe1, iGruppe2, iGruppe3);
    }

    public String GetRdl(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3)
    {
      RdlReportObjekteSprachKey key = CreateKey(strSprache, iGruppe1, iGruppe2, iGruppe3);
      IReportObjekte oResult;
      if (!ListeSprachen.TryGetValue(key, out oResult))
        throw new DataException("Datum existiert nicht");
      return oResult.ObjektDaten;
    }

    public void Delete(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3)
    {
      RdlReportObjekteSprachKey key = CreateKey(strSprache, iGruppe1, iGruppe2, iGruppe3);
      int iIndexZuloeschen = ListeSprachen.IndexOfKey(key);
      // Deleting a key that does not exist does nothing and does not throw. Delete is also allowed
      // when IsReadOnly is set.
      if (-1 == iIndexZuloeschen)
        return; // nix zu tun
      // ElementAt on a SortedList walks the entries in key order, so this gives the value at the
      // index returned by IndexOfKey.
      IReportObjekte oReportTmpDelete = ListeSprachen.ElementAt(iIndexZuloeschen).Value;
      // The object is removed from both lists: from the shared ListeAlleGelesenen by reference,
      // and from ListeSprachen by index. The entries in ListeGueltigRdl and ListeGueltigBild are
      // kept as they are.
      ListeAlleGelesenen.Remove(oReportTmpDelete);
      ListeSprachen.RemoveAt(iIndexZuloeschen);
    }


    public void SetRdl(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3, String strRdl)
    {
      if (IsReadOnly)
        throw new System.AccessViolationException("ReadOnly Objekt");

      //das drueben muessen wir erstmal so stehen lassen - irw prueft selbt nicht auf leere sondern nur das format 
      CheckSpracheSyntax(strSprache, false);

      RdlReportObjekteSprachKey Schalter = CreateKey(strSprache, iGruppe1, iGruppe2, iGruppe3);

      IReportObjekte oReportTmp;
      // An existing variant only gets its layout text replaced. A missing one is created with full
      // master metadata by AddNewSpracheIntern.
      if (ListeSprachen.TryGetValue(Schalter, out oReportTmp))
      {
        oReportTmp.ObjektDaten = strRdl;
      }
      else
      {
        // A new variant needs a culture name that .NET knows. An existing one is updated without
        // this check.
        if (!CheckSpracheZulaessig(strSprache))
          throw new ArgumentException("Sprache unzulässeig");
        //neue Sprache
        oReportTmp = AddNewSpracheIntern(strSprache, iGruppe1, iGruppe2, iGruppe3, strRdl);

      }
      // The layout is marked valid on both paths, also for an existing variant whose layout had
      // not been loaded.
      SetValidRdl(Schalter);

      //diverse daten reinkopieren
      this.IsModified = true;
      oReportTmp.GeaendertAm = DateTime.Now;
      oReportTmp.GeaendertVon = Context.NukoUser;

      // The trace for an empty layout sits in its own try block, so a failing trace call never
      // aborts SetRdl after the data has already changed.
      try
      {
        // An empty or null layout is still stored. It is only written to the trace.
        if (string.IsNullOrEmpty(strRdl))
          Helper.TraceError(ReportsOpcodes.WorkflowErrors, $"RdlReportObjekt SetRdl() !!!Fehler:Sprache {strSprache} ist leer!!! {ToString()}");
      }
      catch (Exception) {}
    }

    public void SetBild(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3, byte[] bBild)
    {
      SetBild(CreateKey(strSprache, iGruppe1, iGruppe2, iGruppe3), bBild);

    }
    public void SetBild(RdlReportObjekteSprachKey oKey, byte[] bBild)
    {
      if (IsReadOnly)
        throw new System.AccessViolationException("ReadOnly Objekt");

      CheckSpracheSyntax(oKey.Sprache, false);

      IReportObjekte oReportTmp;
      // For an existing variant only the thumbnail and the change stamps are updated.
      if (ListeSprachen.TryGetValue(oKey, out oReportTmp))
      {
        oReportTmp.MiniaturBild = bBild;
        oReportTmp.GeaendertAm = DateTime.Now;
        oReportTmp.GeaendertVon = Context.NukoUser;
      }
      else
      {
        if (!CheckSpracheZulaessig(oKey.Sprache))
          throw new ArgumentException("Sprache unzulässeig");

        //neue Sprache - Rdl hat Vorrang und muss vorhanden sein
        AddNewSpracheIntern(oKey, "");
        // After AddNewSpracheIntern the key is in ListeSprachen, so this recursive call takes the
        // TryGetValue branch and recurses only one level. The new variant is created with an empty
        // layout string first, so a thumbnail never exists without a layout row.
        SetBild(oKey, bBild);
      }
      // The thumbnail is marked valid only after the variant is certain to exist.
      this.IsModified = true;
      SetValidBild(oKey);
    }




    public Boolean Exist(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3)
    {
      CheckSpracheSyntax(strSprache, false);
      return !(-1 == FindIndex(strSprache, iGruppe1, iGruppe2, iGruppe3));
    }

    int FindIndex(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3)
    {
      return FindIndex(CreateKey(strSprache, iGruppe1, iGruppe2, iGruppe3));
    }
    int FindIndex(RdlReportObjekteSprachKey oKey)
    {
      return ListeSprachen.IndexOfKey(oKey);
    }
    public int Count
    {
      get
      {
        return ListeSprachen.Count;
      }
    }

    /// <summary>
    /// Fuegt eine neue Sprache an! Sprache muss,inkl. Gruppen, noch nicht vorhanden sein.
    /// </summary>
    /// <param name="strSprache"></param>
    /// <param name="iGruppe1"></param>
    /// <param name="iGruppe2"></param>
    /// <param name="iGruppe3"></param>
    /// <param name="strRdl"></param>
    /// <returns></returns>
    public void AddNewSprache(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3, String strRdl)
    {
      // Adding a language that already exists throws, unlike SetRdl, which overwrites it.
      AddNewSpracheIntern(strSprache, iGruppe1, iGruppe2, iGruppe3, strRdl);
    }

    IReportObjekte AddNewSpracheIntern(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3, String strRdl)
    {
      if (IsReadOnly)
        throw new System.AccessViolationException("ReadOnly Objekt");

      // Exist runs CheckSpracheSyntax first, so a badly formed language code fails there, before
      // the duplicate check.
      if (Exist(strSprache, iGruppe1, iGruppe2, iGruppe3))
        throw new ArgumentException("Key existiert bereits");

      CheckSpracheSyntax(strSprache, false);

      if (!CheckSpracheZulaessig(strSprache))
        throw new ArgumentException("Sprache unzulässeig");

      // The new object is created through the shared list and added to it, so it appears in
      // ListeAlleGelesenen and in ListeSprachen.
      IReportObjekte oReportNeuerEintrag = ListeAlleGelesenen.NewReportObjekte();
      SetValuesStandard(ref oReportNeuerEintrag, strSprache, iGruppe1, iGruppe2, iGruppe3, strRdl);
      ListeAlleGelesenen.Add(oReportNeuerEintrag);
      // The key is read back from the filled object, so it matches the values that
      // SetValuesStandard wrote.
      RdlReportObjekteSprachKey Schalter = new RdlReportObjekteSprachKey(oReportNeuerEintrag);
      this.ListeSprachen.Add(Schalter, oReportNeuerEintrag);

      // A newly added variant counts as valid for both layout and thumbnail, even when its
      // thumbnail is still the default array.
      SetValidBild(Schalter);
      SetValidRdl(Schalter);

      this.IsModified = true;
      return oReportNeuerEintrag; // interner call		
    }

    void AddNewSpracheIntern(RdlReportObjekteSprachKey oKey, String strRdl)
    {
      AddNewSpracheIntern(oKey.Sprache, oKey.Gruppe1, oKey.Gruppe2, oKey.Gruppe3, strRdl);
    }
    #region Eigenschaften
    /// <summary>
    /// Globale, eindeutige ID dieses Reports.
    /// </summary>
    public System.Guid Guid { get { return this.MasterMetaDaten.Guid; } }


    /// <summary>
    /// Herkunft. 
    /// </summary>
    public Char Herkunft { get { return this.MasterMetaDaten.Herkunft; } }


    /// <summary>
    /// Muss exakt einem zulässigen Wert entsprechen
    /// </summary>
    public String Anwendung { get { return this.MasterMetaDaten.Anwendung; } }


    /// <summary>
    /// Auswertungstyp (Reportname bestehend aus alphabethischen Zeichen und Punkte, Bindestriche und Ziffern). 
    /// </summary>
    public String Auswertungstyp { get { return this.MasterMetaDaten.Auswertungstyp; } }

    /// <summary>
    /// Muss exakt einem zulässigen Wert entsprechen
    /// </summary>
    public String Dokumententyp { get { return this.MasterMetaDaten.Dokumententyp; } }

    /// <summary>
    /// Gibt den Namen der Kundenbasis zurück.
    /// </summary>
    public String KBasisName { get { return this.MasterMetaDaten.KBasisName; } }

    /// <summary>
    /// Gibt den Stand der Kundenbasis zurück (Format: "x.x.x.x").
    /// </summary>
    public String KBasisVersion { get { return this.MasterMetaDaten.KBasisVersion; } }

    /// <summary>
    /// Gibt die GUID der Kundenbasis zurück (Format: "{X-X-X-X-X}").
    /// </summary>
    public System.Guid KBasisGuid { get { return this.MasterMetaDaten.KBasisGuid; } }

    /// <summary>
    /// Gibt den Typ (Arbeitsversion/Abschluss) der Kundenbasis zurück.
    /// </summary>
    public Int32 KBasisSpeicherung { get { return this.MasterMetaDaten.KBasisSpeicherung; } }

    /// <summary>
    /// Gibt den Namen der Systembasis zurück.
    /// </summary>
    public String SBasisName { get { return this.MasterMetaDaten.SBasisName; } }

    /// <summary>
    /// Gibt den Stand der Systembasis zurück (Format: "x.x.x.x").
    /// </summary>
    public String SBasisVersion { get { return this.MasterMetaDaten.SBasisVersion; } }

    /// <summary>
    /// Gibt die GUID der Systembasis zurück (Format: "{X-X-X-X-X}").
    /// </summary>
    public System.Guid SBasisGuid { get { return this.MasterMetaDaten.SBasisGuid; } }

    /// <summary>
    /// Gibt den Typ (Arbeitsversion/Abschluss) der Systembasis zurück.
    /// </summary>
    public Int32 SBasisSpeicherung { get { return this.MasterMetaDaten.SBasisSpeicherung; } }

    /// <summary>
    /// Enthält das Von-Datum zur Gültigkeit der Vorlage, darf nicht hinter dem Bis-Datum liegen und nicht vor dem 01.01.1900.
    /// </summary>
    public System.DateTime GueltigVon
    {
      get { return this.MasterMetaDaten.GueltigVon; }
      set
      {
        // DateTime is a value type, so this null guard always passes. The real checks are the
        // range checks below.
        Guard.ArgumentNotNull(value, "null Datum");
        // The range is checked against the other bound, so when both bounds are moved forward,
        // GueltigBis must be set first.
        if (value > this.MasterMetaDaten.GueltigBis)
          throw new System.ArgumentException("Von Datum größer als bis Datum");
        // Example: 31.12.1899 is rejected, 01.01.1900 is accepted.
        if (value < new DateTime(1900, 1, 1))
          throw new System.ArgumentException("Von Datum zu klein");
        this.IsModified = true;
        this.MasterMetaDaten.GueltigVon = value;
        // The master value is written to every loaded variant, so all languages keep the same
        // validity range.
        foreach (IReportObjekte oTmp in ListeAlleGelesenen)
        {
          oTmp.GueltigVon = value;
        }
      }
    }

    /// <summary>
    /// Enthält das Bis-Datum zur Gültigkeit der Vorlage, darf nicht vor dem Von-Datum liegen und nicht vor dem 01.01.1900.
    /// </summary>
    public System.DateTime GueltigBis
    {
      get { return this.MasterMetaDaten.GueltigBis; }
      set
      {
        Guard.ArgumentNotNull(value, "null Datum");
        // The value may equal GueltigVon; only a strictly smaller value is rejected.
        if (value < this.MasterMetaDaten.GueltigVon)
          throw new System.ArgumentException("Bis Datum muss größer gleich Von Datum sein");
        if (value < new DateTime(1900, 1, 1))
          throw new System.ArgumentException("Bis Datum zu klein");
        this.IsModified = true;
        this.MasterMetaDaten.GueltigBis = value;
        foreach (IReportObjekte oTmp in ListeAlleGelesenen)
        {
          oTmp.GueltigBis = value;
        }
      }
    }

    /// <summary>
    /// Beliebiger Beschreibungstext (max. 99 Zeichen).
    /// </summary>
    public string Beschreibung
    {
      get
      {
        return MasterMetaDaten.Beschreibung;
      }
      set
      {
        // The text is cut to 99 characters. Example: a text of 120 characters keeps its first 99.
        // A null value throws a NullReferenceException here.
        string strtmp = value.Length > 99 ? value.Substring(0, 99) : value;
        MasterMetaDaten.Beschreibung = strtmp;
        this.IsModified = true;
        foreach (IReportObjekte oTmp in ListeAlleGelesenen)
          oTmp.Beschreibung = strtmp;
      }
    }

    /// <summary>
    /// Hier wird gesagt, ob ein Report überschrieben werden darf. Workflow soll, Hersteller oder Kunde 
    /// </summary>
    public Boolean Schreibschutz
    {
      get
      {
        // Any value other than 0 counts as write protected.
        return !(MasterMetaDaten.Schreibschutz == 0);
      }
      set
      {
        // true is stored as 1 and false as 0. When reading, any value other than 0 counts as write
        // protected.
        short lTmp = Convert.ToInt16(value);
        this.IsModified = true;
        this.MasterMetaDaten.Schreibschutz = lTmp;
        foreach (IReportObjekte oTmp in ListeAlleGelesenen)
          oTmp.Schreibschutz = lTmp;
      }
    }

    /// <summary>
    /// Gibt den Namen der Vorlage (max. 99 Zeichen).
    /// </summary>
    public String Name
    {
      get
      {
        return MasterMetaDaten.Name;
      }

      private set
      {
        String strTmp = value.Length > 99 ? value.Substring(0, 99) : value;
        // Setting the same name, after cutting it to 99 characters, returns early: the object is
        // not marked as modified and no variant is rebuilt.
        if (strTmp.Equals(MasterMetaDaten.Name))
          return;

        this.IsModified = true;

        // erstmal Liste umbauen - und alle Reports kopieren
        SortedList<RdlReportObjekteSprachKey, IReportObjekte> ListeNeu = new SortedList<RdlReportObjekteSprachKey, IReportObjekte>(ListeSprachen.Count);

        //matching
        foreach (KeyValuePair<RdlReportObjekteSprachKey, IReportObjekte> oReportINFO in ListeSprachen)
        {
          IReportObjekte oReportAlt = oReportINFO.Value;
          // Each variant is rebuilt as a new object and not renamed in place. The new row takes
          // the master values and the new name, and keeps the thumbnail and the created and
          // changed stamps of the old row.
          IReportObjekte oReportNeu = ListeAlleGelesenen.NewReportObjekte();

          SetValuesStandard(ref oReportNeu, oReportAlt.SprachID,
                             oReportAlt.Gruppe1, oReportAlt.Gruppe2, oReportAlt.Gruppe3,
                             oReportAlt.ObjektDaten);

          oReportNeu.Name = strTmp;

          // SetValuesStandard has just overwritten these fields with a new thumbnail and the
          // current time and user, so they are copied back from the old object.
          oReportNeu.MiniaturBild = oReportAlt.MiniaturBild;
          oReportNeu.AngelegtAm = oReportAlt.AngelegtAm;
          oReportNeu.AngelegtVon = oReportAlt.AngelegtVon;
          oReportNeu.GeaendertAm = oReportAlt.GeaendertAm;
          oReportNeu.GeaendertVon = oReportAlt.GeaendertVon;

          // The old key is reused because the language and groups are unchanged, so the sort
          // position stays the same.
          ListeNeu.Add(oReportINFO.Key, oReportNeu);
        }

        // liste löschen und neues befüllen
        ListeAlleGelesenen.Clear();
        foreach (var item in ListeNeu)
          ListeAlleGelesenen.Add(item.Value);

        // ListeSprachen is replaced only after every copy was built and ListeAlleGelesenen was
        // refilled. Both lists then hold the same new objects under the same keys as before.
        ListeSprachen = ListeNeu;
        MasterMetaDaten.Name = strTmp;
      }
    }


    #endregion
    #region Tests auf "Ist an Rdl"

    public Boolean IsValidRdl(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3)
    {
      return IsValidRdl(CreateKey(strSprache, iGruppe1, iGruppe2, iGruppe3));
    }

    Boolean IsValidRdl(RdlReportObjekteSprachKey oKey)
    {
      CheckSpracheSyntax(oKey.Sprache, false);
      return this.ListeGueltigRdl.ContainsKey(oKey);
    }

    public Boolean IsValidBild(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3)
    {
      return IsValidBild(CreateKey(strSprache, iGruppe1, iGruppe2, iGruppe3));
    }
    Boolean IsValidBild(RdlReportObjekteSprachKey oKey)
    {
      CheckSpracheSyntax(oKey.Sprache, false);
      return this.ListeGueltigBild.ContainsKey(oKey);
    }

    void SetValidRdl(RdlReportObjekteSprachKey oKey)
    {
      if (IsValidRdl(oKey))
        return;
      // The key is cloned before it goes into the validity list, so a caller changing its own key
      // object afterwards cannot change the sort order of ListeGueltigRdl.
      this.ListeGueltigRdl.Add((RdlReportObjekteSprachKey)oKey.Clone(), 0);
    }
    void SetValidRdl(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3)
    {
      SetValidRdl(CreateKey(strSprache, iGruppe1, iGruppe2, iGruppe3));

    }

    void SetValidBild(RdlReportObjekteSprachKey oKey)
    {
      if (IsValidBild(oKey))
        return;
      // The key is cloned for the same reason as in SetValidRdl: the stored key must not share
      // state with the caller's key.
      this.ListeGueltigBild.Add((RdlReportObjekteSprachKey)oKey.Clone(), 0);
    }
    void SetValidBild(String strSprache, int iGruppe1, int iGruppe2, int iGruppe3)
    {
      SetValidBild(CreateKey(strSprache, iGruppe1, iGruppe2, iGruppe3));
    }

    #endregion // Tests auf "Ist an Rdl"

    /// <summary>
    /// Liefert die Liste der Schlüssel - GruppenNo muss zugeordnet, aber nicht zwingend gefüllt sein.
    /// </summary>
    /// <returns>IList<RdlReportObjekteSprachKey></returns>
    public IList<RdlReportObjekteSprachKey> GetSrachenMitGruppen()
    {
      IList<RdlReportObjekteSprachKey> oTmp = new List<RdlReportObjekteSprachKey>(ListeSprachen.Count);

      foreach (KeyValuePair<RdlReportObjekteSprachKey, IReportObjekte> oReportINFO in ListeSprachen)
      {
        // The keys are cloned so callers get copies and cannot change the sorted keys of
        // ListeSprachen from outside.
        oTmp.Add((RdlReportObjekteSprachKey)oReportINFO.Key.Clone());
      }
      return oTmp;
    }


    /// <summary>
    /// Prüft nur auf Syntax, nicht auf Gültigkeit. 
    /// Wird intern anstelle von IsSprachIdValid aufgerufen, da Sprachen auch Subgruppen 
    /// enthalten können, die keine wirklichen Sprachen ausdrücken.
    /// </summary>
    /// <param name="strSprache"></param>
    /// <param name="fEmptyOk">Leerer String ist erlaubt</param>
    internal void CheckSpracheSyntax(string strSprache, Boolean fEmptyOk)
    {
      if (!fEmptyOk && String.IsNullOrEmpty(strSprache))
        return;

      // The code must look like "xx-XX": two lowercase letters, a dash, then two uppercase
      // letters.
      Guard.ArgumentMatchesCondition(5 == strSprache.Length, "SprachId (muss 5 Zeichen Lang sein)");
      Guard.ArgumentMatchesCondition('-' == strSprache[2], "SprachId (3.Zeichen muss '-' sein)");
      Guard.ArgumentMatchesCondition((strSprache[0] >= 'a' && strSprache[0] <= 'z'), "SprachId (1.Zeichen muss klein sein)");
      Guard.ArgumentMatchesCondition((strSprache[1] >= 'a' && strSprache[1] <= 'z'), "SprachId (2.Zeichen muss klein sein)");
      Guard.ArgumentMatchesCondition((strSprache[3] >= 'A' && strSprache[3] <= 'Z'), "SprachId (4.Zeichen muss klein sein)");
      Guard.ArgumentMatchesCondition((strSprache[4] >= 'A' && strSprache[4] <= 'Z'), "SprachId (5.Zeichen muss klein sein)");
      return;
    }


    /// <summary>
    /// Ueberprueft, ob eine Sprache tatsaechlich existiert!
    /// </summary>
    /// <param name="strSprache"></param>
    /// <returns>bool</returns>
    internal static Boolean CheckSpracheZulaessig(string strSprache)
    {
      try
      {
        if (String.IsNullOrEmpty(strSprache))
          return false;

        // The code is accepted only if CultureInfo knows it. Any exception, including an unknown
        // culture, gives false.
        CultureInfo oTmp = CultureInfo.GetCultureInfo(strSprache);
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Teste, ob die Anwendung bekannt ist.
    /// </summary>
    /// <param name="strAnwendung"></param>
    /// <returns></returns>
    internal static Boolean CheckAnwendugZulaessig(String strAnwendung)
    {
      if (string.IsNullOrEmpty(strAnwendung))
        return false;

      String[] astrAnwendungen = {"Mahn","Bilanz","Fibu","Kost", "Opos","Common", "TestBausteinRoutine"};
      // The comparison is ordinal and case sensitive, so "fibu" is rejected.
      return astrAnwendungen.Any(s => s.Equals(strAnwendung));
    }

    internal static Boolean CheckAnwendungZulaessig(String[] astrAnwendung)
    {
      // An empty array gives true, because All holds for no elements.
      return astrAnwendung.All(strAnwendung => CheckAnwendugZulaessig(strAnwendung));
    }

    /// <summary>
    /// Teste, ob der Dokumententyp bekannt ist.
    /// </summary>
    /// <param name="strDokumententyp"></param>
    /// <returns></returns>
    internal static Boolean CheckDokumententypZulaessig(String strDokumententyp)
    {
      if (string.IsNullOrEmpty(strDokumententyp))
        return false;
      String[] astrAnwendungen = { "Report", "HDoc", "HDocM", "HDocO" };

      // The comparison is exact and case sensitive against the four document types.
      return astrAnwendungen.Any(s => s.Equals(strDokumententyp));
    }

    internal static Boolean CheckAuswertungstypZulaessig(String strAuswertungstyp)
    {
      // Only null or empty values and lengths of 255 or more are rejected; the characters are not
      // checked.
      return String.IsNullOrEmpty(strAuswertungstyp)
        ? false
        : strAuswertungstyp.Length < 255;
    }

    /// <summary>
    /// This method hides object.ToString with new, so it runs only when called through an
    /// RdlReportObjekt reference. Any failure is swallowed and gives the text built so far.
    /// </summary>
    internal new String ToString()
    {
      String strTmp = "";
      try
      {
        // A leading "* " marks a modified object. The count at the end is the number of variants
        // in ListeSprachen.
        strTmp += IsModified ? "* " : "  ";
        strTmp += this.MasterMetaDaten.Anwendung + ", ";
        strTmp += this.MasterMetaDaten.Auswertungstyp + ", ";
        strTmp += this.MasterMetaDaten.Dokumententyp + ", ";
        strTmp += Convert.ToString(this.MasterMetaDaten.Herkunft) + " ";
        strTmp += "'" + this.MasterMetaDaten.Name + "' ";
        strTmp += " " + Convert.ToString(this.ListeSprachen.Count);
      }
      catch { }
      return strTmp;
    }

    /// <summary>
    /// Daten in den Master-Klasse uebertragen
    /// </summary>
    /// <param name="oReportObjekt">Objekt, was zur Initialisierung der Daten verwendet wird</param>
    void CreateMasterMetaDaten(IReportObjekte oReportObjekt)
    {
      var jetzt = System.DateTime.Now;
      // The MasterDaten constructor already sets these fields. The assignments below set them
      // again and clone the strings, so a null string in the source throws here.
      MasterMetaDaten = new MasterDaten(oReportObjekt);
      MasterMetaDaten.Id = oReportObjekt.ID;
      MasterMetaDaten.Guid = oReportObjekt.GUID;
      MasterMetaDaten.Herkunft = oReportObjekt.HK;
      MasterMetaDaten.Name = (String)(oReportObjekt.Name.Clone());
      MasterMetaDaten.Beschreibung = (String)(oReportObjekt.Beschreibung.Clone());
      MasterMetaDaten.Anwendung = (String)(oReportObjekt.Anwendung.Clone());
      MasterMetaDaten.Auswertungstyp = (String)(oReportObjekt.Auswertungstyp.Clone());
      MasterMetaDaten.Dokumententyp = (String)(oReportObjekt.Dokumententyp.Clone());
      MasterMetaDaten.Schreibschutz = oReportObjekt.Schreibschutz;
      MasterMetaDaten.Version = oReportObjekt.Version;
      MasterMetaDaten.Speicherung = oReportObjekt.Speicherung;
      MasterMetaDaten.KBasisName = (String)(oReportObjekt.KBasisName.Clone());
      MasterMetaDaten.KBasisGuid = oReportObjekt.KBasisGUID;
      MasterMetaDaten.KBasisVersion = (String)(oReportObjekt.KBasisVersion.Clone());
      MasterMetaDaten.KBasisSpeicherung = oReportObjekt.KBasisSpeicherung;
      MasterMetaDaten.SBasisName = (String)(oReportObjekt.SBasisName.Clone());
      MasterMetaDaten.SBasisGuid = oReportObjekt.SBasisGUID;
      MasterMetaDaten.SBasisVersion = (String)(oReportObjekt.SBasisVersion.Clone());
      MasterMetaDaten.SBasisSpeicherung = oReportObjekt.SBasisSpeicherung;
      MasterMetaDaten.GueltigVon = oReportObjekt.GueltigVon;
      MasterMetaDaten.GueltigBis = oReportObjekt.GueltigBis;
      MasterMetaDaten.Stichworte = (String)(oReportObjekt.Stichworte.Clone());
    }

    internal void Dump(String strTitel)
    {
      int i = 1;
      //durchlaufe die Historie der Sprachen
      foreach (IReportObjekte oTmp2 in this.ListeAlleGelesenen)
      {
        // The results are thrown away. The calls only run the syntax checks for each loaded entry.
        Exist(oTmp2.SprachID, oTmp2.Gruppe1, oTmp2.Gruppe2, oTmp2.Gruppe3);
        IsValidRdl(oTmp2.SprachID, oTmp2.Gruppe1, oTmp2.Gruppe2, oTmp2.Gruppe3);
        IsValidBild(oTmp2.SprachID, oTmp2.Gruppe1, oTmp2.Gruppe2, oTmp2.Gruppe3);
        i++;

      }
    }

    #endregion // private Methoden

    #region Klasse MasterDaten
    /// <summary>
    /// Meta-Informationen, welche Sprachueber- & gruppentruebergreifend gleich sind
    /// </summary>
    internal class MasterDaten
    {
      internal MasterDaten(IReportObjekte oReportObjekte)
      {
        this.Id = oReportObjekte.ID;
        this.Guid = oReportObjekte.GUID;
        this.Herkunft = oReportObjekte.HK;
        this.Name = oReportObjekte.Name;
        this.Beschreibung = oReportObjekte.Beschreibung;
        this.Anwendung = oReportObjekte.Anwendung;
        this.Auswertungstyp = oReportObjekte.Auswertungstyp;
        this.Dokumententyp = oReportObjekte.Dokumententyp;
        this.Schreibschutz = oReportObjekte.Schreibschutz;
        this.Version = oReportObjekte.Version;
        this.Speicherung = oReportObjekte.Speicherung;
        // Only these strings are cloned. Name, description, application and types are taken over
        // as references.
        this.KBasisName = (String)(oReportObjekte.KBasisName.Clone());
        this.KBasisGuid = oReportObjekte.KBasisGUID;
        this.KBasisVersion = (String)(oReportObjekte.KBasisVersion.Clone());
        this.KBasisSpeicherung = oReportObjekte.KBasisSpeicherung;
        this.SBasisName = (String)(oReportObjekte.SBasisName.Clone());
        this.SBasisGuid = oReportObjekte.SBasisGUID;
        this.SBasisVersion = (String)(oReportObjekte.SBasisVersion.Clone());
        this.SBasisSpeicherung = oReportObjekte.SBasisSpeicherung;
        this.GueltigVon = oReportObjekte.GueltigVon;
        this.GueltigBis = oReportObjekte.GueltigBis;
        this.Stichworte = (String)(oReportObjekte.Stichworte.Clone());
      }
      /// <summary>
      /// Technische ID
      /// </summary>
      internal int Id { get; set; }

      internal System.Guid Guid { get; set; }
      internal String Anwendung { get; set; }
      internal String Auswertungstyp { get; set; }
      internal String Dokumententyp { get; set; }
      internal Char Herkunft { get; set; }
      internal string Name { get; set; }

      internal string Beschreibung { get; set; }

      internal short Schreibschutz { get; set; }

      internal String Version { get; set; }
      internal Int32 Speicherung { get; set; }

      internal String KBasisName { get; set; }

      internal String KBasisVersion { get; set; }
      internal System.Guid KBasisGuid { get; set; }
      internal Int32 KBasisSpeicherung { get; set; }

      internal String SBasisName { get; set; }


      internal String SBasisVersion { get; set; }
      internal System.Guid SBasisGuid { get; set; }
      internal Int32 SBasisSpeicherung { get; set; }

      internal DateTime GueltigVon { get; set; }

      internal DateTime GueltigBis { get; set; }

      internal String Stichworte { get; set; }

    }

    #endregion // Klasse MasterDaten


  }
}
