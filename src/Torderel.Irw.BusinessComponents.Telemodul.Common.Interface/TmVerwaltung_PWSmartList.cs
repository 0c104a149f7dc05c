namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
   using System;
   using System.Collections.Generic;
   using System.Data;

   using Torderel.Irw.Kernel;
   using Torderel.Framework.Data.DataObjects;

   /// <summary>
   /// Authentifizierung Smart List Implementation
   /// </summary>
   [Serializable]
   [DbInfo(Alias = "TmVerwaltung_PW")]
   [System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
   public sealed class TmVerwaltung_PWSmartList : SmartDataObjectList<TmVerwaltung_PWSmart>, ITmVerwaltung_PWList
   {
      static TmVerwaltung_PWSmartList()
      {
         AddCreator<ITmVerwaltung_PWList>(() => new TmVerwaltung_PWSmartList());
      }
      /// <summary>
      /// Create a new instance of the <see cref="TmVerwaltung_PWSmartList"/> class.
      /// </summary>
      public TmVerwaltung_PWSmartList() : base("TmVerwaltung_PW", Enum.GetNames(typeof(TmVerwaltung_PWConstants.PropertiesEnum)).Length) { }
      /// <summary>
      /// Create a new instance of the <see cref="TmVerwaltung_PWSmartList"/> class.
      /// </summary>
      /// <param name="context">Holds a context for the current list</param>
      public TmVerwaltung_PWSmartList(IDataObjectsContext context) : base("TmVerwaltung_PW", Enum.GetNames(typeof(TmVerwaltung_PWConstants.PropertiesEnum)).Length) { }

      #region ITmVerwaltung_PWList Members

      /// <summary>
      /// Factory method for new object(s)
      /// </summary>
      /// <returns>Returns the new initialized Object</returns>
      public ITmVerwaltung_PW NewTmVerwaltung_PW()
      {
         return new TmVerwaltung_PWSmart();
      }
      /// <summary>
      /// Factory-Method for new Object(s). This is a wrapper to allow using IBaseList polymorph type specified objects.
      /// </summary>
      /// <returns>An initialized instance of ITmVerwaltung_PW</returns>
      public override IBaseObject NewRow()
      {
         return NewTmVerwaltung_PW();
      }
      /// <summary>
      /// Returns a clone of the list.
      /// </summary>
      /// <returns>The clone.</returns>
      public ITmVerwaltung_PWList Clone()
       {
           return new TmVerwaltung_PWSmartList();
       }

       /// <summary>
       /// Copies the list with references to the objects.
       /// </summary>
       /// <returns></returns>
       public ITmVerwaltung_PWList Copy()
       {
          TmVerwaltung_PWSmartList result = new TmVerwaltung_PWSmartList();

          for (int i = 0; i < Count; i++)
           {
               ITmVerwaltung_PW item = this[i];
               ITmVerwaltung_PW itemCopy = item.Copy();
               result.Add((IBaseObject)itemCopy);
           }

          if (TemporalDataVersion != null)
          {
             // Use the DataObject Qualification version but without the ObjectSpecification
             result.TemporalDataVersion = new TemporalDataVersion(TemporalDataVersion.TransactionNumber);
          }

          return result;
       }

      /// <summary>
      /// Compare two ITmVerwaltung_PWList objects
      /// </summary>
      /// <param name="obj">The other object</param>
      /// <returns>Returns true if both references point to the same list otherwise false</returns>
      public bool Equals(ITmVerwaltung_PWList obj)
      {
         return obj == this;
      }

      /// <summary>
      /// Fills the list from one list read before
      /// </summary>
      /// <param name="list">The list to fill from</param>
      /// <returns>Count of entries of the new filled list</returns>
      public int FillListFromList(ITmVerwaltung_PWList list)
      {
         IExtendedMappedDataObjectList<ITmVerwaltung_PW> source = list;
         int readersCount = source.Count;
         for(int i = 0; i < readersCount; i++)
         {
            ITmVerwaltung_PW o = source[i];
             TmVerwaltung_PWSmart itemCopy = new TmVerwaltung_PWSmart();
             TmVerwaltung_PWSmart.Copy(itemCopy, o);
             Add(itemCopy);
         }

         return readersCount;
      }

      #endregion ITmVerwaltung_PWList Members

      #region Explicit Interface
      void IExtendedMappedDataObjectList<ITmVerwaltung_PW>.RemoveAt(int index) { RemoveAt(index); }

      ITmVerwaltung_PW IExtendedMappedDataObjectList<ITmVerwaltung_PW>.this[int index]
      { get { return this[index]; } set { this[index] = (TmVerwaltung_PWSmart)value; } }
      void IExtendedMappedDataObjectList<ITmVerwaltung_PW>.Clear() { Clear(); }
      int IExtendedMappedDataObjectList<ITmVerwaltung_PW>.Count { get { return Count; } }

      bool IExtendedMappedDataObjectList<ITmVerwaltung_PW>.IsReadOnly { get { return IsReadOnly; } }
      #endregion Explicit Interface

      #region IList<ITmVerwaltung_PW> Members

      int IList<ITmVerwaltung_PW>.IndexOf(ITmVerwaltung_PW item)
      {
         TmVerwaltung_PWSmart smartItem = item as TmVerwaltung_PWSmart;
         if (smartItem == null)
         {
            return -1;
         }

         return IndexOf(smartItem);
      }

      void IList<ITmVerwaltung_PW>.Insert(int index, ITmVerwaltung_PW item)
      {
         TmVerwaltung_PWSmart smartItem = item as TmVerwaltung_PWSmart;
         if (smartItem == null)
         {
            return;
         }

         Insert(index, smartItem);
      }

      void IList<ITmVerwaltung_PW>.RemoveAt(int index)
      {
         RemoveAt(index);
      }

      ITmVerwaltung_PW IList<ITmVerwaltung_PW>.this[int index]
      {
         get
         {
            return this[index];
         }
         set
         {
            this[index] = (TmVerwaltung_PWSmart)value;
         }
      }

      #endregion

      #region ICollection<ITmVerwaltung_PW> Members

      void ICollection<ITmVerwaltung_PW>.Add(ITmVerwaltung_PW item)
      {
         Add((IBaseObject)item);
      }

      void ICollection<ITmVerwaltung_PW>.Clear()
      {
         Clear();
      }

      bool ICollection<ITmVerwaltung_PW>.Contains(ITmVerwaltung_PW item)
      {
         TmVerwaltung_PWSmart smartItem = item as TmVerwaltung_PWSmart;

         return smartItem != null && Contains(smartItem);
      }

      void ICollection<ITmVerwaltung_PW>.CopyTo(ITmVerwaltung_PW[] array, int arrayIndex)
      {
         TmVerwaltung_PWSmart[] items = new TmVerwaltung_PWSmart[Count];
         CopyTo(items, 0);
         Array.Copy(items, 0, array, arrayIndex, items.Length);
      }

      int ICollection<ITmVerwaltung_PW>.Count
      {
         get { return Count; }
      }

      bool ICollection<ITmVerwaltung_PW>.IsReadOnly
      {
         get { return IsReadOnly; }
      }

      bool ICollection<ITmVerwaltung_PW>.Remove(ITmVerwaltung_PW item)
      {
         TmVerwaltung_PWSmart smartItem = item as TmVerwaltung_PWSmart;
         if (smartItem == null)
         {
            return false;
         }

         int index = IndexOf(smartItem);
         if (index > -1)
         {
            RemoveAt(index);

            return true;
         }

         return false;
      }
      #endregion

      #region IEnumerable<ITmVerwaltung_PW> Members

      IEnumerator<ITmVerwaltung_PW> IEnumerable<ITmVerwaltung_PW>.GetEnumerator()
      {
         for (int i = 0; i < Count; i++)
         {
            yield return this[i];
         }
      }
      #endregion
      #region Sort

      /// <summary>
      /// Sorts the list with the given SortFields
      /// </summary>
      /// <param name="sortFields">SortFields</param>
      public override void Sort(SortField[] sortFields)
      {
         IComparer<TmVerwaltung_PWSmart> comparer = SmartDataObject.GetComparer<TmVerwaltung_PWSmart>(sortFields);

         Sort(comparer);
      }
      #endregion Sort

      #region IExtendedMappedDataObjectList

      IDataObject IExtendedMappedDataObjectList.this[int index] {
			get { throw new InvalidOperationException(); }
		}

		void IExtendedMappedDataObjectList.FillMappedFromDataTable(DataTable dataTable) => base.FillMappedFromDataTable(dataTable);

		void IExtendedMappedDataObjectList.Remove(IDataObject item) => base.Remove(item);

		int IExtendedMappedDataObjectList.Add(IDataObject item) => base.Add(item);

		DataTable IExtendedMappedDataObjectList.DataContainer {
			get {
				return base.DataContainer;
			}
			set {
				base.DataContainer = value;
			}
		}

		#endregion
	}
}
