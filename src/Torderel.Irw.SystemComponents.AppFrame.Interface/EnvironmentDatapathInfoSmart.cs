using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Dataelements;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
	#region SmartDataObject
	///<summary>
	///<para> DataObject-Wrapper for server based DataObject EnvironmentDatapathInfo.</para>
	///</summary>
	[Serializable]
	[GeneratedCode("Cockpit", "")]
	[TypeDescriptionProvider(typeof(SmartObjectExtensions<EnvironmentDatapathInfoSmart, IEnvironmentDatapathInfo>.TypeDescriptionProvider))]
	[DataContract]
	[DbInfo(Alias = "EnvironmentDatapathInfo")]
	public sealed class EnvironmentDatapathInfoSmart : SmartDataObject, IEnvironmentDatapathInfo
	{
		[DataMember(Name="Datapath", Order=0)] private string _Datapath;
		[DataMember(Name="DatapathDnc", Order=1)] private string _DatapathDnc;
		[DataMember(Name="DatapathDescription", Order=2)] private string _DatapathDescription;
		[DataMember(Name="ComponentID", Order=3)] private string _ComponentID;
		[DataMember(Name="DataCategory", Order=4)] private string _DataCategory;
		[DataMember(Name="MachineName", Order=5)] private string _MachineName;
		[DataMember(Name="IsVisible", Order=6)] private int _IsVisible;
		[DataMember(Name="IsAvailable", Order=7)] private int _IsAvailable;
		[DataMember(Name="IsRemoteDirectory", Order=8)] private int _IsRemoteDirectory;
		[DataMember(Name="IsInstallDirectory", Order=9)] private int _IsInstallDirectory;
		[DataMember(Name="DatapathId", Order=10)] private System.Guid? _DatapathId;

		[Browsable(true)]
		[ReadOnly(false)]
		public string Datapath { get { return _Datapath; } set { if ( _Datapath != value ) { _Datapath = value; NotifyPropertyChanged("Datapath"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string DatapathDnc { get { return _DatapathDnc; } set { if ( _DatapathDnc != value ) { _DatapathDnc = value; NotifyPropertyChanged("DatapathDnc"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string DatapathDescription { get { return _DatapathDescription; } set { if ( _DatapathDescription != value ) { _DatapathDescription = value; NotifyPropertyChanged("DatapathDescription"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string ComponentID { get { return _ComponentID; } set { if ( _ComponentID != value ) { _ComponentID = value; NotifyPropertyChanged("ComponentID"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string DataCategory { get { return _DataCategory; } set { if ( _DataCategory != value ) { _DataCategory = value; NotifyPropertyChanged("DataCategory"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string MachineName { get { return _MachineName; } set { if ( _MachineName != value ) { _MachineName = value; NotifyPropertyChanged("MachineName"); } } }

		[Browsable(true)]
		[Dataelement(2328, "Torderel.Irw.ProjectInventory")]
		[DisplayName("IsVisible")]
		[TypeConverter(typeof(DataelementValueTypeConverter))]
		[ReadOnly(false)]
		public int IsVisible { get { return _IsVisible; } set { if ( _IsVisible != value ) { _IsVisible = value; NotifyPropertyChanged("IsVisible"); } } }

		[Browsable(true)]
		[Dataelement(2328, "Torderel.Irw.ProjectInventory")]
		[DisplayName("IsAvailable")]
		[TypeConverter(typeof(DataelementValueTypeConverter))]
		[ReadOnly(false)]
		public int IsAvailable { get { return _IsAvailable; } set { if ( _IsAvailable != value ) { _IsAvailable = value; NotifyPropertyChanged("IsAvailable"); } } }

		[Browsable(true)]
		[Dataelement(2328, "Torderel.Irw.ProjectInventory")]
		[DisplayName("IsRemoteDirectory")]
		[TypeConverter(typeof(DataelementValueTypeConverter))]
		[ReadOnly(false)]
		public int IsRemoteDirectory { get { return _IsRemoteDirectory; } set { if ( _IsRemoteDirectory != value ) { _IsRemoteDirectory = value; NotifyPropertyChanged("IsRemoteDirectory"); } } }

		[Browsable(true)]
		[Dataelement(2328, "Torderel.Irw.ProjectInventory")]
		[DisplayName("IsInstallDirectory")]
		[TypeConverter(typeof(DataelementValueTypeConverter))]
		[ReadOnly(false)]
		public int IsInstallDirectory { get { return _IsInstallDirectory; } set { if ( _IsInstallDirectory != value ) { _IsInstallDirectory = value; NotifyPropertyChanged("IsInstallDirectory"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public System.Guid? DatapathId { get { return _DatapathId; } set { if ( _DatapathId != value ) { _DatapathId = value; NotifyPropertyChanged("DatapathId"); } } }

		#region indexer
		///<summary>
		///<para>Returns value of property with the specified name.</para>
		///</summary>
		[Browsable(false)]
		public override object this[string index]
		{
			get { return this[IndexFromName(index)]; }
			set { this[IndexFromName(index)] = value; }
		}

		///<summary>
		///<para>Returns value of property with the specified index.</para>
		///</summary>
		[Browsable(false)]
		public override object this[int index]
		{
			get { return SmartObjectExtensions<EnvironmentDatapathInfoSmart, IEnvironmentDatapathInfo>.GetValue(this, index); }
			set { SmartObjectExtensions<EnvironmentDatapathInfoSmart, IEnvironmentDatapathInfo>.SetValue(this, index, value); }
		}
		#endregion

		public override string NameFromIndex(int propertyIndex)
		{
			return EnvironmentDatapathInfoConstants.NameFromIndex(propertyIndex);
		}
		public int IndexFromName(string propertyName)
		{
			return EnvironmentDatapathInfoConstants.IndexFromName(propertyName);
		}
		public IEnvironmentDatapathInfo Clone()
		{
			return new EnvironmentDatapathInfoSmart();
		}
		#region copy constructor
		public IEnvironmentDatapathInfo Copy()
		{
			EnvironmentDatapathInfoSmart obj = new EnvironmentDatapathInfoSmart();
			Copy(obj, this);
			return obj;
		}

		public static void Copy(IEnvironmentDatapathInfo dest, IEnvironmentDatapathInfo src)
		{
			SmartObjectExtensions<EnvironmentDatapathInfoSmart, IEnvironmentDatapathInfo>.Copy(src, dest);
		}
		#endregion
		#region FromArray
		///<summary>
		///<para>Creates new instance of the class EnvironmentDatapathInfoSmart from values contained in parameter <paramref name="values"/>.</para>
		///</summary>
		public static EnvironmentDatapathInfoSmart FromArray(object[] values)
		{
			var item = new EnvironmentDatapathInfoSmart();
			SmartObjectExtensions<EnvironmentDatapathInfoSmart, IEnvironmentDatapathInfo>.Init(item, values);
			return item;
		}
		public override object[] ToArray()
		{
			return SmartObjectExtensions<EnvironmentDatapathInfoSmart, IEnvironmentDatapathInfo>.ToArray(this);
		}
		#endregion
		#region Init
		public void Init(IEnvironmentDatapathInfo item)
		{
			Copy(this, item);
		}
		public override void Init(IDataReader reader)
		{
			SmartObjectExtensions<EnvironmentDatapathInfoSmart, IEnvironmentDatapathInfo>.Init(this, (IDataRecord)reader);
		}

		public override void Init(IDataReader reader, int[] fieldArray)
		{
			SmartObjectExtensions<EnvironmentDatapathInfoSmart, IEnvironmentDatapathInfo>.Init(this, (IDataRecord)reader, fieldArray);
		}
		#endregion

		#region IEquatable<IEnvironmentDatapathInfo>
		public bool Equals(IEnvironmentDatapathInfo item)
		{
			return ReferenceEquals(this, item);
		}
		#endregion
	}
	#endregion
	#region SmartDataObjectList
	///<summary>
	///<para> Server based list of EnvironmentDatapathInfo DataObject-Wrapper.</para>
	///</summary>
	[Serializable]
	[GeneratedCode("Cockpit", "")]
	[DbInfo(Alias = "EnvironmentDatapathInfo")]
	public sealed class EnvironmentDatapathInfoSmartList : SmartDataObjectList<EnvironmentDatapathInfoSmart>, IEnvironmentDatapathInfoList
	{
		static EnvironmentDatapathInfoSmartList()
		{
			SmartDataObjectList<EnvironmentDatapathInfoSmart>.AddCreator<IEnvironmentDatapathInfoList >( () => { return new EnvironmentDatapathInfoSmartList();} );
		}
		#region constructors
		public EnvironmentDatapathInfoSmartList()
			: base("EnvironmentDatapathInfo", Enum.GetNames(typeof(EnvironmentDatapathInfoConstants.PropertiesEnum)).Length)
		{
		}

		public EnvironmentDatapathInfoSmartList(IDataObjectsContext context)
			: base("EnvironmentDatapathInfo", Enum.GetNames(typeof(EnvironmentDatapathInfoConstants.PropertiesEnum)).Length)
		{

		}
		#endregion

		#region object creators
		public IEnvironmentDatapathInfo NewEnvironmentDatapathInfo()
		{
			return new EnvironmentDatapathInfoSmart();
		}

		public override IBaseObject NewRow()
		{
			return NewEnvironmentDatapathInfo();
		}
		#endregion
		#region copy constructor
		public IEnvironmentDatapathInfoList Clone()
		{
			return new EnvironmentDatapathInfoSmartList();
		}

		public IEnvironmentDatapathInfoList Copy()
		{
			EnvironmentDatapathInfoSmartList list = new EnvironmentDatapathInfoSmartList();
			for (int i = 0, l = this.Count; i < l; ++i)
			{
				IEnvironmentDatapathInfo item = this[i];
				IEnvironmentDatapathInfo itemCopy = item.Copy();
				list.Add((IBaseObject)itemCopy);
			}
			if (TemporalDataVersion != null)
			{
				list.TemporalDataVersion = new TemporalDataVersion(this.TemporalDataVersion.TransactionNumber);
			}
			return list;
		}
		#endregion
		#region IEquatable<IEnvironmentDatapathInfoList>
		public bool Equals(IEnvironmentDatapathInfoList obj)
		{
			if (ReferenceEquals(obj, this))
				return true;
			return false;
		}
		#endregion
		#region IFillFromList<IEnvironmentDatapathInfoList,IEnvironmentDatapathInfo>
		public int FillListFromList( IEnvironmentDatapathInfoList list )
		{
			int count = ((IExtendedMappedDataObjectList<IEnvironmentDatapathInfo>)list).Count;
			for (int i = 0; i < count; ++i )
			{
				var item = ((IExtendedMappedDataObjectList<IEnvironmentDatapathInfo>)list)[i];
				EnvironmentDatapathInfoSmart newItem = new EnvironmentDatapathInfoSmart();
				EnvironmentDatapathInfoSmart.Copy(newItem, item);
				base.Add(newItem);
			}
			return count;
		}
		#endregion
		#region IMappedDataObjectList<IEnvironmentDatapathInfo>
		void IExtendedMappedDataObjectList<IEnvironmentDatapathInfo>.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		IEnvironmentDatapathInfo IExtendedMappedDataObjectList<IEnvironmentDatapathInfo>.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (EnvironmentDatapathInfoSmart)value; }
		}

		void IExtendedMappedDataObjectList<IEnvironmentDatapathInfo>.Clear()
		{
			this.Clear();
		}

		int IExtendedMappedDataObjectList<IEnvironmentDatapathInfo>.Count { get { return this.Count; } }
		bool IExtendedMappedDataObjectList<IEnvironmentDatapathInfo>.IsReadOnly{get{return IsReadOnly;}}
		#endregion
		#region IList<IEnvironmentDatapathInfo>
		int IList<IEnvironmentDatapathInfo>.IndexOf(IEnvironmentDatapathInfo item)
		{
			EnvironmentDatapathInfoSmart dataobj = item as EnvironmentDatapathInfoSmart;
			if (dataobj == null)
				return -1;

			return IndexOf(dataobj);
		}

		void IList<IEnvironmentDatapathInfo>.Insert(int index, IEnvironmentDatapathInfo item)
		{
			EnvironmentDatapathInfoSmart dataobj = item as EnvironmentDatapathInfoSmart;
			if (dataobj == null)
				return;

			Insert(index, dataobj);
		}

		void IList<IEnvironmentDatapathInfo>.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		IEnvironmentDatapathInfo IList<IEnvironmentDatapathInfo>.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (EnvironmentDatapathInfoSmart)value; }
		}
		#endregion
		#region ICollection<IEnvironmentDatapathInfo>
		void ICollection<IEnvironmentDatapathInfo>.Add(IEnvironmentDatapathInfo item)
		{
			base.Add((IBaseObject)item);
		}

		void ICollection<IEnvironmentDatapathInfo>.Clear()
		{
			this.Clear();
		}

		bool ICollection<IEnvironmentDatapathInfo>.Contains(IEnvironmentDatapathInfo item)
		{
			EnvironmentDatapathInfoSmart dataobj = item as EnvironmentDatapathInfoSmart;
			if (dataobj == null)
				return false;

			return Contains(dataobj);
		}

		void ICollection<IEnvironmentDatapathInfo>.CopyTo(IEnvironmentDatapathInfo[] array, int arrayIndex)
		{
			EnvironmentDatapathInfoSmart[] array2 = new EnvironmentDatapathInfoSmart[Count];
			CopyTo(array2, 0);
			Array.Copy(array2, 0, array, arrayIndex, array2.Length);
		}

		int ICollection<IEnvironmentDatapathInfo>.Count
		{
			get { return this.Count; }
		}

		bool ICollection<IEnvironmentDatapathInfo>.IsReadOnly { get { return IsReadOnly; } }

		bool ICollection<IEnvironmentDatapathInfo>.Remove(IEnvironmentDatapathInfo item)
		{
			EnvironmentDatapathInfoSmart dataobj = item as EnvironmentDatapathInfoSmart;
			if (dataobj == null)
				return false;
			int index = IndexOf(dataobj);
			if (index > -1)
			{
				RemoveAt(index);
				return true;
			}
			return false;
		}
		#endregion
		#region IEnumerable<IEnvironmentDatapathInfo>

		IEnumerator<IEnvironmentDatapathInfo> IEnumerable<IEnvironmentDatapathInfo>.GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return this[i];
		}

		#endregion
		public override void Sort(SortField[] sortFields)
		{
			IComparer<EnvironmentDatapathInfoSmart> comparer = SmartDataObject.GetComparer<EnvironmentDatapathInfoSmart>(sortFields);
			base.Sort(comparer);
		}
		#region IExtendedMappedDataObjectList implcitly
		IDataObject IExtendedMappedDataObjectList.this[int index] { get { throw new InvalidOperationException(); } }
		void IExtendedMappedDataObjectList.FillMappedFromDataTable(DataTable dt)
		{
			base.FillMappedFromDataTable(dt);
		}
		void IExtendedMappedDataObjectList.Remove(IDataObject dataobj)
		{
			base.Remove(dataobj);
		}
		int IExtendedMappedDataObjectList.Add(IDataObject dataobj)
		{
			return base.Add(dataobj);
		}
		DataTable IExtendedMappedDataObjectList.DataContainer { get { return base.DataContainer; } set { base.DataContainer = value; } }
		#endregion
	}
	#endregion
}
