using System;
using Torderel.Framework;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.EventModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface {

    /// <summary>
    /// Event topic names. Subscribers and publishers must use these exact strings.
    /// </summary>
    public static class AppFrameEventConstants {

        /// <summary>
        /// Update UseCaseActions result in EnableUseCaseActions and DisableUseCaseActions event.
        /// </summary>
        [Obsolete("This event is obsolete, use ShellManager UpdateUseCaseActions-Method instead")]
        public const string RequestUpdateUseCaseActions = "topic://Torderel.Irw.SystemComponents.AppFrame.RequestUpdateUseCaseActions";

        /// <summary>
        /// Topic used to ask for a license check.
        /// </summary>
        public const string RequestLicenseCheck = "topic://Torderel.Irw.SystemComponents.AppFrame.RequestLicenseCheck";

        /// <summary>
        /// Notification if the ConsultantClientSettingsContext is beginning with the refreshing.
        /// </summary>
        public const string ConsultantClientSettingsContextRefreshing = "topic://Torderel.Irw.SystemComponents.AppFrame.ConsultantClientSettingsContextRefreshing";

        /// <summary>
        /// Notification if the ConsultantClientSettingsContext is refreshed.
        /// </summary>
        public const string ConsultantClientSettingsContextRefreshed = "topic://Torderel.Irw.SystemComponents.AppFrame.ConsultantClientSettingsContextRefreshed";
    }

}
