using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The base of the framework's composed edit controls (a caption beside an inner control).
    /// </summary>
    public abstract class ExtendedControlBase : UserControl
    {
    }
}
