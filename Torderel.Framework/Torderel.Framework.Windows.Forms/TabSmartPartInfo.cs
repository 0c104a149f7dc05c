using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// How a tab workspace shows a smart part: the page's caption is the title.
    /// </summary>
    public class TabSmartPartInfo : SmartPartInfo
    {
    }
}
