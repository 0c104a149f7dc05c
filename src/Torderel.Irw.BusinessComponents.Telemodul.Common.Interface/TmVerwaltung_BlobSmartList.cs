using System.Data;

using Torderel.Framework.Data.DataObjects;
using System.CodeDom.Compiler;
using Torderel.Irw.Kernel;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
#region GeneratedCode

	/// \ingroup RWTelemodulProBusinessComponentsCommonInterface
	/// <summary>
	/// A SmartList for the : TmVerwaltung_Blob.
	/// For details about the data structure see: ShowDescription
	/// </summary>
	[DbInfo(Alias="TmVerwaltung_Blob")]
	[System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
	[Serializable]
	public sealed class TmVerwaltung_BlobSmartList : SmartDataObjectList<TmVerwaltung_BlobSmart>, ITmVerwaltung_BlobList, IExtendedMappedDataObjectList<ITmVerwaltung_Blob>
{
#region Creators

		static TmVerwaltung_BlobSmartList()
		{
			SmartDataObjectList<TmVerwaltung_BlobSmart>.AddCreator<ITmVerwaltung_BlobList>(
					() => new TmVerwaltung_BlobSmartList()
				);
		}

#endregion Creators

		public TmVerwaltung_BlobSmartList() : base("TmVerwaltung_Blob", Enum.GetNames(typeof(TmVerwaltung_BlobConstants.PropertiesEnum)).Length) {}

		public TmVerwaltung_BlobSmartList(IDataObjectsContext context) : base("TmVerwaltung_Blob", Enum.GetNames(typeof(TmVerwaltung_BlobConstants.PropertiesEnum)).Length) {}


		public ITmVerwaltung_Blob NewTmVerwaltung_Blob()
		{
			return new TmVerwaltung_BlobSmart();
		}

		public override IBaseObject NewRow()
		{
			return NewTmVerwaltung_Blob() ;
		}

		public ITmVerwaltung_BlobList Clone()
		{
			return new TmVerwaltung_BlobSmartList(); //zum Übersetzen ohne code changes, aber es macht keinen Sinn, die Liste 1:1 mit neuen objekten zu kopieren
		}

		public ITmVerwaltung_BlobList Copy()
		{
			TmVerwaltung_BlobSmartList result = new TmVerwaltung_BlobSmartList();
			for (int i = 0, count = this.Count; i < count; i++)
			{
				ITmVerwaltung_Blob item = this[i];
				ITmVerwaltung_Blob copy = item.Copy();
				result.Add(copy);
			}
			if (this.TemporalDataVersion != null)
			{
				result.TemporalDataVersion = new TemporalDataVersion(this.TemporalDataVersion.TransactionNumber);
			}
			return result;
		}


		public bool Equals(ITmVerwaltung_BlobList obj)
		{
			if (obj == this)
			{
				return true;
			}
			return false;
		}


		public int FillListFromList(ITmVerwaltung_BlobList list)
		{
			int count = list.Count;
			for (int i = 0; i < count; ++i)
			{
				ITmVerwaltung_Blob item = list[i];
				TmVerwaltung_BlobSmart add = new TmVerwaltung_BlobSmart() ;
				TmVerwaltung_BlobSmart.Copy(add, item) ;
				this.Add(add);
			}

			return count;
		}


#region GenericListMembers

		ITmVerwaltung_Blob IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (TmVerwaltung_BlobSmart)value;
			}
		}

		void IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		void IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.Clear()
		{
			Clear();
		}

		int IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.Count
		{
			get
			{
				return Count;
			}
		}

		bool IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.IsReadOnly
		{
			get
			{
				return IsReadOnly;
			}
		}

		int IList<ITmVerwaltung_Blob>.IndexOf(ITmVerwaltung_Blob item)
		{
			TmVerwaltung_BlobSmart resolvedItem = item as TmVerwaltung_BlobSmart;
			if (resolvedItem == null)
			{
				return -1;
			}
			return IndexOf(resolvedItem);
		}

		void IList<ITmVerwaltung_Blob>.Insert(int index, ITmVerwaltung_Blob item)
		{
			TmVerwaltung_BlobSmart resolvedItem = item as TmVerwaltung_BlobSmart;
			if (resolvedItem == null)
			{
				return;
			}
			Insert(index, resolvedItem);
		}

		void IList<ITmVerwaltung_Blob>.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		ITmVerwaltung_Blob IList<ITmVerwaltung_Blob>.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (TmVerwaltung_BlobSmart)value;
			}
		}

		void ICollection<ITmVerwaltung_Blob>.Add(ITmVerwaltung_Blob item)
		{
			this.Add(item);
		}

		void ICollection<ITmVerwaltung_Blob>.Clear()
		{
			this.Clear();
		}

		bool ICollection<ITmVerwaltung_Blob>.Contains(ITmVerwaltung_Blob item)
		{
			TmVerwaltung_BlobSmart resolvedItem = item as TmVerwaltung_BlobSmart;
			return resolvedItem == null ? false : Contains(resolvedItem);
		}

		void ICollection<ITmVerwaltung_Blob>.CopyTo(ITmVerwaltung_Blob[] array, int arrayIndex)
		{
			TmVerwaltung_BlobSmart[] tmpArray = new TmVerwaltung_BlobSmart[array.Length - arrayIndex];
			CopyTo(tmpArray, 0);
			Array.Copy(tmpArray, 0, array, arrayIndex, Count);
		}

		int ICollection<ITmVerwaltung_Blob>.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICollection<ITmVerwaltung_Blob>.IsReadOnly
		{
			get
			{
				return IsReadOnly;
			}
		}

		bool ICollection<ITmVerwaltung_Blob>.Remove(ITmVerwaltung_Blob item)
		{
			TmVerwaltung_BlobSmart resolvedItem = item as TmVerwaltung_BlobSmart;
			if (resolvedItem == null)
			{
				return false;
			}
			else
			{
				int index = IndexOf(resolvedItem);
				if (index > -1)
				{
					RemoveAt(index);
					return true;
				}
				return false;
			}
		}

		IEnumerator<ITmVerwaltung_Blob> IEnumerable<ITmVerwaltung_Blob>.GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return this[i];
			}
		}

		/// <summary>
		/// Sorting :
		/// This Method sorts the List of elements according the given Sortstatement.
		/// </summary>
		/// <param name="sortFields">SortFields has to contain at least on parameter</param>
		public override void Sort(SortField[] sortFields)
		{
			IComparer<TmVerwaltung_BlobSmart> comparer = SmartDataObject.GetComparer<TmVerwaltung_BlobSmart>(sortFields);
			base.Sort(comparer);
		}
		IDataObject IExtendedMappedDataObjectList.this[int index]
		{
			get
			{
				throw new InvalidOperationException();
			}
		}
		void IExtendedMappedDataObjectList.FillMappedFromDataTable(DataTable dataTable)
		{
			base.FillMappedFromDataTable(dataTable);
		}
		void IExtendedMappedDataObjectList.Remove(IDataObject value)
		{
			base.Remove(value);
		}
		int IExtendedMappedDataObjectList.Add(IDataObject value)
		{
			return base.Add(value);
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

#endregion GenericListMembers

}
#endregion GeneratedCode
}
