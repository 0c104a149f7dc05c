/*
 * Holds a list of fax software entries (TelefaxSoftware), six separate fields that mirror the
 * fields of one entry, and a format version, as an ISettings object. The constructor sets empty
 * strings, Guid.Empty, false and an empty list, and Clone relies on that list when it adds a deep
 * copy of every entry. Equals compares the list only by count and by the GuidFaxSoftware of the
 * entries at the same position, then the six mirror fields and the version. Both classes report
 * IsDirty as always true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [XmlSerializerAssembly]
    [Serializable]
    public class OptionenTelefaxUserSettings : ICloneable, ISettings
    {
        /// <summary>
        /// Created empty in the constructor. Clone and Equals both use it directly, so it is
        /// expected to be non-null, including after a value is assigned through the setter.
        /// </summary>
        private List<TelefaxSoftware> listTelefaxSoftware;

        /// <summary>
        /// The six aktuell fields mirror the fields of a TelefaxSoftware entry but are stored
        /// separately; nothing in this class ties them to an entry of the list.
        /// </summary>
        private Guid aktuellGuidFaxSoftware;
        private string aktuellNameFaxSoftware;
        private string aktuellNameFaxTreiber;

        private string aktuellKennungFaxnummerAnfang;
        private string aktuellKennungFaxnummerEnde;
        private bool aktuellCheckFaxnummerAusDokument;
        
        private int versionTelefaxSettings; //=0

        #region Konstruktoren

        /// <summary>
        /// Strings start as String.Empty rather than null and the guid as Guid.Empty, so two fresh
        /// instances compare equal.
        /// </summary>
        public OptionenTelefaxUserSettings()
        {
            //Initialisierungen
            this.aktuellGuidFaxSoftware = Guid.Empty;
            this.aktuellNameFaxSoftware = String.Empty;
            this.aktuellNameFaxTreiber = String.Empty;

            this.aktuellKennungFaxnummerAnfang = String.Empty;
            this.aktuellKennungFaxnummerEnde = String.Empty;
            this.aktuellCheckFaxnummerAusDokument = false;
            
            this.versionTelefaxSettings = 0;

            // Clone depends on this: the copy's list comes from this constructor and then receives
            // the copied entries.
            this.listTelefaxSoftware =new List<TelefaxSoftware>();
        }

        #endregion Konstruktoren

        #region Properties

        [XmlElement("AktuellGuidFaxSoftware")]
        public Guid AktuellGuidFaxSoftware
        {
            get { return this.aktuellGuidFaxSoftware; }
            set { this.aktuellGuidFaxSoftware = value; }
        }

        [XmlElement("AktuellNameFaxSoftware")]
        public string AktuellNameFaxSoftware
        {
            get { return this.aktuellNameFaxSoftware; }
            set { this.aktuellNameFaxSoftware = value; }
        }

        [XmlElement("AktuellNameFaxTreiber")]
        public string AktuellNameFaxTreiber
        {
            get { return this.aktuellNameFaxTreiber; }
            set { this.aktuellNameFaxTreiber= value; }
        }


        [XmlElement("AktuellKennungFaxnummerAnfang")]
        public string AktuellKennungFaxnummerAnfang
        {
            get { return this.aktuellKennungFaxnummerAnfang; }
            set { this.aktuellKennungFaxnummerAnfang = value; }
        }

        [XmlElement("AktuellKennungFaxnummerEnde")]
        public string AktuellKennungFaxnummerEnde
        {
            get { return this.aktuellKennungFaxnummerEnde; }
            set { this.aktuellKennungFaxnummerEnde = value; }
        }


        [XmlElement("AktuellCheckFaxnummerAusDokument")]
        public bool AktuellCheckFaxnummerAusDokument
        {
            get { return this.aktuellCheckFaxnummerAusDokument; }
            set { this.aktuellCheckFaxnummerAusDokument = value; }
        }        
      

        [XmlElement("VersionTelefaxSettings")]
        public int VersionTelefaxSettings
        {
            get { return this.versionTelefaxSettings; }
            set { this.versionTelefaxSettings = value; }
        }

        /// <summary>
        /// XmlElement on a list property makes XmlSerializer write each entry as its own
        /// ListTelefaxSoftware element, without a wrapping element.
        /// </summary>
        [XmlElement("ListTelefaxSoftware")]
        public List<TelefaxSoftware> ListTelefaxSoftware
        {
            get { return this.listTelefaxSoftware; }
            set { this.listTelefaxSoftware = value; }
        }

        #endregion //Properties


        #region Methoden - Vergleich

        /// <summary>
        /// The same reference gives true; null or another type gives false; differing list counts
        /// give false; a differing GuidFaxSoftware at any position gives false; last, the six
        /// mirror fields and the version must all match. Only the guid of each entry is compared,
        /// so entries that differ only in names, markers or the flag count as equal. Order matters:
        /// [A, B] against [B, A] is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            OptionenTelefaxUserSettings compareProps = obj as OptionenTelefaxUserSettings;
            if ((object)compareProps == this)
            {
                return true;
            }

            if (compareProps == null)
            {
                return false;
            }

            // The count check has to come first, because the indexer in the next step would
            // otherwise run past the end of a shorter list.
            if (this.listTelefaxSoftware.Count != compareProps.listTelefaxSoftware.Count)
                return false;

            // The index overload of Where pairs each entry with the entry at the same position in
            // the other list, and Any stops at the first mismatch.
            if (this.listTelefaxSoftware.Where((t, zaehler) => t.GuidFaxSoftware != compareProps.listTelefaxSoftware[zaehler].GuidFaxSoftware).Any())
            {
                return false;
            }

            // String fields use string ==, which compares contents and treats two nulls as equal.
            return (aktuellGuidFaxSoftware == compareProps.aktuellGuidFaxSoftware
                    && this.versionTelefaxSettings == compareProps.versionTelefaxSettings
                    && this.aktuellNameFaxSoftware == compareProps.aktuellNameFaxSoftware
                    && this.aktuellNameFaxTreiber == compareProps.aktuellNameFaxTreiber
                    && this.aktuellKennungFaxnummerAnfang == compareProps.aktuellKennungFaxnummerAnfang
                    && this.aktuellKennungFaxnummerEnde == compareProps.aktuellKennungFaxnummerEnde
                    && this.aktuellCheckFaxnummerAusDokument == compareProps.aktuellCheckFaxnummerAusDokument
                );
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion //Methoden - Equals

        #region ICloneable member

        /// <summary>
        /// Builds a new instance, copies the seven scalar fields through the initializer, and then
        /// appends a freshly built TelefaxSoftware for each source entry, so editing the copy's
        /// entries leaves the source untouched.
        /// </summary>
        public object Clone()
        {
             var CloneObject = new OptionenTelefaxUserSettings()
                                                   {
                                                        aktuellGuidFaxSoftware = this.aktuellGuidFaxSoftware,
                                                        versionTelefaxSettings = this.versionTelefaxSettings,
                                                        aktuellNameFaxSoftware = this.aktuellNameFaxSoftware,
                                                        aktuellNameFaxTreiber = this.aktuellNameFaxTreiber,
                                                        aktuellKennungFaxnummerAnfang = this.aktuellKennungFaxnummerAnfang,
                                                        aktuellKennungFaxnummerEnde = this.aktuellKennungFaxnummerEnde,
                                                        aktuellCheckFaxnummerAusDokument = this.aktuellCheckFaxnummerAusDokument
                                                   };

            foreach (TelefaxSoftware t in this.listTelefaxSoftware)
            {
                // Builds the entry through its public properties instead of calling
                // TelefaxSoftware.Clone; both copy the same six values.
                var t1=new TelefaxSoftware()
                           {
                               CheckFaxnummerAusDokument = t.CheckFaxnummerAusDokument,
                               GuidFaxSoftware = t.GuidFaxSoftware,
                               NameFaxSoftware = t.NameFaxSoftware,
                               NameFaxTreiber = t.NameFaxTreiber,
                               KennungFaxnummerAnfangs = t.KennungFaxnummerAnfangs,
                               KennungFaxnummerEnde = t.KennungFaxnummerEnde
                           };

                // Appends in source order, which Equals relies on when it compares by position.
                CloneObject.listTelefaxSoftware.Add(t1);
            }
            
            return CloneObject;
        }

        #endregion ICloneable member

        #region ISettings member

        /// <summary>
        /// Always true; the setter drops the value, and the property is kept out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get { return true; }
            set { }
        }

        public void PrepareSaving()
        {
        }

        #endregion //ISettings member
    }       


    /// <summary>
    /// One fax software entry: a guid, two names, two marker strings and a flag. It has no
    /// constructor, so its strings start as null, unlike the empty-string defaults of the mirror
    /// fields in OptionenTelefaxUserSettings. XmlType sets its XML type name.
    /// </summary>
    [Serializable]
    [XmlType("TelefaxSoftwareListe")]
    public class TelefaxSoftware : ICloneable, ISettings
    {
        private Guid guidFaxSoftware;
        private string nameFaxSoftware;
        private string nameFaxTreiber;
        private string kennungFaxnummerAnfangs;
        private string kennungFaxnummerEnde;
        private bool checkFaxnummerAusDokument;

        #region Properties

        /// <summary>
        /// This and the next four properties are written as XML attributes on the entry element;
        /// the flag below is written as a child element instead.
        /// </summary>
        [XmlAttribute("GuidFaxSoftware")]
        public Guid GuidFaxSoftware
        {
            get { return this.guidFaxSoftware; }
            set { this.guidFaxSoftware = value; }
        }

        [XmlAttribute("NameFaxSoftware")]
        public string NameFaxSoftware
        {
            get { return this.nameFaxSoftware; }
            set { this.nameFaxSoftware = value; }
        }

        [XmlAttribute("NameFaxTreiber")]
        public string NameFaxTreiber
        {
            get { return this.nameFaxTreiber; }
            set { this.nameFaxTreiber= value; }
        }


        [XmlAttribute("KennungFaxnummerAnfangs")]
        public string KennungFaxnummerAnfangs
        {
            get { return this.kennungFaxnummerAnfangs; }
            set { this.kennungFaxnummerAnfangs = value; }
        }

        [XmlAttribute("KennungFaxnummerEnde")]
        public string KennungFaxnummerEnde
        {
            get { return this.kennungFaxnummerEnde; }
            set { this.kennungFaxnummerEnde = value; }
        }


        /// <summary>
        /// Written as a child element, not as an attribute like the other five properties.
        /// </summary>
        [XmlElement("CheckFaxnummerAusDokument")]
        public bool CheckFaxnummerAusDokument
        {
            get { return this.checkFaxnummerAusDokument; }
            set { this.checkFaxnummerAusDokument = value; }
        }        
      


        #endregion //Properties

        #region ICloneable member

        /// <summary>
        /// Copies all six private fields; strings are immutable, so sharing them keeps the copy
        /// independent.
        /// </summary>
        public object Clone()
        {
            var CloneObject = new TelefaxSoftware()
                                  {
                                      guidFaxSoftware = this.guidFaxSoftware,
                                      checkFaxnummerAusDokument = this.checkFaxnummerAusDokument,
                                      kennungFaxnummerAnfangs = this.kennungFaxnummerAnfangs,
                                      kennungFaxnummerEnde = this.kennungFaxnummerEnde,
                                      nameFaxSoftware = this.nameFaxSoftware,
                                      nameFaxTreiber = this.nameFaxTreiber
                                  };

            return CloneObject;
        }

        #endregion ICloneable member

        #region ISettings member
        /// <summary>
        /// Always true; the setter ignores the value, and the property is excluded from the XML.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get { return true; }
            set
            {
            }
        }

        public void PrepareSaving()
        {
        }
        #endregion //ISettings member


        #region Methoden - Equals
        /// <summary>
        /// Compares all six fields, whereas OptionenTelefaxUserSettings.Equals compares only the
        /// guid of each entry; null strings compare equal to each other.
        /// </summary>
        public override bool Equals(object obj)
        {
            TelefaxSoftware compareProps = obj as TelefaxSoftware;
            if ((object)compareProps == this)
            {
                return true;
            }

            if (compareProps == null)
            {
                return false;
            }

            return (checkFaxnummerAusDokument == compareProps.checkFaxnummerAusDokument
                    && kennungFaxnummerAnfangs == compareProps.kennungFaxnummerAnfangs
                    && kennungFaxnummerEnde == compareProps.kennungFaxnummerEnde
                    && nameFaxSoftware == compareProps.nameFaxSoftware
                    && nameFaxTreiber == compareProps.nameFaxTreiber
                    && guidFaxSoftware == compareProps.guidFaxSoftware
                    );
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion //Methoden - Equals
    }
}
