/*
 * Holds nine values, eight boolean switches and a format version, as an ISettings object that can
 * be compared field by field and copied. The constructor sets five flags to true, leaves three at
 * false and sets the version to 2. Clone and Equals each cover all nine fields, so a new field has
 * to be added to both, and to the constructor if it needs a non-false default. IsDirty is kept out
 * of the XML and is neither compared nor copied.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Public read/write properties and a parameterless constructor let XmlSerializer read and
    /// write it; IsDirty is excluded with XmlIgnore.
    /// </summary>
    [Serializable]
    public class OptionenMeldungenUserSettings : ICloneable, ISettings
    {
        /// <summary>
        /// Not assigned in the constructor, so a new instance starts with false here; the same
        /// holds for checkInventarEnterSprungKost and checkInventarAutospeichernInventar.
        /// </summary>
        private Boolean checkHinweiseAnzeigen;
        private Boolean checkInventarInfoGegenstandswert;
        private Boolean checkInventarAuswahlfensterkeineHandelsbilanz;
        private Boolean checkInventarSicherheitsabfrageNeuanlageVorjahr;
        private Boolean checkInventarEnterSprungKost;
        private Boolean checkInventarHinweisInventarVorjahr;
        private Boolean checkInventarAutospeichernInventar;
        private Boolean checkKontenvorbelegungInventarNeu;
        /// <summary>
        /// Format version of this settings object. New instances get 2, and Equals treats two
        /// objects with different versions as unequal even when every flag matches.
        /// </summary>
        private int versionMeldungenSettings;

        #region Konstruktoren

        /// <summary>
        /// Defaults are five flags true, three flags false and version 2. Clone calls this
        /// constructor first and then overwrites every field, so these defaults never reach a copy.
        /// </summary>
        public OptionenMeldungenUserSettings()
        {
            //Initialisierungen
            this.checkInventarInfoGegenstandswert = true;
            this.checkInventarAuswahlfensterkeineHandelsbilanz = true;
            this.checkInventarSicherheitsabfrageNeuanlageVorjahr = true;
            this.checkInventarHinweisInventarVorjahr = true;
            this.checkKontenvorbelegungInventarNeu = true;

            this.versionMeldungenSettings = 2; 
        }

        #endregion Konstruktoren

        #region Properties

        /// <summary>
        /// Plain pass-through property, like the others below: any bool is stored as given, with no
        /// check.
        /// </summary>
        public Boolean CheckHinweiseAnzeigen
        {
            get { return this.checkHinweiseAnzeigen; }
            set { this.checkHinweiseAnzeigen = value; }
        }


        //------------------------------- Hinweise
        public Boolean CheckInventarInfoGegenstandswert
        {
            get { return this.checkInventarInfoGegenstandswert; }
            set { this.checkInventarInfoGegenstandswert = value; }
        }

        public Boolean CheckInventarAuswahlfensterkeineHandelsbilanz
        {
            get { return this.checkInventarAuswahlfensterkeineHandelsbilanz;}
            set { this.checkInventarAuswahlfensterkeineHandelsbilanz = value;}
        }

        public Boolean CheckInventarSicherheitsabfrageNeuanlageVorjahr
        {
            get { return this.checkInventarSicherheitsabfrageNeuanlageVorjahr; }
            set { this.checkInventarSicherheitsabfrageNeuanlageVorjahr = value; }
        }

        public Boolean CheckInventarEnterSprungKost
        {
            get { return this.checkInventarEnterSprungKost; }
            set { this.checkInventarEnterSprungKost = value; }
        }

        public Boolean CheckInventarHinweisInventarVorjahr
        {
            get { return this.checkInventarHinweisInventarVorjahr; }
            set { this.checkInventarHinweisInventarVorjahr = value; }
        }

        public Boolean CheckInventarAutospeichernInventar
        {
            get { return this.checkInventarAutospeichernInventar; }
            set { this.checkInventarAutospeichernInventar = value; }
        }

        public Boolean CheckKontenvorbelegungInventarNeu
        {
            get { return this.checkKontenvorbelegungInventarNeu; }
            set { this.checkKontenvorbelegungInventarNeu = value; }
        }

        public int VersionMeldungenSettings
        {
            get { return this.versionMeldungenSettings; }
            set { this.versionMeldungenSettings = value; }
        }

        #endregion //Properties


        #region Methoden - Vergleich

        /// <summary>
        /// Value comparison. The same reference returns true at once. Null, or an object of another
        /// type (for which `as` yields null), returns false. Otherwise all eight flags and the
        /// version must match. IsDirty plays no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            OptionenMeldungenUserSettings compareProps = obj as OptionenMeldungenUserSettings;
            // The cast to object makes this a plain reference comparison.
            if ((object)compareProps == this)
            {
                return true;
            }

            if (compareProps == null)
            {
                return false;
            }

            return checkHinweiseAnzeigen == compareProps.checkHinweiseAnzeigen
                   && checkInventarAuswahlfensterkeineHandelsbilanz
                   == compareProps.checkInventarAuswahlfensterkeineHandelsbilanz
                   && checkInventarAutospeichernInventar == compareProps.checkInventarAutospeichernInventar
                   && checkInventarEnterSprungKost == compareProps.checkInventarEnterSprungKost
                   && checkInventarHinweisInventarVorjahr == compareProps.checkInventarHinweisInventarVorjahr
                   && checkInventarInfoGegenstandswert == compareProps.checkInventarInfoGegenstandswert
                   && checkInventarSicherheitsabfrageNeuanlageVorjahr
                   == compareProps.checkInventarSicherheitsabfrageNeuanlageVorjahr
                   && checkKontenvorbelegungInventarNeu == compareProps.checkKontenvorbelegungInventarNeu
                   && this.versionMeldungenSettings == compareProps.versionMeldungenSettings;
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion //Methoden - Equals

        #region ICloneable member

        /// <summary>
        /// Returns a new instance with all nine fields copied. The object initializer writes the
        /// private fields directly after the constructor has set its defaults. IsDirty is not
        /// copied, so the copy starts with IsDirty false.
        /// </summary>
        public object Clone()
        {
            OptionenMeldungenUserSettings CloneObject = new OptionenMeldungenUserSettings()
                                                  {
                                                      checkHinweiseAnzeigen = this.checkHinweiseAnzeigen, 
                                                      checkInventarAuswahlfensterkeineHandelsbilanz
                                                          = this.checkInventarAuswahlfensterkeineHandelsbilanz,
                                                      checkInventarAutospeichernInventar
                                                          = this.checkInventarAutospeichernInventar,
                                                      checkInventarEnterSprungKost
                                                          = this.checkInventarEnterSprungKost,
                                                      checkInventarHinweisInventarVorjahr
                                                          = this.checkInventarHinweisInventarVorjahr,
                                                      checkInventarInfoGegenstandswert
                                                          = this.checkInventarInfoGegenstandswert,
                                                      checkInventarSicherheitsabfrageNeuanlageVorjahr
                                                          = this.checkInventarSicherheitsabfrageNeuanlageVorjahr,
                                                      checkKontenvorbelegungInventarNeu
                                                          = this.checkKontenvorbelegungInventarNeu,
                                                      versionMeldungenSettings = this.versionMeldungenSettings
                                                      
                                                  };

            return CloneObject;
        }

        #endregion ICloneable member

        #region ISettings member

        /// <summary>
        /// Auto-property kept out of the XML; unlike the other Optionen settings classes, it stores
        /// whatever is assigned.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty { get; set; }

        /// <summary>
        /// Empty body: nothing is prepared before saving.
        /// </summary>
        public void PrepareSaving()
        {
        }

        #endregion //ISettings member
    }       
}
