/*
 * Holds one event topic string named for preview clicks.
 */
namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares
{
    internal static class EventConstants
    {
        internal const string PreviewClicked = "http://Torderel.Irw.RWTelemodulPro.User.Preview";
    }
}
