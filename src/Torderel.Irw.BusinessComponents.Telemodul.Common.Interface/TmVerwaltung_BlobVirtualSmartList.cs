using System.Data;

using Torderel.Framework.Data.DataObjects;
using System.CodeDom.Compiler;
using Torderel.Irw.Kernel;
using System;
using System.Collections;
using System.Collections.Generic;


namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
#region GeneratedCode

	/// \ingroup RWTelemodulProBusinessComponentsCommonInterface
	/// <summary>
	/// A VirtualList for the : TmVerwaltung_Blob.
	/// For details about the data structure see: ShowDescription
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
	public class TmVerwaltung_BlobVirtualSmartList : ExtendedVirtualListBase<TmVerwaltung_BlobSmart>, ITmVerwaltung_BlobList, IExtendedMappedDataObjectList<ITmVerwaltung_Blob>
{
		// Konstruktoren
		public TmVerwaltung_BlobVirtualSmartList() {}
		public TmVerwaltung_BlobVirtualSmartList(IDataObjectsContext context) : base() {}

		ITmVerwaltung_Blob IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.this[int index]
		{
		get { return GetValueAt(index); }
			set { throw new NotSupportedException(); }
		}


		public ITmVerwaltung_BlobList Clone()
		{
			throw new NotSupportedException();
		}

		public ITmVerwaltung_BlobList Copy()
		{
			throw new NotSupportedException();
		}

		public bool Equals(ITmVerwaltung_BlobList obj)
		{
			throw new NotSupportedException();
		}

		public ITmVerwaltung_Blob NewTmVerwaltung_Blob()
		{
			return new TmVerwaltung_BlobSmart() ;
		}

		public int Add(IDataObject value)
		{
			return this.VirtualList.Add(new ExtendedMappedObject(value)) ;
		}

		public DataTable DataContainer
		{
			get { return null; }
			set { }
		}

		public int FillListFromDataReader(IDataReader reader)
		{
			throw new NotSupportedException();
		}

		public void FillMappedFromDataTable(DataTable table)
		{
			throw new NotSupportedException();
		}

		public void Remove(IDataObject value)
		{
			throw new NotSupportedException();
		}

		public Type MappedType
		{
			get
			{
				return typeof(TmVerwaltung_BlobSmart) ;
			}
		}

		public string TypeName
		{
			get
			{
				return "TmVerwaltung_Blob" ;
			}
		}

		public int IndexOf(IDataObject value)
		{
			return this.VirtualList.IndexOf(new ExtendedMappedObject(value)) ;
		}

		public IBaseObject NewRow()
		{
			return new TmVerwaltung_BlobSmart() ;
		}

#region GenericListMembers

		IBaseObject IBaseList.this[int index]
		{
			get
			{
				return GetValueAt(index);
			}
		}

		IDataObject IExtendedMappedDataObjectList.this[int index]
		{
			get
			{
				return null;
			}
		}

		int IList<ITmVerwaltung_Blob>.IndexOf(ITmVerwaltung_Blob item)
		{
			return base.IndexOf(item);
		}

		void IList<ITmVerwaltung_Blob>.Insert(int index, ITmVerwaltung_Blob item)
		{
			base.Insert(index, item);
		}

		void IList<ITmVerwaltung_Blob>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		ITmVerwaltung_Blob IList<ITmVerwaltung_Blob>.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		void ICollection<ITmVerwaltung_Blob>.Add(ITmVerwaltung_Blob item)
		{
			base.Add(item);
		}

		void ICollection<ITmVerwaltung_Blob>.Clear()
		{
			base.Clear();
		}

		bool ICollection<ITmVerwaltung_Blob>.Contains(ITmVerwaltung_Blob item)
		{
			return base.Contains(item);
		}

		void ICollection<ITmVerwaltung_Blob>.CopyTo(ITmVerwaltung_Blob[] array, int arrayIndex)
		{
			base.CopyTo(array, arrayIndex);
		}

		int ICollection<ITmVerwaltung_Blob>.Count
		{
			get
			{
				return base.Count;
			}
		}

		bool ICollection<ITmVerwaltung_Blob>.IsReadOnly
		{
			get
			{
				return base.IsReadOnly;
			}
		}

		bool ICollection<ITmVerwaltung_Blob>.Remove(ITmVerwaltung_Blob item)
		{
			throw new NotSupportedException();
		}

		IEnumerator<ITmVerwaltung_Blob> IEnumerable<ITmVerwaltung_Blob>.GetEnumerator()
		{
			return GetEnumerator();
		}

#endregion GenericListMembers

}
#endregion GeneratedCode
}
