namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;

	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.Data;
	using Torderel.Framework.Data.DataObjects;


	/// <summary>Construction of %ReportObjekte entities</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
	public struct ReportObjekteConstants
	{
		/// <summary>
		/// Name of the entity class.
		/// </summary>
		public const string TypeName = "ReportObjekte";

		public static string NameFromIndex(int propertyIndex)
		{
			switch (propertyIndex)
			{
				case 0: return Properties.MdtId;
				case 1: return Properties.WJ;
				case 2: return Properties.InsVersion;
				case 3: return Properties.DelVersion;
				case 4: return Properties.ID;
				case 5: return Properties.GUID;
				case 6: return Properties.HK;
				case 7: return Properties.Name;
				case 8: return Properties.Beschreibung;
				case 9: return Properties.SprachID;
				case 10: return Properties.Anwendung;
				case 11: return Properties.Auswertungstyp;
				case 12: return Properties.Dokumententyp;
				case 13: return Properties.Gruppe1;
				case 14: return Properties.Gruppe2;
				case 15: return Properties.Gruppe3;
				case 16: return Properties.ObjektDaten;
				case 17: return Properties.MiniaturBild;
				case 18: return Properties.AngelegtVon;
				case 19: return Properties.AngelegtAm;
				case 20: return Properties.GeaendertVon;
				case 21: return Properties.GeaendertAm;
				case 22: return Properties.Schreibschutz;
				case 23: return Properties.Version;
				case 24: return Properties.Speicherung;
				case 25: return Properties.KBasisName;
				case 26: return Properties.KBasisGUID;
				case 27: return Properties.KBasisVersion;
				case 28: return Properties.KBasisSpeicherung;
				case 29: return Properties.SBasisName;
				case 30: return Properties.SBasisGUID;
				case 31: return Properties.SBasisVersion;
				case 32: return Properties.SBasisSpeicherung;
				case 33: return Properties.GueltigVon;
				case 34: return Properties.GueltigBis;
				case 35: return Properties.Stichworte;
				default: return null;
			}
		}

		public static int IndexFromName(string propertyName)
		{
			switch (propertyName)
			{
				case Properties.MdtId: return PropertiesInt.MdtId;
				case Properties.WJ: return PropertiesInt.WJ;
				case Properties.InsVersion: return PropertiesInt.InsVersion;
				case Properties.DelVersion: return PropertiesInt.DelVersion;
				case Properties.ID: return PropertiesInt.ID;
				case Properties.GUID: return PropertiesInt.GUID;
				case Properties.HK: return PropertiesInt.HK;
				case Properties.Name: return PropertiesInt.Name;
				case Properties.Beschreibung: return PropertiesInt.Beschreibung;
				case Properties.SprachID: return PropertiesInt.SprachID;
				case Properties.Anwendung: return PropertiesInt.Anwendung;
				case Properties.Auswertungstyp: return PropertiesInt.Auswertungstyp;
				case Properties.Dokumententyp: return PropertiesInt.Dokumententyp;
				case Properties.Gruppe1: return PropertiesInt.Gruppe1;
				case Properties.Gruppe2: return PropertiesInt.Gruppe2;
				case Properties.Gruppe3: return PropertiesInt.Gruppe3;
				case Properties.ObjektDaten: return PropertiesInt.ObjektDaten;
				case Properties.MiniaturBild: return PropertiesInt.MiniaturBild;
				case Properties.AngelegtVon: return PropertiesInt.AngelegtVon;
				case Properties.AngelegtAm: return PropertiesInt.AngelegtAm;
				case Properties.GeaendertVon: return PropertiesInt.GeaendertVon;
				case Properties.GeaendertAm: return PropertiesInt.GeaendertAm;
				case Properties.Schreibschutz: return PropertiesInt.Schreibschutz;
				case Properties.Version: return PropertiesInt.Version;
				case Properties.Speicherung: return PropertiesInt.Speicherung;
				case Properties.KBasisName: return PropertiesInt.KBasisName;
				case Properties.KBasisGUID: return PropertiesInt.KBasisGUID;
				case Properties.KBasisVersion: return PropertiesInt.KBasisVersion;
				case Properties.KBasisSpeicherung: return PropertiesInt.KBasisSpeicherung;
				case Properties.SBasisName: return PropertiesInt.SBasisName;
				case Properties.SBasisGUID: return PropertiesInt.SBasisGUID;
				case Properties.SBasisVersion: return PropertiesInt.SBasisVersion;
				case Properties.SBasisSpeicherung: return PropertiesInt.SBasisSpeicherung;
				case Properties.GueltigVon: return PropertiesInt.GueltigVon;
				case Properties.GueltigBis: return PropertiesInt.GueltigBis;
				case Properties.Stichworte: return PropertiesInt.Stichworte;
				default: return -1;
			}
		}

		/// <summary>Names of the type properties.</summary>
		public struct Properties
		{
			/// <summary>
			/// Property name. Value type is NUMBER(10,0)
			/// </summary>
			public const string MdtId = "MdtId";
			/// <summary>
			/// Property name. Value type is NUMBER(4,0)
			/// </summary>
			public const string WJ = "WJ";
			/// <summary>
			/// Property name. Value type is CHAR(5)
			/// </summary>
			public const string InsVersion = "InsVersion";
			/// <summary>
			/// Property name. Value type is CHAR(5)
			/// </summary>
			public const string DelVersion = "DelVersion";
			/// <summary>
			/// Property name. Value type is NUMBER(10,0)
			/// </summary>
			public const string ID = "ID";
			/// <summary>
			/// Property name. Value type is VARCHAR(38)
			/// </summary>
			public const string GUID = "GUID";
			/// <summary>
			/// Property name. Value type is VARCHAR(1)
			/// </summary>
			public const string HK = "HK";
			/// <summary>
			/// Property name. Value type is VARCHAR(200)
			/// </summary>
			public const string Name = "Name";
			/// <summary>
			/// Property name. Value type is VARCHAR(1024)
			/// </summary>
			public const string Beschreibung = "Beschreibung";
			/// <summary>
			/// Property name. Value type is CHAR(5)
			/// </summary>
			public const string SprachID = "SprachID";
			/// <summary>
			/// Property name. Value type is VARCHAR(30)
			/// </summary>
			public const string Anwendung = "Anwendung";
			/// <summary>
			/// Property name. Value type is VARCHAR(60)
			/// </summary>
			public const string Auswertungstyp = "Auswertungstyp";
			/// <summary>
			/// Property name. Value type is VARCHAR(4)
			/// </summary>
			public const string Dokumententyp = "Dokumententyp";
			/// <summary>
			/// Property name. Value type is VARCHAR(60)
			/// </summary>
			public const string Gruppe1 = "Gruppe1";
			/// <summary>
			/// Property name. Value type is VARCHAR(60)
			/// </summary>
			public const string Gruppe2 = "Gruppe2";
			/// <summary>
			/// Property name. Value type is VARCHAR(60)
			/// </summary>
			public const string Gruppe3 = "Gruppe3";
			/// <summary>
			/// Property name. Value type is CLOB(0)
			/// </summary>
			public const string ObjektDaten = "ObjektDaten";
			/// <summary>
			/// Property name. Value type is BLOB(0)
			/// </summary>
			public const string MiniaturBild = "MiniaturBild";
			/// <summary>
			/// Property name. Value type is CHAR(8)
			/// </summary>
			public const string AngelegtVon = "AngelegtVon";
			/// <summary>
			/// Property name. Value type is DATE(7)
			/// </summary>
			public const string AngelegtAm = "AngelegtAm";
			/// <summary>
			/// Property name. Value type is CHAR(8)
			/// </summary>
			public const string GeaendertVon = "GeaendertVon";
			/// <summary>
			/// Property name. Value type is DATE(7)
			/// </summary>
			public const string GeaendertAm = "GeaendertAm";
			/// <summary>
			/// Property name. Value type is CHAR(1)
			/// </summary>
			public const string Schreibschutz = "Schreibschutz";
			/// <summary>
			/// Property name. Value type is CHAR(1)
			/// </summary>
			public const string Version = "Version";
			/// <summary>
			/// Property name. Value type is CHAR(1)
			/// </summary>
			public const string Speicherung = "Speicherung";
			/// <summary>
			/// Property name. Value type is VARCHAR(200)
			/// </summary>
			public const string KBasisName = "KBasisName";
			/// <summary>
			/// Property name. Value type is VARCHAR(38)
			/// </summary>
			public const string KBasisGUID = "KBasisGUID";
			/// <summary>
			/// Property name. Value type is CHAR(1)
			/// </summary>
			public const string KBasisVersion = "KBasisVersion";
			/// <summary>
			/// Property name. Value type is CHAR(1)
			/// </summary>
			public const string KBasisSpeicherung = "KBasisSpeicherung";
			/// <summary>
			/// Property name. Value type is VARCHAR(200)
			/// </summary>
			public const string SBasisName = "SBasisName";
			/// <summary>
			/// Property name. Value type is VARCHAR(38)
			/// </summary>
			public const string SBasisGUID = "SBasisGUID";
			/// <summary>
			/// Property name. Value type is CHAR(1)
			/// </summary>
			public const string SBasisVersion = "SBasisVersion";
			/// <summary>
			/// Property name. Value type is CHAR(1)
			/// </summary>
			public const string SBasisSpeicherung = "SBasisSpeicherung";
			/// <summary>
			/// Property name. Value type is NUMBER(4,0)
			/// </summary>
			public const string GueltigVon = "GueltigVon";
			/// <summary>
			/// Property name. Value type is NUMBER(4,0)
			/// </summary>
			public const string GueltigBis = "GueltigBis";
			/// <summary>
			/// Property name. Value type is VARCHAR(400)
			/// </summary>
			public const string Stichworte = "Stichworte";
		}

		/// <summary>Names of the type properties as an enumeration.</summary>
		public enum PropertiesEnum
		{
			/// <summary>
			/// Property names. Value type is NUMBER(10,0)
			/// </summary>
			MdtId = 0,
			/// <summary>
			/// Property names. Value type is NUMBER(4,0)
			/// </summary>
			WJ = 1,
			/// <summary>
			/// Property names. Value type is CHAR(5)
			/// </summary>
			InsVersion = 2,
			/// <summary>
			/// Property names. Value type is CHAR(5)
			/// </summary>
			DelVersion = 3,
			/// <summary>
			/// Property names. Value type is NUMBER(10,0)
			/// </summary>
			ID = 4,
			/// <summary>
			/// Property names. Value type is VARCHAR(38)
			/// </summary>
			GUID = 5,
			/// <summary>
			/// Property names. Value type is VARCHAR(1)
			/// </summary>
			HK = 6,
			/// <summary>
			/// Property names. Value type is VARCHAR(200)
			/// </summary>
			Name = 7,
			/// <summary>
			/// Property names. Value type is VARCHAR(1024)
			/// </summary>
			Beschreibung = 8,
			/// <summary>
			/// Property names. Value type is CHAR(5)
			/// </summary>
			SprachID = 9,
			/// <summary>
			/// Property names. Value type is VARCHAR(30)
			/// </summary>
			Anwendung = 10,
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			Auswertungstyp = 11,
			/// <summary>
			/// Property names. Value type is VARCHAR(4)
			/// </summary>
			Dokumententyp = 12,
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			Gruppe1 = 13,
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			Gruppe2 = 14,
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			Gruppe3 = 15,
			/// <summary>
			/// Property names. Value type is CLOB(0)
			/// </summary>
			ObjektDaten = 16,
			/// <summary>
			/// Property names. Value type is BLOB(0)
			/// </summary>
			MiniaturBild = 17,
			/// <summary>
			/// Property names. Value type is CHAR(8)
			/// </summary>
			AngelegtVon = 18,
			/// <summary>
			/// Property names. Value type is DATE(7)
			/// </summary>
			AngelegtAm = 19,
			/// <summary>
			/// Property names. Value type is CHAR(8)
			/// </summary>
			GeaendertVon = 20,
			/// <summary>
			/// Property names. Value type is DATE(7)
			/// </summary>
			GeaendertAm = 21,
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			Schreibschutz = 22,
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			Version = 23,
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			Speicherung = 24,
			/// <summary>
			/// Property names. Value type is VARCHAR(200)
			/// </summary>
			KBasisName = 25,
			/// <summary>
			/// Property names. Value type is VARCHAR(38)
			/// </summary>
			KBasisGUID = 26,
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			KBasisVersion = 27,
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			KBasisSpeicherung = 28,
			/// <summary>
			/// Property names. Value type is VARCHAR(200)
			/// </summary>
			SBasisName = 29,
			/// <summary>
			/// Property names. Value type is VARCHAR(38)
			/// </summary>
			SBasisGUID = 30,
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			SBasisVersion = 31,
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			SBasisSpeicherung = 32,
			/// <summary>
			/// Property names. Value type is NUMBER(4,0)
			/// </summary>
			GueltigVon = 33,
			/// <summary>
			/// Property names. Value type is NUMBER(4,0)
			/// </summary>
			GueltigBis = 34,
			/// <summary>
			/// Property names. Value type is VARCHAR(400)
			/// </summary>
			Stichworte = 35,
		}

		/// <summary>Integer names of the type properties.</summary>
		public struct PropertiesInt
		{
			/// <summary>
			/// Property names. Value type is NUMBER(10,0)
			/// </summary>
			public const int MdtId = 0;
			/// <summary>
			/// Property names. Value type is NUMBER(4,0)
			/// </summary>
			public const int WJ = 1;
			/// <summary>
			/// Property names. Value type is CHAR(5)
			/// </summary>
			public const int InsVersion = 2;
			/// <summary>
			/// Property names. Value type is CHAR(5)
			/// </summary>
			public const int DelVersion = 3;
			/// <summary>
			/// Property names. Value type is NUMBER(10,0)
			/// </summary>
			public const int ID = 4;
			/// <summary>
			/// Property names. Value type is VARCHAR(38)
			/// </summary>
			public const int GUID = 5;
			/// <summary>
			/// Property names. Value type is VARCHAR(1)
			/// </summary>
			public const int HK = 6;
			/// <summary>
			/// Property names. Value type is VARCHAR(200)
			/// </summary>
			public const int Name = 7;
			/// <summary>
			/// Property names. Value type is VARCHAR(1024)
			/// </summary>
			public const int Beschreibung = 8;
			/// <summary>
			/// Property names. Value type is CHAR(5)
			/// </summary>
			public const int SprachID = 9;
			/// <summary>
			/// Property names. Value type is VARCHAR(30)
			/// </summary>
			public const int Anwendung = 10;
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			public const int Auswertungstyp = 11;
			/// <summary>
			/// Property names. Value type is VARCHAR(4)
			/// </summary>
			public const int Dokumententyp = 12;
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			public const int Gruppe1 = 13;
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			public const int Gruppe2 = 14;
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			public const int Gruppe3 = 15;
			/// <summary>
			/// Property names. Value type is CLOB(0)
			/// </summary>
			public const int ObjektDaten = 16;
			/// <summary>
			/// Property names. Value type is BLOB(0)
			/// </summary>
			public const int MiniaturBild = 17;
			/// <summary>
			/// Property names. Value type is CHAR(8)
			/// </summary>
			public const int AngelegtVon = 18;
			/// <summary>
			/// Property names. Value type is DATE(7)
			/// </summary>
			public const int AngelegtAm = 19;
			/// <summary>
			/// Property names. Value type is CHAR(8)
			/// </summary>
			public const int GeaendertVon = 20;
			/// <summary>
			/// Property names. Value type is DATE(7)
			/// </summary>
			public const int GeaendertAm = 21;
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			public const int Schreibschutz = 22;
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			public const int Version = 23;
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			public const int Speicherung = 24;
			/// <summary>
			/// Property names. Value type is VARCHAR(200)
			/// </summary>
			public const int KBasisName = 25;
			/// <summary>
			/// Property names. Value type is VARCHAR(38)
			/// </summary>
			public const int KBasisGUID = 26;
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			public const int KBasisVersion = 27;
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			public const int KBasisSpeicherung = 28;
			/// <summary>
			/// Property names. Value type is VARCHAR(200)
			/// </summary>
			public const int SBasisName = 29;
			/// <summary>
			/// Property names. Value type is VARCHAR(38)
			/// </summary>
			public const int SBasisGUID = 30;
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			public const int SBasisVersion = 31;
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			public const int SBasisSpeicherung = 32;
			/// <summary>
			/// Property names. Value type is NUMBER(4,0)
			/// </summary>
			public const int GueltigVon = 33;
			/// <summary>
			/// Property names. Value type is NUMBER(4,0)
			/// </summary>
			public const int GueltigBis = 34;
			/// <summary>
			/// Property names. Value type is VARCHAR(400)
			/// </summary>
			public const int Stichworte = 35;
		}
	}
}
