namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.Controls
{
    /// <summary>
    /// Die Papierformate in der Reihenfolge der Einträge der Papier-Auswahl der Seiteneinstellungen.
    ///
    /// The paper sizes, in the order of the items of the page setup's paper combo box.
    /// </summary>
    internal enum Papierformat
    {
        Anzeige_A5 = 0,
        Anzeige_A4 = 1,
        Anzeige_A3 = 2
    }
}
