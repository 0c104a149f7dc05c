/*
 * Defines a settings container holding a list of drive entries and the entry type itself, each
 * with a selected flag. XmlSerializer writes each entry as a repeated listDvdPfade element under
 * the container, with drive and flag stored as attributes. The container has no Equals and no
 * Clone, while the entry type gives value equality and copying over its two fields.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenDvdPfadeUserSettings
        : ISettings
    {
        /// <summary>
        /// Starts as an empty list, so callers can add entries without first assigning one; the
        /// setter can still replace it with null.
        /// </summary>
        private List<DvdPfadEntry> listDvdPfade;
        public OptionenDvdPfadeUserSettings() : base()
        {
            listDvdPfade = new List<DvdPfadEntry>();
        }

        /// <summary>
        /// XmlElement on the list writes the entries without a wrapping element, one listDvdPfade
        /// element per entry.
        /// </summary>
        [System.Xml.Serialization.XmlElement("listDvdPfade")]
        public List<DvdPfadEntry> ListDvdPfade
        {
            get
            {
                return listDvdPfade;
            }
            set
            {
                listDvdPfade = value;
            }
        }
        /// <summary>
        /// Excluded from XML; reads are always true and writes are ignored.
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
                // nothing to do
            }
        }

        public void PrepareSaving()
        {

        }
    }

    /// <summary>
    /// The type name set here is the same as the container's element name, so reading and writing
    /// use one element name for entries.
    /// </summary>
    [Serializable()]
    [XmlType("listDvdPfade")]
    public class DvdPfadEntry
        : ICloneable, ISettings
    {
        private string dvdDrive;
        private bool isSelected;

        /// <summary>
        /// The parameterless constructor, which XmlSerializer needs, leaves the drive null and the
        /// flag false.
        /// </summary>
        public DvdPfadEntry()
        {

        }

        /// <summary>
        /// Takes the drive string as given without checks; a null or empty drive is stored
        /// unchanged.
        /// </summary>
        public DvdPfadEntry(string drive, bool sel)
        {
            this.dvdDrive = drive;
            this.isSelected = sel;

        }
        [System.Xml.Serialization.XmlAttribute("dvdDrive")]
        public string DvdDrive
        {
            get
            {
                return dvdDrive;
            }
            set
            {
                dvdDrive = value;
            }
        }
        [System.Xml.Serialization.XmlAttribute("isSelected")]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
            }
        }

        public object Clone()
        {
            // Copies both fields; sharing the immutable string is enough to keep copy and source
            // independent.
            DvdPfadEntry tmpclone = new DvdPfadEntry();
            tmpclone.dvdDrive = this.dvdDrive;
            tmpclone.isSelected = this.isSelected;
            return tmpclone;

        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsDirty
        {
            get
            {
                return true;
            }
            set
            {
                // nothing to do
            }
        }

        public void PrepareSaving()
        {

        }

        public override bool Equals(object obj)
        {
            DvdPfadEntry settings = obj as DvdPfadEntry;

            // Reference test through object casts; a null or foreign-typed argument becomes null
            // and is rejected next.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }
            // string == compares contents, so two entries with the same drive and flag are equal
            // even when their drive strings are separate objects.
            return dvdDrive == settings.dvdDrive &&
                isSelected == settings.isSelected;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
