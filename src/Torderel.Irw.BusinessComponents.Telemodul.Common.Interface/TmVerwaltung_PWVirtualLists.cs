using System;
using System.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Security;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data;
using Torderel.Irw.Kernel;
using System.Data;
using System.Collections.Generic;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
	[System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
	public class TmVerwaltung_PWVirtualList : ExtendedVirtualListBase<TmVerwaltung_PW>, ITmVerwaltung_PWList
	{
		#region Constructors...

		public TmVerwaltung_PWVirtualList() : base()
		{
		}

		public TmVerwaltung_PWVirtualList(IDataObjectsContext context) : base(context)
		{
		}

		#endregion

		#region IExtendedMappedDataObjectList implementation...

        ITmVerwaltung_PW IExtendedMappedDataObjectList<ITmVerwaltung_PW>.this[int index]
        {
            get { return GetValueAt(index); }
            set { throw new NotSupportedException(); }
        }

		public ITmVerwaltung_PWList Clone()
		{
			throw new NotSupportedException();
		}

		public ITmVerwaltung_PWList Copy()
		{
			throw new NotSupportedException();
		}

		public bool Equals(ITmVerwaltung_PWList obj)
		{
			throw new NotSupportedException();
		}

		public ITmVerwaltung_PW NewTmVerwaltung_PW()
		{
			return new TmVerwaltung_PW();
		}

        public int Add(IDataObject value)
        {
			return (base.VirtualList as IExtendedVirtualList).Add(new ExtendedMappedObject(value));
        }

        public DataTable DataContainer
        {
            get { return null; }
            set { }
        }

        public int FillListFromDataReader(IDataReader reader)
		{
			throw new NotImplementedException();
		}

		public void FillMappedFromDataTable(DataTable table)
		{
			throw new NotImplementedException();
		}

		public void Remove(IDataObject value)
		{
			throw new NotImplementedException();
		}

		public Type MappedType
        {
            get { return typeof(TmVerwaltung_PW); }
        }

        public string TypeName
        {
            get { return "TmVerwaltung_PW"; }
        }

        public int IndexOf(IDataObject value)
        {
            return (base.VirtualList as IExtendedVirtualList).IndexOf(new ExtendedMappedObject(value));
        }

        public IBaseObject NewRow()
        {
            return new TmVerwaltung_PW();
        }

        IBaseObject IBaseList.this[int index]
        {
            get { return GetValueAt(index); }
        }

		IDataObject 
            IExtendedMappedDataObjectList.this[int index]
        {
            get
            {
                return GetValueAt(index);
            }
        }

		#endregion

		#region IList<ITmVerwaltung_PW>...

        int IList<ITmVerwaltung_PW>.IndexOf(ITmVerwaltung_PW item)
        {
            return base.IndexOf(item);
        }

        void IList<ITmVerwaltung_PW>.Insert(int index, ITmVerwaltung_PW item)
        {
            base.Insert(index, item);
        }

        void IList<ITmVerwaltung_PW>.RemoveAt(int index)
        {
            base.RemoveAt(index);
        }

        ITmVerwaltung_PW IList<ITmVerwaltung_PW>.this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

		#endregion

		#region ICollection<ITmVerwaltung_PW>...

        void ICollection<ITmVerwaltung_PW>.Add(ITmVerwaltung_PW item)
        {
            base.Add((IBaseObject)item);
        }

        void ICollection<ITmVerwaltung_PW>.Clear()
        {
            base.Clear();
        }

        bool System.Collections.Generic.ICollection<ITmVerwaltung_PW>.Contains(ITmVerwaltung_PW item)
        {
            return base.Contains(item);
        }

        void ICollection<ITmVerwaltung_PW>.CopyTo(ITmVerwaltung_PW[] array, int arrayIndex)
        {
            base.CopyTo(array, arrayIndex);
        }

        int System.Collections.Generic.ICollection<ITmVerwaltung_PW>.Count
        {
            get { return base.Count; }
        }

        bool System.Collections.Generic.ICollection<ITmVerwaltung_PW>.IsReadOnly
        {
            get { return base.IsReadOnly; } 
        }

        bool System.Collections.Generic.ICollection<ITmVerwaltung_PW>.Remove(ITmVerwaltung_PW item)
        {
            throw new NotSupportedException();
        }

		#endregion

		#region IEnumerable<ITmVerwaltung_PW>...

        IEnumerator<ITmVerwaltung_PW> IEnumerable<ITmVerwaltung_PW>.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

	[System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
	public class TmVerwaltung_PWVirtualSmartList : ExtendedVirtualListBase<TmVerwaltung_PWSmart>, ITmVerwaltung_PWList
	{
		#region Constructors...

		public TmVerwaltung_PWVirtualSmartList() : base()
		{
		}

		public TmVerwaltung_PWVirtualSmartList(IDataObjectsContext context) : base(context)
		{
		}

		#endregion

		#region IExtendedMappedDataObjectList implementation...

        ITmVerwaltung_PW IExtendedMappedDataObjectList<ITmVerwaltung_PW>.this[int index]
        {
            get { return GetValueAt(index); }
            set { throw new NotSupportedException(); }
        }

		public ITmVerwaltung_PWList Clone()
		{
			throw new NotSupportedException();
		}

		public ITmVerwaltung_PWList Copy()
		{
			throw new NotSupportedException();
		}

		public bool Equals(ITmVerwaltung_PWList obj)
		{
			throw new NotSupportedException();
		}

		public ITmVerwaltung_PW NewTmVerwaltung_PW()
		{
			return new TmVerwaltung_PWSmart();
		}

        public int Add(IDataObject value)
        {
            return (base.VirtualList as IExtendedVirtualList).Add(new ExtendedMappedObject(value));
        }

        public DataTable DataContainer
        {
            get { return null; }
            set { }
        }

        public int FillListFromDataReader(IDataReader reader)
		{
			throw new NotImplementedException();
		}

		public void FillMappedFromDataTable(DataTable table)
		{
			throw new NotImplementedException();
		}

		public void Remove(IDataObject value)
		{
			throw new NotImplementedException();
		}

		public Type MappedType
        {
            get { return typeof(TmVerwaltung_PWSmart); }
        }

        public string TypeName
        {
            get { return "TmVerwaltung_PW"; }
        }

        public int IndexOf(IDataObject value)
        {
            return (base.VirtualList as IExtendedVirtualList).IndexOf(new ExtendedMappedObject(value));
        }

        public IBaseObject NewRow()
        {
            return new TmVerwaltung_PWSmart();
        }

        IBaseObject IBaseList.this[int index]
        {
            get { return GetValueAt(index); }
        }

		IDataObject 
            IExtendedMappedDataObjectList.this[int index]
        {
            get
            {
                return null;
            }
        }

		#endregion

		#region IList<ITmVerwaltung_PW>...

        int IList<ITmVerwaltung_PW>.IndexOf(ITmVerwaltung_PW item)
        {
            return base.IndexOf(item);
        }

        void IList<ITmVerwaltung_PW>.Insert(int index, ITmVerwaltung_PW item)
        {
            base.Insert(index, item);
        }

        void IList<ITmVerwaltung_PW>.RemoveAt(int index)
        {
            base.RemoveAt(index);
        }

        ITmVerwaltung_PW IList<ITmVerwaltung_PW>.this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

		#endregion

		#region ICollection<ITmVerwaltung_PW>...

        void ICollection<ITmVerwaltung_PW>.Add(ITmVerwaltung_PW item)
        {
            base.Add((IBaseObject)item);
        }

        void ICollection<ITmVerwaltung_PW>.Clear()
        {
            base.Clear();
        }

        bool System.Collections.Generic.ICollection<ITmVerwaltung_PW>.Contains(ITmVerwaltung_PW item)
        {
            return base.Contains(item);
        }

        void ICollection<ITmVerwaltung_PW>.CopyTo(ITmVerwaltung_PW[] array, int arrayIndex)
        {
            base.CopyTo(array, arrayIndex);
        }

        int System.Collections.Generic.ICollection<ITmVerwaltung_PW>.Count
        {
            get { return base.Count; }
        }

        bool System.Collections.Generic.ICollection<ITmVerwaltung_PW>.IsReadOnly
        {
            get { return base.IsReadOnly; } 
        }

        bool System.Collections.Generic.ICollection<ITmVerwaltung_PW>.Remove(ITmVerwaltung_PW item)
        {
            throw new NotSupportedException();
        }

		#endregion

		#region IEnumerable<ITmVerwaltung_PW>...

        IEnumerator<ITmVerwaltung_PW> IEnumerable<ITmVerwaltung_PW>.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
