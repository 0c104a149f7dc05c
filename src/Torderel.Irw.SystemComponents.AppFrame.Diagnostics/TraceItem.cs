using System;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Trace item model.
    /// </summary>
    public class TraceItem : System.EventArgs
    {
        #region Members

        /// <summary>
        /// Fields start as empty strings rather than null, so an item made with the default
        /// constructor can be shown or compared without null checks.
        /// </summary>
        private string category = string.Empty;
        /// <summary>
        /// "Unknown" is the level an item keeps when no level is supplied, as with the default and
        /// message-only constructors.
        /// </summary>
        private string level = "Unknown";
        private string message = string.Empty;
        private string timeStamp = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TraceItem()
        {}

        /// <summary>
        /// Constructor with parameters.
        /// </summary>
        /// <param name="timeStamp">Timestamp when the trace item occured.</param>
        /// <param name="level">Trace level of the trace item(Error, warning, info).</param>
        /// <param name="category">Trace category.</param>
        /// <param name="message">Message.</param>
        public TraceItem(string timeStamp, string level, string category, string message)
        {
            // Values are stored as given with no null check, so passing null here replaces the
            // non-null defaults.
            this.timeStamp = timeStamp;
            this.level = level;
            this.category = category;
            this.message = message;
        }

        /// <summary>
        /// Constructor with parameters.
        /// </summary>
        /// <param name="message">Message.</param>
        public TraceItem(string message)
        {
            // Only the message is set; time stamp and category stay empty and the level stays
            // "Unknown".
            this.message = message;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets/Sets the level(Error, Warning, Information) of the trace item.
        /// </summary>
        public string Level
        {
            // The setter accepts any string, so the level is not limited to Error, Warning or
            // Information.
            get { return this.level; }
            set { this.level = value; }
        }

        /// <summary>
        /// Gets/Sets the category of the trace item.
        /// </summary>
        public string Category
        {
            get { return category; }
            set { this.category = value; }
        }

        /// <summary>
        /// Gets/Sets the message of the trace item.
        /// </summary>
        public string Message
        {
            get { return message; }
            set { this.message = value; }
        }

        /// <summary>
        /// Gets/Sets the timestamp of the trace item.
        /// </summary>
        public string TimeStamp
        {
            // The time stamp is kept as text, so sorting or filtering by time compares strings
            // rather than dates.
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        /// <summary>
        /// Gets/Sets the Id of the process that writes the trace item.
        /// </summary>
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets/Sets the name of the process that writes the trace item.
        /// </summary>
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets/Sets the Id of the thread that writes the trace item.
        /// </summary>
        public string ThreadId { get; set; }

        /// <summary>
        /// Gets/Sets the name of the thread that writes the trace item.
        /// </summary>
        public string ThreadName { get; set; }

        /// <summary>
        /// Gets/Sets the name of the class that writes the trace item.
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Gets/Sets the name of the method that writes the trace item.
        /// </summary>
        public string MethodName { get; set; }

        #endregion
    }
}
