using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Asks the shell status bar to show or hide its wait symbol.
    /// </summary>
    public class WaitSymbolEventArgs : EventArgs
    {
        /// <summary>Shows or hides the wait symbol without a text.</summary>
        /// <param name="show">Whether the symbol is shown.</param>
        public WaitSymbolEventArgs(bool show)
            : this(show, string.Empty)
        {
        }

        /// <summary>Shows or hides the wait symbol with a text.</summary>
        /// <param name="show">Whether the symbol is shown.</param>
        /// <param name="text">Text beside the symbol.</param>
        public WaitSymbolEventArgs(bool show, string text)
        {
            this.Show = show;
            this.InfoText = text;
        }

        /// <summary>Whether the symbol is shown.</summary>
        public bool Show { get; private set; }

        /// <summary>Text beside the symbol.</summary>
        public string InfoText { get; private set; }
    }
}
