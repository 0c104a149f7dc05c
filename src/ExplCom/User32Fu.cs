/*
 * Imports the Win32 CheckMenuItem and LoadIcon functions from user32; with CharSet.Ansi the icon
 * name is marshalled as an ANSI string.
 */
using System;
using System.Runtime.InteropServices;
namespace ExplCom
{
    public class User32Fu
    {
		[DllImport("user32.dll", CharSet = CharSet.Ansi)]
		public static extern uint CheckMenuItem(
			IntPtr menuHdl,	
			uint idCheckItem,
			uint check);

		[DllImport("user32.dll", CharSet = CharSet.Ansi)]
		public static extern IntPtr LoadIcon(
			IntPtr instanceHdl,
			String iconName);
	}
}
