/*
 * Declares the native entry point of the report bridge: U2LNet binds InitFromNET from the named
 * DLL with the stdcall convention. Both classes have private constructors, so only their static
 * members are used.
 */
using System;
using System.Runtime.InteropServices;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal.CrystalInterface
{
	public sealed class PrepareU2LNet
	{
		private PrepareU2LNet()
		{
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr LoadLibrary(String lpFileName);

        #region "Inteface"

        public static void LoadU2LNet()
        {
        }

        #endregion
    }

    public sealed class U2LNet
    {
        #region "Const"

        public const String U2LnetDLL = "u2lTorderel.Irw.net.dll";

        #endregion

        private U2LNet()
        {
        }

        [DllImport(U2LnetDLL, CallingConvention = CallingConvention.StdCall)]
        internal static extern void InitFromNET(Int32 job, [MarshalAs(UnmanagedType.IUnknown)] object o);

        public static String g_CrystalPath = "";
    }
}
