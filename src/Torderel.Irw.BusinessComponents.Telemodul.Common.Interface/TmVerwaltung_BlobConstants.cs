namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
	using Torderel.Framework.Data.DataObjects;
	using System.CodeDom.Compiler;
	using Torderel.Irw.Kernel;
	using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;

	[GeneratedCode("Cockpit", "")]
	public struct TmVerwaltung_BlobConstants
	{
		public enum PropertiesEnum
		{
			MdtId = 0,
			WJ = 1,
			InsVersion = 2,
			DelVersion = 3,
			LfdNr = 4,
			UebermittlungsZaehler = 5,
			XmlBlob = 6,
			RtfBlob = 7,
			PdfBlob = 8,
		} // end of enum
		public struct Properties
		{
			public const string MdtId = "MdtId";
			public const string WJ = "WJ";
			public const string InsVersion = "InsVersion";
			public const string DelVersion = "DelVersion";
			public const string LfdNr = "LfdNr";
			public const string UebermittlungsZaehler = "UebermittlungsZaehler";
			public const string XmlBlob = "XmlBlob";
			public const string RtfBlob = "RtfBlob";
			public const string PdfBlob = "PdfBlob";
		} // end of struct
		public struct PropertiesInt
		{
			public const int MdtId = 0;
			public const int WJ = 1;
			public const int InsVersion = 2;
			public const int DelVersion = 3;
			public const int LfdNr = 4;
			public const int UebermittlungsZaehler = 5;
			public const int XmlBlob = 6;
			public const int RtfBlob = 7;
			public const int PdfBlob = 8;
		} // end of struct

		public const string TypeName = "TmVerwaltung_Blob";
		public static string NameFromIndex(int propertyIndex)
		{
			switch (((TmVerwaltung_BlobConstants.PropertiesEnum)propertyIndex))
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
				case PropertiesEnum.XmlBlob:
					return "XmlBlob";
				case PropertiesEnum.RtfBlob:
					return "RtfBlob";
				case PropertiesEnum.PdfBlob:
					return "PdfBlob";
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
				case "XmlBlob":
					return 6;
				case "RtfBlob":
					return 7;
				case "PdfBlob":
					return 8;
				default:
					return -1;
			} // end of switch
		}
	} // end of struct
}
