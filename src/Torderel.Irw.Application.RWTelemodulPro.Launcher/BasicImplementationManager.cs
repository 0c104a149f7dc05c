using System;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher 
{
	/// <summary>
	/// Managed declaration of the standard COM IClassFactory. PreserveSig keeps the HRESULT as the
	/// return value instead of turning failures into exceptions.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("00000001-0000-0000-C000-000000000046")]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IClassFactory
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		Int32 CreateInstance(IntPtr pUnkn, ref Guid riid, out IntPtr ppv);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		Int32 LockServer([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool)] bool b);
	}



	#region Functions of the interface

	/// <summary>
	/// Must be called through RegisterInstances before any specific implementation is requested.
	/// </summary>
	public interface IIrwSpecificImplementationManager
	{

		/// <summary>
		/// RegisterInstances registers all instances of implementations, which are declared as plug-in - to determine plug.ins see definition
		/// of the respective plug-ins!
		/// </summary>
		/// <remarks>
		/// The call is required before any specific implementations can be used (SpecificImplementationId.axCommunicationManager
		/// or SpecificImplementationId.axDocumentConverter or SpecificImplementationId.axEmailManager or others).
		/// </remarks>
		/// <law>constitutional</law>
		/// <category>System</category>
		/// <correctness>feasible</correctness>
		/// <importance>middle</importance>
		/// <clearancelevel>internal</clearancelevel>

		void RegisterInstances();


		#endregion Functions of the interface

	}

}
