#region

using System;
using System.Collections;
using System.Collections.Generic;
using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	///   Represents a released smart list relation.
	///   It works on keys of type <typeparamref name="T" /> and supports multiple dependencies.
	/// </summary>
	public class SmartListRelation<T> : ISmartListRelation
	{
		#region Fields

		/// <summary>
		///   The parent smart list.
		/// </summary>
		private IBaseList parentList;

		/// <summary>
		///   The parent field.
		/// </summary>
		private string parentField;

		/// <summary>
		///   The child smart list.
		/// </summary>
		private IBaseList childList;

		/// <summary>
		///   The child field.
		/// </summary>
		private string childField;

		/// <summary>
		///   The parent cache.
		/// </summary>
		private IDictionary<T, SmartListRelationValueElement> parentCache;

		/// <summary>
		///   The child cache.
		/// </summary>
		private IDictionary<T, SmartListRelationValueElement> childCache;

		#endregion

		#region Properties

		/// <summary>
		///   Gets the parent smart list.
		/// </summary>
		/// <value> The parent smart list. </value>
		private IBaseList ParentList
		{
			get { return this.parentList; }
		}

		/// <summary>
		///   Gets the parent field.
		/// </summary>
		/// <value> The parent field. </value>
		private string ParentField
		{
			get { return this.parentField; }
		}

		/// <summary>
		///   Gets the child smart list.
		/// </summary>
		/// <value> The child smart list. </value>
		private IBaseList ChildList
		{
			get { return this.childList; }
		}

		/// <summary>
		///   Gets the child field.
		/// </summary>
		/// <value> The child field. </value>
		private string ChildField
		{
			get { return this.childField; }
		}

		/// <summary>
		///   Gets the parent cache.
		/// </summary>
		private IDictionary<T, SmartListRelationValueElement> ParentCache
		{
			get
			{
				if (this.parentCache == null)
				{
					// Lists with more than 15 rows use a hashed Dictionary; up to 15 rows use a
					// SortedList, which needs keys of type T to be comparable.
					if (this.parentList != null && this.parentList.Count > 15)
					{
						this.parentCache = new Dictionary<T, SmartListRelationValueElement>();
					}
					else
					{
						// SortedList looks keys up with a binary search on the comparer, so keys
						// must not be null.
						this.parentCache = new SortedList<T, SmartListRelationValueElement>();
					}
				}

				return this.parentCache;
			}
		}

		/// <summary>
		///   Gets the child cache.
		/// </summary>
		private IDictionary<T, SmartListRelationValueElement> ChildCache
		{
			get
			{
				if (this.childCache == null)
				{
					if (this.childList != null && this.childList.Count > 15)
					{
						this.childCache = new Dictionary<T, SmartListRelationValueElement>();
					}
					else
					{
						this.childCache = new SortedList<T, SmartListRelationValueElement>();
					}
				}

				return this.childCache;
			}
		}
		#endregion

		#region Constructor / Destructor

		/// <summary>
		///   Initializes a new instance of the <see cref="SmartListRelation{T}" /> class.
		/// </summary>
		/// <param name="parentList"> The parent smart list. </param>
		/// <param name="childList"> The child smart list. </param>
		/// <param name="parentField"> The parent field. </param>
		/// <param name="childField"> The child field. </param>
		public SmartListRelation(IBaseList parentList, IBaseList childList, string parentField, string childField)
		{
			if (parentList == null)
			{
				throw new ArgumentNullException("parentList");
			}
			if (childList == null)
			{
				throw new ArgumentNullException("childList");
			}
			// Empty field names are rejected as well as null ones, with ArgumentNullException in
			// both cases.
			if (String.IsNullOrEmpty(parentField))
			{
				throw new ArgumentNullException("parentField");
			}
			if (String.IsNullOrEmpty(childField))
			{
				throw new ArgumentNullException("childField");
			}

			this.parentList = parentList;
			this.childList = childList;
			this.parentField = parentField;
			this.childField = childField;
		}
		#endregion

		#region Methods

		/// <summary>
		///   Gets the child rows.
		/// </summary>
		/// <param name="parentObject"> The parent object. </param>
		/// <returns> </returns>
		public IList<IBaseObject> GetChildRows(IBaseObject parentObject)
		{
			// The child cache is built once on first use; changes to the child list after that are
			// only seen after ClearCache.
			this.FillChildCache();
			return GetRelatedRows(parentObject, this.parentField, this.childList, this.ChildCache);
		}

		/// <summary>
		///   Gets the parent rows.
		/// </summary>
		/// <param name="childObject"> The child object. </param>
		/// <returns> </returns>
		public IList<IBaseObject> GetParentRows(IBaseObject childObject)
		{
			this.FillParentCache();
			return GetRelatedRows(childObject, this.childField, this.parentList, this.ParentCache);
		}

		/// <summary>
		///   Clears the cache.
		/// </summary>
		public void ClearCache()
		{
			this.childCache = null;
			// The next lookup rebuilds each cache, choosing its type again from the list's current
			// size.
			this.parentCache = null;
		}

		/// <summary>
		///   Gets the related rows.
		/// </summary>
		/// <param name="sourceObject"> The source object. </param>
		/// <param name="sourceField"> The source field. </param>
		/// <param name="targetList"> The target smart list. </param>
		/// <param name="targetListIndexCache"> The target list index cache. </param>
		/// <returns> </returns>
		private static IList<IBaseObject> GetRelatedRows(IBaseObject sourceObject, string sourceField, IBaseList targetList,
		                                                 IDictionary<T, SmartListRelationValueElement> targetListIndexCache)
		{
			IList<IBaseObject> response = null;

			if (sourceObject != null && targetList.Count > 0)
			{
				object value = sourceObject[sourceField];

				// A null key value matches nothing, consistent with FillCache never storing null
				// keys.
				if (value == null)
				{
					return new IBaseObject[0];
				}

				// The field value must be exactly of type T or unboxable to it, otherwise
				// InvalidCastException is thrown; for example a boxed int does not unbox as long.
				T stringValue = (T) value;
				SmartListRelationValueElement element;
				targetListIndexCache.TryGetValue(stringValue, out element);
				if (element != null)
				{
					if (element.IsSingle)
					{
						// The cached index is a position in the target list when the cache was
						// filled.
						response = new IBaseObject[1] {targetList[element.Index]};
					}
					else
					{
						response = new IBaseObject[element.Indices.Count];
						for (int i = 0; i < element.Indices.Count; i++)
						{
							response[i] = targetList[element.Indices[i]];
						}
					}
				}
			}

			if (response == null)
			{
				// An empty array is returned instead of null when no rows match.
				response = new IBaseObject[0];
			}

			return response;
		}

		/// <summary>
		///   Fills the child cache.
		/// </summary>
		private void FillChildCache()
		{
			if (this.childCache == null)
			{
				FillCache(this.ChildCache, this.ChildList, this.ChildField);
			}
		}

		/// <summary>
		///   Fills the parent cache.
		/// </summary>
		private void FillParentCache()
		{
			if (this.parentCache == null)
			{
				FillCache(this.ParentCache, this.ParentList, this.ParentField);
			}
		}

		/// <summary>
		///   Fills the cache.
		/// </summary>
		/// <param name="cache"> The cache. </param>
		/// <param name="list"> The smart list. </param>
		/// <param name="fieldName"> The field name. </param>
		private static void FillCache(IDictionary<T, SmartListRelationValueElement> cache, IBaseList list, string fieldName)
		{
			for (int i = 0; i < list.Count; i++)
			{
				IBaseObject current = list[i];
				if (current != null)
				{
					object element = current[fieldName];

					// Rows whose field value is null are left out of the cache.
					if (element != null)
					{
						// The cast throws InvalidCastException for values not of type T, stopping
						// the fill partway.
						var key = (T) element;
						SmartListRelationValueElement relationValue = null;

						cache.TryGetValue(key, out relationValue);

						// first element 
						if (relationValue == null)
						{
							// The first occurrence of a key stores its row index in single mode.
							cache[key] = new SmartListRelationValueElement(i);
							continue;
						}

						// previous data was a single value
						if (relationValue.IsSingle)
						{
							// A second occurrence switches to list mode, moving the first index
							// into the new list so that none is lost.
							relationValue.IsSingle = false;
							relationValue.Indices = new List<int>(15);
							relationValue.Indices.Add(relationValue.Index);
						}

						// add the new one
						relationValue.Indices.Add(i);
					}
				}
			}
		}
		#endregion
	}
}
