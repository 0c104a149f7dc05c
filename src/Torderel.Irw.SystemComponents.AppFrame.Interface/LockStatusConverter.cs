using System;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Static class to convert strings into a action LockStatus.
    /// Category: Operator
    /// </summary>
    public static class LockStatusConverter
    {
        #region Public statics
        /// <summary>
        /// Convert.
        /// </summary>
        /// <param name="lockStatus">Der als String übergebene Status.</param>
        /// <returns>Der als Enum übergebene Status <see cref="LockStatus"/>.</returns>
        public static LockStatus Convert(string lockStatus)
        {
            // entsprechende Enumwerte holen
            if (lockStatus == LockStatus.Executable.ToString())
            {
                return LockStatus.Executable;
            }
            else if (lockStatus == LockStatus.Invisible.ToString())
            {
                return LockStatus.Invisible;
            }
            else if (lockStatus == LockStatus.Default.ToString())
            {
                return LockStatus.Default;
            }
            else
            {
                // Disabled is the fallback, so unrecognised input greys the action out instead of
                // hiding it or leaving it executable.
                return LockStatus.Disabled;
            }
        }
        #endregion
    }
}
