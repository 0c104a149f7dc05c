namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;

	/// <summary>
	/// Steuerung des Zugriffs auf die Bestände.
	/// </summary>
	[Flags]
	public enum BestandsContext
	{ 
		/// <summary>
		/// Empty scope. StandardPaket also has the value 0, so the two cannot be told apart at run
		/// time.
		/// </summary>
		None = 0,
		
		/// <summary>
		/// die Berater Bestände,z.B: Drucken der Vorlagen ÜBErnahmen/Export, 
		/// Arbeitsmittel + Handbuch, 
		/// Torderel-Handbuch
		/// </summary>
		Berater = 1,
 
		/// <summary>
		/// die Mandanten Bestände, also alles was unter Mandantennummer gedruckt wird, z.B: Jahresübernahme
		/// </summary>
		Mandant = 2,
		
		/// <summary>
		/// nur für die Jahresübernahme wird der Context für das Jahr benötigt, aus diesem Grund einfach diesen verwenden.
		/// </summary>
		Jahr = 4,

		/// <summary>
		/// Für Auswertungen die von Torderel kommen, z.B: Allgemeine Outputs, Bilanz, FZ-Addition.
		/// </summary>
		Benutzer = 8,
		/// <summary>
		/// Cost-system scope. It is combined with the other flags in the Kost* package values
		/// below.
		/// </summary>
		KostSystem = 16,

		/// <summary>
		/// Standardpaket (auch Paketverwaltung)
		/// </summary>
		StandardPaket = 0,

		/// <summary>
		/// Kanzleipaket: nur Berater
		/// </summary>
		KanzleiPaket = Berater,

		/// <summary>
		/// Standardpaket (auch Paketverwaltung): Berater, Mandant
		/// </summary>
		Paket = Berater | Mandant,

		//für die Anlage eines neuen RechnungsPaketes
		DLDPaket = Berater | Mandant | Jahr,

		/// <summary>
		/// für ein temporäres Paket (Session): Berater, Mandant, Jahr, Benutzer
		/// </summary>
		TempPaket = Berater | Mandant | Jahr | Benutzer,

		/// <summary>
		/// Cost-system package scope: cost system, client and adviser, without year or user.
		/// </summary>
		KostPaket = KostSystem | Mandant | Berater,

		/// <summary>
		/// Temporary cost-system package: the full temp scope plus the cost system, so it is
		/// KostSystem | TempPaket.
		/// </summary>
		KostPaketTemp = KostSystem | Jahr | Mandant | Benutzer | Berater,
		/// <summary>
		/// Cost-system invoice package: DLDPaket plus the cost system, without the user scope.
		/// </summary>
		KostDLDPaket = KostSystem | Jahr | Mandant | Berater,

		/// <summary>
		/// The edited settings of a report that the print-now work item merges into the report and
		/// saves back: stored like a package, per adviser and client.
		/// </summary>
		Editiert = Paket,

		/// <summary>
		/// Every scope at once.
		/// </summary>
		All = Berater | Mandant | Jahr | Benutzer | KostSystem,
	}
}
