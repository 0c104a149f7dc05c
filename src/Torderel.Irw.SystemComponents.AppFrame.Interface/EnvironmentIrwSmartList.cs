namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using Torderel.Irw.Kernel;
    using Torderel.Framework.Data.DataObjects;
    using Torderel.Framework.Diagnostics;
    
    /// <summary>
    /// A strong-typed smart list which is able to handle a set of <see cref="IEnvironmentIrw"/>
    /// </summary>
    [Serializable()]
    [GeneratedCode("Cockpit", "")]
    [DbInfo(Alias="EnvironmentIrw")]
    public sealed class EnvironmentIrwSmartList : SmartDataObjectList<EnvironmentIrwSmart>, IEnvironmentIrwList
    {
        private static Func<IBaseList> _listInstanceCreator; 
        
        static EnvironmentIrwSmartList() 
        { 
            // register the list creator for the interface type
            AddCreator<IEnvironmentIrwList>(() => { return new EnvironmentIrwSmartList(); });
        }
        
        /// <summary>
        /// The public default constructor
        /// </summary>
        public EnvironmentIrwSmartList() 
            : base("EnvironmentIrw", Enum.GetNames(typeof(EnvironmentIrwConstants.PropertiesEnum)).Length)
        {
        }

        
        /// <summary>
        /// Constructor taking a data objects context
        /// </summary>
        public EnvironmentIrwSmartList(IDataObjectsContext context) 
            : base("EnvironmentIrw", Enum.GetNames(typeof(EnvironmentIrwConstants.PropertiesEnum)).Length)
        {
        }

        
        /// <summary>
        /// Create a new object which can be stored in this list and initialize it.
        /// </summary>
        /// <returns>The new add object not belonging to any list sofar.</returns>
        public IEnvironmentIrw NewEnvironmentIrw()
        {
            return new EnvironmentIrwSmart();
        }
        
        
        /// <summary>
        /// Create a new object which can be stored in this list and initialize it.
        /// </summary>
        /// <returns>The new add object not belonging to any list sofar.</returns>
        public override IBaseObject NewRow()
        {
            return NewEnvironmentIrw();
        }
        
        
        /// <summary>
        /// Create a new instance of the list (returns an empty list)
        /// </summary>
        public IEnvironmentIrwList Clone() 
        { 
            return new EnvironmentIrwSmartList();
        } 
        
        
        /// <summary>
        /// Makes a full copy of this list 
        /// </summary>
        /// <returns>The new copy of this list</returns>
        public IEnvironmentIrwList Copy() 
        { 
            EnvironmentIrwSmartList returnList = new EnvironmentIrwSmartList(); 

            for (int i = 0, count = Count; i < count; i++)
            {
                IEnvironmentIrw sourceObject = this[i]; 

                IEnvironmentIrw targetObject = sourceObject.Copy();
                returnList.Add((IBaseObject)targetObject);
            }
            
            if (TemporalDataVersion != null)
            {
                returnList.TemporalDataVersion = new TemporalDataVersion(TemporalDataVersion.TransactionNumber);
            }
            
            return returnList;
        } 
        
        
        /// <summary>
        /// Returns if the compared object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns><c>true</c> if the compared object is equal to this instance</returns>
        public bool Equals(IEnvironmentIrwList obj)
        {
            if (obj == this)
                return true;
            
            return false;
        }

        
        #region Properties Interface Method(s)
        
        /// <summary>
        /// Fills this smart object list from another dataObject list of type IEnvironmentIrwList.
        /// Copy all elements of the given list and add it to this list.
        /// </summary>
        /// <param name="list">an object of type IEnvironmentIrwList</param>
        /// <returns>The number of hits.</returns>
        public int FillListFromList(IEnvironmentIrwList list)
        {
            int hits = ((IExtendedMappedDataObjectList<IEnvironmentIrw>)list).Count;
            
            for (int i = 0; i < hits; i++)
            {
                IEnvironmentIrw sourceItem = ((IExtendedMappedDataObjectList<IEnvironmentIrw>)list)[i];
                EnvironmentIrwSmart targetItem = new EnvironmentIrwSmart();
                EnvironmentIrwSmart.Copy(targetItem, sourceItem);
                Add(targetItem);
            }
            
            return hits;
        }
        
        #endregion
        
        
        #region Explicit Interface Implementations

        #region IExtendedMappedDataObjectList<IEnvironmentIrw>
        void IExtendedMappedDataObjectList<IEnvironmentIrw>.RemoveAt(int index)
        {
            this.RemoveAt(index);
        }

        IEnvironmentIrw IExtendedMappedDataObjectList<IEnvironmentIrw>.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (EnvironmentIrwSmart) value;
            }
        }
        
        void IExtendedMappedDataObjectList<IEnvironmentIrw>.Clear()
        {
            this.Clear();
        }

        int IExtendedMappedDataObjectList<IEnvironmentIrw>.Count
        {
            get
            {
                return this.Count;
            }
        }

        bool IExtendedMappedDataObjectList<IEnvironmentIrw>.IsReadOnly
        {
            get
            {
                return IsReadOnly;
            }
        }
        #endregion
        #region IList<IEnvironmentIrw>
        int IList<IEnvironmentIrw>.IndexOf(IEnvironmentIrw item)
        {
            EnvironmentIrwSmart cItem = item as EnvironmentIrwSmart;
            if (cItem == null)
                return -1;

            return this.IndexOf(cItem);
        }
        
        void IList<IEnvironmentIrw>.Insert(int index, IEnvironmentIrw item)
        {
            EnvironmentIrwSmart cItem = item as EnvironmentIrwSmart;
            if (cItem == null)
                return;
            
            this.Insert(index, cItem);
        }

        void IList<IEnvironmentIrw>.RemoveAt(int index)
        {
            this.RemoveAt(index);
        }
        
        IEnvironmentIrw IList<IEnvironmentIrw>.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (EnvironmentIrwSmart) value;
            }
        }
        #endregion
        #region ICollection<IEnvironmentIrw>
        void ICollection<IEnvironmentIrw>.Add(IEnvironmentIrw item)
        {
            this.Add((IBaseObject)item);
        }
        
        void ICollection<IEnvironmentIrw>.Clear()
        {
            this.Clear();
        }

        bool ICollection<IEnvironmentIrw>.Contains(IEnvironmentIrw item)
        {
            EnvironmentIrwSmart cItem = item as EnvironmentIrwSmart;

            return (cItem != null && this.Contains(cItem));
        }

        void ICollection<IEnvironmentIrw>.CopyTo(IEnvironmentIrw[] array, int arrayIndex)
        {
            EnvironmentIrwSmart[] a = new EnvironmentIrwSmart[Count];
            this.CopyTo(a, 0);
            Array.Copy(a, 0, array, arrayIndex, a.Length);
        }

        int ICollection<IEnvironmentIrw>.Count
        {
            get
            {
                return this.Count;
            }
        }

        bool ICollection<IEnvironmentIrw>.IsReadOnly
        {
            get
            {
                return IsReadOnly;
            }
        }
        
        bool ICollection<IEnvironmentIrw>.Remove(IEnvironmentIrw item)
        {
            EnvironmentIrwSmart cItem = item as EnvironmentIrwSmart;
            if (cItem == null)
                return false;
            
            int i = this.IndexOf(cItem);
            if (i>-1)
            {
                this.RemoveAt(i);
                return true;
            }
            return false;
        }
        #endregion
        #region IEnumerable<IEnvironmentIrw>
        IEnumerator<IEnvironmentIrw> IEnumerable<IEnvironmentIrw>.GetEnumerator()
        {
            int actual = 0;
            
            while (actual < this.Count)
            {
                yield return this[actual];
                actual++;
            }
        }
        #endregion
        #region IBaseList
        /// <summary>
        /// Generic sort function for a smart list. It sorts the objects with the given sort fields.
        /// </summary>
        /// <param name="sortFields">The fields to sort for</param>
        public override void Sort(SortField[] sortFields)
        {
            IComparer<EnvironmentIrwSmart> comparer = SmartDataObject.GetComparer<EnvironmentIrwSmart>(sortFields);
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
        
        void IExtendedMappedDataObjectList.FillMappedFromDataTable(DataTable table)
        {
            this.FillMappedFromDataTable(table);
        }
        
        void IExtendedMappedDataObjectList.Remove(IDataObject item)
        {
            this.Remove(item);
        }
        
        int IExtendedMappedDataObjectList.Add(IDataObject dao)
        {
            return this.Add(dao);
        }
        
        DataTable IExtendedMappedDataObjectList.DataContainer
        {
            get
            {
                return this.DataContainer;
            }
            set
            {
                this.DataContainer = value;
            }
        }
        #endregion
        #endregion
    }
}
