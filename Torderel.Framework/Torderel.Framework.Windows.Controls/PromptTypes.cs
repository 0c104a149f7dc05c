namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The kind of message a grid shows over its rows.
    /// </summary>
    public enum PromptTypes
    {
        /// <summary>The grid holds no data.</summary>
        NoData,

        /// <summary>The grid is working.</summary>
        Working
    }
}
