using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.PresentationModel
{
    /// <summary>
    /// A smart part that is a window.
    /// </summary>
    public interface IWindow : ISmartPart
    {
    }
}
