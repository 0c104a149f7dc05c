/*
 * A radio button that also raises DoubleClick and can take clicks from a linked picture box and
 * label. The constructor turns on the standard click and double-click styles so the control
 * reports double clicks. Each assigned control's Click checks this button and moves focus to it,
 * and its DoubleClick is forwarded as this button's own DoubleClick. The assignment setters and
 * Dispose detach handlers from the previous control, so only the current one drives the button.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    public sealed class DblClickRadioButton : RadioButton
    {

        public DblClickRadioButton()
            : base()
        {
            // DoubleClick is raised only when both styles are set, since StandardDoubleClick has
            // no effect without StandardClick.
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
        }

        protected override bool ShowFocusCues
        {
            get
            {
                // Returning true draws the focus rectangle whenever the button has focus, even
                // where the system would hide focus cues until the keyboard is used.
                return true;
            }
        }

        PictureBox assignedPictureBox = null;
        public PictureBox AssignedPictureBox
        {
            get { return assignedPictureBox; }
            set
            {
                // Detaching from the old control first stops a replaced picture box from still
                // checking this button; assigning the same control again unsubscribes and then
                // resubscribes it, so its handlers are attached once, not twice.
                if (assignedPictureBox != null)
                {
                    assignedPictureBox.Click -= AssignedControlClick;
                    assignedPictureBox.DoubleClick -= AssignedControlDoubleClick;
                }

                assignedPictureBox = value;

                if (assignedPictureBox != null)
                {
                    assignedPictureBox.Click += AssignedControlClick;
                    assignedPictureBox.DoubleClick += AssignedControlDoubleClick;
                }
            }
        }

        Label assignedLabel = null;
        public Label AssignedLabel
        {
            get { return assignedLabel; }
            set
            {
                if (assignedLabel != null)
                {
                    assignedLabel.Click -= AssignedControlClick;
                    assignedLabel.DoubleClick -= AssignedControlDoubleClick;
                }

                assignedLabel = value;

                if (assignedLabel != null)
                {
                    assignedLabel.Click += AssignedControlClick;
                    assignedLabel.DoubleClick += AssignedControlDoubleClick;
                }
            }
        }

        private void AssignedControlClick(object sender, System.EventArgs e)
        {
            this.Checked = true;
            // The button is checked either way, but focus is moved only when the control can take
            // it, for example when it is visible and enabled.
            if (this.CanFocus)
            {
                this.Focus();
            }
        }

        private void AssignedControlDoubleClick(object sender, System.EventArgs e)
        {
            // The picture box or label's event args are passed on unchanged, and handlers of this
            // button's DoubleClick see this button as sender.
            OnDoubleClick(e);
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are removed only on an explicit dispose that has not already run; the
            // references are cleared so this button no longer holds the assigned controls.
            if (disposing && !this.IsDisposed)
            {
                if (assignedPictureBox != null)
                {
                    assignedPictureBox.Click -= AssignedControlClick;
                    assignedPictureBox.DoubleClick -= AssignedControlDoubleClick;
                    assignedPictureBox = null;
                }

                if (assignedLabel != null)
                {
                    assignedLabel.Click -= AssignedControlClick;
                    assignedLabel.DoubleClick -= AssignedControlDoubleClick;
                    assignedLabel = null;
                }
            }

            base.Dispose(disposing);
        }

    }
}
