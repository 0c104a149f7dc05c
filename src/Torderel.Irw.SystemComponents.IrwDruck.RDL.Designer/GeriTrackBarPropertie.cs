/*
 * Paints a horizontal track bar itself, drawing the thumb as a bar whose width follows Value's
 * share of Maximum.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer {
  internal class GeriTrackBarPropertie : TrackBar {
    public GeriTrackBarPropertie() {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
    }
    protected override void OnPaint(PaintEventArgs e) {
      Rectangle rc = ClientRectangle;
      Graphics g = e.Graphics;
      TrackBarRenderer.DrawHorizontalTrack(g, rc);
      // Keeps the thumb 3 pixels inside each edge of the track.
      rc.Inflate(-3, -3);
      if (Value > 0) {
        // Width example: Value 25, Maximum 100 and inner width 200 give a 50-pixel thumb.
        Rectangle thumb = new Rectangle(rc.X, rc.Y, (int)Math.Round(Value / (float)Maximum * rc.Width), rc.Height);
        TrackBarRenderer.DrawHorizontalThumb(g, thumb, TrackBarThumbState.Normal);
      }
    }
  }
}
