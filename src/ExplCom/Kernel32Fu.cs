/*
 * Imports GetModuleHandle from kernel32, marshalling the module name as an ANSI string.
 */
using System;
using System.Runtime.InteropServices;
namespace ExplCom
{
    public class Kernel32Fu
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
		public static  extern IntPtr GetModuleHandle(
			String moduleName);
    }
}
