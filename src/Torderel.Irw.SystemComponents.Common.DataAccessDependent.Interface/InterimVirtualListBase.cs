#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Data;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	///   Base class for a virtual list that may also be footprintable. A footprintable list encapsulates other lists and
	///   delegates its own members to instance variables. 
	/// </summary>
	/// <typeparam name="TList"> Type of the empapculated list. </typeparam>
	/// <typeparam name="TMo"> Type of an element in the list. </typeparam>
	public abstract class InterimVirtualListBase<TList, TMo> : 
		IExtendedVirtualList<TMo>, IBaseList
		where TList : IBaseList, 
		ICustomProperties, 
		ITypedList, 
		IBindingList, 
		ICustomDataelementSupported
		where TMo : IBaseObject
	{
		#region Fields

		/// <summary>
		///   A delegat pointing to a private method of this class.
		/// </summary>
		private EventHandler<VirtualListCountChangedEventArgs> countChangedDelegate;

		#endregion

		#region Constructor / Destructor

		/// <summary>
		///   Initializes a new instance of the <see cref="InterimVirtualListBase{TList,TMo}" /> class.
		/// </summary>
		/// <param name="list"> The list. </param>
		protected InterimVirtualListBase(TList list)
		{
			// The inner list is kept for the whole lifetime of the wrapper; almost every member
			// below forwards to it, so it must be set before any event subscription can call back.
			this.InnerList = list;

			((IBindingList) list).ListChanged += this.OnInnerListListChanged;
			// Count notifications are only relayed when the inner list is itself an extended
			// virtual list; for other lists no count change is ever raised here.
			IExtendedVirtualList count = list as IExtendedVirtualList;
			if (count != null)
			{
				// The wrapper stays registered with the inner list; Dispose clears only this
				// wrapper's own subscribers, not this registration.
				count.AddCountChangedEventHandler(this.OnCountChanged);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		///   Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index"> The index. </param>
		public abstract TMo this[int index] { get; set; }

		/// <summary>
		///   Gets the encapsulated list.
		/// </summary>
		protected TList InnerList { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		///   Determines the index of the given element.
		/// </summary>
		/// <param name="value"> The element to locate. </param>
		/// <returns> The index of the element. </returns>
		public abstract int IndexOf(IBaseObject value);

		/// <summary>
		///   Dispose method of the transaction
		/// </summary>
		public void Dispose()
		{
			// Standard dispose pattern: managed cleanup runs here, and the finalizer is suppressed
			// afterwards.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///   Dispose all resources.
		/// </summary>
		/// <param name="disposing"> The disposing. </param>
		protected virtual void Dispose(bool disposing)
		{
			// On the finalizer path nothing is released, because the delegates below are managed
			// references.
			if (!disposing)
			{
				return;
			}

			// Dropping both subscriber lists stops further count and list change notifications
			// from reaching outside listeners.
			this.countChangedDelegate = null;
			this.ListChanged = null;
		}

		/// <summary>
		///   Notifies the count changed.
		/// </summary>
		/// <param name="args"> The <see cref="VirtualListCountChangedEventArgs" /> instance containing the event data. </param>
		private void NotifyCountChanged(VirtualListCountChangedEventArgs args)
		{
			// A local copy is taken so that a handler removed during the call cannot turn the
			// field null between the check and the invocation.
			EventHandler<VirtualListCountChangedEventArgs> eventHandler = this.countChangedDelegate;
			if (eventHandler != null)
			{
				eventHandler(this, args);
			}
		}
		#region Implementation of IVirtualList

		/// <summary>
		/// Returns a protion the list.
		/// </summary>
		/// <param name="indexFrom">The lower index of the protion.</param>
		/// <param name="indexTo">The upper index of the protion.</param>
		/// <returns></returns>
		public virtual TMo[] GetPortion(int indexFrom, int indexTo)
		{
			// Both bounds are inclusive, so the capacity is indexTo - indexFrom + 1; for example 5
			// to 9 gives 5 elements. If indexTo is below indexFrom the capacity is negative and
			// List throws.
			List<TMo> response = new List<TMo>(indexTo - indexFrom + 1);
			// Each element goes through the abstract indexer, so derived classes decide how an
			// index maps to an element.
			for (int i = indexFrom; i <= indexTo; i++)
			{
				response.Add(this[i]);
			}

			return response.ToArray();
		}

		/// <summary>
		/// Gets the number of elements in the list.
		/// </summary>
		public virtual int Count
		{
			// The count always comes from the inner list, not from the abstract indexer.
			get { return this.InnerList.Count; }
		}

		#endregion

		#region Implementation of IVirtualList

		/// <summary>
		/// Gets the <see cref="System.Object"/> at the specified index.
		/// </summary>
		/// <value></value>
		object IVirtualList.this[int index]
		{
			// The untyped indexer routes through the typed abstract indexer so both views return
			// the same element.
			get { return this[index]; }
		}

		#endregion

		#region Implementation of IEnumerable

		/// <summary>
		/// 	Returns an enumerator that iterates through the list.
		/// </summary>
		/// <returns>
		/// 	A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the list.
		/// </returns>
		public IEnumerator<TMo> GetEnumerator()
		{
			// The inner enumerator is cast to the typed form; this throws InvalidCastException
			// when the inner list does not hand out an IEnumerator of TMo.
			return (IEnumerator<TMo>) this.InnerList.GetEnumerator();
		}

		#endregion

		#region Implementation of IExtendedVirtualList

		/// <summary>
		/// 	Adds the count changed event handler.
		/// </summary>
		/// <param name="countChangedHandler"> The count changed handler. </param>
		public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
		{
			// Handlers are combined into a single multicast delegate; adding the same handler
			// twice makes it run twice.
			this.countChangedDelegate += countChangedHandler;
		}

		/// <summary>
		/// 	Removes the count changed event handler.
		/// </summary>
		/// <param name="countChangedHandler"> The count changed handler. </param>
		public void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
		{
			// Removes one occurrence of the handler; removing one that was never added has no
			// effect.
			this.countChangedDelegate -= countChangedHandler;
		}

		/// <summary>
		/// Returns the estimated count of elements that are in this list.
		/// </summary>
		public virtual int EstimatedCount
		{
			// Here the estimate is simply the exact inner count.
			get { return this.InnerList.Count; }
		}

		#endregion

		#region Implementation of IEnumerable

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
		/// </returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			// The non-generic enumerator is returned without a cast, so it always works.
			return this.InnerList.GetEnumerator();
		}

		#endregion

		#region Implementation of IList

		/// <summary>
		/// 	Adds an item to the <see cref="T:System.Collections.IList"/>.
		/// </summary>
		/// <param name="value"> The <see cref="System.Object"/> to add to the <see cref="T:System.Collections.IList"/>. </param>
		/// <returns>
		/// 	The position into which the new element was inserted.
		/// </returns>
		public virtual int Add(IBaseObject value)
		{
			// Forwards to the typed Add of the inner list; the returned position is the one the
			// inner list reports.
			return this.InnerList.Add(value);
		}
		#endregion

		#region Implementation of IList

		/// <summary>
		///   Adds a new element to the virtual list.
		/// </summary>
		public virtual object AddNew()
		{
			// Whatever object the inner list creates is returned unchanged.
			return this.InnerList.AddNew();
		}


		/// <summary>
		/// 	Get a value indicating whether the implementation allows the elements to be modified.
		/// </summary>
		public virtual bool AllowEdit
		{
			get { return this.InnerList.AllowEdit; }
		}

		/// <summary>
		/// 	Gets a value indicating whether it is allowed to add a new element.
		/// </summary>
		public virtual bool AllowNew
		{
			get { return this.InnerList.AllowNew; }
		}
		#endregion

		#region Implementation of IList

		/// <summary>
		/// 	Get a value indicating whether the elements in the list can be removed
		/// </summary>
		public virtual bool AllowRemove
		{
			get { return this.InnerList.AllowRemove; }
		}
		#endregion

		#region Implementation of IBindingList

		/// <summary>
		///   Sorts the list based on a property and a direction.
		/// </summary>
		/// <param name="property"> The property descriptor to sort by. </param>
		/// <param name="direction"> The sort direction. </param>
		public virtual void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			// Sorting is done by the inner list; any ListChanged it raises reaches outside
			// listeners through OnInnerListListChanged.
			this.InnerList.ApplySort(property, direction);
		}
		#endregion

		#region Implementation of IList

		/// <summary>
		/// Removes the <see cref="T:System.Collections.IList"/> item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is not a valid index.
		/// </exception>
		public virtual void RemoveAt(int index)
		{
			// Range checks and exceptions come from the inner list.
			this.InnerList.RemoveAt(index);
		}

		/// <summary>
		/// 	Gets or sets the <see cref="System.Object"/> at the specified index.
		/// </summary>
		/// <value></value>
		IBaseObject IBaseList.this[int index]
		{
			// The base list indexer also goes through the typed abstract indexer.
			get { return this[index]; }
		}

		#endregion

		#region Implementation of ITypedList

		/// <summary>
		///   Returns the PropertyDescriptorCollection that represents the properties for this list.
		/// </summary>
		public virtual PropertyDescriptorCollection GetProperties()
		{
			// Property metadata belongs to the inner list, so all Set methods below change what
			// this method returns.
			return this.InnerList.GetProperties();
		}

		/// <summary>
		///   Resets the property descriptor cache.
		/// </summary>
		public virtual void ResetProperties()
		{
			// Resets the inner list's property descriptor cache, discarding changes made through
			// the Set methods according to the inner list's rules.
			this.InnerList.ResetProperties();
		}

		/// <summary>
		///   Set the default type converter for the property.
		/// </summary>
		/// <param name="propertyName">   Name of the property. </param>
		/// <param name="typeConverter"> The type converter. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" /> or <paramref name="typeConverter" /> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">
		///   The property cannot be found </exception>
		public virtual void SetConverter(string propertyName, TypeConverter typeConverter)
		{
			// Validation of name and converter happens in the inner list.
			this.InnerList.SetConverter(propertyName, typeConverter);
		}

		/// <summary>
		///   Sets the display index of the given property.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="displayIndex"> The new display index. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" /> is <see langword="null" />. </exception>
		/// <exception cref="ArgumentException">
		///   The property cannot be found.
		/// </exception>
		public virtual void SetDisplayIndex(string propertyName, int displayIndex)
		{
			this.InnerList.SetDisplayIndex(propertyName, displayIndex);
		}

		/// <summary>
		///   Sets the display name of the given property.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="displayName"> The new display name. </param>
		/// <exception cref="ArgumentNullException">   <paramref name="propertyName" /> is <see langword="null" />. </exception>
		/// <exception cref="ArgumentException">
		///   The property cannot be found.
		/// </exception>
		public virtual void SetDisplayName(string propertyName, string displayName)
		{
			this.InnerList.SetDisplayName(propertyName, displayName);
		}

		/// <summary>
		///   Sets whether the property is browsable or not.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="isBrowsable"> <see langword="true" /> when the property is browsable. </param>
		/// <exception cref="ArgumentNullException">  name="propertyName" /> is <see langword="null" />. </exception>
		/// <exception cref="ArgumentException">
		///   The property cannot be found.
		/// </exception>
		public virtual void SetIsBrowsable(string propertyName, bool isBrowsable)
		{
			this.InnerList.SetIsBrowsable(propertyName, isBrowsable);
		}

		/// <summary>
		///   Sets whether the property is readonly or not.
		/// </summary>
		/// <param name="propertyName"> Name of the property.  </param>
		/// <param name="isReadOnly"> <see langword="true" /> when the property is read only. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" /> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">
		///   The property cannot be found.
		/// </exception>
		public virtual void SetIsReadOnly(string propertyName, bool isReadOnly)
		{
			this.InnerList.SetIsReadOnly(propertyName, isReadOnly);
		}

		/// <summary>
		///   Sets the type of the property.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="propertyDescriptor"> The new property descriptor. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" /> is <see langword="null" />. </exception>
		/// <exception cref="ArgumentException">
		///   The property cannot be found.
		/// </exception>
		public virtual void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor)
		{
			this.InnerList.SetPropertyDescriptor(propertyName, propertyDescriptor);
		}

		/// <summary>
		///   Sets the type of the property.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="propertyType"> The new property type. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" /> or <paramref name="propertyType" /> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">
		/// 	The property cannot be found.
		/// </exception>
		public virtual void SetPropertyType(string propertyName, Type propertyType)
		{
			this.InnerList.SetPropertyType(propertyName, propertyType);
		}

		/// <summary>
		///   Returns the PropertyDescriptorCollection that represents the properties for the TIBaseObject
		///   contained in this list.
		/// </summary>
		/// <param name="listAccessors"> </param>
		public virtual PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// Binding asks for item properties here; the answer comes entirely from the inner
			// list.
			return this.InnerList.GetItemProperties(listAccessors);
		}

		/// <summary>
		///   Gets the name of the list.
		/// </summary>
		/// <param name="listAccessors"> </param>
		/// <returns> The name of the list. </returns>
		public virtual string GetListName(PropertyDescriptor[] listAccessors)
		{
			return this.InnerList.GetListName(listAccessors);
		}
		#endregion

		#region Implementation of IBaseList

		/// <summary>
		///   Gets the mapped type.
		/// </summary>
		public virtual Type MappedType
		{
			// Mapping information is taken from the inner list and is never changed by the
			// wrapper.
			get { return this.InnerList.MappedType; }
		}

		/// <summary>
		///   Gets the mapped name.
		/// </summary>
		public virtual string TypeName
		{
			get { return this.InnerList.TypeName; }
		}

		/// <summary>
		///   Gets or sets the data version of the inner list.
		/// </summary>
		public virtual TemporalDataVersion TemporalDataVersion
		{
			get { return this.InnerList.TemporalDataVersion; }
			set { this.InnerList.TemporalDataVersion = value; }
		}

		#endregion

		#region Implementation of IBaseList

		/// <summary>
		///   Clears this instance.
		/// </summary>
		public virtual void Clear()
		{
			// Clearing goes to the inner list; a count change reaches this wrapper's listeners
			// only if the inner list raises one.
			this.InnerList.Clear();
		}

		/// <summary>
		///   Returns a new row.
		/// </summary>
		/// <returns> A new row. </returns>
		public virtual IBaseObject NewRow()
		{
			return this.InnerList.NewRow();
		}
		#endregion

		#region Implementation of IBindingList

		/// <summary>
		///   Adds a property description to the index.
		/// </summary>
		/// <param name="property"> The property descriptor to be added. </param>
		public virtual void AddIndex(PropertyDescriptor property)
		{
			// Search indexes are kept by the inner list.
			this.InnerList.AddIndex(property);
		}
		#endregion

		#region Implementation of IBindingList

		/// <summary>
		///   Occurs when the list changes or an item in the list changes.
		/// </summary>
		public event ListChangedEventHandler ListChanged;

		/// <summary>
		///   Removes the specified <see cref="T:System.ComponentModel.PropertyDescriptor">PropertyDescriptor</see> from
		///   the indexes used for searching.
		/// </summary>
		/// <param name="property"> The <see cref="T:System.ComponentModel.PropertyDescriptor">PropertyDescriptor</see> to remove from the indexes used for searching. </param>
		public virtual void RemoveIndex(PropertyDescriptor property)
		{
			this.InnerList.RemoveIndex(property);
		}

		/// <summary>
		///   Removes any sort applied using ApplySort().
		/// </summary>
		public virtual void RemoveSort()
		{
			this.InnerList.RemoveSort();
		}
		#endregion

		#region Implementation of IBindingList

		/// <summary>
		///   Gets the Direction or the sort.
		/// </summary>
		public virtual ListSortDirection SortDirection
		{
			get { return this.InnerList.SortDirection; }
		}

		/// <summary>
		///   Gets the property descriptor that is used by current sort.
		/// </summary>
		public virtual PropertyDescriptor SortProperty
		{
			get { return this.InnerList.SortProperty; }
		}
	  
		/// <summary>
		///   Gets a value indicating whether the list supports notifications..
		/// </summary>
		public virtual bool SupportsChangeNotification
		{
			get { return this.InnerList.SupportsChangeNotification; }
		}

		/// <summary>
		///   Gets a value indicating whether this instance is sorted.
		/// </summary>
		public virtual bool IsSorted
		{
			get { return this.InnerList.IsSorted; }
		}

		/// <summary>
		/// 	Gets a value indicating whether the list supports searching.
		/// </summary>
		public virtual bool SupportsSearching
		{
			get { return this.InnerList.SupportsSearching; }
		}

		/// <summary>
		/// 	Gets a value indicating whether the list supports sorting.
		/// </summary>
		public virtual bool SupportsSorting
		{
			get { return this.InnerList.SupportsSorting; }
		}

		/// <summary>
		///   RFinds the index.
		/// </summary>
		/// <param name="property"> The property. </param>
		/// <param name="key"> The key. </param>
		public virtual int Find(PropertyDescriptor property, object key)
		{
			// The index returned refers to the inner list, which is the same order the wrapper
			// exposes through Count and the enumerator.
			return this.InnerList.Find(property, key);
		}
	  #endregion

		#region Implementation of IList

		/// <summary>
		///   Adds an item to the System.Collections.IList.
		/// </summary>
		/// <param name="value">The System.Object to add to the System.Collections.IList.</param>
		/// <returns>
		/// 	The position into which the new element was inserted.
		/// </returns>
		/// <exception cref="T:System.NotSupportedException">
		/// 	The System.Collections.IList is read-only.</exception>
		public virtual int Add(object value)
		{
			// Untyped add forwards directly; the inner list decides which objects it accepts.
			return this.InnerList.Add(value);
		}

		/// <summary>
		/// 	Determines whether the <see cref="T:System.Collections.IList"/> contains a specific value.
		/// </summary>
		/// <param name="value"> The <see cref="System.Object"/> to locate in the <see cref="T:System.Collections.IList"/>. </param>
		/// <returns>
		/// 	true if the <see cref="System.Object"/> is found in the <see cref="T:System.Collections.IList"/>; otherwise, false.
		/// </returns>
		public virtual bool Contains(object value)
		{
			return this.InnerList.Contains(value);
		}

		/// <summary>
		/// 	Determines the index of a specific item in the <see cref="T:System.Collections.IList"/>.
		/// </summary>
		/// <param name="value"> The <see cref="System.Object"/> to locate in the <see cref="T:System.Collections.IList"/>. </param>
		/// <returns>
		/// 	The index of <paramref name="value"/> if found in the list; otherwise, -1.
		/// </returns>
		public virtual int IndexOf(object value)
		{
			// Lookup uses the inner list's own IndexOf, not the abstract typed IndexOf.
			return this.InnerList.IndexOf(value);
		}

		/// <summary>
		/// 	Inserts an item to the <see cref="T:System.Collections.IList"/> at the specified index.
		/// </summary>
		/// <param name="index"> The zero-based index at which <paramref name="value"/> should be inserted. </param>
		/// <param name="value"> The <see cref="System.Object"/> to insert into the <see cref="T:System.Collections.IList"/>. </param>
		public virtual void Insert(int index, object value)
		{
			// Insertion position and type checks belong to the inner list.
			this.InnerList.Insert(index, value);
		}
		#endregion

		#region Implementation of IBaseList

		/// <summary>
		/// 	Gets a value indicating whether the <see cref="T:System.Collections.IList"/> has a fixed size.
		/// </summary>
		public virtual bool IsFixedSize
		{
			get { return this.InnerList.IsFixedSize; }
		}

		/// <summary>
		/// 	Gets a value indicating whether the <see cref="T:System.Collections.IList"/> is read-only.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get { return this.InnerList.IsReadOnly; }
		}

		/// <summary>
		/// 	Removes the first occurrence of a specific object from the <see cref="T:System.Collections.IList"/>.
		/// </summary>
		/// <param name="value"> The <see cref="System.Object"/> to remove from the <see cref="T:System.Collections.IList"/>. </param>
		public virtual void Remove(object value)
		{
			this.InnerList.Remove(value);
		}

		/// <summary>
		/// 	Gets or sets the <see cref="System.Object"/> at the specified index.
		/// </summary>
		/// <value></value>
		object IList.this[int index]
		{
			// Reading goes through the typed indexer.
			get { return this[index]; }
			// Setting through the untyped IList indexer always throws NotSupportedException,
			// whatever IsReadOnly reports.
			set { throw new NotSupportedException("This list is readonly"); }
		}
		#endregion

		#region Implementation of ICollection

		/// <summary>
		/// Copies the elements of the <see cref="T:System.Collections.ICollection"/> to an <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"/>. The <see cref="T:System.Array"/> must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in <paramref name="array"/> at which copying begins.</param>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="array"/> is null.
		/// </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is less than zero.
		/// </exception>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="array"/> is multidimensional.
		///   -or-
		///   <paramref name="index"/> is equal to or greater than the length of <paramref name="array"/>.
		///   -or-
		///   The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space from <paramref name="index"/> to the end of the destination <paramref name="array"/>.
		///   -or-
		///   The type of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.
		/// </exception>
		public virtual void CopyTo(Array array, int index)
		{
			// The copy is done by the inner list, so array type and bound checks are its own.
			this.InnerList.CopyTo(array, index);
		}

		/// <summary>
		/// Gets a value indicating whether access to the <see cref="T:System.Collections.ICollection"/> is synchronized (thread safe).
		/// </summary>
		public virtual bool IsSynchronized
		{
			get { return this.InnerList.IsSynchronized; }
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"/>.
		/// </summary>
		public virtual object SyncRoot
		{
			// Locking on this object synchronises with users of the inner list, since both share
			// the same root.
			get { return this.InnerList.SyncRoot; }
		}
		#endregion

		#region Implementation of ICustomProperties

		/// <summary>
		///   Sets the new format string.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="token"> The new format string. </param>
		/// <param name="overwriteExisting"> if set to <c>true</c> [overwrite existing]. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" /> or <paramref name="token" /> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentOutOfRangeException"> is <see langword="null" />. </exception>
		/// <exception cref="ArgumentException">
		///   The property cannot be found
		///   -or- <paramref name="stringFormat" /> is present and differs from originial Format string.
		///   and <paramref name="rawFormatStringToken" /> is present and differs from the original empty 
		///   format string.
		///   -or-
		///   <paramref name="rawFormatStringToken" /> is present, but missing the "{0}" substring.
		/// </exception>
		public void SetDisplayFormatString(string propertyName, string token, bool overwriteExisting)
		{
			// Parameter checks and the rules for overwriting are enforced by the inner list.
			this.InnerList.SetDisplayFormatString(propertyName, token, overwriteExisting);
		}

		/// <summary>
		///   Sets the new format string.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="formatString"> The new format string. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" /> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">
		///   <paramref name="formatString" /> has already been set.
		///   -or-
		///   The property cannot be found.
		/// </exception>
		public void SetFormatString(string propertyName, string formatString)
		{
			this.InnerList.SetFormatString(propertyName, formatString);
		}

		/// <summary>
		///   Sets the name of the new nation dependecy.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="nationDependency"> Name of the new nation dependency. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" /> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">
		///   <paramref name="formatString" /> has already been set.
		///   -or-
		///   The property cannot be found.
		/// </exception>
		public void SetNationDependency(string propertyName, string nationDependency)
		{
			this.InnerList.SetNationDependency(propertyName, nationDependency);
		}

		/// <summary>
		///   Sets the type of the new dataelement.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="newDataelement"> Name of the new dataelement. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" />  or <paramref name="newDataelement" /> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">
		///   The property cannot be found.
		/// </exception>
		public void SetNewDataelement(string propertyName, Framework.Dataelements.IDataelement newDataelement)
		{
			this.InnerList.SetNewDataelement(propertyName, newDataelement);
		}

		/// <summary>
		///   Sets the name of the new nulltext.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="nullText"> Name of the new nulltext. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" />  or <paramref name="nullText" />  is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">
		///   <paramref name="nullText" /> has already been set.
		///   -or-
		///   The property cannot be found.
		/// </exception>
		public void SetNullText(string propertyName, string nullText)
		{
			this.InnerList.SetNullText(propertyName, nullText);
		}

		/// <summary>
		///   Sets the new property value.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="nullValue"> The new property value. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" />  is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">
		///   <paramref name="nullValue" /> has already been set
		///   -or-
		///   The property cannot be found.
		/// </exception>
		public void SetNullValue(string propertyName, object nullValue)
		{
			this.InnerList.SetNullValue(propertyName, nullValue);
		}

		/// <summary>
		///   Sets the new status of the property grid conversion.
		/// </summary>
		/// <param name="propertyName"> Name of the property. </param>
		/// <param name="useGridConversion"> if set to <c>true</c> [use grid conversion]. </param>
		/// <exception cref="ArgumentNullException"> <paramref name="propertyName" />  is <see langword="null" />.</exception>
		/// <exception cref="ArgumentException">
		///   <paramref name="useGridConversion" /> has already been set.
		///   -or-
		///   The property cannot be found.
		/// </exception>
		public void SetUseGridConversion(string propertyName, bool useGridConversion)
		{
			// The flag is passed on to the inner list.
			this.InnerList.SetUseGridConversion(propertyName, useGridConversion);
		}
		#endregion

		#region Implementation of IBaseWorkItem

		/// <summary>
		///   Gets or sets the <see cref="T:Torderel.Framework.WorkItemModel.WorkItem"/> that is associate with this object.
		/// </summary>
		/// <value></value>
		public WorkItem WorkItem
		{
			// The work item is stored on the inner list only; the wrapper keeps no copy.
			get { return this.InnerList.WorkItem; }
			set
			{
				// The inner list is read into a local before its property is set.
				var list = this.InnerList;
				list.WorkItem = value;
			}
		}
		#endregion

		#region Event handler

		/// <summary>
		///   An event handler reciving changes that are passed to the outside interface.
		/// </summary>
		/// <param name="sender"> The sender. </param>
		/// <param name="e"> The <see cref="VirtualListCountChangedEventArgs" /> instance containing the event data. </param>
		private void OnCountChanged(object sender, VirtualListCountChangedEventArgs e)
		{
			// Count changes from the inner list are passed on with the same event arguments.
			this.NotifyCountChanged(e);
		}

		/// <summary>
		///   An event handler reciving changes that are passed to the outside interface.
		/// </summary>
		/// <param name="sender"> The sender. </param>
		/// <param name="e"> The <see cref="System.ComponentModel.ListChangedEventArgs" /> instance containing the event data. </param>
		private void OnInnerListListChanged(object sender, ListChangedEventArgs e)
		{
			// The sender passed on is the inner list, not this wrapper.
			if (this.ListChanged != null)
			{
				// The event field is read twice, so a subscriber removed between the check and the
				// call can make this throw NullReferenceException.
				this.ListChanged(sender, e);
			}
		}
		#region Implementation of IList<IBaseObject>

		/// <summary>
		/// Routes the generic IndexOf to the abstract IndexOf for base objects, which derived
		/// classes implement.
		/// </summary>
		int IList<TMo>.IndexOf(TMo item)
		{
			return this.IndexOf(item);
		}

		void IList<TMo>.Insert(int index, TMo item)
		{
			// The cast to object selects the untyped Insert, which forwards to the inner list.
			this.Insert(index, (object) item);
		}

		void IList<TMo>.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}
		#endregion

		#region Implementation of ICollection<IBaseObject>

		void ICollection<TMo>.Add(TMo item)
		{
			// The cast selects the typed Add overload; its returned position is discarded.
			this.Add((IBaseObject) item);
		}

		void ICollection<TMo>.Clear()
		{
			this.Clear();
		}

		bool ICollection<TMo>.Contains(TMo item)
		{
			// Forwards to the untyped Contains of the inner list.
			return this.Contains((object) item);
		}

		void ICollection<TMo>.CopyTo(TMo[] array, int arrayIndex)
		{
			// The typed array is passed as a plain Array, so the inner list copies into it and its
			// element type must match.
			this.CopyTo(array, arrayIndex);
		}

		int ICollection<TMo>.Count
		{
			get { return this.Count; }
		}

		bool ICollection<TMo>.IsReadOnly
		{
			get { return this.IsReadOnly; }
		}

		bool ICollection<TMo>.Remove(TMo item)
		{
			this.Remove((object) item);
			// The result is true regardless of whether the item was present.
			return true;
		}
		#endregion
		#endregion

		#region Implementation of IExtendedVirtualList<TMo>

		/// <summary>
		///   Determines the index of the first element that matches the given key values.
		/// </summary>
		/// <param name="keyValuePairs"> The property names and values to match. </param>
		/// <param name="startIndex"> The index at which the search starts. </param>
		/// <returns> The index of the matching element. </returns>
		public virtual int IndexOf(IDictionary<string, object> keyValuePairs, int startIndex)
		{
			// Matching by property values is done by the helper over the inner list, starting at
			// startIndex.
			return MappedObjectListHelper.IndexOf(this.InnerList, keyValuePairs, startIndex);
		}

		/// <summary>
		///   Refreshes the encapsulated list with a new context.
		/// </summary>
		/// <param name="newContext"> The new context. </param>
		public virtual void Refresh(Context newContext)
		{
			// A new context is only passed on when the inner list supports refreshing; otherwise
			// the call does nothing.
			IExtendedVirtualList extendedList = this.InnerList as IExtendedVirtualList;
			if (extendedList != null)
			{
				extendedList.Refresh(newContext);
			}
		}
		#endregion
		#endregion
	}
}
