namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    using System;
    using Torderel.Framework.Data.DataObjects;
    using Torderel.Framework.Dataelements;
    using Torderel.Irw.Kernel;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Data;
    using System.Runtime.Serialization;

    /// <summary>This class implements a business entity TmVerwaltung_Blob.</summary>
    [Serializable]
    [DataContract]
    [GeneratedCode("Cockpit", "")]
    [DbInfo(Alias = "TmVerwaltung_Blob")]
    [TypeDescriptionProvider(typeof(SmartObjectExtensions<TmVerwaltung_BlobSmart, ITmVerwaltung_Blob>.TypeDescriptionProvider))]
    public sealed class TmVerwaltung_BlobSmart : SmartDataObject, ITmVerwaltung_Blob, IBaseObject
    {
        /// <summary>MdtId: </summary>
        [DataMember(Order = 0, Name = "MdtId")]
        private int _MdtId = 0;


        /// <summary>MdtId</summary>
        [DataelementAttribute(818, "Torderel.Irw.ProjectInventory")]
        [PrimaryKey(1)]
        [Browsable(true)]
        [DisplayName("MdtId")]
        [ReadOnly(false)]
        [TypeConverter(typeof(DataelementValueTypeConverter))]
        public int MdtId
        {
            get
            {
                return this._MdtId;
            }
            set
            {
                if (this._MdtId != value)
                {
                    this._MdtId = value;
                    this.NotifyPropertyChanged("MdtId");
                }
            }
        }

        /// <summary>WJ: </summary>
        [DataMember(Order = 1, Name = "WJ")]
        private int _WJ = 0;


        /// <summary>WJ</summary>
        [DataelementAttribute(11001, "Torderel.Irw.ProjectInventory")]
        [PrimaryKey(2)]
        [Browsable(true)]
        [DisplayName("WJ")]
        [ReadOnly(false)]
        [TypeConverter(typeof(DataelementValueTypeConverter))]
        public int WJ
        {
            get
            {
                return this._WJ;
            }
            set
            {
                if (this._WJ != value)
                {
                    this._WJ = value;
                    this.NotifyPropertyChanged("WJ");
                }
            }
        }

        /// <summary>InsVersion: </summary>
        [DataMember(Order = 2, Name = "InsVersion")]
        private int _InsVersion = 0;


        /// <summary>InsVersion</summary>
        [DataelementAttribute(11005, "Torderel.Irw.ProjectInventory")]
        [Browsable(true)]
        [DisplayName("InsVersion")]
        [ReadOnly(false)]
        [TypeConverter(typeof(DataelementValueTypeConverter))]
        public int InsVersion
        {
            get
            {
                return this._InsVersion;
            }
            set
            {
                if (this._InsVersion != value)
                {
                    this._InsVersion = value;
                    this.NotifyPropertyChanged("InsVersion");
                }
            }
        }

        /// <summary>DelVersion: </summary>
        [DataMember(Order = 3, Name = "DelVersion")]
        private int _DelVersion = 0;


        /// <summary>DelVersion</summary>
        [DataelementAttribute(11005, "Torderel.Irw.ProjectInventory")]
        [PrimaryKey(5)]
        [Browsable(true)]
        [DisplayName("DelVersion")]
        [ReadOnly(false)]
        [TypeConverter(typeof(DataelementValueTypeConverter))]
        public int DelVersion
        {
            get
            {
                return this._DelVersion;
            }
            set
            {
                if (this._DelVersion != value)
                {
                    this._DelVersion = value;
                    this.NotifyPropertyChanged("DelVersion");
                }
            }
        }

        /// <summary>LfdNr: </summary>
        [DataMember(Order = 4, Name = "LfdNr")]
        private int _LfdNr = 0;


        /// <summary>LfdNr</summary>
        [DataelementAttribute(481, "Torderel.Irw.ProjectInventory")]
        [PrimaryKey(3)]
        [Browsable(true)]
        [DisplayName("LfdNr")]
        [ReadOnly(false)]
        [TypeConverter(typeof(DataelementValueTypeConverter))]
        public int LfdNr
        {
            get
            {
                return this._LfdNr;
            }
            set
            {
                if (this._LfdNr != value)
                {
                    this._LfdNr = value;
                    this.NotifyPropertyChanged("LfdNr");
                }
            }
        }

        /// <summary>UebermittlungsZaehler: </summary>
        [DataMember(Order = 5, Name = "UebermittlungsZaehler")]
        private int _UebermittlungsZaehler = 0;


        /// <summary>UebermittlungsZaehler</summary>
        [DataelementAttribute(481, "Torderel.Irw.ProjectInventory")]
        [PrimaryKey(4)]
        [Browsable(true)]
        [DisplayName("UebermittlungsZaehler")]
        [ReadOnly(false)]
        [TypeConverter(typeof(DataelementValueTypeConverter))]
        public int UebermittlungsZaehler
        {
            get
            {
                return this._UebermittlungsZaehler;
            }
            set
            {
                if (this._UebermittlungsZaehler != value)
                {
                    this._UebermittlungsZaehler = value;
                    this.NotifyPropertyChanged("UebermittlungsZaehler");
                }
            }
        }

        /// <summary>XmlBlob: </summary>
        [DataMember(Order = 6, Name = "XmlBlob")]
        private object _XmlBlob = null;


        /// <summary>XmlBlob</summary>
        [DataelementAttribute(10106, "Torderel.Irw.ProjectInventory")]
        [Browsable(true)]
        [DisplayName("XmlBlob")]
        [ReadOnly(false)]
        [TypeConverter(typeof(DataelementValueTypeConverter))]
        public object XmlBlob
        {
            get
            {
                return this._XmlBlob;
            }
            set
            {
                if (this._XmlBlob != value)
                {
                    this._XmlBlob = value;
                    this.NotifyPropertyChanged("XmlBlob");
                }
            }
        }

        /// <summary>RtfBlob: </summary>
        [DataMember(Order = 7, Name = "RtfBlob")]
        private object _RtfBlob = null;


        /// <summary>RtfBlob</summary>
        [DataelementAttribute(10106, "Torderel.Irw.ProjectInventory")]
        [Browsable(true)]
        [DisplayName("RtfBlob")]
        [ReadOnly(false)]
        [TypeConverter(typeof(DataelementValueTypeConverter))]
        public object RtfBlob
        {
            get
            {
                return this._RtfBlob;
            }
            set
            {
                if (this._RtfBlob != value)
                {
                    this._RtfBlob = value;
                    this.NotifyPropertyChanged("RtfBlob");
                }
            }
        }

        /// <summary>PdfBlob: </summary>
        [DataMember(Order = 8, Name = "PdfBlob")]
        private object _PdfBlob = null;


        /// <summary>PdfBlob</summary>
        [DataelementAttribute(10106, "Torderel.Irw.ProjectInventory")]
        [Browsable(true)]
        [DisplayName("PdfBlob")]
        [ReadOnly(false)]
        [TypeConverter(typeof(DataelementValueTypeConverter))]
        public object PdfBlob
        {
            get
            {
                return this._PdfBlob;
            }
            set
            {
                if (this._PdfBlob != value)
                {
                    this._PdfBlob = value;
                    this.NotifyPropertyChanged("PdfBlob");
                }
            }
        }

        /// <summary>Gets or sets the specified property.</summary>
        /// <param name="index">Name of the entity property to be set.</param>
        /// <value>Value of the entity property to be set.</value>
        [Browsable(false)]
        public override object this[string index]
        {
            get
            {
                return this[IndexFromName(index)];
            }

            set
            {
                this[IndexFromName(index)] = value;
            }
        }

        /// <summary>Gets or sets the specified property.</summary>
        /// <param name="index">Index of the entity property to be set.</param>
        /// <value>Value of the entity property to be set.</value>
        [Browsable(false)]
        public override object this[int index]
        {
            get
            {
                return SmartObjectExtensions<TmVerwaltung_BlobSmart, ITmVerwaltung_Blob>.GetValue(this, index);
            }
            set
            {
                SmartObjectExtensions<TmVerwaltung_BlobSmart, ITmVerwaltung_Blob>.SetValue(this, index, value);
            }
        }

        /// <summary>Returns name of the property specified by it's index.</summary>
        /// <param name="propertyIndex">Index of the property.</param>
        /// <returns>Name of the property.</returns>
        public override string NameFromIndex(int propertyIndex)
        {
            return TmVerwaltung_BlobConstants.NameFromIndex(propertyIndex);
        }

        /// <summary>Returns the index of the property specified by it's name.</summary>
        /// <param name="propertyName"> Name of the property.</param>
        /// <returns> Index of the property.</returns>
        public int IndexFromName(string propertyName)
        {
            return TmVerwaltung_BlobConstants.IndexFromName(propertyName);
        }

        /// <summary>Creates a new entity of type <see cref="ITmVerwaltung_Blob" />. </summary>
        /// <returns>The new object. </returns>
        public ITmVerwaltung_Blob Clone()
        {
            return new TmVerwaltung_BlobSmart();
        }

        /// <summary>Creates a new entity of type <see cref="ITmVerwaltung_Blob" /> which is a copy of the current entity.</summary>
        /// <returns>The new object.</returns>
        public ITmVerwaltung_Blob Copy()
        {
            TmVerwaltung_BlobSmart result = new TmVerwaltung_BlobSmart();
            Copy((ITmVerwaltung_Blob)result, (ITmVerwaltung_Blob)this);
            return result;
        }

        /// <summary>Copies values of the source entity into the destination entity.</summary>
        /// <param name="src">The source.</param>
        /// <param name="dest">The destination.</param>
        public static void Copy(ITmVerwaltung_Blob dest, ITmVerwaltung_Blob src)
        {
            SmartObjectExtensions<TmVerwaltung_BlobSmart, ITmVerwaltung_Blob>.Copy(src, dest);
        }

        /// <summary>Creates a new <see cref="TmVerwaltung_BlobSmart" />.</summary>
        /// <param name="values">The values to be set.</param>
        /// <returns>The new object.</returns>
        public static TmVerwaltung_BlobSmart FromArray(object[] values)
        {
            TmVerwaltung_BlobSmart source = new TmVerwaltung_BlobSmart();
            SmartObjectExtensions<TmVerwaltung_BlobSmart, ITmVerwaltung_Blob>.Init(source, values);
            return source;
        }

        /// <summary>Creates an array of object values.</summary>
        /// <returns>The object values.</returns>
        public override object[] ToArray()
        {
            return SmartObjectExtensions<TmVerwaltung_BlobSmart, ITmVerwaltung_Blob>.ToArray(this);
        }

        /// <summary>Initializes the current entity with the contents of the subject entity.</summary>
        /// <param name="item">The item.</param>
        public void Init(ITmVerwaltung_Blob item)
        {
            Copy(this, item);
        }

        /// <summary>Initializes the current entity with the contents of the data reader.</summary>
        /// <param name="reader">The data reader.</param>
        public override void Init(IDataReader reader)
        {
            SmartObjectExtensions<TmVerwaltung_BlobSmart, ITmVerwaltung_Blob>.Init(this, reader);
        }

        /// <summary>Initializes the current entity with the contents of the data reader.</summary>
        /// <param name="reader">The data reader.</param>
        /// <param name="fieldArray">List of fields.</param>
        public override void Init(IDataReader reader, int[] fieldArray)
        {
            SmartObjectExtensions<TmVerwaltung_BlobSmart, ITmVerwaltung_Blob>.Init(this, reader, fieldArray);
        }

        /// <summary>Compares <see cref="TmVerwaltung_BlobSmart" />  Items.</summary>
        /// <param name="item">The object to compare with.</param>
        /// <returns>Returns true if both refer to the same object.</returns>
        public bool Equals(ITmVerwaltung_Blob item)
        {
            return ReferenceEquals(this, item);
        }

        /// <summary>
        /// Initializes a new instance of the TmVerwaltung_BlobSmart class.
        /// </summary>
        public TmVerwaltung_BlobSmart()
        {
        }
    }
}
