namespace Torderel.Irw.SystemComponents.AppFrame.Interface;


/// <summary>
/// Topic for the event bus; subscribers match on the exact string.
/// </summary>
public static class ProgrammEinstellungenEventConstants
{
    /// <summary>
    /// Is published when someone did changes, and the changes are accepted.
    /// </summary>
    public const string ProgrammEinstellungenChanged = "topic://Torderel.Irw.SystemComponents.AppFrame.ProgrammEinstellungenChanged";
}
