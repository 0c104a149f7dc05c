using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;

// generated on C#-class level

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    /// <summary>Represents a list of TmVerwaltungVirtual objects.
    /// The TmVerwaltung table from the database <xref:D:\BusinessComponents\Telemodul\RWTelemodulPro\Metadata\TmMetaData.dvdm>
    /// is associated with the class TmVerwaltungVirtualList.<para/>
    /// This is a simple virtual list.<para/>
    /// Generated: 25.06.2019 13:43:13
    /// </summary>
    [GeneratedCode("Cockpit", "")]
    public class TmVerwaltungVirtualList : ExtendedVirtualListBase<TmVerwaltung>, ITmVerwaltungList
    {
		/// <summary>Creates the list.</summary>
		public TmVerwaltungVirtualList()
		{}

		/// <summary>Creates the list with the specific data objects context.</summary>
		public TmVerwaltungVirtualList(IDataObjectsContext context)
		{}

#region IExtendedMappedDataObjectList<ITmVerwaltung> members

		ITmVerwaltung IExtendedMappedDataObjectList<ITmVerwaltung>.this[int index]
		{
			get { return (ITmVerwaltung)(object)GetValueAt(index); }
            set { throw new NotSupportedException(); }
		}

		/// <summary>Returns a shallow copy of the current list.</summary>
		public ITmVerwaltungList Clone()
		{
			throw new NotSupportedException();
		}

		/// <summary>Returns a deep copy of the current list.</summary>
		public ITmVerwaltungList Copy()
		{
			throw new NotSupportedException();
		}

		/// <summary>Check for shallow object equality.</summary>
		public bool Equals(ITmVerwaltungList obj)
		{
			throw new NotSupportedException();
		}
#endregion

		/// <summary>Creates a new row of the type ITmVerwaltung.</summary>
		[GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ITmVerwaltung NewTmVerwaltung()
		{
			return new TmVerwaltung();
		}

		// *** IExtendedMappedDataObjectList members ***
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new int Add(IDataObject value)
		{
			return VirtualList.Add(new ExtendedMappedObject(value));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public new DataTable DataContainer
		{
            get
            {
                return null;
            }
            set
            {
            }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int FillListFromDataReader(IDataReader reader)
		{
			throw new NotSupportedException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FillMappedFromDataTable(DataTable table)
		{
			throw new NotSupportedException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Remove(IDataObject value)
		{
			throw new NotSupportedException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type MappedType
		{
			get { return typeof(TmVerwaltung); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeName
		{
            get { return "TmVerwaltung"; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int IndexOf(IDataObject value)
		{
			return VirtualList.IndexOf(new ExtendedMappedObject(value));
		}
		#region IBaseList implementation

		/// <summary>Creates a new row of type ITmVerwaltung.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IBaseObject NewRow()
		{
			return new TmVerwaltung();
		}

		/// <summary>Gets or sets the element with the specific index.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IBaseObject IBaseList.this[int index]
		{
			get { return (IBaseObject)GetValueAt(index); }
		}
		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		IDataObject IExtendedMappedDataObjectList.this[int index]
		{
			get { return (IDataObject)GetValueAt(index); }
		}

        #region IList<ITmVerwaltung> explicit implementation

		/// <summary>Returns the index of the given element.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		int IList<ITmVerwaltung>.IndexOf(ITmVerwaltung item)
		{
			return base.IndexOf(item);
		}

		/// <summary>Inserts the new element to the given index of the list.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IList<ITmVerwaltung>.Insert(int index, ITmVerwaltung item)
		{
			base.Insert(index, item);
		}

		/// <summary>Removes the element on the given index from the list.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IList<ITmVerwaltung>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		/// <summary>Provides access to the item by its index.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		ITmVerwaltung IList<ITmVerwaltung>.this[int index]
		{
			get { return (ITmVerwaltung)base[index]; }
			set { throw new NotSupportedException();}
		}
        #endregion

        #region ICollection<ITmVerwaltung> explicit implementation

        /// <summary>Adds the element to the list.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ICollection<ITmVerwaltung>.Add(ITmVerwaltung item)
		{
			base.Add(item);
		}

        /// <summary>Removes all elements from the list.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ICollection<ITmVerwaltung>.Clear()
		{
			base.Clear();
		}

        /// <summary>Returns true, if the element is contained by the list.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ICollection<ITmVerwaltung>.Contains(ITmVerwaltung item)
		{
			return base.Contains(item);
		}

        /// <summary>Copies the complete list to a specified array from the given index.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ICollection<ITmVerwaltung>.CopyTo(ITmVerwaltung[] array, int arrayIndex)
		{
			base.CopyTo(array, arrayIndex);
		}

        /// <summary>Returns the count of the collection.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		int ICollection<ITmVerwaltung>.Count
		{
			get { return base.Count; }
		}

        /// <summary>Marks the list as readonly.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ICollection<ITmVerwaltung>.IsReadOnly
		{
			get { return base.IsReadOnly; }
		}

        /// <summary>Removes the element from the current list.</summary>
        [GeneratedCode("Cockpit", "")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ICollection<ITmVerwaltung>.Remove(ITmVerwaltung item)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region IEnumerable<ITmVerwaltung> explicit implementation
		[GeneratedCode("Cockpit", "")]
		IEnumerator<ITmVerwaltung> IEnumerable<ITmVerwaltung>.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
    }
}
