using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Diagnostics.RealTimeTracing;

// HINT:  Additionals Usings  This line can be used for coding further namespaces
// --- START OF USER CODE IrwBasis.SystemComponents.Common.DataAccessDependent.Interface.Custom.PortionizedReader.UsingAdditionals

// --- END OF USER CODE

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	#region Smart Objekt PortionizedReaderPortion

	#region Enums, Constants, ObjectCreator

	#endregion

	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute]
	[DbInfo(Alias = "PortionizedReaderPortion")]
	[TypeDescriptionProvider(typeof(Torderel.Irw.Kernel.SmartObjectExtensions<PortionizedReaderPortionSmart, IPortionizedReaderPortion>.TypeDescriptionProvider))]

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
	public sealed class PortionizedReaderPortionSmart : Torderel.Irw.Kernel.SmartDataObject, IPortionizedReaderPortion
	{
		#region Property Enum Based Access
		[Browsable(false)]
		public override object this[string index]
		{
			get { return this[IndexFromName(index)]; }
			set { this[IndexFromName(index)] = value; }
		}

		[Browsable(false)]
		public override object this[int index]
		{
			get { return Torderel.Irw.Kernel.SmartObjectExtensions<PortionizedReaderPortionSmart, IPortionizedReaderPortion>.GetValue(this, index); }
			set { Torderel.Irw.Kernel.SmartObjectExtensions<PortionizedReaderPortionSmart, IPortionizedReaderPortion>.SetValue(this, index, value); }
		}

		public override string NameFromIndex(int propertyIndex) { return PortionizedReaderPortionConstants.NameFromIndex(propertyIndex); }
		public int IndexFromName(string propertyName) { return PortionizedReaderPortionConstants.IndexFromName(propertyName); }
		#endregion

		#region Clone and Copy
		public IPortionizedReaderPortion Clone()
		{
			return new PortionizedReaderPortionSmart();
		}

		public IPortionizedReaderPortion Copy()
		{
			PortionizedReaderPortionSmart newObj = new PortionizedReaderPortionSmart();
			Copy(newObj, this);
			return newObj;
		}

		public static void Copy(IPortionizedReaderPortion dest, IPortionizedReaderPortion src)
		{
		    Torderel.Irw.Kernel.SmartObjectExtensions<PortionizedReaderPortionSmart, IPortionizedReaderPortion>.Copy(src, dest);
		}

		#endregion

		#region Init/FromArray/ToArray

		public static PortionizedReaderPortionSmart FromArray(object[] values)
		{
			PortionizedReaderPortionSmart newObj = new PortionizedReaderPortionSmart();
            Torderel.Irw.Kernel.SmartObjectExtensions<PortionizedReaderPortionSmart, IPortionizedReaderPortion>.Init(newObj, values);
			return newObj;
		}

		public override object[] ToArray()
		{
            return Torderel.Irw.Kernel.SmartObjectExtensions<PortionizedReaderPortionSmart, IPortionizedReaderPortion>.ToArray(this);
		}

		public void Init(IPortionizedReaderPortion item)
		{
			Copy(this, item);
		}
		
		public override void Init(IDataReader reader)
		{
            Torderel.Irw.Kernel.SmartObjectExtensions<PortionizedReaderPortionSmart, IPortionizedReaderPortion>.Init(this, reader);
		}

		public override void Init(IDataReader reader, int[] fieldArray)
		{
			Torderel.Irw.Kernel.SmartObjectExtensions<PortionizedReaderPortionSmart, IPortionizedReaderPortion>.Init(this, reader, fieldArray);
		}
		#endregion

		#region IEquatable

		public bool Equals(IPortionizedReaderPortion item)
		{		
			return ReferenceEquals(this, item);
		}

		#endregion

		#region Data properties
		[System.Runtime.Serialization.DataMemberAttribute(Name = "ValueFrom", Order = 0)]
		private Object _ValueFrom;

		[ReadOnly(false), Browsable(true)]
		public Object ValueFrom
		{
			get { return _ValueFrom; }
			set
			{
				if (_ValueFrom != value)
				{
					_ValueFrom = value;
					NotifyPropertyChanged("ValueFrom");
				}
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute(Name = "ValueTo", Order = 1)]
		private Object _ValueTo;

		[Browsable(true), ReadOnly(false)]
		public Object ValueTo
		{
			get { return _ValueTo; }
			set
			{
				if (_ValueTo != value)
				{
					_ValueTo = value;
					NotifyPropertyChanged("ValueTo");
				}
			}
		}

        [System.Runtime.Serialization.DataMemberAttribute(Name = "CountRows", Order = 2)]
		private Nullable<Int32> _CountRows;

		[ReadOnly(false), Browsable(true)]
		public Nullable<Int32> CountRows
		{
			get { return _CountRows; }
			set
			{
				if (_CountRows != value)
				{
					_CountRows = value;
					NotifyPropertyChanged("CountRows");
				}
			}
		}

        [System.Runtime.Serialization.DataMemberAttribute(Name = "Estimated", Order = 3)]
		private Nullable<Int16> _Estimated;

		[ReadOnly(false), Browsable(true)]
		public Nullable<Int16> Estimated
		{
			get { return _Estimated; }
			set
			{
				if (_Estimated != value)
				{
					_Estimated = value;
					NotifyPropertyChanged("Estimated");
				}
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute(Name = "Data", Order = 4)]
		private Object _Data;

		[Browsable(true), ReadOnly(false)]
		public Object Data
		{
			get { return _Data; }
			set
			{
				if (_Data != value)
				{
					_Data = value;
					NotifyPropertyChanged("Data");
				}
			}
		}
		#endregion


	}

	#endregion

	#region List PortionizedReaderPortion

    [DbInfo(Alias = "PortionizedReaderPortion")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
    [Serializable]
    public sealed class PortionizedReaderPortionSmartList : Torderel.Irw.Kernel.SmartDataObjectList<PortionizedReaderPortionSmart>, IPortionizedReaderPortionList, Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>
	{
		public PortionizedReaderPortionSmartList()
			:
            base("PortionizedReaderPortion", Enum.GetNames(typeof(PortionizedReaderPortionConstants.PropertiesEnum)).Length)
		{
		}

		public PortionizedReaderPortionSmartList(IDataObjectsContext context)
			:
            base("PortionizedReaderPortion", Enum.GetNames(typeof(PortionizedReaderPortionConstants.PropertiesEnum)).Length)
		{
		}
		public IPortionizedReaderPortion NewPortionizedReaderPortion()
		{
			return new PortionizedReaderPortionSmart();
		}

		public override Kernel.IBaseObject NewRow()
		{
			return NewPortionizedReaderPortion();
		}

		#region Implicit Conversions

		public IPortionizedReaderPortionList Clone()
		{
			return new PortionizedReaderPortionSmartList();
		}

		public IPortionizedReaderPortionList Copy()
		{
			PortionizedReaderPortionSmartList list = new PortionizedReaderPortionSmartList();
			int count = base.Count;

			for (int i = 0; i < count; i++)
			{
				IPortionizedReaderPortion typedObj = this[i];
				IPortionizedReaderPortion rowCopy = typedObj.Copy();
				list.Add((Kernel.IBaseObject)rowCopy);
			}
			if (base.TemporalDataVersion != null)
			{
				list.TemporalDataVersion = new Kernel.TemporalDataVersion(this.TemporalDataVersion.TransactionNumber);
			}
			return list;
		}

		public bool Equals(IPortionizedReaderPortionList obj)
		{
			if(obj == this)
			{
				return true;
			}
			else
			{
				return false; 
			}
		}

		public int FillListFromList(IPortionizedReaderPortionList list)
		{
			int count = ((Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>)list).Count;
			for (int i = 0; i < count; i++)
			{
				IPortionizedReaderPortion item = ((Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>)list)[i];
				PortionizedReaderPortionSmart newItem = new PortionizedReaderPortionSmart();
				PortionizedReaderPortionSmart.Copy(newItem, item);
				base.Add(newItem);
			}
			return count;
		}
		#endregion

		#region IList<T> Implementation

		void Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		IPortionizedReaderPortion Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				base[index] = (PortionizedReaderPortionSmart)value;
			}
		}

		void Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.Clear()
		{
			base.Clear();
		}

		int Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.Count
		{
			get { return base.Count; }
		}

		bool Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.IsReadOnly
		{
			get { return base.IsReadOnly; }
		}

		int System.Collections.Generic.IList<IPortionizedReaderPortion>.IndexOf(IPortionizedReaderPortion item)
		{
			PortionizedReaderPortionSmart obj = item as PortionizedReaderPortionSmart;
			if (obj == null)
			{
				return -1;
			}
			return base.IndexOf(obj);
		}

		void System.Collections.Generic.IList<IPortionizedReaderPortion>.Insert(int index, IPortionizedReaderPortion item)
		{
			PortionizedReaderPortionSmart obj = item as PortionizedReaderPortionSmart;
			if (obj == null)
			{
				return;
			}
			base.Insert(index, obj);
		}

		void System.Collections.Generic.IList<IPortionizedReaderPortion>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		IPortionizedReaderPortion System.Collections.Generic.IList<IPortionizedReaderPortion>.this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				base[index] = (PortionizedReaderPortionSmart)value;
			}
		}


		void System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Add(IPortionizedReaderPortion item)
		{
			base.Add((Kernel.IBaseObject)item);
		}

		void System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Clear()
		{
			base.Clear();
		}

		bool System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Contains(IPortionizedReaderPortion item)
		{
			PortionizedReaderPortionSmart obj = item as PortionizedReaderPortionSmart;
			if (obj == null)
			{
				return false;
			}
			return base.Contains(obj);
		}

		void System.Collections.Generic.ICollection<IPortionizedReaderPortion>.CopyTo(IPortionizedReaderPortion[] array, int arrayIndex)
		{
			PortionizedReaderPortionSmart[] sarray = new PortionizedReaderPortionSmart[Count];
			base.CopyTo(sarray, 0);
			Array.Copy(sarray, 0, array, arrayIndex, sarray.Length);
		}

		int System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Count
		{
			get { return base.Count; }
		}

		bool System.Collections.Generic.ICollection<IPortionizedReaderPortion>.IsReadOnly
		{
			get { return base.IsReadOnly; }
		}

		bool System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Remove(IPortionizedReaderPortion item)
		{
			PortionizedReaderPortionSmart obj = item as PortionizedReaderPortionSmart;
			if (obj == null)
			{
				return false;
			}
			int idx = base.IndexOf(obj);
			if (idx > -1)
			{
				base.RemoveAt(idx);
				return true;
			}
			return false;
		}

		IEnumerator<IPortionizedReaderPortion> IEnumerable<IPortionizedReaderPortion>.GetEnumerator()
		{
			int count = ((ICollection<IPortionizedReaderPortion>)this).Count;
			for (int i = 0; i < count; i++)
			{
				yield return this[i];
			}
		}
						
		#endregion

		public override void Sort(Kernel.SortField[] sortFields)
		{
			IComparer<PortionizedReaderPortionSmart> comparer = Kernel.SmartDataObject.GetComparer<PortionizedReaderPortionSmart>(sortFields);
			this.Sort(comparer);
		}

		#region IBaseList Member
        Torderel.Framework.Data.DataObjects.IDataObject Torderel.Irw.Kernel.IExtendedMappedDataObjectList.this[int index] 
		{
			get { throw new InvalidOperationException(); }
		}

        void Torderel.Irw.Kernel.IExtendedMappedDataObjectList.FillMappedFromDataTable(DataTable dt)
        {
            base.FillMappedFromDataTable(dt);
        }

        void Torderel.Irw.Kernel.IExtendedMappedDataObjectList.Remove(Framework.Data.DataObjects.IDataObject dataObj)
        {
            base.Remove(dataObj);
        }

        int Torderel.Irw.Kernel.IExtendedMappedDataObjectList.Add(Framework.Data.DataObjects.IDataObject dataObj)
        {
            return base.Add(dataObj);
        }

        System.Data.DataTable Torderel.Irw.Kernel.IExtendedMappedDataObjectList.DataContainer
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

		static PortionizedReaderPortionSmartList()
		{
            Kernel.SmartDataObjectList<PortionizedReaderPortionSmart>.AddCreator<IPortionizedReaderPortionList>(() => { return new PortionizedReaderPortionSmartList(); });
		}
	}

	#endregion

}
