/*
 * Describes a status-bar view that exposes a settable IPresentation through its Presentation
 * property.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using Framework.PresentationModel;

    public interface IStatusBarCurrencyView
	{
		IPresentation Presentation
		{
			get;
			set;
		}
    }
}
