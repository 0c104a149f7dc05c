/*
 * Wraps a form control in a design overlay. The parent form itself gets an auto-sized picture at
 * its location. Any other control gets a bordered TransparentControl labelled with its name,
 * placed on the parent and sized like the control. Handlers keep the overlay in step with the
 * original's size, visibility, location and parent. A click on the overlay asks the designer form
 * to select the original and bring the designer forward. Reset restores the saved Enabled value,
 * removes and disposes the overlay, and detaches every handler.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    // Elements to design
    internal sealed class RuntimeDesignControlElement
    {
        private readonly Control originalControl;
        private readonly Control parent;
        private readonly Control runtimeDesignControl;
        private readonly IRuntimeDesignerForm runtimeDesignerForm;
        /// <summary>
        /// Captured in the constructor and written back by Reset.
        /// </summary>
        private readonly bool originalEnabled = true;

        public RuntimeDesignControlElement(Control parent, Control control, IRuntimeDesignerForm runtimeDesignerForm)
        {
            Guard.ArgumentNotNull(parent, "parent");
            Guard.ArgumentNotNull(control, "control");
            Guard.ArgumentNotNull(runtimeDesignerForm, "runtimeDesignerForm");

            // Read before the try block so the catch can use the name as the key of the exception
            // data entry.
            string controlName = control.Name;

            try
            {
                this.parent = parent;
                this.runtimeDesignerForm = runtimeDesignerForm;
                this.originalControl = control;
                this.originalEnabled = control.Enabled;

                // The parent form gets a picture marker instead of a transparent overlay. Unlike
                // the overlay, this code does not give it a parent.
                if (this.originalControl.Equals(this.parent))
                {
                    PictureBox pictureBox = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Image = Properties.Resources.Auswertungen, Location = this.originalControl.Location};
                    this.runtimeDesignControl = pictureBox;
                }
                else
                {
                    // Fallback label used when the control's Name is null or empty.
                    string text = "NoName";
                    if (!String.IsNullOrEmpty(this.originalControl.Name))
                    {
                        text = this.originalControl.Name;
                    }

                    TransparentControl control2 = new TransparentControl(true, text) { Location = this.originalControl.Location, Size = this.originalControl.Size };

                    this.originalControl.SizeChanged += this.OriginalControlSizeChanged;
                    this.originalControl.VisibleChanged += this.OriginalControlVisibleChanged;

                    // Making the overlay a child of the parent means its Location is in the
                    // parent's client coordinates, which is what CalcPos computes.
                    control2.Parent = this.parent;
                    control2.BorderStyle = BorderStyle.Fixed3D;
                    control2.Enabled = true;
                    control2.Show();
                    this.runtimeDesignControl = control2;
                }
                // Must run after runtimeDesignControl is assigned, because CalcPos reads and moves
                // it.
                this.CalcPos(this.originalControl);

                // alle Elemente die gezeichnet werden brauchen ein click event
                this.runtimeDesignControl.Click += this.RuntimeDesignControlClick;

                // Location and parent changes are followed for every control, including the parent
                // itself. Reset detaches these handlers.
                control.ParentChanged += this.ControlParentChanged;
                control.LocationChanged += this.ControlLocationChanged;
            }
            catch (Exception ex)
            {
                Trace.Fail(System.Windows.Forms.Application.ProductName, ex.ToString());

                FrameworkException wrappedException = new FrameworkException(ex.Message, ex);
                // The control name maps to the control's full type name, so the wrapped error
                // shows which control failed.
                wrappedException.Data.Add(controlName, control.GetType().FullName);
                throw wrappedException;
            }
        }

        // runtime designer control
        public Control RuntimeDesignControl
        {
            [DebuggerStepThrough] get { return this.runtimeDesignControl; }
        }

        // Original Control
        public Control OriginalControl
        {
            [DebuggerStepThrough] get { return this.originalControl; }
        }

        // Runtime Designer Elements wieder zuruecksetzen
        public void Reset()
        {
            this.originalControl.Enabled = this.originalEnabled;

            if (this.runtimeDesignControl != null)
            {
                this.runtimeDesignControl.Click -= this.RuntimeDesignControlClick;

                this.runtimeDesignControl.Parent.Controls.Remove(this.runtimeDesignControl);
                this.runtimeDesignControl.Dispose();
            }

            //unbind events
            this.originalControl.SizeChanged -= this.OriginalControlSizeChanged;
            this.originalControl.VisibleChanged -= this.OriginalControlVisibleChanged;
            this.originalControl.ParentChanged -= this.ControlParentChanged;
            this.originalControl.LocationChanged -= this.ControlLocationChanged;
        }

        private void OriginalControlVisibleChanged(object sender, EventArgs e)
        {
            this.runtimeDesignControl.Visible = this.originalControl.Visible;
        }

        private void OriginalControlSizeChanged(object sender, EventArgs e)
        {
            this.runtimeDesignControl.Size = this.originalControl.Size;
        }

        private void CalcPos(Control control)
        {
            // Location is relative to the control's own parent, so it is mapped to screen space
            // through that parent and back into this.parent's client space. For example, a control
            // at (10, 20) inside a panel whose client area starts at (100, 50) in the form's
            // client area ends at (110, 70).
            Point pos = control.Parent != null
                         ? control.Parent.PointToScreen(control.Location)
                         : control.PointToScreen(control.Location);
            pos = this.parent.PointToClient(pos);
            // The overlay for the parent form itself is pinned to the origin.
            if (this.parent == control)
            {
                pos.X = 0;
                pos.Y = 0;
            }
            else if (this.runtimeDesignControl.Location == new Point(0, 0))
            {
                pos.X = pos.X + 16;
                this.runtimeDesignControl.Size = new Size(this.runtimeDesignControl.Width - 16,
                                                   this.runtimeDesignControl.Height);
            }
            this.runtimeDesignControl.Location = pos;
        }


        private void ControlLocationChanged(object sender, EventArgs e)
        {
            // The handler is attached only to the original control, so sender is that control.
            this.CalcPos(sender as Control);
        }

        private void ControlParentChanged(object sender, EventArgs e)
        {
            // Skips repositioning while the control is detached from any parent.
            if (this.originalControl != null && this.originalControl.Parent != null)
            {
                this.CalcPos(this.originalControl);
            }
        }

        private void RuntimeDesignControlClick(object sender, EventArgs e)
        {
            try
            {
                // Selection happens before activation, so the designer shows the chosen control
                // when it comes forward.
                this.runtimeDesignerForm.SelectControl(this.originalControl);

                // fenster muss immer nach vorne geholt werden, beim Start nicht, da wird die ganze Form angezeigt
                if (!this.runtimeDesignerForm.IsClosed)
                    this.runtimeDesignerForm.Activate();
            }
            catch (Exception f)
            {
                // The message is built with the invariant culture from a resource format and the
                // control's name.
                throw new FrameworkException(String.Format(CultureInfo.InvariantCulture, Properties.Resources.RuntimeDesigner_ClickError, this.OriginalControl.Name),f.InnerException);
            }
        }
    }
}
