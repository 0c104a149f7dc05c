/*
 * COM-visible variable store reached through IDispatch. Get, Set, the name indexer and Replace
 * have fixed DispIds 1 to 4. The two changed-event methods carry no DispId, so COM assigns theirs.
 */
using System;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Data;
using Torderel.Irw.Kernel;
using Torderel.Framework.Messages;

namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Summary description for IVariablen.
	/// </summary>
	[System.Runtime.InteropServices.Guid("E7CB59A7-F74D-4884-A106-6C0D82515F60")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface IVariablen
	{
		/// <summary>
		/// Late-bound clients call by these numbers, so renumbering a DispId breaks them even if
		/// the name stays.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1)] object Get(object Key);
		[System.Runtime.InteropServices.DispId(2)] void Set(object Key, object Value);
		/// <summary>
		/// Get and Set take object keys, while the indexer takes a string name.
		/// </summary>
		[System.Runtime.InteropServices.DispId(3)] object this[string Name]{get; set;}
		[System.Runtime.InteropServices.DispId(4)] string Replace(string str);
		/// <summary>
		/// Handlers are registered per key; RemoveChangedEvent takes the same key and handler to
		/// undo AddChangedEvent.
		/// </summary>
		void AddChangedEvent(object Key, EventHandler eventhandler);
		void RemoveChangedEvent(object Key, EventHandler eventhandler);
	}
}
