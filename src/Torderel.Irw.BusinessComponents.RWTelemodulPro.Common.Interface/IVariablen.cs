/*
 * A variable store exposed to COM through IDispatch, so late-bound clients call members by
 * dispatch id. Values can be read, set or indexed by key, placeholders can be replaced in a
 * string, and change handlers can be attached per key.
 */
using System;
using System.Runtime.InteropServices;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("2E99672A-C543-4c84-BBF3-68D4385AE265")]
	public interface IVariablen
	{
		[DispId(1)]
		object Get(object Key);
		[DispId(2)]
		void Set(object Key, object Value);
		[DispId(3)]
		object this[string Name]
		{
			get;
			set;
		}
		[DispId(4)]
		string Replace(string str);
		/// <summary>
		/// These two methods have no DispId, so COM clients see automatically assigned ids for
		/// them.
		/// </summary>
		void AddChangedEvent(object Key, EventHandler eventhandler);
		void RemoveChangedEvent(object Key, EventHandler eventhandler);
	}
}
