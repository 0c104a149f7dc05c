using System;
using System.Runtime.InteropServices;

// Die Strukturen aus der Header-Datei EXPLCOM.H, die die Callbacks und GetMenuItems austauschen.
namespace ExplCom
{
	/// <summary>
	/// What the explorer window tells a callback (and what the callback answers): the notify code
	/// (an ExplNotifyFrame, ExplNotifyList or ExplNotifyTree value, or a column/header offset), the
	/// element concerned, its flags (ExplNotifyListMode, ExplTreeOptions) and a text (header, status
	/// or export text), which the callback may replace.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public class ExplNotifyInfo
	{
		/// <summary>The notify code.</summary>
		public int NotifyCode;

		/// <summary>The flags of the notification.</summary>
		public int Mode;

		/// <summary>The tree or list element concerned.</summary>
		public IntPtr Elem;

		/// <summary>The index of the element (or of the column).</summary>
		public int Index;

		/// <summary>The image of the element (an ExplTreeImage value).</summary>
		public int Image;

		/// <summary>The text, in and out.</summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string Text;
	}

	/// <summary>
	/// The entries of the explorer window's menu as GetMenuItems fills them: for each entry its
	/// command id, its state (ExplNotifyMenu flags) and its text.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public class ExplMenuItems
	{
		/// <summary>The most entries the structure holds.</summary>
		public const int MaxItems = 32;

		/// <summary>The number of entries filled.</summary>
		public int Count;

		/// <summary>The command ids.</summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxItems)]
		public int[] Ids = new int[MaxItems];

		/// <summary>The states (ExplNotifyMenu flags).</summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxItems)]
		public int[] States = new int[MaxItems];

		/// <summary>The texts, separated by '\n'.</summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4096)]
		public string Texts;
	}
}
