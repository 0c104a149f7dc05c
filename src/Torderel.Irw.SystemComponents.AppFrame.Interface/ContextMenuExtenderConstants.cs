namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Definition der Context-Menu-Extender-Konstanten.
    /// </summary>
    public sealed class ContextMenuExtenderConstants
    {
        /// <summary>
        /// Konstante, um einen ersten Extender-Eintrag bei individuellen Editieraktionen vorzusehen.
        /// </summary>
        public const string FirstExtenderPointIndividual = "Torderel.Irw.Common.FirstEditExtenderPointIndividual";

        /// <summary>
        /// Konstante, um einen zweiten Extender-Eintrag bei individuellen Editieraktionen vorzusehen.
        /// </summary>
        public const string SecondExtenderPointIndividual = "Torderel.Irw.Common.SecondEditExtenderPointIndividual";

        /// <summary>
        /// Private Constructor to prevent Instance.
        /// </summary>
        private ContextMenuExtenderConstants()
        {
        }
    }
}
