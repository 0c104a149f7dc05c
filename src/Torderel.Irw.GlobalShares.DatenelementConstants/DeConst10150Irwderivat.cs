namespace Torderel.Irw.GlobalShares.DatenelementConstants
{
	using System;

	/// <summary>
	/// Werte für IRW-Derivat
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("DeConstCreator", "")]
	internal class DeConst10150Irwderivat
	{
		public const Int32		DeId = 10150;

		public const Int32		BusinessLength = 2;

		/// <summary>
		/// Anlagenbuchhaltung Professional
		/// </summary>
		public const Int16	Anlag_Pro = 50;

		/// <summary>
		/// Bilanzbuchhalter Professional
		/// </summary>
		public const Int16	Ebilanz_Pro = 60;

		/// <summary>
		/// Kanzlei-Rechnungswesen compact pro
		/// </summary>
		public const Int16	Kanzlei_Rechnungswesen_Compact_Pro = 11;

		/// <summary>
		/// Kanzlei-Rechnungswesen pro
		/// </summary>
		public const Int16	Kanzlei_Rechnungswesen_Pro = 10;

		/// <summary>
		/// Rechnungswesen Archiv compact professional
		/// </summary>
		public const Int16	Rechnungswesen_Archiv_Compact_Pro = 41;

		/// <summary>
		/// Rechnungswesen Archiv professional
		/// </summary>
		public const Int16	Rechnungswesen_Archiv_Pro = 40;

		/// <summary>
		/// Rechnungswesen Comfort Professional
		/// </summary>
		public const Int16	Rechnungswesen_Comfort_Pro = 23;

		/// <summary>
		/// Rechnungswesen Compact Professional
		/// </summary>
		public const Int16	Rechnungswesen_Compact_Pro = 21;

		/// <summary>
		/// Rechnungswesen Einzelplatz Professional
		/// </summary>
		public const Int16	Rechnungswesen_Einzelplatz_Pro = 30;

		/// <summary>
		/// Rechnungswesen Kommunal Pro
		/// </summary>
		public const Int16	Rechnungswesen_Kommunal_Pro = 24;

		/// <summary>
		/// Rechnungswesen Online
		/// </summary>
		public const Int16	Rechnungswesen_Online = 25;

		/// <summary>
		/// Rechnungswesen Professional
		/// </summary>
		public const Int16	Rechnungswesen_Pro = 22;

		/// <summary>
		/// Wert unbekannt, da Derivat end. Jahr kleiner 2011
		/// </summary>
		public const Int16	Unknown = 0;


		private DeConst10150Irwderivat()
		{
			// dont instance constants
		}


		/// <summary>
		/// Checks a value if it is present in this constants class.
		/// </summary>
		public static Boolean IsValidValue(Int16 valueToCheck)
		{
			Boolean result;
			
			switch( valueToCheck )
			{
				case Anlag_Pro:
					result = true;
					break;
				case Ebilanz_Pro:
					result = true;
					break;
				case Kanzlei_Rechnungswesen_Compact_Pro:
					result = true;
					break;
				case Kanzlei_Rechnungswesen_Pro:
					result = true;
					break;
				case Rechnungswesen_Archiv_Compact_Pro:
					result = true;
					break;
				case Rechnungswesen_Archiv_Pro:
					result = true;
					break;
				case Rechnungswesen_Comfort_Pro:
					result = true;
					break;
				case Rechnungswesen_Compact_Pro:
					result = true;
					break;
				case Rechnungswesen_Einzelplatz_Pro:
					result = true;
					break;
				case Rechnungswesen_Kommunal_Pro:
					result = true;
					break;
				case Rechnungswesen_Online:
					result = true;
					break;
				case Rechnungswesen_Pro:
					result = true;
					break;
				case Unknown:
					result = true;
					break;
				default:
					result = false;
					break;
			}

			return result;
		}
	}
}
