using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Measures how long parts of the program take and reports the times (in a file or a box),
    /// when switched on.
    /// </summary>
    public interface IStopWatchManager
    {
        /// <summary>Whether the times are measured at all.</summary>
        bool Enabled { get; }

        /// <summary>Takes the current time (and shows it when asked).</summary>
        DateTime CaptureTime(bool showMessage);

        /// <summary>Shows the time elapsed since the captured time.</summary>
        void DisplayElapsedTime(DateTime capturedTime, string infoString);

        /// <summary>Writes the time elapsed since the captured time into the log file.</summary>
        void WriteElapsedTimeToFile(DateTime capturedTime, string infoString);
    }
}
