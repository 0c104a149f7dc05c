namespace Torderel.Irw.SystemComponents.AppFrame.Interface;


/// <summary>
/// Values are not in order. The detail values combine bit 2, the value of Invalid, with their own
/// bit: 6 = 2|4, 10 = 2|8, 0x12 = 2|0x10, 0x22 = 2|0x20.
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
}
