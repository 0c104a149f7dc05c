namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using Torderel.Framework.Windows.Controls;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// The grid helper service of the application frame as the reports use it: the caption of
    /// copied lists and the printing of a grid list.
    /// </summary>
    public interface IGridHelper
    {
        /// <summary>
        /// The caption put above a list copied to the clipboard: product, client data of the
        /// context and the title of the evaluation.
        /// </summary>
        string GetClipboardCaptionKrwPro(IContext context, ISpecificEnvironmentService envService, string auswertungsTitle);

        /// <summary>
        /// Prints the grid as a list with the header and footer of the context.
        /// </summary>
        void PrintList(ExtendedGrid grid, IContext context, string title);
    }
}
