using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls.ExtenderProviders
{
    /// <summary>
    ///     Marks controls: a mandatory control gets a tinted background, a note is shown as the control's tool tip.
    /// </summary>
    [ProvideProperty("Mandatory", typeof(Control))]
    [ProvideProperty("NoteText", typeof(Control))]
    public class MarkerProvider : Component, IExtenderProvider
    {
        private static readonly Color MandatoryBackColor = Color.FromArgb(255, 250, 205);
        private readonly Dictionary<Control, Color> originalBackColors = new Dictionary<Control, Color>();
        private readonly Dictionary<Control, string> notes = new Dictionary<Control, string>();
        private readonly ToolTip toolTip = new ToolTip();

        /// <summary>Gets whether the control is marked as mandatory.</summary>
        /// <param name="control">The control.</param>
        /// <returns>True when it is marked.</returns>
        public bool GetMandatory(Control control)
        {
            return this.originalBackColors.ContainsKey(control);
        }

        /// <summary>Marks the control as mandatory (tinted background) or removes the mark.</summary>
        /// <param name="control">The control.</param>
        /// <param name="mandatory">True to mark it.</param>
        public void SetMandatory(Control control, bool mandatory)
        {
            if (mandatory && !this.originalBackColors.ContainsKey(control))
            {
                this.originalBackColors[control] = control.BackColor;
                control.BackColor = MandatoryBackColor;
            }
            else if (!mandatory && this.originalBackColors.ContainsKey(control))
            {
                control.BackColor = this.originalBackColors[control];
                this.originalBackColors.Remove(control);
            }
        }

        /// <summary>Gets the note of the control.</summary>
        /// <param name="control">The control.</param>
        /// <returns>The note, or null.</returns>
        public string GetNoteText(Control control)
        {
            string note;
            return this.notes.TryGetValue(control, out note) ? note : null;
        }

        /// <summary>Sets the note shown as the control's tool tip.</summary>
        /// <param name="control">The control.</param>
        /// <param name="noteText">The note; null or empty removes it.</param>
        public void SetNoteText(Control control, string noteText)
        {
            if (string.IsNullOrEmpty(noteText))
            {
                this.notes.Remove(control);
            }
            else
            {
                this.notes[control] = noteText;
            }

            this.toolTip.SetToolTip(control, noteText);
        }

        /// <inheritdoc />
        bool IExtenderProvider.CanExtend(object extendee)
        {
            return extendee is Control && !(extendee is Form);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
