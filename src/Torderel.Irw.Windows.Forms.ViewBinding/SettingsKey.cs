using System.Globalization;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// The key of a control's settings within an evaluation (a form or user control).
    /// </summary>
    public class SettingsKey
    {
        /// <summary>Gets or sets the name of the evaluation (the full type name of the parent).</summary>
        public string Auswertungsname { get; set; }

        /// <summary>Gets or sets the name of the control (its full type name).</summary>
        public string ControlName { get; set; }

        /// <summary>
        /// Gives the key as text: evaluation and control name, separated by a dot.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", this.Auswertungsname, this.ControlName);
        }
    }
}
