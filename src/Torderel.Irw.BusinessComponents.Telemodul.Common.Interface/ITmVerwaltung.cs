using Torderel.Irw.Kernel;
using System;
using System.CodeDom.Compiler;
namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
	[GeneratedCode("Cockpit", "")]
	public interface ITmVerwaltung : IBaseObject
	{
		int MdtId
		{
			get;
			set;
		}
		int WJ
		{
			get;
			set;
		}
		int InsVersion
		{
			get;
			set;
		}
		int DelVersion
		{
			get;
			set;
		}
		int LfdNr
		{
			get;
			set;
		}
		int UebermittlungsZaehler
		{
			get;
			set;
		}
		string Dateiname
		{
			get;
			set;
		}
		string KundenInfo
		{
			get;
			set;
		}
		int? Berater
		{
			get;
			set;
		}
		int? Mandant
		{
			get;
			set;
		}
		string NameMandant
		{
			get;
			set;
		}
		int? Jahr
		{
			get;
			set;
		}
		int AnmeldungsTyp
		{
			get;
			set;
		}
		byte? Berichtigungskennzeichen
		{
			get;
			set;
		}
		string Steuernummer
		{
			get;
			set;
		}
		string SteuernummerElster
		{
			get;
			set;
		}
		string EuLand
		{
			get;
			set;
		}
		string EuId
		{
			get;
			set;
		}
		DateTime Erstellung
		{
			get;
			set;
		}
		int? ZeitraumMonat
		{
			get;
			set;
		}
		int? ZeitraumJahr
		{
			get;
			set;
		}
		string ZeitraumText
		{
			get;
			set;
		}
		decimal Betrag
		{
			get;
			set;
		}
		string Herkunft
		{
			get;
			set;
		}
		DateTime Bearbeitet
		{
			get;
			set;
		}
		DateTime? Uebermittelt
		{
			get;
			set;
		}
		string Transferticket
		{
			get;
			set;
		}
		string Versandstatus
		{
			get;
			set;
		}
		int? VersandstatusAmpel
		{
			get;
			set;
		}
		string Testmerker
		{
			get;
			set;
		}
		string NukoUser
		{
			get;
			set;
		}
		string ElsterInfo
		{
			get;
			set;
		}
		string Erstellungszeitpunkt
		{
			get;
			set;
		}
		char Festschreibestatus
		{
			get;
			set;
		}
		char? Datenuebermittlungsart
		{
			get;
			set;
		}
		string VersionProgrammtabellen
		{
			get;
			set;
		}
		ITmVerwaltung Clone();
		ITmVerwaltung Copy();
		bool Equals(ITmVerwaltung obj);
	}
}
