using System;
using System.Collections.Generic;

using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
	/// <summary>
	/// Kapselung der Daten eines Reportteils mit den zugehörigen Sprachen und Gruppen(Mandanten etc.) bzw.
	/// ausschließlich der zugehörigen Daten, abhängig von der Steuerung, also der grenzbehafteten und grenzunabhängigen Daten
	/// eines Reportobjektes.
	/// </summary>
	public interface IRdlReportObjekt
	{
		/// <summary>
		/// Gibt alle Kombinationen von Sprachen x Gruppen zurück zu denen Reportobjekte an diesem RDLObjekt vorhanden sind.
		/// </summary>
		/// <returns></returns>
		IList<RdlReportObjekteSprachKey> GetSrachenMitGruppen();

		/// <summary>
		/// Gibt den Kontext zurück
		/// </summary>
		IContext Context { get; set; }
		/// <summary>
		/// Zeigt an ob das Reportobjekt schreibgeschützt ist
		/// </summary>
		Boolean IsReadOnly { get; }

		/// <summary>
		/// Liefert die Anzahl an vorhandenen Berichtsdaten
		/// </summary>
		Int32 Count { get; }

		/// <summary>
		/// Liefert die Berichtsbeschreibung der Stelle [Sprache, Gruppe]
		/// </summary>
		/// <param name="strSprache">FilterSprache</param>
		/// <param name="iGruppe1">FilterGruppe1</param>
		/// <param name="iGruppe2">FilterGruppe2</param>
		/// <param name="iGruppe3">FilterGruppe3</param>
		/// <returns></returns>
		String GetRdl(String strSprache, Int32 iGruppe1, Int32 iGruppe2, Int32 iGruppe3);

		/// <summary>
		/// Speichert den Report in die Felder ObjektDaten/MiniaturBild des Objekts ReportObjekte
		/// </summary>
		/// <param name="strSprache">Sprache</param>
		/// <param name="iGruppe1">Gruppe1</param>
		/// <param name="iGruppe2">Gruppe2</param>
		/// <param name="iGruppe3">Gruppe3</param>
		/// <param name="strRdl">In ReportObjekte.ObjektDaten zu speichernder String</param>
		void SetRdl(String strSprache, Int32 iGruppe1, Int32 iGruppe2, Int32 iGruppe3, String strRdl);

		/// <summary>
		/// Speichert den Report in die Felder ObjektDaten/MiniaturBild des Objekts ReportObjekte
		/// </summary>
		/// <param name="strSprache">Sprache</param>
		/// <param name="iGruppe1">Gruppe1</param>
		/// <param name="iGruppe2">Gruppe2</param>
		/// <param name="iGruppe3">Gruppe3</param>
		/// <param name="bBild">In ReportObjekte.MiniaturBild zu speichernder String</param>
		void SetBild(String strSprache, Int32 iGruppe1, Int32 iGruppe2, Int32 iGruppe3, Byte[] bBild);


		/// <summary>
		/// Prüft, ob zum Filter [Sprache, Gruppe] Berichtsdaten vorhanden sind
		/// </summary>
		/// <param name="strSprache">FilterSprache</param>
		/// <param name="iGruppe1">FilterGruppe1</param>
		/// <param name="iGruppe2">FilterGruppe2</param>
		/// <param name="iGruppe3">FilterGruppe3</param>
		/// <returns>True, wenn ein Report vorhanden ist, ansonsten false</returns>
		Boolean Exist(String strSprache, Int32 iGruppe1, Int32 iGruppe2, Int32 iGruppe3);

		/// <summary>
		/// legt neue Reportdaten an, wenn sie nicht vorhanden sind / überschreibt die Reportdaten, wenn sie vorhanden sind
		/// </summary>
		/// <param name="strSprache">FilterSprache</param>
		/// <param name="iGruppe1">FilterGruppe1</param>
		/// <param name="iGruppe2">FilterGruppe2</param>
		/// <param name="iGruppe3">FilterGruppe3</param>
		/// <param name="strRdl">RDL-Daten</param>
		void CreateNew(String strSprache, Int32 iGruppe1, Int32 iGruppe2, Int32 iGruppe3, String strRdl);

		/// <summary>
		/// Prüft, ob die gegebene Berichtsbeschreibung in Bezug auf das Schema Gültigkeit besitzt.
		/// </summary>
		/// <param name="strSprache">Sprache</param>
		/// <param name="iGruppe1">Gruppe1</param>
		/// <param name="iGruppe2">Gruppe2</param>
		/// <param name="iGruppe3">Gruppe3</param>
		/// <returns>True, wenn der gegebene Text ein gültiges XML ist, ansonsten false</returns>
		Boolean IsValidRdl(String strSprache, Int32 iGruppe1, Int32 iGruppe2, Int32 iGruppe3);

		/// <summary>
		/// Prüft ob die gegebenen enthaltenen Bilddaten die entsprechende Länge besitzen
		/// </summary>
		/// <param name="strSprache">Sprache</param>
		/// <param name="iGruppe1">Gruppe1</param>
		/// <param name="iGruppe2">Gruppe2</param>
		/// <param name="iGruppe3">Gruppe3</param>
		/// <returns>True, wenn der gegebene Byte-Array die entsprechende Länge besitzt, ansonsten false</returns>
		Boolean IsValidBild(String strSprache, Int32 iGruppe1, Int32 iGruppe2, Int32 iGruppe3);

		/// <summary>
		/// Löscht alle Berichtsdaten zu [Sprache, Gruppe]
		/// </summary>
		/// <param name="strSprache">Sprache</param>
		/// <param name="iGruppe1">Gruppe1</param>
		/// <param name="iGruppe2">Gruppe2</param>
		/// <param name="iGruppe3">Gruppe3</param>
		void Delete(String strSprache, Int32 iGruppe1, Int32 iGruppe2, Int32 iGruppe3);

		/// <summary>
		/// GeaendertVon
		/// </summary>
		String GeaendertVon { get; }
		/// <summary>
		/// AngelegtAm
		/// </summary>
		DateTime AngelegtAm { get; }
		/// <summary>
		/// AngelegtVon
		/// </summary>
		String AngelegtVon { get; }

		/// <summary>
		/// GueltigBis
		/// </summary>
		DateTime GueltigBis { get; }
		/// <summary>
		/// GueltigVon
		/// </summary>
		DateTime GueltigVon { get; }

		/// <summary>
		/// GeaendertAm
		/// </summary>
		DateTime GeaendertAm { get; }
		/// <summary>
		/// SBasisSpeicherung
		/// </summary>
		Int32 SBasisSpeicherung { get; }
		/// <summary>
		/// SBasisVersion
		/// </summary>
		String SBasisVersion { get; }
		/// <summary>
		/// SBasisGuid
		/// </summary>
		Guid SBasisGuid { get; }
		/// <summary>
		/// SBasisName
		/// </summary>
		String SBasisName { get; }

		/// <summary>
		/// KBasisSpeicherung
		/// </summary>
		Int32 KBasisSpeicherung { get; }
		/// <summary>
		/// KBasisVersion
		/// </summary>
		String KBasisVersion { get; }
		/// <summary>
		/// KBasisGuid
		/// </summary>
		Guid KBasisGuid { get; }
		/// <summary>
		/// KBasisName
		/// </summary>
		String KBasisName { get; }

		/// <summary>
		/// Speicherung
		/// </summary>
		Int32 Speicherung { get; }
		/// <summary>
		/// Version
		/// </summary>
		String Version { get; }
		/// <summary>
		/// Schreibschutz
		/// </summary>
		Boolean Schreibschutz { get; set; }

		/// <summary>
		/// Dokumententyp
		/// </summary>
		string Dokumententyp { get; }

		/// <summary>
		/// Auswertungstyp
		/// </summary>
		string Auswertungstyp { get; }

		/// <summary>
		/// Anwendung
		/// </summary>
		string Anwendung { get; }

		/// <summary>
		/// Beschreibung
		/// </summary>
		String Beschreibung { get; set; }
		/// <summary>
		/// Name
		/// </summary>
		String Name { get; set; }
		/// <summary>
		/// Herkunft
		/// </summary>
		char Herkunft { get; }
		/// <summary>
		/// GUID
		/// </summary>
		Guid Guid { get; }
		/// <summary>
		/// WJ
		/// </summary>
		Int32 WJ { get; }
	}
}
