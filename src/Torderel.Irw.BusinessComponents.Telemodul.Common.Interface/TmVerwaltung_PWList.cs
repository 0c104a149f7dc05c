namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
   using System;
   using System.Collections.Generic;

   using Torderel.Framework.Data.DataObjects;
   using Torderel.Irw.Kernel;


   /// <summary>
   /// Authentifizierung Smart List Implementation
   /// </summary>
   [System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
   public sealed class TmVerwaltung_PWList
    : ExtendedMappedDataObjectList<TmVerwaltung_PW>, ITmVerwaltung_PWList 
   {
      /// <summary>
      /// Returns the specific DataObjectsContext.
      /// </summary>
      public static IDataObjectsContext SpecificDataObjectsContext
      {
         get { return TmMetaDataDataObjects2Workaround.DataObjectsContext; }
         private set { }
      }
      static TmVerwaltung_PWList()
      {
        AddCreator<ITmVerwaltung_PWList>(context => context != null ? new TmVerwaltung_PWList(context) : new TmVerwaltung_PWList());
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="TmVerwaltung_PWList"/> class.
      /// </summary>
      public TmVerwaltung_PWList() : base("TmVerwaltung_PW", SpecificDataObjectsContext, true) { }
      /// <summary>
      /// Initializes a new instance of the <see cref="TmVerwaltung_PWList"/> class.
      /// </summary>
      /// <param name="context">The <see cref="IDataObjectsContext" /> this container is used for.</param>
      public TmVerwaltung_PWList(IDataObjectsContext context)
         : base("TmVerwaltung_PW", context ?? SpecificDataObjectsContext, true)
      {
         if (context != null)
             SpecificDataObjectsContext = context;
      }
      /// <summary>
      /// Initializes a new instance of the <see cref="TmVerwaltung_PWList"/> class.
      /// </summary>
      /// <param name="data"><see cref="IDataObject"/> and it's children.</param>
      private TmVerwaltung_PWList(System.Data.DataTable data) : base("TmVerwaltung_PW", SpecificDataObjectsContext, data) {	}

      /// <summary>
      /// Creates new object
      /// </summary>
      /// <returns><see cref="IDataObject"/></returns>
      protected override IDataObject CreateTypedDataObject()
      {
         return new TmVerwaltung_PW(false, SpecificDataObjectsContext);
      }
      /// <summary>
      /// Creates new object
      /// </summary>
      /// <param name="dataContainer">Container for the data</param>
      /// <returns><see cref="IDataObject"/></returns>
      protected override IDataObject CreateTypedDataObject(System.Data.DataRow dataContainer, string typeName)
      {
         return TmVerwaltung_PW.Create(dataContainer, typeName);
      }
      #region Explicit Interface
      void IExtendedMappedDataObjectList<ITmVerwaltung_PW>.RemoveAt(int index) { base.RemoveAt(index); }

      ITmVerwaltung_PW IExtendedMappedDataObjectList<ITmVerwaltung_PW>.this[int index]
      { get { return base[index]; } set { base[index] = (TmVerwaltung_PW)value; } }
      void IExtendedMappedDataObjectList<ITmVerwaltung_PW>.Clear() { base.Clear(); }
      int IExtendedMappedDataObjectList<ITmVerwaltung_PW>.Count { get { return base.Count; } }

      bool IExtendedMappedDataObjectList<ITmVerwaltung_PW>.IsReadOnly { get { return base.IsReadOnly; } }
      #endregion Explicit Interface

      /// <summary>
      /// Factory-Method for new Object(s). This will <b>not</b> add the item to the list.
      /// </summary>
      /// <returns>An initialized instance of ITmVerwaltung_PW</returns>
      ITmVerwaltung_PW ITmVerwaltung_PWList.NewTmVerwaltung_PW()
      {
         return base.NewObject();
      }
      /// <summary>
      /// Creates a new instance of the <see cref="ITmVerwaltung_PWList" /> object as a deep copy of the current instance
      /// </summary>
      /// <returns>A new ITmVerwaltung_PWList object that is a copy of this instance.</returns>
      ITmVerwaltung_PWList ITmVerwaltung_PWList.Clone() { return (ITmVerwaltung_PWList)Clone(); }
      /// <summary>
      /// Returns a copy containing references to the items of this list.
      /// </summary>
      /// <returns></returns>
      ITmVerwaltung_PWList ITmVerwaltung_PWList.Copy() { return (ITmVerwaltung_PWList)Copy(); }
      /// <summary>
      /// Compare two ITmVerwaltung_PWList objects
      /// </summary>
      /// <param name="obj">The other object</param>
      /// <returns>Returns true if all items of both collection are equal otherwise false</returns>
      bool ITmVerwaltung_PWList.Equals(ITmVerwaltung_PWList obj) { return Equals((object)obj); }

      /// <summary>
      /// Creates a new instance of the <see cref="TmVerwaltung_PWList" /> object as a deep copy of the current instance.
      /// </summary>
      /// <returns>A new TmVerwaltung_PWList object that is a copy of this instance.</returns>
      public override object Clone()
      {
         TmVerwaltung_PWList newList = new TmVerwaltung_PWList(CloneContainer());
         newList.CopyAllProperties(this, false);
         return newList;
      }
      /// <summary>
      /// Returns a copy containing references to the items of this list.
      /// </summary>
      /// <returns>A TmVerwaltung_PWList which is a copy of this instance.</returns>
      public override IDataObjectList Copy()
      {
         TmVerwaltung_PWList newList = new TmVerwaltung_PWList(CloneContainer());
         newList.CopyAllProperties(this, true);
         newList.CopyAllDataProperties(this);
         return newList;
      }

      #region IList<ITmVerwaltung_PW> Members

      int IList<ITmVerwaltung_PW>.IndexOf(ITmVerwaltung_PW item)
      {
         return base.IndexOf((IDataObject)item);
      }

      void IList<ITmVerwaltung_PW>.Insert(int index, ITmVerwaltung_PW item)
      {
         base.Insert(index, (IDataObject)item);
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
            base[index] = (TmVerwaltung_PW)value;
         }
      }

      #endregion

      #region ICollection<ITmVerwaltung_PW> Members

      void ICollection<ITmVerwaltung_PW>.Add(ITmVerwaltung_PW item)
      {
         base.Add((TmVerwaltung_PW)item);
      }

      void ICollection<ITmVerwaltung_PW>.Clear()
      {
         base.Clear();
      }

      bool ICollection<ITmVerwaltung_PW>.Contains(ITmVerwaltung_PW item)
      {
         IDataObject ido = item as IDataObject;
         if (ido == null)
         {
            return false;
         }

         return this.Contains(ido);
      }

      void ICollection<ITmVerwaltung_PW>.CopyTo(ITmVerwaltung_PW[] array, int arrayIndex)
      {
         IDataObject[] items = new IDataObject[Count];
         this.CopyTo(items, 0);
         Array.Copy(items, 0, array, arrayIndex, items.Length);
      }

      int ICollection<ITmVerwaltung_PW>.Count
      {
         get { return this.Count; }
      }

      bool ICollection<ITmVerwaltung_PW>.IsReadOnly
      {
         get { return base.IsReadOnly; }
      }

      bool ICollection<ITmVerwaltung_PW>.Remove(ITmVerwaltung_PW item)
      {
         IDataObject ido = item as IDataObject;
         if (ido == null)
         {
            return false;
         }

         int index = base.IndexOf(ido);
         if (index > -1)
         {
            base.RemoveAt(index);

            return true;
         }

         return false;
      }

      #endregion

      #region IEnumerable<ITmVerwaltung_PW> Members

      IEnumerator<ITmVerwaltung_PW> IEnumerable<ITmVerwaltung_PW>.GetEnumerator()
      {
         for (int i = 0; i < this.Count; i++)
         {
            yield return this[i];
         }
      }

      #endregion
   }
}
