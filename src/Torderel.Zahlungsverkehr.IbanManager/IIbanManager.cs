namespace Torderel.Zahlungsverkehr.IbanManager
{
    /// <summary>
    /// The IBAN service of the payment plug-in ("Torderel.Zahlungsverkehr.IbanManager"), a product
    /// of its own: where it is not installed the service is missing and IBANs are not checked.
    /// </summary>
    public interface IIbanManager
    {
        /// <summary>The IBAN for a German bank code and account number, or null.</summary>
        string SuggestIban(string countryCode, string bankCode, string accountNumber);

        /// <summary>Checks an IBAN of any country.</summary>
        CheckStatus CheckIban(string iban, Mode mode, bool checkAccount);

        /// <summary>Checks a German IBAN, bank code and account number included.</summary>
        Status CheckIbanDe(string iban);
    }

    /// <summary>How thoroughly an IBAN is checked.</summary>
    public enum Mode
    {
        /// <summary>The account number is checked where the rules are known.</summary>
        KentoVersuch
    }

    /// <summary>Result of checking an IBAN of any country.</summary>
    public enum CheckStatus
    {
        /// <summary>The IBAN is valid.</summary>
        NoError,

        /// <summary>The account number was not checked.</summary>
        KontoPruefungNichtDurchgefuehrt,

        /// <summary>The rules of the country are not integrated yet.</summary>
        NochNichtIntegriert,

        /// <summary>The IBAN cannot be checked; every value is accepted.</summary>
        NichtErmittelbarAlleFaelleWerdenAkzeptiert,

        /// <summary>The country's rules changed; the prefix is to be used.</summary>
        LandAbDatumVeraltet_PrefixVerwenden
    }

    /// <summary>Result of checking a German IBAN.</summary>
    public enum Status
    {
        /// <summary>The IBAN is valid.</summary>
        Valid,

        /// <summary>The account is an old one.</summary>
        Warning_ALTKTO,

        /// <summary>Doubtful, but it can be processed.</summary>
        Warning_VerarbeitungMglich,

        /// <summary>The bank code is wrong.</summary>
        Error_CheckBLZ
    }
}
