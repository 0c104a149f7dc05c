namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    /// <summary>
    /// Stands for the property navigator view where a smart part is registered by type: its full name is the smart part
    /// type key (<see cref="SmartPartConstants.PropertyNavigatorSmartPart"/>).
    /// </summary>
    public static class PropertyNavigatorSmartPart
    {
    }
}
