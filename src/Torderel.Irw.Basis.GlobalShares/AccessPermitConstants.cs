using System;

namespace Torderel.Irw.Basis.GlobalShares
{
    /// <summary>
    ///   Constants class for 'Torderel.Irw.Basis.GlobalShares.AccessPermit'.
    /// </summary>
    internal static class AccessPermitConstants 
    {
        /// <summary>
        ///   Access permit internal ID: JSV Exklusiv-Sperre IRW global Parametrisiert (JSVIrwGlobalParameterizedExclusiveLock)
        /// </summary>
        internal const String IrwGlobalParameterizedExclusiveLock = @"Torderel.Irw.BusinessComponents.Migration.Datentrafo.IrwGlobalParameterizedExclusiveLock";
        /// <summary>
        ///   Access permit internal ID: JSV Exklusiv-Sperre IRW DatentrafoMdt (JSVIrwDatentrafoMdtExclusiveLock)
        /// </summary>
        internal const String IrwDatentrafoMdtExclusiveLock = @"Torderel.Irw.BusinessComponents.Migration.Datentrafo.IrwDatentrafoMdtExclusiveLock";
        /// <summary>
        ///   Access permit internal ID: Folgejahr IRW für JSV (JSVIrwJahresUebernahme-Folgejahr)
        /// </summary>
        internal const String IrwJahresUebernahmeFolgejahr = @"Torderel.Irw.BusinessComponents.Stammdaten.Jahresuebernahme.IrwJahresUebernahmeFolgejahr";
        /// <summary>
        ///   Access permit internal ID: Folgejahr IRW für den Saldenvortrag im Fibu Folgejahr (JSVIrwFibuSaldenUebergabe-Folgejahr)
        /// </summary>
        internal const String IrwFibuSaldenUebergabeFolgejahr = @"Torderel.Irw.BusinessComponents.Stammdaten.Jahresuebernahme.IrwFibuSaldenUebergabeFolgejahr";
        /// <summary>
        ///   Access permit internal ID: Vorjahr IRW für den Saldenvortrag im Fibu Vorjahr (JSVIrwFibuSaldenUebergabe-Vorjahr)
        /// </summary>
        internal const String IrwFibuSaldenUebergabeVorjahr = @"Torderel.Irw.BusinessComponents.Stammdaten.Jahresuebernahme.IrwFibuSaldenUebergabeVorjahr";
        /// <summary>
        ///   Access permit internal ID: Folgejahr IRW für den Saldenvortrag im Opos Folgejahr (JSVIrwOposSaldenUebergabe-Folgejahr)
        /// </summary>
        internal const String IrwOposSaldenUebergabeFolgejahr = @"Torderel.Irw.BusinessComponents.Fibu.Opos.OposSaldenuebergabe.IrwOposSaldenUebergabeFolgejahr";
        /// <summary>
        ///   Access permit internal ID: Folgejahr lesen IRW für den Saldenvortrag im Opos Folgejahr (JSVIrwOposSaldenUebergabe-Folgejahr-Lesend)
        /// </summary>
        internal const String IrwOposSaldenUebergabeFolgejahrRead = @"Torderel.Irw.BusinessComponents.Fibu.Opos.OposSaldenuebergabe.IrwOposSaldenUebergabeFolgejahrRead";
        /// <summary>
        ///   Access permit internal ID: Vorjahr IRW für den Saldenvortrag im Opos Vorjahr (JSVIrwOposSaldenUebergabe-Vorjahr)
        /// </summary>
        internal const String IrwOposSaldenUebergabeVorjahr = @"Torderel.Irw.BusinessComponents.Fibu.Opos.OposSaldenuebergabe.IrwOposSaldenUebergabeVorjahr";
        /// <summary>
        ///   Access permit internal ID: Datenbank-Zugriff, exklusiv (DbExclusive)
        /// </summary>
        internal const String IrwBestandsdiensteDbExcl = @"Torderel.Irw.SystemComponents.BestandsdiensteDb.Excl";
        /// <summary>
        ///   Access permit internal ID: Beratungsmodul-Zugriff, lesend (BmRead)
        /// </summary>
        internal const String IrwBestandsdiensteBmRead = @"Torderel.Irw.SystemComponents.BestandsdiensteBm.Read";
        /// <summary>
        ///   Access permit internal ID: Beratungsmodul-Zugriff, schreibend (BmWrite)
        /// </summary>
        internal const String IrwBestandsdiensteBmWrite = @"Torderel.Irw.SystemComponents.BestandsdiensteBm.Write";
        /// <summary>
        ///   Access permit internal ID: Beratungsmodul-Zugriff, exklusiv (BmExclusive)
        /// </summary>
        internal const String IrwBestandsdiensteBmExcl = @"Torderel.Irw.SystemComponents.BestandsdiensteBm.Excl";
        /// <summary>
        ///   Access permit internal ID: Buchungsjahr-Beratungsmodul-Zugriff, lesend (BmjRead)
        /// </summary>
        internal const String IrwBestandsdiensteBmjRead = @"Torderel.Irw.SystemComponents.BestandsdiensteBmj.Read";
        /// <summary>
        ///   Access permit internal ID: Buchungsjahr-Beratungsmodul-Zugriff, schreibend (BmjWrite)
        /// </summary>
        internal const String IrwBestandsdiensteBmjWrite = @"Torderel.Irw.SystemComponents.BestandsdiensteBmj.Write";
        /// <summary>
        ///   Access permit internal ID: Buchungsjahr-Beratungsmodul-Zugriff, exklusiv (BmjExclusive)
        /// </summary>
        internal const String IrwBestandsdiensteBmjExcl = @"Torderel.Irw.SystemComponents.BestandsdiensteBmj.Excl";
        /// <summary>
        ///   Access permit internal ID: Stammdaten-Beratungsmodul-Zugriff, lesend (SkiRead)
        /// </summary>
        internal const String IrwBestandsdiensteSkiRead = @"Torderel.Irw.SystemComponents.BestandsdiensteSki.Read";
        /// <summary>
        ///   Access permit internal ID: Stammdaten-Beratungsmodul-Zugriff, schreibend (SkiWrite)
        /// </summary>
        internal const String IrwBestandsdiensteSkiWrite = @"Torderel.Irw.SystemComponents.BestandsdiensteSki.Write";
        /// <summary>
        ///   Access permit internal ID: Stammdaten-Beratungsmodul-Zugriff, exklusiv (SkiExclusive)
        /// </summary>
        internal const String IrwBestandsdiensteSkiExcl = @"Torderel.Irw.SystemComponents.BestandsdiensteSki.Excl";
        /// <summary>
        ///   Access permit internal ID: Beratungsmodul, schreibend (ContextServiceBmWrite)
        /// </summary>
        internal const String IrwContextServiceBmWrite = @"Torderel.Irw.SystemComponents.Common.ContextServiceBm.Write";
        /// <summary>
        ///   Access permit internal ID: Buchungsjahr Beratungsmodul, exklusiv (ContextServiceBmjExclusive)
        /// </summary>
        internal const String IrwContextServiceBmjExcl = @"Torderel.Irw.SystemComponents.Common.ContextServiceBmj.Excl";
        /// <summary>
        ///   Access permit internal ID: Buchungsjahr Beratungsmodul, schreibend (ContextServiceBmjWrite)
        /// </summary>
        internal const String IrwContextServiceBmjWrite = @"Torderel.Irw.SystemComponents.Common.ContextServiceBmj.Write";
        /// <summary>
        ///   Access permit internal ID: Irw manuelle Exklusiv-Sperre zu "Senden von Mandanten" (IrwSendDataManualLock)
        /// </summary>
        internal const String IrwSendDataManualLock = @"Torderel.Irw.BusinessComponents.Common.Senden.IrwSendDataManualLock";
        /// <summary>
        ///   Access permit internal ID: Irw Sdd-Plugin Exklusiv IRW/MP1 (IrwSddPluginLock)
        /// </summary>
        internal const String IrwSddPluginLock = @"Torderel.Irw.BusinessComponents.Sdd.Common.PluginLock";
        /// <summary>
        ///   Access permit internal ID: Irw Sdd-Plugin Exklusiv IRW/MP1 (IrwSddPluginExclusiveLock)
        /// </summary>
        internal const String IrwSddPluginExclusiveLock = @"Torderel.Irw.BusinessComponents.Sdd.Common.PluginExclusiveLock";
        /// <summary>
        ///   Access permit internal ID: Irw Sdd-Plugin Gesperrt IRW/MP1 (IrwSddPluginGetrenntEroeffnenLock)
        /// </summary>
        internal const String IrwSddPluginGetrenntEroeffnenLock = @"Torderel.Irw.BusinessComponents.Sdd.Common.PluginGetrenntEroeffnenLock";
        /// <summary>
        ///   Access permit internal ID: Ordner Schreibsperre (MwzvOrdnerWriteLock)
        /// </summary>
        internal const String IrwMwzvOrdnerWriteLock = @"Torderel.Irw.BusinessComponents.Mwzv.MahnZahl.OrdnerWrLock";
        /// <summary>
        ///   Access permit internal ID: Ordner Lesesperre (MwzvOrdnerReadLock)
        /// </summary>
        internal const String IrwMwzvOrdnerReadLock = @"Torderel.Irw.BusinessComponents.Mwzv.MahnZahl.OrdnerRdLock";
        /// <summary>
        ///   Access permit internal ID: DalyDataProvider Aktuell Lock (DalyDataProviderLock)
        /// </summary>
        internal const String IrwDalyDataProviderLock = @"Torderel.Irw.BusinessComponents.Common.DalyDataProviderLock";
        /// <summary>
        ///   Access permit internal ID: IrwInvoicingWorkItemLock (IrwMainContextLock)
        /// </summary>
        internal const String IrwMainContextLock = @"Torderel.Irw.SystemComponents.Common.IrwMainContextLock";
        /// <summary>
        ///   Access permit internal ID: Kontenplanfunktionsanlage (KontenplanFunktionsanlage)
        /// </summary>
        internal const String IrwKontenplanFunktionsanlage = @"Torderel.Irw.BusinessComponents.Common.Kontenplan.Funktionsanlage";
        /// <summary>
        ///   Access permit internal ID: Geschäftspartnerbearbeitung (StammdatenGeschaeftspartnerEdit)
        /// </summary>
        internal const String IrwStammdatenGeschaeftspartnerEdit = @"Torderel.Irw.BusinessComponents.Stammdaten.Common.GeschaeftspartnerEdit";
        /// <summary>
        ///   Access permit internal ID: Adressbearbeitung Nebenadressen (StammdatenDivAdressEdit)
        /// </summary>
        internal const String IrwStammdatenDivAdressEdit = @"Torderel.Irw.BusinessComponents.Stammdaten.Common.DivAdressEdit";
        /// <summary>
        ///   Access permit internal ID: Buchhalterische Erfassung Lock für ungetrenntem Stapelzugriff (BuchenErfassungStapelWrite)
        /// </summary>
        internal const String IrwBuchenErfassungStapelWrite = @"Torderel.Irw.BusinessComponents.Buchen.Erfassung.StapelWrite";
        /// <summary>
        ///   Access permit internal ID: Buchhalterische Erfassung Lock für getrenntem Stapelzugriff (BuchenErfassungStapelWriteGetrennt)
        /// </summary>
        internal const String IrwBuchenErfassungStapelWriteGetrennt = @"Torderel.Irw.BusinessComponents.Buchen.Erfassung.StapelWriteGetrennt";
        /// <summary>
        ///   Access permit internal ID: Mp1 Mandant öffnen (Mp1MandantOeffnen)
        /// </summary>
        internal const String IrwMp1MandantOeffnen = @"Torderel.Irw.SystemComponents.Common.Mp1MandantOeffnen";
        /// <summary>
        ///   Access permit internal ID: Fibu-USt-Due (IrwUstDue)
        /// </summary>
        internal const String IrwUStDue = @"Torderel.Irw.BusinessComponents.Fibu.UStDue";
        /// <summary>
        ///   Access permit internal ID: Kost ? Fibu Import (KostFibuImport)
        /// </summary>
        internal const String IrwKostFibuImport = @"Torderel.Irw.BusinessComponents.Kost.FibuImport";
        /// <summary>
        ///   Access permit internal ID: Buchhalterische Erfassung Lock für ungetrenntem Stapelzugriff (BuchenStammStapelWrite)
        /// </summary>
        internal const String IrwBuchenStammStapelWrite = @"Torderel.Irw.BusinessComponents.Buchen.Erfassung.StammStapelWrite";
        /// <summary>
        ///   Access permit internal ID: Irw Abschnitte im Programmverbindungen UstKons-Ldr (IrwUstKonsolidierung)
        /// </summary>
        internal const String IrwUstKonsolidierung = @"Torderel.Irw.BusinessComponents.Common.Programmverbindungen.UstKonsolidierung";
        /// <summary>
        ///   Access permit internal ID: Berechnen von Abschreibungsbeträgen im Inventar (AnlagInventarBerechnen)
        /// </summary>
        internal const String IrwAnlagInventarBerechnen = @"Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventar.Berechnen";
        /// <summary>
        ///   Access permit internal ID: Exklusivsperre eines Inventardienstes (AnlagInventarDienste)
        /// </summary>
        internal const String IrwAnlagInventarDienste = @"Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventar.Dienste";
        /// <summary>
        ///   Access permit internal ID: Berechnen von Umsetzern im Inventar (AnlagInventarUmsetzen)
        /// </summary>
        internal const String IrwAnlagInventarUmsetzen = @"Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventar.Umsetzen";
        /// <summary>
        ///   Access permit internal ID: Anlagen: Liste der ausschaltbaren Anlagen aus Vorjahr ermitteln (IrwAnlagInventarPauschAfaVert)
        /// </summary>
        internal const String IrwAnlagInventarPauschAfaVert = @"Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventar.PauschAfaVert";
        /// <summary>
        ///   Access permit internal ID: Exklusiv-Lock für Durchblättern Inventar schreibend (IrwAnlagInventarbrowsingWrite)
        /// </summary>
        internal const String IrwAnlagInventarbrowsingWrite = @"Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventarbrowsing.Write";
        /// <summary>
        ///   Access permit internal ID: Exklusiv-Lock für exklusive Stammdatenbearbeitung einer Anlage (IrwAnlagStammdatenWrite)
        /// </summary>
        internal const String IrwAnlagStammdatenWrite = @"Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Stammdaten.Write";
        /// <summary>
        ///   Access permit internal ID: Alterthaltend eröffnen / Folgejahr mit Vorjahreswerte (IrwAnlagStammdatenEditingStatus)
        /// </summary>
        internal const String IrwAnlagStammdatenEditingStatus = @"Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Stammdaten.EditingStatus";
   }
}
