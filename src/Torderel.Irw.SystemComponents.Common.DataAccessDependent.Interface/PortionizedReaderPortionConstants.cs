using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	/// Extended Descriptions for Property
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	public struct PortionizedReaderPortionConstants
	{
		public const string TypeName = "PortionizedReaderPortion";

		public struct Properties
		{
			/// ValueFrom
			public const string ValueFrom = "ValueFrom";
			/// ValueTo
			public const string ValueTo = "ValueTo";
			/// CountRows
			public const string CountRows = "CountRows";
			/// Estimated
			public const string Estimated = "Estimated";
			/// Data
			public const string Data = "Data";
		}

		public enum PropertiesEnum
		{
			/// ValueFrom
			ValueFrom = 0,
			/// ValueTo
			ValueTo = 1,
			/// CountRows
			CountRows = 2,
			/// Estimated
			Estimated = 3,
			/// Data
			Data = 4
		}

		public struct PropertiesInt
		{
			public const int ValueFrom = 0;
			public const int ValueTo = 1;
			public const int CountRows = 2;
			public const int Estimated = 3;
			public const int Data = 4;
		}

		public static string NameFromIndex(int propertyIndex)
		{
			switch (propertyIndex)
			{
				case 0:
					return "ValueFrom";
				case 1:
					return "ValueTo";
				case 2:
					return "CountRows";
				case 3:
					return "Estimated";
				case 4:
					return "Data";
				default:
					return null;
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public static int IndexFromName(string propertyName)
		{
			switch (propertyName)
			{
				case "ValueFrom":
					return 0;
				case "ValueTo":
					return 1;
				case "CountRows":
					return 2;
				case "Estimated":
					return 3;
				case "Data":
					return 4;
				default:
					return -1;
			}
		}
	}
}
