/*
 * Three resource keys for numbered dropdown button drops. They differ from the
 * DropDownButtonDrop*ResourceDataKey values in StateConstants, which sit under the wizard prefix.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	public static class ResourceConstants
	{
		public const string DropDownButtonButtonDrop1 = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DropdownButtonButtonDrop1";
		public const string DropDownButtonButtonDrop2 = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DropdownButtonButtonDrop2";
		public const string DropDownButtonButtonDrop3 = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DropdownButtonButtonDrop3";
	}
}
