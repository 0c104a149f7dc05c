/*
 * Declares the callback signatures handed to the native library for frame, list, compare and tree
 * notifications; each takes an ExplNotifyInfo marshalled in both directions and returns an int.
 */
using System;
using System.Runtime.InteropServices;

namespace ExplCom
{
	#region 2.01 Die drei Delegates zur ExplCom.Fu erstellen
	public delegate int CallBack_FuFrame(
		[In, Out] ExplNotifyInfo NotifyInfo);

	public delegate int CallBack_FuList(
		[In, Out] ExplNotifyInfo NotifyInfo);

	/// <summary>
	/// The compare callback alone receives two raw pointers ahead of the notify info.
	/// </summary>
	public delegate int CallBack_FuComp(
		IntPtr Param1,
		IntPtr Param2,
		[In, Out] ExplNotifyInfo NotifyInfo);

	public delegate int CallBack_FuTree(
		[In, Out] ExplNotifyInfo NotifyInfo);

	#endregion
}
