namespace Torderel.Irw.Kernel.ProgramLink
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Interface of ClassFactory
    /// </summary>
    [Guid("00000001-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IClassFactory
    {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="pUnkn">The unknown ptr.</param>
        /// <param name="riid">The Iface ident.</param>
        /// <param name="ppv">anonymous object as pointer.</param>
        /// <returns>Returns the HResult</returns>
        [PreserveSig]
        int CreateInstance(IntPtr pUnkn, ref Guid riid, out IntPtr ppv);

        /// <summary>
        /// Locks the server.
        /// </summary>
        /// <param name="b">if set to <c>true</c> [lock].</param>
        /// <returns>Returns the HResult</returns>
        [PreserveSig]
        int LockServer([MarshalAs(UnmanagedType.Bool)] bool b);
    }
}
