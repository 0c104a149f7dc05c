using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	/// Diese Klasse enthält sehr viele Informationen
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	[Serializable]
	[TypeDescriptionProvider(typeof(SmartObjectExtensions<AccessRightInfoSmart, IAccessRightInfo>.TypeDescriptionProvider))]
	[DataContract]
	[DbInfo(Alias = "AccessRightInfo")]
	public sealed class AccessRightInfoSmart : SmartDataObject, IAccessRightInfo
	{
		#region Member Variables
		/*Creation*/[DataMember(Name = "BerNr", Order = 0)]
		private int? _BerNr;
		/*Creation*/[DataMember(Name = "MdtNr", Order = 1)]
		private int? _MdtNr;
		/*Creation*/[DataMember(Name = "ConnectionId", Order = 2)]
		private Guid _ConnectionId;
		/*Creation*/[DataMember(Name = "SessionId", Order = 3)]
		private int? _SessionId;
		/*Creation*/[DataMember(Name = "ComputerName", Order = 4)]
		private string _ComputerName;
		/*Creation*/[DataMember(Name = "UserName", Order = 5)]
		private string _UserName;
		/*Creation*/[DataMember(Name = "NukoUserName", Order = 6)]
		private string _NukoUserName;
		/*Creation*/[DataMember(Name = "GroupId", Order = 7)]
		private short _GroupId;
		/*Creation*/[DataMember(Name = "Key", Order = 8)]
		private short _Key;
		/*Creation*/[DataMember(Name = "StringKey", Order = 9)]
		private string _StringKey;
		/*Creation*/[DataMember(Name = "LockObject", Order = 10)]
		private string _LockObject;
		/*Creation*/[DataMember(Name = "Access", Order = 11)]
		private byte _Access;
		/*Creation*/[DataMember(Name = "Reject", Order = 12)]
		private byte _Reject;
		/*Creation*/[DataMember(Name = "Time", Order = 13)]
		private DateTime _Time;
		#endregion

		#region Properties
		/// <summary>
		/// Property BerNr
		/// </summary>
		[ReadOnly(false)]
		[Browsable(true)]
		public int? BerNr
		{
			get { return _BerNr; }
			set
			{
				if (_BerNr == value)
					return;

				_BerNr = value;
				NotifyPropertyChanged("BerNr");
			}
		}
		/// <summary>
		/// Property MdtNr
		/// </summary>
		[ReadOnly(false)]
		[Browsable(true)]
		public int? MdtNr
		{
			get { return _MdtNr; }
			set
			{
				if (_MdtNr == value)
					return;

				_MdtNr = value;
				NotifyPropertyChanged("MdtNr");
			}
		}
		/// <summary>
		/// Property ConnectionId
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public Guid ConnectionId
		{
			get { return _ConnectionId; }
			set
			{
				if (_ConnectionId == value)
					return;

				_ConnectionId = value;
				NotifyPropertyChanged("ConnectionId");
			}
		}
		/// <summary>
		/// Property SessionId
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public int? SessionId
		{
			get { return _SessionId; }
			set
			{
				if (_SessionId == value)
					return;

				_SessionId = value;
				NotifyPropertyChanged("SessionId");
			}
		}
		/// <summary>
		/// Property ComputerName
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public string ComputerName
		{
			get { return _ComputerName; }
			set
			{
				if (_ComputerName == value)
					return;

				_ComputerName = value;
				NotifyPropertyChanged("ComputerName");
			}
		}
		/// <summary>
		/// Property UserName
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public string UserName
		{
			get { return _UserName; }
			set
			{
				if (_UserName == value)
					return;

				_UserName = value;
				NotifyPropertyChanged("UserName");
			}
		}
		/// <summary>
		/// Property NukoUserName
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public string NukoUserName
		{
			get { return _NukoUserName; }
			set
			{
				if (_NukoUserName == value)
					return;

				_NukoUserName = value;
				NotifyPropertyChanged("NukoUserName");
			}
		}
		/// <summary>
		/// Property GroupId
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public short GroupId
		{
			get { return _GroupId; }
			set
			{
				if (_GroupId == value)
					return;

				_GroupId = value;
				NotifyPropertyChanged("GroupId");
			}
		}
		/// <summary>
		/// Property Key
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public short Key
		{
			get { return _Key; }
			set
			{
				if (_Key == value)
					return;

				_Key = value;
				NotifyPropertyChanged("Key");
			}
		}
		/// <summary>
		/// Property StringKey
		/// </summary>
		[ReadOnly(false)]
		[Browsable(true)]
		public string StringKey
		{
			get { return _StringKey; }
			set
			{
				if (_StringKey == value)
					return;

				_StringKey = value;
				NotifyPropertyChanged("StringKey");
			}
		}
		/// <summary>
		/// Property LockObject
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public string LockObject
		{
			get { return _LockObject; }
			set
			{
				if (_LockObject == value)
					return;

				_LockObject = value;
				NotifyPropertyChanged("LockObject");
			}
		}
		/// <summary>
		/// Property Access
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public byte Access
		{
			get { return _Access; }
			set
			{
				if (_Access == value)
					return;

				_Access = value;
				NotifyPropertyChanged("Access");
			}
		}
		/// <summary>
		/// Property Reject
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public byte Reject
		{
			get { return _Reject; }
			set
			{
				if (_Reject == value)
					return;

				_Reject = value;
				NotifyPropertyChanged("Reject");
			}
		}
		/// <summary>
		/// Property Time
		/// </summary>
		[ReadOnly(true)]
		[Browsable(true)]
		public DateTime Time
		{
			get { return _Time; }
			set
			{
				if (_Time == value)
					return;

				_Time = value;
				NotifyPropertyChanged("Time");
			}
		}
		#endregion

		#region Indexer
		/// <summary>
		/// Obtains a property specified by his name.
		/// </summary>
		/// <param name="index">Propertyname</param>
		/// <returns>Propertyvalue</returns>
		[Browsable(false)]
		public override object this[string index]
		{
			get { return this[IndexFromName(index)]; }
			set { this[IndexFromName(index)] = value; }
		}

		/// <summary>
		/// Obtains a property specified by his numeric value.
		/// </summary>
		/// <param name="index">Propertyindex</param>
		/// <returns>Propertyvalue</returns>
		[Browsable(false)]
		public override object this[int index]
		{
			get { return SmartObjectExtensions<AccessRightInfoSmart, IAccessRightInfo>.GetValue(this, index); }
			set { SmartObjectExtensions<AccessRightInfoSmart, IAccessRightInfo>.SetValue(this, index, value); }
		}
		#endregion

		#region Methods
		public override string NameFromIndex(int propertyIndex)
		{
			return AccessRightInfoConstants.NameFromIndex(propertyIndex);
		}
		public int IndexFromName(string propertyName)
		{
			return AccessRightInfoConstants.IndexFromName(propertyName);
		}
		/// <summary>
		/// This method creates a new, empty Info from the same type.
		/// </summary>
		/// <returns></returns>
		public IAccessRightInfo Clone()
		{
			return new AccessRightInfoSmart();
		}
		/// <summary>
		/// This method creates a new object of same type with same values.
		/// </summary>
		/// <returns></returns>
		public IAccessRightInfo Copy()
		{
			AccessRightInfoSmart dest = new AccessRightInfoSmart();
			Copy(dest, this);
			return dest;
		}
		/// <summary>
		/// This static method copies all property values between objects.
		/// </summary>
		public static void Copy(IAccessRightInfo dest, IAccessRightInfo src)
		{
			SmartObjectExtensions<AccessRightInfoSmart, IAccessRightInfo>.Copy(src, dest);
		}
		/// <summary>
		/// This static method initializes an object with values.
		/// </summary>
		/// <param name="values">An Array of Objects with exact count and order of the values needs.</param>
		public static AccessRightInfoSmart FromArray(Object[] values)
		{
			AccessRightInfoSmart obj = new AccessRightInfoSmart();
			SmartObjectExtensions<AccessRightInfoSmart, IAccessRightInfo>.Init(obj, values);
			return obj;
		}
		/// <summary>
		/// This method returns all property values as an array.
		/// </summary>
		public override Object[] ToArray()
		{
			return SmartObjectExtensions<AccessRightInfoSmart, IAccessRightInfo>.ToArray(this);
		}
		public void Init(IAccessRightInfo item)
		{
			Copy(this, item);
		}
		public override void Init(IDataReader reader)
		{
			SmartObjectExtensions<AccessRightInfoSmart, IAccessRightInfo>.Init(this, (IDataRecord)reader);
		}
		public override void Init(IDataReader reader, int[] fieldArray)
		{
			SmartObjectExtensions<AccessRightInfoSmart, IAccessRightInfo>.Init(this, (IDataRecord)reader, fieldArray);
		}
		public bool Equals(IAccessRightInfo item)
		{
			return object.ReferenceEquals(this, item);
		}
		#endregion
	}

	/// <summary>
	/// Diese Klasse enthält sehr viele Informationen
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	[Serializable]
	[DbInfo(Alias = "AccessRightInfo")]
	public sealed class AccessRightInfoSmartList : SmartDataObjectList<AccessRightInfoSmart>, IAccessRightInfoList
	{
		#region Constructors
		static AccessRightInfoSmartList()
		{
			AddCreator<IAccessRightInfoList>(() => new AccessRightInfoSmartList());
		}

		public AccessRightInfoSmartList()
			: base(/*Creation*/"AccessRightInfo", Enum.GetNames(typeof(AccessRightInfoConstants.PropertiesEnum)).Length)
		{
		}

		public AccessRightInfoSmartList(IDataObjectsContext context)
			: base(/*Creation*/"AccessRightInfo", Enum.GetNames(typeof(AccessRightInfoConstants.PropertiesEnum)).Length)
		{
		}
		#endregion

		#region Methods

		public IAccessRightInfo NewAccessRightInfo()
		{
			return new AccessRightInfoSmart();
		}

		public override IBaseObject NewRow()
		{
			return NewAccessRightInfo();
		}

		public IAccessRightInfoList Clone()
		{
			return new AccessRightInfoSmartList();
		}

		public IAccessRightInfoList Copy()
		{
			AccessRightInfoSmartList result = new AccessRightInfoSmartList();
			int c = this.Count;
			for (int i = 0; i < c; i++)
			{
				IAccessRightInfo item = this[i];
				IAccessRightInfo itemCopy = item.Copy();
				result.Add((IBaseObject)itemCopy);
			}
			if (TemporalDataVersion != null)
			{
				result.TemporalDataVersion = new TemporalDataVersion(TemporalDataVersion.TransactionNumber);
			}
			return result;
		}

		public bool Equals(IAccessRightInfoList obj)
		{
			if (object.ReferenceEquals(this, obj))
			{
				return true;
			}

			return false;
		}

		public int FillListFromList(IAccessRightInfoList list)
		{
			int cnt = ((IExtendedMappedDataObjectList<IAccessRightInfo>)list).Count;
			for (int i = 0; i < cnt; i++)
			{
				IAccessRightInfo source = ((IExtendedMappedDataObjectList<IAccessRightInfo>)list)[i];
				var newItem = new AccessRightInfoSmart();
				AccessRightInfoSmart.Copy(newItem, source);
				this.Add(newItem);
			}
			return cnt;
		}

		#endregion

		#region IExtendedMappedDataObjectList<IAccessRightInfo, AccessRightInfoSmart>

		void IExtendedMappedDataObjectList<IAccessRightInfo>.RemoveAt(int index)
		{
			RemoveAt(index);
		}
		IAccessRightInfo IExtendedMappedDataObjectList<IAccessRightInfo>.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (AccessRightInfoSmart)value; }
		}
		void IExtendedMappedDataObjectList<IAccessRightInfo>.Clear()
		{
			this.Clear();
		}
		int IExtendedMappedDataObjectList<IAccessRightInfo>.Count
		{
			get { return Count; }
		}
		bool IExtendedMappedDataObjectList<IAccessRightInfo>.IsReadOnly
		{
			get { return IsReadOnly; }
		}

		#endregion

		#region IList<IAccessRightInfo, AccessRightInfoSmart>
		int System.Collections.Generic.IList<IAccessRightInfo>.IndexOf(IAccessRightInfo item)
		{
			AccessRightInfoSmart typed = item as AccessRightInfoSmart;
			if (typed == null)
				return -1;
			return (this as System.Collections.Generic.IList<AccessRightInfoSmart>).IndexOf(typed);
		}

		void IList<IAccessRightInfo>.Insert(int index, IAccessRightInfo item)
		{
			AccessRightInfoSmart typed = item as AccessRightInfoSmart;
			if (typed == null)
				return;
			(this as System.Collections.Generic.IList<AccessRightInfoSmart>).Insert(index, typed);
		}

		void IList<IAccessRightInfo>.RemoveAt(int index)
		{
			(this as System.Collections.Generic.IList<AccessRightInfoSmart>).RemoveAt(index);
		}

		IAccessRightInfo IList<IAccessRightInfo>.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (AccessRightInfoSmart)value;
			}
		}

		void ICollection<IAccessRightInfo>.Add(IAccessRightInfo item)
		{
			this.Add((IBaseObject)item);
		}

		void ICollection<IAccessRightInfo>.Clear()
		{
			(this as System.Collections.Generic.ICollection<AccessRightInfoSmart>).Clear();
		}

		bool ICollection<IAccessRightInfo>.Contains(IAccessRightInfo item)
		{
			AccessRightInfoSmart typed = item as AccessRightInfoSmart;
			if (typed == null)
				return false;
			else
				return (this as System.Collections.Generic.ICollection<AccessRightInfoSmart>).Contains(typed);
		}

		void ICollection<IAccessRightInfo>.CopyTo(IAccessRightInfo[] array, int arrayIndex)
		{
			AccessRightInfoSmart[] typedArray = new AccessRightInfoSmart[Count];
			(this as System.Collections.Generic.ICollection<AccessRightInfoSmart>).CopyTo(typedArray, 0);
			Array.Copy(typedArray, 0, array, arrayIndex, typedArray.Length);
		}

		int ICollection<IAccessRightInfo>.Count
		{
			get { return Count; }
		}

		bool ICollection<IAccessRightInfo>.IsReadOnly
		{
			get { return IsReadOnly; }
		}

		bool ICollection<IAccessRightInfo>.Remove(IAccessRightInfo item)
		{
			AccessRightInfoSmart typed = item as AccessRightInfoSmart;
			if (typed == null)
				return false;

			int pos = (this as System.Collections.Generic.IList<AccessRightInfoSmart>).IndexOf(typed);
			if (pos > -1)
			{
				(this as System.Collections.Generic.IList<AccessRightInfoSmart>).RemoveAt(pos);
				return true;
			}
			else
				return false;
		}

		IEnumerator<IAccessRightInfo> IEnumerable<IAccessRightInfo>.GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return this[i];
		}
		#endregion

		#region Sort and Filter
		public override void Sort(SortField[] sortFields)
		{
			IComparer<AccessRightInfoSmart> comparer = SmartDataObject.GetComparer<AccessRightInfoSmart>(sortFields);
			Sort(comparer);
		}
		#endregion

		#region IExtendedMappedDataObjectList
		IDataObject IExtendedMappedDataObjectList.this[int index]
		{
			get
			{
				throw new InvalidOperationException();
			}
		}
		void IExtendedMappedDataObjectList.FillMappedFromDataTable(DataTable e)
		{
			base.FillMappedFromDataTable(e);
		}
		void IExtendedMappedDataObjectList.Remove(IDataObject e)
		{
			base.Remove(e);
		}
		int IExtendedMappedDataObjectList.Add(IDataObject e)
		{
			return base.Add(e);
		}
		DataTable IExtendedMappedDataObjectList.DataContainer
		{
			get
			{
				return base.DataContainer;
			}
			set
			{
				base.DataContainer = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// Extended Descriptions for Property
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	public struct AccessRightInfoConstants
	{
		public const string TypeName = "AccessRightInfo";

		public struct Properties
		{
			/// BerNr
			public const string BerNr = "BerNr";
			/// MdtNr
			public const string MdtNr = "MdtNr";
			/// ConnectionId
			public const string ConnectionId = "ConnectionId";
			/// SessionId
			public const string SessionId = "SessionId";
			/// ComputerName
			public const string ComputerName = "ComputerName";
			/// UserName
			public const string UserName = "UserName";
			/// NukoUserName
			public const string NukoUserName = "NukoUserName";
			/// GroupId
			public const string GroupId = "GroupId";
			/// Key
			public const string Key = "Key";
			/// StringKey
			public const string StringKey = "StringKey";
			/// LockObject
			public const string LockObject = "LockObject";
			/// Access
			public const string Access = "Access";
			/// Reject
			public const string Reject = "Reject";
			/// Time
			public const string Time = "Time";
		}

		public enum PropertiesEnum
		{
			/// BerNr
			BerNr = 0,
			/// MdtNr
			MdtNr = 1,
			/// ConnectionId
			ConnectionId = 2,
			/// SessionId
			SessionId = 3,
			/// ComputerName
			ComputerName = 4,
			/// UserName
			UserName = 5,
			/// NukoUserName
			NukoUserName = 6,
			/// GroupId
			GroupId = 7,
			/// Key
			Key = 8,
			/// StringKey
			StringKey = 9,
			/// LockObject
			LockObject = 10,
			/// Access
			Access = 11,
			/// Reject
			Reject = 12,
			/// Time
			Time = 13
		}

		public struct PropertiesInt
		{
			public const int BerNr = 0;
			public const int MdtNr = 1;
			public const int ConnectionId = 2;
			public const int SessionId = 3;
			public const int ComputerName = 4;
			public const int UserName = 5;
			public const int NukoUserName = 6;
			public const int GroupId = 7;
			public const int Key = 8;
			public const int StringKey = 9;
			public const int LockObject = 10;
			public const int Access = 11;
			public const int Reject = 12;
			public const int Time = 13;
		}

		public static string NameFromIndex(int propertyIndex)
		{
			switch (propertyIndex)
			{
				case 0:
					return "BerNr";
				case 1:
					return "MdtNr";
				case 2:
					return "ConnectionId";
				case 3:
					return "SessionId";
				case 4:
					return "ComputerName";
				case 5:
					return "UserName";
				case 6:
					return "NukoUserName";
				case 7:
					return "GroupId";
				case 8:
					return "Key";
				case 9:
					return "StringKey";
				case 10:
					return "LockObject";
				case 11:
					return "Access";
				case 12:
					return "Reject";
				case 13:
					return "Time";
				default:
					return null;
			}
		}

		public static int IndexFromName(string propertyName)
		{
			switch (propertyName)
			{
				case "BerNr":
					return 0;
				case "MdtNr":
					return 1;
				case "ConnectionId":
					return 2;
				case "SessionId":
					return 3;
				case "ComputerName":
					return 4;
				case "UserName":
					return 5;
				case "NukoUserName":
					return 6;
				case "GroupId":
					return 7;
				case "Key":
					return 8;
				case "StringKey":
					return 9;
				case "LockObject":
					return 10;
				case "Access":
					return 11;
				case "Reject":
					return 12;
				case "Time":
					return 13;
				default:
					return -1;
			}
		}
	}
}
