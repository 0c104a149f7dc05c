namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;

	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.Data;
	using Torderel.Framework.Data.DataObjects;

	using Torderel.Irw.Kernel;
/*
  Class ReportBausteineList
*/

	/// <summary>
	/// Class implementation of list %ReportBausteine
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
	public sealed class ReportBausteineList : ExtendedMappedDataObjectList<ReportBausteine>, IReportBausteineList, Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IReportBausteine>
	{
		#region Context

		/// <summary>
		/// DataObjects context property
		/// </summary>
		public static IDataObjectsContext SpecificDataObjectsContext{get;private set;}

		/// <summary>
		/// static constructor
		/// </summary>
		static ReportBausteineList()
		{
			AddCreator<IReportBausteineList>((context) =>
			{
				return context != null ? new ReportBausteineList(context) : new ReportBausteineList();
			});
		}
		#endregion

		/// <summary>Constructs an empty <code>ReportBausteineList</code></summary>
		public ReportBausteineList() 
			: base("ReportBausteine", SpecificDataObjectsContext, true)
		{
		}
		/// <summary>
		/// Constructs an empty <code>ReportBausteineList</code> with specified DataObjectsContext.
		/// </summary>
		public ReportBausteineList(IDataObjectsContext context) 
			: base("ReportBausteine", context ?? SpecificDataObjectsContext, true)
		{
			if (context != null)
			{
				SpecificDataObjectsContext = context;
			}
		}
		/// <summary>Constructs a <code>ReportBausteineList</code> with a <code>DataTable</code> as content</summary>
		private ReportBausteineList(DataTable data) : base("ReportBausteine", SpecificDataObjectsContext, data)
		{
		}

		/// <summary>
		/// Creates a new typed data object instance with an empty container.
		/// </summary>
		protected override IDataObject CreateTypedDataObject() { return new ReportBausteine(false, SpecificDataObjectsContext); }

		/// <summary>
		/// Creates a new typed data object instance with specified data container and type name.
		/// </summary>
		/// <param name="dataContainer">The data container that is used as the data row that holds the DataObject's data.</param>
		/// <param name="typeName">The name of the data objects type.</param>
		protected override IDataObject CreateTypedDataObject(DataRow dataContainer, string typeName) { return ReportBausteine.Create(dataContainer, typeName); }

		#region IExtendedMappedDataObjectList<IReportBausteine> Members

		/// <summary>
		/// Removes the data object at the given index.
		/// </summary>
		/// <param name="index">The index of the object in the list.</param>
		void Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IReportBausteine>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

				
		/// <summary>
		/// Indexer access to the list's items.
		/// </summary>
		/// <param name="index">The index of the object in the list.</param>
		IReportBausteine Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IReportBausteine>.this[int index]
		{
			get { return base[index]; }
			set { base[index] = (ReportBausteine)value; }
		}

		/// <summary>
		/// Clears the list of data objects.
		/// </summary>
		void Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IReportBausteine>.Clear()
		{
			base.Clear();
		}

		/// <summary>
		/// Gets the number of items in the list.
		/// </summary>
		int Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IReportBausteine>.Count
		{
			get
			{
				return ((System.Collections.Generic.List<Torderel.Framework.Data.DataObjects.IDataObject>)(this)).Count;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the list is read-only.
		/// </summary>
		bool Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IReportBausteine>.IsReadOnly
		{
			get
			{
				return base.IsReadOnly;
			}
		}
			#endregion

		#region IReportBausteineList implementations

		/// <summary>
		/// Creates a new object in the list
		/// </summary>
		IReportBausteine IReportBausteineList.NewReportBausteine()
		{
			return (IReportBausteine)base.NewObject() ;
		}

		/// <summary>
		/// Clone this instance
		/// </summary>
		IReportBausteineList IReportBausteineList.Clone()
		{
			return (IReportBausteineList)Clone();
		}

		/// <summary>
		/// Copys this instance
		/// </summary>
		IReportBausteineList IReportBausteineList.Copy()
		{
			return (IReportBausteineList)Copy();
		}

		/// <summary>
		/// Checks if objects are identical
		/// </summary>
		/// <param name="obj">Object to check</param>
		/// <returns>True if objects are identical, otherwise false</returns>
		bool IReportBausteineList.Equals(IReportBausteineList obj)
		{
			return this.Equals((object)obj);
		}
		#endregion
/*
  Class ReportBausteineList (methods)
*/ 
		/// <summary>Clones a <code>ReportBausteineList</code></summary>
		public override object Clone()
		{
			// Clone the container
			ReportBausteineList list = new ReportBausteineList(CloneContainer());
			list.CopyAllProperties(this, false);
			return list;
		}

		/// <summary>Deep copies a <code>ReportBausteineList</code> and its data</summary>
		public override IDataObjectList Copy()
		{
			ReportBausteineList list = new ReportBausteineList(CloneContainer());
			list.CopyAllProperties(this, true);
			list.CopyAllDataProperties(this);
			return list;
		}
/*
  Class ReportBausteineList
*/ 

		#region IList<IReportBausteine> Members

		/// <summary>
		/// Gets the index of an item in the list.
		/// </summary>
		/// <param name="item">The item to look for.</param>
		int System.Collections.Generic.IList<IReportBausteine>.IndexOf(IReportBausteine item)
		{
			return base.IndexOf((IDataObject)item);
		}

		/// <summary>
		/// Inserts an item at the specified index.
		/// </summary>
		/// <param name="index">The index of the object in the list.</param>
		/// <param name="item">The item to insert into the list.</param>
		void System.Collections.Generic.IList<IReportBausteine>.Insert(int index, IReportBausteine item)
		{
			base.Insert(index, (IDataObject)item);
		}

		/// <summary>
		/// Removes the data object at the given index.
		/// </summary>
		/// <param name="index">The index of the object in the list.</param>
		void System.Collections.Generic.IList<IReportBausteine>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		/// <summary>
		/// Indexer access to the list's items.
		/// </summary>
		/// <param name="index">The index of the object in the list.</param>
		IReportBausteine System.Collections.Generic.IList<IReportBausteine>.this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				base[index] = (ReportBausteine)value;
			}
		}
		#endregion

		#region ICollection<IReportBausteine> Members

		/// <summary>
		/// Adds an item to the list.
		/// </summary>
		/// <param name="item">The item to add to the list.</param>
		void System.Collections.Generic.ICollection<IReportBausteine>.Add(IReportBausteine item)
		{
			base.Add((ReportBausteine)item);
		}

		/// <summary>
		/// Clears the list of data objects.
		/// </summary>
		void System.Collections.Generic.ICollection<IReportBausteine>.Clear()
		{
			base.Clear();
		}

		/// <summary>
		/// Represents the Contains method.
		/// </summary>
		bool System.Collections.Generic.ICollection<IReportBausteine>.Contains(IReportBausteine item)
		{
			IDataObject obj = item as IDataObject;
			if( obj == null ) return false;
			return base.Contains(obj);
		}

		/// <summary>
		/// Copies the elements of the <code>ICollection</code> to an array, starting at a particular index.
		/// </summary>
		/// <param name="array">he one-dimensional <code>Array</code> that is the destination of the elements copied from <code>ICollection</code></param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins</param>
		void System.Collections.Generic.ICollection<IReportBausteine>.CopyTo(IReportBausteine[] array, int arrayIndex)
		{
			IDataObject[] dataObjects = new IDataObject[Count];
			CopyTo(dataObjects, 0);
			Array.Copy(dataObjects, 0, array, arrayIndex, dataObjects.Length);
		}
		/// <summary>
		/// Gets the number of items in the list.
		/// </summary>
		int System.Collections.Generic.ICollection<IReportBausteine>.Count
		{
			get
			{
				return ((System.Collections.Generic.List<Torderel.Framework.Data.DataObjects.IDataObject>)(this)).Count;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the list is read-only.
		/// </summary>
		bool System.Collections.Generic.ICollection<IReportBausteine>.IsReadOnly
		{
			get
			{
				return base.IsReadOnly;
			}
		}

		/// <summary>
		/// Removes the specified item from the list.
		/// </summary>
		bool System.Collections.Generic.ICollection<IReportBausteine>.Remove(IReportBausteine item)
		{
			IDataObject obj = item as IDataObject;
			if (obj == null) return false;

			int index = base.IndexOf(obj);
			if (index > -1)
			{
				base.RemoveAt(index);
				return true;
			}
			return false;
		}
		#endregion

		#region IEnumerable<IReportBausteine> Members
		System.Collections.Generic.IEnumerator<IReportBausteine> System.Collections.Generic.IEnumerable<IReportBausteine>.GetEnumerator()
		{
			for (int i = 0; i < base.Count; i++)
			{
				yield return base[i];
			}
		}
		#endregion
	}
}
