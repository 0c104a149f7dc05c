namespace Torderel.Irw.SystemComponents.AppFrame.Interface;


/// <summary>
/// Values are not in order. The detail values combine bit 2, the value of Invalid, with their own
/// bit: 6 = 2|4, 10 = 2|8, 0x12 = 2|0x10, 0x22 = 2|0x20.
/// The results of the payment plug-in's check (ExtendedIbanManager) follow the same scheme: Ok is
/// Valid and Fail is Invalid; the results that still accept the IBAN combine bit 1, the value of
/// Valid, with their own bit; NoPlugIn, when no check could be made, carries neither.
/// </summary>
public enum IbanValidity
{
    Invalid = 2,
    Unknown = 0,
    Valid = 1,
    IbanToShort = 6,
    IbanToLong = 10,
    WrongChecksum = 0x12,
    UnknownCountryCode = 0x22,

    /// <summary>The plug-in found the IBAN valid.</summary>
    Ok = Valid,

    /// <summary>The plug-in found the IBAN (or its bank code) wrong.</summary>
    Fail = Invalid,

    /// <summary>The payment plug-in is not installed, so the IBAN was not checked.</summary>
    NoPlugIn = 0x40,

    /// <summary>Accepted with a warning: the check was not made in full or ended with a status the plug-in does not name.</summary>
    Warning = 0x81,

    /// <summary>Accepted with a warning: the German account is an old account (Warning_ALTKTO).</summary>
    OldAccount = 0x101,

    /// <summary>Accepted with a warning: processing is possible (Warning_VerarbeitungMglich).</summary>
    ValsesWarning = 0x201,

    /// <summary>Accepted: the bank could not be determined, and in that case every IBAN is accepted.</summary>
    FailoverOk = 0x401,
}
