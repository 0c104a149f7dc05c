/*
 * Holds three path strings, two flags and a version number with their defaults, and gives the
 * settings framework value equality, copying and XML persistence. The constructor gives every path
 * a non-null value, which Equals depends on because it calls Equals on this object's strings. The
 * default export path is built from the current user's Personal folder when the object is
 * constructed. Equals and Clone each cover all six fields.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenDatenpfadeUserSettings
        : ICloneable, ISettings
    {
        /// <summary>
        /// The three path strings are stored as given; no code here checks that a folder exists or
        /// that a path is well formed.
        /// </summary>
        private string belegDatenpfad;
        /// <summary>
        /// Starts false because the constructor does not set it.
        /// </summary>
        private bool changeStatus;
        private bool checkIndividuellerExportDatenpfad;
        private string datenpfad;
        private string individuellerExportDatenpfad;
        private int versionDatenpfadeSettings;

        public OptionenDatenpfadeUserSettings() : base()
        {
            // Both paths start as non-null strings so that the Equals calls on them below do not
            // meet a null receiver.
            datenpfad = "";
            belegDatenpfad = "";
            // Appends a fixed subfolder path to the user's Personal folder; for example, if that
            // folder is D:\Docs, the default becomes that fixed path under D:\Docs.
            individuellerExportDatenpfad = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TORDEREL\\DATEN\\RWDAT\\Export";
            checkIndividuellerExportDatenpfad = true;
            versionDatenpfadeSettings = 2;

        }

        public string Datenpfad
        {
            get
            {
                return datenpfad;
            }
            // A null written here passes the setter unchecked and is then the receiver of Equals
            // in the comparison below.
            set
            {
                datenpfad = value;
            }
        }
        public string BelegDatenpfad
        {
            get
            {
                return belegDatenpfad;
            }
            set
            {
                belegDatenpfad = value;
            }
        }
        public string IndividuellerExportDatenpfad
        {
            get
            {
                return individuellerExportDatenpfad;
            }
            set
            {
                individuellerExportDatenpfad = value;
            }
        }
        public bool ChangeStatus
        {
            get
            {
                return changeStatus;
            }
            set
            {
                changeStatus = value;

            }
        }

        public bool CheckIndividuellerExportDatenpfad
        {
            get
            {
                return checkIndividuellerExportDatenpfad;
            }
            set
            {
                checkIndividuellerExportDatenpfad = value;
            }

        }
        public int VersionDatenpfadeSettings
        {
            get
            {
                return versionDatenpfadeSettings;
            }
            set
            {
                versionDatenpfadeSettings = value;
            }
        }

        public override bool Equals(object obj)
        {
            OptionenDatenpfadeUserSettings settings = obj as OptionenDatenpfadeUserSettings;

            // The object casts compare identity only; a null argument or one of another type is
            // null from here on.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // String Equals here is ordinal and case-sensitive, so two paths that differ only in
            // letter case count as different.
            return changeStatus == settings.changeStatus &&
                checkIndividuellerExportDatenpfad == settings.checkIndividuellerExportDatenpfad &&
                datenpfad.Equals(settings.datenpfad) &&
                belegDatenpfad.Equals(settings.belegDatenpfad) &&
                individuellerExportDatenpfad.Equals(settings.individuellerExportDatenpfad) &&
                versionDatenpfadeSettings == settings.versionDatenpfadeSettings;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The constructor recomputes the default export path before it is replaced by the
            // source's path, so the copy keeps the source's value.
            OptionenDatenpfadeUserSettings tmpclone = new OptionenDatenpfadeUserSettings();
            tmpclone.changeStatus = this.changeStatus;
            tmpclone.datenpfad = this.datenpfad;
            tmpclone.belegDatenpfad = this.belegDatenpfad;
            tmpclone.individuellerExportDatenpfad = this.individuellerExportDatenpfad;
            tmpclone.checkIndividuellerExportDatenpfad = this.checkIndividuellerExportDatenpfad;
            tmpclone.versionDatenpfadeSettings = this.versionDatenpfadeSettings;
            return tmpclone;

        }
        /// <summary>
        /// Not serialized; reads yield true and writes are dropped.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsDirty
        {
            get
            {
                return true;
            }
            set
            {
                //nothing to do
            }
        }

        public void PrepareSaving()
        {

        }


    }
}
