/*
 * Holds the keys of the program option settings as strings. Every value is the dotted path
 * Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen followed by OptionSetting and a
 * suffix. All 27 values differ from one another. The constant names do not always match their
 * values, so search by the string value when tracing where a setting is used.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface;

public static class OptionSettingConstants
{
    public const string OptionSettingKeyAusgeben = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAusgeben";
    public const string OptionSettingKeyDatenHolen = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingDatenHolen";
    public const string OptionSettingKeyDatenpfade = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingDatenpfade";
    public const string OptionSettingKeyDatenSichern = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingDatenSichern";
    public const string OptionSettingKeyMeldungen = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingMeldungen";
    public const string OptionSettingKeyAllgemein = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAllgemein";
    public const string OptionSettingKeyDokumentenverwaltung = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingDokumentenverwaltung";
    public const string OptionSettingKeyFarbe = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingFarbe";
    public const string OptionSettingKeyAuswertungsgruppen = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAuswertungsgruppen";
    /// <summary>
    /// Its value ends in OptionSettingExport, not OptionSettingExportAuswertungen as the name
    /// suggests.
    /// </summary>
    public const string OptionSettingKeyExportAuswertungen = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingExport";
    public const string OptionSettingKeyBuchungsErfassung = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingBuchungsErfassung";
    /// <summary>
    /// This value begins with the whole value of OptionSettingKeyExportAuswertungen. Keys must be
    /// compared for equality; a prefix match would confuse the two.
    /// </summary>
    public const string OptionSettingKeyExportAuswertungsgruppen = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingExportAuswertungsgruppen";
    public const string OptionSettingKeyDvdPfade = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingDvdPfade";
    public const string OptionSettingKeyAnsicht = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAnsicht";
    public const string OptionSettingKeyMenu = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingMenu";
    public const string OptionSettingKeyPapierkorb = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingPapierkorb";
    public const string OptionSettingKeyKanzleiDatenpfade = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingKanzleiDatenpfade";
    public const string OptionSettingKeyKommunal = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingKommunal";
    /// <summary>
    /// From here, four names start with the plural OptionSettingsKey, while their values keep the
    /// singular OptionSetting part. The next name after these four returns to OptionSettingKey.
    /// </summary>
    public const string OptionSettingsKeySicherungsumfang = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingSicherungsumfang";
    public const string OptionSettingsKeySecurity = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingSecurity";
    public const string OptionSettingsKeyListen = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingListen";
    /// <summary>
    /// This value begins with the whole value of OptionSettingsKeyListen, the same prefix overlap
    /// as with the export keys.
    /// </summary>
    public const string OptionSettingsKeyListenGeltung = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingListenGeltung";
    public const string OptionSettingKeyParallelArbeiten = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingParallelArbeiten";
    public const string OptionSettingKeyTelefax = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingTelefax";
    public const string OptionSettingKeyAnlagenbuchfuehrung = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAnlagenbuchfuehrung";
    public const string OptionSettingKeySucheDigitBelege = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingSucheDigitBelege";
    public const string OptionSettingKeyGeschaeftspartner = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingGeschaeftspartner";
}
