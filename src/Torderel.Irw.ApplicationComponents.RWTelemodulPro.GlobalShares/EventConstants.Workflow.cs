using Torderel.Irw.Kernel;

namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares
{
    internal static class EventConstants
    {
        #region Events

        /// <summary>
        /// Button Zeigen gedrückt
        /// </summary>
        internal const string PreviewClicked = "http://Torderel.Irw.RWTelemodulPro.User.Preview";

        #endregion Events
    }
}
