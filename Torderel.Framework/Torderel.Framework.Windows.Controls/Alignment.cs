namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The alignment of a caption, text or image inside a grid cell or header.
    /// </summary>
    public enum Alignment
    {
        /// <summary>Left.</summary>
        Left,
        /// <summary>Center.</summary>
        Center,
        /// <summary>Right.</summary>
        Right,
        /// <summary>TopRight.</summary>
        TopRight,
        /// <summary>MiddleLeft.</summary>
        MiddleLeft,
        /// <summary>MiddleCenter.</summary>
        MiddleCenter,
        /// <summary>MiddleRight.</summary>
        MiddleRight
    }
}
