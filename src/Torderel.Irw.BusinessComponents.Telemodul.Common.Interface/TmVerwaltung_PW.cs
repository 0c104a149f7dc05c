using Torderel.Framework.Data.DataObjects;
using System.CodeDom.Compiler;
using Torderel.Irw.Kernel;
using System.Data;
using System.Collections.Specialized;
using System;
using System.Runtime.Serialization;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
#region GeneratedCode

	/// \ingroup RWTelemodulProBusinessComponentsCommonInterface
	/// <summary>
	/// A MappedDataObject for : TmVerwaltung_PW.
	/// <para>For details about the data structure see: <see cref="Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.ShowDescription" /></para>
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
	[IDataObjectImplementation(typeof(ITmVerwaltung_PW))]
	[DbInfo(Alias="TmVerwaltung_PW")]
	[Serializable]
	public sealed class TmVerwaltung_PW : MappedDataObjectBase, ITmVerwaltung_PW, IBaseObject
	{
		/// <summary>
		/// The context used when no context is given.
		/// </summary>
		public static Torderel.Framework.Data.DataObjects.IDataObjectsContext SpecificDataObjectsContext
		{
			get { return TmMetaDataDataObjects2Workaround.DataObjectsContext; }
			private set { }
		}

#region Creators

		/// <summary>
		/// This method is used by the DataObjectFactory to create a new TmVerwaltung_PW with its typename property initialized to "TmVerwaltung_PW".
		/// </summary>
		/// <returns>Returns the newly created TmVerwaltung_PW.</returns>
		/// <param name="dataContainer">The DataRow that contains the data for the new Data Object.</param>
		/// <param name="typeName">The typeName of the new Data Object.</param>
		/// <param name="context">The context of the new Data Object.</param>
		[DataObjectCreator]
		public static IDataObject Create(DataRow dataContainer, string typeName, IDataObjectsContext context)
		{
			return new TmVerwaltung_PW(dataContainer, typeName, context ?? SpecificDataObjectsContext);
		}

		/// <summary>
		/// This method is used by the DataObjectFactory to create a new TmVerwaltung_PW with its typename property initialized to "TmVerwaltung_PW".
		/// </summary>
		/// <returns>Returns the newly created TmVerwaltung_PW.</returns>
		/// <param name="dataContainer">The DataRow that contains the data for the new Data Object.</param>
		/// <param name="typeName">The typeName of the new Data Object.</param>
		public static IDataObject Create(DataRow dataContainer, string typeName)
		{
			return new TmVerwaltung_PW(dataContainer, typeName);
		}

		/// <summary>
		/// This method is used by the DataObjectFactory to register the creator.
		/// </summary>
		public static void RegisterCreators()
		{
			DataObjectFactory.RegisterCreator<TmVerwaltung_PW>(new SingleCreator<IDataObject>(Create));
		}
		#endregion Creators



		/// <summary>
		/// Default Constructor
		/// </summary>
		public TmVerwaltung_PW() : this(true, SpecificDataObjectsContext) {}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="context">This is the context that the new Data Object will belong to.</param>
		/// <remarks>
		/// The DataObject will be created automatically with a new DataRow, based on the DataTable
		/// TmVerwaltung_PW as returned by the context.
		/// </remarks>
		public TmVerwaltung_PW(IDataObjectsContext context) : this(true, context ?? SpecificDataObjectsContext)
		{
			if (context != null)
				SpecificDataObjectsContext = context;
		}

		internal TmVerwaltung_PW(bool createFromScratch, IDataObjectsContext context)
		: base("TmVerwaltung_PW", context ?? SpecificDataObjectsContext, createFromScratch)
		{
			if (context != null)
				SpecificDataObjectsContext = context;
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="row">This is the DataRow that contains the underlying data for this object.</param>
		public TmVerwaltung_PW(DataRow row) : this (row, "TmVerwaltung_PW", SpecificDataObjectsContext) {}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="row">This is the DataRow that contains the underlying data for this object.</param>
		/// <param name="typeName">The typeName of the new Data Object.</param>
		public TmVerwaltung_PW(DataRow row, string typeName) : base(row, typeName, SpecificDataObjectsContext) {}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="row">This is the DataRow that contains the underlying data for this object.</param>
		/// <param name="typeName">The typeName of the new Data Object.</param>
		/// <param name="context">The context of the new Data Object.</param>
		public TmVerwaltung_PW(DataRow row, string typeName, IDataObjectsContext context) : base(row, typeName, context ?? SpecificDataObjectsContext)
		{
			if (context != null)
				SpecificDataObjectsContext = context;
		}

		/// <summary>
		/// Constructor used for deserialization.
		/// </summary>
		/// <param name="info">The serialized data.</param>
		/// <param name="context">The streaming context.</param>
		internal TmVerwaltung_PW(SerializationInfo info, StreamingContext context) : base(info, context) {}
	
		#region IDataObject Members

#region GeneratedPropertyAccessCode

		/// <summary>
		/// This property wraps the underlying data. 
		/// <para>For more details see <see cref="Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltung_PWConstants.INS_VERSION" />.</para>
		/// </summary>
		public int InsVersion
		{
			get { return ((System.Int32) this.GetPropertyValue(0)); }
			set { this.SetPropertyValue(0, value);}
		}
		/// <summary>
		/// This property wraps the underlying data. 
		/// <para>For more details see <see cref="Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltung_PWConstants.DEL_VERSION" />.</para>
		/// </summary>
		public int DelVersion
		{
			get { return ((System.Int32) this.GetPropertyValue(1)); }
			set { this.SetPropertyValue(1, value);}
		}
		/// <summary>
		/// This property wraps the underlying data. 
		/// <para>For more details see <see cref="Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltung_PWConstants.LFD_NR" />.</para>
		/// </summary>
		public int LfdNr
		{
			get { return ((System.Int32) this.GetPropertyValue(2)); }
			set { this.SetPropertyValue(2, value);}
		}
		/// <summary>
		/// This property wraps the underlying data. 
		/// <para>For more details see <see cref="Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltung_PWConstants.RIJNDAEL_MANAGED_KEY" />.</para>
		/// </summary>
		public object RijndaelManagedKey
		{
			get { return ((System.Object) this.GetPropertyValue(3)); }
			set { this.SetPropertyValue(3, value);}
		}
		/// <summary>
		/// This property wraps the underlying data. 
		/// <para>For more details see <see cref="Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltung_PWConstants.RIJNDAEL_MANAGED_I_V" />.</para>
		/// </summary>
		public object RijndaelManagedIV
		{
			get { return ((System.Object) this.GetPropertyValue(4)); }
			set { this.SetPropertyValue(4, value);}
		}
		#endregion GeneratedPropertyAccessCode

		ITmVerwaltung_PW ITmVerwaltung_PW.Clone()
		{
			return (ITmVerwaltung_PW) this.Clone();
		}

		ITmVerwaltung_PW ITmVerwaltung_PW.Copy()
		{
			return (ITmVerwaltung_PW) this.Copy();
		}

		bool ITmVerwaltung_PW.Equals(ITmVerwaltung_PW obj)
		{
			return this.Equals(obj);
		}
		/// <summary>
		/// The clone method of the TmVerwaltung_PW.
		/// </summary>
		/// <returns>Return an unchained but identical copy of this TmVerwaltung_PW.
		/// The typeName of the new TmVerwaltung_PW will be initialized as "TmVerwaltung_PW".</returns>
		public override IDataObject Clone()
		{
			TmVerwaltung_PW clone = new TmVerwaltung_PW();
			clone.InitClone();
			clone.CopyAllProperties(this);
			return clone;
		}

		/// <summary>
		/// The copy method of the TmVerwaltung_PW.
		/// </summary>
		/// <returns>Return an unchained but identical copy of this TmVerwaltung_PW.
		/// The typeName of the new TmVerwaltung_PW will be initialized as "TmVerwaltung_PW".</returns>
		public override IDataObject Copy()
		{
			TmVerwaltung_PW clone = new TmVerwaltung_PW();
			clone.InitClone();
			clone.CopyAllProperties(this);
			clone.CopyAllDataProperties(this);
			return clone;
		}

		/// <summary>
		/// Method for deriving Propertynames from their index. Internal use only.
		/// <para>For more details about properties in general, please refer to the class description of <see cref="Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltung_PW" />.</para>
		/// </summary>
		/// <param name="propertyIndex"></param>
		/// <returns></returns>
		public override string NameFromIndex(int propertyIndex)
		{
			return TmVerwaltung_PWConstants.NameFromIndex(propertyIndex);
		}
		
		/// <summary>
		/// Method for deriving index from Propertynames. Internal use only.
		/// <para>For more details about properties in general, please refer to the class description of <see cref="Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltung_PW" />.</para>
		/// </summary>
		/// <param name="propertyName">One of the Constants under TmVerwaltung_PWConstants.cs</param>
		public override int IndexFromName(string propertyName)
		{
			return TmVerwaltung_PWConstants.IndexFromName(propertyName);
		}

		/// <summary>
		/// Get an array of all properties.
		/// <para>For more details about properties in general, please refer to the class description of <see cref="Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltung_PW" />.</para>
		/// </summary>
		public override object[] ToArray()
		{
			return new object[] {InsVersion, DelVersion, LfdNr, RijndaelManagedKey, RijndaelManagedIV};
		}

	#endregion	

#region GenericMappedObjectMembers

		StringCollection IBaseObject.GetPropertyNames()
		{
			return base.GetPropertyNames();
		}
		object IBaseObject.this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				base[index] = value;
			}
		}

#endregion GenericMappedObjectMembers

}
#endregion GeneratedCode
}
