using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
	/// <summary>
	/// TmVerwaltungSmartList is a list of smart manual generated TmVerwaltungSmart objects, which represent objects from the TmVerwaltung  table.
	/// The TmVerwaltung table from the database <xref:D:\BusinessComponents\Telemodul\RWTelemodulPro\Metadata\TmMetaData.dvdm>
	/// is associated with the TmVerwaltungSmart class.<para/>
	/// This class is generated automatically.<para/>
	///
	/// Generated: 25.06.2019 13:43:13
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	[Serializable]
    [DbInfo(Alias = "TmVerwaltung")]
	public sealed class TmVerwaltungSmartList : SmartDataObjectList<TmVerwaltungSmart>, ITmVerwaltungList
	{
        /// <summary>Creates the list. It is called, when the list is autmatically created (by <see cref="SmartDataObjectList{T}.CreateEmptyList()"/>).</summary>
		static TmVerwaltungSmartList()
		{
            SmartDataObjectList<TmVerwaltungSmart>.AddCreator<ITmVerwaltungList>(() => new TmVerwaltungSmartList());
		}

        /// <summary>Creates the list.</summary>
        [GeneratedCode("Cockpit", "")]
        public TmVerwaltungSmartList() : base("TmVerwaltung", Enum.GetNames(typeof(TmVerwaltungConstants.PropertiesEnum)).Length)
		{ }

		/// <summary>Creates the list with the specific data objects context.</summary>
		[GeneratedCode("Cockpit", "")]
		public TmVerwaltungSmartList(IDataObjectsContext context) : base("TmVerwaltung", Enum.GetNames(typeof(TmVerwaltungConstants.PropertiesEnum)).Length)
		{}

		/// <summary>Creates a new row of type ITmVerwaltung.</summary>
        [GeneratedCode("Cockpit", "")]
		public ITmVerwaltung NewTmVerwaltung()
		{
			return new TmVerwaltungSmart();
		}

		/// <summary>Creates a new row of type ITmVerwaltung.</summary>
        [GeneratedCode("Cockpit", "")]
		public override IBaseObject NewRow()
		{
			return NewTmVerwaltung();
		}

		/// <summary>Returns a shallow copy of the current list.</summary>
		[GeneratedCode("Cockpit", "")]
		public ITmVerwaltungList Clone()
		{
			TmVerwaltungSmartList list = new TmVerwaltungSmartList();
			for (int i = 0, count = Count; i < count; ++i)
				list.Add(this[i]);
			return list;
		}

		/// <summary>Returns a deep copy of the current list.</summary>
		[GeneratedCode("Cockpit", "")]
		public ITmVerwaltungList Copy()
		{
			TmVerwaltungSmartList list = new TmVerwaltungSmartList();
			for (int i = 0, count = Count; i < count; ++i)
			{
				ITmVerwaltung row = this[i];
				ITmVerwaltung newRow = row.Copy() as ITmVerwaltung;
				list.Add(newRow);
			}
			if ((TemporalDataVersion != null))
				list.TemporalDataVersion = new TemporalDataVersion(TemporalDataVersion.TransactionNumber);
			return list;
		}

		/// <summary>Check for shallow object equality.</summary>
		[GeneratedCode("Cockpit", "")]
		public bool Equals(ITmVerwaltungList obj)
		{
			return ReferenceEquals(obj, this);
		}

        /// <summary>Casts each element of the given ITmVerwaltungList to TmVerwaltungSmart and fills the elements into the current list.</summary>
        [GeneratedCode("Cockpit", "")]
		public int FillListFromList(ITmVerwaltungList list)
        {
			int counter = list.Count;
            for (int i = 0; i < counter; i++)
            {
			   	ITmVerwaltung virtual_obj = list[i] as ITmVerwaltung;
				TmVerwaltungSmart real_obj = new TmVerwaltungSmart();
				TmVerwaltungSmart.Copy(real_obj, virtual_obj as ITmVerwaltung);
				Add(real_obj);
            }
            return counter;
        }

        #region IExtendedMappedDataObjectList<ITmVerwaltung> explicit implementation

        /// <summary>Removes the ITmVerwaltung on the specified index.</summary>
        [GeneratedCode("Cockpit", "")]
		void IExtendedMappedDataObjectList<ITmVerwaltung>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

        /// <summary>Gets or sets the ITmVerwaltung on the specified index.</summary>
        [GeneratedCode("Cockpit", "")]
		ITmVerwaltung IExtendedMappedDataObjectList<ITmVerwaltung>.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (TmVerwaltungSmart)value; }
		}

        /// <summary>Removes all ITmVerwaltung elements from the collection.</summary>
        [GeneratedCode("Cockpit", "")]
		void IExtendedMappedDataObjectList<ITmVerwaltung>.Clear()
		{
			Clear();
		}

		[GeneratedCode("Cockpit", "")]
		int IExtendedMappedDataObjectList<ITmVerwaltung>.Count
		{
			get { return Count; }
		}

		[GeneratedCode("Cockpit", "")]
		bool IExtendedMappedDataObjectList<ITmVerwaltung>.IsReadOnly
		{
			get { return IsReadOnly; }
		}

        #endregion

#region IList<ITmVerwaltung> explicit implementation

        /// <summary>Returns the index of the given ITmVerwaltung in the list.</summary>
        [GeneratedCode("Cockpit", "")]
		int IList<ITmVerwaltung>.IndexOf(ITmVerwaltung item)
		{
			TmVerwaltungSmart mappedObj = (item as TmVerwaltungSmart);
			if (mappedObj == null)
				return -1;
			return IndexOf(mappedObj);
		}

        /// <summary>Inserts a ITmVerwaltung into the list.</summary>
        [GeneratedCode("Cockpit", "")]
		void IList<ITmVerwaltung>.Insert(int index, ITmVerwaltung item)
		{
			TmVerwaltungSmart mappedObj = (item as TmVerwaltungSmart);
			if (mappedObj == null)
				return;
			Insert(index, mappedObj);
		}

        /// <summary>Removes the ITmVerwaltung on the specified index.</summary>
        [GeneratedCode("Cockpit", "")]
		void IList<ITmVerwaltung>.RemoveAt(int index)
		{
			RemoveAt(index);
        }

        /// <summary>Sets or returns the ITmVerwaltung on the specified index.</summary>
        [GeneratedCode("Cockpit", "")]
		ITmVerwaltung IList<ITmVerwaltung>.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (TmVerwaltungSmart)value; }
		}

#endregion

#region ICollection<ITmVerwaltung> explicit implementation

        /// <summary>Adds the ITmVerwaltung to the collection.</summary>
        [GeneratedCode("Cockpit", "")]
		void ICollection<ITmVerwaltung>.Add(ITmVerwaltung item)
		{
			Add(item);
		}

		[GeneratedCode("Cockpit", "")]
		void ICollection<ITmVerwaltung>.Clear()
		{
			Clear();
		}

        /// <summary>Returns true, if the ITmVerwaltung is contained of the collection.</summary>
        [GeneratedCode("Cockpit", "")]
		bool ICollection<ITmVerwaltung>.Contains(ITmVerwaltung item)
		{
			TmVerwaltungSmart mappedObj = (item as TmVerwaltungSmart);
			return mappedObj != null? Contains(mappedObj) : false;
		}

		[GeneratedCode("Cockpit", "")]
		void ICollection<ITmVerwaltung>.CopyTo(ITmVerwaltung[] array, int arrayIndex)
		{
            // workaround because arrayIndex as ITmVerwaltung is not castable
            TmVerwaltungSmart[] intArray = new TmVerwaltungSmart[Count];
            CopyTo(intArray, 0);
			Array.Copy(intArray, 0, array, arrayIndex, intArray.Length);
		}

		[GeneratedCode("Cockpit", "")]
		int ICollection<ITmVerwaltung>.Count
		{
			get { return Count; }
		}

		[GeneratedCode("Cockpit", "")]
		bool ICollection<ITmVerwaltung>.IsReadOnly
		{
			get { return IsReadOnly; }
		}

		[GeneratedCode("Cockpit", "")]
		bool ICollection<ITmVerwaltung>.Remove(ITmVerwaltung item)
		{
			TmVerwaltungSmart mappedObj = (item as TmVerwaltungSmart);
			if (mappedObj == null)
				return false;

			int index = IndexOf(mappedObj);
			if (index > -1)
			{
				RemoveAt(index);
				return true;
			}
			return false;
		}

		[GeneratedCode("Cockpit", "")]
		IEnumerator<ITmVerwaltung> IEnumerable<ITmVerwaltung>.GetEnumerator()
		{
			for(int i = 0; i < Count; ++i)
				yield return this[i];
		}
#endregion

		[GeneratedCode("Cockpit", "")]
		public override void Sort(SortField[] sortFields)
		{
			IComparer<TmVerwaltungSmart> comparer = SmartDataObject.GetComparer<TmVerwaltungSmart>(sortFields);
			Sort(comparer);
		}

        // *** IExtendedMappedDataObjectList members ***
		[EditorBrowsable(EditorBrowsableState.Never)]
		IDataObject IExtendedMappedDataObjectList.this[int index]
		{
			get { throw new InvalidOperationException(); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void IExtendedMappedDataObjectList.FillMappedFromDataTable(DataTable e)
		{
			base.FillMappedFromDataTable(e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void IExtendedMappedDataObjectList.Remove(IDataObject e)
		{
			base.Remove(e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		int IExtendedMappedDataObjectList.Add(IDataObject e)
		{
			return base.Add(e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		DataTable IExtendedMappedDataObjectList.DataContainer 
		{
			get { return base.DataContainer; } 
			set { base.DataContainer = value; }
		}
	}
}
