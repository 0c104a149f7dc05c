/*
 * Holds shared string constants in three internal static classes: identifiers for requesting
 * access permits, a parameter marker, and resource data identifiers. Nothing here runs; the
 * classes only carry values that other code in the same assembly, or in assemblies granted access
 * to its internals, reads by field name. Because the fields are const, each value is copied into
 * the calling code when that code is compiled, so a changed string only takes effect in callers
 * after they are rebuilt. Each class declares all its fields in one comma-separated declaration
 * closed by a lone semicolon, so a new entry goes before that semicolon, with a comma added after
 * the previous last entry.
 */
using System.Security;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Interface;
using Torderel.Irw.Kernel;

using Torderel.Irw.Basis.GlobalShares;

namespace Torderel.Irw.Basis.GlobalShares
{
    #region Class AccessPermitConstants

    /// <summary>
    /// Class contains all identifiers for requesting access permits. 
    /// </summary>
    internal static class AccessPermitConstants
    {
        /// <summary>
        /// The identifiers are dot-separated paths, and several form families that share a stem and
        /// differ only in the last segment, for example BestandsdiensteBm with Read, Write and
        /// Excl, or OposSaldenUebergabeFolgejahr with and without Read. Each variant is its own
        /// string, so the constant for exactly the wanted variant has to be used, and values that
        /// differ only in case or suffix are different identifiers. Values must stay distinct from
        /// one another, since two fields with the same text could not be told apart by any code
        /// comparing the strings.
        /// </summary>
        internal const string
          
            // ***********************************
            // beginning of area for GENERATOR use
            // ***********************************

            IrwGlobalParameterizedExclusiveLock = "Torderel.Irw.BusinessComponents.Migration.Datentrafo.IrwGlobalParameterizedExclusiveLock",
            IrwDatentrafoMdtExclusiveLock = "Torderel.Irw.BusinessComponents.Migration.Datentrafo.IrwDatentrafoMdtExclusiveLock",
            IrwJahresUebernahmeFolgejahr = "Torderel.Irw.BusinessComponents.Stammdaten.Jahresuebernahme.IrwJahresUebernahmeFolgejahr",
            IrwFibuSaldenUebergabeFolgejahr = "Torderel.Irw.BusinessComponents.Stammdaten.Jahresuebernahme.IrwFibuSaldenUebergabeFolgejahr",
            IrwFibuSaldenUebergabeVorjahr = "Torderel.Irw.BusinessComponents.Stammdaten.Jahresuebernahme.IrwFibuSaldenUebergabeVorjahr",
            IrwOposSaldenUebergabeFolgejahr = "Torderel.Irw.BusinessComponents.Fibu.Opos.OposSaldenuebergabe.IrwOposSaldenUebergabeFolgejahr",
            IrwOposSaldenUebergabeFolgejahrRead = "Torderel.Irw.BusinessComponents.Fibu.Opos.OposSaldenuebergabe.IrwOposSaldenUebergabeFolgejahrRead",
            IrwOposSaldenUebergabeVorjahr = "Torderel.Irw.BusinessComponents.Fibu.Opos.OposSaldenuebergabe.IrwOposSaldenUebergabeVorjahr",
            IrwBestandsdiensteDbExcl = "Torderel.Irw.SystemComponents.BestandsdiensteDb.Excl",
            IrwBestandsdiensteBmRead = "Torderel.Irw.SystemComponents.BestandsdiensteBm.Read",
            IrwBestandsdiensteBmWrite = "Torderel.Irw.SystemComponents.BestandsdiensteBm.Write",
            IrwBestandsdiensteBmExcl = "Torderel.Irw.SystemComponents.BestandsdiensteBm.Excl",
            IrwBestandsdiensteBmjRead = "Torderel.Irw.SystemComponents.BestandsdiensteBmj.Read",
            IrwBestandsdiensteBmjWrite = "Torderel.Irw.SystemComponents.BestandsdiensteBmj.Write",
            IrwBestandsdiensteBmjExcl = "Torderel.Irw.SystemComponents.BestandsdiensteBmj.Excl",
            IrwBestandsdiensteSkiRead = "Torderel.Irw.SystemComponents.BestandsdiensteSki.Read",
            IrwBestandsdiensteSkiWrite = "Torderel.Irw.SystemComponents.BestandsdiensteSki.Write",
            IrwBestandsdiensteSkiExcl = "Torderel.Irw.SystemComponents.BestandsdiensteSki.Excl",
            IrwContextServiceBmWrite = "Torderel.Irw.SystemComponents.Common.ContextServiceBm.Write",
            IrwContextServiceBmjExcl = "Torderel.Irw.SystemComponents.Common.ContextServiceBmj.Excl",
            IrwContextServiceBmjWrite = "Torderel.Irw.SystemComponents.Common.ContextServiceBmj.Write",
            IrwSendDataManualLock = "Torderel.Irw.BusinessComponents.Common.Senden.IrwSendDataManualLock",
            IrwSddPluginLock = "Torderel.Irw.BusinessComponents.Sdd.Common.PluginLock",
            IrwSddPluginExclusiveLock = "Torderel.Irw.BusinessComponents.Sdd.Common.PluginExclusiveLock",
            IrwSddPluginGetrenntEroeffnenLock = "Torderel.Irw.BusinessComponents.Sdd.Common.PluginGetrenntEroeffnenLock",
            IrwMwzvOrdnerWriteLock = "Torderel.Irw.BusinessComponents.Mwzv.MahnZahl.OrdnerWrLock",
            IrwMwzvOrdnerReadLock = "Torderel.Irw.BusinessComponents.Mwzv.MahnZahl.OrdnerRdLock",
            IrwDalyDataProviderLock = "Torderel.Irw.BusinessComponents.Common.DalyDataProviderLock",
            IrwMainContextLock = "Torderel.Irw.SystemComponents.Common.IrwMainContextLock",
            IrwKontenplanFunktionsanlage = "Torderel.Irw.BusinessComponents.Common.Kontenplan.Funktionsanlage",
            IrwStammdatenGeschaeftspartnerEdit = "Torderel.Irw.BusinessComponents.Stammdaten.Common.GeschaeftspartnerEdit",
            IrwStammdatenDivAdressEdit = "Torderel.Irw.BusinessComponents.Stammdaten.Common.DivAdressEdit",
            IrwBuchenErfassungStapelWrite = "Torderel.Irw.BusinessComponents.Buchen.Erfassung.StapelWrite",
            IrwBuchenErfassungStapelWriteGetrennt = "Torderel.Irw.BusinessComponents.Buchen.Erfassung.StapelWriteGetrennt",
            IrwMp1MandantOeffnen = "Torderel.Irw.SystemComponents.Common.Mp1MandantOeffnen",
            IrwUStDue = "Torderel.Irw.BusinessComponents.Fibu.UStDue",
            IrwKostFibuImport = "Torderel.Irw.BusinessComponents.Kost.FibuImport",
            IrwBuchenStammStapelWrite = "Torderel.Irw.BusinessComponents.Buchen.Erfassung.StammStapelWrite",
            IrwUstKonsolidierung = "Torderel.Irw.BusinessComponents.Common.Programmverbindungen.UstKonsolidierung",
            IrwAnlagInventarBerechnen = "Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventar.Berechnen",
            IrwAnlagInventarDienste = "Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventar.Dienste",
            IrwAnlagInventarUmsetzen = "Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventar.Umsetzen",
            IrwAnlagInventarPauschAfaVert = "Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventar.PauschAfaVert",
            IrwAnlagInventarbrowsingWrite = "Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Inventarbrowsing.Write",
            IrwAnlagStammdatenWrite = "Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Stammdaten.Write",
            IrwAnlagStammdatenEditingStatus = "Torderel.Irw.BusinessComponents.Anlag.Auswertungen.Stammdaten.EditingStatus"
                ;

        // ***********************************
        // end of area for GENERATOR use
        // ***********************************

    }

    #endregion


    #region Class AccessPermitParameterConstants

    /// <summary>
    /// Class contains constants for all AccessPermit parameter strings.
    /// </summary>
    internal static class AccessPermitParameterConstants
    {
        /// <summary>
        /// The single field is a literal marker text delimited by percent signs; no replacement of
        /// it happens here, so code that builds or parses a parameterized identifier should use
        /// this constant rather than retyping the marker, which keeps both sides in step if the
        /// marker ever changes.
        /// </summary>
        internal const string
            StringParameter = "%str%"
                ;
    }

    #endregion

    #region Class ResourceDataConstants

    /// <summary>
    /// Class contains all resource data identifiers. 
    /// </summary>
    internal static class ResourceDataConstants
    {
        /// <summary>
        /// Each value is a fully qualified dot-separated key whose text, not the field name,
        /// identifies the resource entry; renaming a field only affects code that names it at
        /// compile time, while editing a string changes which entry the key refers to. The stems
        /// are not uniform: one key lies under a DataAccessIndependent path, four under
        /// DataAccessDependent and three under StandardUI, so a new key cannot be derived from its
        /// neighbours.
        /// </summary>
        internal const string // Resource data identifiers

            TitleHelperContextYear
                = "Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Presentation.TitleHelper.ContextYear",
            MessageContentWorkstation
                = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentWorkstation",
            MessageContentUser
                = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentUser",
            MessageContentNuko
                = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentNuko",
            MessageContentHeader
                = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentHeader",
            StandardUISeite
                = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Seite",
            StandardUIWaehrung
                = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Waehrung",
            StandardBrowsingContextLinkGroupName
                = "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroupName"
        ;
    }
    #endregion
}
