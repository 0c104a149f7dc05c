namespace Torderel.Irw.SystemComponents.AppFrame.Interface;

/// <summary>
/// Key under which the component that hands out integration tokens is registered in the type
/// catalog.
/// </summary>
public static class TypeCatalogConstants
{
    /// <summary>
    /// Schlüssel wird im TypeCatalog der Applikation diese Komponente dient zum abfragen
    /// von Integration-Tokens.
    /// </summary>
    public const string IrwTokenProvider = "Torderel.Irw.SystemComponents.AppFrame.IrwTokenProvider";
}
