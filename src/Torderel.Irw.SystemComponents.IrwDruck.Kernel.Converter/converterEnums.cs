using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    /// <summary>
    /// Ermoeglicht das erstellen eines Tablix aus der Type angebenden xml
    /// </summary>
    public enum ReportFormat
    {
        /// <summary>
        /// ImageLayout embeds the document as a picture; EditLayout produces editable report items.
        /// </summary>
        ImageLayout,
        EditLayout
    }

    /// <summary>
    /// Spezifiziert die Tablix-Position
    /// </summary>
    public enum TablixType
    {
        Left,
        Middle,
        Right
    }

    /// <summary>
    /// Spezifiziert das Ausgabeformat der als Bild dargestellten RTF-Datei
    /// </summary>
    public enum GraphicFormat
    {
        /// <summary>
        /// Lower-case member names; persisted or parsed names depend on this exact spelling.
        /// </summary>
        jpeg,
        png,
        emf,
        Gif
    }
}
