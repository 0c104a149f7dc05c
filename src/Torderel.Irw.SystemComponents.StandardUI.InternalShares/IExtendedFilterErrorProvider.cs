/*
 * Describes a filter control's error provider: events for switching it on and off, a validation
 * call that returns a bool, focus, and a switch that disables it.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;

    public interface IExtendedFilterErrorProvider
    {
        event EventHandler<EventArgs> ErrorProviderOn;

        event EventHandler<EventArgs> ErrorProviderOff;

        bool ValidateErrorProvider();

        void SetFocus();

        void DisableErrorProvider(bool disable);
    }
}
