namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV
{
    /// <summary>
    /// Repräsentiert eine Variable.
    /// </summary>
    public interface IVariable
    {
        /// <summary>
        /// Gibt den eindeutigen Namen der Textbausteins/Variable zurück.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gibt den Inhalt der Variable als Text wieder.
        /// </summary>
        string TextConstant { get; set; }

        /// <summary>
        /// Anzuzeigender Informationstext.
        /// </summary>
        string ToolTip { get; set; }
    }
}
