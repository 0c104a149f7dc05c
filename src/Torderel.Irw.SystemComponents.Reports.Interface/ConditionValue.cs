namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Represents the Bedingungswert of the CheckConditions Op
	/// </summary>
	public enum ConditionValue
	{
		/// <summary>
		/// No condition value. The values rise from 0 to 6 and are not flags, so compare them,
		/// don't combine them.
		/// </summary>
		None = 0,
		Question = 1,
		Information = 2,
		Warning = 3,
		Exclamation = 4,
		Stop = 5,
		Hide = 6,
		/// <summary>
		/// The validation's name for Exclamation: the step between Warning and Stop.
		/// </summary>
		Error = Exclamation
	}
}
