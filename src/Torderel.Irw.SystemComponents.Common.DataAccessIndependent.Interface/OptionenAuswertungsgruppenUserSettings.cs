/*
 * Defines a settings container that holds a list of identifier records plus one flag, and the
 * record type itself. XmlSerializer writes each record as a repeated auswertungsIds element
 * directly under the container, with every record field stored as an XML attribute. The container
 * has no constructor, no Equals and no Clone, so its list stays null until a caller or the XML
 * assigns one, and two containers compare by reference. The record type carries value equality and
 * copying over its six fields.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenAuswertungsgruppenUserSettings : ISettings
    {
        /// <summary>
        /// Holds the records behind AuswertungsIds; it is null on a new container until something
        /// assigns it.
        /// </summary>
        private List<Ids> listbildIds;
        /// <summary>
        /// Starts false since nothing sets it before a caller or the XML does.
        /// </summary>
        private bool trafoRan;

        /// <summary>
        /// XmlElement on a list makes the serializer write the items as sibling auswertungsIds
        /// elements without a wrapping element, and the same name is read back into this list.
        /// </summary>
        [System.Xml.Serialization.XmlElement("auswertungsIds")]
        public List<Ids> AuswertungsIds
        {
            get
            {
                return listbildIds;
            }
            set
            {
                listbildIds = value;
            }
        }
        public bool TrafoRan
        {
            get
            {
                return trafoRan;
            }
            set
            {
                trafoRan = value;
            }
        }

        /// <summary>
        /// Left out of the XML; always reads true and discards assignments.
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
    /// XmlType gives the record the same element name that the container's list attribute uses,
    /// keeping both sides of the mapping consistent.
    /// </summary>
    [Serializable()]
    [XmlType("auswertungsIds")]
    public class Ids
        : ICloneable, ISettings
    {
        /// <summary>
        /// The five string fields start null and the bool starts false, because the record has no
        /// constructor that sets them.
        /// </summary>
        private String auswertungsgruppenId;
        private String bereichsId;
        private String derivate;
        private string ordnerId;
        private string registerId;
        private bool status;

        /// <summary>
        /// Each property maps to an attribute, so a null string is simply left out of the written
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("auswertungsgruppenId")]
        public String AuswertungsgruppenId
        {
            get
            {
                return auswertungsgruppenId;
            }
            set
            {
                auswertungsgruppenId = value;
            }
        }
        [System.Xml.Serialization.XmlAttribute("ordnerId")]

        public String OrdnerId
        {
            get
            {
                return ordnerId;
            }
            set
            {
                ordnerId = value;

            }
        }
        [System.Xml.Serialization.XmlAttribute("bereichsId")]

        public String BereichsId
        {
            get
            {
                return bereichsId;
            }
            set
            {
                bereichsId = value;
            }
        }
        [System.Xml.Serialization.XmlAttribute("registerId")]

        public String RegisterId
        {
            get
            {
                return registerId;
            }
            set
            {
                registerId = value;
            }
        }
        [System.Xml.Serialization.XmlAttribute("status")]

        public bool Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
        [System.Xml.Serialization.XmlAttribute("derivate")]
        public String Derivate
        {
            get
            {
                return derivate;
            }
            set
            {
                derivate = value;
            }
        }


        public object Clone()
        {
            // Copies all six fields into a new record; strings are immutable, so sharing them
            // between source and copy cannot cause one to change the other.
            Ids tmpclone = new Ids();
            tmpclone.auswertungsgruppenId = this.auswertungsgruppenId;
            tmpclone.ordnerId = this.ordnerId;
            tmpclone.registerId = this.registerId;
            tmpclone.status = this.status;
            tmpclone.bereichsId = this.bereichsId;
            tmpclone.derivate = this.derivate;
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
            Ids settings = obj as Ids;

            // The object casts compare references; null or a different type reaches the next check
            // as null.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // string == compares contents and treats two nulls as equal, so two new records with
            // every field unset compare equal.
            return auswertungsgruppenId == settings.auswertungsgruppenId &&
                bereichsId == settings.bereichsId &&
               status == settings.status &&
                ordnerId == settings.ordnerId &&
                 registerId == settings.registerId &&
                 derivate == settings.derivate;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


    }
}
