using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Suggests and checks IBANs through the payment plug-in, where it is installed.
    /// </summary>
    public interface IExtendedIbanManager
    {
        /// <summary>Loads the payment plug-in into the work item.</summary>
        void Init(WorkItem workItem);

        /// <summary>The IBAN for the bank code and account number, or null.</summary>
        string SuggestIban(string countryCode, string bankCode, string accountNumber);

        /// <summary>How valid the IBAN is (<see cref="IbanValidity.NoPlugIn"/> without the plug-in).</summary>
        IbanValidity ValidateIban(string iban);
    }
}
