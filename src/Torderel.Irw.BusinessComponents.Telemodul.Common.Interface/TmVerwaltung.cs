namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
	using Torderel.Framework.Data.DataObjects;
	using System;
	using System.CodeDom.Compiler;
	using Torderel.Irw.Kernel;
	using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
	using System.Collections.Specialized;
	using System.Data;
	using System.Runtime.Serialization;

	[GeneratedCode("Cockpit", "")]
	public struct TmVerwaltungConstants
	{
		public enum PropertiesEnum
		{
			MdtId = 0,
			WJ = 1,
			InsVersion = 2,
			DelVersion = 3,
			LfdNr = 4,
			UebermittlungsZaehler = 5,
			Dateiname = 6,
			KundenInfo = 7,
			Berater = 8,
			Mandant = 9,
			NameMandant = 10,
			Jahr = 11,
			AnmeldungsTyp = 12,
			Berichtigungskennzeichen = 13,
			Steuernummer = 14,
			SteuernummerElster = 15,
			EuLand = 16,
			EuId = 17,
			Erstellung = 18,
			ZeitraumMonat = 19,
			ZeitraumJahr = 20,
			ZeitraumText = 21,
			Betrag = 22,
			Herkunft = 23,
			Bearbeitet = 24,
			Uebermittelt = 25,
			Transferticket = 26,
			Versandstatus = 27,
			VersandstatusAmpel = 28,
			Testmerker = 29,
			NukoUser = 30,
			ElsterInfo = 31,
			Erstellungszeitpunkt = 32,
			Festschreibestatus = 33,
			Datenuebermittlungsart = 34,
			VersionProgrammtabellen = 35,
		} // end of enum
		public struct Properties
		{
			public const string MdtId = "MdtId";
			public const string WJ = "WJ";
			public const string InsVersion = "InsVersion";
			public const string DelVersion = "DelVersion";
			public const string LfdNr = "LfdNr";
			public const string UebermittlungsZaehler = "UebermittlungsZaehler";
			public const string Dateiname = "Dateiname";
			public const string KundenInfo = "KundenInfo";
			public const string Berater = "Berater";
			public const string Mandant = "Mandant";
			public const string NameMandant = "NameMandant";
			public const string Jahr = "Jahr";
			public const string AnmeldungsTyp = "AnmeldungsTyp";
			public const string Berichtigungskennzeichen = "Berichtigungskennzeichen";
			public const string Steuernummer = "Steuernummer";
			public const string SteuernummerElster = "SteuernummerElster";
			public const string EuLand = "EuLand";
			public const string EuId = "EuId";
			public const string Erstellung = "Erstellung";
			public const string ZeitraumMonat = "ZeitraumMonat";
			public const string ZeitraumJahr = "ZeitraumJahr";
			public const string ZeitraumText = "ZeitraumText";
			public const string Betrag = "Betrag";
			public const string Herkunft = "Herkunft";
			public const string Bearbeitet = "Bearbeitet";
			public const string Uebermittelt = "Uebermittelt";
			public const string Transferticket = "Transferticket";
			public const string Versandstatus = "Versandstatus";
			public const string VersandstatusAmpel = "VersandstatusAmpel";
			public const string Testmerker = "Testmerker";
			public const string NukoUser = "NukoUser";
			public const string ElsterInfo = "ElsterInfo";
			public const string Erstellungszeitpunkt = "Erstellungszeitpunkt";
			public const string Festschreibestatus = "Festschreibestatus";
			public const string Datenuebermittlungsart = "Datenuebermittlungsart";
			public const string VersionProgrammtabellen = "VersionProgrammtabellen";
		} // end of struct
		public struct PropertiesInt
		{
			public const int MdtId = 0;
			public const int WJ = 1;
			public const int InsVersion = 2;
			public const int DelVersion = 3;
			public const int LfdNr = 4;
			public const int UebermittlungsZaehler = 5;
			public const int Dateiname = 6;
			public const int KundenInfo = 7;
			public const int Berater = 8;
			public const int Mandant = 9;
			public const int NameMandant = 10;
			public const int Jahr = 11;
			public const int AnmeldungsTyp = 12;
			public const int Berichtigungskennzeichen = 13;
			public const int Steuernummer = 14;
			public const int SteuernummerElster = 15;
			public const int EuLand = 16;
			public const int EuId = 17;
			public const int Erstellung = 18;
			public const int ZeitraumMonat = 19;
			public const int ZeitraumJahr = 20;
			public const int ZeitraumText = 21;
			public const int Betrag = 22;
			public const int Herkunft = 23;
			public const int Bearbeitet = 24;
			public const int Uebermittelt = 25;
			public const int Transferticket = 26;
			public const int Versandstatus = 27;
			public const int VersandstatusAmpel = 28;
			public const int Testmerker = 29;
			public const int NukoUser = 30;
			public const int ElsterInfo = 31;
			public const int Erstellungszeitpunkt = 32;
			public const int Festschreibestatus = 33;
			public const int Datenuebermittlungsart = 34;
			public const int VersionProgrammtabellen = 35;
		} // end of struct

		public const string TypeName = "TmVerwaltung";
		public static string NameFromIndex(int propertyIndex)
		{
			switch (((TmVerwaltungConstants.PropertiesEnum)propertyIndex))
			{
				case PropertiesEnum.MdtId:
					return "MdtId";
				case PropertiesEnum.WJ:
					return "WJ";
				case PropertiesEnum.InsVersion:
					return "InsVersion";
				case PropertiesEnum.DelVersion:
					return "DelVersion";
				case PropertiesEnum.LfdNr:
					return "LfdNr";
				case PropertiesEnum.UebermittlungsZaehler:
					return "UebermittlungsZaehler";
				case PropertiesEnum.Dateiname:
					return "Dateiname";
				case PropertiesEnum.KundenInfo:
					return "KundenInfo";
				case PropertiesEnum.Berater:
					return "Berater";
				case PropertiesEnum.Mandant:
					return "Mandant";
				case PropertiesEnum.NameMandant:
					return "NameMandant";
				case PropertiesEnum.Jahr:
					return "Jahr";
				case PropertiesEnum.AnmeldungsTyp:
					return "AnmeldungsTyp";
				case PropertiesEnum.Berichtigungskennzeichen:
					return "Berichtigungskennzeichen";
				case PropertiesEnum.Steuernummer:
					return "Steuernummer";
				case PropertiesEnum.SteuernummerElster:
					return "SteuernummerElster";
				case PropertiesEnum.EuLand:
					return "EuLand";
				case PropertiesEnum.EuId:
					return "EuId";
				case PropertiesEnum.Erstellung:
					return "Erstellung";
				case PropertiesEnum.ZeitraumMonat:
					return "ZeitraumMonat";
				case PropertiesEnum.ZeitraumJahr:
					return "ZeitraumJahr";
				case PropertiesEnum.ZeitraumText:
					return "ZeitraumText";
				case PropertiesEnum.Betrag:
					return "Betrag";
				case PropertiesEnum.Herkunft:
					return "Herkunft";
				case PropertiesEnum.Bearbeitet:
					return "Bearbeitet";
				case PropertiesEnum.Uebermittelt:
					return "Uebermittelt";
				case PropertiesEnum.Transferticket:
					return "Transferticket";
				case PropertiesEnum.Versandstatus:
					return "Versandstatus";
				case PropertiesEnum.VersandstatusAmpel:
					return "VersandstatusAmpel";
				case PropertiesEnum.Testmerker:
					return "Testmerker";
				case PropertiesEnum.NukoUser:
					return "NukoUser";
				case PropertiesEnum.ElsterInfo:
					return "ElsterInfo";
				case PropertiesEnum.Erstellungszeitpunkt:
					return "Erstellungszeitpunkt";
				case PropertiesEnum.Festschreibestatus:
					return "Festschreibestatus";
				case PropertiesEnum.Datenuebermittlungsart:
					return "Datenuebermittlungsart";
				case PropertiesEnum.VersionProgrammtabellen:
					return "VersionProgrammtabellen";
			} // end of switch
			return null;
		}
		public static int IndexFromName(string propertyName)
		{
			switch (propertyName)
			{
				case "MdtId":
					return 0;
				case "WJ":
					return 1;
				case "InsVersion":
					return 2;
				case "DelVersion":
					return 3;
				case "LfdNr":
					return 4;
				case "UebermittlungsZaehler":
					return 5;
				case "Dateiname":
					return 6;
				case "KundenInfo":
					return 7;
				case "Berater":
					return 8;
				case "Mandant":
					return 9;
				case "NameMandant":
					return 10;
				case "Jahr":
					return 11;
				case "AnmeldungsTyp":
					return 12;
				case "Berichtigungskennzeichen":
					return 13;
				case "Steuernummer":
					return 14;
				case "SteuernummerElster":
					return 15;
				case "EuLand":
					return 16;
				case "EuId":
					return 17;
				case "Erstellung":
					return 18;
				case "ZeitraumMonat":
					return 19;
				case "ZeitraumJahr":
					return 20;
				case "ZeitraumText":
					return 21;
				case "Betrag":
					return 22;
				case "Herkunft":
					return 23;
				case "Bearbeitet":
					return 24;
				case "Uebermittelt":
					return 25;
				case "Transferticket":
					return 26;
				case "Versandstatus":
					return 27;
				case "VersandstatusAmpel":
					return 28;
				case "Testmerker":
					return 29;
				case "NukoUser":
					return 30;
				case "ElsterInfo":
					return 31;
				case "Erstellungszeitpunkt":
					return 32;
				case "Festschreibestatus":
					return 33;
				case "Datenuebermittlungsart":
					return 34;
				case "VersionProgrammtabellen":
					return 35;
				default:
					return -1;
			} // end of switch
		}
	} // end of struct
	[System.Serializable]
	[GeneratedCode("Cockpit", "")]
	[IDataObjectImplementation(typeof (ITmVerwaltung))]
	[DbInfo(Alias = "TmVerwaltung")]
	public sealed class TmVerwaltung: MappedDataObjectBase, ITmVerwaltung, IBaseObject
	{
		public static IDataObjectsContext SpecificDataObjectsContext
		{
			get { return Telemodul.Common.Interface.TmMetaDataDataObjects2Workaround.DataObjectsContext; }

			private set { }
		}

		#region Object creation methods

		#region CreateMethods

		[DataObjectCreator]
		public static IDataObject Create(DataRow dataContainer, string typeName, IDataObjectsContext context)
		{
			return new TmVerwaltung(dataContainer, typeName, context ?? SpecificDataObjectsContext);
		}
		public static IDataObject Create(DataRow dataContainer, string typeName)
		{
			return new TmVerwaltung(dataContainer, typeName);
		}
		#endregion
		public static void RegisterCreators()
		{
			DataObjectFactory.RegisterCreator<TmVerwaltung>(new SingleCreator<IDataObject>(Create));
		}
		#endregion Object creation methods

		#region Creation methods

		#region ctor

		public TmVerwaltung()
			: this(true, SpecificDataObjectsContext)
		{
		}
		public TmVerwaltung(IDataObjectsContext context)
			: this(true, context ?? SpecificDataObjectsContext)
		{
			if (context != null)
				SpecificDataObjectsContext = context;
		}
		internal TmVerwaltung(bool createFromScratch, IDataObjectsContext context)
			: base("TmVerwaltung", context ?? SpecificDataObjectsContext, createFromScratch)
		{
			if (context != null)
				SpecificDataObjectsContext = context;
		}

		public TmVerwaltung(DataRow row): this(row, "TmVerwaltung", SpecificDataObjectsContext)
		{
		}

		public TmVerwaltung(DataRow row, string typeName): base(row, typeName, SpecificDataObjectsContext)
		{
		}

		public TmVerwaltung(DataRow row, string typeName, IDataObjectsContext context): base(row, typeName, context ?? SpecificDataObjectsContext)
		{
			if (context != null)
				SpecificDataObjectsContext = context;
		}
		#endregion


		#region serialize

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		internal TmVerwaltung(SerializationInfo info, StreamingContext context): base(info, context)
		{
		}
		#endregion serialize

		#endregion Creation methods

		#region properties

		public int MdtId
		{
			get { return (int)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.MdtId); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.MdtId, value); }
		}

		public int WJ
		{
			get { return (int)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.WJ); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.WJ, value); }
		}

		public int InsVersion
		{
			get { return (int)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.InsVersion); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.InsVersion, value); }
		}

		public int DelVersion
		{
			get { return (int)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.DelVersion); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.DelVersion, value); }
		}

		public int LfdNr
		{
			get { return (int)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.LfdNr); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.LfdNr, value); }
		}

		public int UebermittlungsZaehler
		{
			get { return (int)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.UebermittlungsZaehler); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.UebermittlungsZaehler, value); }
		}

		public string Dateiname
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Dateiname); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Dateiname, value); }
		}

		public string KundenInfo
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.KundenInfo); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.KundenInfo, value); }
		}

		public int? Berater
		{
			get { return (int?)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Berater); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Berater, value); }
		}

		public int? Mandant
		{
			get { return (int?)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Mandant); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Mandant, value); }
		}

		public string NameMandant
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.NameMandant); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.NameMandant, value); }
		}

		public int? Jahr
		{
			get { return (int?)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Jahr); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Jahr, value); }
		}

		public int AnmeldungsTyp
		{
			get { return (int)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.AnmeldungsTyp); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.AnmeldungsTyp, value); }
		}

		public byte? Berichtigungskennzeichen
		{
			get { return (byte?)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Berichtigungskennzeichen); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Berichtigungskennzeichen, value); }
		}

		public string Steuernummer
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Steuernummer); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Steuernummer, value); }
		}

		public string SteuernummerElster
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.SteuernummerElster); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.SteuernummerElster, value); }
		}

		public string EuLand
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.EuLand); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.EuLand, value); }
		}

		public string EuId
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.EuId); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.EuId, value); }
		}

		public DateTime Erstellung
		{
			get { return (DateTime)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Erstellung); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Erstellung, value); }
		}

		public int? ZeitraumMonat
		{
			get { return (int?)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.ZeitraumMonat); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.ZeitraumMonat, value); }
		}

		public int? ZeitraumJahr
		{
			get { return (int?)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.ZeitraumJahr); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.ZeitraumJahr, value); }
		}

		public string ZeitraumText
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.ZeitraumText); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.ZeitraumText, value); }
		}

		public decimal Betrag
		{
			get { return (decimal)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Betrag); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Betrag, value); }
		}

		public string Herkunft
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Herkunft); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Herkunft, value); }
		}

		public DateTime Bearbeitet
		{
			get { return (DateTime)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Bearbeitet); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Bearbeitet, value); }
		}

		public DateTime? Uebermittelt
		{
			get { return (DateTime?)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Uebermittelt); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Uebermittelt, value); }
		}

		public string Transferticket
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Transferticket); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Transferticket, value); }
		}

		public string Versandstatus
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Versandstatus); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Versandstatus, value); }
		}

		public int? VersandstatusAmpel
		{
			get { return (int?)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.VersandstatusAmpel); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.VersandstatusAmpel, value); }
		}

		public string Testmerker
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Testmerker); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Testmerker, value); }
		}

		public string NukoUser
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.NukoUser); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.NukoUser, value); }
		}

		public string ElsterInfo
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.ElsterInfo); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.ElsterInfo, value); }
		}

		public string Erstellungszeitpunkt
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Erstellungszeitpunkt); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Erstellungszeitpunkt, value); }
		}

		public char Festschreibestatus
		{
			get { return (char)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Festschreibestatus); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Festschreibestatus, value); }
		}

		public char? Datenuebermittlungsart
		{
			get { return (char?)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.Datenuebermittlungsart); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.Datenuebermittlungsart, value); }
		}

		public string VersionProgrammtabellen
		{
			get { return (string)GetPropertyValue(TmVerwaltungConstants.PropertiesInt.VersionProgrammtabellen); }
			set { SetPropertyValue(TmVerwaltungConstants.PropertiesInt.VersionProgrammtabellen, value); }
		}
		#endregion properties
		
		#region custom code of class

		#region implements

		ITmVerwaltung ITmVerwaltung.Clone ()
		{
			return (ITmVerwaltung)this.Clone();
		}
		ITmVerwaltung ITmVerwaltung.Copy ()
		{
			return (ITmVerwaltung)this.Copy();
		}
		bool ITmVerwaltung.Equals (ITmVerwaltung obj)
		{
			return this.Equals((object)obj);
		}
		#endregion implements
		#region object cloning

		/// <summary>
		/// Creates a new object and copies all properties.
		/// </summary>
		public override IDataObject Clone ()
		{
			TmVerwaltung newObject = new TmVerwaltung();

			newObject.InitClone();
			newObject.CopyAllProperties(this);
			return newObject;
		}
		/// <summary>
		/// Creates a new object and copies all properties and data properties.
		/// </summary>
		public override IDataObject Copy ()
		{
			TmVerwaltung newObject = new TmVerwaltung();

			newObject.InitClone();
			newObject.CopyAllProperties(this);
			newObject.CopyAllDataProperties(this);
			return newObject;
		}
		#endregion object cloning

		public override string NameFromIndex(int propertyIndex)
		{
			return TmVerwaltungConstants.NameFromIndex(propertyIndex);
		}
		public override int IndexFromName(string propertyName)
		{
			return TmVerwaltungConstants.IndexFromName(propertyName);
		}

		public override object[] ToArray() {
			return new object [] {
				MdtId,
				WJ,
				InsVersion,
				DelVersion,
				LfdNr,
				UebermittlungsZaehler,
				Dateiname,
				KundenInfo,
				Berater,
				Mandant,
				NameMandant,
				Jahr,
				AnmeldungsTyp,
				Berichtigungskennzeichen,
				Steuernummer,
				SteuernummerElster,
				EuLand,
				EuId,
				Erstellung,
				ZeitraumMonat,
				ZeitraumJahr,
				ZeitraumText,
				Betrag,
				Herkunft,
				Bearbeitet,
				Uebermittelt,
				Transferticket,
				Versandstatus,
				VersandstatusAmpel,
				Testmerker,
				NukoUser,
				ElsterInfo,
				Erstellungszeitpunkt,
				Festschreibestatus,
				Datenuebermittlungsart,
				VersionProgrammtabellen,
		};}


		#region IBaseObject
		StringCollection IBaseObject.GetPropertyNames ()
		{
		    return base.GetPropertyNames ();
		}
		object IBaseObject.this[int propertyIndex]
		{
		    get {
		        return base[propertyIndex];
		    }
		    set {
		        base[propertyIndex] = value;
		    }
		}
		#endregion IBaseObject
		#endregion custom code of class
	}
}
