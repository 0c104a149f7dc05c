/*
 * Holds the output and printing options: protocol choices, copy count, PDF path and profile,
 * direct printing, and a settings version. Every property setter marks the object dirty, which
 * IsDirty exposes. Equals compares the ten values, and Clone copies them into a new base-type
 * instance. NoUebergreifendeVorbelegung prepares an Eor-level copy to serve as the fallback, and
 * Mix fills this instance from an Eor copy and a user copy. A user value of 3, a set cross-default
 * flag or an empty path makes the Eor value win.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    [Serializable]
    [Service(typeof(OptionenAusgabeUserSettings), AddOnDemand = true)]
    public class OptionenAusgabeUserSettings : ICloneable, Torderel.Framework.SettingsModel.ISettings
    {
        #region Datenmember
        /// <summary>
        /// Defaults to 3, the value Mix treats as "take the Eor value" and
        /// NoUebergreifendeVorbelegung replaces with 0.
        /// </summary>
        private int radioElsterProtokoll = 3;
        private int radioTorderelProtokoll = 3;
        /// <summary>
        /// Defaults to 0, which NoUebergreifendeVorbelegung raises to 1 on Eor copies.
        /// </summary>
        private int textBoxExemplareAnzahl;
        /// <summary>
        /// When this is true on the user copy, Mix takes the copy count from the Eor copy instead.
        /// </summary>
        private bool checkBoxExemplareUebergreifendeVorbelegungGilt = true;
        private string strDatenpfadFuerPdfDateien;
        /// <summary>
        /// When this is true on the user copy, Mix takes the PDF profile from the Eor copy instead.
        /// </summary>
        private bool checkBoxProfilUebergreifendeVorbelegungGilt = true;
        private int buttonPdfProfilFuerTorderelProtokoll;
        private bool checkBoxDirektdruck;
        /// <summary>
        /// When this is true on the user copy, Mix takes CheckBoxDirektdruck from the Eor copy
        /// instead.
        /// </summary>
        private bool checkBoxDruckUebergreifendeVorbelegungGilt = true;
        private int versionAusgabeSettings;
        /// <summary>
        /// This flag is set by every property setter and cleared only through the IsDirty setter.
        /// It takes no part in Equals, Clone or Mix.
        /// </summary>
        private bool isDirty;

        #endregion
        
        #region Konstruktoren

        /// <summary>
        /// These values are written to the fields directly, so a new instance starts with IsDirty
        /// false.
        /// </summary>
        public OptionenAusgabeUserSettings()
        {
            strDatenpfadFuerPdfDateien = string.Empty;
        	versionAusgabeSettings = 1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Die für das Drucken verwendeten Exemplare wird gecached, da sie in zwei Registerkarten gepflegt werden.
        /// </summary>
        public int TextBoxExemplareAnzahl
        {
            get
            {
                return textBoxExemplareAnzahl;
            }
            // Like every setter in this class, this marks the object dirty even when the value is
            // unchanged.
            set
            {
                textBoxExemplareAnzahl = value;
                isDirty = true;
            }
        }

        public bool CheckBoxExemplareUebergreifendeVorbelegungGilt
        {
            get
            {
                return checkBoxExemplareUebergreifendeVorbelegungGilt;
            }

            set
            {
                checkBoxExemplareUebergreifendeVorbelegungGilt = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets ob Druck übergreifend vorbelegen gilt
        /// </summary>
        public bool CheckBoxDruckUebergreifendeVorbelegungGilt
        {
            get
            {
                return checkBoxDruckUebergreifendeVorbelegungGilt;
            }

            set
            {
                checkBoxDruckUebergreifendeVorbelegungGilt = value;
                isDirty = true;
            }
        }

        public bool CheckBoxDirektdruck
        {
            get
            {
                return checkBoxDirektdruck;
            }

            set
            {
                checkBoxDirektdruck = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets ob Elster Protokoll in der Regel ausdrucken
        /// </summary>
        public int RadioElsterProtokoll
        {
            get
            {
                return radioElsterProtokoll;
            }

            // Mix and NoUebergreifendeVorbelegung both compare this value against 3; any other
            // number is passed through unchanged.
            set
            {
                radioElsterProtokoll = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets ob Torderel Protokoll in der Regel ausdrucken
        /// </summary>
        public int RadioTorderelProtokoll
        {
            get
            {
                return radioTorderelProtokoll;
            }

            set
            {
                radioTorderelProtokoll = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Der Pfad, in dem die Torderel-Protokolle als PDF-Datei gespeichert werden.
        /// </summary>
        public string StrDatenpfadFuerPdfDateien
        {
            get
            {
                return strDatenpfadFuerPdfDateien;
            }

            // Mix treats both null and an empty string as "not set" and falls back to the Eor
            // path.
            set
            {
                strDatenpfadFuerPdfDateien = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Die Profilnummer des zu verwendenden PDF-Drucktreibers.
        /// </summary>
        public int ButtonPdfProfilFuerTorderelProtokoll
        {
            get
            {
                return buttonPdfProfilFuerTorderelProtokoll;
            }

            set
            {
                buttonPdfProfilFuerTorderelProtokoll = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets Profil übergreifend vorbelegen gilt
        /// </summary>
        public bool CheckBoxProfilUebergreifendeVorbelegungGilt
        {
            get
            {
                return checkBoxProfilUebergreifendeVorbelegungGilt;
            }

            set
            {
                checkBoxProfilUebergreifendeVorbelegungGilt = value;
                isDirty = true;
            }
        }
        public int VersionAusgabeSettings
        {
            get
            {
                return versionAusgabeSettings;
            }

            set
            {
                versionAusgabeSettings = value;
                isDirty = true;
            }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Hier werden die Eigenschaften des Objektes mit den eines anderen Objektes verglichen
        /// und bei Vorhandensein von Unterschieden false zurueckgegeben
        /// </summary>
        /// <param name="obj">Das zu vergleichende Objekt</param>
        /// <returns>true wenn Objekte 'gleich' sind, sonst false</returns>
        public override bool Equals(object obj)
        {
            // Returns false for null or for an object that is not this type. Otherwise it compares
            // all ten values; the path uses string equality, so two null paths count as equal.
            // IsDirty is ignored, so a saved and an edited object with the same values are equal.
            OptionenAusgabeUserSettings compare = obj as OptionenAusgabeUserSettings;

            if (ReferenceEquals(compare, this))
            {
                return true;
            }

            if (compare == null)
            {
                return false;
            }

            return radioElsterProtokoll == compare.radioElsterProtokoll &&
                radioTorderelProtokoll == compare.radioTorderelProtokoll &&
                checkBoxExemplareUebergreifendeVorbelegungGilt == compare.checkBoxExemplareUebergreifendeVorbelegungGilt &&
                textBoxExemplareAnzahl == compare.textBoxExemplareAnzahl &&
                StrDatenpfadFuerPdfDateien == compare.StrDatenpfadFuerPdfDateien &&
                checkBoxProfilUebergreifendeVorbelegungGilt == compare.checkBoxProfilUebergreifendeVorbelegungGilt &&
                buttonPdfProfilFuerTorderelProtokoll == compare.buttonPdfProfilFuerTorderelProtokoll &&
                checkBoxDirektdruck == compare.checkBoxDirektdruck &&
                checkBoxDruckUebergreifendeVorbelegungGilt == compare.checkBoxDruckUebergreifendeVorbelegungGilt &&
                versionAusgabeSettings == compare.versionAusgabeSettings;
        }

        /// <summary>
        /// Gets HashCode
        /// </summary>
        /// <returns>HashCode</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Clone erstellt ein tiefe Kopie des aktuellen Objekts.
        /// Es wird ein neues OptionenAusgabeUserSettings-Objekt 
        /// mit gleichem Status wie das aktuell Existierende erstellt.
        /// </summary>
        /// <returns>Tiefe Kopie des aktuellen Objekts</returns>
        public object Clone()
        {
            // Most fields are copied directly. The path is copied through its property, so the
            // clone comes back with IsDirty true. The result is always the base type, even when
            // this instance is an OptionenAusgabeEorSettings.
            OptionenAusgabeUserSettings neuesObjekt = new OptionenAusgabeUserSettings();
            neuesObjekt.radioElsterProtokoll = radioElsterProtokoll;
            neuesObjekt.radioTorderelProtokoll = radioTorderelProtokoll;
            neuesObjekt.textBoxExemplareAnzahl = textBoxExemplareAnzahl;
            neuesObjekt.checkBoxExemplareUebergreifendeVorbelegungGilt = checkBoxExemplareUebergreifendeVorbelegungGilt;
            neuesObjekt.StrDatenpfadFuerPdfDateien = StrDatenpfadFuerPdfDateien;
            neuesObjekt.checkBoxProfilUebergreifendeVorbelegungGilt = checkBoxProfilUebergreifendeVorbelegungGilt;
            neuesObjekt.buttonPdfProfilFuerTorderelProtokoll = buttonPdfProfilFuerTorderelProtokoll;
            neuesObjekt.checkBoxDirektdruck = checkBoxDirektdruck;
            neuesObjekt.versionAusgabeSettings = versionAusgabeSettings;
            neuesObjekt.checkBoxDruckUebergreifendeVorbelegungGilt = checkBoxDruckUebergreifendeVorbelegungGilt;
            return neuesObjekt;
        }

        /// <summary>
        /// Gets or sets IsDirty ... Internes Flag, ob sich der Zustand des Objekts veraendert hat.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty 
        {
            // The flag is excluded from XML serialization through XmlIgnore, and Equals does not
            // compare it.
            get 
            {
                return isDirty;
            }
            set 
            {
                isDirty = value;
            } 
        }

        /// <summary>
        /// Vorbereitung zum Speichern, hier nichts zu tun.
        /// </summary>
        public void PrepareSaving()
        {
        }

        /// <summary>
        /// Prepares an Eor copy to act as a fallback. It clears the three cross-default flags and
        /// maps a protocol choice of 3 to 0 and a copy count of 0 to 1; for example, Torderel 3,
        /// Elster 2, copies 0 become 0, 2, 1. The flags and copy count are written to the fields
        /// directly, but the radios go through their setters, so IsDirty turns true only when a
        /// radio was 3.
        /// </summary>
        internal void NoUebergreifendeVorbelegung()
        {
            checkBoxExemplareUebergreifendeVorbelegungGilt = false;
            checkBoxProfilUebergreifendeVorbelegungGilt = false;
            checkBoxDruckUebergreifendeVorbelegungGilt = false;
            if (this.RadioTorderelProtokoll == 3)
            {
                this.RadioTorderelProtokoll = 0;
            }
            if (this.RadioElsterProtokoll == 3)
            {
                this.RadioElsterProtokoll = 0;
            }
            if (textBoxExemplareAnzahl == 0)
            {
                textBoxExemplareAnzahl = 1;
            }
        }

        /// <summary>
        /// Writes six values into this instance, taking each from the user copy unless that copy
        /// defers to the Eor copy. The flags and the version of this instance are left as they
        /// were, and a null argument fails on first access. For example, with user Torderel 3 and
        /// Eor Torderel 1 the result is 1; with user Torderel 2 the result stays 2.
        /// </summary>
        internal void Mix(OptionenAusgabeUserSettings TorderelOptionenAusgabe, OptionenAusgabeUserSettings UserOptionenAusgabe)
        {
            if (UserOptionenAusgabe.RadioTorderelProtokoll == 3)
            {
                this.RadioTorderelProtokoll = TorderelOptionenAusgabe.RadioTorderelProtokoll;
            }
            else
            {
                this.RadioTorderelProtokoll = UserOptionenAusgabe.RadioTorderelProtokoll;
            }
            if (UserOptionenAusgabe.RadioElsterProtokoll == 3)
            {
                this.RadioElsterProtokoll = TorderelOptionenAusgabe.RadioElsterProtokoll;
            }
            else
            {
                this.RadioElsterProtokoll = UserOptionenAusgabe.RadioElsterProtokoll;
            }
            // The user copy's own flag decides the source: if it is true, the Eor copy count is
            // used; if it is false, the user count is kept.
            if (UserOptionenAusgabe.CheckBoxExemplareUebergreifendeVorbelegungGilt)
            {
                this.TextBoxExemplareAnzahl = TorderelOptionenAusgabe.TextBoxExemplareAnzahl;
            }
            else
            {
                this.TextBoxExemplareAnzahl = UserOptionenAusgabe.TextBoxExemplareAnzahl;
            }
            if (string.IsNullOrEmpty(UserOptionenAusgabe.StrDatenpfadFuerPdfDateien))
            {
                this.StrDatenpfadFuerPdfDateien = TorderelOptionenAusgabe.StrDatenpfadFuerPdfDateien;
            }
            else
            {
                this.StrDatenpfadFuerPdfDateien = UserOptionenAusgabe.StrDatenpfadFuerPdfDateien;
            }
            // This reads the user copy's field directly, which gives the same value as its
            // property.
            if (UserOptionenAusgabe.checkBoxProfilUebergreifendeVorbelegungGilt)
            {
                this.ButtonPdfProfilFuerTorderelProtokoll = TorderelOptionenAusgabe.ButtonPdfProfilFuerTorderelProtokoll;
            }
            else
            {
                this.ButtonPdfProfilFuerTorderelProtokoll = UserOptionenAusgabe.ButtonPdfProfilFuerTorderelProtokoll;
            }
            if (UserOptionenAusgabe.CheckBoxDruckUebergreifendeVorbelegungGilt)
            {
                this.CheckBoxDirektdruck = TorderelOptionenAusgabe.CheckBoxDirektdruck;
            }
            else
            {
                this.CheckBoxDirektdruck = UserOptionenAusgabe.CheckBoxDirektdruck;
            }
        }
        #endregion
    }
}
