/*
 * Enums supply the flag bits, notification codes and return codes, and ExplComFu declares the
 * native entry points that use them. A caller obtains a workspace handle from CreateWorkSpace,
 * registers the callback delegates and ExplMode flags through AddRootAndInitWorkspace, and then
 * passes that same handle to the tree and window calls until ReleaseWorkSpace. A list created by
 * CreateCFLL gets its own handle, which is connected to and disconnected from workspace tree
 * elements and finally freed with ReleaseFLL.
 */
using System;
using System.Runtime.InteropServices;

// Diese Klasse ist eine Nachbildung der Aussagen aus der
// Header-Datei EXPLCOM.H
namespace ExplCom
{
	#region Konstanten

	// Konstanten Modus zu ExplComFu.AddRootAndInitWorkspace
	public enum ExplMode : uint
	{
		/// <summary>
		/// Each member is a single bit; members are combined with bitwise OR and passed, cast to
		/// uint, as the Mode of AddRootAndInitWorkspace, e.g. OwnMessageLoop|NotTopMost gives 3.
		/// </summary>
		OwnMessageLoop=0x0001,
		NotTopMost=0x0002,
		SetForeGround=0x0004,
		StateFirst=0x0008,
		NoExtraState=0x0010,
		NoProtocol=0x0020,
		NoViewMenu=0x0040,
		NoPrint=0x0080,
		NoExplState=0x0100,
		NoToolbar=0x0200,
		NoHeaderOverTree=0x0400,
		NoHeaderOverList=0x0800,
		MenuPassWord=0x1000,
		EnableTreeOptions=0x2000,
		EnableUserWantReread=0x4000,
		EnableContextHelp=0x8000,
		/// <summary>
		/// The underscore only groups hex digits: 0x1_0000 is 0x10000, the bit right after
		/// EnableContextHelp.
		/// </summary>
		EnableOutlookDesign=0x1_0000,
		InfoDialogTitleFromResource=0x2_0000,
	}

	// ERstes Argumant zu ExplToggleWindow
	public enum ExplWindow : uint
	{
		/// <summary>
		/// Passed, cast to uint, as the mode argument of ToggleWindow; Off sets no bit at all.
		/// </summary>
		Off=0x0000,
		On=0x0001,
		Toggle=0x0002,
	}

	// Konstanten für den Notifycode bei
	// CallbackFuFrame
	public enum ExplNotifyFrame : int
	{
		/// <summary>
		/// Every frame code is negative; -15 and -16 carry the same numbers as the persistence
		/// codes of the list and tree enums.
		/// </summary>
		Changes=-1,
		StatString=-2,
		WndHeader=-3,
		ProgressValues=-4,
		TreeHeader=-5,
		WantClose=-6,
		HelpFile=-7,
		ListHeader=-8,
		PassWord=-9,
		IsClosed=-10,
		UserWantReread=-11,

		//ExplComFuErweiterungen
		GetUserResources=-12,
		FListHeader=-13,
		PrintHeader=-14,

		GetPersistenz=-15,
		SetPersistenz=-16,
	}

	// Konstanten für den Notifycode bei
	// CallbackFuList
	public enum ExplNotifyList : int
	{
		FormatHeaderForExport=-17,

		SetPersistence=-16,
		GetPersistence=-15,
		Edit=-14,
		CacheHint=-13,
		FocusChanged=-12,
		InitFrameMenu=-11,
		GetFrameMenu=-10,
		UserMouseAction=-9,
		GetTip=-8,
		Print=-7,
		Search=-6,
		UserMenu=-5,
		FormatForExport=-4,
		GetBitmap=-3,
		GetInfo=-2,
		ColumnCount=-1,
		/// <summary>
		/// The non-negative members form a range apart from the negative codes: offsets stay below
		/// 0x10000 and format and width bits start there, so HeaderOffset+3 combined with
		/// FormatRight gives 0x11003 with no overlap; FormatLeft is zero and sets no bit.
		/// </summary>
		ColumnOffset=0x0000,
		HeaderOffset=0x1000,
		FormatLeft=0x0000,
		FormatRight=0x1_0000,
		FormatCenter=0x2_0000,
		WidthFromFirst=0x10_0000,
		WidthFromSecond=0x20_0000
	}

	// Konstanten für den Notifycode bei
	// CallbackFuTree
	public enum ExplNotifyTree : int
	{
		SetPersistence=-16,
		GetPersistence=-15,
		WantDrag=-6,
		GetChildren=-5,
		GetOptions=-4,
		UserMenu=-3,
		GetInfo=-2,
		GetBitmap=-1,
		/// <summary>
		/// Unlike the frame and list codes, these last three are zero or positive.
		/// </summary>
		GetStringAndImage=0,
		SelChanged=1,
		UserLClick=2,
	}

	// Vorhandene Images in der Treeview
	public enum ExplTreeImage : int
	{
		YellowFolder=0,
		Database=2,
		Table=4,
		GrayFolder=6,
		Berater=8,
		Mandant=10,
		WjBereich=12,
		LoadStatistic=14,
		DbCheck=16,
		ObCheck=18,
		CheckFolderGreen=20,
		CheckFolderOrange=22,
		CheckFolderRed=24,
		CheckFolderBlue=26
	}

	public enum ExplNotifyListMode : int
	{
		GetInfoWithList=0x0001,
		ExportWithHeader=0x0002,
		FrameMenu=0x0004,
		/// <summary>
		/// FrameMenuWithList, 0x000c, contains FrameMenu 0x0004 plus the extra bit 0x0008.
		/// </summary>
		FrameMenuWithList=0x000c,
		FocusChangeNotify=0x0010,
		/// <summary>
		/// GetPersistence has the same value, 0x1000, as SetPersistenceTopIndex.
		/// </summary>
		GetPersistence=0x1000,

		SetPersistenceWidth=0x0100,
		SetPersistenceFormat=0x0200,
		SetPersistenceText=0x0400,
		SetPersistenceOrder=0x0800,
		SetPersistenceTopIndex=0x1000,
		SetPersistenceSearchColumn=0x2000,
		/// <summary>
		/// The OR of the six SetPersistence bits: 0x100|0x200|0x400|0x800|0x1000|0x2000 = 0x3f00.
		/// </summary>
		SetPersistenceAll=0x3f00,
	}

	// Zustände von Menüeinträgen
	public enum ExplNotifyMenu : int
	{
		Grayed=0x0001,
		Disabled=0x0002,
		Checked=0x0008,
		HiLite=0x0080,
		Separator=0x0800,
		Default=0x1000,
		SubMenuBeginEnd=0x1_0000,
	}

	//  Konstanten die zum Entfernen bzw Hinzufügen von
	//  Listenelementen notwendig sind um eine Integrierung
	//  der Liste in den Baum zu erreichen  siehe Funktion
	//  ExplConnectElemsToTreeFromFix...
	public enum ExplTreeOptions : int
	{
		/// <summary>
		/// Last is zero and so sets no bit; a test of the placement bits has to compare against
		/// First and Sort.
		/// </summary>
		Last=0x0000,
		First=0x0001,
		Sort=0x0002,

		Children=0x0010,
		/// <summary>
		/// ChildrenAsk, 0x30, includes the Children bit 0x10, so a mask test for Children also
		/// matches ChildrenAsk.
		/// </summary>
		ChildrenAsk=0x0030,
		IntoFastList=0x0040
	}

	// Returnwerte die bewirken dass sich Daten
	// updaten werden
	// siehe Notifycodes
	public enum ExplNotifyRet : int
	{
		/// <summary>
		/// Every value sets the top bit, so it is negative as an int and needs unchecked to
		/// compile; ListAddFixList, 0x8000_0006, equals ListChangeHeader|ListInvalidate.
		/// </summary>
		ListUpdateHeader=unchecked((int)0x8000_0001),  // nach NotifyInfus:ListHeader/ Changes leeren , nach ExplNotifyInfo.Changes
		ListChangeHeader=unchecked((int)0x8000_0002), // nach ExplNotifyInfo.Changes
		ListInvalidate=unchecked((int)0x8000_0004),  // neu zeichnen, nach ExplNotifyInfo.Changes
		ListAddFixList=unchecked((int)0x8000_0006),   // FixList Baum connecten, nach ExplNotifyInfo.Changes und ExplNotifyList.FocusChangd
		ListOptimizeColumns=unchecked((int)0x8000_0010),   // für Spaltenbreiten
		ListChangeFrameMenu=unchecked((int)0x8000_0020),		// changes, notify.listinfo

		ListEditItem=unchecked((int)0x8000_0080),		// notify.listinfo
		TreeInvalidate=unchecked((int)0x8000_0008),	// nach ExplNotifyInfo.Changes
		//  FrameMenu/FrameToolbar
		MenuHelpOffset=unchecked((int)0xC000_0000),
		FlisPersistence=unchecked((int)0x8000_0100),
	}

	#endregion

	// der Wrapper zu ExplComFu.DLL
	public class ExplComFu
	{
		#region DllImportDeclarationen

		/// <summary>
		/// All imports in this class resolve against this one file name through the normal DLL
		/// search order.
		/// </summary>
		public const string DllName="LExplorDRAVARA.dll";

		/// <summary>
		/// The returned handle is the treeListInfo that the workspace calls below expect.
		/// </summary>
		[DllImport(DllName)]
		public static extern IntPtr CreateWorkSpace(
			uint maxTreeElems,
			uint treeElemDataLen,
			uint maxListElems,
			uint listElemDataLen);

		[DllImport(DllName)]
		public static extern int ReleaseWorkSpace(
			IntPtr treeListInfo);

		/// <summary>
		/// The marshaller gives native code function pointers for the four delegates, and these
		/// stay valid only while the delegate objects are alive, so the caller must keep references
		/// for as long as callbacks can arrive.
		/// </summary>
		[DllImport(DllName)]
		public static extern int AddRootAndInitWorkspace(
			IntPtr TreeListInfo,
			IntPtr UserObject,
			CallBack_FuFrame CbFuFrame,
			CallBack_FuList CbFuList,
			CallBack_FuComp CbFuComp,
			CallBack_FuTree CbFuTree,
			IntPtr TreeRoot,
			uint Mode);	

		[DllImport(DllName)]
		public static extern int ToggleWindow(
			IntPtr treeListInfo,
			uint mode);

		[DllImport(DllName)]
		public static extern int AddOneTreeElemToWorkspace(
			IntPtr TreeListInfo,
			IntPtr TreeElem,
			int IndexOrLevel);

		/// <summary>
		/// The returned handle is the FixLenList argument of the FLL calls below; CbFuList and
		/// CbFuComp need the same delegate lifetime as in AddRootAndInitWorkspace.
		/// </summary>
		[DllImport(DllName)]
		public static extern IntPtr CreateCFLL(
			uint MaxListElems,
			uint OffsetToNextListElem,
			IntPtr UserObject,
			CallBack_FuList CbFuList,
			CallBack_FuComp CbFuComp);

		[DllImport(DllName)]
		public static extern int ReleaseFLL(
			IntPtr FixLenList);

		[DllImport(DllName)]
		public static extern int ConnectElemsToTreeFromFLL(
			IntPtr FixLenList,
			IntPtr TreeListInfo,
			IntPtr TreeElemWantToConnect);

		[DllImport(DllName)]
		public static extern IntPtr GetPointerToTreeElemFromTreeElemIndexInWorkspace(
			IntPtr TreeListInfo,
			uint Index);
			
		[DllImport(DllName)]
		public static extern int SetSizeOfVirtualListInCFLL(
			IntPtr FixLenList,
			uint NumListElems);

		/// <summary>
		/// Takes the same list, workspace and tree element trio as ConnectElemsToTreeFromFLL.
		/// </summary>
		[DllImport(DllName)]
		public static extern int DisconnectFromTreeWithFLL(
			IntPtr FixLenList,
			IntPtr TreeListInfo,
			IntPtr TreeElemWantToDisconnect);

		[DllImport(DllName)]
		public static extern int GetTree16();

		[DllImport(DllName)]
		public static extern int GetTree32();

		[DllImport(DllName)]
		public static extern int SetTreeImage(
			int Image,
			int SelImage);

		[DllImport(DllName)]
		public static extern int GetList16();

		[DllImport(DllName)]
		public static extern int GetList32();

		[DllImport(DllName)]
		public static extern int GetIcon();

		[DllImport(DllName)]
		public static extern int GetMenue();

		[DllImport(DllName)]
		public static extern int IsKrPWDRunning();

		[DllImport(DllName)]
		public static extern void GetMenuItems(
			[In, Out] ExplMenuItems menuItems);

		#endregion
	}
}
