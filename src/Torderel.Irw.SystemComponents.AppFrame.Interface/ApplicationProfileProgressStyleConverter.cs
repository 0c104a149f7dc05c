using System;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Turns the progress style text of an application profile into <see cref="ApplicationProfileProgressStyle"/>.
    /// </summary>
    public static class ApplicationProfileProgressStyleConverter
    {
        /// <summary>
        /// The style named by <paramref name="progressStyle"/> (case-insensitive); an empty or unknown
        /// text gives <see cref="ApplicationProfileProgressStyle.None"/>.
        /// </summary>
        public static ApplicationProfileProgressStyle Convert(string progressStyle)
        {
            ApplicationProfileProgressStyle result;
            return Enum.TryParse(progressStyle, true, out result) && Enum.IsDefined(typeof(ApplicationProfileProgressStyle), result)
                ? result
                : ApplicationProfileProgressStyle.None;
        }
    }
}
