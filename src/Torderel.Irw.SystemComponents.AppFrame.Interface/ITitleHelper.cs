namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Service with text information for window titles.
    /// </summary>
    public interface ITitleHelper
    {
    }
}
