/*
 * Selection criteria for reading blocks: most criteria are arrays so one query can name several
 * values each, plus version, context and read switches; Set fills the criteria from one value
 * each.
 */
using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
	public interface IRdlBausteinServiceParam : ICloneable
	{
		#region Properties [public]
		char[] Herkunft { get; set; }

		string[] Anwendung { get; set; }

		string[] Kategorie1 { get; set; }

		string[] Kategorie2 { get; set; }

		string[] Kategorie3 { get; set; }

		string[] NameIntern { get; set; }

		string[] NameOfl { get; set; }

		EnumBausteinTyp[] TypId { get; set; }

		Guid[] GuidBaustein { get; set; }

		int? VersionsNr { get; set; }

		bool MitRdlDaten { get; set; }

		EnumContextModus ContextModus { get; set; }

		int VersionMax { get; set; }

		bool ReadOnly { get; set; }

		bool HerkunftsAutomatik { get; set; }

		/// <summary>
		/// sTypId is a short here, while the TypId property holds EnumBausteinTyp values.
		/// </summary>
		void Set(string strAnwendung, string strKategorie1, string strKategorie2, string strKategorie3, char chHerkunft, string strNameIntern, string strNameOfl, short sTypId);
		#endregion



		#region Methode [public][obsolete]

		object Clone();

		bool Equals(object obj);

		#endregion
	}
}
