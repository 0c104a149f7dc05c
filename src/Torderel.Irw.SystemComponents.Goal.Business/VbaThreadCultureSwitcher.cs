namespace Torderel.Irw.SystemComponents.Goal.Business
{
    using System;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Runs the Excel automation calls of an export under the culture Excel's object model expects (en-US: numbers,
    /// dates and formulas in its own notation, whatever the user's culture), and gives the thread its culture back
    /// when disposed. The user's culture stays readable in <see cref="m_CurrentCulture"/>, as the texts of the
    /// exported grids are written in it.
    /// </summary>
    internal sealed class VbaThreadCultureSwitcher : IDisposable
    {
        /// <summary>
        /// The culture of the thread before the switch (the one the exported texts are formatted in).
        /// </summary>
        internal readonly CultureInfo m_CurrentCulture;

        private readonly Thread thread;
        private bool disposed;

        /// <summary>
        /// Switches the current thread to en-US.
        /// </summary>
        internal VbaThreadCultureSwitcher()
        {
            this.thread = Thread.CurrentThread;
            this.m_CurrentCulture = this.thread.CurrentCulture;
            this.thread.CurrentCulture = new CultureInfo("en-US");
        }

        /// <summary>
        /// Gives the thread its former culture back.
        /// </summary>
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.disposed = true;
                this.thread.CurrentCulture = this.m_CurrentCulture;
            }
        }
    }
}
