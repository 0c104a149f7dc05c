namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
	using Torderel.Framework.Data.DataObjects;
	using System.CodeDom.Compiler;
	using Torderel.Irw.Kernel;
	using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;

	[GeneratedCode("Cockpit", "")]
	public struct TmVerwaltung_PWConstants
	{
		public enum PropertiesEnum
		{
			InsVersion = 0,
			DelVersion = 1,
			LfdNr = 2,
			RijndaelManagedKey = 3,
			RijndaelManagedIV = 4,
		} // end of enum
		public struct Properties
		{
			public const string InsVersion = "InsVersion";
			public const string DelVersion = "DelVersion";
			public const string LfdNr = "LfdNr";
			public const string RijndaelManagedKey = "RijndaelManagedKey";
			public const string RijndaelManagedIV = "RijndaelManagedIV";
		} // end of struct
		public struct PropertiesInt
		{
			public const int InsVersion = 0;
			public const int DelVersion = 1;
			public const int LfdNr = 2;
			public const int RijndaelManagedKey = 3;
			public const int RijndaelManagedIV = 4;
		} // end of struct

		public const string TypeName = "TmVerwaltung_PW";
		public static string NameFromIndex(int propertyIndex)
		{
			switch (((TmVerwaltung_PWConstants.PropertiesEnum)propertyIndex))
			{
				case PropertiesEnum.InsVersion:
					return "InsVersion";
				case PropertiesEnum.DelVersion:
					return "DelVersion";
				case PropertiesEnum.LfdNr:
					return "LfdNr";
				case PropertiesEnum.RijndaelManagedKey:
					return "RijndaelManagedKey";
				case PropertiesEnum.RijndaelManagedIV:
					return "RijndaelManagedIV";
			} // end of switch
			return null;
		}
		public static int IndexFromName(string propertyName)
		{
			switch (propertyName)
			{
				case "InsVersion":
					return 0;
				case "DelVersion":
					return 1;
				case "LfdNr":
					return 2;
				case "RijndaelManagedKey":
					return 3;
				case "RijndaelManagedIV":
					return 4;
				default:
					return -1;
			} // end of switch
		}
	} // end of struct
}
