namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.CodeDom.Compiler;
	using System.Data;
	using System.Data.Common;
	using System.Diagnostics.CodeAnalysis;    
	using System.Runtime.Serialization;
	using System.Resources;
	using System.Security.Permissions;

	using Torderel.Framework.Data.DataObjects;
    using Torderel.Framework.Diagnostics.RealTimeTracing;

	using Torderel.Irw.Kernel;
    
	/*
	 * Abgeleitetes Datenobjekt 'ReportObjekte'
	 */
	#region ReportObjekte

	[Serializable]
	[GeneratedCode("Cockpit", "")]
	[IDataObjectImplementation(typeof(IReportObjekte))]
	[DbInfo(Alias="ReportObjekte")]
	public sealed class ReportObjekte : MappedDataObjectBase, IReportObjekte, IBaseObject
	{	
		public static IDataObjectsContext SpecificDataObjectsContext { get; private set; }

		[DataObjectCreator]
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "System.Object")]
		public static IDataObject Create(DataRow dataContainer, string typeName, IDataObjectsContext context)
		{
			return new ReportObjekte(dataContainer, typeName, context ?? SpecificDataObjectsContext);
		}
		public static IDataObject Create(DataRow dataContainer, string typeName)
		{
			return new ReportObjekte(dataContainer, typeName);
		}
		public static void RegisterCreators()
		{
			DataObjectFactory.RegisterCreator<ReportObjekte>(new SingleCreator<IDataObject>(Create));
		} // RegisterCreators()

		// Erzeugung als leeres DataObjekt
		public ReportObjekte() : this(true, SpecificDataObjectsContext) { }
		//
		public ReportObjekte(IDataObjectsContext context) : this(true, (context ?? SpecificDataObjectsContext)) { if (context != null) SpecificDataObjectsContext = context; }


		internal ReportObjekte(bool createFromScratch, IDataObjectsContext context) : base("ReportObjekte", context ?? SpecificDataObjectsContext, createFromScratch) { if (context != null) SpecificDataObjectsContext = context; }

		// Erzeugen eines DataObjekt anhand einer Datenzeile
		public ReportObjekte(DataRow row) : this(row, "ReportObjekte", SpecificDataObjectsContext) { }
		public ReportObjekte(DataRow row, string typeName) : base(row, typeName, SpecificDataObjectsContext) { }
		public ReportObjekte(DataRow row, string typeName, IDataObjectsContext context) : base(row, typeName, context ?? SpecificDataObjectsContext) { if (context != null) SpecificDataObjectsContext = context; }

        // Deserial(ization)-Construktor
		internal ReportObjekte(SerializationInfo info, StreamingContext context) : 
			base(info, context) {}


		#region ReportObjekte: Properties

		#region MdtId: int

		public int MdtId
		{
			get { return (int)GetPropertyValue(0); }
			set { SetPropertyValue(0, value); }
		}
		#endregion

		#region WJ: int

		public int WJ
		{
			get { return (int)GetPropertyValue(1); }
			set { SetPropertyValue(1, value); }
		}
		#endregion

		#region InsVersion: int

		public int InsVersion
		{
			get { return (int)GetPropertyValue(2); }
			set { SetPropertyValue(2, value); }
		}
		#endregion

		#region DelVersion: int

		public int DelVersion
		{
			get { return (int)GetPropertyValue(3); }
			set { SetPropertyValue(3, value); }
		}
		#endregion

		#region ID: int

		public int ID
		{
			get { return (int)GetPropertyValue(4); }
			set { SetPropertyValue(4, value); }
		}
		#endregion

		#region GUID: System.Guid

		public System.Guid GUID
		{
			get { return (System.Guid)GetPropertyValue(5); }
			set { SetPropertyValue(5, value); }
		}
		#endregion

		#region HK: char

		public char HK
		{
			get { return (char)GetPropertyValue(6); }
			set { SetPropertyValue(6, value); }
		}
		#endregion

		#region Name: string

		public string Name
		{
			get { return (string)GetPropertyValue(7); }
			set { SetPropertyValue(7, value); }
		}
		#endregion

		#region Beschreibung: string

		public string Beschreibung
		{
			get { return (string)GetPropertyValue(8); }
			set { SetPropertyValue(8, value); }
		}
		#endregion

		#region SprachID: string

		public string SprachID
		{
			get { return (string)GetPropertyValue(9); }
			set { SetPropertyValue(9, value); }
		}
		#endregion

		#region Anwendung: string

		public string Anwendung
		{
			get { return (string)GetPropertyValue(10); }
			set { SetPropertyValue(10, value); }
		}
		#endregion

		#region Auswertungstyp: string

		public string Auswertungstyp
		{
			get { return (string)GetPropertyValue(11); }
			set { SetPropertyValue(11, value); }
		}
		#endregion

		#region Dokumententyp: string

		public string Dokumententyp
		{
			get { return (string)GetPropertyValue(12); }
			set { SetPropertyValue(12, value); }
		}
		#endregion

		#region Gruppe1: int

		public int Gruppe1
		{
			get { return (int)GetPropertyValue(13); }
			set { SetPropertyValue(13, value); }
		}
		#endregion

		#region Gruppe2: int

		public int Gruppe2
		{
			get { return (int)GetPropertyValue(14); }
			set { SetPropertyValue(14, value); }
		}
		#endregion

		#region Gruppe3: int

		public int Gruppe3
		{
			get { return (int)GetPropertyValue(15); }
			set { SetPropertyValue(15, value); }
		}
		#endregion

		#region ObjektDaten: string

		public string ObjektDaten
		{
			get { return (string)GetPropertyValue(16); }
			set { SetPropertyValue(16, value); }
		}
		#endregion

		#region MiniaturBild: object

		public object MiniaturBild
		{
			get { return (object)GetPropertyValue(17); }
			set { SetPropertyValue(17, value); }
		}
		#endregion

		#region AngelegtVon: string

		public string AngelegtVon
		{
			get { return (string)GetPropertyValue(18); }
			set { SetPropertyValue(18, value); }
		}
		#endregion

		#region AngelegtAm: System.DateTime

		public System.DateTime AngelegtAm
		{
			get { return (System.DateTime)GetPropertyValue(19); }
			set { SetPropertyValue(19, value); }
		}
		#endregion

		#region GeaendertVon: string

		public string GeaendertVon
		{
			get { return (string)GetPropertyValue(20); }
			set { SetPropertyValue(20, value); }
		}
		#endregion

		#region GeaendertAm: System.DateTime

		public System.DateTime GeaendertAm
		{
			get { return (System.DateTime)GetPropertyValue(21); }
			set { SetPropertyValue(21, value); }
		}
		#endregion

		#region Schreibschutz: short

		public short Schreibschutz
		{
			get { return (short)GetPropertyValue(22); }
			set { SetPropertyValue(22, value); }
		}
		#endregion

		#region Version: [ReportVersion in string]

		public string Version
		{
			get { return (string)GetPropertyValue(23); }
			set { SetPropertyValue(23, value); }
		}
		#endregion

		#region Speicherung: [Speicherung in int]

		public int Speicherung
		{
			get { return (int)GetPropertyValue(24); }
			set { SetPropertyValue(24, value); }
		}
		#endregion

		#region KBasisName: string

		public string KBasisName
		{
			get { return (string)GetPropertyValue(25); }
			set { SetPropertyValue(25, value); }
		}
		#endregion

		#region KBasisGUID: System.Guid

		public System.Guid KBasisGUID
		{
			get { return (System.Guid)GetPropertyValue(26); }
			set { SetPropertyValue(26, value); }
		}
		#endregion

		#region KBasisVersion: string

		public string KBasisVersion
		{
			get { return (string)GetPropertyValue(27); }
			set { SetPropertyValue(27, value); }
		}
		#endregion

		#region KBasisSpeicherung: int

		public int KBasisSpeicherung
		{
			get { return (int)GetPropertyValue(28); }
			set { SetPropertyValue(28, value); }
		}
		#endregion

		#region SBasisName: string

		public string SBasisName
		{
			get { return (string)GetPropertyValue(29); }
			set { SetPropertyValue(29, value); }
		}
		#endregion

		#region SBasisGUID: System.Guid

		public System.Guid SBasisGUID
		{
			get { return (System.Guid)GetPropertyValue(30); }
			set { SetPropertyValue(30, value); }
		}
		#endregion

		#region SBasisVersion: string

		public string SBasisVersion
		{
			get { return (string)GetPropertyValue(31); }
			set { SetPropertyValue(31, value); }
		}
		#endregion

		#region SBasisSpeicherung: int

		public int SBasisSpeicherung
		{
			get { return (int)GetPropertyValue(32); }
			set { SetPropertyValue(32, value); }
		}
		#endregion

		#region GueltigVon: System.DateTime

		public System.DateTime GueltigVon
		{
			get { return (System.DateTime)GetPropertyValue(33); }
			set { SetPropertyValue(33, value); }
		}
		#endregion

		#region GueltigBis: System.DateTime

		public System.DateTime GueltigBis
		{
			get { return (System.DateTime)GetPropertyValue(34); }
			set { SetPropertyValue(34, value); }
		}
		#endregion

		#region Stichworte: string

		public string Stichworte
		{
			get { return (string)GetPropertyValue(35); }
			set { SetPropertyValue(35, value); }
		}
		#endregion

        #region Typed methods
		IReportObjekte IReportObjekte.Clone()
		{
			return (IReportObjekte)this.Clone();
		}

		IReportObjekte IReportObjekte.Copy()
		{
			return (IReportObjekte)this.Copy();
		}		
		
		bool IReportObjekte.Equals(IReportObjekte obj)
		{
			return this.Equals(obj);
		}
        #endregion

		#endregion ReportObjekte: Properties

        #region ReportObjekte: Methods

		 /// <summary>
         /// Erstellt eine neue Instanz, die eine Kopie von <see cref="ReportObjekte"/> ist. 
         /// Es werden nur die Eigenschaften kopiert, keine Daten.
         /// </summary>
         /// <returns>Eine neue Instanz des Typs <see cref="ReportObjekte"/>, die eine Kopie von <see cref="ReportObjekte"/> ist, ohne Daten.</returns>
         public override IDataObject Clone() 
		 {
           	 ReportObjekte item = new ReportObjekte();

			 item.InitClone();
			 item.CopyAllProperties(this);
             
             return item;
         }

         /// <summary>
         /// Erstellt eine neue Instanz, die eine Kopie von <see cref="ReportObjekte"/> ist, inkl. der Daten.
         /// </summary>
         /// <returns>Eine neue Instanz des Typs <see cref="ReportObjekte"/>, die eine Kopie von <see cref="ReportObjekte"/> ist, inkl. der Daten.</returns>
		 public override IDataObject Copy()
         {
           	 ReportObjekte item = new ReportObjekte();

			 item.InitClone();
			 item.CopyAllProperties(this);
			 item.CopyAllDataProperties(this);
             
             return item;
		}

	    public override string NameFromIndex(int propertyIndex)
		{
		    return ReportObjekteConstants.NameFromIndex(propertyIndex);
		}

	    public override int IndexFromName(string propertyName)
		{
	        return ReportObjekteConstants.IndexFromName(propertyName);
		}

		/// <summary>
		/// Liefert alle Properties in der im Datenbankschema definierten Reihenfolge
		/// zurück. 
		/// 
		/// Hinweis: Diese Methode dient zur
		/// Herstellung der Kompatibilität zu vorherigen Versionen, die noch nicht
		/// mit deterministischen Feldreihenfolgen gearbeitet haben. Bitte verwenden Sie
		/// diese Methode nicht, wenn Sie die Feldreihenfolge ignorieren können - der Zugriff über
		/// <see cref="IDataObject.IndexFromName"/> und <see cref="IDataObject.GetPropertyValue(int)"/>/<see cref="IDataObject.SetPropertyValue(int,object)"/>
		/// ist deutlich schneller.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public override object[] ToArray()
        {
            return new object[] { MdtId, WJ, InsVersion, DelVersion, ID, GUID, HK, Name, Beschreibung, SprachID, Anwendung, Auswertungstyp, Dokumententyp, Gruppe1, Gruppe2, Gruppe3, ObjektDaten,
                                  MiniaturBild, AngelegtVon, AngelegtAm, GeaendertVon, GeaendertAm, Schreibschutz, Version, Speicherung, KBasisName, KBasisGUID, KBasisVersion, KBasisSpeicherung,
                                  SBasisName, SBasisGUID, SBasisVersion, SBasisSpeicherung, GueltigVon, GueltigBis, Stichworte };
        }
	    
	    #region IBaseObject-Implementation

		StringCollection IBaseObject.GetPropertyNames()
		{
			return base.GetPropertyNames();
		}

		object IBaseObject.this[int a] 
		{
			get { return this[a]; } 
			set { this[a] = value; }
		} 

		#endregion

        #endregion ReportObjekte: Methods
	}
	#endregion ReportObjekte

	/*
	 * Typisierte Datenliste 'ReportObjekteList'
	 */
	#region ReportObjekteList
	[GeneratedCode("Cockpit", "")]
	public sealed class ReportObjekteList : ExtendedMappedDataObjectList<ReportObjekte>, IReportObjekteList
	{	
		public static IDataObjectsContext SpecificDataObjectsContext { get; private set; }

		static ReportObjekteList()
		{
			ExtendedMappedDataObjectList<ReportObjekte>.AddCreator<IReportObjekteList>(
						context => (context != null) ? new ReportObjekteList(context) : new ReportObjekteList());		
		}

		// Erzeugung als leere Datenliste
		public ReportObjekteList() : base("ReportObjekte",  SpecificDataObjectsContext, true) {}
		//
		public ReportObjekteList(IDataObjectsContext context) : base("ReportObjekte", (context ?? SpecificDataObjectsContext), true) { if (context != null) SpecificDataObjectsContext = context; }

		// Erzeugen einer Referenzliste anhand einer Datentabelle
		private ReportObjekteList(DataTable data)
			 : base("ReportObjekte", SpecificDataObjectsContext, data)
		{}		

		// Erstellen eines neuen typisierten DataObjekt
        protected override IDataObject CreateTypedDataObject()
		{
			return new ReportObjekte(false, SpecificDataObjectsContext);
		}
	
		// Erstellen eines typisierten DataObjekt anhand einer Datenzeile
	    protected override IDataObject CreateTypedDataObject(DataRow dataContainer, string typeName)
		{
			return ReportObjekte.Create(dataContainer, typeName);
		}

		#region IExtendedMappedDataObjectList-Implementation

		void IExtendedMappedDataObjectList<IReportObjekte>.RemoveAt(int index)
		{
		    base.RemoveAt(index);
		}

		IReportObjekte IExtendedMappedDataObjectList<IReportObjekte>.this[int index]
		{
			get { return base[index]; }
			set { base[index] = (ReportObjekte) value; }
		} 

		#region ICollection<IReportObjekte> Members

		void IExtendedMappedDataObjectList<IReportObjekte>.Clear()
		{
			base.Clear();
		}


		int IExtendedMappedDataObjectList<IReportObjekte>.Count
		{
			get { return this.Count; }
		}

		bool IExtendedMappedDataObjectList<IReportObjekte>.IsReadOnly
		{
			get { return base.IsReadOnly; }
		}

		#endregion					
		#endregion
		
		#region IReportObjekteList

		IReportObjekte IReportObjekteList.NewReportObjekte()
		{
			return (IReportObjekte)base.NewObject();
		}
		#endregion

		#region IReportObjekteList typed methods

		IReportObjekteList IReportObjekteList.Clone()
		{
			return (IReportObjekteList)this.Clone();
		}
				
		IReportObjekteList IReportObjekteList.Copy()
		{
			return (IReportObjekteList)this.Copy();
		}

		bool IReportObjekteList.Equals(IReportObjekteList obj)
		{
			return this.Equals(obj);
		}

		#endregion

		#region ICloneable-Implementation

		/// <summary>
		/// Erstellt eine Kopie dieser Datenliste. Die Daten werden kopiert,
		/// nicht die Datenzeilen Objekte.
		/// </summary>
		/// <returns>Eine neue Datenliste</returns>
		public override object Clone()
		{
			ReportObjekteList list = new ReportObjekteList(this.CloneContainer());
			list.CopyAllProperties(this, false);

			return list;
		}
		#endregion
		#region IDataObjectList-Implementation
		/// <summary>
		/// Create a deep copy of this data list.
		/// </summary>
		/// <returns>A new copy.</returns>
		public override IDataObjectList Copy()
		{
			ReportObjekteList list = new ReportObjekteList(this.CloneContainer());
			list.CopyAllProperties(this, true);
			list.CopyAllDataProperties(this);

			return list;
		}
		#endregion

		#region IList<IReportObjekte> Members

		int IList<IReportObjekte>.IndexOf(IReportObjekte item)
		{
			return base.IndexOf((IDataObject)item);
		}

		void IList<IReportObjekte>.Insert(int index, IReportObjekte item)
		{
			base.Insert(index, (IDataObject)item);
		}

		void IList<IReportObjekte>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		IReportObjekte IList<IReportObjekte>.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (ReportObjekte)value;
			}
		}

		#endregion

		#region ICollection<IReportObjekte> Members

		void ICollection<IReportObjekte>.Add(IReportObjekte item)
		{
			base.Add((ReportObjekte)item);
		}

		void ICollection<IReportObjekte>.Clear()
		{
			base.Clear();
		}

		bool ICollection<IReportObjekte>.Contains(IReportObjekte item)
		{			
			var dataObject = item as IDataObject;
			if (dataObject == null) 
				return false;
			
			return base.Contains(dataObject);			
		}

		void ICollection<IReportObjekte>.CopyTo(IReportObjekte[] array, int arrayIndex)
		{
			var tmpArray = new IDataObject[Count];
			base.CopyTo(tmpArray, 0);
			Array.Copy(tmpArray, 0, array, arrayIndex, tmpArray.Length); 
		}

		int ICollection<IReportObjekte>.Count
		{
			get { return base.Count; }
		}

		bool ICollection<IReportObjekte>.IsReadOnly
		{
			get { return base.IsReadOnly; }
		}

		bool ICollection<IReportObjekte>.Remove(IReportObjekte item)
		{
			var dataObject = item as IDataObject;
			if (dataObject == null)
				return false;

			var index = IndexOf(dataObject);
			if (index > -1)
			{
				base.RemoveAt(index);
				return true;
			}

			return false;
		}

		#endregion

		#region IEnumerable<IReportObjekte> Members

		IEnumerator<IReportObjekte> IEnumerable<IReportObjekte>.GetEnumerator()
		{
			var list = this;
			for (int i = 0; i < list.Count; i++)
				yield return (IReportObjekte)list[i];
		}

		#endregion

	}
	#endregion ReportObjekteList
}
