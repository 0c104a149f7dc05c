/*
 * Stores an advisor's settings: five flags, a block of name, address and contact strings, a
 * version number and a dirty flag that each property setter raises and only the IsDirty setter
 * lowers. Mix fills this object from a central object and the user's own object. The user's
 * RadioAktivierungUebergreifendeVorbelegungGilt picks the side that supplies the two data-source
 * flags, and the strings are copied only when that side enters data by hand. Mix then empties the
 * e-mail address or phone number where suppression is on. NoUebergreifendeVorbelegung turns the
 * central defaults off by writing fields directly. Equals and Clone cover the same stored fields,
 * so a clone compares equal to its source.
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
    [Service(typeof(OptionenBeraterUserSettings), AddOnDemand = true)]
    public class OptionenBeraterUserSettings : ICloneable, ISettings
    {
        #region Felder
        /// <summary>
        /// Mix sets this false whenever the chosen source has RadioDatenEinsteuern set, so after
        /// Mix this flag and radioDatenEinsteuern are never both true; the setters themselves allow
        /// both.
        /// </summary>
        private bool radioDatenAusRWProgramm;
        private bool radioDatenEinsteuern;

        /// <summary>
        /// Both suppression flags can be set to true by Mix, but Mix has no path that sets either
        /// back to false, so once raised by a merge they stay until a caller uses the setter.
        /// </summary>
        private bool checkBoxNummerUnterdruecken;
        private bool checkBoxEmailUnterdruecken;
        /// <summary>
        /// This flag starts true, so a fresh object follows the central defaults until it is
        /// switched off; the other flags start false.
        /// </summary>
        private bool radioAktivierungUebergreifendeVorbelegungGilt = true;

        private string strVorname;
        private string strName;
        private string strNamensvorsatz;
        private string strNamenszusatz;
        private string strStrasse;
        private string strHausnummer;
        private string strHausnummernZusatz;
        private string strAnschriftzusatz;
        private string strPostleitzahl;
        private string strOrt;
        private string strAuslandsPlz;

        private string strLand;
        private string strPostfachPlz;
        private string strPostfachOrt;
        private string strPostfach;
        private string strPostfachGKPlz;
        private string strTelefonNummer;
        private string strEmailAdresse;
        /// <summary>
        /// Mix and NoUebergreifendeVorbelegung never touch this, so a merged object keeps its own
        /// version.
        /// </summary>
        private int versionBeraterSettings;

        /// <summary>
        /// Equals compares strings with ==, so a null value here and an empty string on the other
        /// object count as different.
        /// </summary>
        private String strBezeichnung;

        /// <summary>
        /// Every property setter sets this flag, even when the new value equals the old one; only
        /// the IsDirty setter clears it.
        /// </summary>
        private bool isDirty;
        #endregion Felder

        #region Konstruktor
        /// <summary>
        /// Defaultkonstruktor der Klasse <see cref="OptionenBeraterUserSettings"/>.
        /// </summary>
        public OptionenBeraterUserSettings()
        {
            // The name fields go through their setters, so a freshly built object already reports
            // IsDirty as true.
            this.StrVorname = string.Empty;
            this.StrName = string.Empty;
            // From here on the fields are assigned directly, bypassing the setters; strBezeichnung
            // is the one string field not in this list and so starts null.
            this.strNamensvorsatz = string.Empty;
            this.strNamenszusatz = string.Empty;
            this.strStrasse = string.Empty;
            this.strHausnummer = string.Empty;
            this.strHausnummernZusatz = string.Empty;
            this.strAnschriftzusatz = string.Empty;
            this.strPostleitzahl = string.Empty;
            this.strOrt = string.Empty;
            this.strAuslandsPlz = string.Empty;
            this.strLand = string.Empty;
            this.strPostfachPlz = string.Empty;
            this.strPostfachOrt = string.Empty;
            this.strPostfach = string.Empty;
            this.strPostfachGKPlz = string.Empty;
            this.strTelefonNummer = string.Empty;
            this.strEmailAdresse = string.Empty;
            // New objects start at version 1; Equals and Clone both carry this value along.
            this.versionBeraterSettings = 1;
        }
        #endregion Konstruktor

        #region Eigenschaften
        /// <summary>
        /// NoUebergreifendeVorbelegung forces this to true by field; Mix takes it from the chosen
        /// source and then may force it false.
        /// </summary>
        public bool RadioDatenAusRWProgramm
        {
            get { return this.radioDatenAusRWProgramm; }
            set
            {
                this.radioDatenAusRWProgramm = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// When Mix applies suppression it sets this to true and empties StrEmailAdresse in the
        /// same step, so right after Mix an object with this flag set holds an empty address.
        /// </summary>
        public bool CheckBoxEmailUnterdruecken
        {
            get { return this.checkBoxEmailUnterdruecken; }
            set
            {
                this.checkBoxEmailUnterdruecken = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Phone counterpart: Mix pairs setting this to true with emptying StrTelefonNummer.
        /// </summary>
        public bool CheckBoxNummerUnterdruecken
        {
            get { return this.checkBoxNummerUnterdruecken; }
            set
            {
                this.checkBoxNummerUnterdruecken = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// In Mix, the chosen source's value here decides whether the name, address and contact
        /// strings are copied at all; when it is false, every string keeps this object's current
        /// value.
        /// </summary>
        public bool RadioDatenEinsteuern
        {
            get { return this.radioDatenEinsteuern; }
            set
            {
                this.radioDatenEinsteuern = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Initial auf <c>true</c> eingestellt.
        /// </summary>
        public bool RadioAktivierungUebergreifendeVorbelegungGilt
        {
            // Mix reads this property only on the user's object to pick its branch; the value on
            // the central object and on this object is not consulted there.
            get { return this.radioAktivierungUebergreifendeVorbelegungGilt; }
            set
            {
                this.radioAktivierungUebergreifendeVorbelegungGilt = value;
                this.isDirty = true;
            }
        }

        public string StrVorname
        {
            get { return this.strVorname; }
            set
            {
                this.strVorname = value;
                this.isDirty = true;
            }
        }

        public string StrName
        {
            get { return this.strName; }
            set
            {
                this.strName = value;
                this.isDirty = true;
            }
        }

        public string StrNamensvorsatz
        {
            get { return this.strNamensvorsatz; }
            set
            {
                this.strNamensvorsatz = value;
                this.isDirty = true;
            }
        }

        public string StrNamenszusatz
        {
            get { return this.strNamenszusatz; }
            set
            {
                this.strNamenszusatz = value;
                this.isDirty = true;
            }
        }

        public string StrStrasse
        {
            get { return this.strStrasse; }
            set
            {
                this.strStrasse = value;
                this.isDirty = true;
            }
        }

        public string StrHausnummer
        {
            get { return this.strHausnummer; }
            set
            {
                this.strHausnummer = value;
                this.isDirty = true;
            }
        }

        public string StrHausnummernZusatz
        {
            get { return this.strHausnummernZusatz; }
            set
            {
                this.strHausnummernZusatz = value;
                this.isDirty = true;
            }
        }

        public string StrAnschriftzusatz
        {
            get { return this.strAnschriftzusatz; }
            set
            {
                this.strAnschriftzusatz = value;
                this.isDirty = true;
            }
        }

        public string StrPostleitzahl
        {
            get { return this.strPostleitzahl; }
            set
            {
                this.strPostleitzahl = value;
                this.isDirty = true;
            }
        }

        public string StrOrt
        {
            get { return this.strOrt; }
            set
            {
                this.strOrt = value;
                this.isDirty = true;
            }
        }

        public string StrAuslandsPlz
        {
            get { return this.strAuslandsPlz; }
            set
            {
                this.strAuslandsPlz = value;
                this.isDirty = true;
            }
        }

        public string StrPostfachOrt
        {
            get { return this.strPostfachOrt; }
            set
            {
                this.strPostfachOrt = value;
                this.isDirty = true;
            }
        }

        public string StrPostfachPlz
        {
            get { return this.strPostfachPlz; }
            set
            {
                this.strPostfachPlz = value;
                this.isDirty = true;
            }
        }

        public string StrPostfach
        {
            get { return this.strPostfach; }
            set
            {
                this.strPostfach = value;
                this.isDirty = true;
            }
        }

        public string StrPostfachGKPlz
        {
            get { return this.strPostfachGKPlz; }
            set
            {
                this.strPostfachGKPlz = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// When the chosen source enters data by hand but suppresses the number, Mix leaves this
        /// holding its earlier value until the suppression step empties it.
        /// </summary>
        public string StrTelefonNummer
        {
            get { return this.strTelefonNummer; }
            set
            {
                this.strTelefonNummer = value;
                this.isDirty = true;
            }
        }

        public string StrEmailAdresse
        {
            get { return this.strEmailAdresse; }
            set
            {
                this.strEmailAdresse = value;
                this.isDirty = true;
            }
        }

        public string StrLand
        {
            get { return this.strLand; }
            set
            {
                this.strLand = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Versionierung der BeraterSettings 
        /// </summary>
        public int VersionBeraterSettings
        {
            // Mix never reads or writes this property, while the Eor copy constructor copies the
            // input's version through it.
            get { return this.versionBeraterSettings; }
            set
            {
                this.versionBeraterSettings = value;
                this.isDirty = true;
            }
        }
        
        public String StrBezeichnung
        {
            get { return this.strBezeichnung; }
            set
            {
                this.strBezeichnung = value;
                this.isDirty = true;
            }
        }

        #endregion Eigenschaften

        #region Methoden
        /// <summary>
        /// Entfernt die übergreifende Vorbelegung aus der Datenhaltung
        /// </summary>
        internal void NoUebergreifendeVorbelegung()
        {
            // This runs only while the central defaults are switched on; a second call changes
            // nothing.
            if (this.radioAktivierungUebergreifendeVorbelegungGilt == true)
            {
                // These writes go to the fields directly, so they leave IsDirty as it was.
                this.radioDatenAusRWProgramm = true;
                // Worked example: flags (AusRWProgramm false, Einsteuern true, central on) become
                // (true, false, false); the chosen data source is overwritten along with the
                // central flag.
                this.radioDatenEinsteuern = false;
                this.radioAktivierungUebergreifendeVorbelegungGilt = false;
            }
        }
        #endregion

        #region Vergleich und Klonen
        /// <summary>
        /// Equals compares every stored field, but GetHashCode below keeps the identity hash, so
        /// two equal objects can give different hash codes.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast accepts subclasses, so an OptionenBeraterEorSettings and a plain
            // OptionenBeraterUserSettings with the same values compare equal in both directions.
            OptionenBeraterUserSettings other = obj as OptionenBeraterUserSettings;
            // If parameter is null or it is not a OptionenBeraterUserSettings return false.
            if ((Object)other == this)
            {
                return true;
            }
            // An argument of another type also ends up here, because the "as" cast gives null.
            if ((Object)other == null)
            {
                return false;
            }

            // Return true if the fields match:
            return (this.radioDatenEinsteuern == other.radioDatenEinsteuern)
                && (this.radioAktivierungUebergreifendeVorbelegungGilt == other.radioAktivierungUebergreifendeVorbelegungGilt)
                && (this.radioDatenAusRWProgramm == other.radioDatenAusRWProgramm)
                && (this.checkBoxNummerUnterdruecken == other.checkBoxNummerUnterdruecken)
                && (this.checkBoxEmailUnterdruecken == other.checkBoxEmailUnterdruecken)
                && (this.StrVorname == other.StrVorname)
                && (this.strNamensvorsatz == other.strNamensvorsatz)
                && (this.StrName == other.StrName)
                && (this.strNamenszusatz == other.strNamenszusatz)
                && (this.strStrasse == other.strStrasse)
                && (this.strHausnummer == other.strHausnummer)
                && (this.strHausnummernZusatz == other.strHausnummernZusatz)
                && (this.strAnschriftzusatz == other.strAnschriftzusatz)
                && (this.strPostleitzahl == other.strPostleitzahl)
                && (this.strOrt == other.strOrt)
                && (this.strAuslandsPlz == other.strAuslandsPlz)
                && (this.strLand == other.strLand)
                && (this.strPostfachPlz == other.strPostfachPlz)
                && (this.strPostfachOrt == other.strPostfachOrt)
                && (this.strPostfach == other.strPostfach)
                && (this.strPostfachGKPlz == other.strPostfachGKPlz)
                && (this.strTelefonNummer == other.strTelefonNummer)
                && (this.strEmailAdresse == other.strEmailAdresse)
                && (this.versionBeraterSettings == other.versionBeraterSettings)
                && (this.strBezeichnung == other.strBezeichnung);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Builds a plain OptionenBeraterUserSettings even when called on an
        /// OptionenBeraterEorSettings, so the copy has the base type; it carries every value Equals
        /// compares, so clone.Equals(original) is true.
        /// </summary>
        public object Clone()
        {
            // The initializer mixes setters and fields: StrVorname, StrName and StrBezeichnung go
            // through setters, so the clone comes back with IsDirty true.
            OptionenBeraterUserSettings clone = new OptionenBeraterUserSettings()
            {
                radioDatenAusRWProgramm = this.radioDatenAusRWProgramm,
                radioDatenEinsteuern = this.radioDatenEinsteuern,
                radioAktivierungUebergreifendeVorbelegungGilt = this.radioAktivierungUebergreifendeVorbelegungGilt,
                checkBoxNummerUnterdruecken = this.checkBoxNummerUnterdruecken,
                checkBoxEmailUnterdruecken = this.checkBoxEmailUnterdruecken,
                StrVorname = this.StrVorname,
                strNamensvorsatz = this.strNamensvorsatz,
                StrName = this.StrName,
                strNamenszusatz = this.strNamenszusatz,
                versionBeraterSettings = this.versionBeraterSettings,
                strStrasse = this.strStrasse,
                strHausnummer = this.strHausnummer,
                strHausnummernZusatz = this.strHausnummernZusatz,
                strAnschriftzusatz = this.strAnschriftzusatz,
                strPostleitzahl = this.strPostleitzahl,
                strOrt = this.strOrt,
                strAuslandsPlz = this.strAuslandsPlz,
                strLand = this.strLand,
                strPostfachPlz = this.strPostfachPlz,
                strPostfachOrt = this.strPostfachOrt,
                strPostfach = this.strPostfach,
                strPostfachGKPlz = this.strPostfachGKPlz,
                strTelefonNummer = this.strTelefonNummer,
                strEmailAdresse = this.strEmailAdresse,
                strBezeichnung = this.StrBezeichnung
            };

            return clone;
        }
        #endregion Vergleich und Klonen

        #region Implementierung von ISettings

        /// <summary>
        /// Kept out of the XML so a reloaded object starts with only the dirty state its
        /// constructor gives it.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get { return this.isDirty; }
            // Writing false here is the only way to clear the flag; PrepareSaving, Mix and Clone
            // never do.
            set { this.isDirty = value; }
        }

        /// <summary>
        /// Has an empty body, so saving prepares nothing and leaves every value and the dirty flag
        /// as they are.
        /// </summary>
        public void PrepareSaving()
        {
        }
        #endregion Implementierung von ISettings
        #region Mixer
        #region Mixer1

        /// <summary>
        /// Starts from this object's current values; fields a branch does not assign keep what they
        /// had. Both arguments must be non-null.
        /// </summary>
        internal void Mix(OptionenBeraterUserSettings TorderelOptionenBerater, OptionenBeraterUserSettings UserOptionenBerater)
        {
            // The user's own flag decides the source: when set, the central object supplies every
            // value, and the user's other choices are ignored.
            if (UserOptionenBerater.RadioAktivierungUebergreifendeVorbelegungGilt)
            {
                // These two copies use fields, so they do not mark the object dirty; if the
                // central side has RadioDatenEinsteuern false and neither suppression flag set,
                // the whole call leaves IsDirty unchanged.
                this.radioDatenAusRWProgramm = TorderelOptionenBerater.radioDatenAusRWProgramm;
                this.radioDatenEinsteuern = TorderelOptionenBerater.radioDatenEinsteuern;

                // Reads the central flag, which at this point equals this object's
                // radioDatenEinsteuern because it was just copied; either test would choose the
                // same branch.
                if (TorderelOptionenBerater.RadioDatenEinsteuern)
                {
                    // Entering data by hand rules out taking it from the program, so the second
                    // flag wins over what was copied just before.
                    this.radioDatenAusRWProgramm = false;

                    // From here the strings go through setters, so any call that reaches this
                    // point marks the object dirty.
                    this.StrAnschriftzusatz = TorderelOptionenBerater.StrAnschriftzusatz;
                    this.StrAuslandsPlz = TorderelOptionenBerater.StrAuslandsPlz;

                    // A suppressed e-mail is not copied, so this object's existing address stays
                    // until the block below clears it.
                    if (!TorderelOptionenBerater.CheckBoxEmailUnterdruecken)
                    {
                        this.StrEmailAdresse = TorderelOptionenBerater.StrEmailAdresse;
                    }

                    this.StrHausnummer = TorderelOptionenBerater.StrHausnummer;
                    this.StrHausnummernZusatz = TorderelOptionenBerater.StrHausnummernZusatz;
                    this.StrLand = TorderelOptionenBerater.StrLand;
                    this.StrName = TorderelOptionenBerater.StrName;
                    this.StrNamensvorsatz = TorderelOptionenBerater.StrNamensvorsatz;
                    this.StrNamenszusatz = TorderelOptionenBerater.StrNamenszusatz;
                    this.StrOrt = TorderelOptionenBerater.StrOrt;
                    this.StrPostfach = TorderelOptionenBerater.StrPostfach;
                    this.StrPostfachGKPlz = TorderelOptionenBerater.StrPostfachGKPlz;
                    this.StrPostfachOrt = TorderelOptionenBerater.StrPostfachOrt;
                    this.StrPostfachPlz = TorderelOptionenBerater.StrPostfachPlz;
                    this.StrPostleitzahl = TorderelOptionenBerater.StrPostleitzahl;
                    this.StrStrasse = TorderelOptionenBerater.StrStrasse;

                    if (!TorderelOptionenBerater.CheckBoxNummerUnterdruecken)
                    {
                        // Mirrors the e-mail rule above for the phone number.
                        this.StrTelefonNummer = TorderelOptionenBerater.StrTelefonNummer;
                    }
                    this.StrVorname = TorderelOptionenBerater.StrVorname;
                    // Copied with the rest, so a null StrBezeichnung on the central side becomes
                    // null here.
                    this.StrBezeichnung = TorderelOptionenBerater.StrBezeichnung;
                }

                // This runs whether or not data is entered by hand, so central suppression always
                // clears the address and is never undone by the user.
                if (TorderelOptionenBerater.CheckBoxEmailUnterdruecken)
                {
                    // The user's own suppression flags play no part in this branch. Example:
                    // central e-mail suppression off, user's on, central RadioDatenEinsteuern
                    // true; the central address is copied above and nothing here empties it.
                    this.CheckBoxEmailUnterdruecken = true;
                    // Emptied through the setter, so the result is an empty string, not null, even
                    // if the source address was null.
                    this.StrEmailAdresse = string.Empty;
                }

                // Phone counterpart of the e-mail block; again only the central flag counts.
                if (TorderelOptionenBerater.CheckBoxNummerUnterdruecken)
                {
                    this.CheckBoxNummerUnterdruecken = true;
                    this.StrTelefonNummer = string.Empty;
                }
            }
            else
            {
                //respektiere die Benutzereinstellungen
                this.radioDatenAusRWProgramm = UserOptionenBerater.radioDatenAusRWProgramm;
                // Copied by field as in the central branch, so a user object with
                // RadioDatenEinsteuern false and no suppression on either side leaves IsDirty
                // unchanged.
                this.radioDatenEinsteuern = UserOptionenBerater.radioDatenEinsteuern;

                // The same copy as above, but from the user's object.
                if (UserOptionenBerater.RadioDatenEinsteuern)
                {
                    // Entering data by hand clears the program flag even if the user had both set.
                    this.radioDatenAusRWProgramm = false;

                    // From here the user's strings go through setters and mark the object dirty.
                    this.StrAnschriftzusatz = UserOptionenBerater.StrAnschriftzusatz;
                    this.StrAuslandsPlz = UserOptionenBerater.StrAuslandsPlz;

                    if (!UserOptionenBerater.CheckBoxEmailUnterdruecken)
                    {
                        // Only the user's suppression flag guards this copy; a central flag does
                        // not stop it, but the block below still empties the address.
                        this.StrEmailAdresse = UserOptionenBerater.StrEmailAdresse;
                    }

                    this.StrHausnummer = UserOptionenBerater.StrHausnummer;
                    this.StrHausnummernZusatz = UserOptionenBerater.StrHausnummernZusatz;
                    this.StrLand = UserOptionenBerater.StrLand;
                    this.StrName = UserOptionenBerater.StrName;
                    this.StrNamensvorsatz = UserOptionenBerater.StrNamensvorsatz;
                    this.StrNamenszusatz = UserOptionenBerater.StrNamenszusatz;
                    this.StrOrt = UserOptionenBerater.StrOrt;
                    this.StrPostfach = UserOptionenBerater.StrPostfach;
                    this.StrPostfachGKPlz = UserOptionenBerater.StrPostfachGKPlz;
                    this.StrPostfachOrt = UserOptionenBerater.StrPostfachOrt;
                    this.StrPostfachPlz = UserOptionenBerater.StrPostfachPlz;
                    this.StrPostleitzahl = UserOptionenBerater.StrPostleitzahl;
                    this.StrStrasse = UserOptionenBerater.StrStrasse;

                    if (!UserOptionenBerater.CheckBoxNummerUnterdruecken)
                    {
                        // Phone counterpart of the e-mail rule above: only the user's flag guards
                        // the copy.
                        this.StrTelefonNummer = UserOptionenBerater.StrTelefonNummer;
                    }
                    this.StrVorname = UserOptionenBerater.StrVorname;
                    // A null StrBezeichnung on the user side overwrites this object's value with
                    // null.
                    this.StrBezeichnung = UserOptionenBerater.StrBezeichnung;
                }

                // In this branch suppression from either side wins. Example: central off and user
                // on still gives an empty address.
                if (TorderelOptionenBerater.CheckBoxEmailUnterdruecken || UserOptionenBerater.CheckBoxEmailUnterdruecken)
                {
                    // Raised even when only the central flag was set, so this object's flag can
                    // turn true through Mix although the user's own flag is false.
                    this.CheckBoxEmailUnterdruecken = true;
                    this.StrEmailAdresse = string.Empty;
                }

                // Same either-side rule for the phone number: with the central flag on and the
                // user's off, StrTelefonNummer still ends up empty.
                if (TorderelOptionenBerater.CheckBoxNummerUnterdruecken || UserOptionenBerater.CheckBoxNummerUnterdruecken)
                {
                    this.CheckBoxNummerUnterdruecken = true;
                    this.StrTelefonNummer = string.Empty;
                }
            }
        }
        #endregion Mixer1
        #endregion Mixer
    }
}
