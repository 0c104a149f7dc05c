#region

using System.Collections.Generic;
using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	///   Holds the SmartLists and Relations for a footprintable empprocess
	/// </summary>
	public class SmartListSet
	{
		#region Fields

		/// <summary>
		///   The relations.
		/// </summary>
		private SmartListRelations relations;

		/// <summary>
		///   The smartlists.
		/// </summary>
		private List<IBaseList> smartlists;

		#endregion

		#region Properties

		/// <summary>
		///   Gets the smartlists.
		/// </summary>
		/// <value> The smartlists. </value>
		public IList<IBaseList> SmartLists
		{
			get
			{
				// The list is created on first access, so reading SmartLists makes HasSmartLists
				// true even when no list is added.
				if (this.smartlists == null)
				{
					this.smartlists = new List<IBaseList>();
				}
				return this.smartlists;
			}
		}

		/// <summary>
		///   Gets the relations.
		/// </summary>
		/// <value> The relations . </value>
		public SmartListRelations Relations
		{
			get
			{
				if (this.relations == null)
				{
					// Created on first access, like SmartLists.
					this.relations = new SmartListRelations();
				}
				return this.relations;
			}
		}

		/// <summary>
		///   Gets a value indicating whether this instance has smartlists.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has smartlists; otherwise, <c>false</c>.
		/// </value>
		public bool HasSmartLists
		{
			// True once SmartLists has been read, even if the list is still empty.
			get { return !(null == this.smartlists); }
		}

		/// <summary>
		///   Gets a value indicating whether this instance has relations.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has relations; otherwise, <c>false</c>.
		/// </value>
		public bool HasRelations
		{
			// True once Relations has been read, whatever it contains.
			get { return !(null == this.relations); }
		}
		#endregion
	}
}
