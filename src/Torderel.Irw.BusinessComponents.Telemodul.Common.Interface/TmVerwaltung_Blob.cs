using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;

// generated on both class and metadata level
namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
	/// <summary>Represents a TmVerwaltung_Blob object, which is mapped to the TmVerwaltung_Blob table in the database
	/// <xref:D:\BusinessComponents\Telemodul\RWTelemodulPro\Metadata\TmMetaData.dvdm>
	/// of the RWTelemodulPro project.<para/>
	/// Generated: 25.06.2019 13:43:13
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	[Serializable]
	[DbInfo(Alias = "TmVerwaltung_Blob")]
    [Torderel.Framework.Data.DataObjects.IDataObjectImplementationAttribute(typeof(ITmVerwaltung_Blob))]
    public sealed class TmVerwaltung_Blob : MappedDataObjectBase, ITmVerwaltung_Blob
	{
        /// <summary>Returns the specific data objects context of this class.</summary>
	    [GeneratedCode("Cockpit", "")]
	    public static IDataObjectsContext SpecificDataObjectsContext
	    {
	        get { return TmMetaDataDataObjects2Workaround.DataObjectsContext; }
            private set { }
	    }

        /// <summary> Creation of an instance <see cref="IDataObject"/> with a <see cref="DataRow"/> and a <see cref="Type"/>.</summary>
        /// <remarks>This method is being called by factory automatically. <see cref="DataObjectFactory"/></remarks>
        [DataObjectCreator]
        [GeneratedCode("Cockpit", "")]
        public static IDataObject Create(System.Data.DataRow dataContainer, string typeName, IDataObjectsContext context)
        {
            return new TmVerwaltung_Blob(dataContainer, typeName, context ?? SpecificDataObjectsContext);
        }

        /// <summary> Creation of an instance <see cref="IDataObject"/> with a <see cref="DataRow"/> and a <see cref="Type"/>.</summary>
        /// <remarks>This method is being called by factory automatically. <see cref="DataObjectFactory"/></remarks>
        [GeneratedCode("Cockpit", "")]
        public static IDataObject Create(System.Data.DataRow dataContainer, string typeName)
        {
            return new TmVerwaltung_Blob(dataContainer, typeName);
        }

		/// <summary>Registers all metadata factory methods for this class to <see cref="DataObjectFactory"/>. </summary>
        /// <remarks>This method is being called by factory automatically. <see cref="DataObjectFactory"/></remarks>
        [GeneratedCode("Cockpit", "")]
		public new static void RegisterCreators()
		{
			DataObjectFactory.RegisterCreator(typeof(TmVerwaltung_Blob), Create);
		}
		/// <summary>Creates a new TmVerwaltung_Blob object.</summary>
		[GeneratedCode("Cockpit", "")]
        public TmVerwaltung_Blob() : this(true, SpecificDataObjectsContext) { }

		/// <summary>Creates a new TmVerwaltung_Blob object with the specific data objects context.</summary>
		[GeneratedCode("Cockpit", "")]
        public TmVerwaltung_Blob(IDataObjectsContext context) : this(true, context ?? SpecificDataObjectsContext) { if (context != null) SpecificDataObjectsContext = context; }

		/// <summary>Creates a new TmVerwaltung_Blob object with initial values for all its properties  and with the specific data objects context.</summary>
		[GeneratedCode("Cockpit", "")]
		internal TmVerwaltung_Blob(bool createFromScratch, IDataObjectsContext context) : base("TmVerwaltung_Blob", context ?? SpecificDataObjectsContext, createFromScratch)
		{
		    if (context != null)
		    	SpecificDataObjectsContext = context;
		}

        [GeneratedCode("Cockpit", "")]
        public TmVerwaltung_Blob(System.Data.DataRow row) : this(row, "TmVerwaltung_Blob", SpecificDataObjectsContext) { }

        [GeneratedCode("Cockpit", "")]
        public TmVerwaltung_Blob(System.Data.DataRow row, string typeName) : base(row, typeName, SpecificDataObjectsContext) { }

        [GeneratedCode("Cockpit", "")]
        public TmVerwaltung_Blob(System.Data.DataRow row, string typeName, IDataObjectsContext context) : base(row, typeName, context ?? SpecificDataObjectsContext)
		{
		    if (context != null)
		    	SpecificDataObjectsContext = context;
		}

        [GeneratedCode("Cockpit", "")]
        internal TmVerwaltung_Blob(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{}

#region Access operations according to the snapshot <see langword="class" /> of the object

		/// <summary>Returns MdtId</summary>
		[GeneratedCode("Cockpit", "")]
		public  int MdtId
		{
			get { return ( int)GetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.MdtId); }
			set { SetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.MdtId, value); }
		}
		/// <summary>Returns WJ</summary>
		[GeneratedCode("Cockpit", "")]
		public  int WJ
		{
			get { return ( int)GetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.WJ); }
			set { SetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.WJ, value); }
		}
		/// <summary>Returns InsVersion</summary>
		[GeneratedCode("Cockpit", "")]
		public  int InsVersion
		{
			get { return ( int)GetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.InsVersion); }
			set { SetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.InsVersion, value); }
		}
		/// <summary>Returns DelVersion</summary>
		[GeneratedCode("Cockpit", "")]
		public  int DelVersion
		{
			get { return ( int)GetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.DelVersion); }
			set { SetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.DelVersion, value); }
		}
		/// <summary>Returns LfdNr</summary>
		[GeneratedCode("Cockpit", "")]
		public  int LfdNr
		{
			get { return ( int)GetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.LfdNr); }
			set { SetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.LfdNr, value); }
		}
		/// <summary>Returns UebermittlungsZaehler</summary>
		[GeneratedCode("Cockpit", "")]
		public  int UebermittlungsZaehler
		{
			get { return ( int)GetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.UebermittlungsZaehler); }
			set { SetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.UebermittlungsZaehler, value); }
		}
		/// <summary>Returns XmlBlob</summary>
		[GeneratedCode("Cockpit", "")]
		public  object XmlBlob
		{
			get { return ( object)GetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.XmlBlob); }
			set { SetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.XmlBlob, value); }
		}
		/// <summary>Returns RtfBlob</summary>
		[GeneratedCode("Cockpit", "")]
		public  object RtfBlob
		{
			get { return ( object)GetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.RtfBlob); }
			set { SetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.RtfBlob, value); }
		}
		/// <summary>Returns PdfBlob</summary>
		[GeneratedCode("Cockpit", "")]
		public  object PdfBlob
		{
			get { return ( object)GetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.PdfBlob); }
			set { SetPropertyValue((int)TmVerwaltung_BlobConstants.PropertiesEnum.PdfBlob, value); }
		}

        #region Write access for explicit interface member implementations
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		ITmVerwaltung_Blob ITmVerwaltung_Blob.Clone()
		{
			return (ITmVerwaltung_Blob)Clone();
		}
		[GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		ITmVerwaltung_Blob ITmVerwaltung_Blob.Copy()
		{
			return (ITmVerwaltung_Blob)Copy();
		}
		[GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ITmVerwaltung_Blob.Equals(ITmVerwaltung_Blob obj)
		{
			return Equals(obj);
		}
#endregion
#endregion

        #region IDataObject operations

		/// <summary>Creates a new TmVerwaltung_Blob object that has been copied from this object.</summary>
		[GeneratedCode("Cockpit", "")]
		public override IDataObject Clone()
		{
			var newObject = new TmVerwaltung_Blob();
			newObject.InitClone();
			newObject.CopyAllProperties(this);
			return newObject;
		}

		/// <summary>Creates a new TmVerwaltung_Blob object that is the copy of this object.</summary>
		[GeneratedCode("Cockpit", "")]
		public override IDataObject Copy()
		{
			var newObject = new TmVerwaltung_Blob();
			newObject.InitClone();
			newObject.CopyAllProperties(this);
			newObject.CopyAllDataProperties(this);
			return newObject;
		}

		#endregion

		#region IBaseObject operations

		/// <summary>Returns the name of the given property of TmVerwaltung_Blob.</summary>
		[GeneratedCode("Cockpit", "")]
		public override string NameFromIndex(int propertyIndex)
		{
            return TmVerwaltung_BlobConstants.NameFromIndex(propertyIndex);
		}

		/// <summary>Returns the index of the property with the given name of TmVerwaltung_Blob.</summary>
		[GeneratedCode("Cockpit", "")]
		public override int IndexFromName(string propertyName)
		{
            return TmVerwaltung_BlobConstants.IndexFromName(propertyName);
		}

		[GeneratedCode("Cockpit", "")]
		public override object[] ToArray()
		{
			return new object[] {
				MdtId,
				WJ,
				InsVersion,
				DelVersion,
				LfdNr,
				UebermittlungsZaehler,
				XmlBlob,
				RtfBlob,
				PdfBlob};
		}

		[GeneratedCode("Cockpit", "")]
		StringCollection IBaseObject.GetPropertyNames()
		{
			return base.GetPropertyNames();
		}

		[GeneratedCode("Cockpit", "")]
		object IBaseObject.this[int index]
		{
			get { return base[index]; }
			set { base[index] = value; }
		}
		#endregion
	}
}
