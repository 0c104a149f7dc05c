namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.Data;
	using Torderel.Framework.Data.DataObjects;


	/// <summary>Construction of %ReportBausteine entities</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
	public struct ReportBausteineConstants
	{
		/// <summary>
		/// Name of the entity class.
		/// </summary>
		public const string TypeName = "ReportBausteine";

		public static string NameFromIndex(int propertyIndex)
		{
			switch (propertyIndex)
			{
				case 0: return Properties.MdtId;
				case 1: return Properties.WJ;
				case 2: return Properties.SprachID;
				case 3: return Properties.Herkunft;
				case 4: return Properties.Anwendung;
				case 5: return Properties.Kategorie1;
				case 6: return Properties.Kategorie2;
				case 7: return Properties.Kategorie3;
				case 8: return Properties.Versionsnummer;
				case 9: return Properties.NameIntern;
				case 10: return Properties.NameOfl;
				case 11: return Properties.GuidBaustein;
				case 12: return Properties.TypId;
				case 13: return Properties.AngelegtVon;
				case 14: return Properties.AngelegtAm;
				case 15: return Properties.GeaendertVon;
				case 16: return Properties.GeaendertAm;
				case 17: return Properties.Beschreibung;
				case 18: return Properties.Rdl;
				default: return null;
			}
		}

		public static int IndexFromName(string propertyName)
		{
			switch (propertyName)
			{
				case Properties.MdtId: return PropertiesInt.MdtId;
				case Properties.WJ: return PropertiesInt.WJ;
				case Properties.SprachID: return PropertiesInt.SprachID;
				case Properties.Herkunft: return PropertiesInt.Herkunft;
				case Properties.Anwendung: return PropertiesInt.Anwendung;
				case Properties.Kategorie1: return PropertiesInt.Kategorie1;
				case Properties.Kategorie2: return PropertiesInt.Kategorie2;
				case Properties.Kategorie3: return PropertiesInt.Kategorie3;
				case Properties.Versionsnummer: return PropertiesInt.Versionsnummer;
				case Properties.NameIntern: return PropertiesInt.NameIntern;
				case Properties.NameOfl: return PropertiesInt.NameOfl;
				case Properties.GuidBaustein: return PropertiesInt.GuidBaustein;
				case Properties.TypId: return PropertiesInt.TypId;
				case Properties.AngelegtVon: return PropertiesInt.AngelegtVon;
				case Properties.AngelegtAm: return PropertiesInt.AngelegtAm;
				case Properties.GeaendertVon: return PropertiesInt.GeaendertVon;
				case Properties.GeaendertAm: return PropertiesInt.GeaendertAm;
				case Properties.Beschreibung: return PropertiesInt.Beschreibung;
				case Properties.Rdl: return PropertiesInt.Rdl;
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
			public const string SprachID = "SprachID";
			/// <summary>
			/// Property name. Value type is CHAR(1)
			/// </summary>
			public const string Herkunft = "Herkunft";
			/// <summary>
			/// Property name. Value type is VARCHAR(30)
			/// </summary>
			public const string Anwendung = "Anwendung";
			/// <summary>
			/// Property name. Value type is VARCHAR(60)
			/// </summary>
			public const string Kategorie1 = "Kategorie1";
			/// <summary>
			/// Property name. Value type is VARCHAR(60)
			/// </summary>
			public const string Kategorie2 = "Kategorie2";
			/// <summary>
			/// Property name. Value type is VARCHAR(60)
			/// </summary>
			public const string Kategorie3 = "Kategorie3";
			/// <summary>
			/// Property name. Value type is NUMBER(3,0)
			/// </summary>
			public const string Versionsnummer = "Versionsnummer";
			/// <summary>
			/// Property name. Value type is NVARCHAR2(200)
			/// </summary>
			public const string NameIntern = "NameIntern";
			/// <summary>
			/// Property name. Value type is NVARCHAR2(200)
			/// </summary>
			public const string NameOfl = "NameOfl";
			/// <summary>
			/// Property name. Value type is VARCHAR(38)
			/// </summary>
			public const string GuidBaustein = "GuidBaustein";
			/// <summary>
			/// Property name. Value type is NUMBER(5,0)
			/// </summary>
			public const string TypId = "TypId";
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
			/// Property name. Value type is VARCHAR(1024)
			/// </summary>
			public const string Beschreibung = "Beschreibung";
			/// <summary>
			/// Property name. Value type is NCLOB(0)
			/// </summary>
			public const string Rdl = "Rdl";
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
			SprachID = 2,
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			Herkunft = 3,
			/// <summary>
			/// Property names. Value type is VARCHAR(30)
			/// </summary>
			Anwendung = 4,
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			Kategorie1 = 5,
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			Kategorie2 = 6,
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			Kategorie3 = 7,
			/// <summary>
			/// Property names. Value type is NUMBER(3,0)
			/// </summary>
			Versionsnummer = 8,
			/// <summary>
			/// Property names. Value type is NVARCHAR2(200)
			/// </summary>
			NameIntern = 9,
			/// <summary>
			/// Property names. Value type is NVARCHAR2(200)
			/// </summary>
			NameOfl = 10,
			/// <summary>
			/// Property names. Value type is VARCHAR(38)
			/// </summary>
			GuidBaustein = 11,
			/// <summary>
			/// Property names. Value type is NUMBER(5,0)
			/// </summary>
			TypId = 12,
			/// <summary>
			/// Property names. Value type is CHAR(8)
			/// </summary>
			AngelegtVon = 13,
			/// <summary>
			/// Property names. Value type is DATE(7)
			/// </summary>
			AngelegtAm = 14,
			/// <summary>
			/// Property names. Value type is CHAR(8)
			/// </summary>
			GeaendertVon = 15,
			/// <summary>
			/// Property names. Value type is DATE(7)
			/// </summary>
			GeaendertAm = 16,
			/// <summary>
			/// Property names. Value type is VARCHAR(1024)
			/// </summary>
			Beschreibung = 17,
			/// <summary>
			/// Property names. Value type is NCLOB(0)
			/// </summary>
			Rdl = 18,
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
			public const int SprachID = 2;
			/// <summary>
			/// Property names. Value type is CHAR(1)
			/// </summary>
			public const int Herkunft = 3;
			/// <summary>
			/// Property names. Value type is VARCHAR(30)
			/// </summary>
			public const int Anwendung = 4;
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			public const int Kategorie1 = 5;
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			public const int Kategorie2 = 6;
			/// <summary>
			/// Property names. Value type is VARCHAR(60)
			/// </summary>
			public const int Kategorie3 = 7;
			/// <summary>
			/// Property names. Value type is NUMBER(3,0)
			/// </summary>
			public const int Versionsnummer = 8;
			/// <summary>
			/// Property names. Value type is NVARCHAR2(200)
			/// </summary>
			public const int NameIntern = 9;
			/// <summary>
			/// Property names. Value type is NVARCHAR2(200)
			/// </summary>
			public const int NameOfl = 10;
			/// <summary>
			/// Property names. Value type is VARCHAR(38)
			/// </summary>
			public const int GuidBaustein = 11;
			/// <summary>
			/// Property names. Value type is NUMBER(5,0)
			/// </summary>
			public const int TypId = 12;
			/// <summary>
			/// Property names. Value type is CHAR(8)
			/// </summary>
			public const int AngelegtVon = 13;
			/// <summary>
			/// Property names. Value type is DATE(7)
			/// </summary>
			public const int AngelegtAm = 14;
			/// <summary>
			/// Property names. Value type is CHAR(8)
			/// </summary>
			public const int GeaendertVon = 15;
			/// <summary>
			/// Property names. Value type is DATE(7)
			/// </summary>
			public const int GeaendertAm = 16;
			/// <summary>
			/// Property names. Value type is VARCHAR(1024)
			/// </summary>
			public const int Beschreibung = 17;
			/// <summary>
			/// Property names. Value type is NCLOB(0)
			/// </summary>
			public const int Rdl = 18;
		}
	}
}
