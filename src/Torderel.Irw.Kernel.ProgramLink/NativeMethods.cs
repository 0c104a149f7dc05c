/*
 * P/Invoke declarations for Win32 and COM: reading the foreground window, registering and revoking
 * class factories and running objects, and resolving a ProgID to a CLSID. Constants for the flag
 * arguments follow the declarations.
 */
using System;
using System.Runtime.InteropServices;

namespace Torderel.Irw.Kernel.ProgramLink
{
	internal sealed class NativeMethods
	{
		#region externe Methoden

		[DllImport("user32.dll")]
		internal static extern IntPtr GetForegroundWindow();

		/// <summary>
		/// The token returned in lpdwRegister is what CoRevokeClassObject later takes to withdraw
		/// the factory.
		/// </summary>
		[DllImport("ole32.dll")]
		internal static extern int CoRegisterClassObject(ref Guid rclsid, [MarshalAs(UnmanagedType.Interface)] Torderel.Irw.Kernel.ProgramLink.IClassFactory pUnkn, int dwClsContext, int flags, out int lpdwRegister);

		/// <summary>
		/// Puts the object in the running object table; the returned pdwRegister must be passed to
		/// RevokeActiveObject to take it out.
		/// </summary>
		[DllImport("Oleaut32.dll", EntryPoint = "RegisterActiveObject", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		internal static extern uint RegisterActiveObject(
			[MarshalAs(UnmanagedType.IUnknown), In]   object pIUnknown,
			[In] ref Guid refclsid,
			uint flags,
			out uint pdwRegister);

		[DllImport("Oleaut32.dll", EntryPoint = "RevokeActiveObject", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		internal static extern uint RevokeActiveObject(uint pdwRegister,
			[MarshalAs(UnmanagedType.AsAny), In]   object reserved);

		[DllImport("ole32.dll")]
		internal static extern int CoRevokeClassObject(int dwRegister);

		/// <summary>
		/// On success, rclsid receives the CLSID registered under the ProgID; the int result is an
		/// HRESULT.
		/// </summary>
		[DllImport("ole32.dll")]
		internal static extern int CLSIDFromProgID(
			[MarshalAs(UnmanagedType.LPWStr)] string progID,
			[Out] out Guid rclsid);

		#endregion // externe Methoden

		#region Konstanten

		/// <summary>
		/// These match the Windows values REGCLS_SINGLEUSE, CLSCTX_LOCAL_SERVER and
		/// ACTIVEOBJECT_STRONG, which are passed as the flag arguments above.
		/// </summary>
		internal const int RegclsSingleUse = 0;
		internal const int ClsctxLocalServer = 0x4;
		internal const uint ActiveObjectStrong = 0;

		#endregion // Konstanten
	}
}
