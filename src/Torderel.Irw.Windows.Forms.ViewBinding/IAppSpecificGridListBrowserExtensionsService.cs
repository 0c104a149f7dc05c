using Torderel.Irw.Kernel;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// A service of the application that adds its own information to the printed lists of the grids.
    /// </summary>
    public interface IAppSpecificGridListBrowserExtensionsService
    {
        /// <summary>
        /// Gets the text printed in the header of a list, after the list's own title.
        /// </summary>
        /// <param name="context">The context of the work item that prints.</param>
        /// <returns>The text.</returns>
        string GetPrintListHeaderAdditionalInfo(Context context);
    }
}
