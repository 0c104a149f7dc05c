using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	/// Extended Descriptions for Property
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	public struct ValidHistoryConstants
	{
		public const string TypeName = "ValidHistory";

		public struct Properties
		{
			/// ValidFrom
			public const string ValidFrom = "ValidFrom";
			/// ValidTo
			public const string ValidTo = "ValidTo";
			/// Value
			public const string Value = "Value";
		}

		public enum PropertiesEnum
		{
			/// ValidFrom
			ValidFrom = 0,
			/// ValidTo
			ValidTo = 1,
			/// Value
			Value = 2
		}

		public struct PropertiesInt
		{
			public const int ValidFrom = 0;
			public const int ValidTo = 1;
			public const int Value = 2;
		}

		public static string NameFromIndex(int propertyIndex)
		{
			switch (propertyIndex)
			{
				case 0:
					return "ValidFrom";
				case 1:
					return "ValidTo";
				case 2:
					return "Value";
				default:
					return null;
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public static int IndexFromName(string propertyName)
		{
			switch (propertyName)
			{
				case "ValidFrom":
					return 0;
				case "ValidTo":
					return 1;
				case "Value":
					return 2;
				default:
					return -1;
			}
		}
	}
}
