#region

using System.Collections.Generic;
using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	///   A value element to be used in the SmartList relation table as an target
	/// </summary>
	internal class SmartListRelationValueElement
	{
		#region Fields

		/// <summary>
		/// One index for the row in the list
		/// </summary>
		public int Index;

		/// <summary>
		///   Indiator if the element has only one value of more.
		/// </summary>
		public bool IsSingle;

		/// <summary>
		///   List contining all multiple indices.
		/// </summary>
		public IList<int> Indices;
		#endregion

		/// <summary>
		///   Initializes a new instance of the <see cref="SmartListRelationValueElement" /> class.
		/// </summary>
		public SmartListRelationValueElement(int value)
		{
			// A new element always starts in single mode with Indices null; Index is valid only
			// while IsSingle is true, Indices only once it is false.
			this.IsSingle = true;
			this.Indices = null;
			this.Index = value;
		}
	}
}
