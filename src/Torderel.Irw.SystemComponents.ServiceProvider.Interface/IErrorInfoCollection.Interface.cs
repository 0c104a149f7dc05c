/*
 * Enumerable, indexable list of IErrorInfo entries that can be cleared or set through the
 * write-only string Fill.
 */
using System.Collections;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
	public interface IErrorInfoCollection : IEnumerable<IErrorInfo>, IEnumerable
	{
		void Clear();
		string Fill { set; }
		IErrorInfo this[int index] { get; }
		int Count { get; }
	}
}
