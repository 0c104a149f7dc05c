namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV
{
    /// <summary>
    /// Datenimplementierung einer Variablen
    /// </summary>
    public class Variable : IVariable
    {
        /// <summary>
        /// Name, der in der Ansicht angezeigt werden soll.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Name, der an den RendererNode durchgereicht werden soll.
        /// Nähere Infos dazu im RenererNode.
        /// </summary>
        public string TextConstant { get; set; }

        /// <summary>
        /// ToolTip, der für die Variable angezeigt werden soll.
        /// </summary>
        public string ToolTip { get; set; }
    }
}
