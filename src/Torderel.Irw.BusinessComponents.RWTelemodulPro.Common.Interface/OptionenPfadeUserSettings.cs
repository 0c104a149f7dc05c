/*
 * Holds path settings (source files, backup target, database, data and
 * StrDatenbankPfadVerwaltungPW), an integer radio choice and a version, and takes part in the
 * settings framework through ISettings. Setters mark the object dirty, and three path setters
 * ignore null or empty values and keep the previous path. GetPfadeDefault reads the default
 * database and data paths from the ITmEnvironmentService, which must be assigned first. Mix
 * combines a global and a user instance into this one, with radio value 0 meaning the global
 * choice is taken. ReadRegistry is a standalone static helper that reads a string value below
 * HKEY_LOCAL_MACHINE.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für die Telemodul Pro Einstellungsdaten der Pfade in der IRW-globalen 
    /// Settings-Verwaltung.
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenPfadeUserSettings), AddOnDemand = true)]
    public class OptionenPfadeUserSettings : ICloneable, ISettings
    {
        #region Felder
        private int radioQuelldateien;
        private string strQuelldateienPfad;
        private string strSichernNachQuelldateien;
        private string strDatenbankPfad;
        private string strDatenPfad;
        private string strDatenbankPfadVerwaltungPW;

        private int versionPfadeSettings;

        private bool isDirty;
        #endregion Felder

        #region Konstruktor

        /// <summary>
        /// Defaultkonstruktor der Klasse <see cref="OptionenPfadeUserSettings"/>.
        /// </summary>
        public OptionenPfadeUserSettings()
        {
            this.strQuelldateienPfad = string.Empty;
            this.strSichernNachQuelldateien = string.Empty;
            this.strDatenbankPfad = string.Empty;
            this.strDatenPfad = string.Empty;
            // This goes through the setter, which ignores empty values, so
            // strDatenbankPfadVerwaltungPW actually stays null. The setter still sets isDirty, so
            // every new instance, clones included, starts dirty.
            this.StrDatenbankPfadVerwaltungPW = string.Empty;
            // GetPfadeDefault cannot run until a service is assigned.
            this.TmEnvironmentService = null;
            this.versionPfadeSettings = 1;
        }

        #endregion Konstruktor

        #region Eigenschaften

        /// <summary>
        /// Mix and NoUebergreifendeVorbelegung treat the value 0 specially. Any other value is
        /// carried as given.
        /// </summary>
        public int RadioQuelldateien
        {
            get { return this.radioQuelldateien; }
            set
            {
                this.radioQuelldateien = value;
                this.isDirty = true;
            }
        }

        public string StrQuelldateienPfad
        {
            get { return this.strQuelldateienPfad; }
            set
            {
                this.strQuelldateienPfad = value;
                this.isDirty = true;
            }
        }

        public string StrSichernNachQuelldateien
        {
            get { return this.strSichernNachQuelldateien; }
            set
            {
                this.strSichernNachQuelldateien = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Null or empty assignments are dropped but still mark the object dirty. For example,
        /// setting "" over "C:\Data" leaves "C:\Data" with IsDirty true, so the path can only be
        /// cleared by writing the field.
        /// </summary>
        public string StrDatenbankPfad
        {
            get { return this.strDatenbankPfad; }
            set
            {
                //Wenn leer, dann vorhandenen Pfad nicht überschreiben
                if (!string.IsNullOrEmpty(value))
                {
                    this.strDatenbankPfad = value;
                }
               
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Same guard as StrDatenbankPfad: an empty value keeps the previous data path.
        /// </summary>
        public string StrDatenPfad
        {
            get { return this.strDatenPfad; }
            set
            {
                //Wenn leer, dann vorhandenen Pfad nicht überschreiben
                if (!string.IsNullOrEmpty(value))
                {
                    this.strDatenPfad = value;
                }

                this.isDirty = true;
            }
        }

        /// <summary>
        /// Same guard: this property cannot clear the value, and GetPfadeDefault fills it only
        /// while it is still null or empty.
        /// </summary>
        public string StrDatenbankPfadVerwaltungPW
        {
            get { return this.strDatenbankPfadVerwaltungPW; }
            set
            {
                //Wenn leer, dann vorhandenen Pfad nicht überschreiben
                if (!string.IsNullOrEmpty(value))
                {
                    this.strDatenbankPfadVerwaltungPW = value;
                }
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Not serialized, so after the settings are read from XML this is null and must be set
        /// again before GetPfadeDefault runs.
        /// </summary>
        [XmlIgnore]
        public ITmEnvironmentService TmEnvironmentService { get; set; }

        /// <summary>
        /// Versionierung der PfadeSettings 
        /// </summary>
        public int VersionPfadeSettings
        {
            get { return this.versionPfadeSettings; }
            set
            {
                this.versionPfadeSettings = value;
                this.isDirty = true;
            }
        }

        #endregion Eigenschaften

        #region Vergleich und Klonen
        /// <summary>
        /// Value comparison over the seven persisted values. TmEnvironmentService and isDirty are
        /// not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            OptionenPfadeUserSettings other = obj as OptionenPfadeUserSettings;

            // If parameter is null or it is not a OptionenPfadeUserSettings return false.
            if ((Object)other == this)
            {
                return true;
            }
            if ((Object)other == null)
            {
                return false;
            }

            // Return true if the fields match:
            return
                (this.radioQuelldateien == other.radioQuelldateien)
                && (this.strQuelldateienPfad == other.strQuelldateienPfad)
                && (this.strDatenbankPfad == other.strDatenbankPfad)
                && (this.strDatenPfad == other.strDatenPfad)
                && (this.strSichernNachQuelldateien == other.strSichernNachQuelldateien)
                && (this.versionPfadeSettings == other.versionPfadeSettings)
                && (this.strDatenbankPfadVerwaltungPW == other.strDatenbankPfadVerwaltungPW);
        }

        /// <summary>
        /// Looks up subKey below HKEY_LOCAL_MACHINE and reads the value named by KeyName in upper
        /// case. Returns null when the key is missing, KeyName is null, the value is absent, or the
        /// value is not a string (the cast throws and the exception is caught).
        /// </summary>
        public static String ReadRegistry(String subKey, String KeyName)
        {
            // Locates the key and returns null if not exist.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey sk1 = rk.OpenSubKey(subKey);

            if (sk1 == null)
            {
                return null;
            }

            // If the key is valid, the key name is checked.
            // Returns null if the key name is invalid.
            // Returns the key value if the key name is valid. 
            try
            {
                if (KeyName != null)
                {
                    return (String)sk1.GetValue(KeyName.ToUpper());
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the database and data paths into the fields directly, which bypasses the setters'
        /// empty-value guard and does not set isDirty. StrDatenbankPfadVerwaltungPW is filled only
        /// while it is null or empty. Example: a first call with database path A sets it to A; a
        /// later call returning B changes the database path to B but keeps A.
        /// </summary>
        public void GetPfadeDefault()
        {
            // Throws NullReferenceException if TmEnvironmentService has not been assigned.
            strDatenbankPfad = TmEnvironmentService.GetCurrentIrwDataPath();
            strDatenPfad = TmEnvironmentService.GetCurrentDataPathTM();

            //fills path to db pw only once
            if (string.IsNullOrEmpty(strDatenbankPfadVerwaltungPW))
            {
                StrDatenbankPfadVerwaltungPW = strDatenbankPfad;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Shallow copy into a new base-type instance, so the service reference is shared. The
        /// constructor has already marked the instance dirty, so the clone reports IsDirty true
        /// whatever the original's state.
        /// </summary>
        public object Clone()
        {
            OptionenPfadeUserSettings clone = new OptionenPfadeUserSettings()
            {
                radioQuelldateien = this.radioQuelldateien,
                strQuelldateienPfad = this.strQuelldateienPfad,
                strDatenbankPfad = this.strDatenbankPfad,
                strDatenPfad = this.strDatenPfad,
                strSichernNachQuelldateien = this.strSichernNachQuelldateien,
                versionPfadeSettings = this.versionPfadeSettings,
                TmEnvironmentService = TmEnvironmentService,
                strDatenbankPfadVerwaltungPW = this.strDatenbankPfadVerwaltungPW,
            };

            return clone;
        }
        #endregion Vergleich und Klonen

        #region Implementierung von ISettings

        /// <summary>
        /// Not serialized. XmlSerializer sets the other properties through their setters, which
        /// marks a freshly read instance dirty.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get { return this.isDirty; }
            set { this.isDirty = value; }
        }

        /// <summary>
        /// Required by ISettings and does no work before saving.
        /// </summary>
        public void PrepareSaving()
        {
        }
        #endregion Implementierung von ISettings

        #region Mixer
        #region Mixer1
        /// <summary>
        /// Neither argument may be null. Each path comes from the user instance when it is set
        /// there and otherwise from the global one. The source-file path is chosen twice: first by
        /// emptiness, then by the radio block below, and the radio block's assignment is the one
        /// that remains.
        /// </summary>
        internal void Mix(OptionenPfadeUserSettings TorderelOptionenPfade,
            OptionenPfadeUserSettings UserOptionenPfade)
        {
            if (string.IsNullOrEmpty(UserOptionenPfade.StrQuelldateienPfad))
            {
                StrQuelldateienPfad = TorderelOptionenPfade.StrQuelldateienPfad;
            }
            else
            {
                StrQuelldateienPfad = UserOptionenPfade.StrQuelldateienPfad;
            }
            //Wenn Benutzereinstellung auf Standard (=0), dann Werte der übergreifenden Vorbelegung übernehmen
            if (UserOptionenPfade.RadioQuelldateien == 0)
            {
                // Example: user radio 0 and global radio 2 give radio 2 with the global source and
                // backup paths. User radio 1 gives radio 1 with the user's own paths, even empty
                // ones, because these setters have no empty guard.
                this.RadioQuelldateien = TorderelOptionenPfade.RadioQuelldateien;
                this.StrQuelldateienPfad = TorderelOptionenPfade.StrQuelldateienPfad;
                this.StrSichernNachQuelldateien = TorderelOptionenPfade.StrSichernNachQuelldateien;
            }
            else
            {
                this.RadioQuelldateien = UserOptionenPfade.RadioQuelldateien;
                this.StrQuelldateienPfad = UserOptionenPfade.StrQuelldateienPfad;
                this.StrSichernNachQuelldateien = UserOptionenPfade.StrSichernNachQuelldateien;
                
            }

            if(string.IsNullOrEmpty(UserOptionenPfade.StrDatenbankPfad))
            {
                // If both the user and the global database path are empty, the setter ignores the
                // empty value and this instance keeps its current path; the data path below
                // behaves the same way.
                this.StrDatenbankPfad = TorderelOptionenPfade.StrDatenbankPfad; 
            }
            else
            {
                this.StrDatenbankPfad = UserOptionenPfade.StrDatenbankPfad;
            }

            if (string.IsNullOrEmpty(UserOptionenPfade.StrDatenPfad))
            {
                this.StrDatenPfad = TorderelOptionenPfade.StrDatenPfad;
            }
            else
            {
                this.StrDatenPfad = UserOptionenPfade.StrDatenPfad;
            }

            // Reads and writes the field directly, so an empty or null global value does overwrite
            // this instance here, unlike the two paths above, and this step does not set isDirty.
            if (string.IsNullOrEmpty(UserOptionenPfade.strDatenbankPfadVerwaltungPW))
            {
                this.strDatenbankPfadVerwaltungPW = TorderelOptionenPfade.strDatenbankPfadVerwaltungPW;
            }
            else
            {
                this.strDatenbankPfadVerwaltungPW = UserOptionenPfade.strDatenbankPfadVerwaltungPW;
            }
        }

        /// <summary>
        /// Entfernt die übergreifende Vorbelegung aus der Datenhaltung
        /// </summary>
        internal void NoUebergreifendeVorbelegung()
        {
            // Only the value 0, which Mix reads as taking the global preset, is replaced by 3. Any
            // other radio value stays, and only the replacement marks the instance dirty.
            if (this.RadioQuelldateien == 0)
            {
                this.RadioQuelldateien = 3;
            }
        }
        #endregion Mixer1
        #endregion Mixer


    }
}
