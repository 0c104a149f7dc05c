/*
 * Sub-flags of a print job as a 64-bit flags enum, set beside a JobTypes value on job definitions
 * and print work items. Each option is one bit. A middle block gives second names to existing
 * bits, so testing either name tests the same bit. The last block holds options of their own, from
 * 0x100000 up to 0x2000000000000.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;



	/// <summary>
	/// The ulong base is needed: bits from Preparing (0x100000000) up do not fit in 32 bits, and
	/// with an int base those constants would not compile.
	/// </summary>
	[Flags]
	public enum JobSubTypes : ulong
	{
		/// <summary>
		/// None is 0, so HasFlag(None) is true for any value; test a bit with (value &amp; bit) !=
		/// 0 instead.
		/// </summary>
		None										= 0x0000000000000000,

		/// <summary>
		/// noOutput and NoOutput differ only in case, and both mean bit 1.
		/// </summary>
		noOutput                                    = 0x0000000000000001,
		noEditWindow                                = 0x0000000000000002,
		/// <summary>
		/// No name here has the bit 0x4, so a value carrying it prints partly as a number.
		/// </summary>
		noStartEndPackage							= 0x0000000000000008,
		WithCompleteValidation						= 0x0000000000000010,
		ExternalJob									= 0x0000000000000020,
		WithDatenQualitaetWindow					= 0x0000000000000040,
		WithHelpWindow								= 0x0000000000000080,
		WithClose									= 0x0000000000000100,
        /// <summary>
        /// UKU is this same bit 0x200, so a job set with UKU reads as WithProperties.
        /// </summary>
        WithProperties								= 0x0000000000000200,
		WithAusgabesteuerung						= 0x0000000000000400,

		KeepRunning									= 0x0000000000000800,
		SaveSettings								= 0x0000000000001000,
		HideCloseInToolWindows						= 0x0000000000002000,
		NoWaitDialog								= 0x0000000000004000,
		WithPrintButton								= 0x0000000000008000,
		/// <summary>
		/// Sync and SyncLayouting are both this bit (0x10000), so they cannot be told apart from
		/// it.
		/// </summary>
		ForceSyncOp									= 0x0000000000010000,
		AlleAusgabeZieleInSeitenansicht				= 0x0000000000020000,
		WithPrintButtonScaling						= 0x0000000000040000,

		/// <summary>
		///	Kennzeichen bzgl. UIElements dahingehend, dass im ZDD erfasste Werte beim Referieren/Aufruf weiterbenutzt werden sollen.
		/// </summary>
        UebernehmenSpezial                          = 0x0000000000080000,

		#region Names the callers use for the bits above
		// Set under one name and read under another (e.g. the print work item shows the property
		// window for UKU, the window that WithProperties asks for), so they are the same bit.
		Normal										= None,
		/// <summary>
		/// Normal and Default, like None, are 0 and mark no option; combining them with other flags
		/// adds nothing.
		/// </summary>
		Default										= None,
		NoOutput									= noOutput,
		Validieren									= WithCompleteValidation,
		Extern										= ExternalJob,
		ValidationLog								= WithDatenQualitaetWindow,
		Help										= WithHelpWindow,
		UKU											= WithProperties,
		Store_View									= WithAusgabesteuerung,
		HideClose									= HideCloseInToolWindows,
		Sync										= ForceSyncOp,
		SyncLayouting								= ForceSyncOp,
		PreviewAlleAusgabeZiele						= AlleAusgabeZieleInSeitenansicht,
		/// <summary>
		/// Übernehmen is a non-ASCII identifier, legal in C#, and equals UebernehmenSpezial
		/// (0x80000).
		/// </summary>
		Übernehmen									= UebernehmenSpezial,
		#endregion

		#region Options of their own
		/// <summary>
		/// Own bits start right after UebernehmenSpezial, at 0x100000, and each line doubles up to
		/// SaveReport; the next free bit is 0x4000000000000.
		/// </summary>
		AusgabeSteuerungArgabeParameter             = 0x0000000000100000,
		BereichsRefresh                             = 0x0000000000200000,
		BereichssichtbarRL                          = 0x0000000000400000,
		BestandsRefresh                             = 0x0000000000800000,
		CloseOnClickClose                           = 0x0000000001000000,
		CloseWithDesier                             = 0x0000000002000000,
		CreatePreviewList                           = 0x0000000004000000,
		Editor_HGBM1etc                             = 0x0000000008000000,
		InfoWindow                                  = 0x0000000010000000,
		ManualStart                                 = 0x0000000020000000,
		NoCloseCmd                                  = 0x0000000040000000,
		/// <summary>
		/// NoWPForRepeat is bit 31; under ulong it stays positive, where an int enum would make it
		/// negative.
		/// </summary>
		NoWPForRepeat                               = 0x0000000080000000,
		/// <summary>
		/// From here on the values need more than 32 bits. An unchecked cast to int drops them:
		/// Preview (0x200000000) cast to int gives 0.
		/// </summary>
		Preparing                                   = 0x0000000100000000,
		Preview                                     = 0x0000000200000000,
		PreviewMainToolBar                          = 0x0000000400000000,
		ProtokollAppendModus                        = 0x0000000800000000,
		RefreshFromPrintOptions                     = 0x0000001000000000,
		SilentAll                                   = 0x0000002000000000,
		SingleReportJob                             = 0x0000004000000000,
		StartDeckblatt                              = 0x0000008000000000,
		StartTrennblatt                             = 0x0000010000000000,
		StatistikOnly                               = 0x0000020000000000,
		UpdateRefresh                               = 0x0000040000000000,
		View_None                                   = 0x0000080000000000,
		RDLEditHide                                 = 0x0000100000000000,
		DesignerHide                                = 0x0000200000000000,
		NoOutputTarget                              = 0x0000400000000000,
		OutputTargetAusgabe                         = 0x0000800000000000,
		OnDemand                                    = 0x0001000000000000,
		/// <summary>
		/// The RDL print only saves the report and does not output it.
		/// </summary>
		SaveReport                                  = 0x0002000000000000,
		#endregion
	}
}
