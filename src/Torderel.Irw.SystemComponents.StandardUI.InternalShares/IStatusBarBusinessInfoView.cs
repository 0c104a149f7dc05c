/*
 * Describes a status-bar view with settable business info text, visibility and a ResizeMe call.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	public interface IStatusBarBusinessInfoView
	{
		string BusinessInfo
		{
			get;
			set;
		}

		bool Visible
		{
			get;
			set;
		}

		void ResizeMe();
	}
}
