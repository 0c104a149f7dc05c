/*
 * Adds a copy constructor to the advisor settings class and nothing else. The constructor first
 * runs the base constructor for the defaults, then copies each value property of any
 * OptionenBeraterUserSettings through the public setters. Every field that the inherited Equals
 * compares is copied, so a new object equals its input. IsDirty is not copied; the setters raise
 * it on the new object.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.PlugInModel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für die Telemodul Pro Einstellungsdaten des Beraters in der IRW-globalen 
    /// Settings-Verwaltung.
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenBeraterEorSettings), AddOnDemand = true)]
    public class OptionenBeraterEorSettings : OptionenBeraterUserSettings
    {
        #region Konstruktor

        /// <summary>
        /// Defaultkonstruktor der Klasse <see cref="OptionenBeraterEorSettings"/>.
        /// </summary>
        public OptionenBeraterEorSettings()
            : base()
        {
        }

        /// <summary>
        /// Konstruktor der Klasse <see cref="OptionenBeraterEorSettings"/>.
        /// </summary>
        public OptionenBeraterEorSettings(OptionenBeraterUserSettings inputStructure)
            : this()
        {
            // A null input leaves the defaults from the base constructor.
            if (inputStructure != null)
            {
                // Copies go through the setters, so the new object starts with IsDirty true.
                this.RadioDatenAusRWProgramm = inputStructure.RadioDatenAusRWProgramm;
                this.RadioDatenEinsteuern = inputStructure.RadioDatenEinsteuern;
                // The input's flag replaces the true default set by the base class, so a copy of
                // an object with the central defaults switched off stays switched off.
                this.RadioAktivierungUebergreifendeVorbelegungGilt = inputStructure.RadioAktivierungUebergreifendeVorbelegungGilt;
                this.CheckBoxNummerUnterdruecken = inputStructure.CheckBoxNummerUnterdruecken;
                this.CheckBoxEmailUnterdruecken = inputStructure.CheckBoxEmailUnterdruecken;
                this.StrVorname = inputStructure.StrVorname;
                this.StrNamensvorsatz = inputStructure.StrNamensvorsatz;
                this.StrName = inputStructure.StrName;
                this.StrNamenszusatz = inputStructure.StrNamenszusatz;
                // Carries the input's version instead of the 1 that the base constructor sets.
                this.VersionBeraterSettings = inputStructure.VersionBeraterSettings;
                this.StrStrasse = inputStructure.StrStrasse;
                this.StrHausnummer = inputStructure.StrHausnummer;
                this.StrHausnummernZusatz = inputStructure.StrHausnummernZusatz;
                this.StrAnschriftzusatz = inputStructure.StrAnschriftzusatz;
                this.StrPostleitzahl = inputStructure.StrPostleitzahl;
                this.StrOrt = inputStructure.StrOrt;
                this.StrAuslandsPlz = inputStructure.StrAuslandsPlz;
                this.StrLand = inputStructure.StrLand;
                this.StrPostfachPlz = inputStructure.StrPostfachPlz;
                this.StrPostfachOrt = inputStructure.StrPostfachOrt;
                this.StrPostfach = inputStructure.StrPostfach;
                this.StrPostfachGKPlz = inputStructure.StrPostfachGKPlz;
                // Phone number and e-mail address are copied as they are, whatever the suppression
                // flags say; only Mix empties them.
                this.StrTelefonNummer = inputStructure.StrTelefonNummer;
                this.StrEmailAdresse = inputStructure.StrEmailAdresse;
                // The base constructor leaves StrBezeichnung null, so without this line the copy
                // would not equal an input whose StrBezeichnung is set.
                this.StrBezeichnung = inputStructure.StrBezeichnung;
            }
        }

        #endregion Konstruktor

    }
}
