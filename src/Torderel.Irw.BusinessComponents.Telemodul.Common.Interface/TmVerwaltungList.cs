using System;
using System.Collections.Generic;
using System.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;
using System.CodeDom.Compiler;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    /// <summary>
    /// Verwaltung
    /// </summary>
    [GeneratedCode("Cockpit", "")]
    public sealed class TmVerwaltungList : ExtendedMappedDataObjectList<TmVerwaltung>, ITmVerwaltungList
    {

        /// <summary>
        /// Wird verwendet um Performance-Probleme mit static einzuschränken
        /// </summary>
        public static new IDataObjectsContext SpecificDataObjectsContext
        {
            get
            {
                return TmMetaDataDataObjects2Workaround.DataObjectsContext;
            }

            private set
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Erzeugt die Liste mit dem Standard-DataObjectsContext
        /// </summary>
        public TmVerwaltungList()
            : base("TmVerwaltung", SpecificDataObjectsContext, true)
        {
        }

        /// <summary>
        /// static ctor
        /// </summary>
        static TmVerwaltungList()
        {
            ExtendedMappedDataObjectList<TmVerwaltung>.AddCreator<ITmVerwaltungList>((context) => context == null ? new TmVerwaltungList() : new TmVerwaltungList(context));
        }

        /// <summary>
        /// Erzeugt die Liste mit einem übergebenen DataObjectsContext
        /// </summary>
        public TmVerwaltungList(IDataObjectsContext context)
            : base("TmVerwaltung", context ?? SpecificDataObjectsContext, true)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        /// <summary>
        /// Erzeugt die Liste auf Basis eines übergebenen DataTables
        /// </summary>
        private TmVerwaltungList(DataTable data)
            : base("TmVerwaltung", SpecificDataObjectsContext, data)
        {
        }

        /// <summary>
        /// Hier wird ein neues typisiertes DataObject erzeugt für die IRW MetaDaten
        /// </summary>
        protected override IDataObject CreateTypedDataObject()
        {
            return new TmVerwaltung(false, SpecificDataObjectsContext);
        }

        /// <summary>
        /// Hier wird ein neues typisiertes DataObject erzeugt für die IRW MetaDaten
        /// </summary>
        protected override IDataObject CreateTypedDataObject(DataRow dataContainer, string typeName)
        {
            return TmVerwaltung.Create(dataContainer, typeName);
        }

        #region "Interface specific methods and properties (ITmVerwaltungList)"

        #region "ITmVerwaltungsList"

        /// <summary>
        /// Entfernt ein Object aus der Liste
        /// </summary>
        void IExtendedMappedDataObjectList<ITmVerwaltung>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// Zugriff auf die Listenelemente über einen Index
        /// </summary>
        ITmVerwaltung IExtendedMappedDataObjectList<ITmVerwaltung>.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (TmVerwaltung)value;
            }
        }

        /// <summary>
        /// Löscht alle Elemente aus der Liste.
        /// </summary>
        void IExtendedMappedDataObjectList<ITmVerwaltung>.Clear()
        {
            Clear();
        }

        /// <summary>
        /// Anzahl der Listenelemente
        /// </summary>
        int IExtendedMappedDataObjectList<ITmVerwaltung>.Count
        {
            get
            {
                return Count;
            }
        }

        /// <summary>
        /// Gibt an ob die Liste schreibgeschützt ist
        /// </summary>
        bool IExtendedMappedDataObjectList<ITmVerwaltung>.IsReadOnly
        {
            get
            {
                return IsReadOnly;
            }
        }

        /// <summary>
        /// Erzeugt ein neues ITmVerwaltung.
        /// </summary>
        ITmVerwaltung ITmVerwaltungList.NewTmVerwaltung()
        {
            return NewObject();
        }

        /// <summary>
        /// Erzeugt einen strongly typed Clone.
        /// </summary>
        ITmVerwaltungList ITmVerwaltungList.Clone()
        {
            return (ITmVerwaltungList)Clone();
        }

        /// <summary>
        /// Erzeugt eine strongly typed Copy.
        /// </summary>
        ITmVerwaltungList ITmVerwaltungList.Copy()
        {
            return (ITmVerwaltungList)Copy();
        }

        /// <summary>
        /// Vergleicht den instanzierten Typed-DataObjectList mit einem anderen.
        /// </summary>
        bool ITmVerwaltungList.Equals(ITmVerwaltungList obj)
        {
            return Equals((object)obj);
        }

        #endregion

        #endregion

        #region "Overrides (TmVerwaltungList)"

        /// <summary>
        /// Overrides the Clone methode.
        /// </summary>
        public override object Clone()
        {
            TmVerwaltungList copyItem = new TmVerwaltungList(CloneContainer());
            copyItem.CopyAllProperties(this, false);
            return copyItem;
        }

        /// <summary>
        /// Overrides the Copy methode.
        /// </summary>
        public override IDataObjectList Copy()
        {
            TmVerwaltungList copyItem = new TmVerwaltungList(CloneContainer());
            copyItem.CopyAllProperties(this, true);
            copyItem.CopyAllDataProperties(this);
            return copyItem;
        }

        #endregion

        #region "Explicit interface implementation (IList<ITmVerwaltung>)"

        /// <summary>
        /// Determines the index of a specific item in the IList(Of ITmVerwaltung).
        /// </summary>
        int IList<ITmVerwaltung>.IndexOf(ITmVerwaltung item)
        {
            return IndexOf((IDataObject)item);
        }

        /// <summary>
        /// Inserts an item to the IList(Of ITmVerwaltung) at the specified index.
        /// </summary>
        void IList<ITmVerwaltung>.Insert(int index, ITmVerwaltung item)
        {
            Insert(index, (IDataObject)item);
        }

        /// <summary>
        /// Removes the IList(Of ITmVerwaltung) item at the specified index.
        /// </summary>
        void IList<ITmVerwaltung>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// Gets or sets the ITmVerwaltung at the specified index.
        /// </summary>
        ITmVerwaltung IList<ITmVerwaltung>.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (TmVerwaltung)value;
            }
        }

        #endregion

        #region "Explicit interface implementation (ICollection<ITmVerwaltung>)"

        /// <summary>
        /// Adds an item to the ICollection(Of ITmVerwaltung).
        /// </summary>
        void ICollection<ITmVerwaltung>.Add(ITmVerwaltung item)
        {
            Add((TmVerwaltung)item);
        }

        /// <summary>
        /// Removes all items from the ICollection(Of ITmVerwaltung).
        /// </summary>
        void ICollection<ITmVerwaltung>.Clear()
        {
            Clear();
        }

        /// <summary>
        /// Determines whether the ICollection(Of ITmVerwaltung) contains a specific value.
        /// </summary>
        bool ICollection<ITmVerwaltung>.Contains(ITmVerwaltung item)
        {
            IDataObject dataObjectItem = item as IDataObject;

            if (dataObjectItem == null)
            {
                return false;
            }
            return Contains(dataObjectItem);
        }

        /// <summary>
        /// Copies the elements of the ICollection(Of ITmVerwaltung) to an Array, starting at a particular Array index.
        /// </summary>
        void ICollection<ITmVerwaltung>.CopyTo(ITmVerwaltung[] array, int arrayIndex)
        {
            IDataObject[] newArray = new IDataObject[Count];
            CopyTo(newArray, 0);
            Array.Copy(newArray, 0, array, arrayIndex, newArray.Length);
        }

        /// <summary>
        /// Gets the number of elements contained in the ICollection(Of ITmVerwaltung).
        /// </summary>
        int ICollection<ITmVerwaltung>.Count
        {
            get
            {
                return Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the ICollection(Of ITmVerwaltung) is read-only.
        /// </summary>
        bool ICollection<ITmVerwaltung>.IsReadOnly
        {
            get
            {
                return IsReadOnly;
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific ITmVerwaltung from the ICollection(Of ITmVerwaltung).
        /// </summary>
        bool ICollection<ITmVerwaltung>.Remove(ITmVerwaltung item)
        {
            IDataObject dataObjectItem = item as IDataObject;

            if (dataObjectItem == null)
            {
                return false;
            }

            int index = IndexOf(dataObjectItem);
            if (index > -1)
            {
                RemoveAt(index);
                return true;
            }
            return false;
        }

        #endregion

        #region "Explicit interface implementation (IEnumerable<ITmVerwaltung>)"

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        System.Collections.Generic.IEnumerator<ITmVerwaltung> System.Collections.Generic.IEnumerable<ITmVerwaltung>.GetEnumerator()
        {
            for (int index = 0; index < Count; index++)
            {
                yield return this[index];
            }

        }

        #endregion

    }
}
