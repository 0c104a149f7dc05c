namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;



	/// <summary>
	/// 64-bit flags. Each option is a separate bit, and the value 0x4 is not used.
	/// </summary>
	[Flags]
	public enum JobSubTypes : ulong
	{
		None										= 0x0000000000000000,

		/// <summary>
		/// Runs the job without producing output.
		/// </summary>
		noOutput                                    = 0x0000000000000001,
		noEditWindow                                = 0x0000000000000002,
		/// <summary>
		/// Skips the start and end of a package.
		/// </summary>
		noStartEndPackage							= 0x0000000000000008,
		WithCompleteValidation						= 0x0000000000000010,
		/// <summary>
		/// The job comes from outside, through DoExternalJob.
		/// </summary>
		ExternalJob									= 0x0000000000000020,
		WithDatenQualitaetWindow					= 0x0000000000000040,
		WithHelpWindow								= 0x0000000000000080,
		WithClose									= 0x0000000000000100,
        WithProperties								= 0x0000000000000200,
		WithAusgabesteuerung						= 0x0000000000000400,

		/// <summary>
		/// Keeps the job running after output.
		/// </summary>
		KeepRunning									= 0x0000000000000800,
		SaveSettings								= 0x0000000000001000,
		HideCloseInToolWindows						= 0x0000000000002000,
		NoWaitDialog								= 0x0000000000004000,
		WithPrintButton								= 0x0000000000008000,
		/// <summary>
		/// Forces the operation to run synchronously.
		/// </summary>
		ForceSyncOp									= 0x0000000000010000,
		/// <summary>
		/// Sends all output targets to the page preview.
		/// </summary>
		AlleAusgabeZieleInSeitenansicht				= 0x0000000000020000,
		WithPrintButtonScaling						= 0x0000000000040000,

		/// <summary>
		///	Kennzeichen bzgl. UIElements dahingehend, dass im ZDD erfasste Werte beim Referieren/Aufruf weiterbenutzt werden sollen.
		/// </summary>
        UebernehmenSpezial                          = 0x0000000000080000,
	}
}
