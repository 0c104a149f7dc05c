using System.Drawing;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Sizes an edit window: default height and width, and a minimum size.
    /// </summary>
    public interface ISupportEditSize
    {
        /// <summary>
        /// Die Standardhöhe.
        /// </summary>
        int DefaultHeight { get; }

        /// <summary>
        /// Die Standardbreite.
        /// </summary>
        int DefaultWidth { get; }

        /// <summary>
        /// Die Mindestgröße.
        /// </summary>
        Size MinSize { get; }
    }
}
