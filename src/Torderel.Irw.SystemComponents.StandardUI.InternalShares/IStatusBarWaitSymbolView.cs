/*
 * Describes a status-bar view with an info text and a wait symbol whose visibility and
 * WaitSymbolStyle can be set.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	using Torderel.Irw.Kernel;

    public interface IStatusBarWaitSymbolView
	{
		string InfoText
		{
			get;
			set;
		}

		bool WaitSymbolVisible
		{
			get;
			set;
		}

		WaitSymbolStyle WaitSymbolStyle
		{
			get;
			set;
		}
	}
}
