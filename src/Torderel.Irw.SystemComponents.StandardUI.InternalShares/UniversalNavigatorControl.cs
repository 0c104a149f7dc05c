namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	/// <summary>
	/// The controls the universal navigator can address. Values follow declaration order from 0, so
	/// inserting a member shifts the numbers of all members after it.
	/// </summary>
	public enum UniversalNavigatorControl
	{
		FirstButton,
		PreviousButton,
		NextButton,
		LastButton,
		XGridComboBox,

		// The names the navigator view and work item use for the parts above.
		First = FirstButton,
		Previous = PreviousButton,
		BackButton = PreviousButton,
		Next = NextButton,
		Last = LastButton,
		Combo = XGridComboBox,
		DisplayComboBox = XGridComboBox,
	}
}
