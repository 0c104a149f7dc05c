/*
 * A clickable wizard step entry. It is an auto-sized label placed to the right of a small square
 * marker, and the marker shows only while the step is selected. Hovering underlines the text, and
 * leaving restores regular or bold style depending on the selection state. A click passes the
 * control itself to the delegate given at construction. SetSelection switches between bold
 * link-coloured text with a visible marker and regular control-text colour with a hidden marker,
 * and it records the state that the mouse-leave handler reads.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation.Wizard
{
   using System;
   using System.ComponentModel;
   using System.Drawing;
   using System.Drawing.Drawing2D;
   using System.Windows.Forms;

   internal sealed class StepLabel : UserControl
   {
      /// <summary>
      /// Public so the owning container can set the text and width and enable or disable the label
      /// directly.
      /// </summary>
      public Label Innerlabel;

      /// <summary>
      /// Invoked with this control on every click of the inner label; cleared on dispose.
      /// </summary>
      public StepContainer.StepSelectedDelegate StepSelectedDelegate;
      private PictureBox picbox;
      /// <summary>
      /// Colour of the marker and of the selected text; setting LinkColor also repaints the marker
      /// at once.
      /// </summary>
      private Color linkColor;
      private IContainer components;

      public Color LinkColor
      {
         get { return linkColor; }
         set { linkColor = value; picbox.BackColor = linkColor; }
      }

      /// <summary>
      /// Constructor to create a new Wizard Step
      /// </summary>
      /// <param name="stepSelectedDelegate"></param>
      /// <param name="ordinalNumber"></param>
      public StepLabel(StepContainer.StepSelectedDelegate stepSelectedDelegate, int ordinalNumber)
      {
         // set the default color
         linkColor = Color.FromArgb(0, 128, 0);

         Innerlabel = new Label();
         // A left offset of 15 leaves room for the 9-pixel marker placed at x=2.
         Innerlabel.Left = 15;
         Innerlabel.Top = 0;
         Innerlabel.Parent = this;
         Innerlabel.AutoSize = true;
         Innerlabel.Width = this.Width;
         Innerlabel.Show();
         this.Controls.Add(Innerlabel);

         picbox = new PictureBox();
         // The marker stays hidden until SetSelection(true) is called.
         picbox.Visible = false;
         picbox.Left = 2;
         picbox.Top = 2;
         picbox.Height = 9;
         picbox.Width = 9;
         picbox.BorderStyle = BorderStyle.None;
         picbox.BackColor = linkColor;
         picbox.Show();

         this.Controls.Add(picbox);

         StepSelectedDelegate = stepSelectedDelegate;

         OrdinalNumber = ordinalNumber;

         active = false;
         // The control's height follows the auto-sized label, so a container that stacks steps by
         // height spaces them by their text height.
         this.Height = Innerlabel.Size.Height;

         Innerlabel.MouseEnter += new EventHandler(StepLabelMouseEnter);
         Innerlabel.MouseLeave += new EventHandler(StepLabelMouseLeave);
         Innerlabel.MouseClick += new MouseEventHandler(StepLabelMouseClick);
      }

      /// <summary>
      /// Position of this step among its siblings, used to find a step by number and to track the
      /// current one.
      /// </summary>
      public int OrdinalNumber { get; set; }

      protected override void Dispose(bool disposing)
      {
         // The IsDisposed check keeps a second Dispose call from touching the label and marker
         // after they have been set to null.
         if (disposing && !IsDisposed)
         {
            // Remove registered event handlers
            Tag = null;
            Innerlabel.MouseEnter -= StepLabelMouseEnter;
            Innerlabel.MouseLeave -= StepLabelMouseLeave;
            Innerlabel.MouseClick -= StepLabelMouseClick;

            Innerlabel.Dispose();
            Innerlabel = null;

            StepSelectedDelegate = null;

            picbox.Dispose();
            picbox = null;
         }

         if (disposing && (components != null))
         {
            components.Dispose();
         }

         base.Dispose(disposing);
      }

      private void StepLabelMouseClick(object sender, MouseEventArgs e)
      {
         StepSelectedDelegate(this);
      }

      /// <summary>
      /// Set by SetSelection; mouse leave reads it to restore bold or regular text.
      /// </summary>
      private bool active;

      private void StepLabelMouseLeave(object sender, EventArgs e)
      {
         Font newfont;
         if (!active)
         {
            // Building from a fixed style drops the underline added on mouse enter.
            newfont = new Font(Innerlabel.Font, FontStyle.Regular);
         }
         else
         {
            newfont = new Font(Innerlabel.Font, FontStyle.Bold);
         }

         Innerlabel.Font = newfont;
      }

      private void StepLabelMouseEnter(object sender, EventArgs e)
      {
         // Adds underline to the current style, so a selected bold label becomes bold and
         // underlined.
         Font newfont = new Font(Innerlabel.Font, Innerlabel.Font.Style | FontStyle.Underline);

         Innerlabel.Font = newfont;
      }

      public void SetSelection(bool selection)
      {
         Font newfont;
         if (selection)
         {
            active = true;
            newfont = new Font(Innerlabel.Font, FontStyle.Bold);
            Innerlabel.Font = newfont;
            Innerlabel.ForeColor = linkColor;
            picbox.Visible = true;
         }
         else
         {
            active = false;
            newfont = new Font(Innerlabel.Font, FontStyle.Regular);
            Innerlabel.Font = newfont;
            Innerlabel.ForeColor = Color.FromKnownColor(KnownColor.ControlText);
            picbox.Visible = false;
         }
      }

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      }
   }
}
