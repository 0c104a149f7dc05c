namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;
	using System.Collections.Specialized;
	using System.Data;
	using System.Linq;
	using System.Runtime.Serialization;

	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.Data;
	using Torderel.Framework.Data.DataObjects;

	using Torderel.Irw.Kernel;
/*
  Class ReportBausteine
*/

	/// <summary>
	/// Class implementation of %ReportBausteine
	/// </summary>
	[IDataObjectImplementationAttribute(typeof(IReportBausteine))]
	[DbInfoAttribute(Alias = "ReportBausteine")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
	[Serializable]
	public sealed class ReportBausteine : MappedDataObjectBase, IReportBausteine, Torderel.Irw.Kernel.IBaseObject
	{
		#region Context/Range

		/// <summary>
		/// DataObjects context property
		/// </summary>
		public static IDataObjectsContext SpecificDataObjectsContext{get;private set;}

		/// <summary>
		/// Creates a new object by the given parameters. (Used by factory to create with context)
		/// </summary>
		/// <param name="dataContainer">The data container that holds the column mapping</param>
		/// <param name="typeName">The name of the data object that is represented by the data container</param>
		/// <param name="context">The data object context to pass into the data objects constructor.</param>
		/// <returns>An instance of the data object according to the configured creator.</returns>
		[DataObjectCreatorAttribute]
		public static IDataObject Create(DataRow dataContainer, string typeName, IDataObjectsContext context)
		{
			return new ReportBausteine(dataContainer, typeName, context ?? SpecificDataObjectsContext);
		}

		/// <summary>
		/// Creates a new object by the given parameters. (Used by factory to create without context)
		/// </summary>
		/// <param name="dataContainer">The data container that holds the column mapping</param>
		/// <param name="typeName">The name of the data object that is represented by the data container</param>
		/// <returns>An instance of the data object according to the configured creator.</returns>
		public static IDataObject Create(DataRow dataContainer, string typeName)
		{
			return new ReportBausteine(dataContainer, typeName);
		}

		/// <summary>
		/// Register the creation function. Will be called on module (de)initialization (plug-in loading).
		/// </summary>
		public static void RegisterCreators()
		{
			DataObjectFactory.RegisterCreator<ReportBausteine>(new SingleCreator<IDataObject>(Create));
		}
		#endregion
/*
  Class ReportBausteine (ctors)
*/ 
		/// <summary>Constructs an empty <code>ReportBausteine</code></summary>
		public ReportBausteine() : this(true, SpecificDataObjectsContext)
		{
		}

		/// <summary>
		/// Constructs an empty <code>ReportBausteine</code>
		/// Sets range adapters according to the given context
		/// </summary>
		public ReportBausteine(IDataObjectsContext context)
			: this(true, context ?? SpecificDataObjectsContext)
		{
			if (context != null)
			{
				SpecificDataObjectsContext = context;
			}
		}

		/// <summary>Constructs an empty <code>ReportBausteine</code></summary>
		internal ReportBausteine(bool createFromScratch, IDataObjectsContext context)
			: base("ReportBausteine", context ?? SpecificDataObjectsContext, createFromScratch)
		{
			if (context != null)
				SpecificDataObjectsContext = context;
		}

		/// <summary>
		/// Reconstructing object ctor
		/// </summary>
	 	/// <param name="row">DataRow</param>
		public ReportBausteine(DataRow row)
			: this(row, "ReportBausteine", SpecificDataObjectsContext)
		{
		}

		/// <summary>
		/// Reconstructing object ctor with given typename
		/// </summary>
	 	/// <param name="row">DataRow</param>
		/// <param name="typeName">Name of the type</param>
		public ReportBausteine(DataRow row, string typeName)
			: base(row, typeName, SpecificDataObjectsContext)
		{
		}

		/// <summary>
		/// Reconstructing object ctor with given typename
		/// Sets range adapters according to the given context
		/// </summary>
	 	/// <param name="row">DataRow</param>
		/// <param name="typeName">Name of the type</param>
		/// <param name="context">DataObjectsContext</param>
		public ReportBausteine(DataRow row, string typeName, IDataObjectsContext context)
			: base(row, typeName, context ?? SpecificDataObjectsContext)
		{
			if (context != null)
				SpecificDataObjectsContext = context;
		}

		/// <summary>
		/// Constructs a <code>ReportBausteine</code> from SerializationInfo
		/// </summary>
		internal ReportBausteine(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#region Properties implementation

		/// <summary>
		/// Implementation of interface property %MdtId
		/// </summary>
		public int MdtId
		{
			get
			{
				return (int)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.MdtId);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.MdtId, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %WJ
		/// </summary>
		public int WJ
		{
			get
			{
				return (int)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.WJ);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.WJ, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %SprachID
		/// </summary>
		public string SprachID
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.SprachID);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.SprachID, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %Herkunft
		/// </summary>
		public char Herkunft
		{
			get
			{
				return (char)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Herkunft);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Herkunft, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %Anwendung
		/// </summary>
		public string Anwendung
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Anwendung);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Anwendung, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %Kategorie1
		/// </summary>
		public string Kategorie1
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Kategorie1);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Kategorie1, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %Kategorie2
		/// </summary>
		public string Kategorie2
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Kategorie2);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Kategorie2, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %Kategorie3
		/// </summary>
		public string Kategorie3
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Kategorie3);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Kategorie3, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %Versionsnummer
		/// </summary>
		public int Versionsnummer
		{
			get
			{
				return (int)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Versionsnummer);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Versionsnummer, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %NameIntern
		/// </summary>
		public string NameIntern
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.NameIntern);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.NameIntern, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %NameOfl
		/// </summary>
		public string NameOfl
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.NameOfl);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.NameOfl, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %GuidBaustein
		/// </summary>
		public Guid GuidBaustein
		{
			get
			{
				return (Guid)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.GuidBaustein);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.GuidBaustein, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %TypId
		/// </summary>
		public short TypId
		{
			get
			{
				return (short)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.TypId);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.TypId, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %AngelegtVon
		/// </summary>
		public string AngelegtVon
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.AngelegtVon);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.AngelegtVon, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %AngelegtAm
		/// </summary>
		public DateTime AngelegtAm
		{
			get
			{
				return (DateTime)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.AngelegtAm);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.AngelegtAm, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %GeaendertVon
		/// </summary>
		public string GeaendertVon
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.GeaendertVon);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.GeaendertVon, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %GeaendertAm
		/// </summary>
		public DateTime GeaendertAm
		{
			get
			{
				return (DateTime)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.GeaendertAm);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.GeaendertAm, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %Beschreibung
		/// </summary>
		public string Beschreibung
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Beschreibung);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Beschreibung, value);
			}
		}

		/// <summary>
		/// Implementation of interface property %Rdl
		/// </summary>
		public string Rdl
		{
			get
			{
				return (string)base.GetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Rdl);
			}
			set
			{
				base.SetPropertyValue((int)ReportBausteineConstants.PropertiesEnum.Rdl, value);
			}
		}
		#endregion

		#region methods

		#region IReportBausteine implementations

		/// <summary>
		/// Clone this instance
		/// </summary>
		IReportBausteine IReportBausteine.Clone()
		{
			return (IReportBausteine)Clone();
		}

		/// <summary>
		/// Copys this instance
		/// </summary>
		IReportBausteine IReportBausteine.Copy()
		{
			return (IReportBausteine)Copy();
		}

		/// <summary>
		/// Checks if objects are identical
		/// </summary>
		/// <param name="obj">Object to check</param>
		/// <returns>True if objects are identical, otherwise false</returns>
		bool IReportBausteine.Equals(IReportBausteine obj)
		{
			return this.Equals((object)obj);
		}
		#endregion
/*
  Class ReportBausteine (methods)
*/ 
		/// <summary>Clones the <code>ReportBausteine</code></summary>
		public override IDataObject Clone()
		{
			ReportBausteine obj = new ReportBausteine();
			obj.InitClone();
			obj.CopyAllProperties(this);
			return obj;
		}

		/// <summary>Deep copies the <code>ReportBausteine</code> and its data.</summary>
		public override IDataObject Copy()
		{
			ReportBausteine obj = new ReportBausteine();
			obj.InitClone();
			obj.CopyAllProperties(this);
			obj.CopyAllDataProperties(this);
			return obj;
		}
/*
  Class ReportBausteine (method NameFromIndex)
*/ 
		/// <summary>Gets the name of the property given by its index</summary>
		/// <param name="propertyIndex">Property index</param>
		public override string NameFromIndex(int propertyIndex)
		{
			return ReportBausteineConstants.NameFromIndex(propertyIndex);
		}
/*
  Class ReportBausteine (method IndexFromName)
*/ 
		/// <summary>Gets the index of a property given by its name</summary>
		/// <param name="propertyName">Property name</param>
		public override int IndexFromName(string propertyName)
		{
			return ReportBausteineConstants.IndexFromName(propertyName);
		}
/*
  Class ReportBausteine (method ToArray)
*/ 
		/// <summary>Returns the property values as an array</summary>
		public override object[] ToArray()
		{
			return new object[] {MdtId, WJ, SprachID, Herkunft, Anwendung, Kategorie1, Kategorie2, Kategorie3, Versionsnummer, NameIntern, NameOfl, GuidBaustein, TypId, AngelegtVon, AngelegtAm, GeaendertVon, GeaendertAm, Beschreibung, Rdl};
		}
		#endregion

		#region interface dispatch

		StringCollection Torderel.Irw.Kernel.IBaseObject.GetPropertyNames()
		{
			return base.GetPropertyNames();
		}

		object Torderel.Irw.Kernel.IBaseObject.this[int a]
		{
			get
			{
				return base[a];
			}
			set
			{
				base[a] = value;
			}
		}
		#endregion
	}
}
