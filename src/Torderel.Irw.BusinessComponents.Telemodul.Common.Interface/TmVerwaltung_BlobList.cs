namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    using Torderel.Framework.Data.DataObjects;
    using Torderel.Irw.Kernel;
    using System.CodeDom.Compiler;
    using System.Data;

    /// <summary>Contains a list of  business entity TmVerwaltung_Blob objects.</summary>
    [GeneratedCode("Cockpit", "")]
    public sealed class TmVerwaltung_BlobList : ExtendedMappedDataObjectList<TmVerwaltung_Blob>, ITmVerwaltung_BlobList, IExtendedMappedDataObjectList, IExtendedMappedDataObjectList<ITmVerwaltung_Blob>
    {
        public static IDataObjectsContext SpecificDataObjectsContext
        {
            get
            {
                return TmMetaDataDataObjects2Workaround.DataObjectsContext;
            }
            private set
            {
            }
        }

        static TmVerwaltung_BlobList()
        {
            ExtendedMappedDataObjectList<TmVerwaltung_Blob>.AddCreator<ITmVerwaltung_BlobList>((System.Func<IDataObjectsContext, IBaseList>)((IDataObjectsContext context) => (object)context != null? (IBaseList)new TmVerwaltung_BlobList(context): (IBaseList)new TmVerwaltung_BlobList()));
        }

        public TmVerwaltung_BlobList() : base("TmVerwaltung_Blob", SpecificDataObjectsContext, true)
        {
        }

        public TmVerwaltung_BlobList(IDataObjectsContext context) : base("TmVerwaltung_Blob", context ?? SpecificDataObjectsContext, true)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        private TmVerwaltung_BlobList(DataTable data) : base("TmVerwaltung_Blob", SpecificDataObjectsContext, data)
        {
        }

        protected override IDataObject CreateTypedDataObject()
        {
            return (IDataObject)new TmVerwaltung_Blob(false, SpecificDataObjectsContext);
        }

        protected override IDataObject CreateTypedDataObject(DataRow dataContainer, string typeName)
        {
            return (IDataObject)TmVerwaltung_Blob.Create(dataContainer, typeName);
        }

        void IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.RemoveAt(int index)
        {
            base.RemoveAt(index);
        }

        ITmVerwaltung_Blob IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                base[index] = (TmVerwaltung_Blob)value;
            }
        }

        void IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.Clear()
        {
            base.Clear();
        }

        int IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.Count
        {
            get
            {
                return base.Count;
            }
        }

        bool IExtendedMappedDataObjectList<ITmVerwaltung_Blob>.IsReadOnly
        {
            get
            {
                return base.IsReadOnly;
            }
        }

        ITmVerwaltung_Blob ITmVerwaltung_BlobList.NewTmVerwaltung_Blob()
        {
            return base.NewObject();
        }

        /// <summary>Creates a new row of type TmVerwaltung_Blob.</summary>
        public TmVerwaltung_Blob NewTmVerwaltung_Blob()
        {
            return (TmVerwaltung_Blob)base.NewObject();
        }

        ITmVerwaltung_BlobList ITmVerwaltung_BlobList.Clone()
        {
            return (ITmVerwaltung_BlobList)this.Clone();
        }

        ITmVerwaltung_BlobList ITmVerwaltung_BlobList.Copy()
        {
            return (ITmVerwaltung_BlobList)this.Copy();
        }

        bool ITmVerwaltung_BlobList.Equals(ITmVerwaltung_BlobList obj)
        {
            return this.Equals((object)obj);
        }

        public override object Clone()
        {
            TmVerwaltung_BlobList result = new TmVerwaltung_BlobList(this.CloneContainer());
            result.CopyAllProperties((ExtendedMappedDataObjectList<TmVerwaltung_Blob>)this, false);
            return result;
        }

        public override IDataObjectList Copy()
        {
            TmVerwaltung_BlobList result = new TmVerwaltung_BlobList(this.CloneContainer());
            result.CopyAllProperties((ExtendedMappedDataObjectList<TmVerwaltung_Blob>)this, true);
            result.CopyAllDataProperties((ExtendedMappedDataObjectList<TmVerwaltung_Blob>)this);
            return (IDataObjectList)result;
        }
        int System.Collections.Generic.IList<ITmVerwaltung_Blob>.IndexOf(ITmVerwaltung_Blob item)
        {
            return base.IndexOf((IDataObject)item);
        }

        void System.Collections.Generic.IList<ITmVerwaltung_Blob>.Insert(int index, ITmVerwaltung_Blob item)
        {
            base.Insert(index, (IDataObject)item);
        }

        void System.Collections.Generic.IList<ITmVerwaltung_Blob>.RemoveAt(int index)
        {
            base.RemoveAt(index);
        }

        ITmVerwaltung_Blob System.Collections.Generic.IList<ITmVerwaltung_Blob>.this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                base[index] = (TmVerwaltung_Blob)value;
            }
        }

        void System.Collections.Generic.ICollection<ITmVerwaltung_Blob>.Add(ITmVerwaltung_Blob item)
        {
            base.Add((TmVerwaltung_Blob)item);
        }

        void System.Collections.Generic.ICollection<ITmVerwaltung_Blob>.Clear()
        {
            base.Clear();
        }

        bool System.Collections.Generic.ICollection<ITmVerwaltung_Blob>.Contains(ITmVerwaltung_Blob item)
        {
            IDataObject i = item as IDataObject;
            if (i == null)
            {
                return false;
            }
            return base.Contains(i);
        }

        void System.Collections.Generic.ICollection<ITmVerwaltung_Blob>.CopyTo(ITmVerwaltung_Blob[] array, int arrayIndex)
        {
            IDataObject[] dest = new IDataObject[Count];
            base.CopyTo(dest, 0);
            System.Array.Copy((System.Array)dest, 0, (System.Array)array, arrayIndex, dest.Length);
        }

        int System.Collections.Generic.ICollection<ITmVerwaltung_Blob>.Count
        {
            get
            {
                return base.Count;
            }
        }

        bool System.Collections.Generic.ICollection<ITmVerwaltung_Blob>.IsReadOnly
        {
            get
            {
                return base.IsReadOnly;
            }
        }

        bool System.Collections.Generic.ICollection<ITmVerwaltung_Blob>.Remove(ITmVerwaltung_Blob item)
        {
            IDataObject d = item as IDataObject;
            if (d == null)
            {
                return false;
            }
            int i = base.IndexOf(d);
            if (i > -1)
            {
                base.RemoveAt(i);
                return true;
            }
            return false;
        }

        System.Collections.Generic.IEnumerator<ITmVerwaltung_Blob> System.Collections.Generic.IEnumerable<ITmVerwaltung_Blob>.GetEnumerator()
        {
            int i = 0;
            ITmVerwaltung_Blob _current;
            while (i < this.Count)
            {
                _current = (ITmVerwaltung_Blob)this[i];
                yield return _current;
                i++;
            }
        }
    }
}
