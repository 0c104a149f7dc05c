using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
   /// <summary>
   /// Toolstrip renderer that uses the green color table and draws a dark line under the bottom
   /// edge of the strip.
   /// </summary>
   public class TorderelToolStripProfessionalRenderer : ToolStripProfessionalRenderer
   {
      public TorderelToolStripProfessionalRenderer()
         : base(new TorderelToolStripColorTable())
      {

      }

      protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
      {
         base.OnRenderToolStripBorder(e);

         RectangleF affectedBounds = (RectangleF) e.AffectedBounds;
         // Moving the bottom up by one pixel keeps the line inside the painted area instead of
         // just past it.
         affectedBounds.Height -= 1; // subtract 1 pixel from the height
         e.Graphics.DrawLine(SystemPens.ControlDark, affectedBounds.BottomLeft(), affectedBounds.BottomRight());
      }
   }

   /// <summary>
   /// Colors for the toolstrip: pressed, checked and selected buttons all use one flat light green.
   /// </summary>
   internal class TorderelToolStripColorTable : ProfessionalColorTable
   {
      internal static Color Green1 = Color.FromArgb(0, 128, 0);   // Green3
      internal static Color Green2 = Color.FromArgb(210, 227, 172);   // "Kopfzeile" im max state
      internal static Color Green3 = Color.FromArgb(234, 252, 196);
      internal static Color Green4 = Color.FromArgb(238, 255, 200);

      public override Color ButtonCheckedHighlight
      {
         get
         {
            return base.ButtonCheckedHighlight;
         }
      }

      public override Color ButtonPressedHighlightBorder
      {
         get
         {
            return base.ButtonPressedHighlightBorder;
         }
      }
      /// <summary>
      /// Green at alpha 60 gives a see-through highlight over the button.
      /// </summary>
      public override Color ButtonPressedHighlight
      {
         get
         {
            return Color.FromArgb(60, Color.Green);
         }
      }

      public override Color ButtonSelectedHighlightBorder
      {
         get
         {
            return base.ButtonSelectedHighlightBorder;
         }
      }
      public override Color ButtonSelectedBorder
      {
         get
         {
            return Color.Green;
         }
      }

      /// <summary>
      /// Gets the color that is the background of a <see cref="T:System.Windows.Forms.ToolStripButton"/>.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the background of a <see cref="T:System.Windows.Forms.ToolStripButton"/>.
      /// </returns>

      public override Color CheckBackground
      {
         get
         {
            return base.CheckBackground;
         }
      }

      /// <summary>
      /// Gets the starting color of the gradient used when the radio button or check box on a <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is selected.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is at the beginning of the gradient used when the radio button or check box on a <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is selected.
      /// </returns>

      public override Color CheckSelectedBackground
      {
         get
         {
            return base.CheckSelectedBackground;
         }
      }

      /// <summary>
      /// Gets the middle color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripItem"/> is selected.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is in the middle of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripItem"/> is selected.
      /// </returns>

      public override Color ButtonSelectedGradientMiddle
      {
         get
         {
            return base.ButtonSelectedGradientMiddle;
         }
      }
      /// <summary>
      /// Gets the color that is the solid background color of a <see cref="T:System.Windows.Forms.ToolStripItem"/> when the <see cref="T:System.Windows.Forms.ToolStripItem"/> is selected.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the solid background color of a button.
      /// </returns>
      public override Color ButtonSelectedHighlight
      {
         get
         {
            return base.ButtonSelectedHighlight;
         }
      }

      /// <summary>
      /// Gets the starting color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is checked.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the starting color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is pressed.
      /// </returns>
      public override Color ButtonCheckedGradientBegin
      {
         get
         {
            // Begin, middle and end all return the same color, so the gradient draws as a single
            // flat fill.
            return ButtonPressedGradientMiddle;
         }
      }

      /// <summary>
      /// Gets the middle color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is checked.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the middle color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is pressed.
      /// </returns>

      public override Color ButtonCheckedGradientMiddle
      {
         get
         {
            return ButtonPressedGradientMiddle;
         }
      }

      /// <summary>
      /// Gets the ending color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is checked.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the ending color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is pressed.
      /// </returns>

      public override Color ButtonCheckedGradientEnd
      {
         get
         {
            return ButtonPressedGradientMiddle;
         }
      }

      /// <summary>
      /// Gets the starting color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is pressed.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the starting color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is pressed.
      /// </returns>

      public override Color ButtonPressedGradientBegin
      {
         get
         {
            return ButtonPressedGradientMiddle;
         }
      }

      /// <summary>
      /// Gets the middle color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is pressed.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the middle color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is pressed.
      /// </returns>

      public override Color ButtonPressedGradientMiddle
      {
         // Fully opaque, with the same RGB values as Green4.
         get
         {
            return Color.FromArgb(255, 238, 255, 200); // pressed item2
         }
      }

      /// <summary>
      /// Gets the ending color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is pressed.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the ending color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is pressed.
      /// </returns>

      public override Color ButtonPressedGradientEnd
      {
         get
         {
            return ButtonPressedGradientMiddle;
         }
      }

      /// <summary>
      /// Gets the border color to use with <see cref="P:System.Windows.Forms.ProfessionalColorTable.ButtonCheckedHighlight"/>.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> to use on <see cref="T:System.Windows.Forms.ToolStripButton"/> objects when <see cref="P:System.Windows.Forms.ProfessionalColorTable.ButtonCheckedHighlight"/> is rendered.
      /// </returns>

      public override Color ButtonCheckedHighlightBorder
      {
         get
         {
            return base.ButtonCheckedHighlightBorder;
         }
      }

      public override Color ButtonPressedBorder
      {
         get
         {
            return base.ButtonPressedBorder;
         }
      }

      /// <summary>
      /// Gets the starting color of the gradient used when a <see cref="T:System.Windows.Forms.ToolStripButton"/> is selected.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the starting color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is selected.
      /// </returns>
      public override Color ButtonSelectedGradientBegin
      {
         get
         {
            return ButtonPressedGradientMiddle;
         }
      }

      /// <summary>
      /// Gets the ending color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is selected.
      /// </summary>
      /// <returns>
      /// The <see cref="T:System.Drawing.Color"/> that is the ending color of the gradient used when the <see cref="T:System.Windows.Forms.ToolStripButton"/> is selected.
      /// </returns>

      public override Color ButtonSelectedGradientEnd
      {
         get
         {
            return ButtonPressedGradientMiddle;
         }
      }
   }
}
