#region

using System;
using System.Collections;
using System.Collections.Generic;
using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	///   A class that holds a virtual key in terms of a relation.
	/// </summary>
	internal struct SmartListMultipleRelationKey
	{
		#region Fields

		/// <summary>
		///   HashKey
		/// </summary>
		private int hashKey;

		/// <summary>
		///   HashKey validation and caching
		/// </summary>
		private sbyte hashValid;

		/// <summary>
		///   list with key values
		/// </summary>
		private IList<object> values;

		#endregion

		#region Constructor / Destructor

		/// <summary>
		/// 	Initializes a new instance of the SmartListMultipleRelationKey class.
		/// </summary>
		/// <param name="values"> List with values as keys. </param>
		public SmartListMultipleRelationKey(IList<object> values)
		{
			// Marks the hash as not yet computed; the value list is kept by reference and never
			// copied.
			this.hashValid = -1;
			this.hashKey = 0;
			this.values = values;
		}

		#endregion

		#region Methods

		/// <summary>
		///   Returns the HashKey
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The hash is computed once and cached. Because this is a struct, the cache is stored
			// only in the copy this is called on, so copies may compute it again.
			if (this.hashValid != 1)
			{
				hashKey = 0;
				int hashCode = 0;
				long lngTmp = 0;
				// An empty or null value list has hash 0.
				if (values != null && values.Count > 0)
				{
					foreach (object value in values)
					{
						// Null values contribute 0, so nulls at different positions still change
						// the result through the shift.
						hashCode = value != null ? value.GetHashCode() : 0;
						// The running hash is shifted into the upper 32 bits and the next value's
						// hash added, so value order affects the result; for values (1, 2) this
						// gives (1 << 32) + 2 before folding.
						lngTmp = ((long) hashKey << 32) + hashCode;
						// Folds the 64-bit value back to 32 bits using long's hash.
						hashKey = lngTmp.GetHashCode();
					}
				}

				// set calc state to valid
				hashValid = 1;
			}

			return hashKey;
		}

		/// <summary>
		///   Check for equality.
		/// </summary>
		/// <param name="obj"> The obj. </param>
		/// <returns> true if the objekts are equal </returns>
		public override bool Equals(object obj)
		{
			// quick track when reference is the same
			if (object.ReferenceEquals(this, obj))
			{
				// Comparing a struct with ReferenceEquals boxes both sides separately, so this
				// branch never returns true.
				return true;
			}


			// valid type
			if (!(obj is SmartListMultipleRelationKey))
			{
				return false;
			}

			// Unboxes a copy of the other key for the comparisons below.
			SmartListMultipleRelationKey otherKey = (SmartListMultipleRelationKey) obj;

			// both empty
			if (object.ReferenceEquals(values, otherKey.values))
			{
				// The same list instance, or both lists null, count as equal.
				return true;
			}

			if (values == null || otherKey.values == null)
			{
				return false;
			}

			// Keys of different length are never equal.
			if (values.Count != otherKey.values.Count)
			{
				return false;
			}

			for (int i = 0; i < this.values.Count; i++)
			{
				// Values are compared position by position with object.Equals, which treats two
				// nulls as equal and unequal types as different.
				if (!object.Equals(values[i], otherKey.values[i]))
				{
					return false;
				}
			}

			return true;
		}
	#endregion
	}

	/// <summary>
	/// Represents a released smart list relation.
	/// It works on string keys and supports multiple dependencies.
	/// </summary>
	public class SmartListMultipleRelation : ISmartListRelation
	{
		#region Fields

		/// <summary>
		/// The parent smart list.
		/// </summary>
		private IBaseList parentList;

		/// <summary>
		/// The parent fields.
		/// </summary>
		private IList<string> parentFields;

		/// <summary>
		/// The child smart list.
		/// </summary>
		private IBaseList childList;

		/// <summary>
		/// The child fields.
		/// </summary>
		private IList<string> childFields;

		/// <summary>
		/// The parent cache.
		/// </summary>
		private IDictionary<SmartListMultipleRelationKey, SmartListRelationValueElement> parentCache;

		/// <summary>
		/// The child cache.
		/// </summary>
		private IDictionary<SmartListMultipleRelationKey, SmartListRelationValueElement> childCache;

		#endregion

		/// <summary>
		/// Gets the parent smart list.
		/// </summary>
		/// <value>The parent smart list.</value>
		private IBaseList ParentList
		{
			get { return this.parentList; }
		}

		/// <summary>
		/// Gets the parent field.
		/// </summary>
		/// <value>The parent field.</value>
		private IList<string> ParentFields
		{
			get { return this.parentFields; }
		}

		/// <summary>
		/// Gets the child smart list.
		/// </summary>
		/// <value>The child smart list.</value>
		private IBaseList ChildList
		{
			get { return this.childList; }
		}

		/// <summary>
		/// Gets the child field.
		/// </summary>
		/// <value>The child field.</value>
		private IList<string> ChildFields
		{
			get { return this.childFields; }
		}

		/// <summary>
		/// Gets the parent cache.
		/// </summary>
		private IDictionary<SmartListMultipleRelationKey, SmartListRelationValueElement> ParentCache
		{
			get
			{
				if (this.parentCache == null)
				{
					// Both branches create the same dictionary type, so the list size makes no
					// difference here.
					if (this.parentList != null && this.parentList.Count > 15)
					{
						this.parentCache = new Dictionary<SmartListMultipleRelationKey, SmartListRelationValueElement>();
					}
					else
					{
						this.parentCache = new Dictionary<SmartListMultipleRelationKey, SmartListRelationValueElement>();
					}
				}

				return this.parentCache;
			}
		}

		/// <summary>
		/// Gets the child cache.
		/// </summary>
		private IDictionary<SmartListMultipleRelationKey, SmartListRelationValueElement> ChildCache
		{
			get
			{
				if (this.childCache == null)
				{
					if (this.childList != null && this.childList.Count > 15)
					{
						this.childCache = new Dictionary<SmartListMultipleRelationKey, SmartListRelationValueElement>();
					}
					else
					{
						this.childCache = new Dictionary<SmartListMultipleRelationKey, SmartListRelationValueElement>();
					}
				}

				return this.childCache;
			}
		}

		#region Constructor / Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SmartListMultipleRelation"/> class.
		/// </summary>
		/// <param name="parentList">The parent smart list.</param>
		/// <param name="childList">The child smart list.</param>
		/// <param name="parentFields">The parent field.</param>
		/// <param name="childFields">The child field.</param>
		public SmartListMultipleRelation(IBaseList parentList, IBaseList childList, IList<string> parentFields, IList<string> childFields)
		{
			// All four arguments are required; empty field lists are rejected with
			// ArgumentNullException too.
			if (parentList == null)
			{
				throw new ArgumentNullException("parentList");
			}
			if (childList == null)
			{
				throw new ArgumentNullException("childList");
			}
			// Parent and child field lists are matched by position, so they are expected to have
			// the same count.
			if (parentFields == null || parentFields.Count < 1)
			{
				throw new ArgumentNullException("parentFields");
			}
			if (childFields == null || childFields.Count < 1)
			{
				throw new ArgumentNullException("childFields");
			}

			this.parentList = parentList;
			this.childList = childList;
			this.parentFields = parentFields;
			this.childFields = childFields;
		}
		#endregion

		#region ISmartListRelation Members

		/// <summary>
		/// Gets the child rows.
		/// </summary>
		/// <param name="parentObject">The parent object.</param>
		/// <returns></returns>
		public IList<IBaseObject> GetChildRows(IBaseObject parentObject)
		{
			// The child cache is built once on first use and kept until ClearCache; rows added to
			// the list afterwards are not found until then.
			this.FillChildCache();
			// Parent fields are read from the parent object and looked up in the cache built from
			// the child fields.
			return GetRelatedRows(parentObject, this.parentFields, this.childList, this.ChildCache);
		}

		/// <summary>
		/// Gets the parent rows.
		/// </summary>
		/// <param name="childObject">The child object.</param>
		/// <returns></returns>
		public IList<IBaseObject> GetParentRows(IBaseObject childObject)
		{
			this.FillParentCache();
			return GetRelatedRows(childObject, this.childFields, this.parentList, this.ParentCache);
		}

		/// <summary>
		/// Clears the cache.
		/// </summary>
		public void ClearCache()
		{
			// Setting the caches to null makes the next lookup rebuild them from the current list
			// contents.
			this.childCache = null;
			this.parentCache = null;
		}
		#endregion

		/// <summary>
		/// Gets the related rows.
		/// </summary>
		/// <param name="sourceObject">The source object.</param>
		/// <param name="sourceFields">The source field.</param>
		/// <param name="targetList">The target smart list.</param>
		/// <param name="targetListIndexCache">The target list index cache.</param>
		/// <returns></returns>
		private static IList<IBaseObject> GetRelatedRows(IBaseObject sourceObject, IList<string> sourceFields, IBaseList targetList, IDictionary<SmartListMultipleRelationKey, SmartListRelationValueElement> targetListIndexCache)
		{
			IList<IBaseObject> response = null;
			// A null source object or an empty target list always yields an empty array, never
			// null.
			if (sourceObject != null && targetList.Count > 0)
			{
				object[] values = new object[sourceFields.Count];
				for (int index = 0; index < sourceFields.Count; index++)
				{
					// The key is built from the source fields in order, matching the field order
					// used when the cache was filled.
					values[index] = sourceObject[sourceFields[index]];
				}

				SmartListMultipleRelationKey relationKey = new SmartListMultipleRelationKey(values);

				SmartListRelationValueElement targetElement;
				// A missing key leaves targetElement null, which results in an empty array.
				targetListIndexCache.TryGetValue(relationKey, out targetElement);
				if (targetElement != null)
				{
					if (targetElement.IsSingle)
					{
						// Indices stored in the cache are positions in the target list at fill
						// time; if the list has changed since, they can point at different rows.
						response = new IBaseObject[1] {targetList[targetElement.Index]};
					}
					else
					{
						response = new IBaseObject[targetElement.Indices.Count];
						for (int i = 0; i < targetElement.Indices.Count; i++)
						{
							response[i] = targetList[targetElement.Indices[i]];
						}
					}
				}
			}

			if (response == null)
			{
				// Callers always receive a list, empty when nothing matches.
				response = new IBaseObject[0];
			}

			return response;
		}

		/// <summary>
		/// Fills the child cache.
		/// </summary>
		private void FillChildCache()
		{
			// The field, not the property, is checked so that the property's lazy creation happens
			// only inside FillCache's call.
			if (this.childCache == null)
			{
				FillCache(this.ChildCache, this.ChildList, this.ChildFields);
			}
		}

		/// <summary>
		/// Fills the parent cache.
		/// </summary>
		private void FillParentCache()
		{
			if (this.parentCache == null)
			{
				FillCache(this.ParentCache, this.ParentList, this.ParentFields);
			}
		}

		/// <summary>
		/// Fills the cache.
		/// </summary>
		/// <param name="cache">The cache.</param>
		/// <param name="list">The smart list.</param>
		/// <param name="fieldNames">The field name.</param>
		private static void FillCache(IDictionary<SmartListMultipleRelationKey, SmartListRelationValueElement> cache, IBaseList list, IList<string> fieldNames)
		{
			for (int i = 0; i < list.Count; i++)
			{
				IBaseObject current = list[i];
				// Null rows are skipped and never appear in the cache.
				if (current != null)
				{
					object[] values = new object[fieldNames.Count];
					for (int index = 0; index < fieldNames.Count; index++)
					{
						// Unlike the single-field relation, keys with null field values are still
						// cached, so rows with all-null keys relate to each other.
						values[index] = current[fieldNames[index]];
					}

					SmartListMultipleRelationKey key = new SmartListMultipleRelationKey(values);
					SmartListRelationValueElement element = null;

					cache.TryGetValue(key, out element);

					// first element 
					if (element == null)
					{
						// The first row for a key is stored as a single index without allocating a
						// list.
						cache[key] = new SmartListRelationValueElement(i);
						continue;
					}

					// previous data was a single value
					if (element.IsSingle)
					{
						// On the second match the element switches to list mode and keeps the
						// first index as the list's first entry.
						element.IsSingle = false;
						element.Indices = new List<int>(15);
						element.Indices.Add(element.Index);
					}

					// add the new one
					element.Indices.Add(i);
				}
			}
		}
	}
}
